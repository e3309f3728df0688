/*
 * Shows a fixed error text above a read-only grid bound to the given segment list, so each public
 * property of RatingCurveSegmentFormat appears as a column. The one OK button closes the dialog on
 * Enter or Escape.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells that the time series of the rating curve were deleted and lists its segments (period, level, coefficients).
    /// </summary>
    public class ESErrorForm : Form
    {
        public ESErrorForm(List<RatingCurveSegmentFormat> segments)
        {
            InitializeComponent();
            _dgvSegments.DataSource = segments;
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblMessage = new Label { Name = "_lblMessage", Location = new Point(12, 9), Size = new Size(400, 45), Text = Tools.RelationTSDeleted_Error };
            _dgvSegments = new DataGridView
            {
                Name = "_dgvSegments", Location = new Point(12, 58), Size = new Size(400, 160), ReadOnly = true,
                AllowUserToAddRows = false, RowHeadersVisible = false, BackgroundColor = Color.White,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _btnOK = new Button { Name = "_btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(337, 228) };
            Controls.AddRange(new Control[] { _lblMessage, _dgvSegments, _btnOK });
            AcceptButton = CancelButton = _btnOK;
            ClientSize = new Size(424, 263);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Tools.Error_Caption;
        }
        #endregion

        #region members
        private Label _lblMessage;
        private DataGridView _dgvSegments;
        private Button _btnOK;
        #endregion
    }
}
