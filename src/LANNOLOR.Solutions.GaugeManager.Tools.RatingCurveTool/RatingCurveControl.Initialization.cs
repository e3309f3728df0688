/*
 * Partial WinForms control logic for a rating-curve tool. It computes a Q series from the observed
 * H series, toggles chart layers and legends, and loads module references, local copies of the H/Q
 * raw and approved series, the rating-curve combo box, segments grouped by date, period boundaries
 * and the editable table. These methods share a set of fields: _ratingCurve, _segmentsCurrent,
 * _rcDic, _periods and _strPeriods. _InitilizeModule has to run first, because the other methods
 * dereference the module fields without checking them. _InitializeRCSegement fills
 * _segmentsCurrent, and _ResetDic, _ResetPeriods and the period formatting then build on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.SpreadsheetManager.Interfaces;
using Message = LANNOLOR.Solutions.Generic.Message;
using DialogResult = System.Windows.Forms.DialogResult;


namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class RatingCurveControl : UserControl, IDataViewControl
    {
        #region Event Handler
        /// <summary>
        /// Builds the Q series from the H series using _CalculateQ. It first confirms that each
        /// configured id still resolves. If either id is unset, nothing is computed and no warning
        /// is shown.
        /// </summary>
        private void _TsMenuApply_Click(object sender, EventArgs e)
        {
            try
            {
                // Both stay null when the rating curve has no id set, and that alone skips the
                // calculation block below.
                IDataSeries tsH = null, tsQ = null;
                if (_ratingCurve.HObservedTimeSeriesId != null)
                    tsH = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HObservedTimeSeriesId);
                if (_ratingCurve.QCalculatedTimeSeriesId != null)
                    tsQ = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
                // An id that is set but fetches null means the series is gone. The matching text
                // box is cleared and the method returns before anything is written, while finally
                // still restores the cursor.
                if (_ratingCurve.HObservedTimeSeriesId != null &&tsH == null)
                {
                    MessageBox.Show(Tools.Warning_HActiveDeleted, Tools.Warning_Caption, MessageBoxButtons.OK);
                    _textBoxHob.Text = string.Empty;
                    return;
                }
                if (_ratingCurve.QCalculatedTimeSeriesId != null &&tsQ == null)
                {
                    _textBoxQcalc.Text = string.Empty;
                    MessageBox.Show(Tools.Warning_QActiveDeleted, Tools.Warning_Caption, MessageBoxButtons.OK);
                    return;
                }
                // Whatever path the method takes, including the early returns and exceptions, the
                // finally block resets the cursor to Default.
                Cursor = Cursors.WaitCursor;
                if (tsH != null && tsQ != null)
                {
                    Cursor = Cursors.WaitCursor;
                    IList<IDataSeriesValuePair> tsHList = tsH.GetAll();
                    IList<IDataSeriesValuePair> tsQList = new List<IDataSeriesValuePair>();
                    IDataSeriesValuePair qPair;
                    double? q;
                    // Every H pair yields exactly one Q pair with the same X value, so gaps are
                    // kept rather than dropped. For example, H values [1.2, NaN, null] give three
                    // Q pairs, and the last two have a null Y.
                    foreach (IDataSeriesValuePair p in tsHList)
                    {
                        qPair = tsQ.CreateNew();
                        qPair.XValue = p.XValue;
                        if (p.YValue!=null && !double.IsNaN(p.YValue.Value))
                        {
                            // A result that is null or NaN is also stored as a null Y, so tsQ
                            // never holds NaN values produced here.
                            q = _CalculateQ(qPair.XValue, p.YValue.Value);
                            if (q.HasValue && !double.IsNaN(q.Value))
                                qPair.YValue = q;
                            else
                            {
                                qPair.YValue = null;
                            }
                        }
                        else 
                            qPair.YValue = null;
                        
                        tsQList.Add(qPair);
                    }
                    // SetData replaces tsQ's contents with the full computed list before the
                    // series is handed to the time series list's Update, and only then is the
                    // confirmation shown.
                    tsQ.SetData(tsQList);
                    _tsModule.TimeSeriesList.Update(tsQ,true);
                    Message.ShowInformationDialog(string.Format(Tools.Message_Apply, tsQ.Name), "Information");
                }

            }
            catch (Exception ex)
            {
                // HandleUILayerException decides whether the exception is rethrown. When it
                // returns false, the error ends here and the method simply returns.
                if (DssEntlib.HandleUILayerException(ex))
                    throw;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Toggles the rating-curve series. Switching it on also checks _itemColor. Both branches
        /// finish with _HideLegendCheck so the legend follows the new state.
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
        /// Unchecking hides the difference chart and also removes _qDifferenceSeries from the
        /// advanced chart's series. Showing it again therefore depends on _ShowQDiffChart putting
        /// it back.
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
        /// Only flips the check mark; _HideLegendCheck then applies the new setting to the chart
        /// legend.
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
        /// <summary>
        /// Shows the hovered text box's full text as its tooltip. Senders that are not TextBoxes
        /// are ignored.
        /// </summary>
        private void _TextBoxActiveTS_MouseHover(object sender, System.EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                _toolTip.SetToolTip(tb, tb.Text);
            }
        }
        #endregion
        #region Methods


        /// <summary>
        /// Looks up each module by interface type. Because of the as cast, a field is left null if
        /// the registered object does not implement that interface.
        /// </summary>
        private void _InitilizeModule()
        {
            _gisModule = _shell.Application.Modules.Get(typeof(IGISModule)) as IGISModule;
            _tsModule = _shell.Application.Modules.Get(typeof(ITimeSeriesModule)) as ITimeSeriesModule;
            _gaugeModule = _shell.Application.Modules.Get(typeof(IGaugeModule)) as IGaugeModule;
        }

        /// <summary>
        /// Initialize local copies of the raw and approved time series of the current rating curve.
        /// </summary>
        private void _InitializeTS()
        {
            // The raw and approved H series are fetched without a null check, so their ids must
            // resolve. The two Q copies are built only when their ids are set.
            _hRawDS = _tsModule.TimeSeriesList.CreateNew();
            _hRawDS.Name = _hRaw;
            IDataSeries ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HRawTimeSeriesId);
            _hRawDS.SetData(ds.GetAll());
            // Enables the edit-period button only when raw H has points. Nothing here disables it
            // otherwise.
            if (ds.Count > 0)
                _toolStripButtonEditPeriod.Enabled = true;
            _hApprovedDS = _tsModule.TimeSeriesList.CreateNew();
            _hApprovedDS.Name = _hApproved;
            ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HApprovedTimeSeriesId);
            _hApprovedDS.SetData(ds.GetAll());
            if (_ratingCurve.QRawTimeSeriesId != null)
            {
                _qRawDS = _tsModule.TimeSeriesList.CreateNew();
                _qRawDS.Name = _qRaw;
                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QRawTimeSeriesId);
                // When a set Q id no longer resolves, the newly created copy simply stays empty
                // instead of failing.
                if (ds != null)
                {
                    _qRawDS.SetData(ds.GetAll());
                }
            }
            if (_ratingCurve.QApprovedTimeSeriesId != null)
            {
                _qApprovedDS = _tsModule.TimeSeriesList.CreateNew();
                _qApprovedDS.Name = _qApproved;
                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QApprovedTimeSeriesId);
                if (ds != null)
                {
                    _qApprovedDS.SetData(ds.GetAll());
                }
            }
        }

        private void _InitializeComponet()
        {
            // With no preselected curve, the combo box is filled from the stream gauge layer. This
            // happens only when both names are set and at least one feature has a non-null value
            // for the attribute. With a preselected curve, the combo holds just that curve's name.
            if (_tool.SelectedRatingCurve == null)
            {
                if (!string.IsNullOrEmpty(_streamGauge) && !string.IsNullOrEmpty(_attribute))
                {
                    IFeatureClass fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
                    IList<IFeature> sgFeatures = fc.FetchAll();
                    // A layer with no features falls through silently: no warning is shown and the
                    // toolbar is left as it was.
                    if (sgFeatures.Count > 0)
                    {
                        Boolean fFind = false;
                        foreach (IFeature sgFeature in sgFeatures)
                        {
                            if (sgFeature[_attribute] != null)
                            {
                                fFind = true;
                                break;
                            }
                        }
                        if (fFind)
                        {
                            _GetAllRatingCurves();
                            _toolStripComboBoxRC.Enabled = true;
                            _toolStripButtonAddRC.Enabled = true;
                            // Selects the first entry, or -1 when no curve was found.
                            _toolStripComboBoxRC.SelectedIndex = _toolStripComboBoxRC.Items.Count > 0 ? 0 : -1;
                        }
                        else
                        {
                            Message.ShowWarningDialog(
                                string.Format(Tools.NoFeature_Warning, _streamGauge, _attribute), Tools.Warning_Caption);
                        }
                    }
                }
                else
                {
                    // Without a layer or attribute name, every rating-curve control is disabled
                    // and the combo emptied, so _ClearComRating below always performs its reset.
                    _toolStripComboBoxRC.Enabled = false;
                    _toolStripButtonEditRC.Enabled = false;
                    _toolStripButtonAddRC.Enabled = false;
                    _toolStripButtonDeleteRC.Enabled = false;
                    _toolStripComboBoxRC.Items.Clear();

                    _ClearComRating();
                }
            }
            else
            {
                _toolStripComboBoxRC.Items.Clear();
                _ratingCurve = _tool.SelectedRatingCurve;
                _toolStripComboBoxRC.Items.Add(_ratingCurve.Name);
                _toolStripComboBoxRC.SelectedIndex = 0;

            }
        }

        /// <summary>
        /// Acts only when the combo box is empty. It then drops the current curve, periods,
        /// segments and chart panels and disables the dependent controls. The table is cleared only
        /// if _tcDT has already been created.
        /// </summary>
        private void _ClearComRating()
        {
            if (_toolStripComboBoxRC.Items.Count == 0)
            {
                _toolStripComboBoxRC.Text = "< empty >";
                _toolStripButtonEditRC.Enabled = false;
                _toolStripButtonDeleteRC.Enabled = false;

                _pnlTSChart.Controls.Clear();
                _pnlScatter.Controls.Clear();
                _ratingCurve = null;
                _periods.Clear();
                _strPeriods.Clear();
                _segmentsFormats.Clear();
                _lstPeriods.Items.Clear();
                // Rebinding to the emptied _segmentsFormats with ResetBindings(true) makes the
                // segment grid show no rows before it is hidden.
                _bindingSourceSegments.DataSource = _segmentsFormats;
                _bindingSourceSegments.ResetBindings(true);
                _dGVSegments.Visible = false;
                _lbCaculate.Visible = true;
                _lstPeriods.Visible = false;
                _lblSecion2.Visible = true;
                _tsbdDT.Enabled = false;
                toolStripButton1.Enabled = false;
                _btnSave.Enabled = false;
                if (_tcDT!=null )
                {
                    _tcDT.ClearData();
                }

            }
        }
        /// <summary>
        /// Get all rating curves which are located on the specific stream gauge layer.
        /// </summary>
        private void _GetAllRatingCurves()
        {
            IList<IRatingCurveFeatureAssociation> associationList;

            IRatingCurve ratingCurve;
            IFeatureClass fc = _gisModule.FeatureClassList.Fetch(_streamGauge);
            if (fc != null)
            {
                _toolStripComboBoxRC.Items.Clear();
                // Associations are queried from the store only while the cached list is empty;
                // otherwise the existing contents are reused.
                if (_gaugeModule.RatingCurveFeatureAssociationList.Count == 0)
                {
                    _gaugeModule.RatingCurveFeatureAssociationList.Query(new Query());
                }
                // Keeps only associations whose FeatureClassName exactly equals the layer name,
                // using ordinal, case-sensitive string Equals.
                associationList= _gaugeModule.RatingCurveFeatureAssociationList.FetchAll().ToList().FindAll(x => x.FeatureClassName.Equals(_streamGauge));
                foreach (IRatingCurveFeatureAssociation association in associationList)
                {
                    // The fetched curve is dereferenced directly, so every matching association
                    // must point to an existing rating curve.
                    ratingCurve = _gaugeModule.RatingCurveList.Fetch(association.RatingCurveId);
                    _toolStripComboBoxRC.Items.Add(ratingCurve.Name);
                }

            }

            // This also runs when the layer is not found. In that case the combo was never
            // cleared, so the reset happens only if it was already empty.
            if (_toolStripComboBoxRC.Items.Count == 0)
            {
                _ClearComRating();
            }
        }

        /// <summary>
        /// Returns false when any of the four raw/approved H and Q ids does not resolve, or when a
        /// set observed H or calculated Q id is missing. Unset observed or calculated ids are
        /// accepted. Every check runs even after one has failed.
        /// </summary>
        private bool _CheckRCTS(IRatingCurve rc)
        {
            bool retValue = true;
            IDataSeries hRawDS = _tsModule.TimeSeriesList.Fetch(rc.HRawTimeSeriesId);
            IDataSeries hApprovedDS = _tsModule.TimeSeriesList.Fetch(rc.HApprovedTimeSeriesId);
            IDataSeries qRawDS = _tsModule.TimeSeriesList.Fetch(rc.QRawTimeSeriesId);
            IDataSeries qApprovedDS = _tsModule.TimeSeriesList.Fetch(rc.QApprovedTimeSeriesId);
            IDataSeries activeDS;
            if (rc.HObservedTimeSeriesId!=null)
            {
                activeDS=_tsModule.TimeSeriesList.Fetch(rc.HObservedTimeSeriesId);
                if (activeDS == null)
                {
                    retValue = false;
                }
            }
            if (rc.QCalculatedTimeSeriesId != null)
            {
                activeDS = _tsModule.TimeSeriesList.Fetch(rc.QCalculatedTimeSeriesId);
                if (activeDS == null)
                {
                    retValue = false;
                }
            }
            if (hRawDS == null || hApprovedDS == null || qRawDS == null || qApprovedDS == null)
            {
                retValue = false;
            }
            return retValue;

        }

        /// <summary>
        /// Initialize rating curve segment which belong to the current rating curve.
        /// </summary>
        private bool _InitializeRCSegement()
        {
            // Loads the segments whose RatingCurve.Id equals the current curve and regroups them.
            // This happens even when the series check then fails, so the caller still has segments
            // to show.
            bool retValue = true;
            _periods.Clear();
            Query query = new Query();
            IQueryElement queryElement = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.EqualTo);
            query.Add(queryElement);
            _segmentsCurrent = _gaugeModule.RatingCurveSegmentList.Fetch(query);

            _ResetDic();
            if (!_CheckRCTS(_ratingCurve))
            {
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Groups segments by short date string, so segments on the same calendar day share one
        /// list whatever their time of day. The key format follows the current culture.
        /// </summary>
        private void _ResetDic()
        {
            _rcDic.Clear();
            foreach (IRatingCurveSegment rs in _segmentsCurrent)
            {
                if (_rcDic.ContainsKey(rs.DateTime.ToShortDateString()))
                {
                    _rcDic[rs.DateTime.ToShortDateString()].Add(rs);
                }
                else
                {
                    _rcDic.Add(rs.DateTime.ToShortDateString(), new List<IRatingCurveSegment>() { rs });
                }
            }
        }

        /// <summary>
        /// Reset periods from the segment dates and the latest scatter point.
        /// </summary>
        private void _ResetPeriods()
        {
            // Rebuilds the boundary dates, one per distinct segment day, keeping the first
            // segment's full DateTime. The latest scatter tag is then appended as the closing
            // boundary. For example, segments on two days plus a later latest point give three
            // boundaries. _strPeriods is left empty here for _FormatPeriods to fill.
            _periods.Clear();
            _strPeriods.Clear();
            _isFixed = true;
            _period = 0;
            foreach (IRatingCurveSegment rs in _segmentsCurrent)
            {
                bool fFind = false;
                foreach (DateTime p in _periods)
                {
                    if (p.ToShortDateString().Equals(rs.DateTime.ToShortDateString()))
                    {
                        fFind = true;
                        break;
                    }
                }
                if (!fFind)
                {
                    _periods.Add(rs.DateTime);
                }
            }
            if (_rawScatterSeries != null && _rawScatterSeries.Points.Count > 0)
            {
                // Each point's Tag must hold a DateTime, both for the comparison in Max and for
                // the cast.
                DateTime latestDate = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
                _periods.Add(latestDate);
            }
        }

        /// <summary>
        /// Only ever widens the axis upward. When yValue exceeds the current maximum, _NiceAxis
        /// recomputes minimum, maximum and interval from the old minimum up to yValue; otherwise
        /// the axis is untouched.
        /// </summary>
        private void _ResetChartAreaMaximum(ChartArea chartArea, double yValue)
        {
            if (chartArea.AxisY.Maximum < yValue)
            {
                float min = (float)chartArea.AxisY.Minimum;
                float max = (float)yValue;
                float interval = (float)chartArea.AxisY.Interval;
                _NiceAxis(ref min, ref max, ref interval);
                // Going through Convert.ToDecimal rounds each float to at most 7 significant
                // digits. For example, 0.1f becomes exactly 0.1 rather than 0.100000001490116,
                // which keeps axis labels tidy.
                chartArea.AxisY.Minimum = (double)Convert.ToDecimal(min);
                chartArea.AxisY.Maximum = (double)Convert.ToDecimal(max);
                chartArea.AxisY.Interval = (double)Convert.ToDecimal(interval);
                chartArea.AxisY.MajorGrid.Interval = (double)Convert.ToDecimal(interval);
                chartArea.AxisY.MajorTickMark.Interval = (double)Convert.ToDecimal(interval);
            }
        }

        private void _SetLegendVisible(Chart chart, bool visible)
        {
            for (int i = 0; i < chart.Series.Count; i++)
            {
                chart.Series[i].IsVisibleInLegend = visible;
            }
        }


        /// <summary>
        /// Splits the span from start to the latest scatter tag into steps of period years,
        /// comparing only the Year parts. For example, start 2010-01-01, end 2016-06-30 and period
        /// 3 give boundaries 2010-01-01, 2013-01-01 and 2016-06-30, with two labels.
        /// </summary>
        private void _CaculatePeriods(DateTime start, int period)
        {
            _periods.Clear();
            _strPeriods.Clear();
            DateTime begin = start;
            DateTime end = (DateTime)_rawScatterSeries.Points.Max(f => f.Tag);
            _periods.Add(begin);
            Boolean jump = false;
            while (begin.Year < end.Year)
            {
                DateTime periodEnd = begin.AddYears(period);
                // The step that reaches or passes the end year is cut back to the exact end date
                // and marks jump, so the last interval never runs past the data.
                if (periodEnd.Year >= end.Year)
                {
                    periodEnd = end;
                    jump = true;
                }
                _strPeriods.Add(string.Format("{0} - {1}", begin.ToShortDateString(), periodEnd.ToShortDateString()));
                _periods.Add(periodEnd);
                begin = begin.AddYears(period);
            }
            // jump is false only when the loop never ran, meaning start already lies in the end
            // year. A single start-to-end interval is then added.
            if (!jump)
            {
                _strPeriods.Add(string.Format("{0} - {1}", begin.ToShortDateString(), end.ToShortDateString()));
                _periods.Add(end);
            }
        }


        /// <summary>
        /// Replaces every grouped segment with one empty list per distinct boundary day, so the
        /// table starts blank for the new periods. Duplicate days collapse into one key.
        /// </summary>
        private void _ResetSegmentsByPeriods()
        {
            _rcDic.Clear();
            foreach (DateTime date in _periods)
            {
                if (!_rcDic.Keys.Contains(date.ToShortDateString()))
                {
                    _rcDic.Add(date.ToShortDateString(), new List<IRatingCurveSegment>());
                }
            }
        }
        /// <summary>
        /// Format rating cuve segment dictionary for bingding to data grid view
        /// </summary>
        /// <param name="dic">rating cuve segment dictionary</param>
        /// <returns>a list of formatted rating cuves segment</returns>
        private List<RatingCurveSegmentFormat> _FormatSegments(Dictionary<string, List<IRatingCurveSegment>> dic)
        {
            // Produces one row per segment. The row's Period is the dictionary key, and its
            // Collection shows C, n, H0 and R2 rounded to two decimals, with blanks for missing
            // values. For example, C=12.3456 and n=null give "(12.35, , ...)".
            List<RatingCurveSegmentFormat> segments = new List<RatingCurveSegmentFormat>();
            List<IRatingCurveSegment> list;
            RatingCurveSegmentFormat seg;
            foreach (string key in dic.Keys)
            {
                list = dic[key];
                foreach (IRatingCurveSegment r in list)
                {
                    seg = new RatingCurveSegmentFormat();
                    seg.Period = key;
                    seg.Level = r.Level.ToString();
                    seg.Collection = string.Format("({0}, {1}, {2}, {3})",
                        r.CValue.HasValue ? Math.Round(r.CValue.Value, 2).ToString() : string.Empty,
                        r.nValue.HasValue ? Math.Round(r.nValue.Value, 2).ToString() : string.Empty,
                        r.H0Value.HasValue ? Math.Round(r.H0Value.Value, 2).ToString() : string.Empty,
                        r.R2Value.HasValue ? Math.Round(r.R2Value.Value, 2).ToString() : string.Empty
                        );
                    segments.Add(seg);
                }
            }
            return segments;
        }
        /// <summary>
        /// Format periods for the list box control
        /// </summary>
        private void _FormatPeriods()
        {
            // Appends one label per consecutive pair of boundaries without clearing _strPeriods
            // first. Three boundaries give two labels; fewer than two give none.
            if (_periods.Count > 1)
            {

                for (int i = 0; i < _periods.Count - 1; i++)
                {
                    _strPeriods.Add(string.Format("{0}  -  {1}", _periods[i].ToShortDateString(), _periods[i + 1].ToShortDateString()));
                }
            }
        }
        /// <param name="isTable">if the call is from table,isTable is true;else false</param>
        private bool _CheckClearSegments(bool isTable)
        {
            // Returns true when there is nothing to clear or the user confirms, and false when the
            // user declines. The warning text depends on whether the table or the periods
            // triggered the call.
            if (_segmentsCurrent != null && _segmentsCurrent.Count > 0)
            {
                string strMsg = Tools.ModifyTable_Warning;
                if (!isTable)
                {
                    strMsg = Tools.ModifyPeriods_Warning;
                }
                if (MessageBox.Show(this, strMsg, Tools.Warning_Caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Query query = new Query();
                    QueryElement queryElement = new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.EqualTo);
                    query.Add(queryElement);
                    var list = _gaugeModule.RatingCurveSegmentList.Fetch(query);
                    if (list != null && list.Count > 0)
                    {
                        // Stored segments for this curve are deleted before local state is
                        // rebuilt. _ResetDic over the now empty list leaves _rcDic empty, and
                        // _ResetPeriods keeps at most the latest scatter date.
                        _gaugeModule.RatingCurveSegmentList.Delete(list);
                        _segmentsCurrent.Clear();
                        _ResetDic();
                        _ResetPeriods();
                        _rcDic.Clear();
                        _lstPeriods.Items.Clear();
                        _hqScatterAdvancedChart.Series.Clear();
                        // If the advanced chart is showing, it is swapped back for the plain
                        // scatter chart, and the rating and Q menu items are disabled because they
                        // apply only to the advanced chart.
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
                    // This reset also runs when no stored segments were found, so the local grid
                    // and menus are cleared on every confirmed call.
                    if (_segmentsCurrent != null)
                    {
                        _segmentsFormats.Clear();
                        _segmentsCurrent.Clear();
                        _bindingSourceSegments.DataSource = _segmentsFormats;
                        _bindingSourceSegments.ResetBindings(true);
                        _btnSave.Enabled = false;
                        _SetTsMenu(false);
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
            return true;
        }

        private void _CreateTable()
        {
            RCDataTable tcDT = new RCDataTable();

            // Columns are bound in the order date, raw H, approved H, raw Q, approved Q, which
            // matches the order of the series passed to BindTSData below.
            tcDT.BindColumnNames<DateTime>("Date");
            tcDT.BindColumnNames<double>(_hRaw);
            tcDT.BindColumnNames<double>(_hApproved);
            tcDT.BindColumnNames<double>(_qRaw);
            tcDT.BindColumnNames<double>(_qApproved);

            tcDT.Initialize(_shell);
            _tablePanel.Visible = true;

            // The previous view is disposed and the panel emptied first, so only one table view is
            // ever hosted. Event handlers are attached to each new view.
            _hqRADataView?.Dispose();
            _panelDT.Controls.Clear();
            
            tcDT.Dock = DockStyle.Fill;
            _panelDT.Controls.Add(tcDT.CustomView);
            _hqRADataView = tcDT.CustomView;
            _tcDT = tcDT;

            tcDT.BindTSData(new List<IDataSeries>() { _hRawDS, _hApprovedDS, _qRawDS, _qApprovedDS });
            // An empty table gets one blank row so the user has a place to start entering values.
            if(_hqRADataView.Rows.Count==0)
            {
                tcDT.AddRow();
            }
            _hqRADataView.CellBeginEdit += new DataGridViewCellCancelEventHandler(_CustomView_CellBeginEdit);
            _hqRADataView.CellValueChanged += new DataGridViewCellEventHandler(_CustomView_CellValueChaged);
            tcDT.RowRemoved += new Action<DataGridViewRow>(_DataTableView_RowRemoved);
            tcDT.DataCleared += new Action(_Table_DataCleared);
        }
        #endregion
    }
}
