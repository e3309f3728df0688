// Managing rating curves and their H/Q data, each run through RatingCurveControl and its dialogs
// as the example joins them; the dialogs are answered from the test (TestHost.On / OnDialog).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Tools;
using LANNOLOR.Solutions.Generic.UI.Tools;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool;
using Xunit;
using Application = System.Windows.Forms.Application;
using Texts = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.Tools;

namespace LANNOLOR.Solutions.GaugeManager.Tests
{
    /// <summary>
    /// Each test runs on an STA thread through TestHost.RunSta and opens a fresh workspace and view
    /// with _Open. It registers the answers for the dialogs it expects before the click that opens
    /// them, then checks the control's private fields, which it reads by name.
    /// </summary>
    public class DialogTests
    {
        #region Helpers

        /// <summary>
        /// Holds the shell, the rating curve control and the host modules that one test works with.
        /// Get and Click reach the control's members by field name, given as strings, so the
        /// compiler does not check them against RatingCurveControl.
        /// </summary>
        private sealed class View
        {
            public Shell Shell;
            public RatingCurveControl Ctrl;
            public IGaugeModule Gauges;
            public ITimeSeriesModule Ts;
            public IGISModule Gis;

            public T Get<T>(string field) { return TestHost.Get<T>(Ctrl, field); }
            public void Click(string field) { TestHost.Click(Ctrl, field); }
            public ToolStripComboBox Combo { get { return Get<ToolStripComboBox>("_toolStripComboBoxRC"); } }
            public DataGridView Grid { get { return Get<DataGridView>("_hqRADataView"); } }
            /// <summary>
            /// FirstOrDefault gives null when no curve has the name, and the tests use that to
            /// check that a curve was not made or was deleted.
            /// </summary>
            public IRatingCurve Curve(string name) { return Gauges.RatingCurveList.FetchAll().FirstOrDefault(r => r.Name == name); }
            public IDataSeries Series(object id) { return Ts.TimeSeriesList.Fetch(id); }
        }

        /// <summary>
        /// These are the March 1 dates of the Time column in spreadsheets/Good.csv, so imported
        /// rows and yearly periods can be compared against them.
        /// </summary>
        private static readonly DateTime _d2018 = new DateTime(2018, 3, 1), _d2019 = new DateTime(2019, 3, 1),
            _d2020 = new DateTime(2020, 3, 1), _d2021 = new DateTime(2021, 3, 1);

