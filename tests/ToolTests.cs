/*
 * Runs the Rating Curve tool inside a full host (GIS, time series, spreadsheet and Gauge Manager
 * modules plus the Shell) on an STA thread, and checks the view by reading its non-public controls
 * through TestHost.Get. Each workspace has a "Stream gauges" class and a "Wells" class. _AddCurve
 * stores four time series per curve, filled from _Data, and associates the curve with one feature,
 * so the tool has to pick out the curves of its configured gauge layer. Because _Data follows a
 * known power law, the expected table, chart and calculation values can be recomputed in the
 * asserts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using Xunit;
using RCTool = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RatingCurveTool;
using RCControl = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RatingCurveControl;
using RCCalculate = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RCCalculate;
using RCDataGridView = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RCDataGridView;
using ToolsText = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.Tools;

// WinForms tests share Application.OpenForms (TestHost answers and disposes the open forms): run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLOR.Solutions.GaugeManager.Tests
{
	/// <summary>The Rating Curve tool run as the example runs it, on the host stand-in.</summary>
	public class ToolTests
	{
		/// <summary>
		/// The gauge layer the tool is set to, and also the feature class file name written by
		/// _Host.
		/// </summary>
		private const string _gauges = "Stream gauges";

		#region Jobs

		[Fact]
		public void Run_ListsTheCurvesOfTheGaugeLayer_AndWarnsWhenNoFeatureHasTheAttribute()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell) = _Host();
				// Two curves sit on the gauge layer and one on Wells, so only the first two may be
				// listed.
				_AddCurve(app, "RC A", _gauges, 0);
				_AddCurve(app, "RC B", _gauges, 1);
				_AddCurve(app, "RC W", "Wells", 0);

				// "Name" is a column of the gauge CSV, so every feature has the attribute and no
				// warning is raised.
				RCControl view = _Tool("Name").Run(shell);
				var combo = TestHost.Get<ToolStripComboBox>(view, "_toolStripComboBoxRC");
				Assert.Equal(new[] { "RC A", "RC B" }, combo.Items.Cast<string>());
				Assert.Equal(0, combo.SelectedIndex);
				Assert.Contains(view, shell.DataViewControls);

				// The handler is queued before the run that opens the warning, because TestHost
				// answers dialogs only as they come on top.
				TestHost.OnDialog(f => { TestHost.Press(f, "OK"); return true; });
				// "Depth" is not a column in the gauge CSV, so no feature has it; the tool warns
				// and leaves the view empty.
				RCControl empty = _Tool("Depth").Run(shell);
				// Zero pending shows that the handler took the warning, and Seen.Single shows that
				// it was the only modal dialog.
				Assert.Equal(0, TestHost.Pending);
				Assert.Contains(string.Format(ToolsText.NoFeature_Warning, _gauges, "Depth"), TestHost.Seen.Single());
				Assert.Empty(TestHost.Get<ToolStripComboBox>(empty, "_toolStripComboBoxRC").Items);
				Assert.False(TestHost.Get<ToolStripButton>(empty, "_toolStripButtonAddRC").Enabled);
				Assert.Empty(TestHost.Get<Panel>(empty, "_pnlTSChart").Controls);
				Assert.Empty(TestHost.Get<Panel>(empty, "_panelDT").Controls);
			});
		}

		[Fact]
		public void SelectingACurve_LoadsItsFourSeriesIntoTheTableAndTheCharts()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell) = _Host();
				// Different shifts give the two curves different series, so a wrong curve's data
				// would fail the value checks.
				IRatingCurve rcA = _AddCurve(app, "RC A", _gauges, 0, 0.5);
				_AddCurve(app, "RC B", _gauges, 1, 1.0);
				RCControl view = _Tool("Name").Run(shell);
				// A reference to the first chart is kept to show that selecting another curve
				// disposes it and builds a new one.
				Chart first = TestHost.Get<Chart>(view, "_hqChart");

				TestHost.Get<ToolStripComboBox>(view, "_toolStripComboBoxRC").SelectedItem = "RC B";
				Assert.True(first.IsDisposed);

				// RC B was built with shift 1.0, so its expected values are recomputed from
				// _Data(1.0).
				var d = _Data(1.0);
				Assert.Equal("RC B", TestHost.Get<IRatingCurve>(view, "_ratingCurve").Name);
				DataGridView table = TestHost.Get<DataGridView>(view, "_hqRADataView");
				Assert.Same(table, TestHost.Get<Panel>(view, "_panelDT").Controls[0]);
				// Names are given in the order of _Data's y arrays (H raw, H approved, Q raw, Q
				// approved); the grid's own column order differs, so cells are looked up by name.
				var columns = new[] { "H (raw)", "H (approved)", "Q (raw)", "Q (approved)" };
				for (int i = 0; i < d.t.Length; i++)
				{
					Assert.Equal(d.t[i], table.Rows[i].Cells["Date"].Value);
					for (int c = 0; c < 4; c++)
						Assert.Equal(d.y[c][i], (double)table.Rows[i].Cells[columns[c]].Value, 9);
				}

				Chart hq = TestHost.Get<Chart>(view, "_hqChart");
				Assert.Same(hq, TestHost.Get<Panel>(view, "_pnlTSChart").Controls[0]);
				for (int c = 0; c < 4; c++)
				{
					// Chart X values are OLE Automation dates, so the expected dates are converted
					// with ToOADate.
					Assert.Equal(d.t.Select(x => x.ToOADate()), hq.Series[columns[c]].Points.Select(p => p.XValue));
					Assert.Equal(d.y[c], hq.Series[columns[c]].Points.Select(p => p.YValues[0]));
				}
				Chart qh = TestHost.Get<Chart>(view, "_hqScatterChart");
				Assert.Same(qh, TestHost.Get<Panel>(view, "_pnlScatter").Controls[0]);
				// In the scatter chart, H is the X value and Q the Y value, for the raw pair and
				// for the approved pair.
				Assert.Equal(d.y[0], qh.Series["Q/H(raw)"].Points.Select(p => p.XValue));
				Assert.Equal(d.y[2], qh.Series["Q/H(raw)"].Points.Select(p => p.YValues[0]));
				Assert.Equal(d.y[1], qh.Series["Q/H(approved)"].Points.Select(p => p.XValue));
				Assert.Equal(d.y[3], qh.Series["Q/H(approved)"].Points.Select(p => p.YValues[0]));

				// an H raw value missing where Q raw has one: no point for that date
				var ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule));
				IDataSeries hRaw = ts.TimeSeriesList.Fetch(rcA.HRawTimeSeriesId);
				IList<IDataSeriesValuePair> pairs = hRaw.GetAll();
				// Blanking the third H raw value of RC A, then reselecting RC A, checks that a
				// date with Q but no H adds no scatter point. _Data(0.5) gives H raw 1.0, 1.3,
				// 1.6, 1.9, 2.2, 2.5, so 1.6 must be missing from the expected X values.
				pairs[2].YValue = null;
				hRaw.SetData(pairs);
				ts.TimeSeriesList.Update(hRaw);
				TestHost.Get<ToolStripComboBox>(view, "_toolStripComboBoxRC").SelectedItem = "RC A";
				Assert.Equal(_Data(0.5).y[0].Where((h, i) => i != 2), TestHost.Get<Chart>(view, "_hqScatterChart").Series["Q/H(raw)"].Points.Select(p => p.XValue));
			});
		}

		[Fact]
		public void RunWithASelectedCurve_ShowsOnlyThatCurve_WithEditingAndSettingsDisabled()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell) = _Host();
				_AddCurve(app, "RC A", _gauges, 0);
				IRatingCurve selected = _AddCurve(app, "RC B", _gauges, 1);
				RCTool tool = _Tool("Name");
				// Set before Run so the tool opens on that curve alone.
				tool.SelectedRatingCurve = selected;
				RCControl view = tool.Run(shell);

				var combo = TestHost.Get<ToolStripComboBox>(view, "_toolStripComboBoxRC");
				Assert.Equal(new[] { "RC B" }, combo.Items.Cast<string>());
				Assert.Same(selected, TestHost.Get<IRatingCurve>(view, "_ratingCurve"));
				Assert.False(combo.Enabled);
				// The add, edit and delete buttons and the settings menu are all disabled in this
				// mode.
				foreach (string item in new[] { "_toolStripButtonAddRC", "_toolStripButtonEditRC", "_toolStripButtonDeleteRC", "_menuSettings" })
					Assert.False(TestHost.Get<ToolStripItem>(view, item).Enabled, item);
				// One grid row per stored date; the placeholder new row is not counted.
				Assert.Equal(_Data(0).t.Length, TestHost.Get<DataGridView>(view, "_hqRADataView").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
			});
		}

		[Fact]
		public void RCCalculate_AndRCDataGridView_WorkAsTheirCallersUseThem()
		{
			TestHost.RunSta(() =>
			{
				// With 5, 1.6 and 0.2 from _Data's law, H 2.0 gives 5·(2.0 − 0.2)^1.6 = 5·1.8^1.6.
				// A null H gives NaN, and HCalculate maps that Q back to 2.0.
				Assert.Equal(5 * Math.Pow(1.8, 1.6), RCCalculate.QCalculate(2.0, 5, 1.6, 0.2).Value, 9);
				Assert.True(double.IsNaN(RCCalculate.QCalculate(null, 5, 1.6, 0.2).Value));
				Assert.Equal(2.0, RCCalculate.HCalculate(5 * Math.Pow(1.8, 1.6), 5, 1.6, 0.2), 9);

				// Time of day is ignored: 23:00 and 01:00 on the same day compare as 0, and the
				// comparison works across a month and a year boundary.
				Assert.Equal(0, RCCalculate.CompareTimesByYearMonthDay(new DateTime(2021, 1, 2, 23, 0, 0), new DateTime(2021, 1, 2, 1, 0, 0)));
				Assert.Equal(-1, RCCalculate.CompareTimesByYearMonthDay(new DateTime(2021, 1, 31), new DateTime(2021, 2, 1)));
				Assert.Equal(1, RCCalculate.CompareTimesByYearMonthDay(new DateTime(2022, 1, 1), new DateTime(2021, 12, 31)));

				var (app, shell) = _Host();
				var ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule));
				IDataSeries ds = ts.TimeSeriesList.CreateNew();
				var days = new[] { new DateTime(2021, 1, 1, 12, 0, 0), new DateTime(2021, 1, 2), new DateTime(2021, 1, 3, 23, 0, 0), new DateTime(2021, 1, 4) };
				ds.SetData(days.Select((x, i) => _Pair(ds, x, i)).ToList());
				IDataSeries result = ts.TimeSeriesList.CreateNew();
				// The period runs from Jan 2 18:00 to Jan 3 00:00, yet the Jan 2 00:00 and Jan 3
				// 23:00 values (1 and 2) are kept, so days are included by date alone; the given
				// result series is filled and returned.
				Assert.Same(result, RCCalculate.TruncateDSByPeriod(ds, new DateTime(2021, 1, 2, 18, 0, 0), new DateTime(2021, 1, 3), result));
				Assert.Equal(new double?[] { 1, 2 }, result.GetAll().Select(p => p.YValue));

				var grid = new RCDataGridView(new Container()) { BindingContext = new BindingContext() };
				// The container constructor defines five columns, typed as checked next; the
				// parameterless constructor defines none.
				Assert.Equal(new[] { "Date", "H (raw)", "Q (raw)", "H (approved)", "Q (approved)" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
				Assert.Equal(new[] { typeof(DateTime), typeof(double), typeof(double), typeof(double), typeof(double) }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.ValueType));
				Assert.Empty(new RCDataGridView().Columns);
			});
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Giving both featureclasses files also stops the workspace from writing its default
		/// Gauges.csv.
		/// </summary>
		private static (LANNOLOR.Solutions.Generic.Application app, Shell shell) _Host()
		{
			return TestHost.Host(TestHost.Workspace(
				"featureclasses/" + _gauges + ".csv", "X,Y,Name\n10,20,G1\n30,40,G2\n",
				"featureclasses/Wells.csv", "X,Y,Name\n1,2,W1\n"));
		}

		private static RCTool _Tool(string attribute)
		{
			return new RCTool { StreamGauge = _gauges, Attribute = attribute, TimeseriesRootPath = "/Rating curves" };
		}

		/// <summary>Six dates and H raw, H approved, Q raw, Q approved on Q = 5 (H - 0.2)^1.6, H raised by shift.</summary>
		private static (DateTime[] t, double[][] y) _Data(double shift)
		{
			// Six dates 30 days apart from Jan 1 2021, with H = shift + 0.5 + 0.3·i; for shift 0,
			// H runs 0.5 to 2.0 and the first Q is 5·0.3^1.6.
			DateTime[] t = Enumerable.Range(0, 6).Select(i => new DateTime(2021, 1, 1).AddDays(30 * i)).ToArray();
			double[] h = t.Select((x, i) => shift + 0.5 + 0.3 * i).ToArray();
			double[] happ = h.Select(x => x + 0.01).ToArray();
			return (t, new[] { h, happ, h.Select(x => 5 * Math.Pow(x - 0.2, 1.6)).ToArray(), happ.Select(x => 5 * Math.Pow(x - 0.2, 1.6)).ToArray() });
		}

		private static IDataSeriesValuePair _Pair(IDataSeries ds, DateTime x, double? y)
		{
			IDataSeriesValuePair p = ds.CreateNew();
			p.XValue = x;
			p.YValue = y;
			return p;
		}

		/// <summary>A rating curve with its four series filled from _Data(shift), associated with a feature of the class.</summary>
		private static IRatingCurve _AddCurve(IApplication app, string name, string featureClass, int feature, double shift = 0)
		{
			// Series ids are collected in Hraw, Happr, Qraw, Qappr order, the same order as
			// _Data's y arrays, and are then assigned to the curve by that position.
			var ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule));
			var gauges = (IGaugeModule)app.Modules.Get(typeof(IGaugeModule));
			var d = _Data(shift);
			var ids = new List<object>();
			foreach (var (suffix, y) in new[] { "Hraw", "Happr", "Qraw", "Qappr" }.Zip(d.y, (s, y) => (s, y)))
			{
				IDataSeries ds = ts.TimeSeriesList.CreateNew();
				ds.Name = name + " - " + suffix;
				ds.SetData(d.t.Select((x, i) => _Pair(ds, x, y[i])).ToList());
				ts.TimeSeriesList.Add(ds);
				ids.Add(ds.Id);
			}
			IRatingCurve rc = gauges.RatingCurveList.CreateNew();
			rc.Name = name;
			rc.HRawTimeSeriesId = ids[0];
			rc.HApprovedTimeSeriesId = ids[1];
			rc.QRawTimeSeriesId = ids[2];
			rc.QApprovedTimeSeriesId = ids[3];
			gauges.RatingCurveList.Add(rc);

			IFeatureClass fc = ((IGISModule)app.Modules.Get(typeof(IGISModule))).FeatureClassList.Fetch(featureClass);
			IRatingCurveFeatureAssociation a = gauges.RatingCurveFeatureAssociationList.CreateNew();
			a.FeatureClassId = fc.Id;
			// The feature argument is an index into the class's fetched features, not a feature
			// id.
			a.FeatureId = fc.FetchAll()[feature].Id;
			a.RatingCurveId = rc.Id;
			gauges.RatingCurveFeatureAssociationList.Add(a);
			return rc;
		}

		#endregion
	}
}
