/*
 * Base dialog for the import's error messages: subclasses pass the message and caption to the
 * protected constructor. The single OK button is both the accept and the cancel button, so Enter
 * and Escape both close the dialog with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// A message about the spreadsheet to import, with an OK button: the layout the import's error forms share.
    /// </summary>
    public class DataMessageForm : Form
    {
        protected DataMessageForm(string message, string caption)
        {
            InitializeComponent();
            _lblMessage.Text = message;
            Text = caption;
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
        }
        #endregion

        #region members
        private Label _lblMessage;
        private Button _btnOK;
        #endregion
    }
}
