// Stand-in for System.Windows.Forms.DataVisualization.Charting (Mono's throws NotImplementedException): a data model of charts, areas, series and points, with a plain drawing.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A chart control: chart areas stacked from top to bottom, each drawing the series assigned to it.</summary>
    public class Chart : Control
    {
        #region Fields

        /// <summary>
        /// Series with an empty Color take these colors by their position in Series; the library's
        /// default palette (BrightPastel) has other colors.
        /// </summary>
        private static readonly Color[] _palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Crimson, Color.MediumPurple, Color.Sienna, Color.HotPink, Color.Gray, Color.Olive, Color.Teal };

        #endregion

        #region Constructor

        public Chart()
        {
            ChartAreas = new ChartNamedElementCollection<ChartArea>(this);
            Series = new ChartNamedElementCollection<Series>(this);
            Legends = new ChartNamedElementCollection<Legend>(this);
            BackColor = Color.White;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        public ChartNamedElementCollection<ChartArea> ChartAreas { get; }

        public ChartNamedElementCollection<Series> Series { get; }

        public ChartNamedElementCollection<Legend> Legends { get; }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
            {
                return;
            }
            int height = ClientSize.Height / ChartAreas.Count;
            for (int i = 0; i < ChartAreas.Count; i++)
            {
                _DrawArea(e.Graphics, ChartAreas[i], new Rectangle(0, i * height, ClientSize.Width, height), i == 0);
            }
        }

        private void _DrawArea(Graphics g, ChartArea area, Rectangle bounds, bool first)
        {
            var series = Series.Where(s => s.ChartArea == area.Name || (first && s.ChartArea == string.Empty)).ToList();
            var points = series.SelectMany(s => s.Points).Where(_IsDrawn).ToList();
            bool dates = series.Any(s => s.XValueType == ChartValueType.DateTime);
            var legend = series.Where(f => f.IsVisibleInLegend && Legends.Any(l => l.Name == f.Legend || f.Legend == string.Empty)).ToList();
            float legendWidth = legend.Count == 0 ? 0 : legend.Max(f => g.MeasureString(f.Name, Font).Width) + 20;
            var plot = Rectangle.FromLTRB(bounds.Left + 75, bounds.Top + 10, bounds.Right - 35 - (int)legendWidth, bounds.Bottom - 40);
            if (plot.Width < 10 || plot.Height < 10)
            {
                return;
            }
            _Range(area.AxisX, points.Select(p => p.XValue), !dates, out double x0, out double x1);
            _Range(area.AxisY, points.Select(p => p.YValues[0]), true, out double y0, out double y1);
            var inner = Rectangle.Inflate(plot, -8, -8);
            Func<double, float> px = v => inner.Left + (float)((v - x0) / (x1 - x0) * inner.Width);
            Func<double, float> py = v => inner.Bottom - (float)((v - y0) / (y1 - y0) * inner.Height);

            // grid, labels and titles
            using (var grid = new Pen(area.AxisX.MajorGrid.LineColor.IsEmpty ? Color.LightGray : area.AxisX.MajorGrid.LineColor))
            {
                // This always draws five grid lines and labels, at quarters of the range, and uses
                // the AxisX grid color for both directions; the library spaces them by the axis
                // Interval or an automatic rounded one, and colors each axis from its own
                // MajorGrid.
                for (int k = 0; k <= 4; k++)
                {
                    double xv = x0 + k * (x1 - x0) / 4, yv = y0 + k * (y1 - y0) / 4;
                    g.DrawLine(grid, px(xv), plot.Top, px(xv), plot.Bottom);
                    g.DrawLine(grid, plot.Left, py(yv), plot.Right, py(yv));
                    // DateTime labels always use the short date pattern, so LabelStyle.Format is
                    // ignored for them, while the library applies Format to dates too.
                    string xs = dates ? DateTime.FromOADate(xv).ToString("d") : xv.ToString(area.AxisX.LabelStyle.Format ?? "G4");
                    g.DrawString(xs, Font, Brushes.Black, px(xv) - g.MeasureString(xs, Font).Width / 2, plot.Bottom + 2);
                    string ys = yv.ToString(area.AxisY.LabelStyle.Format ?? "G4");
                    g.DrawString(ys, Font, Brushes.Black, plot.Left - g.MeasureString(ys, Font).Width - 2, py(yv) - Font.Height / 2);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            if (!string.IsNullOrEmpty(area.AxisX.Title))
            {
                g.DrawString(area.AxisX.Title, Font, Brushes.Black, plot.Left + (plot.Width - g.MeasureString(area.AxisX.Title, Font).Width) / 2, plot.Bottom + Font.Height + 4);
            }
            if (!string.IsNullOrEmpty(area.AxisY.Title))
            {
                var state = g.Save();
                g.TranslateTransform(bounds.Left + 2, plot.Top + (plot.Height + g.MeasureString(area.AxisY.Title, Font).Width) / 2);
                g.RotateTransform(-90);
                g.DrawString(area.AxisY.Title, Font, Brushes.Black, 0, 0);
                g.Restore(state);
            }

            // series and legend
            var clip = g.Clip;
            g.SetClip(plot);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var s in series)
            {
                var color = _ColorOf(s);
                using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                using (var fill = new SolidBrush(s.MarkerColor.IsEmpty ? color : s.MarkerColor))
                using (var border = new Pen(s.MarkerBorderColor.IsEmpty ? color : s.MarkerBorderColor))
                {
                    bool line = s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.Spline;
                    var marker = s.MarkerStyle == MarkerStyle.None && !line ? MarkerStyle.Circle : s.MarkerStyle;
                    PointF? last = null;
                    foreach (var p in s.Points)
                    {
                        if (!_IsDrawn(p))
                        {
                            last = null;
                            continue;
                        }
                        var at = new PointF(px(p.XValue), py(p.YValues[0]));
                        if (line && last.HasValue)
                        {
                            g.DrawLine(pen, last.Value, at);
                        }
                        last = at;
                    }
                    if (marker != MarkerStyle.None)
                    {
                        float size = s.MarkerSize;
                        foreach (var p in s.Points.Where(_IsDrawn))
                        {
                            var box = new RectangleF(px(p.XValue) - size / 2, py(p.YValues[0]) - size / 2, size, size);
                            if (marker == MarkerStyle.Square)
                            {
                                g.FillRectangle(fill, box);
                                g.DrawRectangle(border, box.X, box.Y, box.Width, box.Height);
                            }
                            else
                            {
                                g.FillEllipse(fill, box);
                                g.DrawEllipse(border, box);
                            }
                        }
                    }
                }
            }
            g.Clip = clip;
            // The legend is always drawn right of the plot, one entry per line, whatever the
            // Docking and inside-area settings of the Legend; the library places it by those
            // settings.
            float legendY = plot.Top;
            foreach (var s in legend)
            {
                using (var brush = new SolidBrush(_ColorOf(s)))
                {
                    g.FillRectangle(brush, plot.Right + 25, legendY + 3, 10, 10);
                }
                g.DrawString(s.Name, Font, Brushes.Black, plot.Right + 38, legendY);
                legendY += Font.Height + 2;
            }
        }

        private Color _ColorOf(Series series)
        {
            return series.Color.IsEmpty ? _palette[Series.IndexOf(series) % _palette.Length] : series.Color;
        }

        private static bool _IsDrawn(DataPoint point)
        {
            return !point.IsEmpty && !double.IsNaN(point.YValues[0]) && !double.IsInfinity(point.YValues[0]) && !double.IsNaN(point.XValue);
        }

        private static void _Range(Axis axis, System.Collections.Generic.IEnumerable<double> values, bool fromZero, out double min, out double max)
        {
            var list = values.ToList();
            // The limits are the plain data minimum and maximum, with no margin or rounding,
            // unlike the library, which rounds automatic limits to its interval and adds a margin
            // when IsMarginVisible is set.
            min = !double.IsNaN(axis.Minimum) ? axis.Minimum : list.Count > 0 ? list.Min() : 0;
            max = !double.IsNaN(axis.Maximum) ? axis.Maximum : list.Count > 0 ? list.Max() : 1;
            if (fromZero && axis.IsStartedFromZero && double.IsNaN(axis.Minimum))
            {
                min = Math.Min(min, 0);
                max = Math.Max(max, 0);
            }
            if (max <= min)
            {
                max = min + 1;
            }
        }

        #endregion
    }

    /// <summary>Base of the chart elements found by name (areas, series, legends).</summary>
    public abstract class ChartNamedElement
    {
        internal Chart _chart;

        public virtual string Name { get; set; } = string.Empty;
    }

    /// <summary>Chart elements indexed by position and by name; a name is unique in the collection.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement, new()
    {
        #region Fields

        private readonly Chart _owner;

        #endregion

        internal ChartNamedElementCollection(Chart owner)
        {
            _owner = owner;
        }

        public T this[string name]
        {
            get { return this.FirstOrDefault(f => f.Name == name) ?? throw new ArgumentException($"A chart element with the name '{name}' could not be found in the '{typeof(T).Name}Collection'."); }
        }

        public T Add(string name)
        {
            var element = new T { Name = name };
            Add(element);
            return element;
        }

        protected override void InsertItem(int index, T item)
        {
            if (this.Any(f => f.Name == item.Name))
            {
                throw new ArgumentException($"A chart element with the name '{item.Name}' already exists in the '{typeof(T).Name}Collection'.");
            }
            item._chart = _owner;
            base.InsertItem(index, item);
            _owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.Invalidate();
        }
    }
}
