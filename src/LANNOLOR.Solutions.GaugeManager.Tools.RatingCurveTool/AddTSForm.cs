/*
 * Asks for one trimmed name and returns OK only when _BtnOK_Click accepts it. Cancel closes
 * through its DialogResult. The parameterless constructor asks for a time series path and turns on
 * the path check, while the captioned constructor accepts any non-empty name.
 */
using System.Drawing;
using System.Windows.Forms;
using Message = LANNOLOR.Solutions.Generic.Message;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Asks a name: a new time series path "group/name", or, with a caption, the name the caption asks (e.g. a spreadsheet).
    /// </summary>
    public class AddTSForm : Form
    {
        private bool _isPath;

        /// <summary>
        /// Chains to the captioned constructor first, so _isPath is set after the controls and
        /// caption are in place.
        /// </summary>
        public AddTSForm() : this("New time series (group/name)")
        {
            _isPath = true;
        }

        public AddTSForm(string caption)
        {
            InitializeComponent();
            Text = _lblName.Text = caption;
        }

        public string TSName
        {
            get { return _txtName.Text.Trim(); }
        }

        private void _BtnOK_Click(object sender, System.EventArgs e)
        {
            // Empty input is refused in both modes. In path mode the name also needs a '/' that is
            // not the last character, so "group/name" passes while "name" and "group/" show the
            // warning and keep the dialog open.
            if (TSName.Length == 0 || (_isPath && (TSName.LastIndexOf('/') < 0 || TSName.EndsWith("/"))))
            {
                Message.ShowWarningDialog(Tools.Warning_TSPath, Tools.Warning_Caption);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblName = new Label { Name = "_lblName", Location = new Point(12, 9), AutoSize = true };
            _txtName = new TextBox { Name = "_txtName", Location = new Point(12, 30), Width = 300 };
            _btnOK = new Button { Name = "_btnOK", Text = "OK", Location = new Point(156, 64) };
            _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
            _btnOK.Click += _BtnOK_Click;
            Controls.AddRange(new Control[] { _lblName, _txtName, _btnOK, _btnCancel });
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(324, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
        #endregion

        #region members
        private Label _lblName;
        private TextBox _txtName;
        private Button _btnOK;
        private Button _btnCancel;
        #endregion
    }
}
