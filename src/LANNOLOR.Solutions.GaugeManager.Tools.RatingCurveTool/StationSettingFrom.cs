/*
 * A modal dialog that lists the workspace's point feature classes by name and, once one is picked,
 * that class's attributes. The caller shows it and then reads the choices back through StreamGauge
 * and Attribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.GISManager.Interfaces.Enumerations;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Picks the stream gauge layer (a point feature class of the workspace) and its gauge attribute.
    /// </summary>
    public class StationSettingFrom : Form
    {
        /// <summary>
        /// Holds the point feature classes in the same order as the names in _cbxStreamGauge, so
        /// the combo's SelectedIndex is also an index into this list.
        /// </summary>
        private IList<IFeatureClass> _featureClasses;

        public StationSettingFrom(IShell shell, string streamGauge, string attribute)
        {
            InitializeComponent();
            // The GIS module must be registered with the application, or gisModule is null and the
            // next line fails.
            IGISModule gisModule = shell.Application.Modules.Get(typeof(IGISModule)) as IGISModule;
            _featureClasses = gisModule.FeatureClassList.FetchAll().Where(fc => fc.GeometryType == GeometryType.Point).ToList();
            _cbxStreamGauge.Items.AddRange(_featureClasses.Select(fc => fc.Name).ToArray());
            // Selecting the gauge fires _CbxStreamGauge_SelectedIndexChanged, which fills the
            // attribute list. That is why this line must come before the attribute is selected.
            _cbxStreamGauge.SelectedItem = streamGauge;
            // This selection only takes effect if the attribute is among the attributes of the
            // gauge selected above.
            _cbxAttribute.SelectedItem = attribute;
        }

        /// <summary>
        /// Null while no feature class is selected.
        /// </summary>
        public string StreamGauge
        {
            get { return _cbxStreamGauge.SelectedItem as string; }
        }

        public string Attribute
        {
            get { return _cbxAttribute.SelectedItem as string; }
        }

        private void _CbxStreamGauge_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cbxAttribute.Items.Clear();
            // Replaces the attribute choices with those of the newly picked feature class, so any
            // earlier attribute selection is dropped.
            _cbxAttribute.Items.AddRange(_featureClasses[_cbxStreamGauge.SelectedIndex].Attributes.ToArray());
        }

        #region WindowsFormDesigner
        private void InitializeComponent()
        {
            _lblStreamGauge = new Label { Name = "_lblStreamGauge", Text = Tools.PropertyName_StreamGauge, Location = new Point(12, 9), AutoSize = true };
            _cbxStreamGauge = new ComboBox { Name = "_cbxStreamGauge", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 30), Width = 300 };
            _lblAttribute = new Label { Name = "_lblAttribute", Text = Tools.PropertyName_Attribute, Location = new Point(12, 62), AutoSize = true };
            _cbxAttribute = new ComboBox { Name = "_cbxAttribute", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 83), Width = 300 };
            _btnOK = new Button { Name = "_btnOK", Text = "OK", DialogResult = System.Windows.Forms.DialogResult.OK, Location = new Point(156, 120) };
            _btnCancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = System.Windows.Forms.DialogResult.Cancel, Location = new Point(237, 120) };
            _cbxStreamGauge.SelectedIndexChanged += _CbxStreamGauge_SelectedIndexChanged;
            Controls.AddRange(new Control[] { _lblStreamGauge, _cbxStreamGauge, _lblAttribute, _cbxAttribute, _btnOK, _btnCancel });
            AcceptButton = _btnOK;
            CancelButton = _btnCancel;
            ClientSize = new Size(324, 156);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowIcon = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Tools.Category_PropertyCategory;
        }
        #endregion

        #region members
        private Label _lblStreamGauge;
        private ComboBox _cbxStreamGauge;
        private Label _lblAttribute;
        private ComboBox _cbxAttribute;
        private Button _btnOK;
        private Button _btnCancel;
        #endregion
    }
}
