namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    partial class StatusForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._cmbSchemeList = new System.Windows.Forms.ComboBox();
            this._btnNew = new System.Windows.Forms.Button();
            this._btnDel = new System.Windows.Forms.Button();
            this._lblSchemes = new System.Windows.Forms.Label();
            this._btnClose = new System.Windows.Forms.Button();
            this._tbcScheme = new System.Windows.Forms.TabControl();
            this.tbpFile = new System.Windows.Forms.TabPage();
            this._cboPerimeterTrimming = new System.Windows.Forms.ComboBox();
            this._lblPerimeterTrimming = new System.Windows.Forms.Label();
            this._txtLiftingPointIndex = new System.Windows.Forms.TextBox();
            this._lblHoleCuttingIndex = new System.Windows.Forms.Label();
            this._txtDeckingIndex = new System.Windows.Forms.TextBox();
            this._txtInkLineIndex = new System.Windows.Forms.TextBox();
            this._lblDeckingIndex = new System.Windows.Forms.Label();
            this._lblInkLineIndex = new System.Windows.Forms.Label();
            this._lblFileVersion = new System.Windows.Forms.Label();
            this._cboFileVersion = new System.Windows.Forms.ComboBox();
            this._txtPostfix = new System.Windows.Forms.TextBox();
            this._lblFileNamePostfix = new System.Windows.Forms.Label();
            this._chkSubfolder = new System.Windows.Forms.CheckBox();
            this._btnBrowse = new System.Windows.Forms.Button();
            this._lblFileDestination = new System.Windows.Forms.Label();
            this._txtFileDest = new System.Windows.Forms.TextBox();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._btnSaveToFile = new System.Windows.Forms.Button();
            this._lblStatus = new System.Windows.Forms.Label();
            this._txtJobName = new System.Windows.Forms.TextBox();
            this._lblJob = new System.Windows.Forms.Label();
            this._tbcScheme.SuspendLayout();
            this.tbpFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cmbSchemeList
            // 
            this._cmbSchemeList.FormattingEnabled = true;
            this._cmbSchemeList.Location = new System.Drawing.Point(12, 31);
            this._cmbSchemeList.Name = "_cmbSchemeList";
            this._cmbSchemeList.Size = new System.Drawing.Size(288, 21);
            this._cmbSchemeList.TabIndex = 0;
            this._cmbSchemeList.SelectedIndexChanged += new System.EventHandler(this.cmbSchemeList_SelectedIndexChanged);
            // 
            // _btnNew
            // 
            this._btnNew.Location = new System.Drawing.Point(306, 33);
            this._btnNew.Name = "_btnNew";
            this._btnNew.Size = new System.Drawing.Size(58, 19);
            this._btnNew.TabIndex = 2;
            this._btnNew.Text = "New";
            this._btnNew.UseVisualStyleBackColor = true;
            this._btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // _btnDel
            // 
            this._btnDel.Location = new System.Drawing.Point(370, 33);
            this._btnDel.Name = "_btnDel";
            this._btnDel.Size = new System.Drawing.Size(58, 19);
            this._btnDel.TabIndex = 3;
            this._btnDel.Text = "Delete";
            this._btnDel.UseVisualStyleBackColor = true;
            this._btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // _lblSchemes
            // 
            this._lblSchemes.AutoSize = true;
            this._lblSchemes.Location = new System.Drawing.Point(9, 9);
            this._lblSchemes.Name = "_lblSchemes";
            this._lblSchemes.Size = new System.Drawing.Size(51, 13);
            this._lblSchemes.TabIndex = 4;
            this._lblSchemes.Text = "Schemes";
            // 
            // _btnClose
            // 
            this._btnClose.Location = new System.Drawing.Point(348, 512);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(81, 24);
            this._btnClose.TabIndex = 7;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // _tbcScheme
            // 
            this._tbcScheme.Controls.Add(this.tbpFile);
            this._tbcScheme.Location = new System.Drawing.Point(12, 58);
            this._tbcScheme.Name = "_tbcScheme";
            this._tbcScheme.SelectedIndex = 0;
            this._tbcScheme.Size = new System.Drawing.Size(417, 396);
            this._tbcScheme.TabIndex = 8;
            // 
            // tbpFile
            // 
            this.tbpFile.Controls.Add(this._cboPerimeterTrimming);
            this.tbpFile.Controls.Add(this._lblPerimeterTrimming);
            this.tbpFile.Controls.Add(this._txtLiftingPointIndex);
            this.tbpFile.Controls.Add(this._lblHoleCuttingIndex);
            this.tbpFile.Controls.Add(this._txtDeckingIndex);
            this.tbpFile.Controls.Add(this._txtInkLineIndex);
            this.tbpFile.Controls.Add(this._lblDeckingIndex);
            this.tbpFile.Controls.Add(this._lblInkLineIndex);
            this.tbpFile.Controls.Add(this._lblFileVersion);
            this.tbpFile.Controls.Add(this._cboFileVersion);
            this.tbpFile.Controls.Add(this._txtPostfix);
            this.tbpFile.Controls.Add(this._lblFileNamePostfix);
            this.tbpFile.Controls.Add(this._chkSubfolder);
            this.tbpFile.Controls.Add(this._btnBrowse);
            this.tbpFile.Controls.Add(this._lblFileDestination);
            this.tbpFile.Controls.Add(this._txtFileDest);
            this.tbpFile.Location = new System.Drawing.Point(4, 22);
            this.tbpFile.Name = "tbpFile";
            this.tbpFile.Padding = new System.Windows.Forms.Padding(3);
            this.tbpFile.Size = new System.Drawing.Size(409, 370);
            this.tbpFile.TabIndex = 1;
            this.tbpFile.Text = "File Handling";
            this.tbpFile.UseVisualStyleBackColor = true;
            // 
            // _cboPerimeterTrimming
            // 
            this._cboPerimeterTrimming.FormattingEnabled = true;
            this._cboPerimeterTrimming.Location = new System.Drawing.Point(137, 250);
            this._cboPerimeterTrimming.Name = "_cboPerimeterTrimming";
            this._cboPerimeterTrimming.Size = new System.Drawing.Size(175, 21);
            this._cboPerimeterTrimming.TabIndex = 46;
            this._cboPerimeterTrimming.SelectedIndexChanged += new System.EventHandler(this.cboPerimeterTrimming_SelectedIndexChanged);
            // 
            // _lblPerimeterTrimming
            // 
            this._lblPerimeterTrimming.AutoSize = true;
            this._lblPerimeterTrimming.Location = new System.Drawing.Point(26, 250);
            this._lblPerimeterTrimming.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._lblPerimeterTrimming.Name = "_lblPerimeterTrimming";
            this._lblPerimeterTrimming.Size = new System.Drawing.Size(96, 13);
            this._lblPerimeterTrimming.TabIndex = 45;
            this._lblPerimeterTrimming.Text = "Perimeter Trimming";
            this._lblPerimeterTrimming.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _txtLiftingPointIndex
            // 
            this._txtLiftingPointIndex.Location = new System.Drawing.Point(137, 222);
            this._txtLiftingPointIndex.Name = "_txtLiftingPointIndex";
            this._txtLiftingPointIndex.Size = new System.Drawing.Size(175, 20);
            this._txtLiftingPointIndex.TabIndex = 43;
            this._txtLiftingPointIndex.Leave += new System.EventHandler(this.txtLiftingPointIndex_Leave);
            // 
            // _lblHoleCuttingIndex
            // 
            this._lblHoleCuttingIndex.AutoSize = true;
            this._lblHoleCuttingIndex.Location = new System.Drawing.Point(32, 225);
            this._lblHoleCuttingIndex.Name = "_lblHoleCuttingIndex";
            this._lblHoleCuttingIndex.Size = new System.Drawing.Size(94, 13);
            this._lblHoleCuttingIndex.TabIndex = 42;
            this._lblHoleCuttingIndex.Text = "Hole Cutting Index";
            // 
            // _txtDeckingIndex
            // 
            this._txtDeckingIndex.Location = new System.Drawing.Point(137, 196);
            this._txtDeckingIndex.Margin = new System.Windows.Forms.Padding(2);
            this._txtDeckingIndex.Name = "_txtDeckingIndex";
            this._txtDeckingIndex.Size = new System.Drawing.Size(175, 20);
            this._txtDeckingIndex.TabIndex = 39;
            this._txtDeckingIndex.Leave += new System.EventHandler(this.txtDeckingIndex_Leave);
            // 
            // _txtInkLineIndex
            // 
            this._txtInkLineIndex.Location = new System.Drawing.Point(137, 171);
            this._txtInkLineIndex.Margin = new System.Windows.Forms.Padding(2);
            this._txtInkLineIndex.Name = "_txtInkLineIndex";
            this._txtInkLineIndex.Size = new System.Drawing.Size(175, 20);
            this._txtInkLineIndex.TabIndex = 41;
            this._txtInkLineIndex.Leave += new System.EventHandler(this.txtInkLineIndex_Leave);
            // 
            // _lblDeckingIndex
            // 
            this._lblDeckingIndex.AutoSize = true;
            this._lblDeckingIndex.Location = new System.Drawing.Point(3, 199);
            this._lblDeckingIndex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._lblDeckingIndex.Name = "_lblDeckingIndex";
            this._lblDeckingIndex.Size = new System.Drawing.Size(120, 13);
            this._lblDeckingIndex.TabIndex = 38;
            this._lblDeckingIndex.Text = "Decking Fastener Index";
            this._lblDeckingIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblInkLineIndex
            // 
            this._lblInkLineIndex.AutoSize = true;
            this._lblInkLineIndex.Location = new System.Drawing.Point(43, 174);
            this._lblInkLineIndex.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._lblInkLineIndex.Name = "_lblInkLineIndex";
            this._lblInkLineIndex.Size = new System.Drawing.Size(74, 13);
            this._lblInkLineIndex.TabIndex = 40;
            this._lblInkLineIndex.Text = "Ink Line Index";
            this._lblInkLineIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _lblFileVersion
            // 
            this._lblFileVersion.AutoSize = true;
            this._lblFileVersion.Location = new System.Drawing.Point(43, 26);
            this._lblFileVersion.Name = "_lblFileVersion";
            this._lblFileVersion.Size = new System.Drawing.Size(61, 13);
            this._lblFileVersion.TabIndex = 30;
            this._lblFileVersion.Text = "File Version";
            // 
            // _cboFileVersion
            // 
            this._cboFileVersion.FormattingEnabled = true;
            this._cboFileVersion.Location = new System.Drawing.Point(137, 18);
            this._cboFileVersion.Name = "_cboFileVersion";
            this._cboFileVersion.Size = new System.Drawing.Size(175, 21);
            this._cboFileVersion.TabIndex = 29;
            this._cboFileVersion.SelectedIndexChanged += new System.EventHandler(this.cboFileVersion_SelectedIndexChanged);
            // 
            // _txtPostfix
            // 
            this._txtPostfix.Location = new System.Drawing.Point(137, 75);
            this._txtPostfix.Name = "_txtPostfix";
            this._txtPostfix.Size = new System.Drawing.Size(175, 20);
            this._txtPostfix.TabIndex = 24;
            this._txtPostfix.Leave += new System.EventHandler(this.txtPostfix_Leave);
            // 
            // _lblFileNamePostfix
            // 
            this._lblFileNamePostfix.AutoSize = true;
            this._lblFileNamePostfix.Location = new System.Drawing.Point(43, 78);
            this._lblFileNamePostfix.Name = "_lblFileNamePostfix";
            this._lblFileNamePostfix.Size = new System.Drawing.Size(88, 13);
            this._lblFileNamePostfix.TabIndex = 23;
            this._lblFileNamePostfix.Text = "File Name Postfix";
            // 
            // _chkSubfolder
            // 
            this._chkSubfolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._chkSubfolder.AutoSize = true;
            this._chkSubfolder.Location = new System.Drawing.Point(24, 104);
            this._chkSubfolder.Name = "_chkSubfolder";
            this._chkSubfolder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._chkSubfolder.Size = new System.Drawing.Size(125, 17);
            this._chkSubfolder.TabIndex = 22;
            this._chkSubfolder.Text = "Create Job Subfolder";
            this._chkSubfolder.UseVisualStyleBackColor = true;
            this._chkSubfolder.CheckedChanged += new System.EventHandler(this.chkSubfolder_CheckedChanged);
            this._chkSubfolder.Leave += new System.EventHandler(this.chkSubfolder_Leave);
            // 
            // _btnBrowse
            // 
            this._btnBrowse.Location = new System.Drawing.Point(315, 45);
            this._btnBrowse.Name = "_btnBrowse";
            this._btnBrowse.Size = new System.Drawing.Size(63, 20);
            this._btnBrowse.TabIndex = 20;
            this._btnBrowse.Text = "Browse";
            this._btnBrowse.UseVisualStyleBackColor = true;
            this._btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // _lblFileDestination
            // 
            this._lblFileDestination.AutoSize = true;
            this._lblFileDestination.Location = new System.Drawing.Point(43, 48);
            this._lblFileDestination.Name = "_lblFileDestination";
            this._lblFileDestination.Size = new System.Drawing.Size(79, 13);
            this._lblFileDestination.TabIndex = 19;
            this._lblFileDestination.Text = "File Destination";
            // 
            // _txtFileDest
            // 
            this._txtFileDest.Location = new System.Drawing.Point(137, 45);
            this._txtFileDest.Name = "_txtFileDest";
            this._txtFileDest.Size = new System.Drawing.Size(172, 20);
            this._txtFileDest.TabIndex = 18;
            this._txtFileDest.Leave += new System.EventHandler(this.txtFileDest_Leave);
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(12, 478);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(417, 28);
            this._progressBar.TabIndex = 9;
            // 
            // _btnSaveToFile
            // 
            this._btnSaveToFile.Location = new System.Drawing.Point(261, 512);
            this._btnSaveToFile.Name = "_btnSaveToFile";
            this._btnSaveToFile.Size = new System.Drawing.Size(81, 24);
            this._btnSaveToFile.TabIndex = 10;
            this._btnSaveToFile.Text = "Save to file";
            this._btnSaveToFile.UseVisualStyleBackColor = true;
            this._btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
            // 
            // _lblStatus
            // 
            this._lblStatus.Location = new System.Drawing.Point(9, 457);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Size = new System.Drawing.Size(262, 13);
            this._lblStatus.TabIndex = 11;
            this._lblStatus.Text = "Status:";
            // 
            // _txtJobName
            // 
            this._txtJobName.Location = new System.Drawing.Point(66, 515);
            this._txtJobName.Name = "_txtJobName";
            this._txtJobName.Size = new System.Drawing.Size(189, 20);
            this._txtJobName.TabIndex = 12;
            // 
            // _lblJob
            // 
            this._lblJob.AutoSize = true;
            this._lblJob.Location = new System.Drawing.Point(9, 518);
            this._lblJob.Name = "_lblJob";
            this._lblJob.Size = new System.Drawing.Size(53, 13);
            this._lblJob.TabIndex = 13;
            this._lblJob.Text = "Job name";
            // 
            // StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(444, 544);
            this.Controls.Add(this._lblJob);
            this.Controls.Add(this._txtJobName);
            this.Controls.Add(this._lblStatus);
            this.Controls.Add(this._btnSaveToFile);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._tbcScheme);
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._lblSchemes);
            this.Controls.Add(this._btnDel);
            this.Controls.Add(this._btnNew);
            this.Controls.Add(this._cmbSchemeList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "StatusForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PanelPlugins_Weinmann_FloorPanels";
            this.Load += new System.EventHandler(this.StatusForm_Load);
            this.Shown += new System.EventHandler(this.StatusForm_Shown);
            this._tbcScheme.ResumeLayout(false);
            this.tbpFile.ResumeLayout(false);
            this.tbpFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox _cmbSchemeList;
        private System.Windows.Forms.Button _btnNew;
        private System.Windows.Forms.Button _btnDel;
        private System.Windows.Forms.Label _lblSchemes;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.TabControl _tbcScheme;
        private System.Windows.Forms.TabPage tbpFile;
        private System.Windows.Forms.CheckBox _chkSubfolder;
        private System.Windows.Forms.Button _btnBrowse;
        private System.Windows.Forms.Label _lblFileDestination;
        private System.Windows.Forms.TextBox _txtFileDest;
        private System.Windows.Forms.TextBox _txtPostfix;
        private System.Windows.Forms.Label _lblFileNamePostfix;
        private System.Windows.Forms.ProgressBar _progressBar;
        private System.Windows.Forms.Button _btnSaveToFile;
        private System.Windows.Forms.Label _lblStatus;
        private System.Windows.Forms.TextBox _txtJobName;
        private System.Windows.Forms.Label _lblJob;
        private System.Windows.Forms.Label _lblFileVersion;
        private System.Windows.Forms.ComboBox _cboFileVersion;
        private System.Windows.Forms.TextBox _txtDeckingIndex;
        private System.Windows.Forms.TextBox _txtInkLineIndex;
        private System.Windows.Forms.Label _lblInkLineIndex;
        private System.Windows.Forms.TextBox _txtLiftingPointIndex;
        private System.Windows.Forms.Label _lblHoleCuttingIndex;
        private System.Windows.Forms.Label _lblPerimeterTrimming;
        private System.Windows.Forms.Label _lblDeckingIndex;
        private System.Windows.Forms.ComboBox _cboPerimeterTrimming;
    }
}
