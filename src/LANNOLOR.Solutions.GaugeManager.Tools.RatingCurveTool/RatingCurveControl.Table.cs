/*
 * Keeps four in-memory timeseries (_hRawDS, _hApprovedDS, _qRawDS, _qApprovedDS), a grid and up to
 * three charts in step for a rating curve editor. _CustomView_CellBeginEdit records the old date
 * text, and _CustomView_CellValueChaged then pushes each edited value into the time chart
 * (_SetSeries), into the matching in-memory series (_SetDS) and into the h/q scatter chart. Row
 * removal and clearing undo the same objects through the _DeleteSeriesPoint overloads,
 * _DeleteTSValue and _ClearData. Saving copies the four in-memory series into fetched stored
 * timeseries and updates them in one call, then replaces the stored segments of the current rating
 * curve. The chart builders create the charts and fill their series from the in-memory series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Drawing2D;
using LANNOLOR.Solutions.SpreadsheetManager.Interfaces;
using Message = LANNOLOR.Solutions.Generic.Message;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class RatingCurveControl : UserControl, IDataViewControl
    {
        /// <summary>
        /// Writes one value into the data series chosen by dsName; an unknown name does nothing.
        /// Every branch rebuilds the item list, sorts it by XValue and hands it back through
        /// SetData, so the series stays ordered by date. A NaN value is stored as a null YValue,
        /// which leaves a gap rather than a number.
        /// </summary>
        private void _SetDS(string dsName, DateTime xValue, object y, int index)
        {
            // A null or empty-text cell becomes NaN; any other value must be a boxed double, or
            // the cast throws InvalidCastException.
            var yValue = y == null || string.IsNullOrEmpty(y.ToString()) ? double.NaN : (double)y;

            var ds = _GetDS(dsName);
            if (ds != null)
            {
                var items = ds.GetAll().ToList();

                // Every caller in this file passes -1, so edits take this lookup-by-date branch:
                // the date decides whether an existing item is updated or a new one is created.
                if (index < 0 || index >= items.Count)
                {
                    // Contains asks the series, and FirstOrDefault then finds the same date in the
                    // copied list; if the list holds no matching item, nothing is written.
                    if (ds.Contains(xValue))
                    {
                        var data = items.FirstOrDefault(f => f.XValue == xValue);

                        if (data != null)
                        {
                            // The item is taken out, changed and appended again, and the sort that
                            // follows puts it back in its date position.
                            items.Remove(data);
                            if (double.IsNaN(yValue))
                            {
                                data.YValue = null;
                            }
                            else
                            {
                                data.YValue = yValue;
                            }
                            items.Add(data);
                            items = items.OrderBy(f => f.XValue).ToList();
                            ds.SetData(items);
                        }
                    }
                    else
                    {
                        var data = ds.CreateNew();
                        data.XValue = xValue;
                        if (double.IsNaN(yValue))
                        {
                            data.YValue = null;
                        }
                        else
                        {
                            data.YValue = yValue;

                        }
                        items.Add(data);
                        items = items.OrderBy(f => f.XValue).ToList();
                        ds.SetData(items);
                    }
                }
                else
                {
                    // With a valid index, the item at that position gets both a new date and a new
                    // value. For example, an item at index 0 moved from the 1st to the 5th ends up
                    // after an item dated the 3rd once the list is re-sorted.
                    var item = items[index];
                    items.Remove(item);
                    if (double.IsNaN(yValue))
                    {
                        item.YValue = null;
                    }
                    else
                    {
                        item.YValue = yValue;
                    }
                    item.XValue = xValue;
                    items.Add(item);
                    items = items.OrderBy(f => f.XValue).ToList();
                    ds.SetData(items);
                }

            }
        }

        /// <summary>
        /// Removes the value stored at one date from the named series, only when the series holds
        /// that date; the same date is passed as both bounds of the Delete call.
        /// </summary>
        private void _DeleteTSValue(string dsName, DateTime date)
        {
            var ds = _GetDS(dsName);
            if (ds != null)
            {
                if (ds.Contains(date))
                {
                    ds.Delete(date, true, date, false);
                }

            }
        }

        /// <summary>
        /// Maps a grid column or series name to one of the four in-memory series. A name that
        /// matches none of the four constants, such as the date column, yields null, and callers
        /// skip it.
        /// </summary>
        private IDataSeries _GetDS(string name)
        {
            switch (name)
            {
                case _hRaw:
                    return _hRawDS;
                case _hApproved:
                    return _hApprovedDS;
                case _qRaw:
                    return _qRawDS;
                case _qApproved:
                    return _qApprovedDS;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Mirrors one cell value into a chart. On _hqChart, x is the row date and the point whose
        /// OADate X equals it is updated. On _hqScatterChart, x is the water level and points are
        /// found by the row date kept in their Tag. Any exception is shown as a warning dialog
        /// instead of escaping the grid event.
        /// </summary>
        private void _SetSeries(Chart chart, string seriesName, object x, object y, DateTime date, int index)
        {
            try
            {
                // Same conversion as in _SetDS: a blank cell becomes NaN, and anything else must
                // be a boxed double.
                double yValue = y == null || string.IsNullOrEmpty(y.ToString()) ? double.NaN : (double)y;

                if (chart.Name == _hqChart.Name)
                {
                    // x must be a boxed DateTime here. Chart X values are OLE automation dates, so
                    // they are converted back before the comparison.
                    if (chart.Series[seriesName].Points.FirstOrDefault(f => DateTime.FromOADate(f.XValue) == (DateTime)x) != null)
                    {
                        var oldPoint = chart.Series[seriesName].Points.FirstOrDefault(f => DateTime.FromOADate(f.XValue) == (DateTime)x);
                        // An existing point keeps its place and only gets the new Y, even NaN when
                        // the cell was cleared.
                        oldPoint.YValues = new double[] { yValue };
                    }
                    else
                    {
                        // Callers pass -1, so a date with no point adds a new one, but only for a
                        // real value. The series is then re-sorted by X so the line runs in date
                        // order.
                        if (index < 0 || index >= chart.Series[seriesName].Points.Count)
                        {
                            if (!double.IsNaN(yValue))
                            {
                                chart.Series[seriesName].Points.AddXY(x, yValue);
                                chart.Series[seriesName].Sort(PointSortOrder.Ascending, "X");
                            }
                        }
                        else
                        {
                            // Replaces the point at the given index with the new X and Y and
                            // re-sorts the series.
                            chart.Series[seriesName].Points.RemoveAt(index);
                            chart.Series[seriesName].Points.AddXY(x, yValue);
                            chart.Series[seriesName].Sort(PointSortOrder.Ascending, "X");
                        }
                    }
                }
                else if (chart.Name == _hqScatterChart.Name)
                {
                    // Without a water level there is no X position, so nothing is drawn and the
                    // axis reset below is skipped.
                    if (string.IsNullOrEmpty(x.ToString()))
                    {
                        return;
                    }

                    // Folds the four grid column names into the two scatter series: _hRaw and
                    // _qRaw go to _hqRaw, and every other name goes to _hqApproved.
                    seriesName = (seriesName == _hRaw || seriesName == _qRaw) ? _hqRaw : _hqApproved;

                    var xValue = (double)x;

                    // Scatter points are matched by the row date in Tag, not by X, because an edit
                    // can change X (the h value) as well as Y; both are rewritten on the found
                    // point.
                    if (chart.Series[seriesName].Points.FirstOrDefault(f => f.Tag != null && ((DateTime)f.Tag) == date) != null)
                    {
                        var oldPoint = chart.Series[seriesName].Points.FirstOrDefault(f => f.Tag != null && ((DateTime)f.Tag) == date);
                        oldPoint.YValues = new double[] { yValue };
                        oldPoint.XValue = xValue;

                    }
                    else
                    {
                        if (!double.IsNaN(yValue))
                        {
                            var point = new DataPoint();
                            point.XValue = xValue;
                            point.YValues = new double[] { yValue };
                            // The date tag lets later edits of the same row find this point again.
                            point.Tag = date;

                            chart.Series[seriesName].Points.Add(point);
                        }
                    }
                }

                // Only real values can move the axis maximum. The chart area is taken from the
                // series, so on _hqChart this is the H or the Q area.
                if (!double.IsNaN(yValue))
                {
                    _ResetChartAreaMaximum(chart.ChartAreas[chart.Series[seriesName].ChartArea], yValue);
                }
            }
            catch (Exception e)
            {
                Message.ShowWarningDialog(e.Message, "Error");
            }
        }

        /// <summary>
        /// Rounds an axis range outward to multiples of a power-of-ten step, then halves the step
        /// until there are at least five intervals. Example: min 0, max 3 gives range 3, exponent
        /// 0, step 1, bounds 0..3, which is 3 intervals, so the step halves to 0.5, giving 6. A
        /// range below epsilon leaves min, max and step unchanged.
        /// </summary>
        private void _NiceAxis(ref float min, ref float max, ref float step)
        {
            var epsilon = 0.00000001f;
            float range = max - min;
            if (Math.Abs(range) < epsilon)
            {

            }
            else
            {
                // The exponent is the power of ten just below the range: 5.5 gives 0, 0.06 gives
                // -2.
                int exponent = Convert.ToInt16(Math.Floor(Math.Log10(range)));

                // Nice step size:
                step = (float)Math.Pow(10, exponent);

                // Nice min,max:
                min = Convert.ToInt32(Math.Floor(min / step)) * step;
                max = Convert.ToInt32(Math.Ceiling(max / step)) * step;

                // When rounding leaves a single step between min and max, the step drops a decade.
                // Example: min 10, max 20 gives step 10, then 1, which is 10 intervals.
                if (max - min - step < epsilon)
                {
                    step = step / 10;
                }

                // Need about 5 intervals:
                while (Math.Abs(max - min) / step < 5)
                {
                    step = step / 2;
                }
            }
        }

        /// <summary>
        /// Removes the point at the given date from a series of _hqChart; for any other chart this
        /// does nothing.
        /// </summary>
        private void _DeleteSeriesPoint(Chart chart, string seriesName, DateTime date)
        {
            if (chart.Name == _hqChart.Name)
            {
                var oldPoint = chart.Series[seriesName].Points.FirstOrDefault(f => DateTime.FromOADate(f.XValue) == date);

                if (oldPoint != null)
                {
                    chart.Series[seriesName].Points.Remove(oldPoint);
                }
            }


        }

        /// <summary>
        /// Removes a scatter point identified by its X (h) and Y (q) values, since scatter points
        /// are not keyed by date here. Both scatter charts first fold the column name into _hqRaw
        /// or _hqApproved.
        /// </summary>
        private void _DeleteSeriesPoint(Chart chart, string seriesName, double x, double y)
        {
            if (chart.Name == _hqScatterChart.Name)
            {
                seriesName = (seriesName == _hRaw || seriesName == _qRaw) ? _hqRaw : _hqApproved;

                // The match uses exact double equality, so the X and Y passed in must equal the
                // stored values exactly.
                var oldPoint = chart.Series[seriesName].Points.FirstOrDefault(f => f.XValue == x && f.YValues[0] == y);

                if (oldPoint != null)
                {
                    chart.Series[seriesName].Points.Remove(oldPoint);
                }
            }
            else if (chart.Name == _hqScatterAdvancedChart.Name)
            {
                seriesName = (seriesName == _hRaw || seriesName == _qRaw) ? _hqRaw : _hqApproved;

                // Find returns null when the advanced chart has no series of that name, which is
                // checked next.
                var currentS = chart.Series.ToList().Find((Series s) => s.Name == seriesName);

                if (currentS != null)
                {
                    // On the advanced chart, Y is rounded to four decimals through text before
                    // matching, e.g. 1.234567 becomes "1.2346" and then 1.2346.
                    y = double.Parse(y.ToString("f4"));
                    var oldPoint = currentS.Points.FirstOrDefault(f => f.XValue == x && f.YValues[0] == y);

                    if (oldPoint != null)
                    {
                        currentS.Points.Remove(oldPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Before a date cell is edited, its current text is kept in _oldtime so the change handler
        /// can remove data stored under the old date. Empty date cells leave _oldtime unchanged.
        /// </summary>
        private void _CustomView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var dataGridView = sender as DataGridView;
            if (e.ColumnIndex == 0 && dataGridView[0, e.RowIndex].Value != null && !string.IsNullOrEmpty(dataGridView[0, e.RowIndex].Value.ToString()))
            {
                _oldtime =dataGridView[0, e.RowIndex].Value.ToString();
            }
        }

        /// <summary>
        /// Reacts to a committed grid cell. A value-column edit updates that column's series on
        /// _hqChart and its in-memory series at the row date. A date edit moves every value column
        /// from the old date to the new one. Afterwards the scatter chart, period colouring and
        /// toolbar states are refreshed.
        /// </summary>
        private void _CustomView_CellValueChaged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header cells report index -1 and are ignored.
                if (e.ColumnIndex > -1 && e.RowIndex > -1)
                {
                    var dataGridView = sender as DataGridView;

                    if (dataGridView[0, e.RowIndex].Value != null)
                    {
                        // Column 0 must hold a boxed DateTime; rows without a date are skipped,
                        // apart from the Save check below.
                        var date = (DateTime)dataGridView[0, e.RowIndex].Value;

                        if (_hqChart != null)
                        {
                            if (e.ColumnIndex != 0 && dataGridView[0, e.RowIndex].Value != null)
                            {
                                _SetSeries(_hqChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[0, e.RowIndex].Value, dataGridView[e.ColumnIndex, e.RowIndex].Value, date, -1);

                                _SetDS(dataGridView.Columns[e.ColumnIndex].Name, (DateTime)dataGridView[0, e.RowIndex].Value, dataGridView[e.ColumnIndex, e.RowIndex].Value, -1);
                            }
                            else if (e.ColumnIndex == 0)
                            {
                                // Starts at 1 to skip the date column itself.
                                for (int i = 1; i < dataGridView.Columns.Count; i++)
                                {
                                    
                                    // An empty _oldtime means the date cell was blank before the
                                    // edit, as in a new row, so there is nothing to remove.
                                    if (!string.IsNullOrEmpty(_oldtime))
                                    {                                                                      
                                        // The old date is read back from its ToString text, so
                                        // only what that text format carries survives the round
                                        // trip.
                                        var oldDate = DateTime.Parse(_oldtime);
                                        _DeleteSeriesPoint(_hqChart, dataGridView.Columns[i].Name, oldDate);
                                        _DeleteTSValue(dataGridView.Columns[i].Name, oldDate);
                                    }
                                    _SetSeries(_hqChart, dataGridView.Columns[i].Name, dataGridView[0, e.RowIndex].Value, dataGridView[i, e.RowIndex].Value, date, -1);
                                    _SetDS(dataGridView.Columns[i].Name, (DateTime)dataGridView[0, e.RowIndex].Value, dataGridView[i, e.RowIndex].Value, -1);
                                    
                                }
                                // Cleared after the loop, not inside it, so every column removes
                                // its data at the old date before the next edit.
                                _oldtime = string.Empty;
                            }
                        }

                        if (_hqScatterChart != null)
                        {
                            // Columns 1 and 3 form one h/q pair and columns 2 and 4 the other.
                            // Editing either cell of a pair redraws that scatter point with the
                            // lower column as X, and only once both cells hold values.
                            switch (e.ColumnIndex)
                            {
                                case 1:
                                case 3:
                                    if (dataGridView[1, e.RowIndex].Value != null && dataGridView[3, e.RowIndex].Value != null)
                                    {
                                        _SetSeries(_hqScatterChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[1, e.RowIndex].Value, dataGridView[3, e.RowIndex].Value, date, -1);
                                    }
                                    break;
                                case 2:
                                case 4:
                                    if (dataGridView[2, e.RowIndex].Value != null && dataGridView[4, e.RowIndex].Value != null)
                                    {
                                        _SetSeries(_hqScatterChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[2, e.RowIndex].Value, dataGridView[4, e.RowIndex].Value, date, -1);
                                    }
                                    break;
                            }

                        }

                        // Period colouring is refreshed only when more than two periods exist.
                        if (_periods.Count > 2)
                        {
                            _SetColorScatterPoint(_periods);
                        }

                        if (_hqScatterChart.Series.Count > 0 && _hqScatterChart.Series.Count > 0)
                        {
                            // Period editing needs points in both the raw and the approved scatter
                            // series.
                            if (_rawScatterSeries.Points.Count > 0 && _approvedScatterSeries.Points.Count > 0)
                            {
                                _toolStripButtonEditPeriod.Enabled = true;
                            }
                            else
                            {
                                _toolStripButtonEditPeriod.Enabled = false;
                            }
                        }
                        else
                        {
                            // Without scatter series, the period list and its list box are
                            // emptied.
                            _periods.Clear();
                            _lstPeriods.Items.Clear();
                        }
                    }

                    // Any handled edit enables Save, as long as the rating curve combo box has at
                    // least one entry.
                    if (!_btnSave.Enabled && _toolStripComboBoxRC.Items.Count>0)
                    {
                        _btnSave.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Empties the points of all three charts and the data of all four in-memory series; the
        /// series objects themselves stay in place. Save is then enabled under the same combo box
        /// condition as edits, and a checked _itemQ is unchecked and disabled.
        /// </summary>
        private void _ClearData()
        {
            foreach (Series s in _hqChart.Series)
            {
                s.Points.Clear();
            }

            foreach (Series s in _hqScatterChart.Series)
            {
                s.Points.Clear();
            }

            foreach (Series s in _hqScatterAdvancedChart.Series)
            {
                s.Points.Clear();
            }

            _hRawDS.ClearData();
            _hApprovedDS.ClearData();
            _qRawDS.ClearData();
            _qApprovedDS.ClearData();

            if (!_btnSave.Enabled && _toolStripComboBoxRC.Items.Count > 0)
            {
                _btnSave.Enabled = true;
            }

            if (_itemQ.Checked)
            {
                _itemQ.Checked = false;
                _itemQ.Enabled = false;
            }
        }

        private void _Table_DataCleared()
        {
            _ClearData();
        }

        /// <summary>
        /// Undoes one removed grid row. For each value column it drops the row date from _hqChart
        /// and from the in-memory series, and drops the row's h/q pair from both scatter charts.
        /// Columns 2 and 4 use the approved h and q cells, and the others use the raw ones.
        /// </summary>
        void _DataTableView_RowRemoved(DataGridViewRow row)
        {
            try
            {
                var dataGridView = _hqRADataView;
                // The date cell is found by the column name "Date", and the value cells by the
                // series name constants.
                if (row.Cells["Date"].Value != null && (DateTime)row.Cells["Date"].Value != null)
                {
                    var date = (DateTime)row.Cells["Date"].Value;
                    for (int i = 1; i < row.Cells.Count; i++)
                    {
                        double x = Convert.ToDouble(row.Cells[i == 2 || i == 4 ? _hApproved : _hRaw].Value);
                        double y = Convert.ToDouble(row.Cells[i == 2 || i == 4 ? _qApproved : _qRaw].Value);
                        if (_hqChart != null)
                        {
                            _DeleteSeriesPoint(_hqChart, dataGridView.Columns[i].Name, date);
                        }


                        if (_hqScatterChart != null)
                        {
                            _DeleteSeriesPoint(_hqScatterChart, dataGridView.Columns[i].Name, x, y);
                        }


                        if (_hqScatterAdvancedChart != null)
                        {
                            _DeleteSeriesPoint(_hqScatterAdvancedChart, dataGridView.Columns[i].Name, x, y);
                        }


                        _DeleteTSValue(dataGridView.Columns[i].Name, date);
                    }
                }

                // Unlike a cell edit, a removal enables Save without checking the rating curve
                // combo box.
                if (!_btnSave.Enabled)
                {
                    _btnSave.Enabled = true;
                }

                // Once either scatter series is empty, both period editing and calculation are
                // disabled.
                if (_rawScatterSeries.Points.Count > 0 && _approvedScatterSeries.Points.Count > 0)
                {
                    _toolStripButtonEditPeriod.Enabled = true;
                }
                else
                {
                    _toolStripButtonEditPeriod.Enabled = false;

                    _toolStripButtonCaculate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Shows a wait cursor and restores it in finally, whether the save succeeds or fails. Each
        /// stored timeseries is fetched by the id held on _ratingCurve, filled with the contents of
        /// its in-memory series, and all four are updated in one call before the segments are
        /// saved. Save is disabled only after all steps succeed; on an exception the error is shown
        /// and Save stays enabled.
        /// </summary>
        private void _BtnSave_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                try
                {
                        IList<IDataSeries> seriesList = new List<IDataSeries>();

                        // hRaw
                        var ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HRawTimeSeriesId);
                        ds.SetData(_hRawDS.GetAll());
                        seriesList.Add(ds);

                        // hAprroved
                        ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HApprovedTimeSeriesId);
                        ds.SetData(_hApprovedDS.GetAll());
                        seriesList.Add(ds);

                        // qRaw
                        ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QRawTimeSeriesId);
                        ds.SetData(_qRawDS.GetAll());
                        seriesList.Add(ds);

                        // qApproved
                        ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QApprovedTimeSeriesId);
                        ds.SetData(_qApprovedDS.GetAll());
                        seriesList.Add(ds);

                        _tsModule.TimeSeriesList.Update(seriesList, true);         
                        
                        // Segments are written only after the timeseries update has returned
                        // without throwing.
                        _SaveRCSegment();

                        Message.ShowInformationDialog("Rating curve saved successfully.", "Rating curve saved");
                        _btnSave.Enabled = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Replaces all stored segments of the current rating curve. It fetches the segments whose
        /// RatingCurve.Id equals _ratingCurve.Id, deletes them, then adds _segmentsCurrent. With an
        /// empty _segmentsCurrent, the stored segments are only deleted.
        /// </summary>
        private void _SaveRCSegment()
        {
            Query query = new Query();

            QueryElement queryElement = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.Equals);
            query.Add(queryElement);

            IList<IRatingCurveSegment> segments = _gaugeModule.RatingCurveSegmentList.Fetch(query);

            if (segments != null && segments.Count > 0)
            {
                _gaugeModule.RatingCurveSegmentList.Delete(segments);
            }


            foreach (IRatingCurveSegment seg in _segmentsCurrent)
            {
                // ImageInfo is nulled on the in-memory segment objects themselves, so they also
                // lack it after the save.
                seg.ImageInfo = null;
            }

            if (_segmentsCurrent.Count > 0)
            {
                _gaugeModule.RatingCurveSegmentList.Add(_segmentsCurrent);
            }

        }
        /// <summary>
        /// Rebuilds the time chart, disposing any previous instance first. It has two chart areas,
        /// H for water level and Q for discharge, each with its own legend. Four series are filled
        /// from the in-memory series; raw ones use circle markers and approved ones square markers.
        /// </summary>
        private void _CreateQandHChart()
        {
            _hqChart?.Dispose();
            _hqChart = new Chart();

            _hqChart.Name = _hqChartName;
            _hqChart.Dock = DockStyle.Fill;

            //H
            //Chart Area Creation
            var hChartArea = _CreateChartArea("H");
            hChartArea.CursorX.IntervalType = DateTimeIntervalType.Seconds;
            hChartArea.AxisX.IsMarginVisible = false;
            hChartArea.AxisY.Title = "Water Level[m]";

            _hqChart.ChartAreas.Add(hChartArea);

            //Legend Creation
            _hqChart.Legends.Add(_AddNewLegendArea("H"));


            //Q
            var qChartArea = _CreateChartArea("Q");
            qChartArea.CursorX.IntervalType = DateTimeIntervalType.Seconds;
            qChartArea.AxisY.Title = "Discharge[m^3/s]";
            qChartArea.AxisX.IsMarginVisible = false;

            _hqChart.ChartAreas.Add(qChartArea);

            _hqChart.Legends.Add(_AddNewLegendArea("Q"));



            // Aligning Q to H keeps plot position, zoom view and cursor identical, so both areas
            // show the same time span one above the other.
            _hqChart.ChartAreas["Q"].AlignWithChartArea = "H";
            _hqChart.ChartAreas["Q"].AlignmentStyle = AreaAlignmentStyles.PlotPosition | AreaAlignmentStyles.AxesView | AreaAlignmentStyles.Cursor;

            _hrawSeries = _CreateSeries(_hRaw);
            _hrawSeries.MarkerStyle = MarkerStyle.Circle;
            _hrawSeries.ChartArea = "H";
            _hrawSeries.Legend = "H";
            _SetSeriesData(_hrawSeries, _hRawDS);
            _hqChart.Series.Add(_hrawSeries);

            _happSeries = _CreateSeries(_hApproved);
            _happSeries.MarkerStyle = MarkerStyle.Square;
            _happSeries.ChartArea = "H";
            _happSeries.Legend = "H";
            _SetSeriesData(_happSeries, _hApprovedDS);
            _hqChart.Series.Add(_happSeries);

            _qrawSeries = _CreateSeries(_qRaw);
            _qrawSeries.MarkerStyle = MarkerStyle.Circle;
            _qrawSeries.ChartArea = "Q";
            _qrawSeries.Legend = "Q";
            _SetSeriesData(_qrawSeries, _qRawDS);
            _hqChart.Series.Add(_qrawSeries);

            _qappSeries = _CreateSeries(_qApproved);
            _qappSeries.MarkerStyle = MarkerStyle.Square;
            _qappSeries.ChartArea = "Q";
            _qappSeries.Legend = "Q";
            _SetSeriesData(_qappSeries, _qApprovedDS);
            _hqChart.Series.Add(_qappSeries);

        }

        /// <summary>
        /// Rebuilds the discharge against water level scatter chart, disposing any previous
        /// instance. The raw and approved series are each filled from their h and q in-memory
        /// series.
        /// </summary>
        private void _CreateQHScatterChart()
        {
            _hqScatterChart?.Dispose();
            _hqScatterChart = new Chart();

            _hqScatterChart.Name = _hqScatterChartName;
            _hqScatterChart.Dock = DockStyle.Fill;

            var chartArea = _CreateChartArea("Q/H");
            chartArea.AxisX.Title = "Water Level[m]";
            // X labels show at most two decimals, e.g. 2.5 is shown as "2.5".
            chartArea.AxisX.LabelStyle.Format = "#.##";
            chartArea.AxisY.Title = "Discharge [m^3/s]";
            // The X axis fits the water level range instead of being forced to start at zero.
            chartArea.AxisX.IsStartedFromZero = false;

            _hqScatterChart.ChartAreas.Add(chartArea);

            //Legend Creation
            _hqScatterChart.Legends.Add(_AddNewLegendArea("Q/H"));

            _rawScatterSeries = _CreateScatterSeries(_hqRaw);
            _rawScatterSeries.ChartArea = "Q/H";
            // Raw markers are twice the size of approved ones, so an approved point at the same
            // h/q sits inside the raw marker.
            _rawScatterSeries.MarkerSize = 14;
            _SetScatterSeriesData(_rawScatterSeries, _hRawDS, _qRawDS);
            _hqScatterChart.Series.Add(_rawScatterSeries);

            _approvedScatterSeries = _CreateScatterSeries(_hqApproved);
            _approvedScatterSeries.ChartArea = "Q/H";
            _approvedScatterSeries.MarkerSize = 7;
            _SetScatterSeriesData(_approvedScatterSeries, _hApprovedDS, _qApprovedDS);
            _hqScatterChart.Series.Add(_approvedScatterSeries);
        }

        /// <summary>
        /// Only replaces, names and docks the advanced scatter chart; it gets no chart area or
        /// series here.
        /// </summary>
        private void _CreateHqScatterAdvancedChart()
        {
            _hqScatterAdvancedChart?.Dispose();
            _hqScatterAdvancedChart = new Chart();

            _hqScatterAdvancedChart.Name = _hqScatterAdvancedChartName;
            _hqScatterAdvancedChart.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Builds a chart area with the same axis titles as the scatter chart, discharge on Y and
        /// water level on X.
        /// </summary>
        private ChartArea _CreateColorScatterChartArea(string name)
        {
            var chartArea = _CreateChartArea(name);
            chartArea.AxisY.Title = "Discharge [m^3/s]";
            chartArea.AxisX.Title = "Water Level[m]";

            return chartArea;
        }



    }
}
