// Stand-in for the chart areas, axes and legends of System.Windows.Forms.DataVisualization.Charting (settings kept for the drawing).
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A plotting area with its axes and cursors.</summary>
    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; } = new Axis();

        public Axis AxisY { get; } = new Axis();

        public Axis AxisX2 { get; } = new Axis();

        public Axis AxisY2 { get; } = new Axis();

        /// <summary>
        /// Cursor settings are only kept: this stub draws no cursor and offers no selection, while
        /// the library lets the user move the cursor and select a range when IsUserEnabled or
        /// IsUserSelectionEnabled is set.
        /// </summary>
        public Cursor CursorX { get; } = new Cursor();

        public Cursor CursorY { get; } = new Cursor();

        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();

        public string AlignWithChartArea { get; set; } = "NotSet";

        public AreaAlignmentStyles AlignmentStyle { get; set; } = AreaAlignmentStyles.All;

        public AreaAlignmentOrientations AlignmentOrientation { get; set; } = AreaAlignmentOrientations.Vertical;
    }

    /// <summary>An axis: NaN Minimum/Maximum mean a scale taken from the points.</summary>
    public class Axis
    {
        public string Title { get; set; } = string.Empty;

        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public double Interval { get; set; }

        public bool IsStartedFromZero { get; set; } = true;

        /// <summary>
        /// This is kept but not used when drawing; in the library a visible margin widens the
        /// automatic scale beyond the data.
        /// </summary>
        public bool IsMarginVisible { get; set; } = true;

        public int LabelAutoFitMaxFontSize { get; set; } = 10;

        public LabelStyle LabelStyle { get; } = new LabelStyle();

        public Grid MajorGrid { get; } = new Grid();

        public TickMark MajorTickMark { get; } = new TickMark();

        public AxisScaleView ScaleView { get; } = new AxisScaleView();
    }

    public class LabelStyle
    {
        public string Format { get; set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Black;

        public double Interval { get; set; }
    }

    public class TickMark : Grid
    {
    }

    public class AxisScaleView
    {
        public double MinSize { get; set; } = double.NaN;
    }

    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
    }

    public class Cursor
    {
        public DateTimeIntervalType IntervalType { get; set; } = DateTimeIntervalType.Auto;

        public double Interval { get; set; } = 1;

        public bool IsUserEnabled { get; set; }

        public bool IsUserSelectionEnabled { get; set; }

        public Color LineColor { get; set; } = Color.Red;
    }

    /// <summary>A legend; the series naming it (or naming none) are listed in their area.</summary>
    public class Legend : ChartNamedElement
    {
        public string Title { get; set; } = string.Empty;

        public bool IsDockedInsideChartArea { get; set; } = true;

        public string InsideChartArea { get; set; } = string.Empty;

        public string DockedToChartArea { get; set; } = "NotSet";

        public StringAlignment Alignment { get; set; } = StringAlignment.Near;

        public Docking Docking { get; set; } = Docking.Right;
    }

    public enum DateTimeIntervalType { Auto, Seconds }

    public enum Docking { Right }

    [Flags]
    public enum AreaAlignmentStyles { PlotPosition = 2, AxesView = 4, Cursor = 8, All = 15 }

    [Flags]
    public enum AreaAlignmentOrientations { Vertical = 1 }
}
