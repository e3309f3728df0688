/*
 * Edits the rating-curve segments of each period and refits them from the approved H and Q series.
 * The constructor copies the periods into _rcParamDic and lists each pair of adjacent keys as one
 * period. Selecting a period refills the grid, and selecting a row redraws the plot. Add and
 * Remove build a new list of (level, h0) inputs for _FitPeriod, which takes the period's pairs
 * from _PeriodPairs, fits each level band with _FitSegment and replaces the period's list only
 * when every band fits. The caller reads RCParamDic after OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Fits the rating-curve segments Q = C·(H − h0)^n of each period on the approved H/Q pairs
    /// (least squares on ln Q = ln C + n·ln(H − h0)) from the upper levels and h0 the user enters.
    /// </summary>
    public class EditRatingCurveForm : Form
    {
        #region ~

        /// <param name="rcDic">period start date (ShortDateString) -> segments; the last key only closes the previous period</param>
        public EditRatingCurveForm(ITimeSeriesModule tsModule, Dictionary<string, List<IRatingCurveSegment>> rcDic, IGaugeModule gaugeModule, object ratingCurveId)
        {
            InitializeComponent();
            _gaugeModule = gaugeModule;
            _ratingCurveId = ratingCurveId;
            // Keys are listed in the dictionary's enumeration order, and _CurrentKey relies on
            // that: a period's index in _lstPeriods is the index of its start key in _rcParamDic.
            List<string> keys = rcDic.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                // Each segment list is copied into a new list, so refits replace entries in
                // _rcParamDic and leave the caller's rcDic lists as they were.
                _rcParamDic.Add(keys[i], new List<IRatingCurveSegment>(rcDic[keys[i]]));
                // Every key except the last opens a period that ends at the next key. With keys A,
                // B and C the list shows "A - B" and "B - C"; C is stored but never listed.
                if (i + 1 < keys.Count)
                {
                    _lstPeriods.Items.Add(keys[i] + " - " + keys[i + 1]);
                }
            }
            // With an empty or single-key dictionary nothing is listed or selected, so Add and
            // Remove return at once.
            if (_lstPeriods.Items.Count > 0)
            {
                // Selecting the first period raises SelectedIndexChanged, which fills the grid.
                _lstPeriods.SelectedIndex = 0;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Approved water levels, read by _PeriodPairs on every fit. Left null, the period has no
        /// pairs and every fit fails with the NaN warning.
        /// </summary>
        public IDataSeries HApprovedDS
        {
            get { return _hApprovedDS; }
            set { _hApprovedDS = value; }
        }

        /// <summary>
        /// Approved discharges, matched to the levels of HApprovedDS by time in _PeriodPairs.
        /// </summary>
        public IDataSeries QApprovedDS
        {
            get { return _qApprovedDS; }
            set { _qApprovedDS = value; }
        }

        /// <summary>
        /// Period start date (ShortDateString) -> fitted segments, ordered by level.
        /// </summary>
        public Dictionary<string, List<IRatingCurveSegment>> RCParamDic
        {
            get { return _rcParamDic; }
        }

        #endregion

        #region Event Handler

        private void _LstPeriods_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ShowSegments();
        }

        private void _DgvSegments_SelectionChanged(object sender, EventArgs e)
        {
            List<IRatingCurveSegment> list = _CurrentSegments();
            // With no current row the index is -1 and the plot is cleared. The bounds check also
            // covers a row index beyond the current list.
            int row = _dgvSegments.CurrentRow == null ? -1 : _dgvSegments.CurrentRow.Index;
            _picImage.Image = list != null && row >= 0 && row < list.Count ? list[row].ImageInfo : null;
        }

        private void _BtnAdd_Click(object sender, EventArgs e)
        {
            List<IRatingCurveSegment> list = _CurrentSegments();
            // Without a selected period there is no list to add to.
            if (list == null)
            {
                return;
            }
            // A level must parse as a number of zero or more. The level and h0 warnings differ
            // only for empty and negative input.
            double? level = _ReadValue(_txtLevel.Text, Tools.Warning_LevelEmpty, Tools.Warning_LessZero);
            if (level == null)
            {
                return;
            }
            // Levels are the band limits, so a second equal level L would give the band [L, L),
            // which holds no pairs. The duplicate is refused before h0 is read.
            if (list.Any(f => f.Level == level))
            {
                LANNOLOR.Solutions.Generic.Message.ShowWarningDialog(string.Format(Tools.Warning_LevelExist, level), Tools.Warning_Caption);
                return;
            }
            double? h0 = _ReadValue(_txtH0.Text, Tools.Warning_H0Empty, Tools.Warning_Negative);
            if (h0 == null)
            {
                return;
            }
            // All current inputs plus the new one are refitted together, because a new level
            // splits the band it falls in. For example, levels 1 and 3 plus a new 2 give the bands
            // [0,1), [1,2) and H >= 2.
            List<double[]> inputs = list.Select(f => new double[] { f.Level.Value, f.H0Value.Value }).ToList();
            inputs.Add(new double[] { level.Value, h0.Value });
            // The boxes are cleared only when the whole period fitted, so on failure the typed
            // values stay for correction.
            if (_FitPeriod(inputs))
            {
                _txtLevel.Text = string.Empty;
                _txtH0.Text = string.Empty;
            }
        }

        private void _BtnRemove_Click(object sender, EventArgs e)
        {
            List<IRatingCurveSegment> list = _CurrentSegments();
            if (list == null || _dgvSegments.CurrentRow == null)
            {
                return;
            }
            int row = _dgvSegments.CurrentRow.Index;
            // Grid rows are added in list order, so the row index is the list index. The remaining
            // inputs are refitted, and the neighbouring band widens over the removed one. Removing
            // the only segment leaves the period with an empty list.
            _FitPeriod(list.Where((f, i) => i != row).Select(f => new double[] { f.Level.Value, f.H0Value.Value }).ToList());
        }

        #endregion

        #region Private Methods

        private string _CurrentKey()
        {
            // Maps the list position to a key by position, which holds because the constructor
            // listed periods in key order and only the closing key has no list entry.
            return _lstPeriods.SelectedIndex < 0 ? null : _rcParamDic.Keys.ElementAt(_lstPeriods.SelectedIndex);
        }

        private List<IRatingCurveSegment> _CurrentSegments()
        {
            string key = _CurrentKey();
            return key == null ? null : _rcParamDic[key];
        }

        private void _ShowSegments()
        {
            // Rows are rebuilt from scratch, so after the call the grid matches the current list.
            _dgvSegments.Rows.Clear();
            List<IRatingCurveSegment> list = _CurrentSegments();
            if (list != null)
            {
                foreach (IRatingCurveSegment s in list)
                {
                    // Columns follow the headers set in InitializeComponent: level, h0, C, n, R²,
                    // the number of pairs used, and a flag when some pair had H − h0 <= 0.
                    _dgvSegments.Rows.Add(s.Level, s.H0Value, _Round(s.CValue), _Round(s.nValue), _Round(s.R2Value),
                        s.ObservNumber, s.IsContainNegative ? "H - h0 <= 0" : string.Empty);
                }
            }
            // Refreshes the plot for the row that is current after the refill, and clears it when
            // the list is empty.
            _DgvSegments_SelectionChanged(this, EventArgs.Empty);
        }

        private static string _Round(double? value)
        {
            // Rounds to four decimals, e.g. 2.345678 shows as "2.3457"; an unset value shows as an
            // empty cell.
            return value.HasValue ? Math.Round(value.Value, 4).ToString() : string.Empty;
        }

        /// <summary>
        /// Reads a level or h0 typed by the user; shows the warning meant for bad input and returns null.
        /// </summary>
        private double? _ReadValue(string text, string emptyWarning, string negativeWarning)
        {
            double value;
            string warning = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                warning = emptyWarning;
            }
            else if (!double.TryParse(text.Trim(), out value))
            {
                warning = Tools.Warning_Double;
            }
            else if (value < 0)
            {
                warning = negativeWarning;
            }
            else
            {
                return value;
            }
            LANNOLOR.Solutions.Generic.Message.ShowWarningDialog(warning, Tools.Warning_Caption);
            return null;
        }

        /// <summary>
        /// Fits every segment of the selected period from its (level, h0) inputs. A segment reaches from the
        /// previous level (0 for the first) up to its own level; the last is open above. Nothing changes on failure.
        /// </summary>
        private bool _FitPeriod(List<double[]> inputs)
        {
            string key = _CurrentKey();
            // Sorting by level makes each band's lower bound the previous level, so the caller's
            // order does not matter.
            inputs = inputs.OrderBy(f => f[0]).ToList();
            // The period's pairs are read once and filtered per band.
            List<double[]> pairs = _PeriodPairs(key);
            List<IRatingCurveSegment> segments = new List<IRatingCurveSegment>();
            // The first band starts at H = 0, so pairs with a negative H never enter a fit.
            double lower = 0.0;
            for (int i = 0; i < inputs.Count; i++)
            {
                // The top input's own level is not a bound: its band takes every H from the
                // previous level up. With inputs 1.0 and 2.5 the bands are 0 <= H < 1.0 and H >=
                // 1.0, and 2.5 is only stored as that segment's level.
                double upper = i + 1 == inputs.Count ? double.MaxValue : inputs[i][0];
                IRatingCurveSegment segment = _FitSegment(key, pairs.Where(p => lower <= p[0] && p[0] < upper).ToList(), inputs[i][0], inputs[i][1]);
                // One failed band aborts the whole period. The segments fitted so far are dropped
                // and _rcParamDic keeps the old list.
                if (segment == null)
                {
                    LANNOLOR.Solutions.Generic.Message.ShowWarningDialog(Tools.CaculationNaN_Error, Tools.Warning_Caption);
                    return false;
                }
                segments.Add(segment);
                lower = inputs[i][0];
            }
            // Replaces the period's list with the new one before the grid is redrawn from it.
            _rcParamDic[key] = segments;
            _ShowSegments();
            return true;
        }

        /// <summary>
        /// Approved (H, Q) pairs of a period, split as the view's coloured scatter splits them: after the period's
        /// start up to its end; the closing key is the day of the last record, so all of that day is in.
        /// </summary>
        private List<double[]> _PeriodPairs(string key)
        {
            List<double[]> pairs = new List<double[]>();
            List<string> keys = _rcParamDic.Keys.ToList();
            int index = keys.IndexOf(key);
            // Keys are ShortDateString values parsed back with the current culture, so they must
            // be written and read under the same culture.
            DateTime start = DateTime.Parse(key);
            DateTime end = DateTime.Parse(keys[index + 1]);
            // Only when the end is the closing key is it pushed to the last tick of that day; a
            // closing key of 31 Jan gives 31 Jan 23:59:59.9999999. Other periods end at midnight
            // of the next start.
            if (index + 2 == keys.Count)
            {
                end = end.Date.AddDays(1).AddTicks(-1);
            }
            if (_hApprovedDS == null || _qApprovedDS == null)
            {
                return pairs;
            }
            IList<IDataSeriesValuePair> qPairs = _qApprovedDS.GetAll();
            foreach (IDataSeriesValuePair h in _hApprovedDS.GetAll())
            {
                // The start is exclusive and the end inclusive, so a level recorded exactly at a
                // period's start midnight belongs to the previous period. Missing and NaN levels
                // are skipped.
                if (h.YValue == null || double.IsNaN(h.YValue.Value) || h.XValue <= start || h.XValue > end)
                {
                    continue;
                }
                // Each H takes the first Q, in list order, whose time lies within 10 seconds
                // either way. An H with no such Q, or with a missing or NaN Q, adds no pair.
                IDataSeriesValuePair q = qPairs.FirstOrDefault(f => Math.Abs((f.XValue - h.XValue).TotalSeconds) <= 10);
                if (q != null && q.YValue != null && !double.IsNaN(q.YValue.Value))
                {
                    pairs.Add(new double[] { h.YValue.Value, q.YValue.Value });
                }
            }
            return pairs;
        }

        /// <summary>
        /// Least squares on ln Q = ln C + n·ln(H − h0). Pairs with H − h0 &lt;= 0 are left out and flagged.
        /// Returns null when the fit cannot be made.
        /// </summary>
        private IRatingCurveSegment _FitSegment(string key, List<double[]> pairs, double level, double h0)
        {
            // The flag counts every pair of the band at or below h0, including those dropped on
            // the next line.
            bool negative = pairs.Any(p => p[0] - h0 <= 0);
            // Logarithms need positive arguments, so pairs with H <= h0 or Q <= 0 are dropped.
            // Fewer than two remaining points cannot define a line.
            List<double[]> used = pairs.Where(p => p[0] - h0 > 0 && p[1] > 0).ToList();
            if (used.Count < 2)
            {
                return null;
            }
            double[] x = used.Select(p => Math.Log(p[0] - h0)).ToArray();
            double[] y = used.Select(p => Math.Log(p[1])).ToArray();
            double mx = x.Average(), my = y.Average(), sxx = 0, sxy = 0, syy = 0;
            for (int i = 0; i < x.Length; i++)
            {
                sxx += (x[i] - mx) * (x[i] - mx);
                sxy += (x[i] - mx) * (y[i] - my);
                syy += (y[i] - my) * (y[i] - my);
            }
            // Slope n = Sxy/Sxx and intercept ln C = mean(y) − n·mean(x). Example: (H − h0, Q) =
            // (1, 2) and (e, 2e) give x = 0 and 1, y = ln 2 and 1 + ln 2, so n = 1, C = 2 and R² =
            // 1.
            double n = sxy / sxx;
            double c = Math.Exp(my - n * mx);
            double r2 = sxy * sxy / (sxx * syy);
            // Equal x values make Sxx zero and equal y values make Syy zero. Either case gives a
            // NaN R², which is treated as no fit.
            if (double.IsNaN(r2) || double.IsInfinity(c) || double.IsNaN(c))
            {
                return null;
            }
            // The new segment comes from the gauge module's list and carries this form's rating
            // curve id and the period start as its date.
            IRatingCurveSegment segment = _gaugeModule.RatingCurveSegmentList.CreateNew();
            segment.RatingCurveId = _ratingCurveId;
            segment.DateTime = DateTime.Parse(key);
            segment.Level = level;
            segment.H0Value = h0;
            segment.CValue = c;
            segment.nValue = n;
            segment.R2Value = r2;
            segment.ObservNumber = used.Count;
            segment.IsContainNegative = negative;
            // The plot shows only the pairs used in the fit.
            segment.ImageInfo = _DrawImage(used, c, n, h0);
            return segment;
        }

        /// <summary>
        /// A small plot of the fitted pairs (H on x, Q on y) and the fitted curve.
        /// </summary>
        private static Bitmap _DrawImage(List<double[]> pairs, double c, double n, double h0)
        {
            Bitmap bmp = new Bitmap(200, 150);
            // The x range is the used H range, and the y top is 10% above the largest Q. Equal H
            // values get a range of 1, so the mapping never divides by zero.
            double xMin = pairs.Min(p => p[0]), xMax = pairs.Max(p => p[0]), yMax = pairs.Max(p => p[1]) * 1.1;
            if (xMax <= xMin)
            {
                xMax = xMin + 1;
            }
            // Maps H to 10..190 px and Q from 140 px (Q = 0) up to 10 px (Q = yMax), with y
            // pointing down. y is clamped to −10..160, so curve points far off the scale stay near
            // the plot.
            Func<double, double, PointF> toPoint = (h, q) => new PointF(
                (float)(10 + (h - xMin) / (xMax - xMin) * 180),
                (float)Math.Max(-10, Math.Min(160, 140 - q / yMax * 130)));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 10, 10, 180, 130);
                foreach (double[] p in pairs)
                {
                    PointF pt = toPoint(p[0], p[1]);
                    g.FillEllipse(Brushes.SteelBlue, pt.X - 2, pt.Y - 2, 4, 4);
                }
                // Samples 41 evenly spaced H values from xMin to xMax. Every used H is above h0,
                // so each sampled H − h0 is positive.
                PointF[] curve = Enumerable.Range(0, 41)
                    .Select(i => xMin + (xMax - xMin) * i / 40)
                    .Select(h => toPoint(h, c * Math.Pow(h - h0, n))).ToArray();
                g.DrawLines(Pens.Red, curve);
            }
            return bmp;
        }

        #endregion

        #region dispose
        protected override void Dispose(bool disposing)
        {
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
            this.components = new System.ComponentModel.Container();
            this._lstPeriods = new ListBox();
            this._dgvSegments = new DataGridView();
            this._lblLevel = new Label();
            this._txtLevel = new TextBox();
            this._lblH0 = new Label();
            this._txtH0 = new TextBox();
            this._btnAdd = new Button();
            this._btnRemove = new Button();
            this._picImage = new PictureBox();
            this._btnOK = new Button();
            this._btnCancel = new Button();
            this.SuspendLayout();
            // 
            // _lstPeriods
            // 
            this._lstPeriods.Location = new Point(8, 8);
            this._lstPeriods.Name = "_lstPeriods";
            this._lstPeriods.Size = new Size(180, 370);
            this._lstPeriods.SelectedIndexChanged += new EventHandler(this._LstPeriods_SelectedIndexChanged);
            // 
            // _dgvSegments
            // 
            this._dgvSegments.AllowUserToAddRows = false;
            this._dgvSegments.AllowUserToDeleteRows = false;
            this._dgvSegments.ReadOnly = true;
            this._dgvSegments.RowHeadersVisible = false;
            this._dgvSegments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dgvSegments.MultiSelect = false;
            this._dgvSegments.Location = new Point(196, 8);
            this._dgvSegments.Name = "_dgvSegments";
            this._dgvSegments.Size = new Size(476, 180);
            this._dgvSegments.ColumnCount = 7;
            string[] headers = { Tools.Tootip_Level, Tools.Tootip_H0, "C", "n", "R²", "N", string.Empty };
            for (int i = 0; i < headers.Length; i++)
            {
                this._dgvSegments.Columns[i].HeaderText = headers[i];
                this._dgvSegments.Columns[i].Width = i == 6 ? 80 : 64;
            }
            this._dgvSegments.SelectionChanged += new EventHandler(this._DgvSegments_SelectionChanged);
            // 
            // _lblLevel
            // 
            this._lblLevel.AutoSize = true;
            this._lblLevel.Location = new Point(196, 199);
            this._lblLevel.Name = "_lblLevel";
            this._lblLevel.Text = Tools.Tootip_Level;
            // 
            // _txtLevel
            // 
            this._txtLevel.Location = new Point(270, 196);
            this._txtLevel.Name = "_txtLevel";
            this._txtLevel.Size = new Size(70, 20);
            // 
            // _lblH0
            // 
            this._lblH0.AutoSize = true;
            this._lblH0.Location = new Point(350, 199);
            this._lblH0.Name = "_lblH0";
            this._lblH0.Text = Tools.Tootip_H0;
            // 
            // _txtH0
            // 
            this._txtH0.Location = new Point(380, 196);
            this._txtH0.Name = "_txtH0";
            this._txtH0.Size = new Size(70, 20);
            // 
            // _btnAdd
            // 
            this._btnAdd.Location = new Point(460, 194);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new Size(100, 25);
            this._btnAdd.Text = Tools.ToolTip_AddButton;
            this._btnAdd.Click += new EventHandler(this._BtnAdd_Click);
            // 
            // _btnRemove
            // 
            this._btnRemove.Location = new Point(572, 194);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new Size(100, 25);
            this._btnRemove.Text = Tools.ToolTip_RemoveButton;
            this._btnRemove.Click += new EventHandler(this._BtnRemove_Click);
            // 
            // _picImage
            // 
            this._picImage.BorderStyle = BorderStyle.FixedSingle;
            this._picImage.Location = new Point(196, 228);
            this._picImage.Name = "_picImage";
            this._picImage.Size = new Size(202, 152);
            // 
            // _btnOK
            // 
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new Point(516, 355);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new Size(75, 25);
            this._btnOK.Text = "OK";
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new Point(597, 355);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new Size(75, 25);
            this._btnCancel.Text = "Cancel";
            // 
            // EditRatingCurveForm
            // 
            this.CancelButton = this._btnCancel;
            this.ClientSize = new Size(680, 388);
            this.Controls.AddRange(new Control[] { this._lstPeriods, this._dgvSegments, this._lblLevel, this._txtLevel,
                this._lblH0, this._txtH0, this._btnAdd, this._btnRemove, this._picImage, this._btnOK, this._btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditRatingCurveForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Tools.EditRatingCurve_Caption;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region members
        private IGaugeModule _gaugeModule;
        /// <summary>
        /// Stored on every segment that _FitSegment creates.
        /// </summary>
        private object _ratingCurveId;
        private IDataSeries _hApprovedDS;
        private IDataSeries _qApprovedDS;
        /// <summary>
        /// After the constructor only values are replaced here; no key is added or removed.
        /// </summary>
        private Dictionary<string, List<IRatingCurveSegment>> _rcParamDic = new Dictionary<string, List<IRatingCurveSegment>>();

        private System.ComponentModel.IContainer components = null;
        private ListBox _lstPeriods;
        private DataGridView _dgvSegments;
        private Label _lblLevel;
        private TextBox _txtLevel;
        private Label _lblH0;
        private TextBox _txtH0;
        private Button _btnAdd;
        private Button _btnRemove;
        private PictureBox _picImage;
        private Button _btnOK;
        private Button _btnCancel;
        #endregion
    }
}
