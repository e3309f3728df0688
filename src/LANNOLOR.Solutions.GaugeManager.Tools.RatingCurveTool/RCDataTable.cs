/*
 * A grid control for the rating-curve tool that holds rows of a time in column 0 and H and Q
 * values by column index, and fills them from a three-column spreadsheet or from two data series
 * matched by timestamp. Spreadsheet import runs two passes over the worksheet: the first checks
 * every row and can stop with a dialog before anything changes, and the second clears the grid and
 * copies the converted values. Edits to column 1 or 3 go through the CellValueChanged handler,
 * which copies them into columns 2 or 4 while those are still empty. Right-click menus add and
 * remove rows. RowRemoved is raised before a row leaves the grid, and DataCleared after the rows
 * are cleared. The parameterless constructor builds the designer layout, then the menus and the
 * format, and subscribes the grid events last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using Message = LANNOLOR.Solutions.Generic.Message;
using DialogResult = System.Windows.Forms.DialogResult;


namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Column positions are fixed by the order of BindColumnNames calls, and every handler here
    /// addresses columns by index: 0 for time, 1 and 3 for values, 2 and 4 for their copies.
    /// </summary>
    public class RCDataTable : DataTableDataView
    {
        #region Private Fields

        private const string _hRaw = "H (raw)";
        private const string _qRaw = "Q (raw)";
        private const string _hApproved = "H (approved)";
        private const string _qApproved = "Q (approved)";
        private ContextMenuStrip _contextMenuStrip_AddRemoveValue;
        private ContextMenuStrip _contextMenuStrip_ImportValue;
        private ToolStripMenuItem _toolStripMenuItemAddValueAbove;
        private ToolStripMenuItem _toolStripMenuItemAddValueBelow;
        private ToolStripMenuItem _toolStripMenuItemRemoveValue;
        private ToolStripMenuItem _toolStripMenuItemImportFromSPT;
        /// <summary>
        /// Looked up again from the application's module registry on each spreadsheet import, and
        /// reused only within that call.
        /// </summary>
        private LANNOLOR.Solutions.SpreadsheetManager.Interfaces.ISpreadsheetModule _sptModule;
        private IContainer components = null;

        #endregion

        /// <summary>
        /// Raised with the row that is about to go, while it is still in the grid, from both the
        /// menu removal and the user's delete key.
        /// </summary>
        public event Action<DataGridViewRow> RowRemoved;
        /// <summary>
        /// Raised after ClearData has emptied the rows, including the clear done at the start of
        /// each import.
        /// </summary>
        public event Action DataCleared;

        #region Public Methods
        /// <summary>
        /// Returns false when the user declines the warning, cancels the spreadsheet choice, or a
        /// check or dialog aborts the import, and true once the second pass has run. Rows that fail
        /// conversion in the second pass are reported and skipped, and the result is still true.
        /// </summary>
        public bool ImportFromTheSpreadSheet()
        {
            // Confirmation comes first because a successful import replaces all rows in the grid.
            if (MessageBox.Show(Tools.Warning_ClearData, Tools.Warning_Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                using AddTSForm tsNameForm = new AddTSForm("Select the spreadsheet to import");
                if (tsNameForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        var SpreadSheetName = tsNameForm.TSName;
                        _sptModule = _shell.Application.Modules.Get(typeof(SpreadsheetManager.Interfaces.ISpreadsheetModule)) as SpreadsheetManager.Interfaces.ISpreadsheetModule;

                        var grSpreadSheet = _sptModule.SpreadsheetList.Fetch(SpreadSheetName);
                        // An empty value means times are parsed freely. Once the user picks a
                        // format in DateFormatForm, that format is used for every later row and
                        // for the whole second pass.
                        string timeFormatChanged = string.Empty;
                        if (grSpreadSheet == null)
                        {
                            System.Windows.Forms.MessageBox.Show("The spreadsheet does not exist", Tools.Warning_Caption);
                            return false;
                        }
                        else
                        {
                            // The spreadsheet is opened, with true as the second argument, before
                            // its data set is read.
                            grSpreadSheet = _sptModule.OpenSpreadsheet(grSpreadSheet, true);
                            System.Data.DataTable worksheet = null;
                            try
                            {
                                System.Data.DataSet ds = _sptModule.GetDataSet(grSpreadSheet);
                                // Only the first table is read, and any exception while reading it
                                // shows DataErrorLinkFormat and ends the import.
                                worksheet = ds.Tables[0];
                            }
                            catch
                            {
                                using var err = new DataErrorLinkFormat();
                                err.ShowDialog();
                                return false;
                            }

                            // Exactly three columns are required: time, H and Q.
                            if (worksheet.Columns.Count != 3)
                            {
                                using var err = new DataErrorLinkFormat();
                                err.ShowDialog();
                                return false;
                            }
                            // i is incremented before it is used, so the first DataRow is reported
                            // as A2, B2 or C2.
                            int i = 1;
                            foreach (System.Data.DataRow row in worksheet.Rows)
                            {
                                object readTime = row[0];
                                object readH = row[1];
                                object readQ = row[2];
                                i++;
                                string cell = string.Empty;
                                // An empty time, H or Q cell stops the whole import and names the
                                // cell, for example B5 for an empty H in the fourth DataRow.
                                if (readTime == null || string.IsNullOrEmpty(readTime.ToString()))
                                {
                                    cell = "A" + i.ToString();
                                    using (var emptyForm = new DataEmptyMessageForm(cell)) emptyForm.ShowDialog();
                                    return false;                                
                                }
                                if (readH == null || string.IsNullOrEmpty(readH.ToString()))
                                {
                                    cell = "B" + i.ToString();
                                    using (var emptyForm = new DataEmptyMessageForm(cell)) emptyForm.ShowDialog();
                                    return false;                                
                                }
                                if (readQ == null || string.IsNullOrEmpty(readQ.ToString()))
                                {
                                    cell = "C" + i.ToString();
                                    using (var emptyForm = new DataEmptyMessageForm(cell)) emptyForm.ShowDialog();
                                    return false;                                
                                }
                                try
                                {
                                    // Dashes become slashes so that both separators reach the
                                    // parser in the same form.
                                    readTime = readTime.ToString().Replace('-', '/');
                                    // Text shorter than 10 characters is rejected as a date. With
                                    // a chosen format only the first 10 trimmed characters are
                                    // parsed, so any time of day after them is dropped.
                                    if (readTime.ToString().Length >= 10)
                                    {
                                        if (!string.IsNullOrEmpty(timeFormatChanged))
                                        {
                                            readTime = DateTime.ParseExact(readTime.ToString().Trim().Substring(0, 10), timeFormatChanged, System.Globalization.CultureInfo.CurrentCulture);
                                        }
                                        else
                                        {
                                            readTime = DateTime.Parse(readTime.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Only an OK result ends the import. Any other result lets
                                        // the row go on to the number checks.
                                        using var form = new DataFormatErrorForm(readTime.ToString(), "A" + i.ToString(), "DateTime");
                                        if (form.ShowDialog() == DialogResult.OK)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                catch
                                {
                                    // Reached when free parsing or the chosen format fails. The
                                    // user is shown the first 10 characters and asked for a
                                    // format. OK stores it for all later rows, and any other
                                    // result ends the import.
                                    try
                                    {
                                        using var form = new DateFormatForm(readTime.ToString().Trim().Substring(0, 10));
                                        if (form.ShowDialog() == DialogResult.OK)
                                        {
                                            timeFormatChanged = form.Format;
                                            readTime = DateTime.ParseExact(readTime.ToString().Trim().Substring(0, 10), timeFormatChanged, System.Globalization.CultureInfo.CurrentCulture);
                                            // The wait cursor is set again after the dialog
                                            // closes, for the rest of the import.
                                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    catch
                                    {
                                        using DataFormatErrorForm form = new DataFormatErrorForm(readTime.ToString(), "A" + i.ToString(), "time value");
                                        if (form.ShowDialog() == DialogResult.OK)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                try
                                {
                                    // The first pass converts with the current culture, and the
                                    // second pass converts with the invariant culture.
                                    readH = Convert.ToDouble(readH);
                                }
                                catch
                                {
                                    using DataFormatErrorForm form = new DataFormatErrorForm(readH.ToString(), "B" + i.ToString(), "number value");
                                    if (form.ShowDialog() == DialogResult.OK)
                                    {
                                        return false;
                                    }
                                }
                                try
                                {
                                    readQ = Convert.ToDouble(readQ);
                                }
                                catch
                                {
                                    using DataFormatErrorForm form = new DataFormatErrorForm(readQ.ToString(), "C" + i.ToString(), "number value");
                                    if (form.ShowDialog() == DialogResult.OK)
                                    {
                                        return false;
                                    }
                                }
                            }
                            // The grid is cleared only after every row has passed the first pass.
                            // This also raises DataCleared.
                            this.ClearData();
                            // j counts the rows actually added to the grid, which can differ from
                            // the worksheet row position because failing rows are skipped.
                            int j = 0;
                            foreach (System.Data.DataRow row in worksheet.Rows)
                            {
                                object readTime = row[0];
                                object readH = row[1];
                                object readQ = row[2];

                                try
                                {
                                    // A row is skipped without a message when its time is null or
                                    // its H text is empty.
                                    if (readTime == null || string.IsNullOrEmpty(readH.ToString()))
                                    {
                                        continue;
                                    }
                                    readTime = readTime.ToString().Replace('-', '/');
                                    // The same rule as in the first pass: the stored format if one
                                    // was chosen, otherwise Convert.ToDateTime.
                                    readTime = string.IsNullOrEmpty(timeFormatChanged) ? Convert.ToDateTime(readTime) : DateTime.ParseExact(readTime.ToString().Trim().Substring(0, 10), timeFormatChanged, System.Globalization.CultureInfo.CurrentCulture);
                                    readH = Convert.ToDouble(readH, System.Globalization.CultureInfo.InvariantCulture);
                                    readQ = Convert.ToDouble(readQ, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                catch (Exception ex)
                                {
                                    // A conversion failure is reported and drops only this row.
                                    Message.ShowWarningDialog(ex.Message, "Error");
                                    continue;
                                }

                                // AllowUserToAddRows is false, so there is no placeholder row, and
                                // the appended row is at index j.
                                _DataGridView.Rows.Add();

                                // Setting columns 1 and 3 raises CellValueChanged, which fills the
                                // empty columns 2 and 4 with the same H and Q values.
                                _DataGridView.Rows[j].Cells[0].Value = readTime;
                                _DataGridView.Rows[j].Cells[1].Value = readH;
                                _DataGridView.Rows[j].Cells[3].Value = readQ;
                                j++;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the inner block, including the early returns, so
                        // the cursor does not stay busy.
                        Cursor.Current = Cursors.Default;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// H values go to column 1 and Q values to column 3. Each value lands on the row whose time
        /// equals its XValue, and a new row is added for an unmatched time. Because
        /// CellValueChanged stays subscribed here, columns 2 and 4 get copies of the values. Each
        /// lookup scans all rows, so the cost grows with rows times values.
        /// </summary>
        public void ImportFromTimeSeries(IDataSeries hDS, IDataSeries qDS)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ClearData();
                var hData = hDS.GetAll();
                var qData = qDS.GetAll();
                _SetColumnData(hData, 1);
                _SetColumnData(qData, 3);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public void ClearData()
        {
            _DataGridView.Rows.Clear();
            if (DataCleared != null)
                DataCleared();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Item Names are set because the right-click handler finds the items by Name in
        /// ContextMenuStrip.Items.
        /// </summary>
        private void _InitializeComponet()
        {
            _contextMenuStrip_AddRemoveValue = new ContextMenuStrip();
            _contextMenuStrip_ImportValue = new ContextMenuStrip();
            _toolStripMenuItemAddValueAbove = new ToolStripMenuItem();
            _toolStripMenuItemAddValueAbove.Name = "toolStripMenuItemAddValueAbove";
            _toolStripMenuItemAddValueAbove.Text = "Add row above";
            _toolStripMenuItemAddValueAbove.Click += _ToolStripMenuItemAddValueAbove_Click;
            _toolStripMenuItemAddValueBelow = new ToolStripMenuItem();
            _toolStripMenuItemAddValueBelow.Name = "toolStripMenuItemAddValueBelow";
            _toolStripMenuItemAddValueBelow.Text = "Add row below";
            _toolStripMenuItemAddValueBelow.Click += _ToolStripMenuItemAddValueBelow_Click;
            _toolStripMenuItemRemoveValue = new ToolStripMenuItem();
            _toolStripMenuItemRemoveValue.Name = "toolStripMenuItemRemoveValue";
            _toolStripMenuItemRemoveValue.Text = "Remove selected rows";
            _toolStripMenuItemRemoveValue.Click += _ToolStripMenuItemRemoveValue_Click;
            _toolStripMenuItemImportFromSPT = new ToolStripMenuItem();
            // The item is looked up under this Name, not under its field name.
            _toolStripMenuItemImportFromSPT.Name = "toolStripMenuItemImportValue";
            _toolStripMenuItemImportFromSPT.Text = "Import raw H and Q values...";
            _toolStripMenuItemImportFromSPT.Click += _ToolStripMenuItemImportFromSPT_Click;
            _contextMenuStrip_AddRemoveValue.Items.Add(_toolStripMenuItemAddValueAbove);
            _contextMenuStrip_AddRemoveValue.Items.Add(_toolStripMenuItemAddValueBelow);
            _contextMenuStrip_AddRemoveValue.Items.Add(_toolStripMenuItemRemoveValue);
            // Of the two menus, only the add/remove menu is assigned to the grid by the handlers
            // here.
            _contextMenuStrip_ImportValue.Items.Add(_toolStripMenuItemImportFromSPT);
        }

        private void _ToolStripMenuItemImportFromSPT_Click(object sender, EventArgs e)
        {
            ImportFromTheSpreadSheet();
        }

        /// <summary>
        /// Gives callers direct access to the grid behind this control.
        /// </summary>
        public CustomDataGridView CustomView
        {
            get
            {
                return _DataGridView;
            }
        }

        /// <summary>
        /// Appends an empty row at the bottom, whatever is selected.
        /// </summary>
        public void AddRow()
        {
            CustomDataGridRow newRow = new CustomDataGridRow();            
            _DataGridView.Rows.Add(newRow);
        }

        /// <summary>
        /// Adds a fill-width text column at the end whose ValueType is T, so the order of calls
        /// fixes each column's index.
        /// </summary>
        public void BindColumnNames<T>(string columnName)
        {
            var textBoxColumn = _CreateTextBoxColumn(columnName);
            textBoxColumn.ValueType = typeof(T);            
            _DataGridView.Columns.Add(textBoxColumn);
        }

        /// <summary>
        /// Each series' Name has to equal a column Name so that its values get a column.
        /// CellValueChanged is detached during the load, so loaded values in columns 1 and 3 are
        /// not copied into columns 2 and 4, and it is attached again afterwards.
        /// </summary>
        public void BindTSData(IList<IDataSeries> dsList)
        {
            _DataGridView.CellValueChanged -= _DataGridView_CellValueChanged;
            foreach (var ds in dsList)
            {
                var ts = ds.GetAll();
                int columnIndex = _GetColumnIndex(ds.Name);
                _SetColumnData(ts, columnIndex);
            }

            _DataGridView.CellValueChanged += _DataGridView_CellValueChanged;
        }

        /// <summary>
        /// Updates the cell when a row with the same time already exists, otherwise appends a row.
        /// For example, with rows at times t1 and t2, a pair at t2 updates row 1 and a pair at t3
        /// creates row 2.
        /// </summary>
        private void _SetColumnData(IList<IDataSeriesValuePair> lstData,int columnIndex)
        {
            foreach (var dataPair in lstData)
            {
                int rowIndex = _GetRowIndex(dataPair.XValue);
                if (rowIndex != -1)
                {
                    _DataGridView[columnIndex, rowIndex].Value = dataPair.YValue;
                }
                else
                {
                    CustomDataGridRow customRow = new CustomDataGridRow();
                    _DataGridView.Rows.Add(customRow);
                    // Finds the index the new row was given, so that its time and value can be
                    // written.
                    rowIndex = _DataGridView.Rows.IndexOf(customRow);
                    _DataGridView[0, rowIndex].Value = dataPair.XValue;
                    _DataGridView[columnIndex, rowIndex].Value = dataPair.YValue;
                }
            }
        }

        private void _InitializeFormat()
        {
            
            _DataGridView.BackgroundColor = Color.White;
            _DataGridView.SetColumnWidthOption(ColumnWidthOption.FillRemainingSpace);
            // Users add rows only through the context menu, which keeps the index-based Rows.Add
            // in the import aligned with the rows.
            _DataGridView.AllowUserToAddRows = false;
            _DataGridView.AllowUserToDeleteRows = true;
            _DataGridView.AllowUserToResizeColumns = true;
            _DataGridView.ReadOnly = false;            
        }

        private void _SubscribeEvents()
        {
            _DataGridView.CellValueChanged += _DataGridView_CellValueChanged;
            _DataGridView.RowHeaderMouseClick += _DataGridView_RowHeaderMouseClick;
            // Column header clicks reach the same handler with RowIndex -1, so only its empty-grid
            // case can apply to them.
            _DataGridView.ColumnHeaderMouseClick +=_DataGridView_RowHeaderMouseClick;
            _DataGridView.ReadOnlyChanged += _DataGridView_ReadOnlyChanged;
            _DataGridView.UserDeletingRow += _DataGridView_UserDeletingRow;
            _DataGridView.CellValidating += _DataGridView_CellValidating;
        }

        /// <summary>
        /// Column 0 must parse as a DateTime and every other column as a double, while an empty
        /// entry passes in both. Setting Cancel keeps the user in the cell until the entry is
        /// valid.
        /// </summary>
        void _DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                object cellVal = e.FormattedValue;
                DateTime dateCheck;

                dateCheck = new DateTime();
                if (!string.IsNullOrEmpty(cellVal.ToString()) && !DateTime.TryParse(cellVal.ToString(), out dateCheck))
                {
                    Message.ShowWarningDialog(Tools.Warning_TimeFormat, "Warning");
                    e.Cancel = true;
                }
            }
            else
            {
                try
                {

                    if (!string.IsNullOrEmpty(e.FormattedValue.ToString()))
                    {
                        // The result is discarded. The conversion only tests that the text is a
                        // number.
                        double convertedValue = Convert.ToDouble(e.FormattedValue.ToString());
                    }
                }
                catch
                {
                    Message.ShowWarningDialog(Tools.Warning_DoubleFormat, "Warning");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Forwards a delete-key removal to RowRemoved before the grid removes the row, and only
        /// while at least one row is selected.
        /// </summary>
        void _DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (RowRemoved != null)
            {
                if (_DataGridView.SelectedRows.Count > 0)
                {
                    RowRemoved(e.Row);
                }
            }

        }

        private DataGridViewTextBoxColumn _CreateTextBoxColumn(string columnName)
        {
            return new DataGridViewTextBoxColumn
            {
                Name = columnName,
                HeaderText = columnName,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };
        }

        /// <summary>
        /// Returns the first column whose Name matches, or -1 when none does.
        /// </summary>
        private int _GetColumnIndex(string columnName)
        {
            for (int i = 0; i < _DataGridView.Columns.Count; i++) 
            {
                if (_DataGridView.Columns[i].Name == columnName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Scans every row and skips empty time cells. The cast requires column 0 to hold DateTime
        /// values, as the import paths write them.
        /// </summary>
        private int _GetRowIndex(DateTime date)
        {
            for (int i = 0; i < _DataGridView.Rows.Count; i++)
            {
                if (_DataGridView[0, i].Value != null && (DateTime)_DataGridView[0, i].Value == date)
                {
                    return i;
                }
            }
            return -1;
        }

        private void _SetCellValueForUpdatableObject(int columnIndex , int row, object value)
        {
            _DataGridView[columnIndex, row].Value = value;           
        }



        #endregion

        #region Event Handler
        /// <summary>
        /// Copies an edit in column 1 to column 2, or in column 3 to column 4, only when the target
        /// is still empty. For example, typing 1.5 as H in a new row puts 1.5 in column 2, and
        /// changing H to 1.7 later leaves column 2 at 1.5.
        /// </summary>
        private void _DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (e.ColumnIndex == 1)
                {
                    if (_DataGridView[2, e.RowIndex].Value == null)
                    {
                        _DataGridView[2, e.RowIndex].Value = _DataGridView[e.ColumnIndex, e.RowIndex].Value;
                    }
                }
                else if (e.ColumnIndex == 3)
                {
                    if (_DataGridView[4, e.RowIndex].Value == null)
                    {
                        _DataGridView[4, e.RowIndex].Value = _DataGridView[e.ColumnIndex, e.RowIndex].Value;
                    }
                }
            }
        }

        /// <summary>
        /// On an empty grid, a header click offers only "Add row below". A click on a selected row
        /// enables adding only when exactly one row is selected. A click on an unselected row while
        /// several are selected offers only removal. In any other case no menu is shown.
        /// </summary>
        private void _DataGridView_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (_DataGridView.RowCount == 0 && e.RowIndex == -1)
                {
                    _DataGridView.ContextMenuStrip = _contextMenuStrip_AddRemoveValue;
                    _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueAbove.Name].Enabled = false;
                    _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueBelow.Name].Enabled = true;
                    _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemRemoveValue.Name].Enabled = false;
                    _DataGridView.ContextMenuStrip.Show(new Point(Cursor.Position.X, Cursor.Position.Y));
                }
                else if (e.RowIndex != -1)
                {
                    if (_DataGridView.SelectedRows.Contains(_DataGridView.Rows[e.RowIndex]))
                    {
                        _DataGridView.ContextMenuStrip = _contextMenuStrip_AddRemoveValue;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueAbove.Name].Enabled = _DataGridView.SelectedRows.Count == 1;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueBelow.Name].Enabled = _DataGridView.SelectedRows.Count == 1;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemRemoveValue.Name].Enabled = true;
                        _DataGridView.ContextMenuStrip.Show(new Point(Cursor.Position.X, Cursor.Position.Y));
                    }
                    else if (_DataGridView.SelectedRows.Count > 1)
                    {
                        _DataGridView.ContextMenuStrip = _contextMenuStrip_AddRemoveValue;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueAbove.Name].Enabled = false;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemAddValueBelow.Name].Enabled = false;
                        _DataGridView.ContextMenuStrip.Items[_toolStripMenuItemRemoveValue.Name].Enabled = true;
                        _DataGridView.ContextMenuStrip.Show(new Point(Cursor.Position.X, Cursor.Position.Y));
                    }
                }
                    
            }
        }



        /// <summary>
        /// Inserting at the selected row's index puts the new row above it. A pending cell edit is
        /// committed first so it is not lost when the rows shift.
        /// </summary>
        private void _ToolStripMenuItemAddValueAbove_Click(object sender, EventArgs e)
        {
            try
            {
                if (_DataGridView.SelectedRows.Count == 1)
                {
                    DataGridViewRow row = _DataGridView.SelectedRows[0];
                    if (_DataGridView.IsCurrentCellDirty)
                    {
                        _DataGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
                    }
                    CustomDataGridRow newRow = new CustomDataGridRow();
                    _DataGridView.Rows.Insert(row.Index, newRow);                    
                }
                else
                {
                    Message.ShowWarningDialog("Please select a single row", "Warning");
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Warning");
            }
        }

        /// <summary>
        /// With nothing selected, as on the empty-grid menu, the new row goes to the top and is
        /// selected. With one row selected, it goes just after that row.
        /// </summary>
        private void _ToolStripMenuItemAddValueBelow_Click(object sender, EventArgs e)
        {
            try
            {
                if (_DataGridView.SelectedRows.Count == 0)
                {
                    CustomDataGridRow newRow = new CustomDataGridRow();
                    _DataGridView.Rows.Insert(0, newRow);
                    _DataGridView.Rows[0].Selected = true;
                }
                else if (_DataGridView.SelectedRows.Count == 1)
                {
                    DataGridViewRow row = _DataGridView.SelectedRows[0];
                    if (_DataGridView.IsCurrentCellDirty)
                    {
                        _DataGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
                    }
                    CustomDataGridRow newRow = new CustomDataGridRow();
                    _DataGridView.Rows.Insert(row.Index + 1, newRow);
                    
                }
                else
                {
                    Message.ShowWarningDialog("Please select a single row", "Warning");
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Warning");
            }
        }

        /// <summary>
        /// Layout is suspended while the selected rows are removed one by one and performed once at
        /// the end.
        /// </summary>
        private void _ToolStripMenuItemRemoveValue_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (_DataGridView.SelectedRows.Count > 0)
                {
                    _DataGridView.SuspendLayout();
                    foreach (DataGridViewRow row in _DataGridView.SelectedRows)
                    {
                        _DeleteRow(row);
                    }
                    _DataGridView.PerformLayout();
                }
                else
                {
                    Message.ShowWarningDialog("Please select at least one row", "Warning");
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The placeholder new row is never removed. Listeners are told before the row leaves, so
        /// they can still read its cells.
        /// </summary>
        private void _DeleteRow(DataGridViewRow row)
        {
            if (!row.IsNewRow)
            {
                if (RowRemoved != null)
                    RowRemoved(row);

                _DataGridView.Rows.Remove(row);
            }
        }


        /// <summary>
        /// A read-only grid drops the header menus and selects full rows. An editable grid gets the
        /// menus back and selects rows through their headers.
        /// </summary>
        private void _DataGridView_ReadOnlyChanged(object sender, EventArgs e)
        {
            if (_DataGridView.ReadOnly)
            {
                _DataGridView.RowHeaderMouseClick -= _DataGridView_RowHeaderMouseClick;
                _DataGridView.ColumnHeaderMouseClick -=_DataGridView_RowHeaderMouseClick;
                _DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            else
            {
                _DataGridView.RowHeaderMouseClick += _DataGridView_RowHeaderMouseClick;
                _DataGridView.ColumnHeaderMouseClick +=_DataGridView_RowHeaderMouseClick;
                _DataGridView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            }

        }

        #endregion

        #region Constructor
        
        /// <summary>
        /// Menus and format are set before the event handlers are attached, so the setup does not
        /// trigger them.
        /// </summary>
        public RCDataTable()
        {
            InitializeComponent();
            _InitializeComponet();
            _InitializeFormat();
            _SubscribeEvents();
        }

        /// <summary>
        /// This path only registers the control with the container and builds the designer layout.
        /// It sets up no menus, format or grid event handlers.
        /// </summary>
        public RCDataTable(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        



        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer components container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the host window: fixed client size and margin, no automatic scaling,
        /// not shown in the taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RCDataTable
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(379, 325);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "RCDataTable";
            this.ShowInTaskbar = false;

            this.ResumeLayout(false);
        }
        #endregion
    }


}
