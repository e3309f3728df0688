using LANNOLOR.Solutions.Generic.UI.Tools;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    partial class TimeseriesSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeseriesSelector));
            this.pnlListView = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dataGridTimeseriesSelector = new System.Windows.Forms.DataGridView();
            this.Timeseries_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parent_Group = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.queryBuilderTimeseriesSelectorControl = new QueryBuilderTimeseriesSelector();
            this.pnlListView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTimeseriesSelector)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlListView
            // 
            this.pnlListView.Controls.Add(this.btnReset);
            this.pnlListView.Controls.Add(this.btnSelect);
            this.pnlListView.Controls.Add(this.btnCancel);
            this.pnlListView.Controls.Add(this.dataGridTimeseriesSelector);
            resources.ApplyResources(this.pnlListView, "pnlListView");
            this.pnlListView.Name = "pnlListView";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this._BtnReset_Click);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this._BtnSelect_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this._BtnCancel_Click);
            // 
            // dataGridTimeseriesSelector
            // 
            this.dataGridTimeseriesSelector.AllowUserToAddRows = false;
            this.dataGridTimeseriesSelector.AllowUserToDeleteRows = false;
            this.dataGridTimeseriesSelector.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridTimeseriesSelector, "dataGridTimeseriesSelector");
            this.dataGridTimeseriesSelector.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridTimeseriesSelector.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridTimeseriesSelector.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Timeseries_Name,
            this.Parent_Group});
            this.dataGridTimeseriesSelector.MultiSelect = false;
            this.dataGridTimeseriesSelector.Name = "dataGridTimeseriesSelector";
            this.dataGridTimeseriesSelector.ReadOnly = true;
            this.dataGridTimeseriesSelector.RowHeadersVisible = false;
            this.dataGridTimeseriesSelector.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Timeseries_Name
            // 
            resources.ApplyResources(this.Timeseries_Name, "Timeseries_Name");
            this.Timeseries_Name.Name = "Timeseries_Name";
            this.Timeseries_Name.ReadOnly = true;
            // 
            // Parent_Group
            // 
            resources.ApplyResources(this.Parent_Group, "Parent_Group");
            this.Parent_Group.Name = "Parent_Group";
            this.Parent_Group.ReadOnly = true;
            // 
            // queryBuilderTimeseriesSelectorControl
            // 
            this.queryBuilderTimeseriesSelectorControl.CollapsedHeight = 30;
            this.queryBuilderTimeseriesSelectorControl.CollapsedWidth = 331;
            resources.ApplyResources(this.queryBuilderTimeseriesSelectorControl, "queryBuilderTimeseriesSelectorControl");
            this.queryBuilderTimeseriesSelectorControl.IsAssociatedTimeSeries = null;
            this.queryBuilderTimeseriesSelectorControl.IsExpanded = false;
            this.queryBuilderTimeseriesSelectorControl.IsModified = false;
            this.queryBuilderTimeseriesSelectorControl.IsSaveQueryEnabled = true;
            this.queryBuilderTimeseriesSelectorControl.Name = "queryBuilderTimeseriesSelectorControl";
            this.queryBuilderTimeseriesSelectorControl.QuickSearchKeyword = "";
            // 
            // TimeseriesSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlListView);
            this.Controls.Add(this.queryBuilderTimeseriesSelectorControl);
            this.DoubleBuffered = true;
            this.Name = "TimeseriesSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this._TimeseriesSelector_Resize);
            this.pnlListView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridTimeseriesSelector)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlListView;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridView dataGridTimeseriesSelector;
        private System.Windows.Forms.DataGridViewTextBoxColumn Timeseries_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parent_Group;
        private QueryBuilderTimeseriesSelector queryBuilderTimeseriesSelectorControl;
        private System.Windows.Forms.Button btnReset;
    }
}
