using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells which cell of the spreadsheet to import is empty (e.g. "B3").
    /// </summary>
    public class DataEmptyMessageForm : Form
    {
        public DataEmptyMessageForm(string cell)
        {
            InitializeComponent();
            _lblMessage.Text = string.Format(Tools.ParameterEmpty, "The value of cell " + cell);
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
            Text = Tools.Input_Error;
        }
        #endregion

        #region members
        private Label _lblMessage;
        private Button _btnOK;
        #endregion
    }
}
