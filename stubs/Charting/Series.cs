// Stand-in for the series and data points of System.Windows.Forms.DataVisualization.Charting (DateTime X values kept as OLE automation dates).
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A named series of points drawn in the chart area it names.</summary>
    public class Series : ChartNamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        #region Properties

        public DataPointCollection Points { get; }

        public string ChartArea { get; set; } = string.Empty;

        public string Legend { get; set; } = string.Empty;

        public bool IsVisibleInLegend { get; set; } = true;

        public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;

        public ChartValueType XValueType { get; set; } = ChartValueType.Auto;

        public Color Color { get; set; } = Color.Empty;

        public int BorderWidth { get; set; } = 1;

        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;

        public int MarkerSize { get; set; } = 5;

        public Color MarkerColor { get; set; } = Color.Empty;

        public Color MarkerBorderColor { get; set; } = Color.Empty;

        #endregion

        /// <summary>Sorts the points by "X" or by their first Y value (any other sortBy).</summary>
        public void Sort(PointSortOrder pointSortOrder, string sortBy)
        {
            Func<DataPoint, double> key = f => sortBy == "X" ? f.XValue : f.YValues[0];
            var sorted = (pointSortOrder == PointSortOrder.Ascending ? Points.OrderBy(key) : Points.OrderByDescending(key)).ToList();
            Points.Clear();
            foreach (DataPoint point in sorted)
            {
                Points.Add(point);
            }
        }

        internal void _Changed()
        {
            _chart?.Invalidate();
        }
    }

    /// <summary>A point: X value, Y values, a tag; an empty point is not drawn.</summary>
    public class DataPoint
    {
        #region Fields

        internal Series _series;
        private double _xValue;
        private double[] _yValues = new double[1];

        #endregion

        public double XValue
        {
            get { return _xValue; }
            set { _xValue = value; _series?._Changed(); }
        }

        public double[] YValues
        {
            get { return _yValues; }
            set { _yValues = value; _series?._Changed(); }
        }

        public object Tag { get; set; }

        public bool IsEmpty { get; set; }
    }

    /// <summary>The points of a series.</summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series _series;

        internal DataPointCollection(Series series)
        {
            _series = series;
        }

        /// <summary>Adds a point; a DateTime is stored as its OADate, a null Y makes an empty point.</summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint { XValue = _ToDouble(xValue), YValues = yValue.Select(_ToDouble).ToArray(), IsEmpty = yValue.Any(f => f == null) };
            Add(point);
            return Count - 1;
        }

        /// <summary>Replaces the points by pairs of the X values and the Y values (null Y: empty point).</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var xs = xValue.Cast<object>().ToList();
            var ys = yValues.Select(f => f.Cast<object>().ToList()).ToList();
            for (int i = 0; i < xs.Count; i++)
            {
                AddXY(xs[i], ys.Select(f => f[i]).ToArray());
            }
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            item._series = _series;
            base.InsertItem(index, item);
            _series._Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _series._Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _series._Changed();
        }

        private static double _ToDouble(object value)
        {
            return value == null ? 0 : value is DateTime date ? date.ToOADate() : Convert.ToDouble(value);
        }
    }

    public enum SeriesChartType { Point, FastPoint, Line, Spline }

    public enum ChartValueType { Auto, Double, DateTime }

    public enum MarkerStyle { None, Square, Circle }

    public enum PointSortOrder { Ascending, Descending }
}
