/*
 * A WinForms data view for building a rating curve for one stream gauge. The constructor reads the
 * gauge and attribute from the tool, finds the GIS, time series and gauge modules, and fills the
 * curve combo box. Choosing a curve loads its stored segments into _rcDic, copies its four stored
 * time series into in-memory series, and builds the editable table, the H/Q line chart and the Q/H
 * scatter chart from those copies. Period boundaries in _periods split the scatter into coloured
 * series. The calculate dialog returns segments per period, which become _segmentsCurrent and the
 * lookup _dicRCRelations that _CalculateQ uses. Save writes the copies and replaces the stored
 * segments, and Apply fills the calculated Q series from observed H.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.ObjectModel;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.Generic.UI.Tools;
using DialogResult = LANNOLOR.Solutions.Generic.DialogResult;
using Message = LANNOLOR.Solutions.Generic.Message;


namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class RatingCurveDataview : UserControl, IDataViewControl
    {
        #region Constants

        /// <summary>
        /// These names serve as line-series names in _hqChart and as table column names in
        /// _CreateTable. _CustomView_CellValueChaged passes a column's Name straight to _SetSeries
        /// and _SetDS, so a column name and its series name must stay identical for an edit to
        /// reach the right series.
        /// </summary>
        private const string _hRaw = "H (raw)";
        private const string _qRaw = "Q (raw)";
        private const string _hApproved = "H (approved)";
        private const string _qApproved = "Q (approved)";
        /// <summary>
        /// Names of the two Q/H scatter series. _SetSeries and _DeleteSeriesPoint send the H raw
        /// and Q raw columns to _hqRaw and every other column to _hqApproved. Both names are also
        /// used as suffixes for the per-period coloured series.
        /// </summary>
        private const string _hqRaw = "Q/H(raw)";
        private const string _hqApproved = "Q/H(approved)";
        private const string _ratingCurveTS = "rating curve";
        /// <summary>
        /// Name of the series that plots the absolute differences between approved Q and Q computed
        /// from the segments.
        /// </summary>
        private const string _qDiff = "Q(fifference)";
        /// <summary>
        /// _SetSeries and _DeleteSeriesPoint tell charts apart by Chart.Name, so these names must
        /// stay distinct from each other.
        /// </summary>
        private const string _hqChartName = "H and Q";
        private const string _hqScatterChartName = "Q/H Scatter";
        private const string _hqScatterAdvancedChartName = "Q/H advanced scatter";
        /// <summary>
        /// Chart area in the advanced chart that holds the per-period coloured points and the
        /// rating-curve lines. _CheckColorScatterAdvanced adds it only when it is missing.
        /// </summary>
        private const string _hqColoredScatterChartAreaName = "Colored Q/H scatter";
        /// <summary>
        /// Area name used by _CreateQHApprovedChartArea, which plots approved H against approved Q
        /// with the axes swapped.
        /// </summary>
        private const string _hqApprovedChartAreaName = "Q/H approved";
        /// <summary>
        /// Area and legend name for the Q difference plot. _CheckDiffAdvanced adds an area with
        /// this name, and _qDifferenceSeries refers to it.
        /// </summary>
        private const string _qdChartAreaName = "Q difference";
        #endregion

        /// <summary>
        /// Nothing in this class assigns this field after initialisation, so DataViewResult reports
        /// Cancel.
        /// </summary>
        private DialogResult _dialogResult = DialogResult.Cancel;
        /// <summary>
        /// Rating-curve line series keyed by period key, filled by _SetRatingCurveData.
        /// _HideRatingScatter removes these series from the chart but leaves the dictionary filled,
        /// and _ItemColor_Click reads its Count to decide whether the Rating item starts checked.
        /// </summary>
        private Dictionary<string, Series> _dicRatingTS = new Dictionary<string, Series>();
        private IShell _shell;
        private IGISModule _gisModule;
        private ITimeSeriesModule _tsModule;
        private IGaugeModule _gaugeModule;
        /// <summary>
        /// Name of the gauge feature class and of the attribute checked on its features. Both come
        /// from the tool and are replaced when the settings dialog returns OK.
        /// </summary>
        private string _streamGauge;
        private string _attribute;
        /// <summary>
        /// The curve picked in the combo box. _ClearComRating sets it to null when the combo box
        /// has no entries left.
        /// </summary>
        private IRatingCurve _ratingCurve;
        private IRatingCurveTool _tool;
        /// <summary>
        /// Segments grouped by the short date string of the start of their period.
        /// _BuildRatingCurveDic reads these entries by position and takes entry i+1 as the end of
        /// entry i, so entries must be added in chronological order. The keys are parsed back with
        /// DateTime.Parse, so they rely on the current culture for both formatting and parsing.
        /// </summary>
        private Dictionary<string, List<IRatingCurveSegment>> _rcDic = new Dictionary<string, List<IRatingCurveSegment>>();
        /// <summary>
        /// True when periods come from a start date and a step in years, false when EditPeriodForm
        /// returns an explicit list. _ResetPeriods sets it back to true, and _SetScatterSeriesData
        /// may also change it.
        /// </summary>
        private bool _isFixed = true;
        /// <summary>
        /// Period boundaries in order: n boundaries give n-1 periods. The last boundary is normally
        /// the date of the last raw scatter point.
        /// </summary>
        private List<DateTime> _periods = new List<DateTime>();
        /// <summary>
        /// One display string per period for _lstPeriods. It is filled by _FormatPeriods,
        /// _CaculatePeriods or EditPeriodForm.
        /// </summary>
        private List<string> _strPeriods = new List<string>();
        // time series
        private IDataSeries _hRawDS;
        /// <summary>
        /// Together with _hRawDS, these in-memory series are made by _InitializeTS from the stored
        /// series. Table edits change only these copies through _SetDS and _DeleteTSValue, and
        /// _BtnSave_Click copies them back into the stored series.
        /// </summary>
        private IDataSeries _hApprovedDS;
        /// <summary>
        /// _InitializeTS assigns the Q copies only when the curve has the matching series id, so
        /// these fields can stay null or keep an earlier value.
        /// </summary>
        private IDataSeries _qRawDS;
        private IDataSeries _qApprovedDS;
        // H and Q Chart
        private Series _hrawSeries;
        /// <summary>
        /// The line series are kept as fields so that the menu toggles can remove and re-add the
        /// same objects without losing their points.
        /// </summary>
        private Series _happSeries;
        private Series _qrawSeries;
        private Series _qappSeries;
        // scatter
        private List<Series> _scatterAdvancedSeriesRaw = new List<Series>();
        /// <summary>
        /// Per-period coloured series built by _SetColorScatterPoint, split into a raw list and an
        /// approved list so that the raw and approved toggles can hide each group.
        /// </summary>
        private List<Series> _scatterAdvancedSeriesApp = new List<Series>();
        // H and Q scatter
        private Series _rawScatterSeries;
        /// <summary>
        /// In both scatter series, X is Q, Y is H and Tag holds the DateTime of the sample. Period
        /// splitting, point lookup and min/max date all cast Tag to DateTime.
        /// </summary>
        private Series _approvedScatterSeries;
        //qdifferences
        private Series _qDifferenceSeries;
        // Charts
        private Chart _hqChart;
        /// <summary>
        /// The plain Q/H scatter and the advanced chart take turns in _pnlScatter. The advanced
        /// chart starts with no areas and gets them on demand.
        /// </summary>
        private Chart _hqScatterChart;
        private Chart _hqScatterAdvancedChart;
        private ChartArea _chartAreaDiff;
        /// <summary>
        /// Legend for the Q difference area. _CheckDiffAdvanced adds it to the advanced chart the
        /// first time that area is created.
        /// </summary>
        private Legend _legendDiff;

        //table
        private CustomDataGridView _hqRADataView;
        /// <summary>
        /// Step in years for fixed periods, passed to _CaculatePeriods. _ResetPeriods sets it to 0.
        /// </summary>
        private int _period;
        /// <summary>
        /// First boundary for fixed periods. Before any period edit it keeps the default DateTime
        /// value.
        /// </summary>
        private DateTime _startTime;

        // segments
        private IList<IRatingCurveSegment> _segmentsCurrent;
        /// <summary>
        /// Rows bound to the segment grid. _FormatSegments returns a new list, so every time this
        /// field is reassigned the binding source's DataSource is set again; otherwise the grid
        /// would keep showing the old list.
        /// </summary>
        private List<RatingCurveSegmentFormat> _segmentsFormats = new List<RatingCurveSegmentFormat>();

        //dic
        private Dictionary<DateTime[], Dictionary<double?[], IRatingCurveSegment>> _dicRCRelations;

        /// <summary>
        /// Set when periods are edited. It makes the next calculation rebuild _rcDic from _periods
        /// with empty segment lists.
        /// </summary>
        private bool _changed = false;

        /// <summary>
        /// Set when the selected curve refers to a time series that no longer exists, just before
        /// this view removes itself from the shell.
        /// </summary>
        private bool _isTsDeleted = false;

        /// <summary>
        /// Read-only view of _isTsDeleted for the code that hosts this view.
        /// </summary>
        public bool IsTSDeleted
        {
            get
            {
                return _isTsDeleted;
            }
        }

        #region Constructors
        /// <summary>
        /// The order of the calls matters here: the designer controls must exist and the modules
        /// must be resolved before _InitializeComponet reads the feature class and fills the combo
        /// box.
        /// </summary>
        public RatingCurveDataview(IShell shell,IRatingCurveTool tool)
        {
            // Creates the designer controls that the following calls use.
            InitializeComponent();
            _shell = shell;
            _tool = tool;
            _streamGauge = tool.StreamGauge;
            _attribute = tool.Attribute;
            _InitilizeModule();
            // When matching curves exist, this selects index 0. That raises SelectedIndexChanged,
            // so the first curve is fully loaded while the constructor is still running.
            _InitializeComponet();
            // Re-binds the segment grid to whatever list _segmentsFormats holds after the load
            // that may have just run.
            _bindingSourceSegments.DataSource = _segmentsFormats;
            this.Load += new EventHandler(_RatingCurveDataview_Load);

        }

        #endregion Constructors

        #region Eventhandles

        /// <summary>
        /// Loads the selected curve. It checks the segments and series, rebuilds the table and all
        /// charts, restores periods and segment rows, and sets which buttons and menu items are
        /// enabled. It always ends by rebuilding the Q lookup.
        /// </summary>
        private void _ComRatingCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            
            // Clearing the combo box or deleting the last curve sets the index to -1, and nothing
            // is loaded then.
            if (_comRatingCurve.SelectedIndex > -1)
            {
                _btnEditRC.Enabled = true;
                _btnDelete.Enabled = true;
                //Get Ratingcurve from name
                _ratingCurve = _gaugeModule.RatingCurveList.FetchAll().FirstOrDefault(f => f.Name == _comRatingCurve.SelectedItem.ToString());
                //Initialize Ratingcurve and timeseries
                if (_InitializeRCSegement())
                {
                    // Gives fresh in-memory copies of the four series to the table and charts
                    // built next.
                    _InitializeTS();

                    _CreateTable();
                    // Charts
                    _CreateQandHChart();
                    _CreateQHScatterChart();
                    _CreateHqScatterAdvancedChart();
                    // Creates a new Q difference legend and series for this curve.
                    _CreateQDChartArea();
                    // Starts with the plain scatter. _SetColorScatterPoint below switches the
                    // panel to the coloured chart when periods exist.
                    _pnlTSChart.Controls.Clear();
                    _pnlTSChart.Controls.Add(_hqChart);
                    _pnlScatter.Controls.Clear();
                    _pnlScatter.Controls.Add(_hqScatterChart);

                    // _InitializeRCSegement already reset the periods, but at that moment
                    // _rawScatterSeries was still null or held the previous curve's points.
                    // Resetting again after the scatter is rebuilt appends the current curve's
                    // last raw date as the final boundary.
                    _strPeriods.Clear();
                    _lstPeriods.Items.Clear();
                    _ResetPeriods();
                    // Example: segments dated 2001-01-01 and 2005-01-01, and a last raw point on
                    // 2010-06-30, give three boundaries and two listed periods. With no segments
                    // but raw points present there is one boundary and no period strings, so this
                    // branch changes nothing visible.
                    if (_periods.Count > 0)
                    {
                        // show periods
                        _FormatPeriods();
                        if (_strPeriods.Count > 0)
                        {
                            _lstPeriods.Items.AddRange(_strPeriods.ToArray());
                            // Colouring needs at least one raw scatter point, because the method
                            // takes the largest point date.
                            _SetColorScatterPoint(_periods);
                            _btnCaculate.Enabled = true;
                            _lblSecion2.Visible = false;
                            _lstPeriods.Visible = true;
                        }
                    }
                    else
                    {
                        _btnCaculate.Enabled = false;
                        _lblSecion2.Visible = true;
                        _lstPeriods.Visible = false;

                    }

                    // show edit button or not
                    if (_rawScatterSeries.Points.Count > 0)
                    {
                        // _BtnEditPeriod_Click takes the min and max dates of the raw scatter
                        // points, so the button is enabled only when points exist.
                        _btnEditPeriod.Enabled = true;
                    }
                    else
                    {
                        _btnEditPeriod.Enabled = false;
                    }

                    // show segments
                    _segmentsFormats.Clear();
                    // Segment rows come from _rcDic; keys with no segments add no rows.
                    _segmentsFormats = _FormatSegments(_rcDic);
                    if (_segmentsFormats.Count > 0)
                    {
                        // show calculate button, hide label
                        _lbCaculate.Visible = false;
                        _dGVSegments.Visible = true;
                        _btnSave.Enabled = true;
                        _btnUpdate.Enabled = true;
                        // Must be set again because _FormatSegments returned a new list.
                        _bindingSourceSegments.DataSource = _segmentsFormats;
                        _bindingSourceSegments.ResetBindings(true);
                        _itemQ.Enabled = true;
                        _itemRating.Enabled = true;

                    }
                    else
                    {
                        // With no segments there are no rating lines or Q differences to draw, so
                        // both items are unchecked and disabled.
                        _lbCaculate.Visible = true;
                        _dGVSegments.Visible = false;
                        _btnUpdate.Enabled = false;
                        _btnSave.Enabled = false;
                        _itemQ.Enabled = false;
                        _itemQ.Checked = false;
                        _itemRating.Enabled = false;
                        _itemRating.Checked = false;
                    }
                    _btnCharMenu.Enabled = true;
                    _btnScatterMenu.Enabled = true;
                }
                else
                {
                    // At least one series of the curve is missing. The error form lists the
                    // curve's segments, then the view flags itself and asks the shell to remove
                    // it.
                    List<RatingCurveSegmentFormat> segments = _FormatSegments(_rcDic);
                    ESErrorForm viewer = new ESErrorForm(segments);
                    viewer.ShowDialog();
                    _isTsDeleted = true;
                    _shell.DataViewControls.Remove(this);
                }
                

                // Runs in both branches so that _CalculateQ always matches the _rcDic of the curve
                // now selected.
                _dicRCRelations = _BuildRatingCurveDic(_rcDic);
            }
            
           

        }

        /// <summary>
        /// Sets the left panels' width to 317, down from the 327 in their initial layout, once the
        /// control has loaded. Their heights stay the same.
        /// </summary>
        private void _RatingCurveDataview_Load(object sender, EventArgs e)
        {
            panel3.Size = new Size(317, 560);
            panel6.Size = new Size(317, 165);
            panel5.Size = new Size(317, 265);
        }

        /// <summary>
        /// Passing null as the existing curve makes the form create a new one. On OK the name is
        /// added to the combo box directly, without re-reading the associations.
        /// </summary>
        private void _BtnNewRC_Click(object sender, EventArgs e)
        {
            NewRatingCurveForm newForm = new NewRatingCurveForm(_shell, _streamGauge, _attribute,_tool.TimeseriesRootPath,null);

            if (newForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _ratingCurve = newForm.RativeCurve;
                _InitializeTS();
                _comRatingCurve.Items.Add(_ratingCurve.Name);
                // Selecting the new name raises SelectedIndexChanged, which loads the curve again,
                // including its series.
                _comRatingCurve.SelectedItem = _ratingCurve.Name;
            }
        }

        private void _BtnMenu_Click(object sender, EventArgs e)
        {
            // Opens the menu at the button's bottom-right corner, dropping down and to the left.
            _contextMenuMain.Show(_btnMenu, new Point(_btnMenu.Width, _btnMenu.Height),ToolStripDropDownDirection.BelowLeft);
        }

        /// <summary>
        /// After new settings are accepted, _InitializeComponet refills the combo box for the new
        /// gauge and attribute and may select and load a curve.
        /// </summary>
        private void _MenuSettings_Click(object sender, EventArgs e)
        {
            StationSettingFrom settingForm = new StationSettingFrom(_shell, _streamGauge, _attribute);
            if (settingForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _streamGauge = settingForm.StreamGauge;
                _attribute = settingForm.Attribute;
                _InitializeComponet();
            }
        }

        private void _BtnCharMenu_Click(object sender, EventArgs e)
        {
            // The chart menu button sits at the bottom-left of its tab, so its menu opens upward
            // and to the right.
            _contestMenuChart.Show(_btnCharMenu,new Point(_btnCharMenu.Width,_btnCharMenu.Height), ToolStripDropDownDirection.AboveRight);
        }
        private void _BtnScatterMenu_Click(object sender, EventArgs e)
        {
            _contextMenuScatter.Show(_btnScatterMenu, new Point(_btnScatterMenu.Width, _btnScatterMenu.Height), ToolStripDropDownDirection.AboveRight);
        }

        /// <summary>
        /// The designer does not set CheckOnClick on these items, so every toggle flips Checked
        /// itself. Re-adding a series appends it to the end of the chart's Series collection.
        /// </summary>
        private void _ItemRawValue_Click(object sender, EventArgs e)
        {
            if (_itemRawValue.Checked)
            {
                _itemRawValue.Checked = false;
                _hqChart.Series.Remove(_hrawSeries);
                _hqChart.Series.Remove(_qrawSeries);
                
            }
            else
            {
                _itemRawValue.Checked = true;
                _hqChart.Series.Add(_hrawSeries);
                _hqChart.Series.Add(_qrawSeries);
            }
        }

        private void _ItemApprovedValue_Click(object sender, EventArgs e)
        {
            if (_itemApprovedValue.Checked)
            {
                _itemApprovedValue.Checked = false;
                _hqChart.Series.Remove(_happSeries);
                _hqChart.Series.Remove(_qappSeries);
            }
            else
            {
                _itemApprovedValue.Checked = true;
                _hqChart.Series.Add(_happSeries);
                _hqChart.Series.Add(_qappSeries);
            }
        }

        /// <summary>
        /// Hides or shows raw points in both scatter charts: the single raw series in the plain
        /// chart and every raw per-period series in the coloured chart.
        /// </summary>
        private void _ItemRaw_Click(object sender, EventArgs e)
        {
            if (_itemRawScatter.Checked)
            {
                _itemRawScatter.Checked = false;
                _hqScatterChart.Series.Remove(_rawScatterSeries);
                foreach (Series rawScatterSeries in _scatterAdvancedSeriesRaw)
                {
                    _hqScatterAdvancedChart.Series.Remove(rawScatterSeries);
                }
            }
            else
            {
                _itemRawScatter.Checked = true;
                _hqScatterChart.Series.Add(_rawScatterSeries);
                foreach (Series rawScatterSeries in _scatterAdvancedSeriesRaw)
                {
                    // The check keeps a series that is already in the chart from being added a
                    // second time.
                    if (!_hqScatterAdvancedChart.Series.Contains(rawScatterSeries))
                    {
                        _hqScatterAdvancedChart.Series.Add(rawScatterSeries);
                    }
                }
            }
                       
        }

        /// <summary>
        /// Affects only the H/Q line chart. Only series currently in the chart get the new legend
        /// flag; series hidden through the menu keep their old one.
        /// </summary>
        private void _ItemHideLegend_Click(object sender, EventArgs e)
        {
            if (_itemHideLegend.Checked)
            {
                _itemHideLegend.Checked = false;
                _SetLegendVisible(_hqChart,true);
            }
            else
            {
                _itemHideLegend.Checked = true;
                _SetLegendVisible(_hqChart, false);
            }

            
        }

        /// <summary>
        /// Same toggle as the raw one, but for the approved scatter series and the approved
        /// per-period series.
        /// </summary>
        private void _ItemApprovedSc_Click(object sender, EventArgs e)
        {
            if (_itemApprovedSc.Checked)
            {
                _itemApprovedSc.Checked = false;
                _hqScatterChart.Series.Remove(_approvedScatterSeries);
                foreach (Series approvedSeries in _scatterAdvancedSeriesApp)
                {
                    _hqScatterAdvancedChart.Series.Remove(approvedSeries);
                }
            }
            else
            {
                _itemApprovedSc.Checked = true;
                _hqScatterChart.Series.Add(_approvedScatterSeries);
                foreach (Series approvedSeries in _scatterAdvancedSeriesApp)
                {
                    if (!_hqScatterAdvancedChart.Series.Contains(approvedSeries))
                    {
                        _hqScatterAdvancedChart.Series.Add(approvedSeries);
                    }

                }
            }

        }

        /// <summary>
        /// Switches _pnlScatter between the plain scatter and the coloured chart. Rating and Q
        /// items depend on the coloured chart, so turning colour off also unchecks and disables
        /// them.
        /// </summary>
        private void _ItemColor_Click(object sender, EventArgs e)
        {
            if (_itemColor.Checked)
            {
                _itemColor.Checked = false;
                _itemRating.Checked = false;
                _itemRating.Enabled = false;
                _itemQ.Checked = false;
                _itemQ.Enabled = false;

                _pnlScatter.Controls.Clear();
                _pnlScatter.Controls.Remove(_hqScatterAdvancedChart);
                _pnlScatter.Controls.Add(_hqScatterChart);
            }
            else
            {
                _itemColor.Checked = true;
                // Rating lines and Q differences need computed segments, so those items are
                // enabled only when segments are loaded.
                if (_segmentsCurrent.Count > 0)
                {
                    _itemRating.Enabled = true;
                    _itemQ.Enabled = true;
                }

                _pnlScatter.Controls.Remove(_hqScatterChart);
                _pnlScatter.Controls.Add(_hqScatterAdvancedChart);
                // Marks the Rating item from _dicRatingTS, which is filled whenever rating lines
                // have been built since the last clear, even if they were later hidden.
                if (_dicRatingTS.Count > 0)
                {
                    _itemRating.Checked = true;
                }
                else
                {
                    _itemRating.Checked = false;
                }
                // The Q item matches whether the difference series is currently in the coloured
                // chart.
                if (_hqScatterAdvancedChart.Series.Contains(_qDifferenceSeries))
                {
                    _itemQ.Checked = true;
                }
                else
                {
                    _itemQ.Checked = false;
                }

            }
            _HideLegendCheck();
        }

        /// <summary>
        /// Opens EditPeriodForm bounded by the earliest and latest raw scatter dates. On OK it
        /// stores the new boundaries, lists them, recolours the scatter and marks the periods as
        /// changed.
        /// </summary>
        private void _BtnEditPeriod_Click(object sender, EventArgs e)
        {
            
            // Needs at least one raw scatter point. Tags are cast to DateTime, so every raw point
            // must carry a date tag.
            DateTime minTime = (DateTime)_rawScatterSeries.Points.Min(f => f.Tag);
            DateTime maxTime = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);

            // Changing periods invalidates stored segments. The user confirms deletion first, and
            // answering No leaves everything unchanged.
            if (_segmentsCurrent != null && _segmentsCurrent.Count > 0)
            {
                if (!_CheckClearSegments(false)) return;
            }

            if (_segmentsCurrent.Count > 0)
            {                
                _startTime = _segmentsCurrent[0].DateTime;
            }
            else
            {
                // With no segments left, the first boundary defaults to the earliest raw date.
                _startTime = minTime;
            }
            EditPeriodForm editForm = new EditPeriodForm(minTime,maxTime);
            editForm.IsFixed = _isFixed;
            editForm.StartTime = _startTime;
            // In list mode the form gets the current period lists; in fixed mode it gets only the
            // step in years.
            if (!_isFixed)
            {
                editForm.StrPeriods = _strPeriods;
                editForm.Periods = _periods;
                
            }
            else
            {
                editForm.Period = _period;
            }
            if (editForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _isFixed = editForm.IsFixed;
                if (editForm.IsFixed)
                {
                    _startTime = editForm.StartTime;
                    _period = editForm.Period;
                    // Rebuilds both _periods and _strPeriods from the start date and step, ending
                    // at the last raw date.
                    _CaculatePeriods(_startTime, _period);        
                }
                else
                {

                    _periods = editForm.Periods;
                    _strPeriods = editForm.StrPeriods;

                }
                // The list is shown only when at least one period string exists; otherwise the
                // hint label stays visible.
                if (_strPeriods.Count > 0)
                {
                    _lstPeriods.Visible = true;
                    _lblSecion2.Visible = false;
                }
                _lstPeriods.Items.Clear(); 
                // create periods
                _lstPeriods.Items.AddRange(_strPeriods.ToArray());


                _SetColorScatterPoint(_periods);
                if (_periods.Count > 0)
                {
                    _btnCaculate.Enabled = true;
                }
                // Makes the next calculation rebuild _rcDic from these boundaries.
                _changed = true;
            }
        }

        /// <summary>
        /// Edits the current curve in place. After OK the series copies are reloaded and the combo
        /// box is refilled from the associations, because the curve's name may have changed.
        /// </summary>
        private void _BtnEditRC_Click(object sender, EventArgs e)
        {
            NewRatingCurveForm newForm = new NewRatingCurveForm(_shell, _streamGauge, _attribute,_tool.TimeseriesRootPath,_ratingCurve);
            if (newForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _ratingCurve = newForm.RativeCurve;
                _InitializeTS();
                _GetAllRatingCurves();
                // Re-selects by name, which reloads the view through
                // _ComRatingCurve_SelectedIndexChanged when the selection changes.
                _comRatingCurve.SelectedItem = _ratingCurve.Name;

            }
        }

        /// <summary>
        /// Deletes the link between the current curve and this gauge's feature class, then the
        /// curve itself, and selects the first remaining entry.
        /// </summary>
        private void _BtnDelete_Click(object sender, EventArgs e)
        {
            if (_comRatingCurve.SelectedItem != null)
            {
                var fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
                // Ids are compared as strings, so ids of different types with the same text still
                // match.
                var association = _gaugeModule.RatingCurveFeatureAssociationList.GetAll().FirstOrDefault(f => f.RatingCurveId.ToString() == _ratingCurve.Id.ToString() && f.FeatureClassId.ToString() == fc.Id.ToString());
                if (association != null)
                {
                    _gaugeModule.RatingCurveFeatureAssociationList.Delete(association.Id);
                }
                _gaugeModule.RatingCurveList.Delete(_ratingCurve.Id);
                _comRatingCurve.Items.Remove(_comRatingCurve.SelectedItem);
                // Selecting index 0 loads the next curve. Setting -1 loads nothing, and
                // _ClearComRating then empties the view.
                _comRatingCurve.SelectedIndex = _comRatingCurve.Items.Count > 0 ? 0 : -1;
                _ClearComRating();
            }
            
        }

        /// <summary>
        /// Prepares _rcDic and opens the calculate dialog. On OK the result replaces _rcDic and
        /// becomes new segment objects in _segmentsCurrent. Those are written only by Save, but the
        /// grid, buttons and Q lookup update at once.
        /// </summary>
        private void _BtnCaculate_Click(object sender, EventArgs e)
        {
            // With no keys yet, or after a period edit, each boundary in _periods becomes a key
            // with an empty list, so earlier segments are dropped.
            if (_rcDic.Count == 0 || _changed)
            {
                _ResetSegmentsByPeriods();
            }

            // Adds the last raw date as a closing key when it is missing. Keys built from stored
            // segments hold only segment dates. Example: keys 2001-01-01 and 2005-01-01 plus
            // closing key 2010-06-30 give two closed periods.
            DateTime lastTime = (DateTime) _rawScatterSeries.Points.Max(f => f.Tag);
            if (!_rcDic.Keys.Contains(lastTime.ToShortDateString()))
            {
                _rcDic.Add(lastTime.ToShortDateString(), new List<IRatingCurveSegment>());
            }
            // The dialog gets _rcDic itself and returns its result through RCParamDic.
            EditRatingCurveForm caculateForm = new EditRatingCurveForm(_tsModule, _rcDic,_gaugeModule, _ratingCurve.Id);
            caculateForm.HApprovedDS = _hApprovedDS;
            caculateForm.QApprovedDS = _qApprovedDS;
            
            if(caculateForm.ShowDialog()==System.Windows.Forms.DialogResult.OK)
            {
                _rcDic.Clear();
                foreach (string period in caculateForm.RCParamDic.Keys)
                {
                    _rcDic.Add(period,caculateForm.RCParamDic[period]);
                }
                // New segment objects from the gauge module get the returned parameters copied in;
                // _SaveRCSegment later adds these objects.
                _segmentsCurrent.Clear();
                foreach (string period in caculateForm.RCParamDic.Keys)
                {
                    foreach (IRatingCurveSegment param in caculateForm.RCParamDic[period])
                    {
                        IRatingCurveSegment segment = _gaugeModule.RatingCurveSegmentList.CreateNew();
                        segment.CValue = param.CValue;
                        segment.DateTime = param.DateTime;
                        segment.H0Value = param.H0Value;
                        segment.Level = param.Level;
                        segment.nValue = param.nValue;
                        segment.R2Value = param.R2Value;
                        segment.RatingCurveId = param.RatingCurveId;
                        _segmentsCurrent.Add(segment);
                    }
                }
                _segmentsFormats = _FormatSegments(_rcDic);
                if(_segmentsFormats.Count>0)
                {
                    _lbCaculate.Visible = false;
                    _dGVSegments.Visible = true;
                    _bindingSourceSegments.DataSource = _segmentsFormats;
                    _bindingSourceSegments.ResetBindings(true);
                    _btnSave.Enabled = true;
                    _btnUpdate.Enabled = true;
                    // Apply needs both the observed H series id and the calculated Q series id on
                    // the curve.
                    if (_ratingCurve.HObservedTimeSeriesId != null && _ratingCurve.QCalculatedTimeSeriesId !=null)
                    {
                        _tsMenuApply.Enabled = true;
                    }
                    else
                    {
                        _tsMenuApply.Enabled = false;
                    }

                    _itemRating.Enabled = true;
                    _itemQ.Enabled = true;
                }
                else
                {
                    // With no segment rows, the grid is unbound instead of bound to an empty list.
                    _bindingSourceSegments.DataSource = null;
                    _bindingSourceSegments.ResetBindings(true);
                }
                // Rebuilt after _rcDic changes so that Apply and the Q differences use the new
                // segments.
                _dicRCRelations = _BuildRatingCurveDic(_rcDic);
                _changed =false;
            }
        }

        private void _BtnUpdate_Click(object sender, EventArgs e)
        {
            // Opens the update menu above and to the right of its button.
            _contextMenuUpdate.Show(_btnUpdate, new Point(_btnUpdate.Width, _btnUpdate.Height), ToolStripDropDownDirection.AboveRight);
        }

        /// <summary>
        /// The form gets the curve and tool and may set the observed H and calculated Q series ids.
        /// Apply is enabled only when both ids point to series that exist.
        /// </summary>
        private void _TsMenuAddTs_Click(object sender, EventArgs e)
        {
            ActiveTSForm dataForm = new ActiveTSForm(_shell,_ratingCurve,_tool);
            if (dataForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                IDataSeries HSeries = null;
                IDataSeries QSeries = null;
                if (_ratingCurve.HObservedTimeSeriesId != null)
                {
                    HSeries = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HObservedTimeSeriesId);
                }
                if (_ratingCurve.QCalculatedTimeSeriesId != null)
                {
                    QSeries = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
                }
                if (HSeries != null && QSeries != null)
                {
                    _tsMenuApply.Enabled = true;
                }
                else
                {
                    _tsMenuApply.Enabled = false;
                }
            }

        }

        /// <summary>
        /// Builds a Q value for every observed H value: the date picks the period and the H value
        /// picks the segment. Values that cannot be computed are stored as null. The new pairs
        /// replace all data in the calculated Q series, which is then updated.
        /// </summary>
        private void _TsMenuApply_Click(object sender, EventArgs e)
        {

            IDataSeries HSeries = null;
            IDataSeries QSeries = null;
            if (_ratingCurve.HObservedTimeSeriesId != null)
            {
                HSeries = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HObservedTimeSeriesId);
            }
            if (_ratingCurve.QCalculatedTimeSeriesId != null)
            {
                QSeries = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
            }
            if (HSeries != null && QSeries != null)
            {
                IList<IDataSeriesValuePair> hPairs = HSeries.GetAll();
                IList<IDataSeriesValuePair> qPairs = new List<IDataSeriesValuePair>();
                foreach (IDataSeriesValuePair hPair in hPairs)
                {
                    IDataSeriesValuePair qPair = QSeries.CreateNew();
                    qPair.XValue = hPair.XValue;
                    // For example, H = 1.2 on a date inside a period whose segments start at
                    // levels 0.5 and 2.0 uses the first segment. A date after the last closing key
                    // finds no segments and gives NaN.
                    double? qValue = _CalculateQ(qPair.XValue,Convert.ToDouble(hPair.YValue));
                    if (qValue != null && !double.IsNaN(qValue.Value))
                    {
                         qPair.YValue = qValue;
                    }
                    else
                    {
                        qPair.YValue = null;
                    }
                   
                    qPairs.Add(qPair);
                }
                // Replaces every earlier value in the Q series, so values outside the H series'
                // dates do not survive.
                QSeries.SetData(qPairs);
                _tsModule.TimeSeriesList.Update(QSeries);
                
            }
        }

        /// <summary>
        /// Rating lines are drawn in the coloured area, so showing them also marks the colour item
        /// and brings up the coloured chart.
        /// </summary>
        private void _ItemRating_Click(object sender, EventArgs e)
        {
            if (_itemRating.Checked)
            {
                _itemRating.Checked = false;
                _HideRatingScatter();
            }
            else
            {
                _itemRating.Checked = true;
                _itemColor.Checked = true;
                _ShowRatingCurveSeries();
            }
            _HideLegendCheck();  
        }

        /// <summary>
        /// Hiding rebuilds the advanced chart's areas without the difference area and then removes
        /// the difference series. Showing adds the area, fills the series and adds it.
        /// </summary>
        private void _ItemQ_Click(object sender, EventArgs e)
        {

            if (_itemQ.Checked)
            {
                _itemQ.Checked = false;
                _HideQDiffChart();
                _hqScatterAdvancedChart.Series.Remove(_qDifferenceSeries);
            }
            else
            {
                _itemQ.Checked = true;
                _itemColor.Checked = true;
                _ShowQDiffChart();
            }
            _HideLegendCheck();
        }

        /// <summary>
        /// Applies to both scatter charts through _HideLegendCheck.
        /// </summary>
        private void _ItemHideScatterLegend_Click(object sender, EventArgs e)
        {
            if (_itemHideScatterLegend.Checked)
            {
                _itemHideScatterLegend.Checked = false;
            }
            else
            {
                _itemHideScatterLegend.Checked = true;
            }
            _HideLegendCheck();
        }
        #endregion

        #region Private members
        /// <summary>
        /// Initialize Modules
        /// </summary>
        private void _InitilizeModule()
        {
            // Modules are looked up by interface type. The as-casts give null when a registered
            // module does not implement the interface.
            _gisModule = _shell.Application.Modules.Get(typeof(IGISModule)) as IGISModule;
            _tsModule = _shell.Application.Modules.Get(typeof(ITimeSeriesModule)) as ITimeSeriesModule;
            _gaugeModule = _shell.Application.Modules.Get(typeof(IGaugeModule)) as IGaugeModule;
        }
        /// <summary>
        /// initialize Timeseries
        /// </summary>
        private void _InitializeTS()
        {
            
            // The working copy comes from CreateNew and gets the stored pairs through SetData.
            // Table and chart edits then act on the copy, and the stored series change only on
            // Save.
            _hRawDS = _tsModule.TimeSeriesList.CreateNew();
            _hRawDS.Name = _hRaw;
            IDataSeries ts = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HRawTimeSeriesId);           
            _hRawDS.SetData(ts.GetAll());
            // Raw H values are enough to enable period editing here, even before any Q pairs
            // exist.
            if (ts.Count > 0)
            {
                _btnEditPeriod.Enabled = true;
            }

            // The approved H copy is made the same way as the raw one.
            _hApprovedDS = _tsModule.TimeSeriesList.CreateNew();
            _hApprovedDS.Name = _hApproved;
            ts = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HApprovedTimeSeriesId);
            _hApprovedDS.SetData(ts.GetAll());
            
            // Q copies are made only when the curve has the series id. A missing stored series
            // leaves the new copy empty.
            if (_ratingCurve.QRawTimeSeriesId != null)
            {
                _qRawDS = _tsModule.TimeSeriesList.CreateNew();
                _qRawDS.Name = _qRaw;
                ts = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QRawTimeSeriesId);
                if (ts != null)
                {
                    _qRawDS.SetData(ts.GetAll());
                }
            }

            if (_ratingCurve.QApprovedTimeSeriesId != null)
            {
                _qApprovedDS = _tsModule.TimeSeriesList.CreateNew();
                _qApprovedDS.Name = _qApproved;
                ts = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QApprovedTimeSeriesId);
                if (ts != null)
                {
                    _qApprovedDS.SetData(ts.GetAll());
                }
            }
        }
        /// <summary>
        /// Initialize Component and Ch
        /// </summary>
        private void _InitializeComponet()
        {

            // A curve list is shown only when gauge and attribute are both set and at least one
            // feature of the gauge has a non-null value for the attribute. Otherwise the controls
            // are disabled or a warning is shown.
            if (!string.IsNullOrEmpty(_streamGauge) && !string.IsNullOrEmpty(_attribute))
            {
                IFeatureClass fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
                IList<IFeature> sgFeatures = fc.FetchAll();
                if (sgFeatures.Count > 0)
                {
                    bool hasAttribute = false;
                    foreach (IFeature item in sgFeatures)
                    {
                        if (item[_attribute] != null)
                        {
                            hasAttribute = true;
                            break;
                        }
                    }
                    if (hasAttribute)
                    {
                        _GetAllRatingCurves();
                        _comRatingCurve.Enabled = true;
                        _btnNewRC.Enabled = true;
                        // Selecting index 0 raises SelectedIndexChanged and loads the first curve.
                        _comRatingCurve.SelectedIndex = _comRatingCurve.Items.Count > 0 ? 0 : -1;

                    }else
                    {
                        // The warning text is formatted with the gauge and attribute names.
                        Message.ShowWarningDialog(string.Format(Tools.NoFeature_Warning, _streamGauge, _attribute), Tools.Warning_Caption);
                       
                    }
                }
            }
            else
            {
                // Without a gauge or attribute every curve control is disabled and the view is
                // emptied.
                _comRatingCurve.Enabled = false;
                _btnEditRC.Enabled = false;
                _btnNewRC.Enabled = false;
                _btnDelete.Enabled = false;
                _comRatingCurve.Items.Clear();
                _ClearComRating();
                
            }
        }

        /// <summary>
        /// Runs only when the combo box is empty. It resets the selection, periods, segment rows
        /// and charts, and shows the step hints again.
        /// </summary>
        private void _ClearComRating()
        {
            if (_comRatingCurve.Items.Count == 0)
            {
                _comRatingCurve.Text = "< empty >";
                _btnEditRC.Enabled = false;
                _btnDelete.Enabled = false;
                _pnlTSChart.Controls.Clear();
                _pnlScatter.Controls.Clear();
                _tablePanel.Controls.Clear();
                _ratingCurve = null;
                _periods.Clear();
                _strPeriods.Clear();
                _segmentsFormats.Clear();
                _lstPeriods.Items.Clear();
                // Re-binding to the cleared list empties the grid.
                _bindingSourceSegments.DataSource = _segmentsFormats;
                _bindingSourceSegments.ResetBindings(true);
                _dGVSegments.Visible = false;
                _lbCaculate.Visible = true;
                _lstPeriods.Visible = false;
                _lblSecion2.Visible = true;
                
            }
        }

        /// <summary>
        /// Load all rating curves associated with the stream gauge
        /// </summary>
        private void _GetAllRatingCurves()
        {
            // Fills the combo box with the names of all curves linked to the gauge's feature
            // class. If the feature class is not found, the existing entries are not cleared.
            var fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
            if (fc != null)
            {
                _comRatingCurve.Items.Clear();
               
                // An empty association list is loaded with an unfiltered query before filtering.
                if (_gaugeModule.RatingCurveFeatureAssociationList.Count == 0)
                {
                    _gaugeModule.RatingCurveFeatureAssociationList.Query(new Query());
                }
                // Links are matched to the feature class by comparing ids as strings.
                IList<IRatingCurveFeatureAssociation> associations = _gaugeModule.RatingCurveFeatureAssociationList.FetchAll().ToList().FindAll(f => f.FeatureClassId.ToString() == fc.Id.ToString());
                foreach (IRatingCurveFeatureAssociation item in associations)
                {
                    IRatingCurve rc = _gaugeModule.RatingCurveList.Fetch(item.RatingCurveId);
                    _comRatingCurve.Items.Add(rc.Name);
                }
                
            }

            // With no entries the view is reset to its empty state.
            if (_comRatingCurve.Items.Count == 0)
            {
                _ClearComRating();
            }
            
            
        }

       
        /// <summary>
        /// Check if Ratingcurve's timeseries is deleted
        /// </summary>
        /// <returns>false if one of Ratingcurve's timeseries is deleted, otherwise return true</returns>
        private bool _CheckRCTS(IRatingCurve rc)
        {
            // The four H/Q raw and approved series are required: if any of them is missing the
            // result is false. The observed H and calculated Q series are checked only when their
            // id is set.
            bool hasTS = true;
            IDataSeries hRaw = _tsModule.TimeSeriesList.Fetch(rc.HRawTimeSeriesId);
            IDataSeries hApproved = _tsModule.TimeSeriesList.Fetch(rc.HApprovedTimeSeriesId);
            IDataSeries qRaw = _tsModule.TimeSeriesList.Fetch(rc.QRawTimeSeriesId);
            IDataSeries qApproved = _tsModule.TimeSeriesList.Fetch(rc.QApprovedTimeSeriesId);
            if (rc.HObservedTimeSeriesId !=null)
            {
                IDataSeries series = _tsModule.TimeSeriesList.Fetch(rc.HObservedTimeSeriesId);
                if (series == null)
                {
                    hasTS = false;
                }
            }

            if (rc.QCalculatedTimeSeriesId != null)
            {
                IDataSeries series = _tsModule.TimeSeriesList.Fetch(rc.QCalculatedTimeSeriesId);
                if (series == null)
                {
                    hasTS = false;
                }
            }

            if (hRaw ==null || hApproved==null || qRaw ==null || qApproved==null)
            {
                hasTS = false;
            }

            return hasTS;
        }

        /// <summary>
        /// Initialize segments 
        /// </summary>
        /// <returns>false if one of timeseris is deleted, otherwise return true</returns>
        private bool _InitializeRCSegement()
        {
            // Loads the stored segments of the current curve and rebuilds _rcDic and the periods
            // from them. The segments are loaded even when a series check fails, so the error form
            // can still list them.
            bool result = true;
            _periods.Clear();
            // initial segment
            Query query = new Query();
            // Query for segments whose rating curve id equals the current curve's id.
            QueryElement element = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.EqualTo);
            query.Add(element);
            _segmentsCurrent = _gaugeModule.RatingCurveSegmentList.Fetch(query);
            // add into dic
            _ResetDic();
            //reset periods
            _ResetPeriods();

            if (!_CheckRCTS(_ratingCurve))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Store segments to Dictionary.
        ///1. Key: short date string of the segment;
        ///2. Value:'List[_ratingCurveSegment]'.
        /// </summary>
        private void _ResetDic()
        {
            // Groups segments by short date. Example: two segments dated 2001-01-01 with levels
            // 0.5 and 2.0 go into one key, and a segment dated 2005-01-01 gets its own key. Order
            // inside a key follows the fetch order.
            _rcDic.Clear();
            foreach (IRatingCurveSegment segment in _segmentsCurrent)
            {
                if (_rcDic.ContainsKey(segment.DateTime.ToShortDateString()))
                {

                    _rcDic[segment.DateTime.ToShortDateString()].Add(segment);
                }
                else
                {
                    _rcDic.Add(segment.DateTime.ToShortDateString(), new List<IRatingCurveSegment>(){segment});
                }
            }
        }

        /// <summary>
        /// Input all segment's datetime and add the last raw scatter date as the last DateTime to List '_periods'
        /// </summary>
        private void _ResetPeriods()
        {
            // Rebuilds _periods from the distinct segment dates, compared as short dates, keeping
            // the first full DateTime seen. It then appends the last raw scatter date. Example:
            // segments on 2001-01-01 (twice) and 2005-01-01 with a last raw point on 2010-06-30
            // give three boundaries.
            _periods.Clear();
            _strPeriods.Clear();
            _isFixed = true;
            _period = 0;
            foreach (IRatingCurveSegment segment in _segmentsCurrent)
            {
                bool hasFound = false;
                foreach (DateTime time in _periods)
                {
                    if (time.ToShortDateString().Equals(segment.DateTime.ToShortDateString()))
                    {
                        hasFound = true;
                        break;
                    }
                }
                if (!hasFound)
                {
                    _periods.Add(segment.DateTime);
                }
            }

            // When the scatter series does not exist yet, no closing boundary is added.
            if (_rawScatterSeries != null && _rawScatterSeries.Points.Count > 0)
            {
                DateTime maxTime = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
                _periods.Add(maxTime);
            }

        }

        /// <summary>
        /// Change ChartArea maximum，when a lack of value.
        /// </summary>
        /// <param name="chartArea">ChartArea to change.</param>
        /// <param name="yValue">Y value that not in range now.</param>
        private void _ResetChartAreaMaximum(ChartArea chartArea, double yValue)
        {

            // Grows the Y axis only when the value is above the current Maximum. While the axis is
            // auto-scaled its Maximum is NaN, the comparison is false and nothing changes.
            if (chartArea.AxisY.Maximum < yValue)
            {
                float minNice = (float)chartArea.AxisY.Minimum;
                float maxNice = (float)yValue;
                float stepNice = (float)chartArea.AxisY.Interval;
                this._NiceAxis(ref minNice, ref maxNice, ref stepNice);
                // Going through decimal rounds each float to about seven significant digits, so a
                // step of 0.1f becomes 0.1 rather than 0.100000001490116.
                chartArea.AxisY.Minimum = (double)Convert.ToDecimal(minNice);
                chartArea.AxisY.Maximum = (double)Convert.ToDecimal(maxNice);
                chartArea.AxisY.Interval = (double)Convert.ToDecimal(stepNice);
                chartArea.AxisY.MajorGrid.Interval = (double)Convert.ToDecimal(stepNice);
                chartArea.AxisY.MajorTickMark.Interval = (double)Convert.ToDecimal(stepNice);
            }

        }

        /// <summary>
        /// Set legend for visible or not.
        /// </summary>
        /// <param name="chart">chart that need to set.</param>
        /// <param name="visible">True for show legend; false for hide legend.></param>
        private void _SetLegendVisible(Chart chart,bool visible)
        {
            // Only series currently in the chart get the flag.
            for (int i = 0; i < chart.Series.Count; i++)
            {
                chart.Series[i].IsVisibleInLegend = visible;
            }
        }

        /// <summary>
        /// Caculate periods.
        /// </summary>
        /// <param name="start">start time.</param>
        /// <param name="period">period.</param>
        private void _CaculatePeriods(DateTime start, int period)
        {
            // Builds boundaries from a start date and a step in years, comparing years only.
            // Example: start 2000-03-01, step 3, last raw date 2009-08-15 gives 2000-03-01,
            // 2003-03-01, 2006-03-01, 2009-08-15 and three period strings.
            _periods.Clear();
            _strPeriods.Clear();
            DateTime startTime = start;
            DateTime maxTime = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
            _periods.Add(startTime);
            bool isEdge = false;
            // The loop stops once the start reaches the last raw date's year.
            while (startTime.Year < maxTime.Year)
            {
                
                DateTime periodEnd = startTime.AddYears(period); 
                // An end falling in or after the last raw year is replaced by the last raw date.
                // In the example, 2009-03-01 becomes 2009-08-15.
                if (periodEnd.Year >= maxTime.Year)
                {
                    periodEnd = maxTime;
                    isEdge = true;
                }

                 _strPeriods.Add(string.Format("{0} - {1}", startTime.ToShortDateString(), periodEnd.ToShortDateString()));
                 _periods.Add(periodEnd);
                startTime = startTime.AddYears(period);
             
            }
            // When the start already lies in the last raw year, the loop never runs and a single
            // period from start to the last raw date is added here.
            if (!isEdge)
            {
                _strPeriods.Add(string.Format("{0} - {1}", startTime.ToShortDateString(), maxTime.ToShortDateString()));
                _periods.Add(maxTime);
            }

        }

        /// <summary>
        /// Reset segments by period.
        /// </summary>
        private void _ResetSegmentsByPeriods()
        {
            // Every boundary, including the closing one, becomes a key with an empty segment list.
            // Two boundaries with the same short date make Dictionary.Add throw.
            _rcDic.Clear();
            foreach (DateTime time in _periods)
            {
                _rcDic.Add(time.ToShortDateString(), new List<IRatingCurveSegment>());
            }
        }

        /// <summary>
        /// Format dictionary to listformat.
        /// </summary>
        /// <param name="dic">Dictionary to format.</param>
        /// <returns>Formated ratingcurvesegments.</returns>
        private List<RatingCurveSegmentFormat> _FormatSegments(Dictionary<string, List<IRatingCurveSegment>> dic)
        {
            // One row per segment: the period key, the level, and C, n, H0 and R2 in brackets.
            // Example: C 12.5, n 1.6, H0 0.2, R2 0.98 gives "(12.5,1.6,0.2,0.98)". Level and
            // Collection are strings, so the grid's N2 number format does not apply to them.
            List<RatingCurveSegmentFormat> resultList = new List<RatingCurveSegmentFormat>();
            foreach (string key in dic.Keys)
            {
                List<IRatingCurveSegment> segments = dic[key];
                foreach (IRatingCurveSegment segment in segments)
                {
                    RatingCurveSegmentFormat value = new RatingCurveSegmentFormat();
                    value.Period = key;
                    value.Level = segment.Level.ToString();
                    value.Collection = string.Format("({0},{1},{2},{3})",segment.CValue,segment.nValue,segment.H0Value,segment.R2Value);
                    resultList.Add(value);
                }
                
            }
            return resultList;
        }

        /// <summary>
        /// Format periods strings.And the result will input to 'periodListBox'.
        /// </summary>
        private void _FormatPeriods()
        {
            // Adds one string per pair of neighbouring boundaries and does not clear the list
            // first, so callers clear _strPeriods before calling. Example: three boundaries give
            // two strings.
            if (_periods.Count > 0)
            {
                for (int i = 0; i < _periods.Count-1; i++)
                {
                    _strPeriods.Add(string.Format("{0}  -  {1}", _periods[i].ToShortDateString(),_periods[i+1].ToShortDateString()));
                }

            }
        }

         /// <summary>
        /// Reset if the results are not suitable to timeseries. Check if want to modify segments.
        /// </summary>
        /// <param name="isTable">True if close table changed, false if close chart changed.</param>
        /// <returns>True if ok, false if cancled by user.</returns>
        private bool _CheckClearSegments(bool isTable)
        {
            // Asks whether to discard the segments before a table or period change. Yes deletes
            // the curve's stored segments from the gauge module at once, without waiting for Save,
            // and clears the local state. No returns false so the caller can cancel.
            string clearMessage = Tools.ModifyTable_Warning;
            if (!isTable)
            {
                clearMessage = Tools.ModifyPeriods_Warning;            
            }
            if (MessageBox.Show(this,clearMessage, Tools.Warning_Caption, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                Query query = new Query();
                QueryElement element = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.EqualTo);
                query.Add(element);
                IList<IRatingCurveSegment> segments =_gaugeModule.RatingCurveSegmentList.Fetch(query);
                // The stored-segment cleanup runs only when stored segments exist. Segments that
                // were calculated but not yet saved are cleared by the block below.
                if (segments != null && segments.Count > 0 )
                {
                    _gaugeModule.RatingCurveSegmentList.Delete(segments);
                    _segmentsCurrent.Clear();
                    _ResetDic();
                    // Re-adds the last raw date as the only boundary.
                    _ResetPeriods();

                    _rcDic.Clear();
                    _lstPeriods.Items.Clear();
                    // Drops the coloured series and, when the coloured chart is shown, goes back
                    // to the plain scatter with rating and Q items off.
                    _hqScatterAdvancedChart.Series.Clear();
                    if (_pnlScatter.Controls.Contains(_hqScatterAdvancedChart))
                    {
                        _pnlScatter.Controls.Clear();
                        _pnlScatter.Controls.Add(_hqScatterChart);
                        _itemRating.Enabled = false;
                        _itemRating.Checked = false;
                        _itemQ.Enabled = false;
                        _itemQ.Checked = false;

                    }
                }
                // Runs whenever a curve is loaded, so the grid and the save and update buttons are
                // reset even when nothing was stored.
                if (_segmentsCurrent != null)
                {
                    _segmentsFormats.Clear();
                    _segmentsCurrent.Clear();
                    _bindingSourceSegments.DataSource = _segmentsFormats;
                    _bindingSourceSegments.ResetBindings(true);
                    _btnSave.Enabled = false;
                    _btnUpdate.Enabled = false;
                    _dGVSegments.Visible = false;
                    _lbCaculate.Visible = true;
                    _lblSecion2.Visible = true;
                    _lstPeriods.Visible = false;
                }
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Create Table.
        /// </summary>
        private void _CreateTable()
        {
            // Column order is Date, H raw, H approved, Q raw, Q approved. The index-based code in
            // the cell and row handlers and in _BindData relies on this order: columns 1 and 3 are
            // the raw H/Q pair, and 2 and 4 are the approved pair.
            RCDataTable table = new RCDataTable();
            // bind columns
            table.BindColumnNames<DateTime>("Date");
            table.BindColumnNames<double>(_hRaw);
            table.BindColumnNames<double>(_hApproved);
            table.BindColumnNames<double>(_qRaw);
            table.BindColumnNames<double>(_qApproved);
            table.Initialize(_shell);
            // add control 
            _tablePanel.Visible = true;
            // The previous grid is disposed before it is replaced, so only the new table's view
            // stays in the panel.
            _hqRADataView?.Dispose();
            _tablePanel.Controls.Clear();
            _tablePanel.Controls.Add(table.CustomView);
            _hqRADataView = table.CustomView;
            // get data
            table.BindTSData(new List<IDataSeries>() { _hRawDS, _hApprovedDS, _qRawDS, _qApprovedDS });

            // An empty series set still gets one row for the user to type into.
            if (_hqRADataView.Rows.Count == 0)
            {
                table.AddRow();
            }
            
            // Handlers are attached after the data is bound, so loading the table does not send
            // every cell through the chart and series update code.
            _hqRADataView.CellBeginEdit += new DataGridViewCellCancelEventHandler(_CustomView_CellBeginEdit);
            _hqRADataView.CellValueChanged += new DataGridViewCellEventHandler(_CustomView_CellValueChaged);
            table.RowRemoved += new Action<DataGridViewRow>(_DataTableView_RowRemoved);
        }
        
        /// <summary>
        /// Set data to timeseries.
        /// </summary>
        /// <param name="dsName">timeseries.name</param>
        /// <param name="xValue">date</param>
        /// <param name="y">value</param>
        private void _SetDS(string dsName, DateTime xValue, object y)
        {
            // A null or empty cell becomes NaN and is stored as a null value. Any other cell value
            // is unboxed as double. Changing the pair at an existing date, or adding a new one,
            // resorts the pairs by date and replaces the whole copy's data.
            double yvalue = (y != null && !string.IsNullOrEmpty(y.ToString())) ? (double)y : double.NaN;
            IDataSeries ds = _GetDS(dsName);
            if (ds != null)
            {
                List<IDataSeriesValuePair> pairs = ds.GetAll().ToList();

                //1.whether xValue exist in DataSeries, if Yes Delete old value else add new value
                if (ds.Contains(xValue))
                {
                    IDataSeriesValuePair pair = pairs.FirstOrDefault(f => f.XValue == xValue);
                    if (pair != null)
                    {
                        pairs.Remove(pair);

                        if (double.IsNaN(yvalue))
                        {
                            pair.YValue = null;
                        }
                        else
                        {
                            pair.YValue = yvalue;
                        }
                        pairs.Add(pair);
                        pairs = pairs.OrderBy(f => f.XValue).ToList();

                        ds.SetData(pairs);
                    }
                }
                else
                {
                    IDataSeriesValuePair pair = ds.CreateNew();
                    pair.XValue = xValue;
                    if (double.IsNaN(yvalue))
                    {
                        pair.YValue = null;
                    }
                    else
                    {
                        pair.YValue = yvalue;
                    }
                    pairs.Add(pair);
                    pairs = pairs.OrderBy(f => f.XValue).ToList();
                    ds.SetData(pairs);

                }
            }
        }

        /// <summary>
        /// Delete double x value in timeseries.
        /// </summary>
        /// <param name="dsName">timeseries.name.</param>
        /// <param name="date"> date</param>
        private void _DeleteTSValue(string dsName, DateTime date)
        {
            // Only the working copy changes; the stored series change on Save.
            IDataSeries ds = _GetDS(dsName);
            if (ds != null)
            {
                if (ds.Contains(date))
                {
                    ds.Delete(date, true, date, false);
                }
            }
        }

        /// <summary>
        /// Get timeserie by name.
        /// </summary>
        /// <param name="name">timeserie name.</param>
        /// <returns>timeserie.</returns>
        private IDataSeries _GetDS(string name)
        {
            // Maps a table column name to its working copy. The Date column and any unknown name
            // give null, and callers then skip the update.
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
        /// Build series in chart.
        /// </summary>
        /// <param name="chart">a chart built.</param>
        /// <param name="seriesName">a name of series to build.</param>
        /// <param name="x">x value</param>
        /// <param name="y">y value</param>
        /// <param name="date">date of this value.</param>
        private void _SetSeries(Chart chart, string seriesName, object x, object y, DateTime date)
        {
            // Line chart: X is the row date and the point is matched by its OLE date. An existing
            // point gets the new Y, and a new point is added only for a number and then sorted by
            // X. Scatter: X is the Q cell, Y is the H cell, and the point is matched by its date
            // Tag.
            try
            {
                double yvalue = (y != null && !string.IsNullOrEmpty(y.ToString())) ? (double)y : double.NaN;
                if (chart.Name == _hqChart.Name)
                {
                    if (chart.Series[seriesName].Points.FirstOrDefault(f => f.XValue == ((DateTime)x).ToOADate()) != null)
                    {
                        chart.Series[seriesName].Points.FirstOrDefault(f => f.XValue == ((DateTime)x).ToOADate()).YValues = new double[] {yvalue};
                    }
                    else
                    {
                        if (!double.IsNaN(yvalue))
                        {
                            chart.Series[seriesName].Points.AddXY((DateTime)x, yvalue);
                            chart.Series[seriesName].Sort(PointSortOrder.Ascending, "X");
                        }
                    }
                }
                else if (chart.Name == _hqScatterChart.Name)
                {
                    // A scatter update with an empty Q cell is ignored.
                    if (string.IsNullOrEmpty(x.ToString()))
                    {
                        return;
                    }
                    // Raw columns go to the raw scatter series and approved columns to the
                    // approved one.
                    seriesName = _hRaw == seriesName || _qRaw == seriesName ? _hqRaw : _hqApproved;
                    double xValue = (double)x;
                    if (chart.Series[seriesName].Points.FirstOrDefault(f => (DateTime)f.Tag == date) != null)
                    {
                        DataPoint point = chart.Series[seriesName].Points.FirstOrDefault(f => (DateTime)f.Tag == date);
                        point.YValues = new double[] {yvalue};
                        point.XValue = xValue;
                    }
                    else
                    {
                        if (!double.IsNaN(yvalue))
                        {
                            DataPoint point = new DataPoint();
                            point.XValue = xValue;
                            point.YValues = new double[] {yvalue};
                            point.Tag = date;
                            chart.Series[seriesName].Points.Add(point);
                        }
                    }
                }

                // A numeric value may widen the Y axis of the series' chart area.
                if (!double.IsNaN(yvalue))
                {
                    _ResetChartAreaMaximum(chart.ChartAreas[chart.Series[seriesName].ChartArea], yvalue);
                }
            }
            catch (Exception ex)
            {
                // Errors such as a cell that does not unbox to double, or a series name the chart
                // does not have, are shown as a warning instead of being thrown.
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Nice axis.
        /// </summary>
        /// <param name="min">min.</param>
        /// <param name="max">max.</param>
        /// <param name="step">step.</param>
        private void _NiceAxis(ref float min, ref float max, ref float step)
        {

            // Rounds the limits out to a power-of-ten grid and keeps halving the step until there
            // are at least five steps. Example: 0 to 37.3 gives step 10 and limits 0 to 40, which
            // is only four steps, so the step becomes 5. Example: 0 to 1 equals one step, so the
            // step drops to 0.1.
            float minTol = 1e-08f;
            float range = max - min;
            // A near-zero range returns the inputs unchanged, because Log10 of it would not be
            // usable.
            if (Math.Abs(range) < minTol)
            {
                // Range too small to compute a nice axis
                return;
            }
            int powerOfTen = Convert.ToInt16(Math.Floor(Math.Log10(range)));
            step = (float)(Math.Pow(10.0, powerOfTen));
            min = Convert.ToInt32(Math.Floor(min / step)) * step; // Set min extent in the grid
            max = Convert.ToInt32(Math.Ceiling(max / step)) * step; // Set max extent in the grid

            if ((max - min - step) < minTol)
            {
                step = step / 10.0f;
            }

            // Show at least 5 steps on the grid
            while (Math.Abs(max - min) / step < 5)
            {
                step = step / 2;
            }
        }

        /// <summary>
        /// Delete series point
        /// </summary>
        /// <param name="chart">chart that contains series.</param>
        /// <param name="seriesName">series name.</param>
        /// <param name="date">datetime-Tag'.</param>
        private void _DeleteSeriesPoint(Chart chart, string seriesName, DateTime date)
        {
            // Uses the same lookup as _SetSeries: an OLE date for line points, and the date Tag
            // plus the raw or approved mapping for scatter points. A missing point is ignored.
            if (chart.Name == _hqChart.Name)
            {
                DataPoint point = chart.Series[seriesName].Points.FirstOrDefault(f => f.XValue == date.ToOADate());
                if (point != null)
                {
                    chart.Series[seriesName].Points.Remove(point);
                }
            }
                //for scatter plot
            else if (chart.Name == _hqScatterChart.Name)
            {
                seriesName = _hRaw == seriesName || _qRaw == seriesName ? _hqRaw : _hqApproved;
                DataPoint point = chart.Series[seriesName].Points.FirstOrDefault(f => (DateTime)f.Tag == date);
                if (point != null)
                {
                    chart.Series[seriesName].Points.Remove(point);
                }
            }
        }

        /// <summary>
        /// Edit cell that is not empty warning.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CustomView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Editing a cell while segments exist asks to discard them first. Answering No cancels
            // the edit. Answering Yes deletes the stored segments before the edit starts.
            if (_segmentsCurrent != null && _segmentsCurrent.Count > 0)
            {
                if (!_CheckClearSegments(true)) e.Cancel = true;
            }
        }

        /// <summary>
        /// Event when table cell content is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CustomView_CellValueChaged(object sender, DataGridViewCellEventArgs e)
        {
            // Sends a committed cell value to the line chart, the working copy and, for H/Q value
            // columns, the scatter chart. It then recolours and updates the period button. Errors
            // are shown as warnings.
            try
            {
                if (e.ColumnIndex > -1 && e.RowIndex > -1)
                {
                    DataGridView dataGridView = sender as DataGridView;
                    // Rows without a date cannot be placed on any series, so they are ignored.
                    if (dataGridView[0, e.RowIndex].Value == null) return;
                    DateTime date = (DateTime)dataGridView[0, e.RowIndex].Value;
                    if (_hqChart != null)
                    {
                        if (e.ColumnIndex != 0 && dataGridView[0, e.RowIndex].Value != null)
                        {
                            _SetSeries(_hqChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[0, e.RowIndex].Value, dataGridView[e.ColumnIndex, e.RowIndex].Value, date);
                            _SetDS(dataGridView.Columns[e.ColumnIndex].Name, (DateTime)dataGridView[0, e.RowIndex].Value, dataGridView[e.ColumnIndex, e.RowIndex].Value);
                        }
                        else if (e.ColumnIndex == 0)
                        {
                            // A changed date writes every value column of the row under the new
                            // date.
                            for (int i = 1; i < dataGridView.Columns.Count; i++)
                            {

                                _SetSeries(_hqChart, dataGridView.Columns[i].Name, dataGridView[0, e.RowIndex].Value, dataGridView[i, e.RowIndex].Value, date);
                                _SetDS(dataGridView.Columns[i].Name, (DateTime)dataGridView[0, e.RowIndex].Value, dataGridView[i, e.RowIndex].Value);

                            }
                        }

                    }

                    if (_hqScatterChart != null)
                    {
                        // A scatter point needs both H and Q of the same kind. Columns 1 and 3 are
                        // the raw pair and 2 and 4 the approved pair, so the point is updated only
                        // when both cells have values.
                        switch (e.ColumnIndex)
                        {
                            case 1:
                            case 3:
                                if (dataGridView[1, e.RowIndex].Value != null && dataGridView[3, e.RowIndex].Value != null)
                                {
                                    _SetSeries(_hqScatterChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[3, e.RowIndex].Value, dataGridView[1, e.RowIndex].Value, date);
                                }
                                break;
                            case 2:
                            case 4:
                                if (dataGridView[2, e.RowIndex].Value != null && dataGridView[4, e.RowIndex].Value != null)
                                {
                                    _SetSeries(_hqScatterChart, dataGridView.Columns[e.ColumnIndex].Name, dataGridView[4, e.RowIndex].Value, dataGridView[2, e.RowIndex].Value, date);
                                }
                                break;
                        }

                    }

                    //if colored
                    if (_periods.Count > 2)
                    {
                        // Recolours only when there are at least three boundaries, that is two or
                        // more periods.
                        _SetColorScatterPoint(_periods);
                    }


                    if (_hqScatterChart.Series.Count > 0 && _hqScatterChart.Series.Count > 0)
                    {
                        if (_hrawSeries != null && _hrawSeries.Points.Count > 1)
                        {
                            // Enables period editing once the raw H line has at least two points.
                            _btnEditPeriod.Enabled = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Runs after a table row is removed. It deletes that row's chart points and working-copy
        /// values for each value column that had a value. Answering No to discarding segments
        /// returns before anything else is deleted.
        /// </summary>
        void _DataTableView_RowRemoved(DataGridViewRow row)
        {
            try
            {
                if (_segmentsCurrent != null && _segmentsCurrent.Count > 0)
                {
                    if (!_CheckClearSegments(true)) return;
                }

                // The grid is the only control _CreateTable puts in the panel. Its column names
                // give the series name for each cell index of the removed row.
                DataGridView currentGrid = _tablePanel.Controls[0] as DataGridView;
                if (row.Cells["Date"].Value != null && (DateTime)row.Cells["Date"].Value != null)
                {
                    DateTime date = (DateTime)row.Cells["Date"].Value;
                    // Index 0 is the Date column, so deletion starts at the first value column.
                    for (int i = 1; i < row.Cells.Count; i++)
                    {
                        if (row.Cells[i].Value != null)
                        {
                            if (_hqChart != null)
                            {
                                _DeleteSeriesPoint(_hqChart, currentGrid.Columns[i].Name, date);

                            }
                            if (_hqScatterChart != null)
                            {
                                _DeleteSeriesPoint(_hqScatterChart, currentGrid.Columns[i].Name, date);
                            }
                            _DeleteTSValue(currentGrid.Columns[i].Name, date);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Save all changes to timeseries.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _BtnSave_Click(object sender, EventArgs e)
        {
            // Writes each working copy into its stored series, updates all four in one call, then
            // replaces the stored segments. Any failure is shown in a message box, and the cursor
            // is reset in finally.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                IList<IDataSeries> DSs = new List<IDataSeries>();
                
                IDataSeries hRaw = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HRawTimeSeriesId);
                hRaw.SetData(_hRawDS.GetAll());
                DSs.Add(hRaw);

                IDataSeries hApproved = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HApprovedTimeSeriesId);
                hApproved.SetData(_hApprovedDS.GetAll());
                DSs.Add(hApproved);

                IDataSeries qRaw = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QRawTimeSeriesId);
                qRaw.SetData(_qRawDS.GetAll());
                DSs.Add(qRaw);

                IDataSeries qApproved = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QApprovedTimeSeriesId);
                qApproved.SetData(_qApprovedDS.GetAll());
                DSs.Add(qApproved);
                
                // All four series are passed together, followed by a flag the time series module
                // uses for the update.
                _tsModule.TimeSeriesList.Update(DSs,true);

                // save segments
                _SaveRCSegment();
                Message.ShowInformationDialog("Rating curve saved successfully.", "Rating curve saved");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
            }
            finally
            {

                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Save ratingcurvesegments.
        /// </summary>
        private void _SaveRCSegment()
        {
            // Replaces the stored segments: every stored segment of the curve is deleted by id,
            // then each object in _segmentsCurrent is added. _rcDic and the periods are then
            // rebuilt from what was saved.
            Query query = new Query();
            QueryElement element = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.EqualTo);
            query.Add(element);
            
            IList<IRatingCurveSegment> segments = _gaugeModule.RatingCurveSegmentList.Fetch(query);
            foreach (IRatingCurveSegment segment in segments)
            {
                _gaugeModule.RatingCurveSegmentList.Delete(segment.Id);
            }

            foreach (IRatingCurveSegment segment in _segmentsCurrent)
            {
                _gaugeModule.RatingCurveSegmentList.Add(segment);
            }
            // After this, _rcDic holds only segment dates. The next calculation adds the closing
            // key for the last raw date again.
            _ResetDic();
            _ResetPeriods();
        }

        /// <summary>
        /// Create Q and H chart.
        /// </summary>
        private void _CreateQandHChart()
        {
            // Two stacked areas, H and Q. The Q area is aligned with H for plot position, axis
            // view and cursor, so zooming or moving the cursor in one also applies to the other.
            // Each line series takes its name from its table column.
            _hqChart?.Dispose();
            _hqChart = new Chart();
            _hqChart.Name = _hqChartName;
            _hqChart.Dock = DockStyle.Fill;
            ChartArea hChartArea = this._CreateChartArea("H");
            hChartArea.CursorX.IntervalType = DateTimeIntervalType.Seconds;
            hChartArea.AxisX.IsMarginVisible = false;
            hChartArea.AxisY.Title = "Water Level[m]";
            _hqChart.ChartAreas.Add(hChartArea);
            _hqChart.Legends.Add(_AddNewLegendArea("H"));
            ChartArea qChartArea = this._CreateChartArea("Q");
            qChartArea.CursorX.IntervalType = DateTimeIntervalType.Seconds;
            qChartArea.AxisY.Title = "Discharge[m^3/s]";
            qChartArea.AxisX.IsMarginVisible = false;
            _hqChart.ChartAreas.Add(qChartArea);
            _hqChart.Legends.Add(_AddNewLegendArea("Q"));
            _hqChart.ChartAreas["Q"].AlignWithChartArea = "H";
            _hqChart.ChartAreas["Q"].AlignmentStyle = AreaAlignmentStyles.PlotPosition | AreaAlignmentStyles.AxesView | AreaAlignmentStyles.Cursor;

            // Raw values use circle markers and approved values use squares, so both kinds can be
            // told apart in the same area.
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
        /// Create Q/H scatter chart.
        /// </summary>
        private void _CreateQHScatterChart()
        {
            // Builds the plain scatter, with Q on X and H on Y. Raw points are drawn larger than
            // approved points so that both stay visible when they overlap.
            _hqScatterChart?.Dispose();
            _hqScatterChart = new Chart();
            _hqScatterChart.Name = _hqScatterChartName;
            _hqScatterChart.Dock = DockStyle.Fill;
            ChartArea hqArea = this._CreateChartArea("Q/H");
            hqArea.AxisX.Title = "Discharge [m^3/s]";
            hqArea.AxisY.Title = "Water Level[m]";
            hqArea.AxisX.IsStartedFromZero = false;
            _hqScatterChart.ChartAreas.Add(hqArea);
            _hqScatterChart.Legends.Add(_AddNewLegendArea("Q/H"));

            // The field must be assigned before its data is filled, because _SetScatterSeriesData
            // reads _rawScatterSeries to set _isFixed.
            _rawScatterSeries = _CreateScatterSeries(_hqRaw);
            _rawScatterSeries.ChartArea = "Q/H";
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
        /// Create H and Q Scatter advanced chart.
        /// </summary>
        private void _CreateHqScatterAdvancedChart()
        {
                        
            // The advanced chart starts with no areas. _CheckColorScatterAdvanced and
            // _CheckDiffAdvanced add them when needed.
            _hqScatterAdvancedChart?.Dispose();
            _hqScatterAdvancedChart = new Chart();
            _hqScatterAdvancedChart.Name = _hqScatterAdvancedChartName;
            _hqScatterAdvancedChart.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Create the chart area of the colored scatter chart.
        /// </summary>
        private ChartArea _CreateColorScatterChartArea(string name)
        {
            // Same area settings as the plain scatter, with the axis titles set for H over Q.
            ChartArea hqArea = this._CreateChartArea(name);
            hqArea.AxisY.Title = "Water Level[m]";
            hqArea.AxisX.Title = "Discharge [m^3/s]";
            return hqArea;
        }

        /// <summary>
        /// Bind data to Series.
        /// </summary>
        /// <param name="series">Series to bind data.</param>
        private void _BindData(Series series)
        {
            // Rebuilds a scatter series from the grid. Raw uses column 3 (Q) for X and column 1
            // (H) for Y, and approved uses columns 4 and 2. Rows missing either value keep
            // DateTime.MinValue as their date and are skipped.
            if (_hqRADataView != null)
            {
                int count = _hqRADataView.Rows.Count;
                double[] xValues = new double[count];
                double[] yValues = new double[count];
                DateTime[] tags = new DateTime[count];
                if (series.Name == _hqRaw)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (_hqRADataView[1, i].Value != null && _hqRADataView[3, i].Value != null)
                        {
                            xValues[i] = (double)_hqRADataView[3, i].Value;
                            yValues[i] = (double)_hqRADataView[1, i].Value;
                            tags[i] = (DateTime)_hqRADataView[0, i].Value;
                        }

                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (_hqRADataView[2, i].Value != null && _hqRADataView[4, i].Value != null)
                        {
                            xValues[i] = (double)_hqRADataView[4, i].Value;
                            yValues[i] = (double)_hqRADataView[2, i].Value;
                            tags[i] = (DateTime)_hqRADataView[0, i].Value;
                        }
                    }
                }
                series.Points.Clear();
                for (int i = 0; i < count; i++)
                {
                    if (tags[i] == DateTime.MinValue)
                    {
                        continue;
                    }

                    DataPoint point = new DataPoint();
                    point.XValue = xValues[i];
                    point.YValues = new double[] { yValues[i] };
                    point.Tag = tags[i];
                    series.Points.Add(point);
                }
            }
        }

        /// <summary>
        /// Create ChartArea in Chart.
        /// </summary>
        /// <param name="chartAreaName">Name of ChartArea to create.</param>
        /// <returns>ChartArea.</returns>
        private ChartArea _CreateChartArea(string chartAreaName)
        {
            // Shared setup for every area: vertical alignment, cursor X selection for zooming with
            // the mouse, minimum zoom sizes on both axis pairs, small label fonts and light grids.
            ChartArea ChartArea = new ChartArea();
            ChartArea.Name = chartAreaName;
            ChartArea.InnerPlotPosition.Auto = true;
            ChartArea.AlignmentOrientation = AreaAlignmentOrientations.Vertical;
            ChartArea.AlignmentStyle = AreaAlignmentStyles.All;
            ChartArea.CursorX.IsUserEnabled = true;
            ChartArea.CursorX.IsUserSelectionEnabled = true;
            ChartArea.CursorX.LineColor = Color.Empty;  
            ChartArea.AxisX.IsStartedFromZero = true;
            ChartArea.AxisY.ScaleView.MinSize = 0.001;
            ChartArea.AxisX.ScaleView.MinSize = 0.25f;
            ChartArea.AxisY2.ScaleView.MinSize = 0.001;
            ChartArea.AxisX2.ScaleView.MinSize = 0.25f;
            ChartArea.AxisY.LabelAutoFitMaxFontSize = 8;
            ChartArea.AxisX.LabelAutoFitMaxFontSize = 8;
            ChartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            ChartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            ChartArea.CursorX.Interval = 1;
            ChartArea.CursorY.Interval = 0.0001;
            return ChartArea;
        }

        /// <summary>
        /// Create a legend for a ChartArea
        /// </summary>
        /// <param name="chartAreaName">name of ChartArea</param>
        /// <returns>A legend</returns>
        private Legend _AddNewLegendArea(string chartAreaName)
        {
            // The legend has the same name as its area and is docked inside it. Series choose it
            // by setting their Legend to the area name.
            return new Legend { Name = chartAreaName, Title = string.Empty, IsDockedInsideChartArea = true, InsideChartArea = chartAreaName, Alignment = StringAlignment.Near, Docking = Docking.Right, DockedToChartArea = chartAreaName };
        }

        /// <summary>
        /// Create a new Series.
        /// </summary>
        /// <param name="seriesName">Name of the Series to be created.</param>
        /// <returns>The created Series.</returns>
        private Series _CreateSeries(string seriesName)
        {
            // Spline series with a DateTime X axis, used for the H and Q lines and the Q
            // difference series.
            return new Series { Name = seriesName, XValueType = ChartValueType.DateTime, ChartType = SeriesChartType.Spline, Color = Color.SteelBlue, MarkerBorderColor = Color.SteelBlue, MarkerColor = Color.White, MarkerSize = 10, BorderWidth = 2 };
        }

        /// <summary>
        /// Create a new scatter Series.
        /// </summary>
        /// <param name="seriesName">Name of the Series to be created.</param>
        /// <returns>The created Series.</returns>
        private Series _CreateScatterSeries(string seriesName)
        {
            // Fast point series with a numeric X axis, used for every Q/H scatter.
            return new Series { Name = seriesName, XValueType = ChartValueType.Double, ChartType = SeriesChartType.FastPoint,MarkerStyle=MarkerStyle.Circle,MarkerSize=8};
            
        }

        /// <summary>
        /// Set scatter series color.
        /// </summary>
        /// <param name="periods">Periods list, has to be ordered</param>
        private void _SetColorScatterPoint(List<DateTime> periods)
        {
            // Splits the raw and approved scatter points into one pair of series per period in the
            // coloured area, and makes sure the coloured chart is shown. It needs at least one raw
            // point.
            _itemColor.Checked = true;

            DateTime maxTime = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
            //check 'Q/H advanced charts'
            _CheckColorScatterAdvanced();

            // clear series
            _hqScatterAdvancedChart.Series.Clear();
            _scatterAdvancedSeriesRaw.Clear();
            _scatterAdvancedSeriesApp.Clear();
            // create series
            for (int i = 0; i < periods.Count - 1; i++)
            {
                string name = string.Empty;
                List<DataPoint> raw = new List<DataPoint>();
                List<DataPoint> app = new List<DataPoint>();

                if (i != periods.Count-1)
                {
                    name = periods[i].ToShortDateString() + "-" + periods[i + 1].ToShortDateString();
                    raw = _rawScatterSeries.Points.Where(f => periods[i] <= (DateTime)f.Tag && (DateTime)f.Tag < periods[i + 1]).ToList();
                    app = _approvedScatterSeries.Points.Where(f => periods[i] <= (DateTime)f.Tag && (DateTime)f.Tag < periods[i + 1]).ToList();
                }
                else
                {
                     name = periods[i].ToShortDateString() + "-" + maxTime.ToShortDateString();
                    raw = _rawScatterSeries.Points.Where(f => periods[i] <= (DateTime)f.Tag && (DateTime)f.Tag < maxTime).ToList();
                    app = _approvedScatterSeries.Points.Where(f => periods[i] <= (DateTime)f.Tag && (DateTime)f.Tag < maxTime).ToList();

                }


                
                

                // Series names join the period text with the raw or approved suffix, so each
                // period has two distinct names.
                string rawName = name + _hqRaw;
                Series series = _CreateScatterDataSeries(rawName, raw);
                series.MarkerSize = 14;
                _hqScatterAdvancedChart.Series.Add(series);
                _scatterAdvancedSeriesRaw.Add(series);

                string appName = name + _hqApproved;
                series = _CreateScatterDataSeries(appName, app);
                series.MarkerSize = 7;
                _hqScatterAdvancedChart.Series.Add(series);
                _scatterAdvancedSeriesApp.Add(series);
            }
        }

        /// <summary>
        /// Check if colored scatter chart exist in recent chart, if exist then do nothing, otherwise, add it into recent chart.
        /// Add 'Q/H advanced scatter' into panel.
        /// </summary>
        private void _CheckColorScatterAdvanced()
        {
            // Shows the coloured chart and adds the coloured area and its legend once. Repeated
            // calls do not add duplicate areas.
            if (!_pnlScatter.Controls.Contains(_hqScatterAdvancedChart))
            {                
                _pnlScatter.Controls.Clear();
                _pnlScatter.Controls.Add(_hqScatterAdvancedChart);
            }
            bool hasFound = false;
            foreach (ChartArea area in _hqScatterAdvancedChart.ChartAreas)
            {
                if (area.Name.Equals(_hqColoredScatterChartAreaName))
                {
                    hasFound = true;
                    break;
                }
            }
            if (!hasFound)
            {
                _hqScatterAdvancedChart.ChartAreas.Add(_CreateColorScatterChartArea(_hqColoredScatterChartAreaName));
                _hqScatterAdvancedChart.Legends.Add(_AddNewLegendArea(_hqColoredScatterChartAreaName));
            }
        }

        /// <summary>
        /// Check if QD chart exist in recent chart, if exist then do nothing, otherwise, add it into recent chart.
        /// Add 'Q/H advanced scatter' into panel.
        /// </summary>
        private void _CheckDiffAdvanced()
        {
            // Shows the advanced chart and adds the Q difference area and _legendDiff once. The
            // area is created here by name.
            if (!_pnlScatter.Controls.Contains(_hqScatterAdvancedChart))
            {
                _pnlScatter.Controls.Clear();
                _pnlScatter.Controls.Add(_hqScatterAdvancedChart);
            }
            bool hasFound = false;
            foreach (ChartArea area in _hqScatterAdvancedChart.ChartAreas)
            {
                if (area.Name.Equals(_qdChartAreaName))
                {
                    hasFound = true;
                    break;
                }
            }
            if (!hasFound)
            {
                _hqScatterAdvancedChart.ChartAreas.Add(_qdChartAreaName);
                _hqScatterAdvancedChart.Legends.Add(_legendDiff);
            }
        }
        /// <summary>
        /// Create ScatterSerie.as '_hRaw'.
        /// </summary>
        /// <param name="name">Serie's name.</param>
        /// <param name="points">Series' points.</param>
        /// <returns>The created Series.</returns>
        private Series _CreateScatterDataSeries(string name, IList<DataPoint> points)
        {
            // The new series goes into the coloured area and legend and takes the given points.
            Series series = _CreateScatterSeries(name);
            series.ChartArea = _hqColoredScatterChartAreaName;
            series.Legend = _hqColoredScatterChartAreaName;
            foreach (DataPoint item in points)
            {
                series.Points.Add(item);
            }
            return series;
        }

        /// <summary>
        /// Clear series,chartArea,Legend from chart.
        /// </summary>
        /// <param name="chart">Chart to clear.</param>
        /// <param name="chartAreaName">Name of the chart area to clear.</param>
        private void _ClearChartAreaFromChart(Chart chart, string chartAreaName)
        {
            // Removes every series drawn in the named area, then the area, then the legend of the
            // same name. Missing items are skipped.
            List<Series> seriesList = chart.Series.Where(f => f.ChartArea == chartAreaName).ToList();
            foreach (Series series in seriesList)
            {
                chart.Series.Remove(series);
            }
            ChartArea area = chart.ChartAreas.FirstOrDefault(f => f.Name == chartAreaName);
            if (area != null)
            {
                chart.ChartAreas.Remove(area);
            }
            Legend legend = chart.Legends.FirstOrDefault(f => f.Name == chartAreaName);
            if (legend != null)
            {
                chart.Legends.Remove(legend);
            }

        }

        /// <summary>
        /// Create new chartArea for Q/H scatter chart.
        /// </summary>
        /// <returns>ChartArea.</returns>
        private ChartArea _CreateQHApprovedChartArea()
        {
            // Swaps the plain scatter's axes: approved H on X and approved Q on Y, with date tags
            // copied over. The area, its legend and the series are added to the advanced chart,
            // and the area is returned.
            ChartArea hqArea = this._CreateChartArea(_hqApprovedChartAreaName);
            hqArea.AxisX.Title = "H approved [m]";
            hqArea.AxisY.Title = "Q approved [m^3/s]";
            hqArea.AxisX.IsStartedFromZero = false;
            hqArea.AxisY.IsStartedFromZero = false;
            _hqScatterAdvancedChart.ChartAreas.Add(hqArea);
            _hqScatterAdvancedChart.Legends.Add(_AddNewLegendArea(_hqApprovedChartAreaName));

            Series approvedSeries = _CreateScatterSeries(_hqApproved);
            approvedSeries.ChartType = SeriesChartType.Point;

            foreach (DataPoint item in _hqScatterChart.Series[_hqApproved].Points)
            {
                approvedSeries.Points.AddXY(item.YValues[0], item.XValue);
                approvedSeries.Points[approvedSeries.Points.Count - 1].Tag = item.Tag;
            }

            approvedSeries.ChartArea = _hqApprovedChartAreaName;
            approvedSeries.Legend = _hqApprovedChartAreaName;
            approvedSeries.Color = Color.SteelBlue;
            _hqScatterAdvancedChart.Series.Add(approvedSeries);
            return hqArea;
        }

        /// <summary>
        /// Create chartArea for qDifferences.
        /// </summary>
        private void _CreateQDChartArea()
        {
            // Creates a new difference area, legend and series for each loaded curve. The series
            // is filled by _SetQDifferenceData.
            _chartAreaDiff = _CreateChartArea(_qdChartAreaName);
            _chartAreaDiff.AxisX.Title = "Q (difference)";
            _chartAreaDiff.AxisY.Title = "Discharge [m^3/s]";

            _legendDiff = _AddNewLegendArea(_qdChartAreaName);

            _qDifferenceSeries = _CreateSeries(_qDiff);
            _qDifferenceSeries.ChartArea = _qdChartAreaName;
            _qDifferenceSeries.Legend = _qdChartAreaName;
            _qDifferenceSeries.MarkerStyle = MarkerStyle.Circle;
        }

        /// <summary>
        /// Calculation of Q from a H value, based on RC segment for the given period
        /// </summary>
        /// <param name="date">DateTime the water level is observed.</param>
        /// <param name="waterLevel">The water level to be calculated.</param>
        /// <returns>A discharge.</returns>
        private  double? _CalculateQ(DateTime date, double waterLevel)
        {

            // Finds the period with start ≤ date < end and, inside it, the level range with low ≤
            // H < high, then computes Q with RCCalculate from that segment's C, n and H0. A date
            // or level that fits no range gives NaN.
            KeyValuePair<DateTime[], Dictionary<double?[], IRatingCurveSegment>> keyValue = _dicRCRelations.FirstOrDefault(f => date >= f.Key[0] && date < f.Key[1]);
            // A failed FirstOrDefault returns a default KeyValuePair whose array key is null,
            // which this check catches.
            if (keyValue.Key != null && keyValue.Value != null)
            {
                Dictionary<double?[], IRatingCurveSegment> dic = keyValue.Value;
                KeyValuePair<double?[], IRatingCurveSegment> findValue = dic.FirstOrDefault(f => waterLevel >= Convert.ToDouble(f.Key[0]) && waterLevel < Convert.ToDouble(f.Key[1]));
                if (findValue.Key != null && findValue.Value != null)
                {
                    return RCCalculate.QCalculate(waterLevel, findValue.Value.CValue,
                        findValue.Value.nValue, findValue.Value.H0Value);
                }

            }
            return double.NaN;
        }

        /// <summary>
        /// Loop through the segment parameters and search for corresponding segment Start-
        /// and end date
        /// </summary>
        /// <param name="rcParams">Dictionary that involve periods and segments.</param>
        /// <returns>Periods mapped to their water level ranges and segments.</returns>
        private Dictionary<DateTime[], Dictionary<double?[], IRatingCurveSegment>> _BuildRatingCurveDic(Dictionary<string, List<IRatingCurveSegment>> rcParams)
        {
            // Turns _rcDic into ranges. Entry i covers its own date up to entry i+1's date, and
            // the last entry is open-ended. Inside a period, the first segment also covers level 0
            // up to its own level. Example: levels 0.5 and 2.0 give [0,0.5) and [0.5,2.0) for
            // segment 1, and [2.0,max) for segment 2.
            Dictionary<DateTime[], Dictionary<double?[], IRatingCurveSegment>> result = new Dictionary<DateTime[], Dictionary<double?[], IRatingCurveSegment>>();
            for (int i = 0; i < rcParams.Count; i++)
            {
                DateTime start;
                DateTime end;
                DateTime[] key;

                List<IRatingCurveSegment> segments = rcParams.ElementAt(i).Value;

                // The last key, normally the closing raw date with no segments, reaches
                // DateTime.MaxValue, so later dates find no segments.
                if (i + 1 == rcParams.Count)
                {
                    start = DateTime.Parse(rcParams.ElementAt(i).Key);
                    end = DateTime.MaxValue;
                    key = new DateTime[] {start, end};
                    result.Add(key, new Dictionary<double?[], IRatingCurveSegment>());

                }
                else
                {
                    start = DateTime.Parse(rcParams.ElementAt(i).Key);
                    end = DateTime.Parse(rcParams.ElementAt(i + 1).Key);
                    key = new DateTime[] {start, end};
                    result.Add(key, new Dictionary<double?[], IRatingCurveSegment>());

                }

                if (segments.Count > 0)
                {
                    // Array keys are compared by reference, so lookups have to scan with a
                    // condition, as _CalculateQ does.
                    result[key].Add(new double?[] { 0, segments[0].Level }, segments[0]);
                    for (int j = 0; j < segments.Count; j++)
                    {
                        if (j + 1 == segments.Count)
                        {
                            result[key].Add(new double?[] { segments[j].Level, double.MaxValue }, segments[j]);
                        }
                        else
                        {
                            result[key].Add(new double?[] { segments[j].Level, segments[j + 1].Level }, segments[j]);
                        }
                        
                    }
                }
                       
                  
            }
            return result;    
        }

        /// <summary>
        /// Set value to scatter plot.
        /// </summary>
        /// <param name="series">Series to set.</param>
        /// <param name="hSeries">time series that involve H values.</param>
        /// <param name="qSeries">time series that involve Q values.</param>
        private void _SetScatterSeriesData(Series series, IDataSeries hSeries, IDataSeries qSeries)
        {

            // Pairs H and Q values that share exactly the same date. Dates missing either value
            // are skipped. Each point gets Q as X, H as Y and the date as Tag.
            IList<IDataSeriesValuePair> hPairs = hSeries.GetAll();
            IList<IDataSeriesValuePair> qPairs = qSeries.GetAll();

            for (int i = 0; i < hPairs.Count; i++)
            {
                IDataSeriesValuePair hValuePair = hPairs[i];
                IDataSeriesValuePair qValuePair = qPairs.FirstOrDefault(f => f.XValue == hValuePair.XValue);
                if (qValuePair != null && qValuePair.YValue!=null && hValuePair.YValue != null)
                {
                    DataPoint point = new DataPoint();
                    point.XValue = qValuePair.YValue.Value;
                    point.YValues = new double[] { hValuePair.YValue.Value };
                    point.Tag = hValuePair.XValue;
                    series.Points.Add(point);
                }
            }
            if (_rawScatterSeries.Points.Count > 0)
            {
                DateTime minData = (DateTime)_rawScatterSeries.Points.Min(f => f.Tag);
                // Sets list mode when the start date falls on the same day as the earliest raw
                // point, and fixed mode otherwise. Before any period edit, the default start date
                // does not match, so fixed mode is kept.
                if (_startTime.Year == minData.Year && _startTime.Month == minData.Month && _startTime.Day == minData.Day)
                {
                    _isFixed = false;
                }
                else
                {
                    _isFixed = true;
                }
            }
       }

        /// <summary>
        /// Same with _SetScatterSeriesData, but only send one of series' pair.
        /// </summary>
        /// <param name="series">Series to set.</param>
        /// <param name="ds">Time series that involve values.</param>
        private void _SetSeriesData(Series series, IDataSeries ds)
        {
            // Copies dates and nullable values into arrays and binds them in one call. An empty
            // series is not bound.
            IList<IDataSeriesValuePair> pairs = ds.GetAll();
            DateTime[] x = new DateTime[pairs.Count];
            double?[] y = new double?[pairs.Count];
            for (int i = 0; i < pairs.Count; i++)
            {
                IDataSeriesValuePair pair = pairs[i];
                x[i] = pair.XValue;
                y[i] = pair.YValue;
            }
            if (pairs.Count > 0)
            {
                series.Points.DataBindXY(x, new IEnumerable[] { y });
            }
        }

        /// <summary>
        /// Set rating curve series into the colored scatter chart.
        /// </summary>
        private void _SetRatingCurveData()
        {
            // Draws one line per period from its segments. About eleven levels are sampled from 0
            // to the highest approved H, in steps of one tenth of it. Each level uses the first
            // segment range with low ≤ level ≤ high. Levels below the first segment's level get no
            // point, unlike in _BuildRatingCurveDic.
            _dicRatingTS.Clear();

            if (_approvedScatterSeries.Points.Count > 0)
            {
                double xMax = _approvedScatterSeries.Points.Max(f => f.XValue);
                double yMax = _approvedScatterSeries.Points.Max(f => f.YValues[0]);
                foreach (string key in _rcDic.Keys)
                {
                    // the last period only closes the previous one
                    if (key.Equals(_periods[_periods.Count - 1].ToShortDateString()))
                    {
                        // The closing key holds no segments, so it is skipped.
                        continue;
                    }

                    Series series = new Series();
                    series.Name = key;
                    series.XValueType = ChartValueType.Double;
                    series.ChartType = SeriesChartType.Line;
                    series.ChartArea = _hqColoredScatterChartAreaName;
                    series.Legend = _hqColoredScatterChartAreaName;
                    _hqScatterAdvancedChart.Series.Add(series);
                    _dicRatingTS.Add(series.Name, series);

                    // level ranges of the segments
                    Dictionary<int, double?[]> levels = new Dictionary<int, double?[]>();
                    for (int i = 0; i < _rcDic[key].Count; i++)
                    {
                        if (i + 1 == _rcDic[key].Count)
                        {
                            levels.Add(i, new double?[] { _rcDic[key][i].Level, double.MaxValue });
                        }
                        else
                        {
                            levels.Add(i, new double?[] { _rcDic[key][i].Level, _rcDic[key][i + 1].Level });
                        }
                    }

                    double interval = yMax / 10;
                    double level = 0;
                    // Rounds to four decimals by formatting and parsing in the current culture.
                    // Discharges are rounded the same way below.
                    level = double.Parse(level.ToString("f4"));
                    while (level <= yMax)
                    {
                        for (int i = 0; i < levels.Count; i++)
                        {
                            double?[] range = levels[i];
                            if (range[0] <= level && level <= range[1])
                            {
                                IRatingCurveSegment segment = _rcDic[key][i];
                                double? discharge = RCCalculate.QCalculate(level, segment.CValue, segment.nValue, segment.H0Value);
                                if (discharge != null)
                                {
                                    discharge = double.Parse(discharge.Value.ToString("f4"));
                                    series.Points.AddXY(discharge, level);
                                    break;
                                }
                            }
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
            // Removes the lines from the chart but keeps the dictionary, so _ItemColor_Click still
            // sees that they were built.
            if (_dicRatingTS.Count > 0)
            {
                foreach (string key in _dicRatingTS.Keys)
                {
                    _hqScatterAdvancedChart.Series.Remove(_dicRatingTS[key]);
                }
            }
        }

        /// <summary>
        /// Set absolute differences between approved and calculated Q to the q plot.
        /// </summary>
        /// <param name="series">Series that need to add data.</param>
        private void _SetQDifferenceData(Series series)
        {
            // Plots |approved Q − computed Q| for each approved Q point that has an approved H
            // point on the same date, then sorts by date. Example: approved Q 12.0 and computed
            // 10.5 give 1.5. A NaN computed value gives a NaN difference.
            if (_dicRCRelations != null && _dicRCRelations.Count > 0)
            {
                series.Points.Clear();
                series.ChartArea = _qdChartAreaName;
                series.Legend = _qdChartAreaName;
                series.MarkerStyle = MarkerStyle.Circle;
                // The approved H and Q line series are found by area and name in the H/Q chart.
                Series hSeries = _hqChart.Series.FirstOrDefault(f => f.ChartArea == "H" && f.Name == _hApproved);
                Series qSeries = _hqChart.Series.FirstOrDefault(f => f.ChartArea == "Q" && f.Name == _qApproved);
                for (int i = 0; i < qSeries.Points.Count; i++)
                {
                    DataPoint qPoint = qSeries.Points[i];
                    DataPoint hPoint = hSeries.Points.FirstOrDefault(f => f.XValue == qPoint.XValue);
                    if (hPoint == null)
                    {
                        continue;
                    }
                    DateTime date = DateTime.FromOADate(qPoint.XValue);
                    double? result = _CalculateQ(date, hPoint.YValues[0]);
                    double? difference = Math.Abs(Convert.ToDouble(qPoint.YValues[0] - result));
                    series.Points.AddXY(qPoint.XValue, difference);
                }
                series.Sort(PointSortOrder.Ascending, "X");
            }
        }

        /// <summary>
        /// Show rating curve series in the colored scatter chart.
        /// </summary>
        private void _ShowRatingCurveSeries()
        {
            // The coloured area must exist before the lines that refer to it are added.
            _CheckColorScatterAdvanced(); 
            _SetRatingCurveData();
        }

        /// <summary>
        /// set legend visible or not in relative chart
        /// </summary>
        private void _HideLegendCheck()
        {
            // Applies the scatter legend item to both the plain and the coloured scatter charts.
            if (_itemHideScatterLegend.Checked)
            {
                _SetLegendVisible(_hqScatterAdvancedChart, false);
                _SetLegendVisible(_hqScatterChart, false);
            }
            else
            {
                _SetLegendVisible(_hqScatterAdvancedChart, true);
                _SetLegendVisible(_hqScatterChart, true);
            }
        }

        /// <summary>
        /// Show difference chart
        /// </summary>
        private void _ShowQDiffChart()
        {
            // The area is created first, then the series that refers to it is filled and added.
            _CheckDiffAdvanced();    
            _SetQDifferenceData(_qDifferenceSeries);
            _hqScatterAdvancedChart.Series.Add(_qDifferenceSeries);
        }

        /// <summary>
        /// hide difference chart
        /// </summary>
        private void _HideQDiffChart()
        {
            // Clears every area and legend of the advanced chart, then adds back a single default
            // area and legend, named after the coloured area when colour is on and after the plain
            // scatter otherwise.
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
            // The shell cannot close this view through CanClose. Close disposes the control
            // directly.
            get { return false; }
        }

        public void Close()
        {
            this.Dispose();
        }

        public DialogResult DataViewResult
        {
            get { return _dialogResult; }
        }

        public ToolStripContainer ToolStripContainer
        {
            // The view supplies no tool strip container.
            get { return null; }
        }

        #endregion

        #region IControl interface members

        /// <summary>
        /// These explicit interface members forward to the matching properties of the Control base
        /// class.
        /// </summary>
        bool IControl.Enabled
        {
            get { return this.Enabled; }
        }

        string IControl.Name
        {
            get { return this.Name; }
        }

        object IControl.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        public string Caption
        {
            // The caption comes from the Tools resources.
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

        /// <summary>
        /// Only stores the shell. The modules resolved in the constructor are not looked up again.
        /// </summary>
        public void Initialize(IShell shell)
        {
            _shell = shell;
            
        }

        #endregion
    }
}
