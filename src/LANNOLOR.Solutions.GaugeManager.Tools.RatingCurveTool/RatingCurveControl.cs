/*
 * Hosts the rating-curve editor for one stream gauge and attribute: users pick, add, edit or
 * delete a rating curve, define time periods over the raw stage/discharge data, fit segments per
 * period, and view the results on time-series and scatter charts. Picking a curve in the combo box
 * drives the main load path: segments are initialised, the series, table and charts are rebuilt,
 * periods are restored and the segment grid is rebound. The period editor and the calculate button
 * share state: _periods, _strPeriods, _rcDic, _segmentsCurrent and the _changed flag. Editing
 * periods sets _changed, and the next calculation then rebuilds the segments from those periods
 * before opening the segment editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.Generic;
using System.Drawing;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using System.Linq;
using DialogResult = System.Windows.Forms.DialogResult;
using Series = System.Windows.Forms.DataVisualization.Charting.Series;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class RatingCurveControl : UserControl, IDataViewControl
    {
        private System.ComponentModel.IContainer components = null;
        private LANNOLOR.Solutions.Generic.DialogResult _dialogResult = LANNOLOR.Solutions.Generic.DialogResult.Cancel;
        /// <summary>
        /// Whether periods come from a start time plus a fixed period length (true) or from an
        /// explicit list. It is handed to EditPeriodForm only when no period strings exist yet.
        /// </summary>
        private bool _isFixed =true;
        /// <summary>
        /// Rating series keyed by name; only its Count is read here, to pre-check the rating menu
        /// item when the coloured scatter view is switched on.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Series> _dicRatingTS = new System.Collections.Generic.Dictionary<string, Series>();
        /// <summary>
        /// Period boundaries used to colour scatter points; _strPeriods holds the matching display
        /// strings listed in _lstPeriods, and the two lists are replaced together when the period
        /// editor returns explicit periods.
        /// </summary>
        private List<DateTime> _periods = new List<DateTime>();
        private List<string> _strPeriods = new List<string>();
        /// <summary>
        /// Per-period raw and approved scatter series on the advanced (coloured) scatter chart;
        /// they are added and removed together with the plain raw/approved scatter series when
        /// those menu items are toggled.
        /// </summary>
        private List<System.Windows.Forms.DataVisualization.Charting.Series> _scatterAdvancedSeriesRaw = new List<System.Windows.Forms.DataVisualization.Charting.Series>();
        private List<System.Windows.Forms.DataVisualization.Charting.Series> _scatterAdvancedSeriesApp = new List<System.Windows.Forms.DataVisualization.Charting.Series>();
        /// <summary>
        /// Fitted segments grouped by a short-date string key. It is handed to EditRatingCurveForm
        /// and rebuilt from that form's RCParamDic, and keys whose lists are empty are dropped on
        /// that rebuild.
        /// </summary>
        private Dictionary<string, List<IRatingCurveSegment>> _rcDic = new Dictionary<string, List<IRatingCurveSegment>>();
        /// <summary>
        /// Rows shown in the segments grid through _bindingSourceSegments. The list is replaced by
        /// new instances later, so the binding source is reassigned each time.
        /// </summary>
        private List<RatingCurveSegmentFormat> _segmentsFormats = new List<RatingCurveSegmentFormat>();
        /// <summary>
        /// Set when the periods are edited. The next calculation then rebuilds the segments from
        /// the periods before the segment editor opens, and the flag is cleared after any
        /// calculation.
        /// </summary>
        private bool _changed = false;
        /// <summary>
        /// Becomes true when segment initialisation fails and the control removes itself from the
        /// shell's data views; it is read through IsTSDeleted.
        /// </summary>
        private bool _isTsDeleted = false;
        private string _oldtime = string.Empty;
        private RCDataTable _tcDT = null;

        /// <summary>
        /// InitializeComponent has to run first so the designer controls exist before the tool's
        /// gauge and attribute are stored and the modules and components are set up. The binding
        /// source is pointed at the initial segment list, so the grid starts out bound to an empty
        /// list.
        /// </summary>
        public RatingCurveControl(IShell shell, IRatingCurveTool tool)
        {
            InitializeComponent();
            _shell = shell;
            _tool = tool;
            _streamGauge = tool.StreamGauge;
            _attribute = tool.Attribute;
            _InitilizeModule();
            _InitializeComponet();
            this._bindingSourceSegments.DataSource = this._segmentsFormats;
            this.Load += new EventHandler(_RatingCurveControl_Load);
        }

        #region Public properties

        /// <summary>
        /// True only after a failed segment initialisation has made the control remove itself from
        /// the shell.
        /// </summary>
        public bool IsTSDeleted
        {
            get { return _isTsDeleted; }
        }
     
        #endregion

        #region Event methods

        /// <summary>
        /// Loads the selected rating curve and rebuilds the whole view. The curve is looked up by
        /// name among all rating curves. If its segments initialise, the menus are reset, the
        /// charts are rebuilt and the periods and segments are restored. If they don't, the
        /// segments are shown in an error form and the control removes itself. Any exception goes
        /// to DssEntlib.HandleUILayerException and is rethrown only when that call returns true.
        /// The wait cursor is reset in finally either way.
        /// </summary>
        private void _ToolStripComboBoxRC_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                if (_toolStripComboBoxRC.SelectedIndex > -1)
                {
                    // The placeholder entry "< empty >" stands for no curve; it only disables the
                    // data-table buttons.
                    if (!_toolStripComboBoxRC.SelectedText.Equals("< empty >"))
                    {
                        _ratingCurve = _gaugeModule.RatingCurveList.FetchAll().FirstOrDefault(f => f.Name == _toolStripComboBoxRC.SelectedItem.ToString());
                        // When segment initialisation succeeds, every scatter and value view is
                        // reset to visible and the coloured, rating and Q-difference options are
                        // reset to unchecked and disabled. They are re-enabled below only if
                        // periods or segments exist.
                        if (_InitializeRCSegement())
                        {
                            _toolStripButtonEditRC.Enabled = true;
                            _toolStripButtonDeleteRC.Enabled = true;
                            _itemColor.Checked = false;
                            _itemColor.Enabled = false;
                            _itemRating.Checked = false;
                            _itemRating.Enabled = false;
                            _itemQ.Checked = false;
                            _itemQ.Enabled = false;
                            _itemHideScatterLegend.Checked = false;
                            _itemApprovedSc.Checked = true;
                            _itemRawScatter.Checked = true;
                            _itemApprovedValue.Checked = true;
                            _itemRawValue.Checked = true;
                            _itemHideLegend.Checked = false;
                            _btnSave.Enabled = false;
                            // Series are initialised before the table and charts are created,
                            // because the charts are built from them. The panels then show the
                            // time-series chart and the plain scatter chart, which matches the
                            // coloured option being unchecked.
                            _InitializeTS();
                            _CreateTable();
                            _CreateQandHChart();
                            _CreateQHScatterChart();
                            _CreateHqScatterAdvancedChart();
                            _CreateQDChartArea();
                            _pnlTSChart.Controls.Clear();
                            _pnlTSChart.Controls.Add(_hqChart);
                            _pnlScatter.Controls.Clear();
                            _pnlScatter.Controls.Add(_hqScatterChart);
                            _strPeriods.Clear();
                            _lstPeriods.Items.Clear();
                            // Periods are restored first, and _FormatPeriods then turns them into
                            // display strings. The coloured view and the calculation are offered
                            // only when at least one formatted period exists.
                            _ResetPeriods();
                            if (_periods.Count > 0)
                            {
                                _FormatPeriods();
                                if (_strPeriods.Count > 0)
                                {
                                    _lstPeriods.Items.AddRange(_strPeriods.ToArray());
                                    _SetColorScatterPoint(_periods);
                                    _toolStripButtonCaculate.Enabled = true;
                                    _lblSecion2.Visible = false;
                                    _lstPeriods.Visible = true;
                                    _itemColor.Enabled = true;
                                }
                            }
                            else
                            {
                                _toolStripButtonCaculate.Enabled = false;
                                _lblSecion2.Visible = true;
                                _lstPeriods.Visible = false;
                                _itemColor.Enabled = false;
                            }

                            // Editing periods needs raw scatter points, the same precondition that
                            // the edit-period and calculate handlers check again before they act.
                            if (_rawScatterSeries.Points.Count > 0)
                            {
                                _toolStripButtonEditPeriod.Enabled = true;
                            }
                            else
                            {
                                _toolStripButtonEditPeriod.Enabled = false;

                            }
                            // Clearing empties the list the binding source still references.
                            // _FormatSegments then returns a new list, which is rebound only when
                            // it has rows; with no rows the grid is hidden and a calculate prompt
                            // is shown instead.
                            _segmentsFormats.Clear();
                            _segmentsFormats = _FormatSegments(_rcDic);
                            if (_segmentsFormats.Count > 0)
                            {
                                _lbCaculate.Visible = false;
                                _dGVSegments.Visible = true;
                                _SetTsMenu(true);
                                _bindingSourceSegments.DataSource = _segmentsFormats;
                                _bindingSourceSegments.ResetBindings(true);
                                _itemQ.Enabled = true;
                                _itemRating.Enabled = true;
                            }
                            else
                            {
                                _lbCaculate.Visible = true;
                                _dGVSegments.Visible = false;
                                _SetTsMenu(false);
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
                            // Failed initialisation: the segments found in _rcDic are listed in an
                            // error dialog, IsTSDeleted is set and the control takes itself out of
                            // the shell's data views.
                            List<RatingCurveSegmentFormat> errorSegments = this._FormatSegments(this._rcDic);
                            ESErrorForm esForm = new ESErrorForm(errorSegments);
                            esForm.ShowDialog();
                            _isTsDeleted = true;
                            _shell.DataViewControls.Remove(this);
                        }
                        // The text boxes show descriptors of the linked calculated-Q and
                        // observed-H time series. They stay empty when an id is null or the series
                        // can't be fetched.
                        _textBoxQcalc.Text = string.Empty;
                        _textBoxHob.Text = string.Empty;
                        if (_ratingCurve.QCalculatedTimeSeriesId != null)
                        {
                            IDataSeries ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
                            if (ds != null)
                            {
                                _textBoxQcalc.Text = _tsModule.TimeSeriesList.GetEntityDescriptor(ds);
                            }
                        }
                        if (_ratingCurve.HObservedTimeSeriesId != null)
                        {
                            IDataSeries ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HObservedTimeSeriesId);
                            if (ds != null)
                            {
                                _textBoxHob.Text = _tsModule.TimeSeriesList.GetEntityDescriptor(ds);
                            }
                        }
                        // Relations are rebuilt from the current segment dictionary after every
                        // load.
                        _dicRCRelations = _BuildRatingCurveDic(this._rcDic);
                        // When the tool was opened for one preselected curve, switching, adding,
                        // editing or deleting curves and the station settings are locked.
                        if(_tool.SelectedRatingCurve!=null)
                        {
                            this._toolStripComboBoxRC.Enabled = false;
                            this._toolStripButtonEditRC.Enabled = false;
                            this._toolStripButtonAddRC.Enabled = false;
                            this._toolStripButtonDeleteRC.Enabled = false;
                            this._menuSettings.Enabled = false;
                        }
                        this._tsbdDT.Enabled = true;
                        this.toolStripButton1.Enabled = true;
                    }
                    else
                    {
                        this._tsbdDT.Enabled = false;
                        this.toolStripButton1.Enabled = false;
                    }
                }
                else
                {
                    // With no selection, period editing, calculation and the data-table strip are
                    // turned off.
                    _toolStripButtonEditPeriod.Enabled = false;
                    _toolStripButtonCaculate.Enabled = false;
                    this._toolStripDT.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                if (DssEntlib.HandleUILayerException(ex))
                    throw;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        private void _RatingCurveControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A null curve argument makes the form create a new rating curve. Its name is added to the
        /// combo and selected, and changing the selected index is what
        /// _ToolStripComboBoxRC_SelectedIndexChanged reacts to.
        /// </summary>
        private void _ToolStripButtonAddRC_Click(object sender, EventArgs e)
        {
            NewRatingCurveForm form = new NewRatingCurveForm(_shell, _streamGauge, _attribute, _tool.TimeseriesRootPath, null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                
                _ratingCurve = form.RativeCurve;
                _InitializeTS();
                _toolStripComboBoxRC.Items.Add(_ratingCurve.Name);
                _toolStripComboBoxRC.SelectedItem = _ratingCurve.Name;
            }
        }

        private void _BtnMenu_Click(object sender, EventArgs e)
        {
            // Each menu button opens its context menu anchored at the button's bottom-right
            // corner; the main menu drops below-left and the chart and scatter menus open
            // above-right.
            _contextMenuMain.Show(_btnMenuMain, new Point(_btnMenuMain.Width, _btnMenuMain.Height), ToolStripDropDownDirection.BelowLeft);
        }

        private void _MenuSettings_Click(object sender, EventArgs e)
        {
            // When the station settings dialog is confirmed, the gauge and attribute it returns
            // replace the current ones and the components are initialised again with them.
            StationSettingFrom stationForm = new StationSettingFrom(_shell, _streamGauge, _attribute);
            if (stationForm.ShowDialog() == DialogResult.OK)
            {
                _streamGauge = stationForm.StreamGauge;
                _attribute = stationForm.Attribute;
                this._InitializeComponet();
            }
        }

        private void _BtnCharMenu_Click(object sender, EventArgs e)
        {
            _contestMenuChart.Show(_btnCharMenu, new Point(_btnCharMenu.Width, _btnCharMenu.Height), ToolStripDropDownDirection.AboveRight);
        }

        private void _BtnScatterMenu_Click(object sender, EventArgs e)
        {
            _contextMenuScatter.Show(_btnScatterMenu, new Point(_btnScatterMenu.Width, _btnScatterMenu.Height), ToolStripDropDownDirection.AboveRight);
        }

        /// <summary>
        /// The menu item's check is flipped by hand, and the raw H and Q series are removed or
        /// added as a pair on the time-series chart.
        /// </summary>
        private void _ItemRawValue_Click(object sender, EventArgs e)
        {
            if (this._itemRawValue.Checked)
            {
                this._itemRawValue.Checked = false;
                this._hqChart.Series.Remove(_hrawSeries);
                this._hqChart.Series.Remove(_qrawSeries);
            }
            else
            {
                this._itemRawValue.Checked = true;
                this._hqChart.Series.Add(_hrawSeries);
                this._hqChart.Series.Add(_qrawSeries);
            }

        }

        /// <summary>
        /// Same toggle as for raw values, applied to the approved H and Q series.
        /// </summary>
        private void _ItemApprovedValue_Click(object sender, EventArgs e)
        {
            if (this._itemApprovedValue.Checked)
            {
                this._itemApprovedValue.Checked = false;
                this._hqChart.Series.Remove(_happSeries);
                this._hqChart.Series.Remove(_qappSeries);
            }
            else
            {
                this._itemApprovedValue.Checked = true;
                this._hqChart.Series.Add(_happSeries);
                this._hqChart.Series.Add(_qappSeries);
            }
        }

        /// <summary>
        /// Toggles raw points on both scatter charts. On re-adding, the Contains check keeps a
        /// per-period series from being added twice, and the legend visibility is reapplied to
        /// match the hide-legend item.
        /// </summary>
        private void _ItemRaw_Click(object sender, EventArgs e)
        {
            if (this._itemRawScatter.Checked)
            {
                this._itemRawScatter.Checked = false;
                this._hqScatterChart.Series.Remove(_rawScatterSeries);
                foreach (Series series in this._scatterAdvancedSeriesRaw)
                {
                    this._hqScatterAdvancedChart.Series.Remove(series);
                }
            }
            else
            {
                this._itemRawScatter.Checked = true;
                this._hqScatterChart.Series.Add(_rawScatterSeries);
                foreach (Series series in this._scatterAdvancedSeriesRaw)
                {
                    if (!this._hqScatterAdvancedChart.Series.Contains(series))
                    {
                        this._hqScatterAdvancedChart.Series.Add(series);
                    }
                }
                if (this._itemHideLegend.Checked)
                {
                    this._SetLegendVisible(this._hqChart, false);
               }
                else
                {
                    this._SetLegendVisible(this._hqChart, true);
                   
                }
            }
        }

        /// <summary>
        /// Flips the hide-legend item and shows or hides the legend of the time-series chart to
        /// match.
        /// </summary>
        private void _ItemHideLegend_Click(object sender, EventArgs e)
        {
            if (this._itemHideLegend.Checked)
            {
                this._itemHideLegend.Checked = false;
                this._SetLegendVisible(this._hqChart, true);
            }
            else
            {
                this._itemHideLegend.Checked = true;

                this._SetLegendVisible(this._hqChart, false);
            }
        }

        /// <summary>
        /// Same toggle as for raw scatter, applied to the approved scatter series; unlike the raw
        /// toggle, it doesn't reapply the legend.
        /// </summary>
        private void _ItemApprovedSc_Click(object sender, EventArgs e)
        {
            if (this._itemApprovedSc.Checked)
            {
                this._itemApprovedSc.Checked = false;
                this._hqScatterChart.Series.Remove(_approvedScatterSeries);
                foreach (Series series in this._scatterAdvancedSeriesApp)
                {
                    this._hqScatterAdvancedChart.Series.Remove(series);
                }
            }
            else
            {
                this._itemApprovedSc.Checked = true;
                this._hqScatterChart.Series.Add(_approvedScatterSeries);
                foreach (Series series in this._scatterAdvancedSeriesApp)
                {
                    if (!this._hqScatterAdvancedChart.Series.Contains(series))
                    {
                        this._hqScatterAdvancedChart.Series.Add(series);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the scatter panel between the plain chart and the period-coloured advanced
        /// chart. Turning colour off also unchecks and disables the rating and Q-difference items.
        /// Turning it on enables them only when current segments exist, checks rating when any
        /// rating series is stored, and checks Q when the Q-difference series is already on the
        /// advanced chart. The legend state is reapplied afterwards.
        /// </summary>
        private void _ItemColor_Click(object sender, EventArgs e)
        {
            if (this._itemColor.Checked)
            {
                this._itemColor.Checked = false;
                this._itemRating.Checked = false;
                this._itemRating.Enabled = false;
                this._itemQ.Checked = false;
                this._itemQ.Enabled = false;
                this._pnlScatter.Controls.Clear();
                this._pnlScatter.Controls.Remove(this._hqScatterAdvancedChart);
                this._pnlScatter.Controls.Add(this._hqScatterChart);
            }
            else
            {
                this._itemColor.Checked = true;
                if (!(this._segmentsCurrent.Count == 0))
                {
                    this._itemRating.Enabled = true;
                    this._itemQ.Enabled = true;
                }
                this._pnlScatter.Controls.Remove(this._hqScatterChart);
                this._pnlScatter.Controls.Add(this._hqScatterAdvancedChart);
                if (this._dicRatingTS.Count > 0)
                {
                    this._itemRating.Checked = true;
                }
                else
                {
                    this._itemRating.Checked = false;
                }
                if (this._hqScatterAdvancedChart.Series.Contains(this._qDifferenceSeries))
                {
                    this._itemQ.Checked = true;
                }
                else
                {
                    this._itemQ.Checked = false;
                }
            }
            _HideLegendCheck();
        }

        private void _ToolStripButtonEditPeriod_Click(object sender, EventArgs e)
        {
            // The raw scatter series is refilled from the raw H and Q data before its point count
            // is tested.
            this._SetScatterSeriesData(_rawScatterSeries, _hRawDS, _qRawDS);
            if (this._rawScatterSeries.Points!=null&&this._rawScatterSeries.Points.Count > 0)
            {
                // The dialog's allowed range spans the earliest to the latest x value of the raw H
                // data. Its start time defaults to the first current segment's date, or to that
                // earliest value when there are no segments.
                var start = this._hRawDS.GetAll().Min(f => f.XValue);
                var end = this._hRawDS.GetAll().Max(f => f.XValue);
                if (this._segmentsCurrent.Count > 0)
                {
                    this._startTime = this._segmentsCurrent[0].DateTime;
                }
                else
                {
                    this._startTime = start;
                }
                EditPeriodForm epf = new EditPeriodForm(start,end);
                epf.StartTime = this._startTime;
                // Existing period strings mean explicit periods, so they are passed in with
                // IsFixed false; otherwise the remembered fixed/explicit choice is used.
                if (this._strPeriods.Count > 0)
                {
                    epf.StrPeriods = this._strPeriods;
                    epf.IsFixed = false;
                    epf.Periods = this._periods;
                }
                else
                {
                    epf.IsFixed = _isFixed;
                }
                epf.Period = this._period;
                if (epf.ShowDialog() == DialogResult.OK)
                {
                    this._isFixed = epf.IsFixed;
                    // A fixed choice rebuilds the periods from the start time and period length
                    // through _CaculatePeriods. An explicit choice takes the dialog's lists as
                    // they are.
                    if (epf.IsFixed)
                    {
                        this._startTime = epf.StartTime;
                        this._period = epf.Period;
                        this._CaculatePeriods(this._startTime, this._period);
                    }
                    else
                    {
                        this._periods = epf.Periods;
                        this._strPeriods = epf.StrPeriods;
                    }
                    if (this._strPeriods.Count > 0)
                    {
                        this._lstPeriods.Visible = true;
                        this._lblSecion2.Visible = false;
                        this._itemColor.Checked = false;
                        this._itemColor.Enabled = true;
                    }
                    else
                    {
                        this._itemColor.Checked = false;
                        this._itemColor.Enabled = false;
                    }
                    this._lstPeriods.Items.Clear();
                    this._lstPeriods.Items.AddRange(this._strPeriods.ToArray());
                    this._SetColorScatterPoint(this._periods);
                    if (this._periods.Count > 0)
                    {
                        _toolStripButtonCaculate.Enabled = true;
                    }
                    // Marks the periods as changed so the next calculation rebuilds the segments
                    // from them.
                    this._changed = true;
                }
                // Save is enabled whenever raw points exist, whether or not the dialog was
                // confirmed.
                if (!this._btnSave.Enabled)
                {
                    this._btnSave.Enabled = true;
                
                }

            }
            else
            {
                 // No raw points: a warning is shown, formatted with the gauge and attribute.
                 LANNOLOR.Solutions.Generic.Message.ShowWarningDialog(String.Format(Tools.Warning_NoAnyValue, _streamGauge, _attribute), Tools.Warning_Caption);
            }
        }

        private void _ToolStripButtonEditRC_Click(object sender, EventArgs e)
        {
            // The form is opened with the current curve to edit it. Afterwards the curve list is
            // reloaded and the edited curve is reselected by name, which can pick up a renamed
            // curve.
            NewRatingCurveForm form = new NewRatingCurveForm(_shell, _streamGauge, _attribute, _tool.TimeseriesRootPath, _ratingCurve);
            if (form.ShowDialog() == DialogResult.OK)
            {
                _ratingCurve = form.RativeCurve;
                _InitializeTS();
                _GetAllRatingCurves();
                _toolStripComboBoxRC.SelectedItem = _ratingCurve.Name;
            }
        }

        /// <summary>
        /// groupBox2 follows the flag. Apply needs the flag and both the calculated-Q and
        /// observed-H ids; short-circuiting means _ratingCurve is only read when enable is true.
        /// </summary>
        private void _SetTsMenu(bool enable)
        {
            this.groupBox2.Enabled = enable;
            if (enable&&_ratingCurve.QCalculatedTimeSeriesId != null && this._ratingCurve.HObservedTimeSeriesId != null)
            {
                this._tsMenuApply.Enabled = true;
            }
            else
            {
                this._tsMenuApply.Enabled = false;
            }
        }

        private void _ToolStripButtonDeleteRC_Click(object sender, EventArgs e)
        {
            if (_toolStripComboBoxRC.SelectedItem != null)
            {
                // The link between the curve and the gauge's feature class, matched on curve id
                // and feature class name, is deleted before the curve itself.
                var fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
                var association = _gaugeModule.RatingCurveFeatureAssociationList.GetAll().FirstOrDefault(f => f.RatingCurveId == this._ratingCurve.Id && f.FeatureClassName == fc.Name);
                if (association != null)
                {
                    _gaugeModule.RatingCurveFeatureAssociationList.Delete(association.Id);
                }
                _gaugeModule.RatingCurveList.Delete(_ratingCurve.Id);
                _toolStripComboBoxRC.Items.Remove(_toolStripComboBoxRC.SelectedItem);
                // After removal the first remaining curve is selected, or nothing (-1) when the
                // list is empty.
                _toolStripComboBoxRC.SelectedIndex = _toolStripComboBoxRC.Items.Count > 0 ? 0 : -1;
                _ClearComRating();
                if (_toolStripComboBoxRC.Items.Count == 0)
                {
                    this._tsMenuApply.Enabled = false;
                }
            }

        }

        /// <summary>
        /// Fits rating segments for the current periods. It requires raw scatter points and
        /// otherwise shows the same warning as period editing.
        /// </summary>
        private void _ToolStripButtonCaculate_Click(object sender, EventArgs e)
        {
            if (this._rawScatterSeries.Points != null&&this._rawScatterSeries.Points.Count > 0)
            {
                // Segments are rebuilt from the periods when none exist yet or the periods
                // changed, and the dictionary is reset only when that produced segments.
                if (this._rcDic.Count == 0 || this._changed)
                {
                     _ResetSegmentsByPeriods();
                     if (this._segmentsCurrent.Count > 0)
                     {
                         _ResetDic();
                     }
                }
                // Each raw point's Tag holds its DateTime, and the largest one is taken. The
                // dictionary then gets an entry, possibly empty, keyed by that latest date's
                // short-date string; the string depends on the current culture.
                DateTime time = (DateTime)this._rawScatterSeries.Points.Max(f => f.Tag);
                if (!this._rcDic.Keys.Contains(time.ToShortDateString()))
                {
                    this._rcDic.Add(time.ToShortDateString(), new List<IRatingCurveSegment>());
                }
                EditRatingCurveForm form = new EditRatingCurveForm(_tsModule, _rcDic, _gaugeModule, _ratingCurve.Id);
                // When the periods changed and the dictionary is not empty, the segments are
                // rebuilt again, the latest-date key is re-added and the form is recreated from
                // the dictionary in that state.
                if (this._rcDic.Count != 0&&this._changed)
                {
                    _ResetSegmentsByPeriods();
                    if (!this._rcDic.Keys.Contains(time.ToShortDateString()))
                    {
                        this._rcDic.Add(time.ToShortDateString(), new List<IRatingCurveSegment>());
                    }
                     form = new EditRatingCurveForm(_tsModule, _rcDic, _gaugeModule, _ratingCurve.Id);
                }
               
                form.HApprovedDS = _hApprovedDS;
                form.QApprovedDS = _qApprovedDS;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // On OK, _rcDic is rebuilt from the form's result and keys with no segments
                    // are skipped.
                    this._rcDic.Clear();
                    foreach (var key in form.RCParamDic.Keys)
                    {
                        if (form.RCParamDic[key].Count > 0)
                            this._rcDic.Add(key, form.RCParamDic[key]);
                    }
                    // _segmentsCurrent is refilled with new segment entities from the segment
                    // list, each copying every fitted value of a segment the form returned.
                    this._segmentsCurrent.Clear();
                    foreach (var key in form.RCParamDic.Keys)
                    {
                        foreach (IRatingCurveSegment segment in form.RCParamDic[key])
                        {
                            IRatingCurveSegment newOne = _gaugeModule.RatingCurveSegmentList.CreateNew();
                            newOne.CValue = segment.CValue;
                            newOne.DateTime = segment.DateTime;
                            newOne.H0Value = segment.H0Value;
                            newOne.Level = segment.Level;
                            newOne.nValue = segment.nValue;
                            newOne.R2Value = segment.R2Value;
                            newOne.RatingCurveId = segment.RatingCurveId;
                            newOne.ImageInfo = segment.ImageInfo;
                            this._segmentsCurrent.Add(newOne);

                        }
                    }
                    // The grid is rebound to the newly formatted rows. Apply is enabled only when
                    // both the observed-H and calculated-Q ids are set; with no rows the binding
                    // source is cleared instead.
                    this._segmentsFormats = this._FormatSegments(this._rcDic);
                    if (this._segmentsFormats.Count > 0)
                    {
                        this._lbCaculate.Visible = false;
                        this._dGVSegments.Visible = true;
                        this._bindingSourceSegments.DataSource = this._segmentsFormats;
                        this._bindingSourceSegments.ResetBindings(true);
                        this._btnSave.Enabled = true;
                        this._SetTsMenu(true);
                        if (this._ratingCurve.HObservedTimeSeriesId != null && this._ratingCurve.QCalculatedTimeSeriesId != null)
                        {
                            this._tsMenuApply.Enabled = true;
                        }
                        else
                        {
                           this._tsMenuApply.Enabled = false;
                        }
                        this._itemRating.Enabled = true;
                        this._itemQ.Enabled = true;
                        
                    }
                    else
                    {
                        this._bindingSourceSegments.DataSource = null;
                        this._bindingSourceSegments.ResetBindings(true);
                    }
                    this._dicRCRelations = this._BuildRatingCurveDic(this._rcDic);
                
                }
                // _changed is cleared and Save enabled whether the segment editor was confirmed or
                // cancelled.
                this._changed = false;
                if (!this._btnSave.Enabled)
                {
                    this._btnSave.Enabled = true;

                }
            }
            else
            {
                LANNOLOR.Solutions.Generic.Message.ShowWarningDialog(String.Format(Tools.Warning_NoAnyValue, _streamGauge, _attribute), Tools.Warning_Caption);
            }
        }

        private void _TsMenuAddTs_Click(object sender, EventArgs e)
        {
            // After the time-series dialog is confirmed, Apply is enabled only when both linked
            // ids are set and both series can actually be fetched.
            ActiveTSForm form = new ActiveTSForm(_shell, _ratingCurve, _tool);
            if (form.ShowDialog() == DialogResult.OK)
            {
                IDataSeries h =null;
                IDataSeries q =null;
                if (_ratingCurve.HObservedTimeSeriesId != null)
                {
                    h = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HObservedTimeSeriesId);
                }
                if (_ratingCurve.QCalculatedTimeSeriesId != null)
                {
                    q = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
                }
                if (h != null && q != null)
                {
                    this._tsMenuApply.Enabled = true;
                }
                else
                {
                    this._tsMenuApply.Enabled = false;  
                }    
            }
        }

        #endregion

    }
}
