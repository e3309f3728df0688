namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    partial class EditPeriodForm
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
            this._rdbFixed = new System.Windows.Forms.RadioButton();
            this._rdbDefined = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this._cbxPeriod = new System.Windows.Forms.ComboBox();
            this._lsbPeriods = new System.Windows.Forms.ListBox();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._lblAdd = new System.Windows.Forms.LinkLabel();
            this._lbRemove = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // _rdbFixed
            // 
            this._rdbFixed.AutoSize = true;
            this._rdbFixed.Checked = true;
            this._rdbFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._rdbFixed.Location = new System.Drawing.Point(12, 5);
            this._rdbFixed.Margin = new System.Windows.Forms.Padding(4);
            this._rdbFixed.Name = "_rdbFixed";
            this._rdbFixed.Size = new System.Drawing.Size(130, 22);
            this._rdbFixed.TabIndex = 0;
            this._rdbFixed.TabStop = true;
            this._rdbFixed.Text = "Fixed periods";
            this._rdbFixed.UseVisualStyleBackColor = true;
            this._rdbFixed.CheckedChanged += new System.EventHandler(this._RdbFixed_CheckedChanged);
            // 
            // _rdbDefined
            // 
            this._rdbDefined.AutoSize = true;
            this._rdbDefined.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._rdbDefined.Location = new System.Drawing.Point(12, 106);
            this._rdbDefined.Margin = new System.Windows.Forms.Padding(4);
            this._rdbDefined.Name = "_rdbDefined";
            this._rdbDefined.Size = new System.Drawing.Size(147, 22);
            this._rdbDefined.TabIndex = 1;
            this._rdbDefined.Text = "Defined periods";
            this._rdbDefined.UseVisualStyleBackColor = true;
            this._rdbDefined.CheckedChanged += new System.EventHandler(this._RdbDefined_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 44);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Start";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 80);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Period";
            // 
            // _dtpStartTime
            // 
            this._dtpStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dtpStartTime.Location = new System.Drawing.Point(88, 43);
            this._dtpStartTime.Margin = new System.Windows.Forms.Padding(4);
            this._dtpStartTime.MaximumSize = new System.Drawing.Size(13332, 10000);
            this._dtpStartTime.MinimumSize = new System.Drawing.Size(197, 20);
            this._dtpStartTime.Name = "_dtpStartTime";
            this._dtpStartTime.Size = new System.Drawing.Size(304, 22);
            this._dtpStartTime.TabIndex = 4;
            this._dtpStartTime.ValueChanged += new System.EventHandler(this._DtpStartTime_ValueChanged);
            // 
            // _cbxPeriod
            // 
            this._cbxPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbxPeriod.FormattingEnabled = true;
            this._cbxPeriod.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "5",
            "10"});
            this._cbxPeriod.Location = new System.Drawing.Point(88, 76);
            this._cbxPeriod.Margin = new System.Windows.Forms.Padding(4);
            this._cbxPeriod.MaximumSize = new System.Drawing.Size(13332, 0);
            this._cbxPeriod.MinimumSize = new System.Drawing.Size(197, 0);
            this._cbxPeriod.Name = "_cbxPeriod";
            this._cbxPeriod.Size = new System.Drawing.Size(304, 24);
            this._cbxPeriod.TabIndex = 5;
            this._cbxPeriod.SelectedValueChanged += new System.EventHandler(this._CbxPeriod_SelectedValueChanged);
            // 
            // _lsbPeriods
            // 
            this._lsbPeriods.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lsbPeriods.Enabled = false;
            this._lsbPeriods.FormattingEnabled = true;
            this._lsbPeriods.ItemHeight = 16;
            this._lsbPeriods.Location = new System.Drawing.Point(41, 132);
            this._lsbPeriods.Margin = new System.Windows.Forms.Padding(4);
            this._lsbPeriods.Name = "_lsbPeriods";
            this._lsbPeriods.Size = new System.Drawing.Size(351, 132);
            this._lsbPeriods.TabIndex = 6;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnOK.Location = new System.Drawing.Point(243, 299);
            this._btnOK.Margin = new System.Windows.Forms.Padding(4);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(67, 27);
            this._btnOK.TabIndex = 9;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._BtnOK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCancel.Location = new System.Drawing.Point(327, 299);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(67, 27);
            this._btnCancel.TabIndex = 10;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _lblAdd
            // 
            this._lblAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lblAdd.AutoSize = true;
            this._lblAdd.Enabled = false;
            this._lblAdd.Location = new System.Drawing.Point(40, 267);
            this._lblAdd.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lblAdd.Name = "_lblAdd";
            this._lblAdd.Size = new System.Drawing.Size(45, 17);
            this._lblAdd.TabIndex = 14;
            this._lblAdd.TabStop = true;
            this._lblAdd.Text = "Add...";
            this._lblAdd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._LblAdd_Click);
            // 
            // _lbRemove
            // 
            this._lbRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._lbRemove.AutoSize = true;
            this._lbRemove.Enabled = false;
            this._lbRemove.Location = new System.Drawing.Point(85, 267);
            this._lbRemove.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._lbRemove.Name = "_lbRemove";
            this._lbRemove.Size = new System.Drawing.Size(61, 17);
            this._lbRemove.TabIndex = 15;
            this._lbRemove.TabStop = true;
            this._lbRemove.Text = "Delete...";
            this._lbRemove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._LbRemove_LinkClicked);
            // 
            // EditPeriodForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(409, 340);
            this.Controls.Add(this._lbRemove);
            this.Controls.Add(this._lblAdd);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._lsbPeriods);
            this.Controls.Add(this._cbxPeriod);
            this.Controls.Add(this._dtpStartTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._rdbDefined);
            this.Controls.Add(this._rdbFixed);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditPeriodForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit periods";
            this.Load += new System.EventHandler(this._EditPeriodForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton _rdbFixed;
        private System.Windows.Forms.RadioButton _rdbDefined;
        private bool m_isFixed = true;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker _dtpStartTime;
        private System.Windows.Forms.ComboBox _cbxPeriod;
        private System.Windows.Forms.ListBox _lsbPeriods;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.LinkLabel _lblAdd;
        private System.Windows.Forms.LinkLabel _lbRemove;
        private System.DateTime m_startTime;
        private int m_period;
        private System.Collections.Generic.List<System.DateTime> m_periods = new System.Collections.Generic.List<System.DateTime>();
        private System.Collections.Generic.List<string> m_strPeriods = new System.Collections.Generic.List<string>();
        private System.DateTime m_minTime, m_maxTime;
        private System.DateTime m_lastAdded;
    }
}
