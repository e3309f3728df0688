/*
 * Lets the user find one time series by searching and pick it from a grid, then returns the choice
 * through Dataseries and DialogResult. Search requests come from the embedded query builder as
 * events; each one stores a query in _query, fetches matching series from the "Time series
 * Manager" module of the shell, and fills the grid with one row per series, keeping the series
 * object in the row's Tag. The select, cancel and reset buttons read or clear that stored series
 * and close the form. Saved queries of the builder are written to and read from XML through
 * IDssSerializable, and any change to them raises Modified so the host knows the state needs
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.UI.Tools;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using System.Xml;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class TimeseriesSelector : Form, IDssSerializable
    {
        #region Fields

        private const int _topClearance = 40;
        private const int _bottomClearance = 33;

        /// <summary>
        /// Result of the dialog: the series behind the selected row after Select, or null after
        /// Cancel or Reset.
        /// </summary>
        private IDataSeries _dataseries = null;
        private bool _isModified = false;
        /// <summary>
        /// Last query run by a search; _PopulateListView leaves the grid empty while it is null or
        /// has no elements.
        /// </summary>
        private IQuery _query = null;
        private IShell _shell = null;
        /// <summary>
        /// Item type number used to preselect the "Type" criterion; _SetCriteriaList casts it to
        /// int, so it must be null or a boxed int.
        /// </summary>
        private object _eumType;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// InitializeComponent has to run before _Initialize, since _Initialize subscribes to and
        /// sizes controls that the designer code creates.
        /// </summary>
        public TimeseriesSelector(IShell shell,object eumType)
        {
            InitializeComponent();

            //Initialize
            _Initialize(shell, eumType);
            
        }
        #endregion Constructors

        #region Interface

        /// <summary>
        /// Read this after the dialog closes: Reset also returns DialogResult.OK but leaves this
        /// null, so a caller can tell a cleared choice from a picked series by checking it for
        /// null.
        /// </summary>
        public IDataSeries Dataseries
        {
            get { return _dataseries; }
            set { _dataseries = value; }
        }

        public bool IsModified
        {
            get { return _isModified; }
            set { _isModified = value; }
        }

        public event EventHandler Modified;

        /// <summary>
        /// Looks for the child element whose name matches the one Serialize writes and turns each
        /// of its children into a Query, in document order. The queries are added to the builder's
        /// SavedQueries without clearing it first, so running this twice on the same element adds
        /// the same queries twice. Errors go to the UI layer handler and are rethrown only when it
        /// asks for that.
        /// </summary>
        public void Deserialize(XmlElement xmlElement)
        {
            try
            {
                if (xmlElement.HasChildNodes)
                {
                    foreach (XmlNode node in xmlElement.ChildNodes)
                    {
                        // The element name is the QueryBuider prefix joined to the tool title with
                        // its spaces removed; it must stay the same as in Serialize or saved
                        // queries will not be found again.
                        if (node.Name == Utilities.QueryBuider + Tools.Timeseries_Selector.Replace(Utilities.SingleSpace, string.Empty))
                        {
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                Query query = new Query();
                                query.Deserialize(childNode as XmlElement);
                                this.queryBuilderTimeseriesSelectorControl.SavedQueries.Add(query);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);

                if (rethrow) throw;
            }
        }

        public void Serialize(XmlElement xmlElement)
        {
            try
            {
                XmlDocument xmlDocument = xmlElement.OwnerDocument;
                // With no saved queries nothing is written, not even the container element, and
                // Deserialize then simply finds no match.
                if (this.queryBuilderTimeseriesSelectorControl.SavedQueries.Count != 0)
                {
                    XmlElement queryBuiderConfigurableField = xmlDocument.CreateElement(Utilities.QueryBuider + Tools.Timeseries_Selector.Replace(Utilities.SingleSpace, string.Empty));
                    xmlElement.AppendChild(queryBuiderConfigurableField);
                    int i = 0;
                    foreach (Query query in this.queryBuilderTimeseriesSelectorControl.SavedQueries)
                    {
                        // Children are named Query0, Query1 and so on; Deserialize ignores these
                        // names and only keeps their order.
                        XmlElement xmlQueryElement = xmlDocument.CreateElement("Query" + i);
                        query.Serialize(xmlQueryElement);
                        queryBuiderConfigurableField.AppendChild(xmlQueryElement);
                        i++;
                    }
                }
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);

                if (rethrow) throw;
            }
        }

        /// <summary>
        /// Hosts that do not offer a way to clear the current choice can hide the Reset button with
        /// this.
        /// </summary>
        public void MakeResetButtonVisible(bool visible)
        {
            this.btnReset.Visible = visible;
        }

        #endregion Interface
        #region Control Event Handling

        /// <summary>
        /// The handlers below share one error pattern: the UI layer handler decides first whether
        /// to rethrow, and if it does not, the user sees the message and answering No to the
        /// confirmation rethrows anyway.
        /// </summary>
        void _QueryBuilderTimeseriesSelectorControl_HeightChanged(object sender, QueryBuilderHeightChangedEventArgs e)
        {
            try
            {
                _ResizePanel();
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// Builds a single "Name" Like condition with wildcards on both sides; for the keyword
        /// "Flow" the pattern is "*Flow*", so any series whose name contains it matches.
        /// </summary>
        void _QueryBuilderTimeseriesSelectorControl_QuickSearch(object sender, EventArgs e)
        {
            try
            {
                LANNOLOR.Solutions.Generic.Query quickSearchQuery = new LANNOLOR.Solutions.Generic.Query();
                quickSearchQuery.Add(new LANNOLOR.Solutions.Generic.QueryElement("Name", string.Format("*{0}*", this.queryBuilderTimeseriesSelectorControl.QuickSearchKeyword), QueryOperator.Like));

                // _query has to be set before _PopulateListView runs, because that method checks
                // the stored query and not the list it is given.
                this._query = quickSearchQuery;
                _PopulateListView(_GetTimeSeriesAttributes(_query));
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// Runs the query the builder composed from the criteria set up in _SetCriteriaList.
        /// </summary>
        void _QueryBuilderTimeseriesSelectorControl_SearchQuery(object sender, QueryEventArgs e)
        {
            try
            {
                this._query = e.Query;
                _PopulateListView(_GetTimeSeriesAttributes(_query));
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// Any add, edit or removal of a saved query marks the selector as modified so the host can
        /// save it again through Serialize.
        /// </summary>
        void _QueryBuilderTimeseriesSelectorControl_SavedQueriesChanged(object sender, EventArgs e)
        {
            OnModified(true);
        }

        /// <summary>
        /// Sets IsModified first and then raises Modified, so handlers of the event already see the
        /// new flag.
        /// </summary>
        protected virtual void OnModified(bool modify)
        {
            try
            {
                IsModified = modify;
                if (Modified != null)
                {
                    Modified(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// The grid allows only one selected row at a time, so index 0 is the user's choice. With
        /// no row selected the click does nothing and the dialog stays open; the grid clears its
        /// selection after each fill, so the user must pick a row first.
        /// </summary>
        private void _BtnSelect_Click(object sender, EventArgs e)
        {
            try
            {
               
                if (this.dataGridTimeseriesSelector.SelectedRows.Count != 0)
                {
                    // The Tag was set to the row's series in _PopulateListView.
                    this._dataseries = dataGridTimeseriesSelector.SelectedRows[0].Tag as LANNOLOR.Solutions.Generic.IDataSeries;
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// Clears the result so that a series picked earlier is not returned after a cancel.
        /// </summary>
        private void _BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this._dataseries = null;
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// Unlike Cancel, this closes with OK and a null series, which tells the caller to clear
        /// its current time series.
        /// </summary>
        private void _BtnReset_Click(object sender, EventArgs e)
        {
            try
            {
                this._dataseries = null;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }
        #endregion Control Event Handling
        #region Private Methods

        /// <summary>
        /// The order matters: _eumType has to be stored before _SetCriteriaList reads it to
        /// preselect the "Type" criterion, and the form width is taken from the query builder after
        /// its height is set to 25.
        /// </summary>
        void _Initialize(IShell shell,object eumType)
        {
            try
            {
                this.queryBuilderTimeseriesSelectorControl.HeightChanged += new QueryBuilder.HeightChangedHandler(_QueryBuilderTimeseriesSelectorControl_HeightChanged);
                this.queryBuilderTimeseriesSelectorControl.SearchQuery += new EventHandler<QueryEventArgs>(_QueryBuilderTimeseriesSelectorControl_SearchQuery);
                this.queryBuilderTimeseriesSelectorControl.SavedQueriesChanged += new EventHandler<EventArgs>(_QueryBuilderTimeseriesSelectorControl_SavedQueriesChanged);
                this.queryBuilderTimeseriesSelectorControl.QuickSearch += new EventHandler<EventArgs>(_QueryBuilderTimeseriesSelectorControl_QuickSearch);

                _shell = shell;
                _eumType = eumType;
                this.dataGridTimeseriesSelector.Columns[0].HeaderText = Tools.TimeseriesSelector_NameHeader;
                this.dataGridTimeseriesSelector.Columns[1].HeaderText = Tools.TimeseriesSelector_ParentHeader;

                _SetCriteriaList();

                this.queryBuilderTimeseriesSelectorControl.Height = 25;

                this.Width = this.queryBuilderTimeseriesSelectorControl.Width;

                _ResizePanel();
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        private void _TimeseriesSelector_Resize(object sender, EventArgs e)
        {
            try
            {
                _ResizePanel();
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        private void _ResizePanel()
        {
            try
            {
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        private void _ResizeDataGrid()
        {
            try
            {
                this.dataGridTimeseriesSelector.Top = (this.queryBuilderTimeseriesSelectorControl.Height + _topClearance);
                this.dataGridTimeseriesSelector.Height = (this.Height - this.queryBuilderTimeseriesSelectorControl.Height - _bottomClearance - _topClearance);
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
                if (LANNOLOR.Solutions.Generic.Message.ShowConfirmationDialog(exception.Message, Tools.Timeseries_Selector) == LANNOLOR.Solutions.Generic.DialogResult.No)
                    throw;
            }
        }

        /// <summary>
        /// create the criteria list to configure the builder to user input
        /// </summary>
        private void _SetCriteriaList()
        {
            try
            {
                IList<QueryBuilderElement> criteriaList;

                if (this.queryBuilderTimeseriesSelectorControl.QueryBuilderElements != null)
                {
                    criteriaList = new List<QueryBuilderElement>();
                    criteriaList.Add(new QueryBuilderElement("End Time", typeof(DateTime), TypeOfValueControl.DateTimePicker));
                    criteriaList.Add(new QueryBuilderElement("Group", typeof(string), TypeOfValueControl.TextBox));
                    criteriaList.Add(new QueryBuilderElement("Name", typeof(string), TypeOfValueControl.TextBox, true));
                    criteriaList.Add(new QueryBuilderElement("Start Time", typeof(DateTime), TypeOfValueControl.DateTimePicker));

                    // The leading empty entry gives a blank choice, so no time step has to be
                    // chosen.
                    List<string> daily_montlyList = new List<string>();
                    daily_montlyList.Add(string.Empty);
                    daily_montlyList.Add("Daily");
                    daily_montlyList.Add("Monthly");

                    criteriaList.Add(new QueryBuilderElement("Time Step", typeof(double), TypeOfValueControl.ComboBox, daily_montlyList));

                    // The item type names come from a Hashtable, whose order is not fixed, so they
                    // are sorted here and a blank entry is put at the top.
                    List<string> itemTypeList = _GetAllItemType();
                    itemTypeList.Sort();
                    itemTypeList.Insert(0, string.Empty);

                    // When an item type number was given, its name is passed as the preset value
                    // of "Type"; a number with no match yields an empty string, the same as the
                    // blank entry.
                    if (_eumType != null)
                    {
                        criteriaList.Add(new QueryBuilderElement("Type", typeof(string), TypeOfValueControl.ComboBox, itemTypeList, true, _GetItemTypeName((int)_eumType)));
                    }
                    else
                    {
                        criteriaList.Add(new QueryBuilderElement("Type", typeof(string), TypeOfValueControl.ComboBox, itemTypeList, true));
                    }

                    this.queryBuilderTimeseriesSelectorControl.QueryBuilderElements = criteriaList;
                }
                else
                {
                    criteriaList = new List<QueryBuilderElement>();
                    criteriaList.Add(new QueryBuilderElement("Name", typeof(string), TypeOfValueControl.TextBox));
                    this.queryBuilderTimeseriesSelectorControl.QueryBuilderElements = criteriaList;
                }
            }
            catch (Exception exception)
            {
                bool rethrow = DssEntlib.HandleUILayerException(exception);
                if (rethrow) throw;
            }
        }

        /// <summary>
        /// Always clears the grid first, so a search with no results, or no stored query, leaves it
        /// empty.
        /// </summary>
        private void _PopulateListView(List<LANNOLOR.Solutions.Generic.IDataSeries> dataseriesList)
        {
            string[] dataViewRow;
            this.dataGridTimeseriesSelector.Rows.Clear();

            if((_query==null)||(_query.Count==0))
                return;

            foreach (LANNOLOR.Solutions.Generic.IDataSeries dataseries in dataseriesList)
            {
                // Series without a group, or whose group cannot be fetched, get an empty second
                // column.
                if (dataseries.GroupId != null)
                {
                    ITimeSeriesModule timeSeriesModule = _shell.Application.Modules.Get("Time series Manager") as ITimeSeriesModule;
                    if (timeSeriesModule == null)
                        throw new Exception(Tools.TimeseriesModule_Not_Found);

                    StringBuilder sb = new StringBuilder(string.Empty);

                    ITimeSeriesGroup group = timeSeriesModule.TimeSeriesGroupList.Fetch(dataseries.GroupId);
                    if (group != null)
                    {
                        // Builds the full group path by walking up the parent chain. Each group's
                        // name plus the separator is put at the front. For a group B whose parent
                        // A has no parent, the text is first B plus the separator, then A,
                        // separator, B, separator. The final character is then dropped, which
                        // leaves A, separator, B.
                        sb.Append(group.Name+Utilities.SingleSlash);
                        
                        while(group.ParentId!=null)
                        {
                            group = timeSeriesModule.TimeSeriesGroupList.Fetch(group.ParentId);
                            sb.Insert(0, group.Name+Utilities.SingleSlash, 1);
                        }
                        //remove last slach
                        sb.Remove(sb.Length - 1, 1);

                        dataViewRow = new string[] { dataseries.Name, sb.ToString() };
                    }
                    else
                    {
                        dataViewRow = new string[] { dataseries.Name, string.Empty };
                    }
                }
                else
                {
                    dataViewRow = new string[] { dataseries.Name, string.Empty };
                }
                this.dataGridTimeseriesSelector.Rows.Add(dataViewRow);
                // The series object is stored on its row so Select can return it without looking
                // it up again.
                this.dataGridTimeseriesSelector.Rows[this.dataGridTimeseriesSelector.Rows.Count-1].Tag = dataseries;
            }
            // Adding rows can leave the first row selected; clearing it makes Select do nothing
            // until the user picks a row.
            this.dataGridTimeseriesSelector.ClearSelection();
        }

        /// <summary>
        /// Returns the keys of the item hashtable, in the order the Hashtable happens to give them.
        /// If reading it fails and the business layer handler does not rethrow, the names collected
        /// so far are returned, which can be an empty list.
        /// </summary>
        private List<string> _GetAllItemType()
        {
            List<string> retVal = new List<string>();
            System.Collections.Hashtable itemNameHashtable = null;

            try
            {
                itemNameHashtable = EUMWrapper.CreateItemHashtable();
                foreach (System.Collections.DictionaryEntry de in itemNameHashtable)
                {
                    retVal.Add(de.Key as string);
                }

            }
            catch (Exception exception)
            {
                if (DssEntlib.HandleBusinessLayerException(exception)) throw;
            }
            return retVal;
        }

        /// <summary>
        /// Reverse lookup from item number to name: scans the entries for the first value equal to
        /// itemNumber and returns its key, or an empty string if none matches. The values are cast
        /// to int, so each must be a boxed int.
        /// </summary>
        private string _GetItemTypeName(int itemNumber)
        {
            string retVal = string.Empty;
            System.Collections.Hashtable itemNameHashtable = null;

            try
            {
                if (itemNameHashtable == null)
                {
                    itemNameHashtable = EUMWrapper.CreateItemHashtable();
                }

                foreach (System.Collections.DictionaryEntry de in itemNameHashtable)
                {
                    if ((int)de.Value == itemNumber)
                    {
                        retVal = de.Key as string;
                        break;
                    }
                }

            }
            catch (Exception exception)
            {
                if (DssEntlib.HandleBusinessLayerException(exception)) throw;
            }
            return retVal;
        }

        /// <summary>
        /// fetch all the dataseries attributes associated to the selected groups
        /// </summary>
        /// <returns></returns>
        private List<IDataSeries> _GetTimeSeriesAttributes(IQuery query)
        {
            ITimeSeriesModule timeSeriesModule = _shell.Application.Modules.Get("Time series Manager") as ITimeSeriesModule;
            if (timeSeriesModule == null)
                throw new Exception(Tools.TimeseriesModule_Not_Found);

            return timeSeriesModule.TimeSeriesList.Fetch(query).ToList();
        }
        #endregion Private Methods
    }
}
