using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.Generic;
using System.Collections;
using Message = LANNOLOR.Solutions.Generic.Message;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Lets the user choose which time series hold the observed water levels (Hobs) and the
    /// calculated discharges (Qrc) of a rating curve. Both lists keep the none item at index 0. One
    /// series may not fill both roles.
    /// </summary>
    public class ActiveTSForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the ActiveTSForm class
        /// </summary>
        /// <param name="shell">Application Shell</param>
        /// <param name="ratingCurve">The rating curve to be updated</param>
        /// <param name="tool">The rating curve tool that called the form</param>
        public ActiveTSForm(IShell shell, IRatingCurve ratingCurve, IRatingCurveTool tool )
        {
            InitializeComponent();

            _shell = shell;
            // Modules are looked up before anything reads _gaugesModule or _tsModule.
            _InitializeModules();
            _currentRC = ratingCurve;
            if( _gaugesModule != null )
            {
                IList<IRatingCurveFeatureAssociation> asso = _gaugesModule.RatingCurveFeatureAssociationList.FetchRatingCurveFeatureAssociationsForRatingCurve( ratingCurve.Id );
                if (asso != null && asso.Count > 0)
                {
                    // Only the first association is used. With none, _asso stays null and new
                    // series are not linked to a feature.
                    _asso = asso[0];
                }
            }
            // An empty root path keeps the default "/RatingCurve".
            if (!string.IsNullOrEmpty(tool.TimeseriesRootPath))
            {
                _ratingCurveGroup = tool.TimeseriesRootPath;
            }
            // Runs last because it needs _currentRC, _asso and the modules.
            _InitializeData();
        }

        /// <summary>
        /// Fills both lists and maps each shown descriptor to its series in _dsDic. A descriptor
        /// met twice keeps the last series fetched. The current series of each role goes only into
        /// its own list. Series linked to the curve's feature go into both lists, each once.
        /// </summary>
        private void _InitializeData()
        {
            _comHobs.Items.Clear();
            _comQrc.Items.Clear();

            _comHobs.Items.Insert(0, _noneItem);
            _comQrc.Items.Insert(0, _noneItem);

            // Setting index 0 already fires the SelectedIndexChanged handlers. With none selected
            // the validation passes.
            _comHobs.SelectedIndex = 0;
            _comQrc.SelectedIndex = 0;

            IDataSeries ts;
            string itemDescription;
            if (_currentRC.HObservedTimeSeriesId != null)
            {
                ts = _tsModule.TimeSeriesList.Fetch(_currentRC.HObservedTimeSeriesId);
                if (ts != null)
                {
                    itemDescription = _tsModule.TimeSeriesList.GetEntityDescriptor(ts);
                    _maxWith = itemDescription.Length;
                    _comHobs.Items.Add(itemDescription);
                    _comHobs.SelectedItem = itemDescription;
                    if (_dsDic.ContainsKey(itemDescription))
                    {
                        _dsDic[itemDescription] = ts;
                    }
                    else
                    {
                        _dsDic.Add(itemDescription, ts);
                    }
                }

            }
            if (_currentRC.QCalculatedTimeSeriesId != null)
            {
                ts = _tsModule.TimeSeriesList.Fetch(_currentRC.QCalculatedTimeSeriesId);
                if (ts != null)
                {
                    itemDescription = _tsModule.TimeSeriesList.GetEntityDescriptor(ts);
                    if (itemDescription.Length > _maxWith)
                    {
                        _maxWith = itemDescription.Length;
                    }
                    _comQrc.Items.Add(itemDescription);
                    _comQrc.SelectedItem = itemDescription;
                    if (_dsDic.ContainsKey(itemDescription))
                    {
                        _dsDic[itemDescription] = ts;
                    }
                    else
                    {
                        _dsDic.Add(itemDescription, ts);
                    }               
                }
            }

            if (_asso != null)
            {
                // Series linked to the same feature as the rating curve.
                Query query = new Query();
                query.Add(new QueryElement("FeatureId", _asso.FeatureId, QueryOperator.Equal));
                query.Add(new QueryElement("FeatureClassId", _asso.FeatureClassId, QueryOperator.Equal));

                IList<ITimeSeriesFeatureAssociation> list = _tsModule.TimeSeriesFeatureAssociationList.Fetch(query);
                foreach (ITimeSeriesFeatureAssociation item in list)
                {
                    ts = _tsModule.TimeSeriesList.Fetch(item.TimeSeriesId);
                    itemDescription = _tsModule.TimeSeriesList.GetEntityDescriptor(ts);
                    if (_dsDic.ContainsKey(itemDescription))
                    {
                        _dsDic[itemDescription] = ts;
                    }
                    else
                    {
                        _dsDic.Add(itemDescription, ts);
                    }                    
                    if (itemDescription.Length > _maxWith)
                    {
                        _maxWith = itemDescription.Length;
                    }
                    if (!_comHobs.Items.Contains(itemDescription))
                    {
                        _comHobs.Items.Add(itemDescription);
                    }
                    if (!_comQrc.Items.Contains(itemDescription))
                    {
                        _comQrc.Items.Add(itemDescription);
                    }
                }
            }
        }

        private void _InitializeModules()
        {
            _gisModule = _shell.Application.Modules.Get(typeof(IGISModule)) as IGISModule;
            _tsModule = _shell.Application.Modules.Get(typeof(ITimeSeriesModule)) as ITimeSeriesModule;
            _gaugesModule = _shell.Application.Modules.Get(typeof(IGaugeModule)) as IGaugeModule;
        }

        /// <summary>
        /// Picks an existing series as Hobs. The rating curve is stored at once, so Cancel on this
        /// form does not revert the change.
        /// </summary>
        private void _BtnNewHobs_Click(object sender, EventArgs e)
        {
            try
            {
                TimeseriesSelector slctTS = new TimeseriesSelector(_shell, null);
                if (slctTS.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    IDataSeries ts = slctTS.Dataseries;

                    // Rejects a series that is already listed or already used as Qrc.
                    if (_CheckAcriveTS(ts, true))
                    {
                        IList<ITimeSeriesFeatureAssociation> list = null;
                        if (_asso != null)
                        {
                            IQuery query = new Query();
                            query.Add(new QueryElement("TimeSeries.Id", ts.Id, QueryOperator.Equal));
                            query.Add(new QueryElement("FeatureId", _asso.FeatureId, QueryOperator.Equal));
                            query.Add(new QueryElement("FeatureClassId", _asso.FeatureClassId, QueryOperator.Equal));

                            list = _tsModule.TimeSeriesFeatureAssociationList.Fetch(query);
                        }
                        // If the series is already linked to the feature, nothing changes. Without
                        // _asso no query runs, so list stays null and the series is taken without
                        // a link.
                        if (list == null || list.Count == 0)
                        {
                            if (_asso != null)
                            {
                                ITimeSeriesFeatureAssociation asso = _tsModule.TimeSeriesFeatureAssociationList.CreateNew();
                                asso.TimeSeriesId = ts.Id;
                                asso.FeatureId = _asso.FeatureId;
                                asso.FeatureClassId = _asso.FeatureClassId;

                                _tsModule.TimeSeriesFeatureAssociationList.Add(asso);
                            }
                            // Index 1 keeps the none item first. The new series is also offered in
                            // the other list.
                            _comHobs.Items.Insert(1, _tsModule.TimeSeriesList.GetEntityDescriptor(ts));
                            _comQrc.Items.Add(_tsModule.TimeSeriesList.GetEntityDescriptor(ts));
                            _comHobs.SelectedIndex = 1;
                            _dsDic.Add(_tsModule.TimeSeriesList.GetEntityDescriptor(ts), ts);

                            _currentRC.HObservedTimeSeriesId = ts.Id;
                            _gaugesModule.RatingCurveList.Update(_currentRC);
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
        /// True when ts may be added. Its descriptor must not already be in _dsDic, and it must not
        /// be the series of the other role: Qrc when isObserved, Hobs otherwise. Shows exactly one
        /// warning on refusal.
        /// </summary>
        private bool _CheckAcriveTS(IDataSeries ts, bool isObserved)
        {
            bool isOK = true;
            string desc = _tsModule.TimeSeriesList.GetEntityDescriptor(ts);
            if (_dsDic.Keys.Contains(desc))
            {
                isOK = false;
                Message.ShowWarningDialog(string.Format(Tools.Warning_TSExist, desc), Tools.Warning_Caption);
            }
            if (isOK)
            {
                if (!isObserved && _currentRC.HObservedTimeSeriesId != null
                    && _currentRC.HObservedTimeSeriesId.Equals(ts.Id))
                {
                    Message.ShowWarningDialog(Tools.Warning_TS, Tools.Warning_Caption);
                    isOK = false;
                }
                if (isObserved && _currentRC.QCalculatedTimeSeriesId != null
                    && _currentRC.QCalculatedTimeSeriesId.Equals(ts.Id))
                {
                    Message.ShowWarningDialog(Tools.Warning_TS, Tools.Warning_Caption);
                    isOK = false;
                }
                
            }
            return isOK;
        }

        /// <summary>
        /// Creates a new series from a "group/name" path and makes it the Qrc of the curve, stored
        /// at once.
        /// </summary>
        private void _BtnNewQrc_Click(object sender, EventArgs e)
        {

            try
            {
                AddTSForm frmAddTs = new AddTSForm();
                if (frmAddTs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string name = frmAddTs.TSName;
                    string tsName = string.Empty;
                    object groupId = null;

                    // AddTSForm ensures a '/' that is not the last character. "Rating/Q1" gives
                    // group "Rating" and name "Q1". "/Q1" gives an empty group path, so groupId
                    // stays null and the series has no group.
                    string groupPath = name.Substring(0, name.LastIndexOf("/"));
                    tsName = name.Substring(name.LastIndexOf("/") + 1, name.Length - name.LastIndexOf("/") - 1);
                    ITimeSeriesGroup group;
                    if (!string.IsNullOrEmpty(groupPath))
                    {
                        group = _tsModule.TimeSeriesGroupList.Fetch(groupPath);
                        if (group != null)
                        {
                            groupId = group.Id;
                        }
                        else
                        {
                            // A group that does not exist yet is created and stored first, so its
                            // Id can be used.
                            group = _tsModule.TimeSeriesGroupList.CreateNew(groupPath);
                            _tsModule.TimeSeriesGroupList.Add(group);
                            groupId = group.Id;
                        }
                    }

                    IDataSeries ts = _tsModule.TimeSeriesList.CreateNew();
                    ts.Name = tsName;
                    ts.GroupId = groupId;
                    _tsModule.TimeSeriesList.Add(ts);

                    if (_asso != null)
                    {
                        ITimeSeriesFeatureAssociation asso = _tsModule.TimeSeriesFeatureAssociationList.CreateNew();
                        asso.TimeSeriesId = ts.Id;
                        asso.FeatureId = _asso.FeatureId;
                        asso.FeatureClassId = _asso.FeatureClassId;

                        _tsModule.TimeSeriesFeatureAssociationList.Add(asso);
                    }

                    string desc = _tsModule.TimeSeriesList.GetEntityDescriptor(ts);
                    _comQrc.Items.Insert(1, desc);
                    _comHobs.Items.Add(desc);
                    _comQrc.SelectedIndex = 1;
                    // Add throws if the descriptor is already a key, and the catch below shows the
                    // message.
                    _dsDic.Add(desc, ts);

                    _currentRC.QCalculatedTimeSeriesId = ts.Id;
                    _gaugesModule.RatingCurveList.Update(_currentRC);
                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }

        }

        /// <summary>
        /// Writes both choices to the rating curve and saves it. None or an empty item clears the
        /// id. Otherwise the id comes from _dsDic, which holds every item other than none.
        /// </summary>
        private void _BtnOK_Click( object sender, EventArgs e )
        {
            if (_comHobs.SelectedItem.ToString() != null
                && (String.IsNullOrEmpty( _comHobs.SelectedItem.ToString())
                || _comHobs.SelectedItem.ToString().Equals(_noneItem)))
            {
                _currentRC.HObservedTimeSeriesId = null;
            }
            else if( !_comHobs.SelectedText.Equals( _currentRC.Name + " - Hobs" ))
            {
                IDataSeries ds = _dsDic[_comHobs.SelectedItem.ToString()];
                _currentRC.HObservedTimeSeriesId = ds.Id;
            }

            if ( _comQrc.SelectedItem != null
                && (String.IsNullOrEmpty( _comQrc.SelectedItem.ToString() )
                || _comQrc.SelectedItem.ToString().Equals( _noneItem ) ))
            {
                _currentRC.QCalculatedTimeSeriesId = null;
            }
            else if( !_comQrc.SelectedText.Equals( _currentRC.Name + " - Qrc" ))
            {
                IDataSeries ds = _dsDic[_comQrc.SelectedItem.ToString()];
                _currentRC.QCalculatedTimeSeriesId = ds.Id;
            }

            _gaugesModule.RatingCurveList.Update(_currentRC);
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void _ComQrc_SelectedIndexChanged( object sender, EventArgs e )
        {
            if (!_ValidateTS())
            {
                // Falls back to none. This fires the handler again, and with none the check
                // passes, so it stops there.
                _comQrc.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// False when both lists show the same series. A none Qrc never conflicts, and a none Hobs
        /// never equals a real Qrc.
        /// </summary>
        private bool _ValidateTS()
        {
            bool isOk = true;
            if (_comQrc.SelectedItem != null && _comHobs.SelectedItem != null
                && !_comQrc.SelectedItem.ToString().Equals(_noneItem))
            {
                if (_comHobs.SelectedItem.ToString().Equals(_comQrc.SelectedItem.ToString()))
                {
                    Message.ShowWarningDialog(Tools.ActiveTS_Warning, Tools.Warning_Caption);
                    isOk = false;
                }
            }
            return isOk;
        }

        private void _ComHobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_ValidateTS())
            {
                // Same fallback as for Qrc: index 0 always passes validation.
                _comHobs.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picks an existing series as Qrc. It is linked to the feature, inserted first after none
        /// in Qrc, appended to Hobs, and stored on the rating curve at once. A series already
        /// linked to the feature is not added.
        /// </summary>
        private void _ButtonBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                TimeseriesSelector slctTS = new TimeseriesSelector(_shell, null);
                if (slctTS.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    IDataSeries ts = slctTS.Dataseries;

                    if (_CheckAcriveTS(ts, false))
                    {
                        IQuery query = new Query();
                        query.Add(new QueryElement("TimeSeries.Id", ts.Id, QueryOperator.Equal));
                        query.Add(new QueryElement("FeatureId", _asso.FeatureId, QueryOperator.Equal));
                        query.Add(new QueryElement("FeatureClassId", _asso.FeatureClassId, QueryOperator.Equal));

                        IList<ITimeSeriesFeatureAssociation> list = _tsModule.TimeSeriesFeatureAssociationList.Fetch(query);
                        if (list == null || list.Count == 0)
                        {
                            ITimeSeriesFeatureAssociation asso = _tsModule.TimeSeriesFeatureAssociationList.CreateNew();
                            asso.TimeSeriesId = ts.Id;
                            asso.FeatureId = _asso.FeatureId;
                            asso.FeatureClassId = _asso.FeatureClassId;

                            _tsModule.TimeSeriesFeatureAssociationList.Add(asso);
                            _comQrc.Items.Insert(1, _tsModule.TimeSeriesList.GetEntityDescriptor(ts));
                            _comHobs.Items.Add(_tsModule.TimeSeriesList.GetEntityDescriptor(ts));
                            _comQrc.SelectedIndex = 1;
                            _dsDic.Add(_tsModule.TimeSeriesList.GetEntityDescriptor(ts), ts);

                            _currentRC.QCalculatedTimeSeriesId = ts.Id;
                            _gaugesModule.RatingCurveList.Update(_currentRC);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Message.ShowWarningDialog(ex.Message, "Error");
            }
        }

        private void _ComHobs_DropDown(object sender, EventArgs e)
        {
        }

        private void _ComQrc_DropDown(object sender, EventArgs e)
        {
        }

        #region dispose
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The base class disposes the child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._comHobs = new System.Windows.Forms.ComboBox();
            this._comQrc = new System.Windows.Forms.ComboBox();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnNewHobs = new System.Windows.Forms.Button();
            this._btnNewQrc = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._buttonBrowser = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Active Time series";
            // 
            // _comHobs
            // 
            this._comHobs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._comHobs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comHobs.DropDownWidth = 400;
            this._comHobs.FormattingEnabled = true;
            this._comHobs.Location = new System.Drawing.Point(23, 73);
            this._comHobs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._comHobs.Name = "_comHobs";
            this._comHobs.Size = new System.Drawing.Size(328, 24);
            this._comHobs.TabIndex = 3;
            this._comHobs.DropDown += new System.EventHandler(this._ComHobs_DropDown);
            this._comHobs.SelectedIndexChanged += new System.EventHandler(this._ComHobs_SelectedIndexChanged);
            // 
            // _comQrc
            // 
            this._comQrc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comQrc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comQrc.DropDownWidth = 400;
            this._comQrc.FormattingEnabled = true;
            this._comQrc.Location = new System.Drawing.Point(23, 153);
            this._comQrc.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._comQrc.Name = "_comQrc";
            this._comQrc.Size = new System.Drawing.Size(329, 24);
            this._comQrc.TabIndex = 4;
            this._comQrc.DropDown += new System.EventHandler(this._ComQrc_DropDown);
            this._comQrc.SelectedIndexChanged += new System.EventHandler(this._ComQrc_SelectedIndexChanged);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCancel.Location = new System.Drawing.Point(348, 218);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(72, 27);
            this._btnCancel.TabIndex = 13;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnOK.Location = new System.Drawing.Point(271, 218);
            this._btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(69, 27);
            this._btnOK.TabIndex = 12;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._BtnOK_Click);
            // 
            // _btnNewHobs
            // 
            this._btnNewHobs.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this._btnNewHobs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnNewHobs.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnNewHobs.Image = Tools.FolderIcon;
            this._btnNewHobs.Location = new System.Drawing.Point(363, 71);
            this._btnNewHobs.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._btnNewHobs.Name = "_btnNewHobs";
            this._btnNewHobs.Size = new System.Drawing.Size(27, 25);
            this._btnNewHobs.TabIndex = 14;
            this._btnNewHobs.UseVisualStyleBackColor = true;
            this._btnNewHobs.Click += new System.EventHandler(this._BtnNewHobs_Click);
            // 
            // _btnNewQrc
            // 
            this._btnNewQrc.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this._btnNewQrc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnNewQrc.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnNewQrc.Image = Tools.AddRating;
            this._btnNewQrc.Location = new System.Drawing.Point(393, 151);
            this._btnNewQrc.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._btnNewQrc.Name = "_btnNewQrc";
            this._btnNewQrc.Size = new System.Drawing.Size(27, 25);
            this._btnNewQrc.TabIndex = 15;
            this._btnNewQrc.UseVisualStyleBackColor = true;
            this._btnNewQrc.Click += new System.EventHandler(this._BtnNewQrc_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 46);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(148, 17);
            this.label3.TabIndex = 16;
            this.label3.Text = "Observed water levels";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 129);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(212, 17);
            this.label4.TabIndex = 17;
            this.label4.Text = "Calculated discharge time series";
            // 
            // _buttonBrowser
            // 
            this._buttonBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this._buttonBrowser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._buttonBrowser.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._buttonBrowser.Image = Tools.FolderIcon;
            this._buttonBrowser.Location = new System.Drawing.Point(363, 151);
            this._buttonBrowser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._buttonBrowser.Name = "_buttonBrowser";
            this._buttonBrowser.Size = new System.Drawing.Size(27, 25);
            this._buttonBrowser.TabIndex = 20;
            this._buttonBrowser.UseVisualStyleBackColor = true;
            this._buttonBrowser.Click += new System.EventHandler(this._ButtonBrowser_Click);
            // 
            // ActiveTSForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(432, 251);
            this.Controls.Add(this._buttonBrowser);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._btnNewQrc);
            this.Controls.Add(this._btnNewHobs);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._comQrc);
            this.Controls.Add(this._comHobs);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(13327, 296);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(447, 296);
            this.Name = "ActiveTSForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Active Time series";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region members
        private IShell _shell;
        private IGISModule _gisModule;
        private ITimeSeriesModule _tsModule;
        private IGaugeModule _gaugesModule;
        private string _ratingCurveGroup = "/RatingCurve";
        private string _noneItem = "< none >";
        private IRatingCurve _currentRC;
        private IRatingCurveFeatureAssociation _asso;
        private Dictionary<string, IDataSeries> _dsDic = new Dictionary<string, IDataSeries>();
        private int _maxWith = 0;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _comHobs;
        private System.Windows.Forms.ComboBox _comQrc;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnNewHobs;
        private System.Windows.Forms.Button _btnNewQrc;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button _buttonBrowser;
        private IContainer components = null;
        #endregion
    }
}
