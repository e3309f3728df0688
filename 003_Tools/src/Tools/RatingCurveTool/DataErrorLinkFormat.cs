using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells that the spreadsheet to import does not hold the three columns time, H and Q.
    /// </summary>
    public class DataErrorLinkFormat : Form
    {
        public DataErrorLinkFormat()
        {
            InitializeComponent();
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblMessage = new Label { Name = "_lblMessage", Location = new Point(12, 12), Size = new Size(300, 40), Text = "The spreadsheet must have three columns: time, H and Q." };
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
