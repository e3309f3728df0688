/*
 * Shows a date picker limited to the given min and max and starting at min; the caller reads
 * Period after the dialog returns OK. The OK and Cancel buttons close the dialog through their
 * DialogResult, without a click handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Asks the start date of a new period, between the first and the last date of the record.
    /// </summary>
    public class AddPeriodForm : Form
    {
        public AddPeriodForm(DateTime min, DateTime max)
        {
            InitializeComponent();
            // The range is set before Value, so the start value min is already inside the range
            // when it is assigned.
            _dtpPeriod.MinDate = min;
            _dtpPeriod.MaxDate = max;
            _dtpPeriod.Value = min;
        }

        public DateTime Period
        {
            get { return _dtpPeriod.Value; }
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _dtpPeriod = new DateTimePicker { Name = "_dtpPeriod", Format = DateTimePickerFormat.Short, Location = new Point(12, 12), Width = 260 };
            _btnOK = new Button { Name = "_btnOK", Text = Tools.ToolTip_AddButton, DialogResult = DialogResult.OK, Location = new Point(116, 48) };
            _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 48) };
            Controls.AddRange(new Control[] { _dtpPeriod, _btnOK, _btnCancel });
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(284, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add period";
        }
        #endregion

        #region members
        private DateTimePicker _dtpPeriod;
        private Button _btnOK;
        private Button _btnCancel;
        #endregion
    }
}
