/*
 * Asks for the format of a date the import cannot read and shows the sample in the label; the
 * caller reads the trimmed Format after OK. The box starts with a day/month/year pattern, so OK
 * without typing returns that pattern.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Asks the format of a date the spreadsheet import cannot read (e.g. "dd/MM/yyyy" for "31/01/2020").
    /// </summary>
    public class DateFormatForm : Form
    {
        public DateFormatForm(string sample)
        {
            InitializeComponent();
            _lblMessage.Text = string.Format("Enter the format of the date '{0}':", sample);
        }

        public string Format
        {
            get { return _txtFormat.Text.Trim(); }
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblMessage = new Label { Name = "_lblMessage", Location = new Point(12, 9), Size = new Size(300, 18) };
            _txtFormat = new TextBox { Name = "_txtFormat", Location = new Point(12, 30), Width = 300, Text = "dd/MM/yyyy" };
            _btnOK = new Button { Name = "_btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 64) };
            _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
            Controls.AddRange(new Control[] { _lblMessage, _txtFormat, _btnOK, _btnCancel });
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(324, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Date format";
        }
        #endregion

        #region members
        private Label _lblMessage;
        private TextBox _txtFormat;
        private Button _btnOK;
        private Button _btnCancel;
        #endregion
    }
}
