namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    partial class RatingCurveDataview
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RatingCurveDataview));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this._btnMenu = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this._btnCharMenu = new System.Windows.Forms.Button();
            this._pnlTSChart = new System.Windows.Forms.Panel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this._btnScatterMenu = new System.Windows.Forms.Button();
            this._pnlScatter = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this._tablePanel = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this._lstPeriods = new System.Windows.Forms.ListBox();
            this._btnEditPeriod = new System.Windows.Forms.Button();
            this._lblSecion2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.splitter4 = new System.Windows.Forms.Splitter();
            this.panel5 = new System.Windows.Forms.Panel();
            this._btnUpdate = new System.Windows.Forms.Button();
            this._dGVSegments = new System.Windows.Forms.DataGridView();
            this._bindingSourceSegments = new System.Windows.Forms.BindingSource(this.components);
            this._btnCaculate = new System.Windows.Forms.Button();
            this._btnSave = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._lbCaculate = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.panel4 = new System.Windows.Forms.Panel();
            this._btnDelete = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._btnNewRC = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._btnEditRC = new System.Windows.Forms.Button();
            this._comRatingCurve = new System.Windows.Forms.ComboBox();
            this._contextMenuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._menuSettings = new System.Windows.Forms.ToolStripMenuItem();
            this._menuUpdateAll = new System.Windows.Forms.ToolStripMenuItem();
            this._contestMenuChart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._itemRawValue = new System.Windows.Forms.ToolStripMenuItem();
            this._itemApprovedValue = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._itemHideLegend = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenuScatter = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._itemRawScatter = new System.Windows.Forms.ToolStripMenuItem();
            this._itemApprovedSc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._itemColor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._itemRating = new System.Windows.Forms.ToolStripMenuItem();
            this._itemQ = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this._itemHideScatterLegend = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenuUpdate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._tsMenuApply = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._tsMenuAddTs = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.period = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.level = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coefficients = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dGVSegments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSourceSegments)).BeginInit();
            this.panel4.SuspendLayout();
            this._contextMenuMain.SuspendLayout();
            this._contestMenuChart.SuspendLayout();
            this._contextMenuScatter.SuspendLayout();
            this._contextMenuUpdate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.SteelBlue;
            this.panel1.Controls.Add(this._btnMenu);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(880, 30);
            this.panel1.TabIndex = 1;
            // 
            // _btnMenu
            // 
            this._btnMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnMenu.ForeColor = System.Drawing.Color.SteelBlue;
            this._btnMenu.Image = Tools.MoreOptionsButton;
            this._btnMenu.Location = new System.Drawing.Point(838, 2);
            this._btnMenu.Name = "_btnMenu";
            this._btnMenu.Size = new System.Drawing.Size(31, 23);
            this._btnMenu.TabIndex = 1;
            this._btnMenu.UseVisualStyleBackColor = true;
            this._btnMenu.Click += new System.EventHandler(this._BtnMenu_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.SteelBlue;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Rating curve";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Controls.Add(this.splitter2);
            this.panel2.Controls.Add(this._tablePanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(330, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(550, 560);
            this.panel2.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(550, 280);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this._btnCharMenu);
            this.tabPage1.Controls.Add(this._pnlTSChart);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(542, 254);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Time series";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // _btnCharMenu
            // 
            this._btnCharMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnCharMenu.BackColor = System.Drawing.Color.White;
            this._btnCharMenu.Enabled = false;
            this._btnCharMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCharMenu.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnCharMenu.Image = Tools.Menu;
            this._btnCharMenu.Location = new System.Drawing.Point(1, 231);
            this._btnCharMenu.Name = "_btnCharMenu";
            this._btnCharMenu.Size = new System.Drawing.Size(24, 23);
            this._btnCharMenu.TabIndex = 1;
            this._btnCharMenu.UseVisualStyleBackColor = false;
            this._btnCharMenu.Click += new System.EventHandler(this._BtnCharMenu_Click);
            // 
            // _pnlTSChart
            // 
            this._pnlTSChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlTSChart.Location = new System.Drawing.Point(27, 3);
            this._pnlTSChart.Name = "_pnlTSChart";
            this._pnlTSChart.Size = new System.Drawing.Size(512, 248);
            this._pnlTSChart.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this._btnScatterMenu);
            this.tabPage2.Controls.Add(this._pnlScatter);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(542, 254);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Scatter";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // _btnScatterMenu
            // 
            this._btnScatterMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnScatterMenu.BackColor = System.Drawing.Color.White;
            this._btnScatterMenu.Enabled = false;
            this._btnScatterMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnScatterMenu.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnScatterMenu.Image = Tools.Menu;
            this._btnScatterMenu.Location = new System.Drawing.Point(0, 231);
            this._btnScatterMenu.Name = "_btnScatterMenu";
            this._btnScatterMenu.Size = new System.Drawing.Size(24, 23);
            this._btnScatterMenu.TabIndex = 3;
            this._btnScatterMenu.UseVisualStyleBackColor = false;
            this._btnScatterMenu.Click += new System.EventHandler(this._BtnScatterMenu_Click);
            // 
            // _pnlScatter
            // 
            this._pnlScatter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pnlScatter.Location = new System.Drawing.Point(26, 3);
            this._pnlScatter.Name = "_pnlScatter";
            this._pnlScatter.Size = new System.Drawing.Size(527, 251);
            this._pnlScatter.TabIndex = 2;
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.Control;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(0, 280);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(550, 3);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            // 
            // _tablePanel
            // 
            this._tablePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._tablePanel.Location = new System.Drawing.Point(0, 283);
            this._tablePanel.Name = "_tablePanel";
            this._tablePanel.Size = new System.Drawing.Size(550, 277);
            this._tablePanel.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.Location = new System.Drawing.Point(327, 30);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 560);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Controls.Add(this.splitter4);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.splitter3);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 30);
            this.panel3.MaximumSize = new System.Drawing.Size(10000, 10000);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(327, 560);
            this.panel3.TabIndex = 4;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this._lstPeriods);
            this.panel6.Controls.Add(this._btnEditPeriod);
            this.panel6.Controls.Add(this._lblSecion2);
            this.panel6.Controls.Add(this.label5);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 127);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(327, 165);
            this.panel6.TabIndex = 4;
            // 
            // _lstPeriods
            // 
            this._lstPeriods.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lstPeriods.FormattingEnabled = true;
            this._lstPeriods.Location = new System.Drawing.Point(25, 54);
            this._lstPeriods.Name = "_lstPeriods";
            this._lstPeriods.Size = new System.Drawing.Size(269, 108);
            this._lstPeriods.TabIndex = 12;
            this._lstPeriods.Visible = false;
            // 
            // _btnEditPeriod
            // 
            this._btnEditPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnEditPeriod.Enabled = false;
            this._btnEditPeriod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnEditPeriod.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnEditPeriod.Image = Tools.Edit1;
            this._btnEditPeriod.Location = new System.Drawing.Point(275, 3);
            this._btnEditPeriod.Name = "_btnEditPeriod";
            this._btnEditPeriod.Size = new System.Drawing.Size(21, 21);
            this._btnEditPeriod.TabIndex = 11;
            this._btnEditPeriod.UseVisualStyleBackColor = true;
            this._btnEditPeriod.Click += new System.EventHandler(this._BtnEditPeriod_Click);
            // 
            // _lblSecion2
            // 
            this._lblSecion2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblSecion2.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this._lblSecion2.Location = new System.Drawing.Point(24, 28);
            this._lblSecion2.Name = "_lblSecion2";
            this._lblSecion2.Size = new System.Drawing.Size(207, 38);
            this._lblSecion2.TabIndex = 10;
            this._lblSecion2.Text = "Click the pencil to create and edit periods";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(11, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(171, 15);
            this.label5.TabIndex = 9;
            this.label5.Text = "2. Identify distinct periods";
            // 
            // splitter4
            // 
            this.splitter4.BackColor = System.Drawing.SystemColors.Control;
            this.splitter4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter4.Location = new System.Drawing.Point(0, 292);
            this.splitter4.Name = "splitter4";
            this.splitter4.Size = new System.Drawing.Size(327, 3);
            this.splitter4.TabIndex = 3;
            this.splitter4.TabStop = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this._btnUpdate);
            this.panel5.Controls.Add(this._dGVSegments);
            this.panel5.Controls.Add(this._btnCaculate);
            this.panel5.Controls.Add(this._btnSave);
            this.panel5.Controls.Add(this.groupBox2);
            this.panel5.Controls.Add(this._lbCaculate);
            this.panel5.Controls.Add(this.label7);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 295);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(327, 265);
            this.panel5.TabIndex = 2;
            // 
            // _btnUpdate
            // 
            this._btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnUpdate.BackColor = System.Drawing.Color.White;
            this._btnUpdate.Enabled = false;
            this._btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnUpdate.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnUpdate.Image = Tools.Menu;
            this._btnUpdate.Location = new System.Drawing.Point(200, 228);
            this._btnUpdate.Name = "_btnUpdate";
            this._btnUpdate.Size = new System.Drawing.Size(24, 23);
            this._btnUpdate.TabIndex = 19;
            this._btnUpdate.UseVisualStyleBackColor = false;
            this._btnUpdate.Click += new System.EventHandler(this._BtnUpdate_Click);
            // 
            // _dGVSegments
            // 
            this._dGVSegments.AllowUserToAddRows = false;
            this._dGVSegments.AllowUserToDeleteRows = false;
            this._dGVSegments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dGVSegments.AutoGenerateColumns = false;
            this._dGVSegments.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dGVSegments.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this._dGVSegments.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dGVSegments.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.period,
            this.level,
            this.coefficients});
            this._dGVSegments.DataSource = this._bindingSourceSegments;
            this._dGVSegments.Location = new System.Drawing.Point(25, 41);
            this._dGVSegments.Name = "_dGVSegments";
            this._dGVSegments.ReadOnly = true;
            this._dGVSegments.RowHeadersVisible = false;
            dataGridViewCellStyle1.Format = "N2";
            dataGridViewCellStyle1.NullValue = null;
            this._dGVSegments.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this._dGVSegments.Size = new System.Drawing.Size(269, 150);
            this._dGVSegments.TabIndex = 18;
            this._dGVSegments.Visible = false;
            // 
            // _btnCaculate
            // 
            this._btnCaculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCaculate.Enabled = false;
            this._btnCaculate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCaculate.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnCaculate.Image = Tools.Edit1;
            this._btnCaculate.Location = new System.Drawing.Point(275, 5);
            this._btnCaculate.Name = "_btnCaculate";
            this._btnCaculate.Size = new System.Drawing.Size(21, 21);
            this._btnCaculate.TabIndex = 12;
            this._btnCaculate.UseVisualStyleBackColor = true;
            this._btnCaculate.Click += new System.EventHandler(this._BtnCaculate_Click);
            // 
            // _btnSave
            // 
            this._btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._btnSave.Enabled = false;
            this._btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnSave.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnSave.Image = ((System.Drawing.Image)(resources.GetObject("_btnSave.Image")));
            this._btnSave.Location = new System.Drawing.Point(139, 223);
            this._btnSave.MaximumSize = new System.Drawing.Size(32, 32);
            this._btnSave.MinimumSize = new System.Drawing.Size(32, 32);
            this._btnSave.Name = "_btnSave";
            this._btnSave.Size = new System.Drawing.Size(32, 32);
            this._btnSave.TabIndex = 16;
            this._btnSave.UseVisualStyleBackColor = true;
            this._btnSave.Click += new System.EventHandler(this._BtnSave_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(9, 210);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(306, 2);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            // 
            // _lbCaculate
            // 
            this._lbCaculate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lbCaculate.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this._lbCaculate.Location = new System.Drawing.Point(24, 29);
            this._lbCaculate.Name = "_lbCaculate";
            this._lbCaculate.Size = new System.Drawing.Size(207, 38);
            this._lbCaculate.TabIndex = 13;
            this._lbCaculate.Text = "Click the pencil to create the rating curve";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(11, 7);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(169, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "3. Calculate rating curves";
            // 
            // splitter3
            // 
            this.splitter3.BackColor = System.Drawing.SystemColors.Control;
            this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter3.Location = new System.Drawing.Point(0, 124);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(327, 3);
            this.splitter3.TabIndex = 1;
            this.splitter3.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this._btnDelete);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label2);
            this.panel4.Controls.Add(this._btnNewRC);
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Controls.Add(this._btnEditRC);
            this.panel4.Controls.Add(this._comRatingCurve);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.MaximumSize = new System.Drawing.Size(10000, 10000);
            this.panel4.MinimumSize = new System.Drawing.Size(277, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(327, 124);
            this.panel4.TabIndex = 0;
            // 
            // _btnDelete
            // 
            this._btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnDelete.Enabled = false;
            this._btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnDelete.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnDelete.Image = Tools.Delete;
            this._btnDelete.Location = new System.Drawing.Point(299, 14);
            this._btnDelete.Name = "_btnDelete";
            this._btnDelete.Size = new System.Drawing.Size(21, 21);
            this._btnDelete.TabIndex = 9;
            this._btnDelete.UseVisualStyleBackColor = true;
            this._btnDelete.Click += new System.EventHandler(this._BtnDelete_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.label3.Location = new System.Drawing.Point(24, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(207, 38);
            this.label3.TabIndex = 8;
            this.label3.Text = "Clear the raw data by editing the table in the down-right part";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(11, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "1. Remove spikes";
            // 
            // _btnNewRC
            // 
            this._btnNewRC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnNewRC.Enabled = false;
            this._btnNewRC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnNewRC.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnNewRC.Image = Tools.AddRating;
            this._btnNewRC.Location = new System.Drawing.Point(274, 13);
            this._btnNewRC.Name = "_btnNewRC";
            this._btnNewRC.Size = new System.Drawing.Size(20, 20);
            this._btnNewRC.TabIndex = 6;
            this._btnNewRC.UseVisualStyleBackColor = true;
            this._btnNewRC.Click += new System.EventHandler(this._BtnNewRC_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(6, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(274, 2);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // _btnEditRC
            // 
            this._btnEditRC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnEditRC.Enabled = false;
            this._btnEditRC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnEditRC.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this._btnEditRC.Image = Tools.Edit1;
            this._btnEditRC.Location = new System.Drawing.Point(250, 12);
            this._btnEditRC.Name = "_btnEditRC";
            this._btnEditRC.Size = new System.Drawing.Size(21, 21);
            this._btnEditRC.TabIndex = 4;
            this._btnEditRC.UseVisualStyleBackColor = true;
            this._btnEditRC.Click += new System.EventHandler(this._BtnEditRC_Click);
            // 
            // _comRatingCurve
            // 
            this._comRatingCurve.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comRatingCurve.FormattingEnabled = true;
            this._comRatingCurve.Location = new System.Drawing.Point(25, 14);
            this._comRatingCurve.Name = "_comRatingCurve";
            this._comRatingCurve.Size = new System.Drawing.Size(217, 21);
            this._comRatingCurve.TabIndex = 3;
            this._comRatingCurve.Text = "< empty >";
            this._comRatingCurve.SelectedIndexChanged += new System.EventHandler(this._ComRatingCurve_SelectedIndexChanged);
            // 
            // _contextMenuMain
            // 
            this._contextMenuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuSettings,
            this._menuUpdateAll});
            this._contextMenuMain.Name = "_contextMenu";
            this._contextMenuMain.Size = new System.Drawing.Size(128, 48);
            // 
            // _menuSettings
            // 
            this._menuSettings.Name = "_menuSettings";
            this._menuSettings.Size = new System.Drawing.Size(127, 22);
            this._menuSettings.Text = "Settings...";
            this._menuSettings.Click += new System.EventHandler(this._MenuSettings_Click);
            // 
            // _menuUpdateAll
            // 
            this._menuUpdateAll.Name = "_menuUpdateAll";
            this._menuUpdateAll.Size = new System.Drawing.Size(127, 22);
            this._menuUpdateAll.Text = "Update all";
            // 
            // _contestMenuChart
            // 
            this._contestMenuChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._itemRawValue,
            this._itemApprovedValue,
            this.toolStripSeparator1,
            this._itemHideLegend});
            this._contestMenuChart.Name = "_contextMenu";
            this._contestMenuChart.Size = new System.Drawing.Size(164, 76);
            // 
            // _itemRawValue
            // 
            this._itemRawValue.Checked = true;
            this._itemRawValue.CheckState = System.Windows.Forms.CheckState.Checked;
            this._itemRawValue.Name = "_itemRawValue";
            this._itemRawValue.Size = new System.Drawing.Size(163, 22);
            this._itemRawValue.Text = "Raw values";
            this._itemRawValue.Click += new System.EventHandler(this._ItemRawValue_Click);
            // 
            // _itemApprovedValue
            // 
            this._itemApprovedValue.Checked = true;
            this._itemApprovedValue.CheckState = System.Windows.Forms.CheckState.Checked;
            this._itemApprovedValue.Name = "_itemApprovedValue";
            this._itemApprovedValue.Size = new System.Drawing.Size(163, 22);
            this._itemApprovedValue.Text = "Approved Values";
            this._itemApprovedValue.Click += new System.EventHandler(this._ItemApprovedValue_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
            // 
            // _itemHideLegend
            // 
            this._itemHideLegend.Name = "_itemHideLegend";
            this._itemHideLegend.Size = new System.Drawing.Size(163, 22);
            this._itemHideLegend.Text = "Hide legend";
            this._itemHideLegend.Click += new System.EventHandler(this._ItemHideLegend_Click);
            // 
            // _contextMenuScatter
            // 
            this._contextMenuScatter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._itemRawScatter,
            this._itemApprovedSc,
            this.toolStripSeparator2,
            this._itemColor,
            this.toolStripSeparator3,
            this._itemRating,
            this._itemQ,
            this.toolStripSeparator5,
            this._itemHideScatterLegend});
            this._contextMenuScatter.Name = "_contextMenu";
            this._contextMenuScatter.Size = new System.Drawing.Size(177, 154);
            // 
            // _itemRawScatter
            // 
            this._itemRawScatter.Checked = true;
            this._itemRawScatter.CheckState = System.Windows.Forms.CheckState.Checked;
            this._itemRawScatter.Name = "_itemRawScatter";
            this._itemRawScatter.Size = new System.Drawing.Size(176, 22);
            this._itemRawScatter.Text = "Raw values";
            this._itemRawScatter.Click += new System.EventHandler(this._ItemRaw_Click);
            // 
            // _itemApprovedSc
            // 
            this._itemApprovedSc.Checked = true;
            this._itemApprovedSc.CheckState = System.Windows.Forms.CheckState.Checked;
            this._itemApprovedSc.Name = "_itemApprovedSc";
            this._itemApprovedSc.Size = new System.Drawing.Size(176, 22);
            this._itemApprovedSc.Text = "Approved Values";
            this._itemApprovedSc.Click += new System.EventHandler(this._ItemApprovedSc_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(173, 6);
            // 
            // _itemColor
            // 
            this._itemColor.Name = "_itemColor";
            this._itemColor.Size = new System.Drawing.Size(176, 22);
            this._itemColor.Text = "Color code point";
            this._itemColor.Click += new System.EventHandler(this._ItemColor_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(173, 6);
            // 
            // _itemRating
            // 
            this._itemRating.Name = "_itemRating";
            this._itemRating.Size = new System.Drawing.Size(176, 22);
            this._itemRating.Text = "Rating curves";
            this._itemRating.Click += new System.EventHandler(this._ItemRating_Click);
            // 
            // _itemQ
            // 
            this._itemQ.Name = "_itemQ";
            this._itemQ.Size = new System.Drawing.Size(176, 22);
            this._itemQ.Text = "Show Q differences";
            this._itemQ.Click += new System.EventHandler(this._ItemQ_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(173, 6);
            // 
            // _itemHideScatterLegend
            // 
            this._itemHideScatterLegend.Name = "_itemHideScatterLegend";
            this._itemHideScatterLegend.Size = new System.Drawing.Size(176, 22);
            this._itemHideScatterLegend.Text = "Hide legend";
            this._itemHideScatterLegend.Click += new System.EventHandler(this._ItemHideScatterLegend_Click);
            // 
            // _contextMenuUpdate
            // 
            this._contextMenuUpdate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tsMenuApply,
            this.toolStripSeparator4,
            this._tsMenuAddTs});
            this._contextMenuUpdate.Name = "_contextMenu";
            this._contextMenuUpdate.Size = new System.Drawing.Size(179, 76);
            // 
            // _tsMenuApply
            // 
            this._tsMenuApply.Name = "_tsMenuApply";
            this._tsMenuApply.Size = new System.Drawing.Size(178, 22);
            this._tsMenuApply.Text = "Apply rating curve";
            this._tsMenuApply.Click += new System.EventHandler(this._TsMenuApply_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(175, 6);
            // 
            // _tsMenuAddTs
            // 
            this._tsMenuAddTs.Name = "_tsMenuAddTs";
            this._tsMenuAddTs.Size = new System.Drawing.Size(178, 22);
            this._tsMenuAddTs.Text = "Active Time series...";
            this._tsMenuAddTs.Click += new System.EventHandler(this._TsMenuAddTs_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Period";
            this.dataGridViewTextBoxColumn1.HeaderText = "Period";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 85;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Level";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "Level";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 86;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Collection";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn3.HeaderText = "Coefficients";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 85;
            // 
            // period
            // 
            this.period.DataPropertyName = "Period";
            this.period.HeaderText = "Period";
            this.period.Name = "period";
            this.period.ReadOnly = true;
            // 
            // level
            // 
            this.level.DataPropertyName = "Level";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.level.DefaultCellStyle = dataGridViewCellStyle4;
            this.level.HeaderText = "Level";
            this.level.Name = "level";
            this.level.ReadOnly = true;
            // 
            // coefficients
            // 
            this.coefficients.DataPropertyName = "Collection";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.coefficients.DefaultCellStyle = dataGridViewCellStyle5;
            this.coefficients.HeaderText = "Coefficients";
            this.coefficients.Name = "coefficients";
            this.coefficients.ReadOnly = true;
            // 
            // RatingCurveDataview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "RatingCurveDataview";
            this.Size = new System.Drawing.Size(880, 590);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dGVSegments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bindingSourceSegments)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this._contextMenuMain.ResumeLayout(false);
            this._contestMenuChart.ResumeLayout(false);
            this._contextMenuScatter.ResumeLayout(false);
            this._contextMenuUpdate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button _btnMenu;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel _tablePanel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Splitter splitter4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button _btnEditRC;
        private System.Windows.Forms.ComboBox _comRatingCurve;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button _btnNewRC;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _lblSecion2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label _lbCaculate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button _btnSave;
        private System.Windows.Forms.ContextMenuStrip _contextMenuMain;
        private System.Windows.Forms.ToolStripMenuItem _menuSettings;
        private System.Windows.Forms.ToolStripMenuItem _menuUpdateAll;
        private System.Windows.Forms.Panel _pnlTSChart;
        private System.Windows.Forms.Panel _pnlScatter;
        private System.Windows.Forms.ContextMenuStrip _contestMenuChart;
        private System.Windows.Forms.ToolStripMenuItem _itemRawValue;
        private System.Windows.Forms.ToolStripMenuItem _itemApprovedValue;
        private System.Windows.Forms.Button _btnCaculate;
        private System.Windows.Forms.Button _btnEditPeriod;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button _btnCharMenu;
        private System.Windows.Forms.Button _btnScatterMenu;
        private System.Windows.Forms.ToolStripMenuItem _itemHideLegend;
        private System.Windows.Forms.ContextMenuStrip _contextMenuScatter;
        private System.Windows.Forms.ToolStripMenuItem _itemRawScatter;
        private System.Windows.Forms.ToolStripMenuItem _itemApprovedSc;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _itemColor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _itemRating;
        private System.Windows.Forms.ToolStripMenuItem _itemQ;
        private System.Windows.Forms.ListBox _lstPeriods;
        private System.Windows.Forms.Button _btnDelete;
        private System.Windows.Forms.BindingSource _bindingSourceSegments;
        private System.Windows.Forms.DataGridView _dGVSegments;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.ContextMenuStrip _contextMenuUpdate;
        private System.Windows.Forms.Button _btnUpdate;
        private System.Windows.Forms.ToolStripMenuItem _tsMenuApply;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem _tsMenuAddTs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem _itemHideScatterLegend;
        private System.Windows.Forms.DataGridViewTextBoxColumn period;
        private System.Windows.Forms.DataGridViewTextBoxColumn level;
        private System.Windows.Forms.DataGridViewTextBoxColumn coefficients;
    }
}
