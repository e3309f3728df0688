/*
 * Holds the state behind the rating-curve control. It declares constant strings for series and
 * chart-area names, the Windows Forms controls and menus, and references to the shell, GIS,
 * time-series and gauge modules. It also keeps the current rating curve with its raw and approved
 * H and Q data series, the chart objects and series that draw them, and the selected period and
 * segment bookkeeping. The Dispose override releases the component container when the control is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.Generic.UI;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
	public partial class RatingCurveControl : UserControl, IDataViewControl, IControl, IPlugin
	{
		#region Private Fields

		/// <summary>
		/// Label strings for the raw and approved H and Q values, their Q/H pairings, the rating
		/// curve and the Q difference; as const values they are compiled into every place that uses
		/// them.
		/// </summary>
		private const string _hRaw = "H (raw)";
		private const string _qRaw = "Q (raw)";
		private const string _hApproved = "H (approved)";
		private const string _qApproved = "Q (approved)";
		private const string _hqRaw = "Q/H(raw)";
		private const string _hqApproved = "Q/H(approved)";
		private const string _ratingCurveTS = "rating curve";
		private const string _qDiff = "Q(Difference)";

		/// <summary>
		/// Names for the charts and chart areas: the H and Q chart, the plain, advanced and colored
		/// Q/H scatters, the approved Q/H view and the Q difference area.
		/// </summary>
		private const string _hqChartName = "H and Q";
		private const string _hqScatterChartName = "Q/H Scatter";
		private const string _hqScatterAdvancedChartName = "Q/H advanced scatter";
		private const string _hqColoredScatterChartAreaName = "Colored Q/H scatter";
		private const string _hqApprovedChartAreaName = "Q/H approved";
		private const string _qdChartAreaName = "Q difference";

		private Panel panel1;
		private Button _btnMenu;
		private Label label1;
		private ContextMenuStrip _contextMenuMain;
		private ToolTip _toolTip;
		private ToolStripMenuItem _menuSettings;
		private ToolStripMenuItem _tsMenuApply;
		private Panel panel2;
		private Splitter splitter1;
		private Panel _drawPanel;
		private Panel _chartPanel;
		private Panel _tablePanel;
		private Splitter splitter2;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private Button _btnCharMenu;
		private TabPage tabPage2;
		private Button _btnScatterMenu;
		private Panel _pnlScatter;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private ContextMenuStrip _contestMenuChart;
		private ToolStripMenuItem _itemRawValue;
		private ToolStripMenuItem _itemApprovedValue;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem _itemHideLegend;
		private ContextMenuStrip _contextMenuScatter;
		private ToolStripMenuItem _itemRawScatter;
		private ToolStripMenuItem _itemApprovedSc;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem _itemColor;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem _itemRating;
		private ToolStripMenuItem _itemQ;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem _itemHideScatterLegend;
		private BindingSource _bindingSourceSegments;
		private ToolStripMenuItem _tsMenuAddTs;
		private Panel _pnlTSChart;
		private Button _btnMenuMain;
		private Panel _settingPanel;
		private Splitter splitter3;
		private ToolStrip miniToolStrip;
		private Panel panel3;
		private GroupBox groupBox1;
		private ToolStrip toolStrip1;
		private ToolStripButton _toolStripButtonAddRC;
		private ToolStripComboBox _toolStripComboBoxRC;
		private ToolStripButton _toolStripButtonEditRC;
		private ToolStripButton _toolStripButtonDeleteRC;
		private Panel panel4;
		private Button _btnSave;
		private GroupBox groupBox5;
		private DataGridView _dGVSegments;
		private ToolStrip toolStrip4;
		private ToolStripButton _toolStripButtonCaculate;
		private Label _lbCaculate;
		private Splitter splitter5;
		private GroupBox groupBox4;
		private ListBox _lstPeriods;
		private Label _lblSecion2;
		private ToolStrip toolStrip3;
		private ToolStripButton _toolStripButtonEditPeriod;
		private Label label3;
		private DataGridViewTextBoxColumn period;
		private DataGridViewTextBoxColumn level;
		private DataGridViewTextBoxColumn coefficients;
		private GroupBox groupBox2;
		private ToolStrip toolStrip2;
		private ToolStripButton _toolStripButtonActualTS;
		private Label _labelHob;
		private Label _labelQ;
		private Splitter splitter4;
		private Panel panel5;
		private Splitter splitter6;
		private TextBox _textBoxHob;
		private TextBox _textBoxQcalc;
		private Panel _panelDT;
		private Panel _panelTBTSP;
		private ToolStrip _toolStripDT;
		private ToolStripDropDownButton _tsbdDT;
		private ToolStripButton toolStripButton1;
		private ToolStripButton toolStripButton2;
		private ToolStripMenuItem _tsmImportFromTMS;
		private ToolStripMenuItem _tsmImportFromSP;

		/// <summary>
		/// Host module references; like every reference field here without an initializer, they
		/// stay null until assigned.
		/// </summary>
		private IShell _shell;
		private IGISModule _gisModule;
		private ITimeSeriesModule _tsModule;
		private IGaugeModule _gaugeModule;

		/// <summary>
		/// Gauge and attribute identifiers held as plain strings, null until set.
		/// </summary>
		private string _streamGauge;
		private string _attribute;

		/// <summary>
		/// The rating curve and its four input series, split into raw and approved versions of H
		/// (stage) and Q (discharge).
		/// </summary>
		private IRatingCurve _ratingCurve;
		private IDataSeries _hRawDS;
		private IDataSeries _hApprovedDS;
		private IDataSeries _qRawDS;
		private IDataSeries _qApprovedDS;

		/// <summary>
		/// Chart series are System.Windows.Forms.DataVisualization objects, separate from the
		/// IDataSeries fields above, so updating one does not by itself change the other.
		/// </summary>
		private Series _hrawSeries;
		private Series _happSeries;
		private Series _qrawSeries;
		private Series _qappSeries;
		private Series _rawScatterSeries;
		private Series _approvedScatterSeries;
		private Series _qDifferenceSeries;

		private Chart _hqChart;
		private Chart _hqScatterChart;
		private Chart _hqScatterAdvancedChart;

		/// <summary>
		/// A separate chart area and legend for the Q difference series.
		/// </summary>
		private ChartArea _chartAreaDiff;
		private Legend _legendDiff;

		private CustomDataGridView _hqRADataView;

		/// <summary>
		/// _period starts at -1 and _startTime at DateTime.MinValue, the smallest DateTime value,
		/// so neither starts at a value an ordinary selection would produce.
		/// </summary>
		private int _period = -1;
		private DateTime _startTime = DateTime.MinValue;

		private IList<IRatingCurveSegment> _segmentsCurrent = null;
		/// <summary>
		/// Both dictionary levels use arrays as keys, and arrays compare by reference. A lookup
		/// therefore matches only the same array instance, not another array with equal DateTime or
		/// double? contents.
		/// </summary>
		private Dictionary<DateTime[], Dictionary<double?[], IRatingCurveSegment>> _dicRCRelations = null;

	    private IRatingCurveTool _tool;

		#endregion Private Fields

		/// <summary>
		/// Managed resources are released only when disposing is true. The component container is
		/// disposed before base.Dispose, so the base class cleans up last.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The null check covers a control whose component container was never created.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