        /// <summary>
        /// Builds the workspace, shows the shell, runs the tool on it and fetches the gauge, time
        /// series and GIS modules that the assertions query.
        /// </summary>
        private static View _Open()
        {
            // Rows are numbered with the header as row 1. So Empty.csv has no H at cell B3, and
            // BadNum.csv has a Q that is not a number at C3, which are the cell names the import
            // test looks for. The series "/old/Taken - Hraw" makes the name "Taken" clash with an
            // existing series.
            string folder = TestHost.Workspace(
                "featureclasses/Gauges.csv", "X,Y,Name\n10,20,G1\n30,40,G2\n",
                "featureclasses/Wells.csv", "X,Y,Code,Depth\n1,2,W1,5\n",
                "spreadsheets/Good.csv", "Time,H,Q\n2018-03-01 00:00:00,1.0,3.5\n2019-03-01 00:00:00,1.5,7.6\n2020-03-01 00:00:00,2.0,12.8\n2021-03-01 00:00:00,2.5,19.1\n",
                "spreadsheets/Empty.csv", "Time,H,Q\n2020-01-01 00:00:00,1,2\n2020-01-02 00:00:00,,3\n",
                "spreadsheets/BadNum.csv", "Time,H,Q\n2020-01-01 00:00:00,1,2\n2020-01-02 00:00:00,1,abc\n",
                "spreadsheets/TwoCols.csv", "Time,H\n2020-01-01 00:00:00,1\n",
                "spreadsheets/DayFirst.csv", "Time,H,Q\n31/01/2020,1.2,4\n29/02/2020,1.4,6\n",
                "timeseries/obs/H1.csv", "2020-01-01 00:00:00,1.1\n2020-01-02 00:00:00,1.2\n",
                "timeseries/obs/Q1.csv", "2020-01-01 00:00:00,5.5\n2020-01-02 00:00:00,6.5\n",
                "timeseries/obs/Hobs.csv", "2020-01-01 00:00:00,1.3\n",
                "timeseries/old/Taken - Hraw.csv", "2020-01-01 00:00:00,1\n");
            var (app, shell) = TestHost.Host(folder);
            // With the shell shown, its tab control has a handle, so the shell stub's
            // DataViewControlList.RemoveItem closes a removed view through BeginInvoke rather than
            // at once.
            shell.Show();
            // The curves' series are made under the group "/Rating curves", which gives
            // descriptors such as "/Rating curves/RC1 - Hraw".
            var tool = new RatingCurveTool { StreamGauge = "Gauges", Attribute = "Name", TimeseriesRootPath = "/Rating curves" };
            var view = new View
            {
                Shell = shell, Ctrl = tool.Run(shell),
                Gauges = (IGaugeModule)app.Modules.Get(typeof(IGaugeModule)),
                Ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule)),
                Gis = (IGISModule)app.Modules.Get(typeof(IGISModule))
            };
            Application.DoEvents();
            return view;
        }

        /// <summary>
        /// Only fills the name and presses Create, so the caller must already have chosen the
        /// gauge, or must accept the form's preselection.
        /// </summary>
        private static void _Name(NewRatingCurveForm f, string name)
        {
            TestHost.Get<TextBox>(f, "_txtRatingName").Text = name;
            TestHost.Press(f, "_btnCreate");
        }

        /// <summary>
        /// The answer is registered before the click, because the dialog opens during the click.
        /// </summary>
        private static void _NewCurve(View v, string name, string gauge)
        {
            TestHost.On<NewRatingCurveForm>(f =>
            {
                TestHost.Get<ComboBox>(f, "_comStreamGauge").SelectedItem = gauge;
                _Name(f, name);
            });
            v.Click("_toolStripButtonAddRC");
        }

        /// <summary>Import from a spreadsheet: "Yes" to the clear-data warning, then the sheet's name.</summary>
        private static void _ImportDialogs(string sheet)
        {
            // Pressing "Yes" finds the button because the stub's Message._Show names each button
            // after its result.
            TestHost.OnDialog(f => { TestHost.Press(f, "Yes"); return true; });
            TestHost.On<AddTSForm>(f => { TestHost.Get<TextBox>(f, "_txtName").Text = sheet; TestHost.Press(f, "OK"); });
        }

        private static void _Import(View v, string sheet)
        {
            _ImportDialogs(sheet);
            v.Click("_tsmImportFromSP");
        }

        /// <summary>
        /// The selector's query builder is reached through its field name, like the control's own
        /// fields.
        /// </summary>
        private static QueryBuilderTimeseriesSelector _Builder(Form f)
        {
            return TestHost.Get<QueryBuilderTimeseriesSelector>(f, "queryBuilderTimeseriesSelectorControl");
        }

        /// <summary>Quick search in the selector, then the first series found is selected.</summary>
        private static void _Pick(TimeseriesSelector f, string keyword)
        {
            // In the stub, the button named "Search" raises QuickSearch; the keyword is read back
            // through QuickSearchKeyword.
            _Builder(f).QuickSearchKeyword = keyword;
            TestHost.Press(f, "Search");
            _SelectFirst(f);
        }

        private static void _SelectFirst(Form f)
        {
            TestHost.Later(f, () =>
            {
                TestHost.Get<DataGridView>(f, "dataGridTimeseriesSelector").Rows[0].Selected = true;
                TestHost.Get<Button>(f, "btnSelect").PerformClick();
            });
        }

        /// <summary>
        /// Reaches protected handlers such as OnMouseUp or OnLinkClicked, so a test can raise
        /// events as user input would. GetMethod gives null for an unknown name, which then throws
        /// NullReferenceException, and it throws AmbiguousMatchException when the name is
        /// overloaded.
        /// </summary>
        private static object _Invoke(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// LinkLabel has no PerformClick, so OnLinkClicked is invoked with the label's first link.
        /// </summary>
        private static void _Link(Form f, string name)
        {
            LinkLabel link = TestHost.Get<LinkLabel>(f, name);
            TestHost.Later(f, () => _Invoke(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0])));
        }

        /// <summary>Types a text into a cell as the user does: begin edit, text, end edit.</summary>
        private static void _Type(DataGridView grid, int column, int row, string text)
        {
            // The cell is edited through the editing control, so the grid parses the text into the
            // column's type as a user edit would. BeginEdit fails on a read-only cell, and
            // EditingControl is then null.
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        private static object[] _Column(DataGridView grid, int column)
        {
            // Gives the stored cell values, so tests compare DateTime and double values, not the
            // shown text.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value).ToArray();
        }

        #endregion

        [Fact]
        public void Settings_ListsPointLayersAndAttributes_OkReopensTheViewOnTheChosenLayer()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                string[] layers = null, attributes = null;
                object preselected = null;
                // The attribute list is read only after Wells is chosen, so it holds Wells' fields
                // Code and Depth, without the X and Y columns of Wells.csv.
                TestHost.On<StationSettingFrom>(f =>
                {
                    ComboBox layer = TestHost.Get<ComboBox>(f, "_cbxStreamGauge"), attribute = TestHost.Get<ComboBox>(f, "_cbxAttribute");
                    preselected = layer.SelectedItem + "/" + attribute.SelectedItem;
                    layers = layer.Items.Cast<string>().ToArray();
                    layer.SelectedItem = "Wells";
                    attributes = attribute.Items.Cast<string>().ToArray();
                    attribute.SelectedItem = "Code";
                    TestHost.Press(f, "OK");
                });
                v.Click("_menuSettings");
                Assert.Equal("Gauges/Name", preselected);
                Assert.Equal(new[] { "Gauges", "Wells" }, layers);
                Assert.Equal(new[] { "Code", "Depth" }, attributes);
                // RC1 belongs to gauge G1 of Gauges, so once Wells is the layer, no curve is
                // listed.
                Assert.Equal("Code", v.Get<string>("_attribute"));
                Assert.Empty(v.Combo.Items);

                // Going back to Gauges/Name lists RC1 again and selects it.
                TestHost.On<StationSettingFrom>(f =>
                {
                    TestHost.Get<ComboBox>(f, "_cbxStreamGauge").SelectedItem = "Gauges";
                    TestHost.Get<ComboBox>(f, "_cbxAttribute").SelectedItem = "Name";
                    TestHost.Press(f, "OK");
                });
                v.Click("_menuSettings");
                Assert.Equal(new object[] { "RC1" }, v.Combo.Items.Cast<object>());
                Assert.Equal("RC1", v.Combo.SelectedItem);
            });
        }

        [Fact]
        public void NewRatingCurve_GaugePickedOnTheMap_MakesCurveSeriesAndAssociation_BadNamesWarnAndMakeNothing()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                // The second feature of Gauges.csv, G2 at X 30, Y 40.
                IFeature g2 = v.Gis.FeatureClassList.Fetch("Gauges").FetchAll()[1];
                object picked = null;
                TestHost.On<NewRatingCurveForm>(f =>
                {
                    // A left mouse-up at G2's location on the form's one map picks G2 in the gauge
                    // combo, which is read back before naming.
                    Map map = TestHost.All<Map>(f).Single();
                    Point p = map.FeatureLocation(g2);
                    _Invoke(map, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                    picked = TestHost.Get<ComboBox>(f, "_comStreamGauge").SelectedItem;
                    _Name(f, "RC1");
                });
                v.Click("_toolStripButtonAddRC");
                Assert.Equal("G2", picked);
                IRatingCurve rc = v.Curve("RC1");
                Assert.Equal("RC1", v.Combo.SelectedItem);
                // The curve's four series take the suffixes Hraw, Happr, Qraw and Qappr after "RC1
                // - " in the curves' group.
                var ids = new[] { rc.HRawTimeSeriesId, rc.HApprovedTimeSeriesId, rc.QRawTimeSeriesId, rc.QApprovedTimeSeriesId };
                Assert.Equal(new[] { "Hraw", "Happr", "Qraw", "Qappr" }.Select(s => "/Rating curves/RC1 - " + s),
                    ids.Select(id => v.Ts.TimeSeriesList.GetEntityDescriptor(v.Series(id))));
                Assert.Equal(g2.Id, v.Gauges.RatingCurveFeatureAssociationList.FetchRatingCurveFeatureAssociationsForRatingCurve(rc.Id).Single().FeatureId);

                // Counted before the bad names, to show that no attempt made a series.
                int series = v.Ts.TimeSeriesList.FetchAll().Count;
                // The names are empty, taken by RC1, and "Taken", whose "Taken - Hraw" series
                // already exists under /old. For each, the first answer presses Create, which
                // warns, and the second cancels the dialog.
                foreach (string name in new[] { "", "RC1", "Taken" })
                {
                    TestHost.On<NewRatingCurveForm>(f => _Name(f, name));
                    TestHost.On<NewRatingCurveForm>(f => TestHost.Press(f, "Cancel"));
                    v.Click("_toolStripButtonAddRC");
                }
                Assert.Single(v.Gauges.RatingCurveList.FetchAll());
                Assert.Equal(series, v.Ts.TimeSeriesList.FetchAll().Count);
                // The empty-name message is formatted with "" so that it matches the text that was
                // shown.
                foreach (string warning in new[] { string.Format(Texts.RatingCurveName_Null_Error, ""),
                    string.Format(Texts.RatingCurveNameExist_Error, "RC1"), Texts.RatingCurveNameTSExist_Error })
                    Assert.Contains(TestHost.Seen, s => s.Contains(warning));

                // the curves' group gone while the dialog is open: Create warns, the dialog stays open and no curve is listed
                TestHost.On<NewRatingCurveForm>(f =>
                {
                    // Deleting the group from inside the handler makes Create meet a group that is
                    // gone while the form is still open.
                    v.Ts.TimeSeriesGroupList.Delete(v.Ts.TimeSeriesGroupList.Fetch("/Rating curves").Id);
                    _Name(f, "RC2");
                    TestHost.Press(f, "Cancel");
                });
                v.Click("_toolStripButtonAddRC");
                Assert.Null(v.Curve("RC2"));
                Assert.Equal(new object[] { "RC1" }, v.Combo.Items.Cast<object>());
            });
        }

        [Fact]
        public void EditRenamesCurveAndItsSeries_DeleteRemovesCurveAndAssociation_LastDeleteClearsTheView()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                _NewCurve(v, "RC2", "G2");
                v.Combo.SelectedItem = "RC1";
                // Editing reuses NewRatingCurveForm, so Create renames the selected curve, and
                // each of its series follows as "Renamed - " plus its suffix.
                TestHost.On<NewRatingCurveForm>(f => { TestHost.Get<TextBox>(f, "_txtRatingName").Text = "Renamed"; TestHost.Press(f, "_btnCreate"); });
                v.Click("_toolStripButtonEditRC");
                IRatingCurve rc = v.Curve("Renamed");
                Assert.Equal("Renamed - Hraw", v.Series(rc.HRawTimeSeriesId).Name);
                Assert.Equal("Renamed - Qappr", v.Series(rc.QApprovedTimeSeriesId).Name);
                Assert.Equal("Renamed", v.Combo.SelectedItem);

                // Deleting the selected curve also removes its gauge association, and the
                // selection moves to the remaining curve, RC2.
                v.Click("_toolStripButtonDeleteRC");
                Assert.Null(v.Curve("Renamed"));
                Assert.Empty(v.Gauges.RatingCurveFeatureAssociationList.FetchRatingCurveFeatureAssociationsForRatingCurve(rc.Id));
                Assert.Equal("RC2", v.Combo.SelectedItem);

                // Deleting the last curve empties the combo, the chart panel and the grid.
                v.Click("_toolStripButtonDeleteRC");
                Assert.Empty(v.Gauges.RatingCurveList.FetchAll());
                Assert.Empty(v.Combo.Items);
                Assert.Empty(v.Get<Panel>("_pnlTSChart").Controls);
                Assert.Equal(0, v.Grid.Rows.Count);
            });
        }

        [Fact]
        public void Table_EditsUpdateCopiesAndCharts_RowsAddedAndRemoved_SaveWrites_ClearEmpties()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                DataGridView grid = v.Grid;
                // Columns run date, raw H, approved H, raw Q, approved Q. A raw value typed in is
                // copied into the approved column beside it, so 1.5 and 10 appear in columns 2 and
                // 4.
                _Type(grid, 0, 0, "2020-03-01");
                _Type(grid, 1, 0, "1.5");
                _Type(grid, 3, 0, "10");
                Assert.Equal(1.5, grid[2, 0].Value);
                Assert.Equal(10.0, grid[4, 0].Value);
                Assert.Equal(1.5, v.Get<IDataSeries>("_hApprovedDS").GetAll().Single().YValue);
                Assert.Equal(10.0, v.Get<Series>("_qrawSeries").Points.Single().YValues[0]);
                // The raw scatter point plots H on X and Q on Y, here (1.5, 10).
                DataPoint scatter = v.Get<Series>("_rawScatterSeries").Points.Single();
                Assert.Equal(new[] { 1.5, 10.0 }, new[] { scatter.XValue, scatter.YValues[0] });
                _Type(grid, 2, 0, "1.6");

                // RCDataTable holds the row menu items that are clicked by name below.
                RCDataTable table = v.Get<RCDataTable>("_tcDT");
                grid.Rows[0].Selected = true;
                Rectangle header = grid.GetRowDisplayRectangle(0, false);
                // A right click at the middle of row 0's header, while that row is selected, opens
                // the grid menu with "Add above" enabled.
                _Invoke(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, grid.RowHeadersWidth / 2, header.Top + header.Height / 2, 0));
                Assert.True(grid.ContextMenuStrip.Visible && grid.ContextMenuStrip.Items["toolStripMenuItemAddValueAbove"].Enabled);
                // The menu is closed before its items are clicked directly on the table.
                grid.ContextMenuStrip.Close();
                // Adding above row 0 pushes the dated row to index 1. Adding below the selected
                // row 1 puts a new row at index 2, which gives dates null, 2020-03-01, null.
                TestHost.Click(table, "_toolStripMenuItemAddValueAbove");
                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                TestHost.Click(table, "_toolStripMenuItemAddValueBelow");
                Assert.Equal(new object[] { null, _d2020, null }, _Column(grid, 0));
                // Row 1, the dated one, is still selected, so removing it leaves the two empty
                // rows and clears the raw series and the chart points.
                TestHost.Click(table, "_toolStripMenuItemRemoveValue");
                Assert.Equal(2, grid.Rows.Count);
                Assert.Empty(v.Get<IDataSeries>("_hRawDS").GetAll());
                Assert.Empty(v.Get<Series>("_qrawSeries").Points);
                Assert.Empty(v.Get<Series>("_approvedScatterSeries").Points);

                _Type(grid, 0, 0, "2021-03-01");
                _Type(grid, 1, 0, "2");
                _Type(grid, 3, 0, "12");
                Assert.Equal(2.0, v.Get<IDataSeries>("_hRawDS").GetAll().Single().YValue);
                // Chart X values are OLE Automation dates, so the date is compared through
                // ToOADate.
                Assert.Equal(_d2021.ToOADate(), v.Get<Series>("_qrawSeries").Points.Single().XValue);
                var moved = new DateTime(2021, 4, 1);
                // Moving the row's date moves its point in all four data series.
                _Type(grid, 0, 0, "2021-04-01");
                foreach (string ds in new[] { "_hRawDS", "_hApprovedDS", "_qRawDS", "_qApprovedDS" })
                    Assert.Equal(moved, v.Get<IDataSeries>(ds).GetAll().Single().XValue);
                // Save writes the table into the curve's stored series, which are fetched again
                // through the time series module.
                v.Click("_btnSave");
                IRatingCurve rc = v.Curve("RC1");
                Assert.Equal(12.0, v.Series(rc.QApprovedTimeSeriesId).GetAll().Single().YValue);
                Assert.Equal(moved, v.Series(rc.HRawTimeSeriesId).GetAll().Single().XValue);

                // This toolbar button clears the table, the data series and the chart points.
                v.Click("toolStripButton1");
                Assert.Equal(0, grid.Rows.Count);
                Assert.Empty(v.Get<IDataSeries>("_qApprovedDS").GetAll());
                Assert.Empty(v.Get<Series>("_hrawSeries").Points);

                // the Delete key on two selected rows: one notice for each row
                table.AddRow();
                table.AddRow();
                int removed = 0;
                // RowRemoved is counted from here on, so the two removals by the Delete key give
                // 2.
                table.RowRemoved += r => removed++;
                grid.Rows[0].Selected = grid.Rows[1].Selected = true;
                _Invoke(grid, "ProcessDataGridViewKey", new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { 2, 0 }, new[] { removed, grid.Rows.Count });

                // a read-only grid offers no row menu; "Add row below" on an empty grid adds one row
                grid.ReadOnly = true;
                // With the grid read-only, a right click on a column header leaves the row menu
                // hidden.
                _Invoke(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                Assert.False(grid.ContextMenuStrip.Visible);
                grid.ReadOnly = false;
                // "Add row below" with no row selected on an empty grid adds a single row.
                TestHost.Click(table, "_toolStripMenuItemAddValueBelow");
                Assert.Equal(1, grid.Rows.Count);
                // a date moved in a row below one with no H: that row's own point moves
                table.AddRow();
                // Row 0 has a date but no H, so the raw H chart holds only row 1's point. That
                // point moves from 2019-03-01 to 2020-03-01.
                _Type(grid, 0, 0, "2018-03-01");
                _Type(grid, 0, 1, "2019-03-01");
                _Type(grid, 1, 1, "1");
                _Type(grid, 0, 1, "2020-03-01");
                Assert.Equal(new[] { _d2020.ToOADate() }, v.Get<Series>("_hrawSeries").Points.Select(p => p.XValue));
            });
        }

        [Fact]
        public void ImportFromSpreadsheet_FillsTable_BadSheetsShowTheirFormAndLeaveTheTable_UnknownDateAsksItsFormat()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                _Import(v, "Good");
                // The sheet's H lands in column 2 and its Q in column 3, while columns 1 and 4 are
                // not checked.
                Assert.Equal(new object[] { _d2018, _d2019, _d2020, _d2021 }, _Column(v.Grid, 0));
                Assert.Equal(new object[] { 1.0, 1.5, 2.0, 2.5 }, _Column(v.Grid, 2));
                Assert.Equal(new object[] { 3.5, 7.6, 12.8, 19.1 }, _Column(v.Grid, 3));
                Assert.Equal(4, v.Get<IDataSeries>("_qApprovedDS").GetAll().Count);

                // Each bad sheet's warning names the cell at fault, or "three columns" when a
                // column is missing. The table keeps the four rows from Good.
                foreach (var bad in new[] { Tuple.Create("Empty", "B3"), Tuple.Create("BadNum", "C3"), Tuple.Create("TwoCols", "three columns") })
                {
                    _Import(v, bad.Item1);
                    Assert.Contains(bad.Item2, TestHost.Seen.Last());
                    Assert.Equal(4, v.Grid.Rows.Count);
                }
                // the format error closed without OK: the import goes on and leaves out the bad row
                _ImportDialogs("BadNum");
                // The form's DialogResult is set to Cancel through TestHost.Later, which closes it
                // without OK.
                DataFormatErrorForm error = null;
                TestHost.On<DataFormatErrorForm>(f => { error = f; TestHost.Later(f, () => f.DialogResult = System.Windows.Forms.DialogResult.Cancel); });
                v.Click("_tsmImportFromSP");
                // After "Yes" to the clear-data warning, only BadNum's first row, 2020-01-01, is
                // left in the table.
                Assert.Equal(new object[] { new DateTime(2020, 1, 1) }, _Column(v.Grid, 0));
                Assert.True(error.IsDisposed);

                _ImportDialogs("DayFirst");
                // With dd/MM/yyyy the dates read 31 January and 29 February 2020, which is valid
                // because 2020 is a leap year.
                TestHost.On<DateFormatForm>(f => { TestHost.Get<TextBox>(f, "_txtFormat").Text = "dd/MM/yyyy"; TestHost.Press(f, "OK"); });
                v.Click("_tsmImportFromSP");
                Assert.Equal(new object[] { new DateTime(2020, 1, 31), new DateTime(2020, 2, 29) }, _Column(v.Grid, 0));
            });
        }

        [Fact]
        public void ImportFromTimeSeries_HByQuickSearchQByQuery_FillRawColumns_SavedQueriesSurviveSerialization()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                TimeseriesSelector hSelector = null;
                // The first selector answers H by quick search. The second answers Q by entering
                // Q1 in the builder's value control and pressing Find, which in the stub builds
                // the query from the field, operator and value shown when no criteria were added.
                TestHost.On<TimeseriesSelector>(f => { hSelector = f; _Pick(f, "H1"); });
                TestHost.On<TimeseriesSelector>(f =>
                {
                    TestHost.Get<Control>(_Builder(f), "_valueControl").Text = "Q1";
                    TestHost.Press(f, "Find");
                    _SelectFirst(f);
                });
                v.Click("_tsmImportFromTMS");
                // The H series fills raw H in column 1, and the Q series fills raw Q in column 3.
                Assert.Equal(new object[] { 1.1, 1.2 }, _Column(v.Grid, 1));
                Assert.Equal(new object[] { 5.5, 6.5 }, _Column(v.Grid, 3));
                Assert.True(hSelector.IsDisposed);

                // A selector made straight on the shell, with no second argument, to test saving
                // and reloading queries outside the import.
                var selector = new TimeseriesSelector(v.Shell, null);
                selector.Show();
                TestHost.Get<Control>(_Builder(selector), "_valueControl").Text = "H1";
                // The Save button is found by name among all of the selector's buttons.
                TestHost.All<Button>(selector).Single(b => b.Name == "Save").PerformClick();
                Assert.True(selector.IsModified);
                var doc = new XmlDocument();
                var root = (XmlElement)doc.AppendChild(doc.CreateElement("View"));
                // The selector writes its state under an XML element, and a new selector reads it
                // back from there.
                selector.Serialize(root);
                var copy = new TimeseriesSelector(v.Shell, null);
                copy.Deserialize(root);
                // The saved query holds one element: the field Name, the operator left as
                // preselected, and the value H1.
                IQueryElement saved = _Builder(copy).SavedQueries.Single().Single();
                Assert.Equal(new object[] { "Name", QueryOperator.Equal, "H1" }, new object[] { saved.PropertyName, saved.Operator, saved.Value });
            });
        }

        [Fact]
        public void Periods_FixedYearsFromStart_ThenUserDefinedAddedAndRemoved_ListAndColouredScatterFollow()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                _Import(v, "Good");
                // A fixed one-year period from the first date gives the four March 1 boundaries,
                // three entries in the period list and four raw scatter series.
                TestHost.On<EditPeriodForm>(f => { TestHost.Get<ComboBox>(f, "_cbxPeriod").SelectedItem = "1"; TestHost.Press(f, "OK"); });
                v.Click("_toolStripButtonEditPeriod");
                Assert.Equal(new[] { _d2018, _d2019, _d2020, _d2021 }, v.Get<List<DateTime>>("_periods"));
                Assert.Equal(3, v.Get<ListBox>("_lstPeriods").Items.Count);
                Assert.Equal(4, v.Get<List<Series>>("_scatterAdvancedSeriesRaw").Count);

                var added = new DateTime(2019, 9, 1);
                // The answers follow one another: the Add link, then 2019-09-01 in the add form,
                // then removing list index 1 and confirming. In the result, index 1 held
                // 2019-03-01 once the new date was in place.
                TestHost.On<EditPeriodForm>(f => _Link(f, "_lblAdd"));
                TestHost.On<AddPeriodForm>(f => { TestHost.Get<DateTimePicker>(f, "_dtpPeriod").Value = added; TestHost.Press(f, "_btnOK"); });
                TestHost.On<EditPeriodForm>(f =>
                {
                    TestHost.Get<ListBox>(f, "_lsbPeriods").SelectedIndex = 1;
                    _Link(f, "_lbRemove");
                    TestHost.Press(f, "OK");
                });
                v.Click("_toolStripButtonEditPeriod");
                Assert.Equal(new[] { _d2018, added, _d2020, _d2021 }, v.Get<List<DateTime>>("_periods"));
                Assert.Equal(3, v.Get<ListBox>("_lstPeriods").Items.Count);
                // The second raw scatter series, from 2019-09-01, holds only Good's 2020-03-01
                // row, and each point is tagged with its date.
                Assert.Equal(new[] { _d2020 }, v.Get<List<Series>>("_scatterAdvancedSeriesRaw")[1].Points.Select(p => (DateTime)p.Tag));

                // a form opened on fixed periods shows the period chosen before
                object shown = null;
                TestHost.On<EditPeriodForm>(f => { shown = TestHost.Get<ComboBox>(f, "_cbxPeriod").SelectedItem; TestHost.Press(f, "OK"); });
                // A form made on 2018 to 2021 with fixed two-year periods shows "2" preselected,
                // and Period is still 2 after OK.
                var again = new EditPeriodForm(_d2018, _d2021) { IsFixed = true, StartTime = _d2018, Period = 2 };
                Assert.Equal(System.Windows.Forms.DialogResult.OK, again.ShowDialog());
                Assert.Equal(new object[] { "2", 2 }, new[] { shown, again.Period });
            });
        }

        [Fact]
        public void ChartMenus_ShowAndHideSeries_HideLegends_ColouredScatterOnAndOff()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                _Import(v, "Good");
                Chart chart = v.Get<Chart>("_hqChart"), scatter = v.Get<Chart>("_hqScatterChart");
                Series hraw = v.Get<Series>("_hrawSeries"), qapp = v.Get<Series>("_qappSeries"), rawScatter = v.Get<Series>("_rawScatterSeries");
                // Two-year periods put the coloured advanced scatter chart into the scatter panel.
                TestHost.On<EditPeriodForm>(f => { TestHost.Get<ComboBox>(f, "_cbxPeriod").SelectedItem = "2"; TestHost.Press(f, "OK"); });
                v.Click("_toolStripButtonEditPeriod");
                Panel panel = v.Get<Panel>("_pnlScatter");
                Assert.Same(v.Get<Chart>("_hqScatterAdvancedChart"), panel.Controls[0]);
                // _itemColor switches the panel between the plain and the coloured scatter chart
                // at each click.
                v.Click("_itemColor");
                Assert.Same(scatter, panel.Controls[0]);
                v.Click("_itemColor");
                Assert.Same(v.Get<Chart>("_hqScatterAdvancedChart"), panel.Controls[0]);

                // The raw and approved menu items take their series out of the H/Q chart, and the
                // raw item puts it back when clicked a second time.
                v.Click("_itemRawValue");
                Assert.DoesNotContain(hraw, chart.Series);
                v.Click("_itemRawValue");
                Assert.Contains(hraw, chart.Series);
                v.Click("_itemApprovedValue");
                Assert.DoesNotContain(qapp, chart.Series);
                v.Click("_itemHideLegend");
                Assert.All(chart.Series, s => Assert.False(s.IsVisibleInLegend));
                // Hiding the raw scatter takes it out of the plain chart and takes the first raw
                // period series out of the coloured one.
                v.Click("_itemRawScatter");
                Assert.DoesNotContain(rawScatter, scatter.Series);
                Assert.DoesNotContain(v.Get<List<Series>>("_scatterAdvancedSeriesRaw")[0], v.Get<Chart>("_hqScatterAdvancedChart").Series);
                // periods recoloured while the raw scatter is hidden, then shown again
                TestHost.On<EditPeriodForm>(f => TestHost.Press(f, "OK"));
                // The periods are rebuilt while the raw scatter is hidden. Showing it again must
                // bring back the raw period series and keep the legends hidden.
                v.Click("_toolStripButtonEditPeriod");
                v.Click("_itemRawScatter");
                Assert.Contains(rawScatter, scatter.Series);
                Assert.All(chart.Series, s => Assert.False(s.IsVisibleInLegend));
                Assert.Contains(v.Get<List<Series>>("_scatterAdvancedSeriesRaw")[0], v.Get<Chart>("_hqScatterAdvancedChart").Series);
            });
        }

        [Fact]
        public void ActiveTimeSeries_ObservedPickedNewCalculatedAdded_StoredOnCurve_SameSeriesRefused()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                // The answers follow one another: a new observed H picked from the selector, then
                // a new calculated Q named /Results/Qcalc, then Qrc set to the same series as
                // Hobs.
                TestHost.On<ActiveTSForm>(f => TestHost.Press(f, "_btnNewHobs"));
                TestHost.On<TimeseriesSelector>(f => _Pick(f, "Hobs"));
                TestHost.On<ActiveTSForm>(f => TestHost.Press(f, "_btnNewQrc"));
                TestHost.On<AddTSForm>(f => { TestHost.Get<TextBox>(f, "_txtName").Text = "/Results/Qcalc"; TestHost.Press(f, "OK"); });
                TestHost.On<ActiveTSForm>(f => TestHost.Later(f, () =>
                    TestHost.Get<ComboBox>(f, "_comQrc").SelectedItem = TestHost.Get<ComboBox>(f, "_comHobs").SelectedItem));
                int refused = -1;
                // After the warning, the Qrc choice is back at index 0. The handler then picks
                // /Results/Qcalc and confirms.
                TestHost.On<ActiveTSForm>(f =>
                {
                    refused = TestHost.Get<ComboBox>(f, "_comQrc").SelectedIndex;
                    TestHost.Get<ComboBox>(f, "_comQrc").SelectedItem = "/Results/Qcalc";
                    TestHost.Press(f, "_btnOK");
                });
                v.Click("_tsMenuAddTs");
                Assert.Contains(TestHost.Seen, s => s.Contains(Texts.ActiveTS_Warning));
                Assert.Equal(0, refused);
                IRatingCurve rc = v.Curve("RC1");
                Assert.Equal("/obs/Hobs", v.Ts.TimeSeriesList.GetEntityDescriptor(v.Series(rc.HObservedTimeSeriesId)));
                Assert.Equal("/Results/Qcalc", v.Ts.TimeSeriesList.GetEntityDescriptor(v.Series(rc.QCalculatedTimeSeriesId)));
                // With both series stored on the curve, the Apply menu is enabled.
                Assert.True(v.Get<ToolStripMenuItem>("_tsMenuApply").Enabled);

                // a curve with no gauge association: a picked observed series and a new calculated one are stored on it
                v.Gauges.RatingCurveFeatureAssociationList.Delete(v.Gauges.RatingCurveFeatureAssociationList.FetchRatingCurveFeatureAssociationsForRatingCurve(rc.Id));
                TestHost.On<ActiveTSForm>(f => TestHost.Press(f, "_btnNewHobs"));
                TestHost.On<TimeseriesSelector>(f => _Pick(f, "H1"));
                TestHost.On<ActiveTSForm>(f => TestHost.Press(f, "_btnNewQrc"));
                TestHost.On<AddTSForm>(f => { TestHost.Get<TextBox>(f, "_txtName").Text = "/Results/Qnew"; TestHost.Press(f, "OK"); });
                TestHost.On<ActiveTSForm>(f => TestHost.Press(f, "_btnOK"));
                v.Click("_tsMenuAddTs");
                rc = v.Curve("RC1");
                Assert.Equal("/obs/H1", v.Ts.TimeSeriesList.GetEntityDescriptor(v.Series(rc.HObservedTimeSeriesId)));
                Assert.Equal("/Results/Qnew", v.Ts.TimeSeriesList.GetEntityDescriptor(v.Series(rc.QCalculatedTimeSeriesId)));

                // the curve shown again: hovering its observed series' box shows the full path
                _NewCurve(v, "RC2", "G2");
                v.Combo.SelectedItem = "RC1";
                TextBox hObserved = v.Get<TextBox>("_textBoxHob");
                // OnMouseHover is invoked on the box, and the tooltip holds the series' full
                // descriptor.
                _Invoke(hObserved, "OnMouseHover", EventArgs.Empty);
                Assert.Equal("/obs/H1", v.Get<ToolTip>("_toolTip").GetToolTip(hObserved));
            });
        }

        [Fact]
        public void CurveWhoseSeriesWereDeleted_ShowsESErrorFormWithItsSegments_AndTheViewCloses()
        {
            TestHost.RunSta(() =>
            {
                View v = _Open();
                _NewCurve(v, "RC1", "G1");
                _NewCurve(v, "RC2", "G2");
                IRatingCurve rc2 = v.Curve("RC2");
                // A segment is stored on RC2 so that the error form has a row to list: date,
                // level, then C, n, H0 and R2.
                IRatingCurveSegment segment = v.Gauges.RatingCurveSegmentList.CreateNew();
                segment.RatingCurveId = rc2.Id;
                segment.DateTime = new DateTime(2020, 1, 1);
                segment.Level = 2;
                segment.CValue = 5;
                segment.nValue = 1.6;
                segment.H0Value = 0.2;
                segment.R2Value = 0.99;
                v.Gauges.RatingCurveSegmentList.Add(segment);
                // Deleting one of RC2's series is what makes RC2 fail to load.
                v.Ts.TimeSeriesList.Delete(rc2.HRawTimeSeriesId);
                // RC1 is selected first, so selecting RC2 afterwards is a change that loads it.
                v.Combo.SelectedItem = "RC1";
                string[] listed = null;
                TestHost.On<ESErrorForm>(f =>
                {
                    listed = TestHost.Get<DataGridView>(f, "_dgvSegments").Rows.Cast<DataGridViewRow>()
                        .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                    TestHost.Press(f, "OK");
                });
                v.Combo.SelectedItem = "RC2";
                // Runs the view's Close, which the shell stub queued with BeginInvoke when it
                // removed the view.
                Application.DoEvents();
                Assert.Equal(new[] { "01/01/2020 2 (5, 1.6, 0.2, 0.99)" }, listed);
                Assert.True(v.Ctrl.IsTSDeleted);
                Assert.DoesNotContain(v.Ctrl, v.Shell.DataViewControls);
                Assert.True(v.Ctrl.IsDisposed);

                TestHost.On<ESErrorForm>(f => TestHost.Press(f, "OK"));
                // A tool run on the broken curve shows the error form while it runs, and its view
                // leaves the shell too.
                RatingCurveControl broken = new RatingCurveTool { StreamGauge = "Gauges", Attribute = "Name", SelectedRatingCurve = rc2 }.Run(v.Shell);
                // No registered answer is left over, so the ESErrorForm answer was used during
                // Run.
                Assert.Equal(0, TestHost.Pending);
                Assert.True(broken.IsTSDeleted);
                Assert.Empty(v.Shell.DataViewControls);
            });
        }
    }
}
