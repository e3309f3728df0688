/*
 * Holds the table tool strip handlers, the chart helpers that draw rating curves and Q
 * differences, and the members the shell uses for this view. The import and clear handlers only
 * forward to _tcDT; the time series import needs both an H and a Q series, or nothing is imported.
 * The chart helpers share fields: _rcDic and _periods give the period starts, and _dicRatingTS
 * records the curve series added to _hqScatterAdvancedChart so they can be removed later.
 * _CalculateQ turns a date and a level into Q.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GaugeManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
	public partial class RatingCurveControl
	{
		#region Table tool strip

		private void _TsmImportFromSP_Click(object sender, EventArgs e)
		{
			_tcDT.ImportFromTheSpreadSheet();
		}

		/// <summary>
		/// The H selector runs first. Cancelling it or choosing no series returns before the Q
		/// selector opens.
		/// </summary>
		private void _TsmImportFromTMS_Click(object sender, EventArgs e)
		{
			using TimeseriesSelector hSelector = new TimeseriesSelector(_shell, null) { Text = "Select the H time series" };
			if (hSelector.ShowDialog() != System.Windows.Forms.DialogResult.OK || hSelector.Dataseries == null)
				return;
			using TimeseriesSelector qSelector = new TimeseriesSelector(_shell, null) { Text = "Select the Q time series" };
			if (qSelector.ShowDialog() != System.Windows.Forms.DialogResult.OK || qSelector.Dataseries == null)
				return;
			_tcDT.ImportFromTimeSeries(hSelector.Dataseries, qSelector.Dataseries);
		}

		private void _ToolStripButtonClear_Click(object sender, EventArgs e)
		{
			_tcDT.ClearData();
		}

		#endregion

		#region Rating curve and Q difference charts

		/// <summary>
		/// Set rating curve series into the colored scatter chart.
		/// </summary>
		private void _SetRatingCurveData()
		{
			// Clears only the record of added series, not the chart. _HideRatingScatter removes
			// series by this record, so it has to run before this to take the old curves off.
			_dicRatingTS.Clear();

			// With no approved points there is no H range, so no curve is drawn.
			if (_approvedScatterSeries.Points.Count > 0)
			{
				// The largest approved H sets the sampled range, starting from 0.
				double xMax = _approvedScatterSeries.Points.Max(f => f.XValue);
				foreach (string key in _rcDic.Keys)
				{
					// the last period only closes the previous one
					if (key.Equals(_periods[_periods.Count - 1].ToShortDateString()))
					{
						continue;
					}

					// One line series per period, named by its start key, which is also its key in
					// _dicRatingTS.
					Series series = new Series();
					series.Name = key;
					series.XValueType = ChartValueType.Double;
					series.ChartType = SeriesChartType.Line;
					series.ChartArea = _hqColoredScatterChartAreaName;
					series.Legend = _hqColoredScatterChartAreaName;
					_hqScatterAdvancedChart.Series.Add(series);
					_dicRatingTS.Add(series.Name, series);

					// Levels step by a tenth of xMax from 0, e.g. 0, 0.5, 1.0 and so on for xMax =
					// 5, while the running sum stays at or below xMax.
					double interval = xMax / 10;
					double level = 0;
					DateTime start = DateTime.Parse(key);
					while (level <= xMax)
					{
						// the Q that Apply gives: the segment of this period that holds this H
						double? discharge = _CalculateQ(start, level);
						// A level that no segment covers gives null and leaves a gap in the line.
						if (discharge != null)
						{
							// Rounds to four decimals through the text form, e.g. 12.345678
							// becomes 12.3457.
							discharge = double.Parse(discharge.Value.ToString("f4"));
							series.Points.AddXY(level, discharge);
						}
						level += interval;
					}
				}
			}
		}

		/// <summary>
		/// Hide rating curve in qh pot
		/// </summary>
		private void _HideRatingScatter()
		{
			foreach (string key in _dicRatingTS.Keys)
			{
				_hqScatterAdvancedChart.Series.Remove(_dicRatingTS[key]);
			}
		}

		/// <summary>
		/// Set absolute differences between approved and calculated Q to the q plot.
		/// </summary>
		/// <param name="series">Series that need to add data.</param>
		private void _SetQDifferenceData(Series series)
		{
			// Without rating curve relations the series keeps its old points.
			if (_dicRCRelations != null && _dicRCRelations.Count > 0)
			{
				series.Points.Clear();
				series.ChartArea = _qdChartAreaName;
				series.Legend = _qdChartAreaName;
				series.MarkerStyle = MarkerStyle.Circle;
				// Approved H and Q are found in _hqChart by chart area and series name.
				Series hSeries = _hqChart.Series.FirstOrDefault(f => f.ChartArea == "H" && f.Name == _hApproved);
				Series qSeries = _hqChart.Series.FirstOrDefault(f => f.ChartArea == "Q" && f.Name == _qApproved);
				for (int i = 0; i < qSeries.Points.Count; i++)
				{
					DataPoint qPoint = qSeries.Points[i];
					// Each Q point is paired with the H point at exactly the same X value; a Q
					// point with no H at that time is skipped.
					DataPoint hPoint = hSeries.Points.FirstOrDefault(f => f.XValue == qPoint.XValue);
					if (hPoint == null)
					{
						continue;
					}
					// X holds an OLE Automation date, turned back into the DateTime that selects
					// the period in _CalculateQ.
					DateTime date = DateTime.FromOADate(qPoint.XValue);
					double? result = _CalculateQ(date, hPoint.YValues[0]);
					double? difference = Math.Abs(Convert.ToDouble(qPoint.YValues[0] - result));
					series.Points.AddXY(qPoint.XValue, difference);
				}
				// Sorted by time so the points run left to right, whatever order the Q series had.
				series.Sort(PointSortOrder.Ascending, "X");
			}
		}

		/// <summary>
		/// Show rating curve series in the colored scatter chart.
		/// </summary>
		private void _ShowRatingCurveSeries()
		{
			// Prepares the advanced chart's areas first, then adds the curves into them.
			_CheckColorScatterAdvanced();
			_SetRatingCurveData();
		}

		/// <summary>
		/// set legend visible or not in relative chart
		/// </summary>
		private void _HideLegendCheck()
		{
			// Both scatter charts follow the same menu item; when it is checked, their legends are
			// hidden.
			_SetLegendVisible(_hqScatterAdvancedChart, !_itemHideScatterLegend.Checked);
			_SetLegendVisible(_hqScatterChart, !_itemHideScatterLegend.Checked);
		}

		/// <summary>
		/// Show difference chart
		/// </summary>
		private void _ShowQDiffChart()
		{
			// Sets up the areas first, rebuilds the points, then adds the series to the chart.
			_CheckDiffAdvanced();
			_SetQDifferenceData(_qDifferenceSeries);
			_hqScatterAdvancedChart.Series.Add(_qDifferenceSeries);
		}

		/// <summary>
		/// hide difference chart
		/// </summary>
		private void _HideQDiffChart()
		{
			// Drops all areas and legends, including the difference area, then restores the one
			// scatter area that the colour item selects.
			_hqScatterAdvancedChart.ChartAreas.Clear();
			_hqScatterAdvancedChart.Legends.Clear();
			if (_itemColor.Checked)
			{
				_hqScatterAdvancedChart.ChartAreas.Add(_hqColoredScatterChartAreaName);
				_hqScatterAdvancedChart.Legends.Add(_hqColoredScatterChartAreaName);
			}
			else
			{
				_hqScatterAdvancedChart.ChartAreas.Add(_hqScatterChartName);
				_hqScatterAdvancedChart.Legends.Add(_hqScatterChartName);
			}
		}

		#endregion

		#region IDataViewControl interface members

		public bool CanClose
		{
			get { return false; }
		}

		public void Close()
		{
			// Closing disposes the control itself.
			this.Dispose();
		}

		public LANNOLOR.Solutions.Generic.DialogResult DataViewResult
		{
			get { return _dialogResult; }
		}

		public ToolStripContainer ToolStripContainer
		{
			get { return null; }
		}

		#endregion

		#region IControl interface members

		public string Caption
		{
			get { return Tools.RatingCurveCaption; }
		}

		public Control Control
		{
			get { return this; }
		}

		public int IconHandle
		{
			get { return 0; }
		}

		public void Initialize(IShell shell)
		{
			// Stores the shell that the time series selectors of the import handler are opened
			// with.
			_shell = shell;
		}

		#endregion
	}
}
