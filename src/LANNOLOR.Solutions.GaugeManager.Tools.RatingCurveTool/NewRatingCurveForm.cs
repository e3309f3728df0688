/*
 * Shows a dialog where the user picks a stream gauge, either from a drop-down or by clicking it on
 * an embedded map, and names a rating curve. On confirm, the form creates a new rating curve or
 * updates the one passed in. The constructor resolves the GIS, time series and gauge modules from
 * the shell and loads the gauge feature class. Load then embeds the map, draws the gauge layer and
 * fills the drop-down with the distinct values of the chosen attribute. The drop-down and the map
 * selection follow each other through event handlers. The _resetSG flag and temporary handler
 * detaching keep one change from bouncing back into the other. Saving first runs _Validate, then
 * either CreateRatingCurve, which builds four time series, the curve and its feature association,
 * or _UpdateRatingCurve, which renames them and rebinds the feature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Tools;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.GISManager.Interfaces.Enumerations;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using DialogResult = System.Windows.Forms.DialogResult;
using Message = LANNOLOR.Solutions.Generic.Message;


namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public class NewRatingCurveForm : Form
    {
        private IShell _shell;
        private IGISModule _gisModule;
        private ITimeSeriesModule _tsModule;
        private IGaugeModule _gaugesModule;
        private IMap _map;
        /// <summary>
        /// Name of the feature attribute whose string value identifies a gauge, both in the
        /// drop-down and when matching map features.
        /// </summary>
        private string _attribute;
        /// <summary>
        /// Gauge feature class; it is only fetched when the constructor gets a non-empty
        /// streamGauge name, and the map layer, drop-down and saving all read it.
        /// </summary>
        private IFeatureClass _streamGaugeFC;
        /// <summary>
        /// Currently chosen gauge feature, set from a map click, a drop-down choice or an existing
        /// curve's association; its Id is what gets saved.
        /// </summary>
        private IFeature _streamGaugeFT;
        /// <summary>
        /// Null means create mode; non-null means edit mode, which changes the caption, the button
        /// text, how the group is used and which save path runs.
        /// </summary>
        private IRatingCurve _ratingCurve;
        private string _ratingCurveGroup = "/RatingCurve"; //Root by default
        /// <summary>
        /// While false, the map-selection handlers ignore events, so the selection changes made by
        /// the drop-down handler are not written back to the drop-down.
        /// </summary>
        private bool _resetSG = true;
        /// <summary>
        /// Series keyed by name; a repeated name replaces the older entry, and entries from
        /// previously selected gauges are never removed.
        /// </summary>
        private Dictionary<string, IDataSeries> _dsDic;
        /// <summary>
        /// Raised when a clicked feature has no usable attribute value; the next MouseUp shows the
        /// warning and clears it.
        /// </summary>
        private bool _showStationWarning = false;

        private System.Windows.Forms.Label label1;
        private ComboBox _comStreamGauge;
        private Label label2;
        private System.Windows.Forms.TextBox _txtRatingName;
        private System.Windows.Forms.Panel _mapPanel;
        private IContainer components = null;
        private Button _btnCreate;
        private Button _btnCancel;

        /// <summary>
        /// InitializeComponent must run first so the controls exist, and the modules must be
        /// resolved before _gisModule is used to fetch the feature class.
        /// </summary>
        public NewRatingCurveForm(IShell shell, string streamGauge, string attribute, string path, IRatingCurve ratingCurve)
        {
            InitializeComponent();
            _shell = shell;
            _ratingCurve = ratingCurve;
            _ratingCurveGroup = path;
            _InitializeModules();

            if (!string.IsNullOrEmpty(streamGauge))
            {
                _streamGaugeFC = _gisModule.FeatureClassList.Fetch(streamGauge);
                _streamGaugeFC.Query(new Query());
            }

            _attribute = attribute;
            _dsDic = new Dictionary<string, IDataSeries>();
        }

        /// <summary>
        /// Gets the get rating curve.
        /// </summary>
        /// <value>The get rating curve.</value>
        public IRatingCurve RativeCurve
        {
            get { return _ratingCurve; }
            // Assigning a curve before the form loads switches it to edit mode; after OK the
            // getter returns the created or edited curve.
            set { _ratingCurve = value; }
        }

        

        /// <summary>
        /// The map must be built before _InitializeStreamGauges, because selecting a drop-down item
        /// raises SelectedIndexChanged, whose handler uses _map. Any exception is shown in a
        /// message box and the form stays open.
        /// </summary>
        private void _NewRatingCurveForm_Load(object sender, EventArgs e)
        {
            try
			{
                _InitializeMapControl();
                if (_ratingCurve != null)
                {
                    Text = Tools.EditRatingCurve_Caption;
                    _btnCreate.Text = Tools.UpdateRatingCurve_Text;
                }
                _InitializeStreamGauges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Tools.Error, MessageBoxButtons.OK);
            }            
        }

        #region Internal

        /// <summary>
        /// Takes the map out of a newly created map data view: it finds the ToolStripContainer,
        /// takes its first content control, strips the nested legendControl and moves the map into
        /// _mapPanel. It returns that control, or null when no ToolStripContainer is found; Load
        /// ignores the return value.
        /// </summary>
        private Control _InitializeMapControl()
        {
            Control mapControl = null;

            // The visualizer is looked up by its type name; if none matches, the method throws,
            // and Load reports it.
            Type mapDataViewType = _shell.Visualizers.FirstOrDefault(f => f.Name == "MapDataView");

            if (mapDataViewType != null)
            {
                IMapDataView mapDataView = _shell.Visualizers.CreateNew(mapDataViewType) as IMapDataView;
                _map = mapDataView.MapControl;
                foreach (object c in mapDataView.Control.Controls)
                {
                    if (c as ToolStripContainer != null)
                    {
                        // Find searches all nested children; indexing [0] throws if no control
                        // named legendControl exists.
                        Control legendControl = ((c as ToolStripContainer).ContentPanel.Controls[0]).Controls.Find("legendControl", true)[0];
                        mapControl = (c as ToolStripContainer).ContentPanel.Controls[0];
                        mapControl.Controls.Remove(legendControl);
                    }
                }
                // Adding the control to _mapPanel moves it out of the data view's container, since
                // a WinForms control has only one parent.
                _mapPanel.Controls.Add(mapControl);
                _SetMapControlProperties();
            }
            else
            {
                throw new Exception("GIS manager has not been loaded.");
            }
            _SetStreamGaugeLayer();
            // The OpenStreet background is only set when the map reports it can use one.
            if(_map.CanUseBackgroundMap)
            {
                _map.BackgroundMapType = BackgroundMapType.OpenStreet;                
            }
            return mapControl;
        }

        /// <summary>
        /// The as-casts give null for a module that is not registered, and the first later call on
        /// that module would then throw.
        /// </summary>
        private void _InitializeModules()
        {
            _gisModule = _shell.Application.Modules.Get(typeof(IGISModule)) as IGISModule;
            _tsModule = _shell.Application.Modules.Get(typeof(ITimeSeriesModule)) as ITimeSeriesModule;
            _gaugesModule = _shell.Application.Modules.Get(typeof(IGaugeModule)) as IGaugeModule;
        }

        /// <summary>
        /// Wires the three map events: StopAdding makes the drop-down follow the map, StopRemoving
        /// clears the drop-down, and MouseUp shows the deferred warning.
        /// </summary>
        private void _SetMapControlProperties()
        {
            _map.Dock = DockStyle.Fill;
            _map.BackColor = Color.White;
            _map.Shell = _shell;
            _map.MapMode = MapMode.Zoom;            
            _map.SelectedFeatures.StopRemoving += _SelectedFeature_StopRemoving;
            _map.SelectedFeatures.StopAdding += _MapControl_StopAdding;
            _map.MouseUp += _MapControl_MouseUp;
        }

        /// <summary>
        /// Builds a bitmap-symbol point layer for the gauges and clears every other layer first, so
        /// the gauge layer is the only one on the map.
        /// </summary>
        private void _SetStreamGaugeLayer()
        {
            IFeatureLayer sgLayer = _map.CreateNewLayer<IFeatureLayer>(_streamGaugeFC);
            sgLayer.StyleType = StyleType.Simple;
            IPointLayerStyle pts = (IPointLayerStyle)sgLayer.LayerStyle;
            pts.SymbolType = PointType.Bitmap;
            pts.SymbolBitmap = Tools.StationType;
            _map.Layers.Clear();
            _map.Layers.Add(sgLayer);
            sgLayer.IsVisible = true;
            _map.ZoomToLayer(sgLayer);            
        }

        /// <summary>
        /// Makes sure the rating curve group exists so later calls can read its Id, then lists each
        /// distinct non-empty attribute value. Two features sharing a value appear once. Any
        /// exception, including a curve with no feature association, is shown as a warning.
        /// </summary>
        private void _InitializeStreamGauges()
        {
            try
            {
                ITimeSeriesGroup group = _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup);
                if (group == null)
                {
                    group = _tsModule.TimeSeriesGroupList.CreateNew(_ratingCurveGroup);
                    _tsModule.TimeSeriesGroupList.Add(group);
                }

               
                IList<IFeature> featureItems = _streamGaugeFC.FetchAll();
                foreach (IFeature f in featureItems)
                {
                    if (f[_attribute] != null && !string.IsNullOrEmpty(f[_attribute].ToString()))
                    {
                        if (!_comStreamGauge.Items.Contains(f[_attribute].ToString()))
                        {
                            _comStreamGauge.Items.Add(f[_attribute].ToString());
                        }
                    }
                }
                // In create mode, selecting index 0 raises SelectedIndexChanged, which selects
                // that gauge on the map and loads its series.
                if(_ratingCurve == null)
                {
                    if (_comStreamGauge.Items.Count > 0)
                    {
                        _comStreamGauge.SelectedIndex = 0;
                    }
                }
                else
                {
                    _txtRatingName.Text = _ratingCurve.Name;
                    Query query = new Query();
                    query.Add(new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.Equal));
                    // Indexing [0] assumes the edited curve has at least one association; an empty
                    // result throws and lands in the catch below.
                    IRatingCurveFeatureAssociation rcfa = _gaugesModule.RatingCurveFeatureAssociationList.Fetch(query)[0];
                    _streamGaugeFT = _streamGaugeFC.Get(rcfa.FeatureId);
                    if(_streamGaugeFT != null)
                    {
                        // Setting SelectedItem raises the same drop-down handler as a user choice,
                        // so the map selection follows the edited curve's gauge.
                        _comStreamGauge.SelectedItem = _streamGaugeFT[_attribute].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message,"Rating curve error");
            }
        }

        /// <summary>
        /// When the map selection grows, the first selected feature is used. The drop-down handler
        /// is detached while SelectedItem is set, so neither the map selection is redone nor _dsDic
        /// reloaded for this change.
        /// </summary>
        private void _MapControl_StopAdding(object sender, EventArgs e)
        {
            if (_map.SelectedFeatures.Count > 0 && _resetSG)
            {
                if (_map.SelectedFeatures[0][_attribute] != null && !string.IsNullOrEmpty(_map.SelectedFeatures[0][_attribute].ToString()))
                {
                    _comStreamGauge.SelectedIndexChanged -= _ComStreamGauge_SelectedIndexChanged;
                    _streamGaugeFT = _map.SelectedFeatures[0];
                    _comStreamGauge.SelectedItem = _map.SelectedFeatures[0][_attribute].ToString();
                    _comStreamGauge.SelectedIndexChanged += _ComStreamGauge_SelectedIndexChanged;
                }
                else
                {
                    // A feature without a usable attribute value cannot be listed, so the
                    // selection is dropped and the warning waits for MouseUp.
                    _map.SelectedFeatures.Clear();
                    _showStationWarning = true;
                }
            }
        }

        private void _MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Worked around:
            // When the StopAdding event is raised the SelectedFeatures collection is NOT updated with the feature
            // which is the cause of this issue.
            // Consequently the MessageBox will show only after the next click (MouseUp) on the map.
            if (_showStationWarning)
            {
                // The attribute name fills the message placeholder; clearing the flag afterwards
                // shows the warning once per rejected click.
                MessageBox.Show(string.Format(Tools.InvalidStationAttribute_Waring, _attribute), Tools.Warning_Caption,
                        MessageBoxButtons.OK); 
                _showStationWarning = false;
            }
        }

        /// <summary>
        /// Resets the drop-down only when the user empties the selection. _streamGaugeFT keeps its
        /// old value, but index -1 makes _Validate refuse to save.
        /// </summary>
        private void _SelectedFeature_StopRemoving(object sender, EventArgs e)
        {
            if (_map.SelectedFeatures.Count == 0 && _resetSG)
            {
                _comStreamGauge.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Finds the feature whose attribute string equals the chosen item. With duplicates, the
        /// last match wins, and with no match _streamGaugeFT keeps its earlier value. It then
        /// selects that feature on the map and loads its associated series into _dsDic. A -1 index,
        /// raised when the drop-down is cleared, does nothing.
        /// </summary>
        private void _ComStreamGauge_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_comStreamGauge.SelectedIndex != -1)
                {
                    IList<IFeature> featureItems = _streamGaugeFC.GetAll();
                    foreach (IFeature f in featureItems)
                    {
                        if (f[_attribute] != null)
                        {
                            if (f[_attribute].ToString() == _comStreamGauge.SelectedItem.ToString())
                            {
                                _streamGaugeFT = f;
                            }
                        }
                    }

                    if (!_map.SelectedFeatures.Contains(_streamGaugeFT))
                    {
                        // StopRemoving is detached and _resetSG is false during Clear, so clearing
                        // the map does not reset the drop-down to -1 and undo this choice.
                        _map.SelectedFeatures.StopRemoving -= _SelectedFeature_StopRemoving;
                        _resetSG = false;
                        _map.SelectedFeatures.Clear();
                        _map.SelectedFeatures.StopRemoving += _SelectedFeature_StopRemoving;
                        // Add raises StopAdding, which does nothing while _resetSG is still false,
                        // so the drop-down is not set again.
                        _map.SelectedFeatures.Add(_streamGaugeFT);
                        _resetSG = true;
                    }

                    Query q = new Query();
                    // Associations are matched on both feature Id and feature class Id, so a
                    // feature with the same Id in another class is not picked up.
                    q.Add(new QueryElement("FeatureId", _streamGaugeFT.Id, QueryOperator.Equal));
                    q.Add(new QueryElement("FeatureClassId", _streamGaugeFC.Id, QueryOperator.Equal));

                    IList<ITimeSeriesFeatureAssociation> tsfa = _tsModule.TimeSeriesFeatureAssociationList.Fetch(q);
                    foreach (ITimeSeriesFeatureAssociation tf in tsfa)
                    {
                        IDataSeries ds = _tsModule.TimeSeriesList.Fetch(tf.TimeSeriesId);
                        if (_dsDic.ContainsKey(ds.Name))
                        {
                            _dsDic[ds.Name] = ds;
                        }
                        else
                        {
                            _dsDic.Add(ds.Name, ds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Rating curve error");
            }
    }

    /// <summary>
    /// Looks for a series named "&lt;name&gt; - Hobs" inside the rating curve group. Only in create
    /// mode, and only when none is found, it makes a series object and puts it in _dsDic. It is not
    /// added to TimeSeriesList here.
    /// </summary>
    private void _CreateHobs()
        {
            Query q = new Query();
            q.Add(new QueryElement("groupid", _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup).Id, QueryOperator.Equal));
            q.Add(new QueryElement("Name", _txtRatingName.Text + " - Hobs", QueryOperator.Equal));
            IList<IDataSeries> ds = _tsModule.TimeSeriesList.Fetch(q);
            if (ds == null || ds.Count == 0)
            {
                if (_ratingCurve == null)
                {
                    IDataSeries hobs = _tsModule.TimeSeriesList.CreateNew();
                    hobs.Name = _txtRatingName.Text + " - Hobs";
                    hobs.GroupId = _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup).Id;
                    if (_dsDic.ContainsKey(hobs.Name))
                    {
                        _dsDic[hobs.Name] = hobs;
                    }
                    else
                    {
                        _dsDic.Add(hobs.Name, hobs);
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup for "&lt;name&gt; - Qrc". In edit mode the series referenced by
        /// QCalculatedTimeSeriesId is fetched and its Name set on the returned object; no Update
        /// call is made here.
        /// </summary>
        private void _CreateQrc()
        {
            Query q = new Query();
            q.Add(new QueryElement("groupid", _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup).Id, QueryOperator.Equal));
            q.Add(new QueryElement("Name", _txtRatingName.Text + " - Qrc", QueryOperator.Equal));
            IList<IDataSeries> ds = _tsModule.TimeSeriesList.Fetch(q);
            if (ds == null || ds.Count == 0)
            {
                if (_ratingCurve == null)
                {
                    IDataSeries qrc = _tsModule.TimeSeriesList.CreateNew();
                    qrc.Name = _txtRatingName.Text + " - Qrc";
                    qrc.GroupId = _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup).Id;
                    if (_dsDic.ContainsKey(qrc.Name))
                    {
                        _dsDic[qrc.Name] = qrc;
                    }
                    else
                    {
                        _dsDic.Add(qrc.Name, qrc);
                    }
                }
                else
                {
                    IDataSeries qrc = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QCalculatedTimeSeriesId);
                    qrc.Name = _txtRatingName.Text + " - Qrc";
                }
            }
        }

        /// <summary>
        /// CreateRatingCurve sets _ratingCurve back to null when it fails, which keeps the dialog
        /// open so the user can retry. Otherwise the form closes with OK.
        /// </summary>
        private void _BtnCreate_Click(object sender, EventArgs e)
        {
            if (_Validate())
            {
                if (_ratingCurve == null)
                {
                    CreateRatingCurve(_txtRatingName.Text, _streamGaugeFC.Id, _streamGaugeFT.Id);
                    if (_ratingCurve == null)
                    {
                        return;
                    }
                }
                else
                {
                    _UpdateRatingCurve(_ratingCurve);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void _BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The checks run in order: a gauge is selected, the name is non-empty and does not start
        /// with a space, the name is not taken by another curve, and none of its derived series
        /// names exist. For example, "River A" is accepted in create mode only if there is no curve
        /// named "River A" and no series named "River A - Hraw", "River A - Happr", "River A -
        /// Qraw" or "River A - Qappr". Trailing spaces pass.
        /// </summary>
        private bool _Validate()
        {
            if (_comStreamGauge.SelectedIndex == -1)
            {
                Message.ShowWarningDialog(Tools.StreamGauge_Selection_Error, Tools.Input_Error);
                return false;
            }
            else if (string.IsNullOrEmpty(_txtRatingName.Text) || _txtRatingName.Text.StartsWith(" "))
            {
                Message.ShowWarningDialog(string.Format(Tools.RatingCurveName_Null_Error, _txtRatingName.Text), Tools.Input_Error);
                return false;
            }
            else
            {
                Query q = new Query();
                q.Add(new QueryElement("Name", _txtRatingName.Text, QueryOperator.Equal));
                IList<IRatingCurve> rc = _gaugesModule.RatingCurveList.Fetch(q);

                if (rc != null && rc.Count > 0)
                {
                    IRatingCurve existRC = rc[0];
                    // In edit mode a name match is allowed only when the match is the curve being
                    // edited, that is, when the name is kept unchanged.
                    if (_ratingCurve != null)
                    {
                        if (existRC.Name != _ratingCurve.Name)
                        {
                            Message.ShowWarningDialog(string.Format(Tools.RatingCurveNameExist_Error, _txtRatingName.Text), Tools.Input_Error);
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        Message.ShowWarningDialog(string.Format(Tools.RatingCurveNameExist_Error, _txtRatingName.Text), Tools.Input_Error);
                        return false;
                    }
                }
                else
                {
                    //Check if any of the used troughput exists. If so, stop the process
                    if (_TimeSeriesExists(_txtRatingName.Text + " - Hraw") || _TimeSeriesExists(_txtRatingName.Text + " - Happr") || _TimeSeriesExists(_txtRatingName.Text + " - Qraw") || _TimeSeriesExists(_txtRatingName.Text + " - Qappr"))
                    {
                        Message.ShowWarningDialog(Tools.RatingCurveNameTSExist_Error, Tools.Input_Error);
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true when at least one series in any group has exactly this name; a null or
        /// empty result counts as not found.
        /// </summary>
        private bool _TimeSeriesExists(string name)
        {
            bool result = false;

            Query q = new Query();
            q.Add(new QueryElement("Name", name, QueryOperator.Equal));
            IList<IDataSeries> ds = _tsModule.TimeSeriesList.Fetch(q);
            if (ds != null && ds.Count > 0)
            {
                result = true;
            }

            return result;
        }


        /// <summary>
        /// Creates the new rating curve.
        /// </summary>
        /// <param name="rcName">Name of the rc.</param>
        /// <param name="fcId">The fc id.</param>
        /// <param name="ftId">The ft id.</param>
        public void CreateRatingCurve(string rcName, object fcId, object ftId)
        {
            try
            {
                IDataSeries hraw = _CreateRCDs(rcName + " - Hraw");
                IDataSeries happr = _CreateRCDs(rcName + " - Happr");
                IDataSeries qraw = _CreateRCDs(rcName + " - Qraw");
                IDataSeries qappr = _CreateRCDs(rcName + " - Qappr");

                _ratingCurve = _gaugesModule.RatingCurveList.CreateNew();
                _ratingCurve.Name = rcName;
                _ratingCurve.HRawTimeSeriesId = hraw.Id;
                _ratingCurve.HApprovedTimeSeriesId = happr.Id;
                _ratingCurve.QRawTimeSeriesId = qraw.Id;
                _ratingCurve.QApprovedTimeSeriesId = qappr.Id;
                _gaugesModule.RatingCurveList.Add(_ratingCurve);

                IRatingCurveFeatureAssociation rcf = _gaugesModule.RatingCurveFeatureAssociationList.CreateNew();
                rcf.FeatureClassId = fcId;
                rcf.FeatureId = ftId;
                rcf.RatingCurveId = _ratingCurve.Id;
                _gaugesModule.RatingCurveFeatureAssociationList.Add(rcf);
            }
             catch (Exception ex)
             {
                 _ratingCurve = null;
                 Message.ShowWarningDialog(ex.Message,"Error");
             }            
        }

        /// <summary>
        /// Works on _ratingCurve. Only when the name changed are the curve and its four series
        /// renamed and updated; for example, "Old" becomes "New" and "Old - Qraw" becomes "New -
        /// Qraw". The curve is always updated, and its first association is rewritten with the
        /// current class and feature, so choosing another gauge in edit mode is saved.
        /// </summary>
        private void _UpdateRatingCurve(IRatingCurve rc)
        {
            IDataSeries ds;

            if (_ratingCurve.Name != _txtRatingName.Text)
            {
                _ratingCurve.Name = _txtRatingName.Text;

                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HRawTimeSeriesId);
                ds.Name = _txtRatingName.Text + " - Hraw";
                _tsModule.TimeSeriesList.Update(ds);

                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.HApprovedTimeSeriesId);
                ds.Name = _txtRatingName.Text + " - Happr";
                _tsModule.TimeSeriesList.Update(ds);

                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QRawTimeSeriesId);
                ds.Name = _txtRatingName.Text + " - Qraw";
                _tsModule.TimeSeriesList.Update(ds);

                ds = _tsModule.TimeSeriesList.Fetch(_ratingCurve.QApprovedTimeSeriesId);
                ds.Name = _txtRatingName.Text + " - Qappr";
                _tsModule.TimeSeriesList.Update(ds);
            }

            _gaugesModule.RatingCurveList.Update(_ratingCurve);

            Query q = new Query();
            q.Add(new QueryElement("RatingCurve.Id", _ratingCurve.Id, QueryOperator.Equal));

            IRatingCurveFeatureAssociation rcf = _gaugesModule.RatingCurveFeatureAssociationList.Fetch(q)[0];
            rcf.FeatureClassId = _streamGaugeFC.Id;
            rcf.FeatureId = _streamGaugeFT.Id;
            _gaugesModule.RatingCurveFeatureAssociationList.Update(rcf);
        }

        /// <summary>
        /// The name suffix decides the Y-axis variable: Hraw and Happr get "Water Level", Qraw and
        /// Qappr get "Discharge", and any other name gets none. The group is the one
        /// _InitializeStreamGauges made sure exists.
        /// </summary>
        private IDataSeries _CreateRCDs(string name)
        {
            IDataSeries ds = _tsModule.TimeSeriesList.CreateNew();
            ds.Name = name;
            if (name.Contains("- Hraw") || name.Contains("- Happr"))
            {
                ds.YAxisVariable = "Water Level";
            }
            if (name.Contains("- Qraw") || name.Contains("- Qappr"))
            {
                ds.YAxisVariable = "Discharge";
            }
            
            ds.GroupId = _tsModule.TimeSeriesGroupList.Fetch(_ratingCurveGroup).Id;
            _tsModule.TimeSeriesList.Add(ds);
            return ds;
        }

        /// <summary>
        /// Adds the series and then links it to the currently chosen gauge feature and its class,
        /// so _streamGaugeFT must be set beforehand.
        /// </summary>
        private void _AddActiveTS(IDataSeries ds)
        {
            _tsModule.TimeSeriesList.Add(ds);
            ITimeSeriesFeatureAssociation asso = _tsModule.TimeSeriesFeatureAssociationList.CreateNew();
            asso.TimeSeriesId = ds.Id;
            asso.FeatureClassId = _streamGaugeFC.Id;
            asso.FeatureId = _streamGaugeFT.Id;
            _tsModule.TimeSeriesFeatureAssociationList.Add(asso);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the embedded map control, now a child
            // of _mapPanel, is disposed with the form's controls by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code        

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._comStreamGauge = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._txtRatingName = new System.Windows.Forms.TextBox();
            this._mapPanel = new System.Windows.Forms.Panel();
            this._btnCreate = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Stream gauge";
            // 
            // _comStreamGauge
            // 
            this._comStreamGauge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comStreamGauge.FormattingEnabled = true;
            this._comStreamGauge.Location = new System.Drawing.Point(16, 31);
            this._comStreamGauge.Margin = new System.Windows.Forms.Padding(4);
            this._comStreamGauge.Name = "_comStreamGauge";
            this._comStreamGauge.Size = new System.Drawing.Size(287, 24);
            this._comStreamGauge.TabIndex = 1;
            this._comStreamGauge.SelectedIndexChanged += new System.EventHandler(this._ComStreamGauge_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 65);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(127, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Rating curve name";
            // 
            // _txtRatingName
            // 
            this._txtRatingName.Location = new System.Drawing.Point(16, 85);
            this._txtRatingName.Margin = new System.Windows.Forms.Padding(4);
            this._txtRatingName.Name = "_txtRatingName";
            this._txtRatingName.Size = new System.Drawing.Size(285, 22);
            this._txtRatingName.TabIndex = 3;
            // 
            // _mapPanel
            // 
            this._mapPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._mapPanel.Location = new System.Drawing.Point(333, 32);
            this._mapPanel.Margin = new System.Windows.Forms.Padding(4);
            this._mapPanel.Name = "_mapPanel";
            this._mapPanel.Size = new System.Drawing.Size(444, 386);
            this._mapPanel.TabIndex = 5;
            // 
            // _btnCreate
            // 
            this._btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCreate.Location = new System.Drawing.Point(529, 426);
            this._btnCreate.Margin = new System.Windows.Forms.Padding(4);
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.Size = new System.Drawing.Size(163, 36);
            this._btnCreate.TabIndex = 6;
            this._btnCreate.Text = "Create rating curve";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Click += new System.EventHandler(this._BtnCreate_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCancel.Location = new System.Drawing.Point(700, 426);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(81, 36);
            this._btnCancel.TabIndex = 7;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._BtnCancel_Click);
            // 
            // NewRatingCurveForm
            // 
            this.AcceptButton = this._btnCreate;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 474);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnCreate);
            this.Controls.Add(this._mapPanel);
            this.Controls.Add(this._txtRatingName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._comStreamGauge);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRatingCurveForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New rating curve...";
            this.Load += new System.EventHandler(this._NewRatingCurveForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    #endregion
    }
}
