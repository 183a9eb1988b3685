namespace LormeNix.PlugIn.CDTGenerator
{
    partial class StatusForm
    {
        /// <summary>
        /// Initialize everything
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbSchemeList = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbcScheme = new System.Windows.Forms.TabControl();
            this.tbpFile = new System.Windows.Forms.TabPage();
            this.chkAddStackingData = new System.Windows.Forms.CheckBox();
            this.chkJunctionsAsSubcomponent = new System.Windows.Forms.CheckBox();
            this.chkBeampocketsAsSubcomponent = new System.Windows.Forms.CheckBox();
            this.gbFramingNailOptions = new System.Windows.Forms.GroupBox();
            this.cbxExcludeHeaderNails = new System.Windows.Forms.CheckBox();
            this.btnMinimumMemberThicknessToNail = new System.Windows.Forms.Button();
            this.btnMinimumMemberLengthToNail = new System.Windows.Forms.Button();
            this.txtMinimumMemberLengthToNail = new System.Windows.Forms.TextBox();
            this.txtMinimumMemberThicknessToNail = new System.Windows.Forms.TextBox();
            this.lblMinimumMemberThicknessToNail = new System.Windows.Forms.Label();
            this.lblMinimumMemberLengthToNail = new System.Windows.Forms.Label();
            this.cbo2X6NailCount = new System.Windows.Forms.ComboBox();
            this.cbo2X4NailCount = new System.Windows.Forms.ComboBox();
            this.lbl2X6NumberOfNails = new System.Windows.Forms.Label();
            this.lbl2X4NumberOfNails = new System.Windows.Forms.Label();
            this.btnFramingNailEdgeOffset = new System.Windows.Forms.Button();
            this.txtFramingNailOffsetFromEdge = new System.Windows.Forms.TextBox();
            this.lblOffsetFromEdge = new System.Windows.Forms.Label();
            this.btnFramingNail = new System.Windows.Forms.Button();
            this.txtFramingNailLength = new System.Windows.Forms.TextBox();
            this.lblFramingNailLength = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.cboFileVersion = new System.Windows.Forms.ComboBox();
            this.gbxSheathingOptions = new System.Windows.Forms.GroupBox();
            this.cbxUseRoutLinesInsteadOfSawLines = new System.Windows.Forms.CheckBox();
            this.cbxDoNotFastenVerticalBlocks = new System.Windows.Forms.CheckBox();
            this.cbxUseStructureFastenerLines = new System.Windows.Forms.CheckBox();
            this.cbxSkipAdjacentNonSeamNailingVerticalMember = new System.Windows.Forms.CheckBox();
            this.cbxTrimFullSheet = new System.Windows.Forms.CheckBox();
            this.btnTrimSheathing = new System.Windows.Forms.Button();
            this.txtTrimSheathing = new System.Windows.Forms.TextBox();
            this.cbxTrimSheathingWidthBy = new System.Windows.Forms.CheckBox();
            this.cbxRemoveBPHoldBackLines = new System.Windows.Forms.CheckBox();
            this.cbxReplaceFullHeightSheathing = new System.Windows.Forms.CheckBox();
            this.rbtPredefinedSheathing = new System.Windows.Forms.RadioButton();
            this.rbtDesignSheathing = new System.Windows.Forms.RadioButton();
            this.rbtNoSheathing = new System.Windows.Forms.RadioButton();
            this.txtPostfix = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSubfolder = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFileDest = new System.Windows.Forms.TextBox();
            this.tbpSizes = new System.Windows.Forms.TabPage();
            this.txtMaxLength = new System.Windows.Forms.TextBox();
            this.txtMaxWidth = new System.Windows.Forms.TextBox();
            this.txtMaxThick = new System.Windows.Forms.TextBox();
            this.txtMinWidth = new System.Windows.Forms.TextBox();
            this.txtMinThick = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbpPanelHeight = new System.Windows.Forms.TabPage();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnJobPanelHeight = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnAddPanelHeight = new System.Windows.Forms.Button();
            this.dgvPanelHeight = new System.Windows.Forms.DataGridView();
            this.DecimalHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DisplayHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SelectedHeight = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabSheetsHeight = new System.Windows.Forms.TabPage();
            this.btnClearAllSheathingWidths = new System.Windows.Forms.Button();
            this.btnSelectAllSheathingWidths = new System.Windows.Forms.Button();
            this.btnRemoveSheathingWidth = new System.Windows.Forms.Button();
            this.btnAddSheathingWidth = new System.Windows.Forms.Button();
            this.dgvSheathingWidths = new System.Windows.Forms.DataGridView();
            this.DecimalSheathingWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DisplaySheathingWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SelectedSheathingWidth = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.SheathingWidth = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.btnRemoveSheathingHeight = new System.Windows.Forms.Button();
            this.btnClearAllSheathingHeight = new System.Windows.Forms.Button();
            this.btnSelectAllSheathingHeights = new System.Windows.Forms.Button();
            this.btnAddSheathingHeight = new System.Windows.Forms.Button();
            this.dgvSheathingHeights = new System.Windows.Forms.DataGridView();
            this.DecimalSheathingHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DisplaySheathingHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SelectedSheathingHeight = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tbpPartDef = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listBoxExcludedMembers = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxMemberTypeList = new System.Windows.Forms.ListBox();
            this.btnRemoveMembers = new System.Windows.Forms.Button();
            this.btnAddMembers = new System.Windows.Forms.Button();
            this.tabFastenerOptions = new System.Windows.Forms.TabPage();
            this.txbDefaultFastenerId = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.btnGetJobFasteners = new System.Windows.Forms.Button();
            this.btnAddFastener = new System.Windows.Forms.Button();
            this.btnDeleteFastener = new System.Windows.Forms.Button();
            this.dataGridFasteners = new System.Windows.Forms.DataGridView();
            this.FastenerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FastenerId = new System.Windows.Forms.DataGridViewTextBoxColumn();

            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnSaveToFile = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.txtJobName = new System.Windows.Forms.TextBox();
            this.lblJob = new System.Windows.Forms.Label();
            this.chkFlatStudJunctionsAsSubcomponent = new System.Windows.Forms.CheckBox();
            this.tbcScheme.SuspendLayout();
            this.tbpFile.SuspendLayout();
            this.gbFramingNailOptions.SuspendLayout();
            this.gbxSheathingOptions.SuspendLayout();
            this.tbpSizes.SuspendLayout();
            this.tbpPanelHeight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPanelHeight)).BeginInit();
            this.tabSheetsHeight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSheathingWidths)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSheathingHeights)).BeginInit();
            this.tbpPartDef.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabFastenerOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFasteners)).BeginInit();
            this.SuspendLayout();
            //
            // cmbSchemeList
            //
            this.cmbSchemeList.FormattingEnabled = true;
            this.cmbSchemeList.Location = new System.Drawing.Point(16, 38);
            this.cmbSchemeList.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbSchemeList.Name = "cmbSchemeList";
            this.cmbSchemeList.Size = new System.Drawing.Size(383, 24);
            this.cmbSchemeList.TabIndex = 0;
            this.cmbSchemeList.SelectedIndexChanged += new System.EventHandler(this.cmbSchemeList_SelectedIndexChanged);
            //
            // btnNew
            //
            this.btnNew.Location = new System.Drawing.Point(408, 41);
            this.btnNew.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(79, 23);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            //
            // btnDel
            //
            this.btnDel.Location = new System.Drawing.Point(495, 41);
            this.btnDel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(79, 23);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "Delete";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Schemes";
            //
            // btnClose
            //
            this.btnClose.Location = new System.Drawing.Point(465, 964);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(108, 31);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // tbcScheme
            //
            this.tbcScheme.Controls.Add(this.tbpFile);
            this.tbcScheme.Controls.Add(this.tbpSizes);
            this.tbcScheme.Controls.Add(this.tbpPanelHeight);
            this.tbcScheme.Controls.Add(this.tabSheetsHeight);
            this.tbcScheme.Controls.Add(this.tbpPartDef);
            this.tbcScheme.Controls.Add(this.tabFastenerOptions);
            this.tbcScheme.Location = new System.Drawing.Point(16, 71);
            this.tbcScheme.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbcScheme.Name = "tbcScheme";
            this.tbcScheme.SelectedIndex = 0;
            this.tbcScheme.Size = new System.Drawing.Size(556, 812);
            this.tbcScheme.TabIndex = 8;
            //
            // tbpFile
            //
            this.tbpFile.Controls.Add(this.chkFlatStudJunctionsAsSubcomponent);
            this.tbpFile.Controls.Add(this.chkAddStackingData);
            this.tbpFile.Controls.Add(this.chkJunctionsAsSubcomponent);
            this.tbpFile.Controls.Add(this.chkBeampocketsAsSubcomponent);
            this.tbpFile.Controls.Add(this.gbFramingNailOptions);
            this.tbpFile.Controls.Add(this.label15);
            this.tbpFile.Controls.Add(this.cboFileVersion);
            this.tbpFile.Controls.Add(this.gbxSheathingOptions);
            this.tbpFile.Controls.Add(this.txtPostfix);
            this.tbpFile.Controls.Add(this.label2);
            this.tbpFile.Controls.Add(this.chkSubfolder);
            this.tbpFile.Controls.Add(this.btnBrowse);
            this.tbpFile.Controls.Add(this.label3);
            this.tbpFile.Controls.Add(this.txtFileDest);
            this.tbpFile.Location = new System.Drawing.Point(4, 25);
            this.tbpFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbpFile.Name = "tbpFile";
            this.tbpFile.Padding = new System.Windows.Forms.Padding(4);
            this.tbpFile.Size = new System.Drawing.Size(548, 783);
            this.tbpFile.TabIndex = 1;
            this.tbpFile.Text = "File Handling";
            this.tbpFile.UseVisualStyleBackColor = true;
            this.tbpFile.Click += new System.EventHandler(this.tbpFile_Click);
            //
            // chkAddStackingData
            //
            this.chkAddStackingData.AutoSize = true;
            this.chkAddStackingData.CheckAlign = System.Drawing.ContentAlignment.BottomRight;
            this.chkAddStackingData.Location = new System.Drawing.Point(33, 164);
            this.chkAddStackingData.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkAddStackingData.Name = "chkAddStackingData";
            this.chkAddStackingData.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAddStackingData.Size = new System.Drawing.Size(141, 20);
            this.chkAddStackingData.TabIndex = 37;
            this.chkAddStackingData.Text = "Add Stacking Data";
            this.chkAddStackingData.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAddStackingData.UseVisualStyleBackColor = true;
            this.chkAddStackingData.CheckedChanged += new System.EventHandler(this.chkAddStackingData_CheckedChanged);
            //
            // chkJunctionsAsSubcomponent
            //
            this.chkJunctionsAsSubcomponent.AutoSize = true;
            this.chkJunctionsAsSubcomponent.CheckAlign = System.Drawing.ContentAlignment.BottomRight;
            this.chkJunctionsAsSubcomponent.Location = new System.Drawing.Point(213, 135);
            this.chkJunctionsAsSubcomponent.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkJunctionsAsSubcomponent.Name = "chkJunctionsAsSubcomponent";
            this.chkJunctionsAsSubcomponent.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkJunctionsAsSubcomponent.Size = new System.Drawing.Size(241, 20);
            this.chkJunctionsAsSubcomponent.TabIndex = 36;
            this.chkJunctionsAsSubcomponent.Text = "Build Junctions as a Subcomponent";
            this.chkJunctionsAsSubcomponent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkJunctionsAsSubcomponent.UseVisualStyleBackColor = true;
            this.chkJunctionsAsSubcomponent.CheckedChanged += new System.EventHandler(this.chkJunctionsAsSubcomponent_CheckedChanged);
            //
            // chkBeampocketsAsSubcomponent
            //
            this.chkBeampocketsAsSubcomponent.AutoSize = true;
            this.chkBeampocketsAsSubcomponent.CheckAlign = System.Drawing.ContentAlignment.BottomRight;
            this.chkBeampocketsAsSubcomponent.Location = new System.Drawing.Point(213, 164);
            this.chkBeampocketsAsSubcomponent.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkBeampocketsAsSubcomponent.Name = "chkBeampocketsAsSubcomponent";
            this.chkBeampocketsAsSubcomponent.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkBeampocketsAsSubcomponent.Size = new System.Drawing.Size(269, 20);
            this.chkBeampocketsAsSubcomponent.TabIndex = 35;
            this.chkBeampocketsAsSubcomponent.Text = "Build Beampockets as a Subcomponent";
            this.chkBeampocketsAsSubcomponent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBeampocketsAsSubcomponent.UseVisualStyleBackColor = true;
            this.chkBeampocketsAsSubcomponent.CheckedChanged += new System.EventHandler(this.chkBeampocketsAsSubcomponent_CheckedChanged);
            //
            // gbFramingNailOptions
            //
            this.gbFramingNailOptions.Controls.Add(this.cbxExcludeHeaderNails);
            this.gbFramingNailOptions.Controls.Add(this.btnMinimumMemberThicknessToNail);
            this.gbFramingNailOptions.Controls.Add(this.btnMinimumMemberLengthToNail);
            this.gbFramingNailOptions.Controls.Add(this.txtMinimumMemberLengthToNail);
            this.gbFramingNailOptions.Controls.Add(this.txtMinimumMemberThicknessToNail);
            this.gbFramingNailOptions.Controls.Add(this.lblMinimumMemberThicknessToNail);
            this.gbFramingNailOptions.Controls.Add(this.lblMinimumMemberLengthToNail);
            this.gbFramingNailOptions.Controls.Add(this.cbo2X6NailCount);
            this.gbFramingNailOptions.Controls.Add(this.cbo2X4NailCount);
            this.gbFramingNailOptions.Controls.Add(this.lbl2X6NumberOfNails);
            this.gbFramingNailOptions.Controls.Add(this.lbl2X4NumberOfNails);
            this.gbFramingNailOptions.Controls.Add(this.btnFramingNailEdgeOffset);
            this.gbFramingNailOptions.Controls.Add(this.txtFramingNailOffsetFromEdge);
            this.gbFramingNailOptions.Controls.Add(this.lblOffsetFromEdge);
            this.gbFramingNailOptions.Controls.Add(this.btnFramingNail);
            this.gbFramingNailOptions.Controls.Add(this.txtFramingNailLength);
            this.gbFramingNailOptions.Controls.Add(this.lblFramingNailLength);
            this.gbFramingNailOptions.Location = new System.Drawing.Point(17, 235);
            this.gbFramingNailOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gbFramingNailOptions.Name = "gbFramingNailOptions";
            this.gbFramingNailOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gbFramingNailOptions.Size = new System.Drawing.Size(504, 235);
            this.gbFramingNailOptions.TabIndex = 34;
            this.gbFramingNailOptions.TabStop = false;
            this.gbFramingNailOptions.Text = "Framing Nail Options";
            //
            // cbxExcludeHeaderNails
            //
            this.cbxExcludeHeaderNails.AutoSize = true;
            this.cbxExcludeHeaderNails.Location = new System.Drawing.Point(33, 201);
            this.cbxExcludeHeaderNails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxExcludeHeaderNails.Name = "cbxExcludeHeaderNails";
            this.cbxExcludeHeaderNails.Size = new System.Drawing.Size(160, 20);
            this.cbxExcludeHeaderNails.TabIndex = 49;
            this.cbxExcludeHeaderNails.Text = "Exclude Header Nails";
            this.cbxExcludeHeaderNails.UseVisualStyleBackColor = true;
            this.cbxExcludeHeaderNails.CheckedChanged += new System.EventHandler(this.cbxExcludeHeaderNails_CheckedChanged);
            //
            // btnMinimumMemberThicknessToNail
            //
            this.btnMinimumMemberThicknessToNail.Location = new System.Drawing.Point(389, 176);
            this.btnMinimumMemberThicknessToNail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnMinimumMemberThicknessToNail.Name = "btnMinimumMemberThicknessToNail";
            this.btnMinimumMemberThicknessToNail.Size = new System.Drawing.Size(45, 22);
            this.btnMinimumMemberThicknessToNail.TabIndex = 48;
            this.btnMinimumMemberThicknessToNail.Text = "...";
            this.btnMinimumMemberThicknessToNail.UseVisualStyleBackColor = true;
            this.btnMinimumMemberThicknessToNail.Click += new System.EventHandler(this.btnMinimumMemberThicknessToNail_Click);
            //
            // btnMinimumMemberLengthToNail
            //
            this.btnMinimumMemberLengthToNail.Location = new System.Drawing.Point(389, 145);
            this.btnMinimumMemberLengthToNail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnMinimumMemberLengthToNail.Name = "btnMinimumMemberLengthToNail";
            this.btnMinimumMemberLengthToNail.Size = new System.Drawing.Size(45, 22);
            this.btnMinimumMemberLengthToNail.TabIndex = 47;
            this.btnMinimumMemberLengthToNail.Text = "...";
            this.btnMinimumMemberLengthToNail.UseVisualStyleBackColor = true;
            this.btnMinimumMemberLengthToNail.Click += new System.EventHandler(this.btnMinimumMemberLengthToNail_Click);
            //
            // txtMinimumMemberLengthToNail
            //
            this.txtMinimumMemberLengthToNail.Location = new System.Drawing.Point(272, 144);
            this.txtMinimumMemberLengthToNail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMinimumMemberLengthToNail.Name = "txtMinimumMemberLengthToNail";
            this.txtMinimumMemberLengthToNail.ReadOnly = true;
            this.txtMinimumMemberLengthToNail.Size = new System.Drawing.Size(164, 22);
            this.txtMinimumMemberLengthToNail.TabIndex = 46;
            //
            // txtMinimumMemberThicknessToNail
            //
            this.txtMinimumMemberThicknessToNail.Location = new System.Drawing.Point(272, 174);
            this.txtMinimumMemberThicknessToNail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMinimumMemberThicknessToNail.Name = "txtMinimumMemberThicknessToNail";
            this.txtMinimumMemberThicknessToNail.ReadOnly = true;
            this.txtMinimumMemberThicknessToNail.Size = new System.Drawing.Size(164, 22);
            this.txtMinimumMemberThicknessToNail.TabIndex = 45;
            //
            // lblMinimumMemberThicknessToNail
            //
            this.lblMinimumMemberThicknessToNail.AutoSize = true;
            this.lblMinimumMemberThicknessToNail.Location = new System.Drawing.Point(12, 178);
            this.lblMinimumMemberThicknessToNail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinimumMemberThicknessToNail.Name = "lblMinimumMemberThicknessToNail";
            this.lblMinimumMemberThicknessToNail.Size = new System.Drawing.Size(219, 16);
            this.lblMinimumMemberThicknessToNail.TabIndex = 44;
            this.lblMinimumMemberThicknessToNail.Text = "Minimum Member Thickness to Nail";
            //
            // lblMinimumMemberLengthToNail
            //
            this.lblMinimumMemberLengthToNail.AutoSize = true;
            this.lblMinimumMemberLengthToNail.Location = new System.Drawing.Point(12, 146);
            this.lblMinimumMemberLengthToNail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinimumMemberLengthToNail.Name = "lblMinimumMemberLengthToNail";
            this.lblMinimumMemberLengthToNail.Size = new System.Drawing.Size(197, 16);
            this.lblMinimumMemberLengthToNail.TabIndex = 43;
            this.lblMinimumMemberLengthToNail.Text = "Minimum Member Length to Nail";
            //
            // cbo2X6NailCount
            //
            this.cbo2X6NailCount.FormattingEnabled = true;
            this.cbo2X6NailCount.Items.AddRange(new object[] { "2", "3", "4" });
            this.cbo2X6NailCount.Location = new System.Drawing.Point(272, 112);
            this.cbo2X6NailCount.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbo2X6NailCount.Name = "cbo2X6NailCount";
            this.cbo2X6NailCount.Size = new System.Drawing.Size(164, 24);
            this.cbo2X6NailCount.TabIndex = 42;
            this.cbo2X6NailCount.SelectedIndexChanged += new System.EventHandler(this.cbo2X6NailCount_SelectedIndexChanged);
            //
            // cbo2X4NailCount
            //
            this.cbo2X4NailCount.FormattingEnabled = true;
            this.cbo2X4NailCount.Items.AddRange(new object[] { "2", "3" });
            this.cbo2X4NailCount.Location = new System.Drawing.Point(272, 81);
            this.cbo2X4NailCount.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbo2X4NailCount.Name = "cbo2X4NailCount";
            this.cbo2X4NailCount.Size = new System.Drawing.Size(164, 24);
            this.cbo2X4NailCount.TabIndex = 41;
            this.cbo2X4NailCount.SelectedIndexChanged += new System.EventHandler(this.cbo2X4NailCount_SelectedIndexChanged);
            //
            // lbl2X6NumberOfNails
            //
            this.lbl2X6NumberOfNails.AutoSize = true;
            this.lbl2X6NumberOfNails.Location = new System.Drawing.Point(12, 116);
            this.lbl2X6NumberOfNails.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl2X6NumberOfNails.Name = "lbl2X6NumberOfNails";
            this.lbl2X6NumberOfNails.Size = new System.Drawing.Size(87, 16);
            this.lbl2X6NumberOfNails.TabIndex = 40;
            this.lbl2X6NumberOfNails.Text = "2X6 # of Nails";
            //
            // lbl2X4NumberOfNails
            //
            this.lbl2X4NumberOfNails.AutoSize = true;
            this.lbl2X4NumberOfNails.Location = new System.Drawing.Point(12, 86);
            this.lbl2X4NumberOfNails.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl2X4NumberOfNails.Name = "lbl2X4NumberOfNails";
            this.lbl2X4NumberOfNails.Size = new System.Drawing.Size(87, 16);
            this.lbl2X4NumberOfNails.TabIndex = 39;
            this.lbl2X4NumberOfNails.Text = "2X4 # of Nails";
            //
            // btnFramingNailEdgeOffset
            //
            this.btnFramingNailEdgeOffset.Location = new System.Drawing.Point(389, 53);
            this.btnFramingNailEdgeOffset.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnFramingNailEdgeOffset.Name = "btnFramingNailEdgeOffset";
            this.btnFramingNailEdgeOffset.Size = new System.Drawing.Size(45, 22);
            this.btnFramingNailEdgeOffset.TabIndex = 38;
            this.btnFramingNailEdgeOffset.Text = "...";
            this.btnFramingNailEdgeOffset.UseVisualStyleBackColor = true;
            this.btnFramingNailEdgeOffset.Click += new System.EventHandler(this.btnFramingNailEdgeOffset_Click);
            //
            // txtFramingNailOffsetFromEdge
            //
            this.txtFramingNailOffsetFromEdge.Location = new System.Drawing.Point(272, 52);
            this.txtFramingNailOffsetFromEdge.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFramingNailOffsetFromEdge.Name = "txtFramingNailOffsetFromEdge";
            this.txtFramingNailOffsetFromEdge.ReadOnly = true;
            this.txtFramingNailOffsetFromEdge.Size = new System.Drawing.Size(164, 22);
            this.txtFramingNailOffsetFromEdge.TabIndex = 37;
            //
            // lblOffsetFromEdge
            //
            this.lblOffsetFromEdge.AutoSize = true;
            this.lblOffsetFromEdge.Location = new System.Drawing.Point(12, 57);
            this.lblOffsetFromEdge.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOffsetFromEdge.Name = "lblOffsetFromEdge";
            this.lblOffsetFromEdge.Size = new System.Drawing.Size(111, 16);
            this.lblOffsetFromEdge.TabIndex = 36;
            this.lblOffsetFromEdge.Text = "Offset From Edge";
            //
            // btnFramingNail
            //
            this.btnFramingNail.Location = new System.Drawing.Point(389, 23);
            this.btnFramingNail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnFramingNail.Name = "btnFramingNail";
            this.btnFramingNail.Size = new System.Drawing.Size(45, 22);
            this.btnFramingNail.TabIndex = 35;
            this.btnFramingNail.Text = "...";
            this.btnFramingNail.UseVisualStyleBackColor = true;
            this.btnFramingNail.Click += new System.EventHandler(this.btnFramingNail_Click);
            //
            // txtFramingNailLength
            //
            this.txtFramingNailLength.Location = new System.Drawing.Point(272, 22);
            this.txtFramingNailLength.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFramingNailLength.Name = "txtFramingNailLength";
            this.txtFramingNailLength.ReadOnly = true;
            this.txtFramingNailLength.Size = new System.Drawing.Size(164, 22);
            this.txtFramingNailLength.TabIndex = 34;
            //
            // lblFramingNailLength
            //
            this.lblFramingNailLength.AutoSize = true;
            this.lblFramingNailLength.Location = new System.Drawing.Point(12, 26);
            this.lblFramingNailLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFramingNailLength.Name = "lblFramingNailLength";
            this.lblFramingNailLength.Size = new System.Drawing.Size(74, 16);
            this.lblFramingNailLength.TabIndex = 33;
            this.lblFramingNailLength.Text = "Nail Length";
            //
            // label15
            //
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(69, 26);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(78, 16);
            this.label15.TabIndex = 30;
            this.label15.Text = "File Version";
            //
            // cboFileVersion
            //
            this.cboFileVersion.FormattingEnabled = true;
            this.cboFileVersion.Items.AddRange(new object[] {
            "3.0",
            "4.0"});
            this.cboFileVersion.Location = new System.Drawing.Point(167, 22);
            this.cboFileVersion.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cboFileVersion.Name = "cboFileVersion";
            this.cboFileVersion.Size = new System.Drawing.Size(252, 24);
            this.cboFileVersion.TabIndex = 29;
            this.cboFileVersion.SelectedIndexChanged += new System.EventHandler(this.cboFileVersion_SelectedIndexChanged);
            //
            // gbxSheathingOptions
            //
            this.gbxSheathingOptions.Controls.Add(this.cbxUseRoutLinesInsteadOfSawLines);
            this.gbxSheathingOptions.Controls.Add(this.cbxDoNotFastenVerticalBlocks);
            this.gbxSheathingOptions.Controls.Add(this.cbxUseStructureFastenerLines);
            this.gbxSheathingOptions.Controls.Add(this.cbxSkipAdjacentNonSeamNailingVerticalMember);
            this.gbxSheathingOptions.Controls.Add(this.cbxTrimFullSheet);
            this.gbxSheathingOptions.Controls.Add(this.btnTrimSheathing);
            this.gbxSheathingOptions.Controls.Add(this.txtTrimSheathing);
            this.gbxSheathingOptions.Controls.Add(this.cbxTrimSheathingWidthBy);
            this.gbxSheathingOptions.Controls.Add(this.cbxRemoveBPHoldBackLines);
            this.gbxSheathingOptions.Controls.Add(this.cbxReplaceFullHeightSheathing);
            this.gbxSheathingOptions.Controls.Add(this.rbtPredefinedSheathing);
            this.gbxSheathingOptions.Controls.Add(this.rbtDesignSheathing);
            this.gbxSheathingOptions.Controls.Add(this.rbtNoSheathing);
            this.gbxSheathingOptions.Location = new System.Drawing.Point(17, 476);
            this.gbxSheathingOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gbxSheathingOptions.Name = "gbxSheathingOptions";
            this.gbxSheathingOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gbxSheathingOptions.Size = new System.Drawing.Size(504, 293);
            this.gbxSheathingOptions.TabIndex = 26;
            this.gbxSheathingOptions.TabStop = false;
            this.gbxSheathingOptions.Text = "Include Sheathing Options";
            //
            // cbxUseRoutLinesInsteadOfSawLines
            //
            this.cbxUseRoutLinesInsteadOfSawLines.AutoSize = true;
            this.cbxUseRoutLinesInsteadOfSawLines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxUseRoutLinesInsteadOfSawLines.Location = new System.Drawing.Point(33, 268);
            this.cbxUseRoutLinesInsteadOfSawLines.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxUseRoutLinesInsteadOfSawLines.Name = "cbxUseRoutLinesInsteadOfSawLines";
            this.cbxUseRoutLinesInsteadOfSawLines.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxUseRoutLinesInsteadOfSawLines.Size = new System.Drawing.Size(247, 20);
            this.cbxUseRoutLinesInsteadOfSawLines.TabIndex = 44;
            this.cbxUseRoutLinesInsteadOfSawLines.Text = "Use Rout Lines Instead Of Saw Lines";
            this.cbxUseRoutLinesInsteadOfSawLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxUseRoutLinesInsteadOfSawLines.UseVisualStyleBackColor = true;
            this.cbxUseRoutLinesInsteadOfSawLines.CheckedChanged += new System.EventHandler(this.cbxUseRoutLinesInsteadOfSawLines_CheckedChanged);
            //
            // cbxDoNotFastenVerticalBlocks
            //
            this.cbxDoNotFastenVerticalBlocks.AutoSize = true;
            this.cbxDoNotFastenVerticalBlocks.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxDoNotFastenVerticalBlocks.Location = new System.Drawing.Point(33, 240);
            this.cbxDoNotFastenVerticalBlocks.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxDoNotFastenVerticalBlocks.Name = "cbxDoNotFastenVerticalBlocks";
            this.cbxDoNotFastenVerticalBlocks.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxDoNotFastenVerticalBlocks.Size = new System.Drawing.Size(199, 20);
            this.cbxDoNotFastenVerticalBlocks.TabIndex = 43;
            this.cbxDoNotFastenVerticalBlocks.Text = "Do not fasten Vertical Blocks";
            this.cbxDoNotFastenVerticalBlocks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxDoNotFastenVerticalBlocks.UseVisualStyleBackColor = true;
            this.cbxDoNotFastenVerticalBlocks.CheckedChanged += new System.EventHandler(this.cbxDoNotFastenVerticalBlocks_CheckedChanged);
            //
            // cbxUseStructureFastenerLines
            //
            this.cbxUseStructureFastenerLines.AutoSize = true;
            this.cbxUseStructureFastenerLines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxUseStructureFastenerLines.Location = new System.Drawing.Point(33, 62);
            this.cbxUseStructureFastenerLines.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxUseStructureFastenerLines.Name = "cbxUseStructureFastenerLines";
            this.cbxUseStructureFastenerLines.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxUseStructureFastenerLines.Size = new System.Drawing.Size(200, 20);
            this.cbxUseStructureFastenerLines.TabIndex = 42;
            this.cbxUseStructureFastenerLines.Text = "Use Structure Fastener Lines";
            this.cbxUseStructureFastenerLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxUseStructureFastenerLines.UseVisualStyleBackColor = true;
            this.cbxUseStructureFastenerLines.CheckedChanged += new System.EventHandler(this.cbxUseStructureFastenerLines_CheckedChanged);
            //
            // cbxSkipAdjacentNonSeamNailingVerticalMember
            //
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.AutoSize = true;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.Location = new System.Drawing.Point(33, 212);
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.Name = "cbxSkipAdjacentNonSeamNailingVerticalMember";
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.Size = new System.Drawing.Size(361, 20);
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.TabIndex = 41;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.Text = "Remove adjacent non-seam nailing of vertical members";
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.UseVisualStyleBackColor = true;
            this.cbxSkipAdjacentNonSeamNailingVerticalMember.CheckedChanged += new System.EventHandler(this.cbxFastenSheathingAllVerticalMember_CheckedChanged);
            //
            // cbxTrimFullSheet
            //
            this.cbxTrimFullSheet.AutoSize = true;
            this.cbxTrimFullSheet.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxTrimFullSheet.Location = new System.Drawing.Point(60, 183);
            this.cbxTrimFullSheet.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxTrimFullSheet.Name = "cbxTrimFullSheet";
            this.cbxTrimFullSheet.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxTrimFullSheet.Size = new System.Drawing.Size(145, 20);
            this.cbxTrimFullSheet.TabIndex = 40;
            this.cbxTrimFullSheet.Text = "Trim full size sheets";
            this.cbxTrimFullSheet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxTrimFullSheet.UseVisualStyleBackColor = true;
            this.cbxTrimFullSheet.CheckedChanged += new System.EventHandler(this.cbxTrimFullSheet_CheckedChanged);
            //
            // btnTrimSheathing
            //
            this.btnTrimSheathing.Location = new System.Drawing.Point(391, 153);
            this.btnTrimSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnTrimSheathing.Name = "btnTrimSheathing";
            this.btnTrimSheathing.Size = new System.Drawing.Size(45, 22);
            this.btnTrimSheathing.TabIndex = 39;
            this.btnTrimSheathing.Text = "...";
            this.btnTrimSheathing.UseVisualStyleBackColor = true;
            this.btnTrimSheathing.Click += new System.EventHandler(this.btnTrimSheathing_Click);
            //
            // txtTrimSheathing
            //
            this.txtTrimSheathing.Location = new System.Drawing.Point(272, 151);
            this.txtTrimSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtTrimSheathing.Name = "txtTrimSheathing";
            this.txtTrimSheathing.ReadOnly = true;
            this.txtTrimSheathing.Size = new System.Drawing.Size(164, 22);
            this.txtTrimSheathing.TabIndex = 38;
            //
            // cbxTrimSheathingWidthBy
            //
            this.cbxTrimSheathingWidthBy.AutoSize = true;
            this.cbxTrimSheathingWidthBy.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxTrimSheathingWidthBy.Location = new System.Drawing.Point(33, 155);
            this.cbxTrimSheathingWidthBy.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxTrimSheathingWidthBy.Name = "cbxTrimSheathingWidthBy";
            this.cbxTrimSheathingWidthBy.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxTrimSheathingWidthBy.Size = new System.Drawing.Size(168, 20);
            this.cbxTrimSheathingWidthBy.TabIndex = 28;
            this.cbxTrimSheathingWidthBy.Text = "Trim sheathing width by";
            this.cbxTrimSheathingWidthBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxTrimSheathingWidthBy.UseVisualStyleBackColor = true;
            this.cbxTrimSheathingWidthBy.CheckedChanged += new System.EventHandler(this.cbxTrimSheathingWidthBy_CheckedChanged);
            //
            // cbxRemoveBPHoldBackLines
            //
            this.cbxRemoveBPHoldBackLines.AutoSize = true;
            this.cbxRemoveBPHoldBackLines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxRemoveBPHoldBackLines.Location = new System.Drawing.Point(33, 123);
            this.cbxRemoveBPHoldBackLines.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxRemoveBPHoldBackLines.Name = "cbxRemoveBPHoldBackLines";
            this.cbxRemoveBPHoldBackLines.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxRemoveBPHoldBackLines.Size = new System.Drawing.Size(314, 20);
            this.cbxRemoveBPHoldBackLines.TabIndex = 27;
            this.cbxRemoveBPHoldBackLines.Text = "Remove plate sheathing nail lines on holdbacks";
            this.cbxRemoveBPHoldBackLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxRemoveBPHoldBackLines.UseVisualStyleBackColor = true;
            this.cbxRemoveBPHoldBackLines.CheckedChanged += new System.EventHandler(this.cbxRemoveBPHoldBackLines_CheckedChanged);
            //
            // cbxReplaceFullHeightSheathing
            //
            this.cbxReplaceFullHeightSheathing.AutoSize = true;
            this.cbxReplaceFullHeightSheathing.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxReplaceFullHeightSheathing.Location = new System.Drawing.Point(33, 90);
            this.cbxReplaceFullHeightSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbxReplaceFullHeightSheathing.Name = "cbxReplaceFullHeightSheathing";
            this.cbxReplaceFullHeightSheathing.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxReplaceFullHeightSheathing.Size = new System.Drawing.Size(334, 20);
            this.cbxReplaceFullHeightSheathing.TabIndex = 26;
            this.cbxReplaceFullHeightSheathing.Text = "Replace length of full height sheets with stock length";
            this.cbxReplaceFullHeightSheathing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxReplaceFullHeightSheathing.UseVisualStyleBackColor = true;
            this.cbxReplaceFullHeightSheathing.CheckedChanged += new System.EventHandler(this.cbxReplaceFullHeightSheathing_CheckedChanged);
            //
            // rbtPredefinedSheathing
            //
            this.rbtPredefinedSheathing.AutoSize = true;
            this.rbtPredefinedSheathing.Location = new System.Drawing.Point(309, 28);
            this.rbtPredefinedSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rbtPredefinedSheathing.Name = "rbtPredefinedSheathing";
            this.rbtPredefinedSheathing.Size = new System.Drawing.Size(130, 20);
            this.rbtPredefinedSheathing.TabIndex = 2;
            this.rbtPredefinedSheathing.Text = "Predefined Sizes";
            this.rbtPredefinedSheathing.UseVisualStyleBackColor = true;
            this.rbtPredefinedSheathing.CheckedChanged += new System.EventHandler(this.rbtPredefinedSheathing_CheckedChanged);
            //
            // rbtDesignSheathing
            //
            this.rbtDesignSheathing.AutoSize = true;
            this.rbtDesignSheathing.Location = new System.Drawing.Point(156, 28);
            this.rbtDesignSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rbtDesignSheathing.Name = "rbtDesignSheathing";
            this.rbtDesignSheathing.Size = new System.Drawing.Size(106, 20);
            this.rbtDesignSheathing.TabIndex = 1;
            this.rbtDesignSheathing.Text = "As Designed";
            this.rbtDesignSheathing.UseVisualStyleBackColor = true;
            this.rbtDesignSheathing.CheckedChanged += new System.EventHandler(this.rbtDesignSheathing_CheckedChanged);
            //
            // rbtNoSheathing
            //
            this.rbtNoSheathing.AutoSize = true;
            this.rbtNoSheathing.Checked = true;
            this.rbtNoSheathing.Location = new System.Drawing.Point(33, 27);
            this.rbtNoSheathing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rbtNoSheathing.Name = "rbtNoSheathing";
            this.rbtNoSheathing.Size = new System.Drawing.Size(61, 20);
            this.rbtNoSheathing.TabIndex = 0;
            this.rbtNoSheathing.TabStop = true;
            this.rbtNoSheathing.Text = "None";
            this.rbtNoSheathing.UseVisualStyleBackColor = true;
            this.rbtNoSheathing.CheckedChanged += new System.EventHandler(this.rbtNoSheathing_CheckedChanged);
            //
            // txtPostfix
            //
            this.txtPostfix.Location = new System.Drawing.Point(167, 92);
            this.txtPostfix.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtPostfix.Name = "txtPostfix";
            this.txtPostfix.Size = new System.Drawing.Size(252, 22);
            this.txtPostfix.TabIndex = 24;
            this.txtPostfix.Leave += new System.EventHandler(this.txtPostfix_Leave);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(33, 96);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 16);
            this.label2.TabIndex = 23;
            this.label2.Text = "File Name Postfix";
            //
            // chkSubfolder
            //
            this.chkSubfolder.AutoSize = true;
            this.chkSubfolder.CheckAlign = System.Drawing.ContentAlignment.BottomRight;
            this.chkSubfolder.Location = new System.Drawing.Point(33, 135);
            this.chkSubfolder.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSubfolder.Name = "chkSubfolder";
            this.chkSubfolder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSubfolder.Size = new System.Drawing.Size(156, 20);
            this.chkSubfolder.TabIndex = 22;
            this.chkSubfolder.Text = "Create Job Subfolder";
            this.chkSubfolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSubfolder.UseVisualStyleBackColor = true;
            this.chkSubfolder.Leave += new System.EventHandler(this.chkSubfolder_Leave);
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(427, 55);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 26);
            this.btnBrowse.TabIndex = 20;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 59);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 16);
            this.label3.TabIndex = 19;
            this.label3.Text = "File Destination";
            //
            // txtFileDest
            //
            this.txtFileDest.Location = new System.Drawing.Point(167, 55);
            this.txtFileDest.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtFileDest.Name = "txtFileDest";
            this.txtFileDest.Size = new System.Drawing.Size(252, 22);
            this.txtFileDest.TabIndex = 18;
            this.txtFileDest.Leave += new System.EventHandler(this.txtFileDest_Leave);
            //
            // tbpSizes
            //
            this.tbpSizes.Controls.Add(this.txtMaxLength);
            this.tbpSizes.Controls.Add(this.txtMaxWidth);
            this.tbpSizes.Controls.Add(this.txtMaxThick);
            this.tbpSizes.Controls.Add(this.txtMinWidth);
            this.tbpSizes.Controls.Add(this.txtMinThick);
            this.tbpSizes.Controls.Add(this.label13);
            this.tbpSizes.Controls.Add(this.label12);
            this.tbpSizes.Controls.Add(this.label11);
            this.tbpSizes.Controls.Add(this.label10);
            this.tbpSizes.Controls.Add(this.label9);
            this.tbpSizes.Controls.Add(this.label8);
            this.tbpSizes.Controls.Add(this.label7);
            this.tbpSizes.Controls.Add(this.label6);
            this.tbpSizes.Controls.Add(this.label5);
            this.tbpSizes.Controls.Add(this.label4);
            this.tbpSizes.Location = new System.Drawing.Point(4, 25);
            this.tbpSizes.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbpSizes.Name = "tbpSizes";
            this.tbpSizes.Padding = new System.Windows.Forms.Padding(4);
            this.tbpSizes.Size = new System.Drawing.Size(548, 750);
            this.tbpSizes.TabIndex = 2;
            this.tbpSizes.Text = "Sizes";
            this.tbpSizes.UseVisualStyleBackColor = true;
            //
            // txtMaxLength
            //
            this.txtMaxLength.Location = new System.Drawing.Point(117, 103);
            this.txtMaxLength.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMaxLength.Name = "txtMaxLength";
            this.txtMaxLength.Size = new System.Drawing.Size(80, 22);
            this.txtMaxLength.TabIndex = 14;
            this.txtMaxLength.Text = "16";
            this.txtMaxLength.Leave += new System.EventHandler(this.txtMaxLength_Leave);
            //
            // txtMaxWidth
            //
            this.txtMaxWidth.Location = new System.Drawing.Point(387, 68);
            this.txtMaxWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMaxWidth.Name = "txtMaxWidth";
            this.txtMaxWidth.Size = new System.Drawing.Size(77, 22);
            this.txtMaxWidth.TabIndex = 13;
            this.txtMaxWidth.Text = "12";
            this.txtMaxWidth.Leave += new System.EventHandler(this.txtMaxWidth_Leave);
            //
            // txtMaxThick
            //
            this.txtMaxThick.Location = new System.Drawing.Point(387, 26);
            this.txtMaxThick.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMaxThick.Name = "txtMaxThick";
            this.txtMaxThick.Size = new System.Drawing.Size(77, 22);
            this.txtMaxThick.TabIndex = 12;
            this.txtMaxThick.Text = "1.5";
            this.txtMaxThick.Leave += new System.EventHandler(this.txtMaxThick_Leave);
            //
            // txtMinWidth
            //
            this.txtMinWidth.Location = new System.Drawing.Point(117, 68);
            this.txtMinWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMinWidth.Name = "txtMinWidth";
            this.txtMinWidth.Size = new System.Drawing.Size(80, 22);
            this.txtMinWidth.TabIndex = 11;
            this.txtMinWidth.Text = "1.5";
            this.txtMinWidth.Leave += new System.EventHandler(this.txtMinWidth_Leave);
            //
            // txtMinThick
            //
            this.txtMinThick.Location = new System.Drawing.Point(117, 26);
            this.txtMinThick.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMinThick.Name = "txtMinThick";
            this.txtMinThick.Size = new System.Drawing.Size(80, 22);
            this.txtMinThick.TabIndex = 10;
            this.txtMinThick.Text = "1.5";
            this.txtMinThick.Leave += new System.EventHandler(this.txtMinThick_Leave);
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(473, 76);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(20, 16);
            this.label13.TabIndex = 9;
            this.label13.Text = "in.";
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(473, 34);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 16);
            this.label12.TabIndex = 8;
            this.label12.Text = "in.";
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(207, 112);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(16, 16);
            this.label11.TabIndex = 7;
            this.label11.Text = "ft.";
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(207, 76);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(20, 16);
            this.label10.TabIndex = 6;
            this.label10.Text = "in.";
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(207, 34);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 16);
            this.label9.TabIndex = 5;
            this.label9.Text = "in.";
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(25, 112);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(75, 16);
            this.label8.TabIndex = 4;
            this.label8.Text = "Max Length";
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(301, 76);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 16);
            this.label7.TabIndex = 3;
            this.label7.Text = "Max Width";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(273, 34);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 16);
            this.label6.TabIndex = 2;
            this.label6.Text = "Max Thickness";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(36, 76);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 16);
            this.label5.TabIndex = 1;
            this.label5.Text = "Min Width";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 34);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Min Thickness";
            //
            // tbpPanelHeight
            //
            this.tbpPanelHeight.Controls.Add(this.btnRemove);
            this.tbpPanelHeight.Controls.Add(this.btnJobPanelHeight);
            this.tbpPanelHeight.Controls.Add(this.btnClearAll);
            this.tbpPanelHeight.Controls.Add(this.btnSelectAll);
            this.tbpPanelHeight.Controls.Add(this.btnAddPanelHeight);
            this.tbpPanelHeight.Controls.Add(this.dgvPanelHeight);
            this.tbpPanelHeight.Location = new System.Drawing.Point(4, 25);
            this.tbpPanelHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbpPanelHeight.Name = "tbpPanelHeight";
            this.tbpPanelHeight.Padding = new System.Windows.Forms.Padding(4);
            this.tbpPanelHeight.Size = new System.Drawing.Size(548, 750);
            this.tbpPanelHeight.TabIndex = 3;
            this.tbpPanelHeight.Text = "Panel Heights";
            this.tbpPanelHeight.UseVisualStyleBackColor = true;
            //
            // btnRemove
            //
            this.btnRemove.Location = new System.Drawing.Point(348, 191);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(188, 27);
            this.btnRemove.TabIndex = 20;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            //
            // btnJobPanelHeight
            //
            this.btnJobPanelHeight.Location = new System.Drawing.Point(348, 102);
            this.btnJobPanelHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnJobPanelHeight.Name = "btnJobPanelHeight";
            this.btnJobPanelHeight.Size = new System.Drawing.Size(188, 28);
            this.btnJobPanelHeight.TabIndex = 18;
            this.btnJobPanelHeight.Text = "Get Job Panel Height";
            this.btnJobPanelHeight.UseVisualStyleBackColor = true;
            this.btnJobPanelHeight.Click += new System.EventHandler(this.btnJobPanelHeight_Click);
            //
            // btnClearAll
            //
            this.btnClearAll.Location = new System.Drawing.Point(348, 53);
            this.btnClearAll.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(188, 27);
            this.btnClearAll.TabIndex = 17;
            this.btnClearAll.Text = "Clear All";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            //
            // btnSelectAll
            //
            this.btnSelectAll.Location = new System.Drawing.Point(348, 16);
            this.btnSelectAll.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(188, 27);
            this.btnSelectAll.TabIndex = 16;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            //
            // btnAddPanelHeight
            //
            this.btnAddPanelHeight.Location = new System.Drawing.Point(348, 156);
            this.btnAddPanelHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnAddPanelHeight.Name = "btnAddPanelHeight";
            this.btnAddPanelHeight.Size = new System.Drawing.Size(188, 27);
            this.btnAddPanelHeight.TabIndex = 14;
            this.btnAddPanelHeight.Text = "Add";
            this.btnAddPanelHeight.UseVisualStyleBackColor = true;
            this.btnAddPanelHeight.Click += new System.EventHandler(this.btnAddPanelHeight_Click);
            //
            // dgvPanelHeight
            //
            this.dgvPanelHeight.AllowUserToAddRows = false;
            this.dgvPanelHeight.AllowUserToDeleteRows = false;
            this.dgvPanelHeight.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPanelHeight.ColumnHeadersVisible = false;
            this.dgvPanelHeight.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DecimalHeight,
            this.DisplayHeight,
            this.SelectedHeight});
            this.dgvPanelHeight.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvPanelHeight.Location = new System.Drawing.Point(8, 7);
            this.dgvPanelHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvPanelHeight.MultiSelect = false;
            this.dgvPanelHeight.Name = "dgvPanelHeight";
            this.dgvPanelHeight.RowHeadersWidth = 51;
            this.dgvPanelHeight.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvPanelHeight.Size = new System.Drawing.Size(332, 722);
            this.dgvPanelHeight.TabIndex = 13;
            this.dgvPanelHeight.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPanelHeight_CellClick);
            this.dgvPanelHeight.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPanelHeight_CellContentClick);
            this.dgvPanelHeight.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPanelHeight_CellDoubleClick);
            this.dgvPanelHeight.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPanelHeight_CellEndEdit);
            this.dgvPanelHeight.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvPanelHeight_CurrentCellDirtyStateChanged);
            this.dgvPanelHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dgvPanelHeight_KeyPress);
            this.dgvPanelHeight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvPanelHeight_MouseUp);
            //
            // DecimalHeight
            //
            this.DecimalHeight.DataPropertyName = "DecimalHeight";
            this.DecimalHeight.HeaderText = "DecimalHeight";
            this.DecimalHeight.MinimumWidth = 6;
            this.DecimalHeight.Name = "DecimalHeight";
            this.DecimalHeight.Visible = false;
            this.DecimalHeight.Width = 10;
            //
            // DisplayHeight
            //
            this.DisplayHeight.DataPropertyName = "DisplayHeight";
            this.DisplayHeight.HeaderText = "DisplayHeight";
            this.DisplayHeight.MinimumWidth = 6;
            this.DisplayHeight.Name = "DisplayHeight";
            this.DisplayHeight.Width = 130;
            //
            // SelectedHeight
            //
            this.SelectedHeight.DataPropertyName = "SelectedHeight";
            this.SelectedHeight.FalseValue = "0";
            this.SelectedHeight.HeaderText = "";
            this.SelectedHeight.MinimumWidth = 6;
            this.SelectedHeight.Name = "SelectedHeight";
            this.SelectedHeight.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SelectedHeight.ThreeState = true;
            this.SelectedHeight.TrueValue = "1";
            this.SelectedHeight.Width = 75;
            //
            // tabSheetsHeight
            //
            this.tabSheetsHeight.Controls.Add(this.btnClearAllSheathingWidths);
            this.tabSheetsHeight.Controls.Add(this.btnSelectAllSheathingWidths);
            this.tabSheetsHeight.Controls.Add(this.btnRemoveSheathingWidth);
            this.tabSheetsHeight.Controls.Add(this.btnAddSheathingWidth);
            this.tabSheetsHeight.Controls.Add(this.dgvSheathingWidths);
            this.tabSheetsHeight.Controls.Add(this.SheathingWidth);
            this.tabSheetsHeight.Controls.Add(this.label14);
            this.tabSheetsHeight.Controls.Add(this.btnRemoveSheathingHeight);
            this.tabSheetsHeight.Controls.Add(this.btnClearAllSheathingHeight);
            this.tabSheetsHeight.Controls.Add(this.btnSelectAllSheathingHeights);
            this.tabSheetsHeight.Controls.Add(this.btnAddSheathingHeight);
            this.tabSheetsHeight.Controls.Add(this.dgvSheathingHeights);
            this.tabSheetsHeight.Location = new System.Drawing.Point(4, 25);
            this.tabSheetsHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabSheetsHeight.Name = "tabSheetsHeight";
            this.tabSheetsHeight.Size = new System.Drawing.Size(548, 750);
            this.tabSheetsHeight.TabIndex = 4;
            this.tabSheetsHeight.Text = "Sheathing Height";
            this.tabSheetsHeight.UseVisualStyleBackColor = true;
            //
            // btnClearAllSheathingWidths
            //
            this.btnClearAllSheathingWidths.Location = new System.Drawing.Point(348, 434);
            this.btnClearAllSheathingWidths.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClearAllSheathingWidths.Name = "btnClearAllSheathingWidths";
            this.btnClearAllSheathingWidths.Size = new System.Drawing.Size(188, 27);
            this.btnClearAllSheathingWidths.TabIndex = 31;
            this.btnClearAllSheathingWidths.Text = "Clear All";
            this.btnClearAllSheathingWidths.UseVisualStyleBackColor = true;
            this.btnClearAllSheathingWidths.Click += new System.EventHandler(this.btnClearAllSheathingWidths_Click);
            //
            // btnSelectAllSheathingWidths
            //
            this.btnSelectAllSheathingWidths.Location = new System.Drawing.Point(348, 399);
            this.btnSelectAllSheathingWidths.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSelectAllSheathingWidths.Name = "btnSelectAllSheathingWidths";
            this.btnSelectAllSheathingWidths.Size = new System.Drawing.Size(188, 28);
            this.btnSelectAllSheathingWidths.TabIndex = 30;
            this.btnSelectAllSheathingWidths.Text = "Select All";
            this.btnSelectAllSheathingWidths.UseVisualStyleBackColor = true;
            this.btnSelectAllSheathingWidths.Click += new System.EventHandler(this.btnSelectAllSheathingWidths_Click);
            //
            // btnRemoveSheathingWidth
            //
            this.btnRemoveSheathingWidth.Location = new System.Drawing.Point(348, 518);
            this.btnRemoveSheathingWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnRemoveSheathingWidth.Name = "btnRemoveSheathingWidth";
            this.btnRemoveSheathingWidth.Size = new System.Drawing.Size(188, 27);
            this.btnRemoveSheathingWidth.TabIndex = 29;
            this.btnRemoveSheathingWidth.Text = "Remove";
            this.btnRemoveSheathingWidth.UseVisualStyleBackColor = true;
            this.btnRemoveSheathingWidth.Click += new System.EventHandler(this.btnRemoveSheathingWidth_Click);
            //
            // btnAddSheathingWidth
            //
            this.btnAddSheathingWidth.Location = new System.Drawing.Point(348, 481);
            this.btnAddSheathingWidth.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnAddSheathingWidth.Name = "btnAddSheathingWidth";
            this.btnAddSheathingWidth.Size = new System.Drawing.Size(188, 27);
            this.btnAddSheathingWidth.TabIndex = 28;
            this.btnAddSheathingWidth.Text = "Add";
            this.btnAddSheathingWidth.UseVisualStyleBackColor = true;
            this.btnAddSheathingWidth.Click += new System.EventHandler(this.btnAddSheathingWidth_Click_1);
            //
            // dgvSheathingWidths
            //
            this.dgvSheathingWidths.AllowUserToAddRows = false;
            this.dgvSheathingWidths.AllowUserToDeleteRows = false;
            this.dgvSheathingWidths.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSheathingWidths.ColumnHeadersVisible = false;
            this.dgvSheathingWidths.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DecimalSheathingWidth,
            this.DisplaySheathingWidth,
            this.SelectedSheathingWidth});
            this.dgvSheathingWidths.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvSheathingWidths.Location = new System.Drawing.Point(8, 399);
            this.dgvSheathingWidths.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvSheathingWidths.MultiSelect = false;
            this.dgvSheathingWidths.Name = "dgvSheathingWidths";
            this.dgvSheathingWidths.RowHeadersWidth = 51;
            this.dgvSheathingWidths.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSheathingWidths.Size = new System.Drawing.Size(332, 332);
            this.dgvSheathingWidths.TabIndex = 27;
            this.dgvSheathingWidths.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSheathingWidths_CellContentClick);
            this.dgvSheathingWidths.SelectionChanged += new System.EventHandler(this.dgvSheathingWidths_SelectionChanged);
            //
            // DecimalSheathingWidth
            //
            this.DecimalSheathingWidth.DataPropertyName = "DecimalSheathingWidth";
            this.DecimalSheathingWidth.HeaderText = "DecimalWidth";
            this.DecimalSheathingWidth.MinimumWidth = 6;
            this.DecimalSheathingWidth.Name = "DecimalSheathingWidth";
            this.DecimalSheathingWidth.Visible = false;
            this.DecimalSheathingWidth.Width = 10;
            //
            // DisplaySheathingWidth
            //
            this.DisplaySheathingWidth.DataPropertyName = "DisplaySheathingWidth";
            this.DisplaySheathingWidth.HeaderText = "DisplayWidth";
            this.DisplaySheathingWidth.MinimumWidth = 6;
            this.DisplaySheathingWidth.Name = "DisplaySheathingWidth";
            this.DisplaySheathingWidth.Width = 130;
            //
            // SelectedSheathingWidth
            //
            this.SelectedSheathingWidth.DataPropertyName = "SelectedSheathingWidth";
            this.SelectedSheathingWidth.FalseValue = "0";
            this.SelectedSheathingWidth.HeaderText = "";
            this.SelectedSheathingWidth.MinimumWidth = 6;
            this.SelectedSheathingWidth.Name = "SelectedSheathingWidth";
            this.SelectedSheathingWidth.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SelectedSheathingWidth.ThreeState = true;
            this.SelectedSheathingWidth.TrueValue = "1";
            this.SelectedSheathingWidth.Width = 75;
            //
            // SheathingWidth
            //
            this.SheathingWidth.AutoSize = true;
            this.SheathingWidth.Location = new System.Drawing.Point(8, 379);
            this.SheathingWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.SheathingWidth.Name = "SheathingWidth";
            this.SheathingWidth.Size = new System.Drawing.Size(111, 16);
            this.SheathingWidth.TabIndex = 26;
            this.SheathingWidth.Text = "Sheathing Widths";
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 21);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(117, 16);
            this.label14.TabIndex = 25;
            this.label14.Text = "Sheathing Lengths";
            //
            // btnRemoveSheathingHeight
            //
            this.btnRemoveSheathingHeight.Location = new System.Drawing.Point(348, 167);
            this.btnRemoveSheathingHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnRemoveSheathingHeight.Name = "btnRemoveSheathingHeight";
            this.btnRemoveSheathingHeight.Size = new System.Drawing.Size(188, 31);
            this.btnRemoveSheathingHeight.TabIndex = 24;
            this.btnRemoveSheathingHeight.Text = "Remove";
            this.btnRemoveSheathingHeight.UseVisualStyleBackColor = true;
            this.btnRemoveSheathingHeight.Click += new System.EventHandler(this.btnRemoveSheathingHeight_Click);
            //
            // btnClearAllSheathingHeight
            //
            this.btnClearAllSheathingHeight.Location = new System.Drawing.Point(348, 76);
            this.btnClearAllSheathingHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClearAllSheathingHeight.Name = "btnClearAllSheathingHeight";
            this.btnClearAllSheathingHeight.Size = new System.Drawing.Size(188, 27);
            this.btnClearAllSheathingHeight.TabIndex = 22;
            this.btnClearAllSheathingHeight.Text = "Clear All";
            this.btnClearAllSheathingHeight.UseVisualStyleBackColor = true;
            this.btnClearAllSheathingHeight.Click += new System.EventHandler(this.btnClearAllSheathingHeight_Click);
            //
            // btnSelectAllSheathingHeights
            //
            this.btnSelectAllSheathingHeights.Location = new System.Drawing.Point(348, 41);
            this.btnSelectAllSheathingHeights.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSelectAllSheathingHeights.Name = "btnSelectAllSheathingHeights";
            this.btnSelectAllSheathingHeights.Size = new System.Drawing.Size(188, 28);
            this.btnSelectAllSheathingHeights.TabIndex = 21;
            this.btnSelectAllSheathingHeights.Text = "Select All";
            this.btnSelectAllSheathingHeights.UseVisualStyleBackColor = true;
            this.btnSelectAllSheathingHeights.Click += new System.EventHandler(this.btnSelectAllSheathingHeights_Click);
            //
            // btnAddSheathingHeight
            //
            this.btnAddSheathingHeight.Location = new System.Drawing.Point(348, 127);
            this.btnAddSheathingHeight.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnAddSheathingHeight.Name = "btnAddSheathingHeight";
            this.btnAddSheathingHeight.Size = new System.Drawing.Size(188, 31);
            this.btnAddSheathingHeight.TabIndex = 20;
            this.btnAddSheathingHeight.Text = "Add";
            this.btnAddSheathingHeight.UseVisualStyleBackColor = true;
            this.btnAddSheathingHeight.Click += new System.EventHandler(this.btnAddSheathingHeight_Click);
            //
            // dgvSheathingHeights
            //
            this.dgvSheathingHeights.AllowUserToAddRows = false;
            this.dgvSheathingHeights.AllowUserToDeleteRows = false;
            this.dgvSheathingHeights.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSheathingHeights.ColumnHeadersVisible = false;
            this.dgvSheathingHeights.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DecimalSheathingHeight,
            this.DisplaySheathingHeight,
            this.SelectedSheathingHeight});
            this.dgvSheathingHeights.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvSheathingHeights.Location = new System.Drawing.Point(8, 41);
            this.dgvSheathingHeights.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvSheathingHeights.MultiSelect = false;
            this.dgvSheathingHeights.Name = "dgvSheathingHeights";
            this.dgvSheathingHeights.RowHeadersWidth = 51;
            this.dgvSheathingHeights.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvSheathingHeights.Size = new System.Drawing.Size(332, 320);
            this.dgvSheathingHeights.TabIndex = 19;
            this.dgvSheathingHeights.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSheathingHeights_CellContentClick);
            this.dgvSheathingHeights.SelectionChanged += new System.EventHandler(this.dgvSheathingHeights_SelectionChanged);
            //
            // DecimalSheathingHeight
            //
            this.DecimalSheathingHeight.DataPropertyName = "DecimalSheathingHeight";
            this.DecimalSheathingHeight.HeaderText = "DecimalHeight";
            this.DecimalSheathingHeight.MinimumWidth = 6;
            this.DecimalSheathingHeight.Name = "DecimalSheathingHeight";
            this.DecimalSheathingHeight.Visible = false;
            this.DecimalSheathingHeight.Width = 10;
            //
            // DisplaySheathingHeight
            //
            this.DisplaySheathingHeight.DataPropertyName = "DisplaySheathingHeight";
            this.DisplaySheathingHeight.HeaderText = "DisplayHeight";
            this.DisplaySheathingHeight.MinimumWidth = 6;
            this.DisplaySheathingHeight.Name = "DisplaySheathingHeight";
            this.DisplaySheathingHeight.Width = 130;
            //
            // SelectedSheathingHeight
            //
            this.SelectedSheathingHeight.DataPropertyName = "SelectedSheathingHeight";
            this.SelectedSheathingHeight.FalseValue = "0";
            this.SelectedSheathingHeight.HeaderText = "";
            this.SelectedSheathingHeight.MinimumWidth = 6;
            this.SelectedSheathingHeight.Name = "SelectedSheathingHeight";
            this.SelectedSheathingHeight.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.SelectedSheathingHeight.ThreeState = true;
            this.SelectedSheathingHeight.TrueValue = "1";
            this.SelectedSheathingHeight.Width = 75;
            //
            // tbpPartDef
            //
            this.tbpPartDef.Controls.Add(this.groupBox2);
            this.tbpPartDef.Controls.Add(this.groupBox1);
            this.tbpPartDef.Controls.Add(this.btnRemoveMembers);
            this.tbpPartDef.Controls.Add(this.btnAddMembers);
            this.tbpPartDef.Location = new System.Drawing.Point(4, 25);
            this.tbpPartDef.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbpPartDef.Name = "tbpPartDef";
            this.tbpPartDef.Padding = new System.Windows.Forms.Padding(4);
            this.tbpPartDef.Size = new System.Drawing.Size(548, 750);
            this.tbpPartDef.TabIndex = 0;
            this.tbpPartDef.Text = "Member Filtering";
            this.tbpPartDef.UseVisualStyleBackColor = true;
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.listBoxExcludedMembers);
            this.groupBox2.Location = new System.Drawing.Point(356, 9);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(180, 629);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Excluded Types";
            //
            // listBoxExcludedMembers
            //
            this.listBoxExcludedMembers.FormattingEnabled = true;
            this.listBoxExcludedMembers.ItemHeight = 16;
            this.listBoxExcludedMembers.Location = new System.Drawing.Point(9, 17);
            this.listBoxExcludedMembers.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.listBoxExcludedMembers.Name = "listBoxExcludedMembers";
            this.listBoxExcludedMembers.Size = new System.Drawing.Size(160, 596);
            this.listBoxExcludedMembers.TabIndex = 20;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.listBoxMemberTypeList);
            this.groupBox1.Location = new System.Drawing.Point(9, 9);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(180, 629);
            this.groupBox1.TabIndex = 21;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Available Types";
            //
            // listBoxMemberTypeList
            //
            this.listBoxMemberTypeList.FormattingEnabled = true;
            this.listBoxMemberTypeList.ItemHeight = 16;
            this.listBoxMemberTypeList.Location = new System.Drawing.Point(9, 17);
            this.listBoxMemberTypeList.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.listBoxMemberTypeList.Name = "listBoxMemberTypeList";
            this.listBoxMemberTypeList.Size = new System.Drawing.Size(160, 596);
            this.listBoxMemberTypeList.TabIndex = 19;
            //
            // btnRemoveMembers
            //
            this.btnRemoveMembers.Location = new System.Drawing.Point(200, 262);
            this.btnRemoveMembers.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnRemoveMembers.Name = "btnRemoveMembers";
            this.btnRemoveMembers.Size = new System.Drawing.Size(147, 33);
            this.btnRemoveMembers.TabIndex = 18;
            this.btnRemoveMembers.Text = "<< Remove";
            this.btnRemoveMembers.UseVisualStyleBackColor = true;
            this.btnRemoveMembers.Click += new System.EventHandler(this.btnRemoveMembers_Click);
            //
            // btnAddMembers
            //
            this.btnAddMembers.Location = new System.Drawing.Point(200, 219);
            this.btnAddMembers.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnAddMembers.Name = "btnAddMembers";
            this.btnAddMembers.Size = new System.Drawing.Size(147, 33);
            this.btnAddMembers.TabIndex = 17;
            this.btnAddMembers.Text = "Add >>";
            this.btnAddMembers.UseVisualStyleBackColor = true;
            this.btnAddMembers.Click += new System.EventHandler(this.btnAddMembersToExclude_Click);
            //
            // tabFastenerOptions
            //
            this.tabFastenerOptions.Controls.Add(this.txbDefaultFastenerId);
            this.tabFastenerOptions.Controls.Add(this.label16);
            this.tabFastenerOptions.Controls.Add(this.btnGetJobFasteners);
            this.tabFastenerOptions.Controls.Add(this.btnAddFastener);
            this.tabFastenerOptions.Controls.Add(this.btnDeleteFastener);
            this.tabFastenerOptions.Controls.Add(this.dataGridFasteners);
            this.tabFastenerOptions.Location = new System.Drawing.Point(4, 25);
            this.tabFastenerOptions.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabFastenerOptions.Name = "tabFastenerOptions";
            this.tabFastenerOptions.Size = new System.Drawing.Size(548, 750);
            this.tabFastenerOptions.TabIndex = 5;
            this.tabFastenerOptions.Text = "Fastener Options";
            this.tabFastenerOptions.UseVisualStyleBackColor = true;
            //
            // txbDefaultFastenerId
            //
            this.txbDefaultFastenerId.Location = new System.Drawing.Point(175, 42);
            this.txbDefaultFastenerId.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txbDefaultFastenerId.Name = "txbDefaultFastenerId";
            this.txbDefaultFastenerId.Size = new System.Drawing.Size(31, 22);
            this.txbDefaultFastenerId.TabIndex = 5;
            this.txbDefaultFastenerId.TextChanged += new System.EventHandler(this.txbDefaultFastenerId_TextChanged);
            //
            // label16
            //
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(35, 46);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(121, 16);
            this.label16.TabIndex = 4;
            this.label16.Text = "Default Fastener ID";
            //
            // btnGetJobFasteners
            //
            this.btnGetJobFasteners.Location = new System.Drawing.Point(369, 591);
            this.btnGetJobFasteners.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetJobFasteners.Name = "btnGetJobFasteners";
            this.btnGetJobFasteners.Size = new System.Drawing.Size(151, 28);
            this.btnGetJobFasteners.TabIndex = 3;
            this.btnGetJobFasteners.Text = "Get Job Fasteners";
            this.btnGetJobFasteners.UseVisualStyleBackColor = true;
            this.btnGetJobFasteners.Click += new System.EventHandler(this.btnGetJobFasteners_Click);
            //
            // btnAddFastener
            //
            this.btnAddFastener.Location = new System.Drawing.Point(39, 681);
            this.btnAddFastener.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddFastener.Name = "btnAddFastener";
            this.btnAddFastener.Size = new System.Drawing.Size(100, 28);
            this.btnAddFastener.TabIndex = 2;
            this.btnAddFastener.Text = "Add";
            this.btnAddFastener.UseVisualStyleBackColor = true;
            this.btnAddFastener.Click += new System.EventHandler(this.btnAddFastener_Click);
            //
            // btnDeleteFastener
            //
            this.btnDeleteFastener.Location = new System.Drawing.Point(147, 681);
            this.btnDeleteFastener.Margin = new System.Windows.Forms.Padding(4);
            this.btnDeleteFastener.Name = "btnDeleteFastener";
            this.btnDeleteFastener.Size = new System.Drawing.Size(100, 28);
            this.btnDeleteFastener.TabIndex = 1;
            this.btnDeleteFastener.Text = "Remove";
            this.btnDeleteFastener.UseVisualStyleBackColor = true;
            this.btnDeleteFastener.Click += new System.EventHandler(this.btnDeleteFastener_Click);
            //
            // dataGridFasteners
            //
            this.dataGridFasteners.AllowUserToAddRows = false;
            this.dataGridFasteners.AllowUserToDeleteRows = false;
            this.dataGridFasteners.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridFasteners.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FastenerName,
            this.FastenerId});
            this.dataGridFasteners.Location = new System.Drawing.Point(39, 74);
            this.dataGridFasteners.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dataGridFasteners.Name = "dataGridFasteners";
            this.dataGridFasteners.RowHeadersVisible = false;
            this.dataGridFasteners.RowHeadersWidth = 51;
            this.dataGridFasteners.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridFasteners.Size = new System.Drawing.Size(307, 599);
            this.dataGridFasteners.TabIndex = 0;
            this.dataGridFasteners.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFasteners_CellEndEdit);
            //
            // FastenerName
            //
            this.FastenerName.HeaderText = "FastenerName";
            this.FastenerName.MinimumWidth = 6;
            this.FastenerName.Name = "FastenerName";
            this.FastenerName.ReadOnly = true;
            this.FastenerName.Width = 175;
            //
            // FastenerId
            //
            this.FastenerId.HeaderText = "Id";
            this.FastenerId.MinimumWidth = 6;
            this.FastenerId.Name = "FastenerId";
            this.FastenerId.Width = 50;
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(17, 920);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(556, 34);
            this.progressBar.TabIndex = 9;
            //
            // btnSaveToFile
            //
            this.btnSaveToFile.Location = new System.Drawing.Point(349, 964);
            this.btnSaveToFile.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(108, 31);
            this.btnSaveToFile.TabIndex = 10;
            this.btnSaveToFile.Text = "Save to file";
            this.btnSaveToFile.UseVisualStyleBackColor = true;
            this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            //
            // statusLabel
            //
            this.statusLabel.Location = new System.Drawing.Point(13, 896);
            this.statusLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(349, 16);
            this.statusLabel.TabIndex = 11;
            this.statusLabel.Text = "Status:";
            //
            // txtJobName
            //
            this.txtJobName.Location = new System.Drawing.Point(89, 968);
            this.txtJobName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtJobName.Name = "txtJobName";
            this.txtJobName.Size = new System.Drawing.Size(251, 22);
            this.txtJobName.TabIndex = 12;
            //
            // lblJob
            //
            this.lblJob.AutoSize = true;
            this.lblJob.Location = new System.Drawing.Point(11, 971);
            this.lblJob.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(67, 16);
            this.lblJob.TabIndex = 13;
            this.lblJob.Text = "Job name";
            //
            // chkFlatStudJunctionsAsSubcomponent
            //
            this.chkFlatStudJunctionsAsSubcomponent.AutoSize = true;
            this.chkFlatStudJunctionsAsSubcomponent.CheckAlign = System.Drawing.ContentAlignment.BottomRight;
            this.chkFlatStudJunctionsAsSubcomponent.Location = new System.Drawing.Point(213, 194);
            this.chkFlatStudJunctionsAsSubcomponent.Margin = new System.Windows.Forms.Padding(4);
            this.chkFlatStudJunctionsAsSubcomponent.Name = "chkFlatStudJunctionsAsSubcomponent";
            this.chkFlatStudJunctionsAsSubcomponent.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkFlatStudJunctionsAsSubcomponent.Size = new System.Drawing.Size(296, 20);
            this.chkFlatStudJunctionsAsSubcomponent.TabIndex = 38;
            this.chkFlatStudJunctionsAsSubcomponent.Text = "Build Flat Stud Junctions as a Subcomponent";
            this.chkFlatStudJunctionsAsSubcomponent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkFlatStudJunctionsAsSubcomponent.UseVisualStyleBackColor = true;
            this.chkFlatStudJunctionsAsSubcomponent.CheckedChanged += new System.EventHandler(this.chkFlatStudJunctionsAsSubcomponent_CheckedChanged);
            //
            // StatusForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(473, 813);
            this.Controls.Add(this.lblJob);
            this.Controls.Add(this.txtJobName);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.btnSaveToFile);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.tbcScheme);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.cmbSchemeList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.Name = "StatusForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StatusForm_FormClosing);
            this.Load += new System.EventHandler(this.StatusForm_Load);
            this.Shown += new System.EventHandler(this.StatusForm_Shown);
            this.tbcScheme.ResumeLayout(false);
            this.tbpFile.ResumeLayout(false);
            this.tbpFile.PerformLayout();
            this.gbFramingNailOptions.ResumeLayout(false);
            this.gbFramingNailOptions.PerformLayout();
            this.gbxSheathingOptions.ResumeLayout(false);
            this.gbxSheathingOptions.PerformLayout();
            this.tbpSizes.ResumeLayout(false);
            this.tbpSizes.PerformLayout();
            this.tbpPanelHeight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPanelHeight)).EndInit();
            this.tabSheetsHeight.ResumeLayout(false);
            this.tabSheetsHeight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSheathingWidths)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSheathingHeights)).EndInit();
            this.tbpPartDef.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tabFastenerOptions.ResumeLayout(false);
            this.tabFastenerOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridFasteners)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
