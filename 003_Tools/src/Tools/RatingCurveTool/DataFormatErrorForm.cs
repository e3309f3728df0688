using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells that a cell of the spreadsheet to import holds a value of the wrong kind (no number, no date).
    /// </summary>
    public class DataFormatErrorForm : Form
    {
        public DataFormatErrorForm(string value, string cell, string kind)
        {
            InitializeComponent();
            _lblMessage.Text = string.Format("{0}\n'{1}' in cell {2} is not a valid {3}.", Tools.Invalid_Data, value, cell, kind);
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblMessage = new Label { Name = "_lblMessage", Location = new Point(12, 12), Size = new Size(300, 40) };
            _btnOK = new Button { Name = "_btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(237, 60) };
            Controls.AddRange(new Control[] { _lblMessage, _btnOK });
            AcceptButton = CancelButton = _btnOK;
            ClientSize = new Size(324, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Tools.DataFormatError_Caption;
        }
        #endregion

        #region members
        private Label _lblMessage;
        private Button _btnOK;
        #endregion
    }
}
