/*
 * Tests rating-curve fitting end to end on a UI thread. Each test builds a host with one rating
 * curve whose approved H and Q follow the exact law in _Q. It then opens the curve's control, sets
 * fixed one-year periods and runs the fit dialog with chosen levels and H0 values. Because the
 * data lie on the law with no noise, fitted segments should recover C = 5, n = 1.6 and H0 = 0.2
 * with R² of 1, so results can be checked against closed-form values. TestHost drives the forms by
 * control name, so the names used here must match the forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using Xunit;
using RCTool = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RatingCurveTool;
using RCControl = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.RatingCurveControl;
using FitForm = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.EditRatingCurveForm;
using EditPeriodForm = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.EditPeriodForm;
using ToolsText = LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool.Tools;

namespace LANNOLOR.Solutions.GaugeManager.Tests
{
	/// <summary>
	/// Fitting rating-curve segments with EditRatingCurveForm and applying them, through RatingCurveControl.
	/// Approved pairs every 14 days from 2021-01-01 on Q = 5 (H - 0.2)^1.6; fixed one-year periods give 2021 and 2022-...
	/// </summary>
	public class FitTests
	{
		#region Jobs

		[Fact]
		public void Calculate_FitsEachPeriodAndLevel_ListsSavesAndReopensTheSegments()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell, rc) = _Host(false);
				RCControl view = _Open(shell);
				// Adds level 1 to the first period and levels 1.5 and 4 to the second, all with H0
				// = 0.2, the true offset of _Q.
				FitForm fit = _Calculate(view, f => { _Add(f, 0, "1", "0.2"); _Add(f, 1, "1.5", "0.2"); _Add(f, 1, "4", "0.2"); });

				string k0 = new DateTime(2021, 1, 1).ToShortDateString(), k1 = new DateTime(2022, 1, 1).ToShortDateString();
				// Keys are short date strings in insertion order; the third is the date of the
				// last pair, _T(59), 826 days after the start, and it gets no segment here.
				Assert.Equal(new[] { k0, k1, _T(59).ToShortDateString() }, fit.RCParamDic.Keys);
				List<IRatingCurveSegment> segments = fit.RCParamDic.Values.SelectMany(s => s).ToList();
				foreach (IRatingCurveSegment s in segments)
				{
					// The tight tolerances hold because the generated pairs sit exactly on the
					// curve.
					Assert.Equal(5, s.CValue.Value, 6);
					Assert.Equal(1.6, s.nValue.Value, 6);
					Assert.Equal(0.2, s.H0Value.Value, 9);
					Assert.Equal(1, s.R2Value.Value, 9);
					Assert.False(s.IsContainNegative);
					Assert.Equal(rc.Id, s.RatingCurveId);
					Assert.NotNull(s.ImageInfo);
				}
				Assert.Equal(new double?[] { 1, 1.5, 4 }, segments.Select(s => s.Level));
				Assert.Equal(new[] { new DateTime(2021, 1, 1), new DateTime(2022, 1, 1), new DateTime(2022, 1, 1) }, segments.Select(s => s.DateTime));
				// period 2021: the pairs after its start up to 2022-01-01; period 2022: split at H = 1.5
				int low = Enumerable.Range(27, 33).Count(i => _H(i) < 1.5);
				// Period 2021 counts pairs 1 to 26 (days 14 to 364), so 26, with pair 0 at its
				// start left out. Period 2022 counts pairs 27 to 59, which run on to the last
				// pair, split into low below H = 1.5 and the rest.
				Assert.Equal(new[] { 26, low, 33 - low }, segments.Select(s => s.ObservNumber));

				// Each row is period key, level and the (C, n, H0, R²) cell joined by " | ".
				string[] table = { k0 + " | 1 | (5, 1.6, 0.2, 1)", k1 + " | 1.5 | (5, 1.6, 0.2, 1)", k1 + " | 4 | (5, 1.6, 0.2, 1)" };
				Assert.Equal(table, _Table(view));

				TestHost.Click(view, "_btnSave");
				var query = new Query();
				query.Add(new QueryElement("RatingCurve.Id", rc.Id, QueryOperator.EqualTo));
				// Reading back through the gauge module by RatingCurve.Id shows the segments were
				// stored, not just listed.
				IList<IRatingCurveSegment> stored = _Gauges(app).RatingCurveSegmentList.Fetch(query);
				Assert.Equal(new double?[] { 1, 1.5, 4 }, stored.Select(s => s.Level));
				Assert.All(stored, s => Assert.Equal(1.6, s.nValue.Value, 6));

				// A newly opened control on the same shell must show the same rows after the save.
				Assert.Equal(table, _Table(_Open(shell)));
			});
		}

		[Fact]
		public void Add_RefusesUnusableInputWithItsWarning_AndLeavesOutPairsAtOrBelowH0()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell, rc) = _Host(false);
				var counts = new List<int>();
				int before = 0;
				// All go to the first period. The inputs are: empty, non-numeric and negative
				// level; empty, non-numeric and negative H0; a valid level 2 with H0 0.7; level 2
				// again; then level 0.3 with H0 0.2.
				var input = new[] { ("", "0.2"), ("abc", "0.2"), ("-1", "0.2"), ("2", ""), ("2", "x"), ("2", "-0.2"), ("2", "0.7"), ("2", "0.2"), ("0.3", "0.2") };
				FitForm fit = _Calculate(_Open(shell), f =>
				{
					before = TestHost.Seen.Count;
					foreach (var (level, h0) in input)
					{
						_Add(f, 0, level, h0);
						// The count is taken after each click so each input's effect is seen on
						// its own.
						counts.Add(f.RCParamDic.Values.First().Count);
					}
				});

				// Only message boxes shown after the fit dialog opened and starting with the
				// warning caption count. The seventh input raises none, so eight warnings match
				// nine inputs in order.
				string[] warnings = TestHost.Seen.Skip(before).Where(s => s.StartsWith(ToolsText.Warning_Caption + "\n")).ToArray();
				string[] expected = { ToolsText.Warning_LevelEmpty, ToolsText.Warning_Double, ToolsText.Warning_LessZero, ToolsText.Warning_H0Empty,
					ToolsText.Warning_Double, ToolsText.Warning_Negative, string.Format(ToolsText.Warning_LevelExist, 2), ToolsText.CaculationNaN_Error };
				Assert.Equal(expected.Length, warnings.Length);
				for (int i = 0; i < expected.Length; i++)
					Assert.Contains(expected[i], warnings[i]);
				// Only level 2 with H0 0.7 adds a segment; the duplicate level and the NaN case
				// leave the count at 1.
				Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1, 1, 1 }, counts);

				IRatingCurveSegment segment = fit.RCParamDic.Values.First().Single();
				Assert.Equal(0.7, segment.H0Value);
				Assert.True(segment.IsContainNegative);
				// With H0 = 0.7, pairs 1 to 26 whose H is at or below 0.7 are left out; _H dips to
				// 0.4, so the count is below 26.
				Assert.Equal(Enumerable.Range(1, 26).Count(i => _H(i) > 0.7), segment.ObservNumber);
				Assert.True(segment.ObservNumber < 26);
				Assert.Empty(fit.RCParamDic.Values.Skip(1).SelectMany(s => s));
			});
		}

		[Fact]
		public void Apply_FillsTheCalculatedQFromObservedH_EmptyStaysEmpty()
		{
			TestHost.RunSta(() =>
			{
				// With active, the curve also gets observed H and an empty calculated Q series for
				// Apply to fill.
				var (app, shell, rc) = _Host(true);
				RCControl view = _Open(shell);
				_Calculate(view, f => { _Add(f, 0, "1", "0.2"); _Add(f, 1, "1.5", "0.2"); _Add(f, 1, "4", "0.2"); });

				Assert.True(TestHost.Get<ToolStripItem>(view, "_tsMenuApply").Enabled);
				TestHost.Click(view, "_tsMenuApply");

				var ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule));
				IList<IDataSeriesValuePair> q = ts.TimeSeriesList.Fetch(rc.QCalculatedTimeSeriesId).GetAll();
				IList<IDataSeriesValuePair> h = ts.TimeSeriesList.Fetch(rc.HObservedTimeSeriesId).GetAll();
				// Q must have one point at each observed time, the empty one included, in the same
				// order.
				Assert.Equal(h.Select(p => p.XValue), q.Select(p => p.XValue));
				for (int i = 0; i < h.Count; i++)
				{
					// Both periods' segments equal _Q, so each Q is _Q(H), even 4.5 above the top
					// level and 1.49 and 1.51 either side of the 1.5 split.
					if (h[i].YValue == null)
						Assert.Null(q[i].YValue);
					else
						Assert.Equal(_Q(h[i].YValue.Value), q[i].YValue.Value, 6);
				}
			});
		}

		[Fact]
		public void RatingCurveLines_AndQDifference_FollowTheFittedSegments()
		{
			TestHost.RunSta(() =>
			{
				var (app, shell, rc) = _Host(false);
				RCControl view = _Open(shell);
				_Calculate(view, f => { _Add(f, 0, "1", "0.2"); _Add(f, 1, "1.5", "0.2"); _Add(f, 1, "4", "0.2"); });
				Chart chart = TestHost.Get<Chart>(view, "_hqScatterAdvancedChart");

				TestHost.Click(view, "_itemQ");
				Series diff = TestHost.Get<Series>(view, "_qDifferenceSeries");
				Assert.Contains(diff, chart.Series);
				// One difference point per approved pair, at its OLE Automation date; exact fits
				// keep each within 0 to 1e-6.
				Assert.Equal(Enumerable.Range(0, 60).Select(i => _T(i).ToOADate()), diff.Points.Select(p => p.XValue));
				Assert.All(diff.Points, p => Assert.InRange(p.YValues[0], 0, 1e-6));

				// 2022: below level 1.5 its first segment, from 1.5 on (and above 4) its second, as Apply takes them
				string k0 = new DateTime(2021, 1, 1).ToShortDateString(), k1 = new DateTime(2022, 1, 1).ToShortDateString();
				// The 2022 segments are changed in place in the control's _rcDic so that its line
				// departs from _Q and the periods can be told apart. The 2021 line must stay on
				// _Q.
				List<IRatingCurveSegment> segments = TestHost.Get<Dictionary<string, List<IRatingCurveSegment>>>(view, "_rcDic")[k1];
				segments[0].CValue = 3; segments[0].nValue = 1.8; segments[0].H0Value = 0.1;
				segments[1].CValue = 4; segments[1].nValue = 1.5; segments[1].H0Value = 0.3;
				var expected = new Dictionary<string, Func<double, double>>
				{
					{ k0, _Q },
					{ k1, h => h < 1.5 ? 3 * Math.Pow(h - 0.1, 1.8) : 4 * Math.Pow(h - 0.3, 1.5) }
				};

				TestHost.Click(view, "_itemRating");
				// Line series are the rating curves; only the two keys with segments are expected,
				// by name.
				List<Series> lines = chart.Series.Where(s => s.ChartType == SeriesChartType.Line).ToList();
				Assert.Equal(new[] { k0, k1 }, lines.Select(s => s.Name));
				foreach (Series line in lines)
				{
					// Points whose Y is NaN are dropped. The rest must reach below 1 and above
					// 1.5, so both 2022 segments are drawn, and each must lie within 1e-3 of its
					// period's function.
					List<DataPoint> points = line.Points.Where(p => !double.IsNaN(p.YValues[0])).ToList();
					Assert.Contains(points, p => p.XValue < 1);
					Assert.Contains(points, p => p.XValue > 1.5);
					Assert.All(points, p => Assert.InRange(Math.Abs(expected[line.Name](p.XValue) - p.YValues[0]), 0, 1e-3));
				}
			});
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Pair i is 14·i days after the start; i = 26 is day 364, the last in 2021, and i = 27 the
		/// first in 2022.
		/// </summary>
		private static DateTime _T(int i) { return new DateTime(2021, 1, 1).AddDays(14 * i); }

		/// <summary>
		/// Approved H swings between 0.4 and 2.8, always above the true H0 of 0.2.
		/// </summary>
		private static double _H(int i) { return 1.6 + 1.2 * Math.Sin(0.9 * i); }

		/// <summary>
		/// True rating law; for example H = 1.2 gives 5 · 1^1.6 = 5.
		/// </summary>
		private static double _Q(double h) { return 5 * Math.Pow(h - 0.2, 1.6); }

		private static IGaugeModule _Gauges(IApplication app) { return (IGaugeModule)app.Modules.Get(typeof(IGaugeModule)); }

		/// <summary>A curve on gauge G1 with 60 approved pairs (raw the same); with active: observed H (one empty) and calculated Q.</summary>
		private static (IApplication app, Shell shell, IRatingCurve rc) _Host(bool active)
		{
			// add creates a named series from the points, registers it with the time-series module
			// and returns its id for the curve's fields.
			var (app, shell) = TestHost.Host(TestHost.Workspace());
			var ts = (ITimeSeriesModule)app.Modules.Get(typeof(ITimeSeriesModule));
			Func<string, IEnumerable<(DateTime, double?)>, object> add = (name, values) =>
			{
				IDataSeries ds = ts.TimeSeriesList.CreateNew();
				ds.Name = name;
				ds.SetData(values.Select(v => { IDataSeriesValuePair p = ds.CreateNew(); p.XValue = v.Item1; p.YValue = v.Item2; return p; }).ToList());
				ts.TimeSeriesList.Add(ds);
				return ds.Id;
			};
			// Raw and approved H share one list, and raw and approved Q another, so both sources
			// hold the same 60 pairs.
			var h = Enumerable.Range(0, 60).Select(i => (_T(i), (double?)_H(i))).ToList();
			var q = Enumerable.Range(0, 60).Select(i => (_T(i), (double?)_Q(_H(i)))).ToList();
			IRatingCurve rc = _Gauges(app).RatingCurveList.CreateNew();
			rc.Name = "RC";
			rc.HRawTimeSeriesId = add("RC - Hraw", h);
			rc.HApprovedTimeSeriesId = add("RC - Happr", h);
			rc.QRawTimeSeriesId = add("RC - Qraw", q);
			rc.QApprovedTimeSeriesId = add("RC - Qappr", q);
			if (active)
			{
				// Eight values 100 days apart, from below 1 to above level 4, with one empty
				// value.
				double?[] obs = { 0.45, 1.2, null, 2.7, 1.49, 1.51, 3.9, 4.5 };
				rc.HObservedTimeSeriesId = add("Hobs", obs.Select((v, i) => (new DateTime(2021, 2, 10).AddDays(100 * i), v)));
				rc.QCalculatedTimeSeriesId = add("Qcalc", new (DateTime, double?)[0]);
			}
			_Gauges(app).RatingCurveList.Add(rc);
			// The curve is tied to the first feature of the Gauges feature class, the layer the
			// tool is opened on.
			var fc = ((LANNOLOR.Solutions.GISManager.Interfaces.IGISModule)app.Modules.Get(typeof(LANNOLOR.Solutions.GISManager.Interfaces.IGISModule))).FeatureClassList.Fetch("Gauges");
			IRatingCurveFeatureAssociation a = _Gauges(app).RatingCurveFeatureAssociationList.CreateNew();
			a.FeatureClassId = fc.Id;
			a.FeatureId = fc.FetchAll()[0].Id;
			a.RatingCurveId = rc.Id;
			_Gauges(app).RatingCurveFeatureAssociationList.Add(a);
			shell.Show();
			return (app, shell, rc);
		}

		private static RCControl _Open(Shell shell)
		{
			// DoEvents lets the new control handle its queued messages before a test touches it.
			RCControl view = new RCTool { StreamGauge = "Gauges", Attribute = "Name", TimeseriesRootPath = "/Rating curves" }.Run(shell);
			System.Windows.Forms.Application.DoEvents();
			return view;
		}

		/// <summary>Fixed one-year periods, then Calculate: fill runs in the fit dialog (after its handler, so that the warnings it
		/// raises are answered OK), which is then closed with OK.</summary>
		private static FitForm _Calculate(RCControl view, Action<FitForm> fill)
		{
			// Picks fixed periods of length 1 and confirms; the handler is registered before the
			// click that shows the dialog.
			TestHost.On<EditPeriodForm>(f => { TestHost.Get<RadioButton>(f, "_rdbFixed").Checked = true; TestHost.Get<ComboBox>(f, "_cbxPeriod").SelectedItem = "1"; TestHost.Press(f, "OK"); });
			TestHost.Click(view, "_toolStripButtonEditPeriod");
			FitForm fit = null;
			// Keeps the form for the caller and defers fill and OK with Later.
			TestHost.On<FitForm>(f => { fit = f; TestHost.Later(f, () => { fill(f); TestHost.Click(f, "_btnOK"); }); });
			TestHost.Click(view, "_toolStripButtonCaculate");
			Assert.Equal(0, TestHost.Pending);
			return fit;
		}

		/// <summary>Selects the period, types the level and h0 and clicks Add (a warning it raises is answered OK).</summary>
		private static void _Add(FitForm f, int period, string level, string h0)
		{
			TestHost.Get<ListBox>(f, "_lstPeriods").SelectedIndex = period;
			TestHost.Get<TextBox>(f, "_txtLevel").Text = level;
			TestHost.Get<TextBox>(f, "_txtH0").Text = h0;
			TestHost.Click(f, "_btnAdd");
		}

		private static string[] _Table(RCControl view)
		{
			// Joins each row's cell values with " | ", giving strings like those in the first
			// test's table.
			return TestHost.Get<DataGridView>(view, "_dGVSegments").Rows.Cast<DataGridViewRow>()
				.Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
		}

		#endregion
	}
}
