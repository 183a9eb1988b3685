namespace Daldaren.UI
{
    partial class ExplorerControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExplorerControl));
            this._panelStatus = new System.Windows.Forms.Panel();
            this._checkBoxDisplayStatusIcons = new System.Windows.Forms.CheckBox();
            this._buttonNotDesigned = new System.Windows.Forms.Button();
            this._buttonPassed = new System.Windows.Forms.Button();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._buttonFailed = new System.Windows.Forms.Button();
            this._panelGrid = new System.Windows.Forms.Panel();
            this._listView = new ExplorerListView();
            this._columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderDesignTag = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderMemberType = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderLevel = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderMaterial = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderPly = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderPosMoment = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderNegMoment = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderShear = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderLLDeflection = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderTLDeflection = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderPosCriticalReact = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderNegCriticalReact = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderBrgCriticalReact = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderCVC = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderHoleShear = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderHoleGeo = new System.Windows.Forms.ColumnHeader();
            this._columnHeaderNotes = new System.Windows.Forms.ColumnHeader();
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._selectALLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._zoomToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dordatixReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._sapphireReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._designSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._designAlternateMembersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._hideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._restoreAllColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._panelStatus.SuspendLayout();
            this._panelGrid.SuspendLayout();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelStatus
            // 
            this._panelStatus.BackColor = System.Drawing.Color.LightSteelBlue;
            this._panelStatus.Controls.Add(this._checkBoxDisplayStatusIcons);
            this._panelStatus.Controls.Add(this._buttonNotDesigned);
            this._panelStatus.Controls.Add(this._buttonPassed);
            this._panelStatus.Controls.Add(this._buttonFailed);
            this._panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelStatus.Location = new System.Drawing.Point(0, 313);
            this._panelStatus.Name = "_panelStatus";
            this._panelStatus.Size = new System.Drawing.Size(1185, 27);
            this._panelStatus.TabIndex = 0;
            // 
            // _checkBoxDisplayStatusIcons
            // 
            this._checkBoxDisplayStatusIcons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._checkBoxDisplayStatusIcons.AutoSize = true;
            this._checkBoxDisplayStatusIcons.Location = new System.Drawing.Point(1060, 6);
            this._checkBoxDisplayStatusIcons.Name = "_checkBoxDisplayStatusIcons";
            this._checkBoxDisplayStatusIcons.Size = new System.Drawing.Size(122, 17);
            this._checkBoxDisplayStatusIcons.TabIndex = 5;
            this._checkBoxDisplayStatusIcons.Text = "Display Status Icons";
            this._checkBoxDisplayStatusIcons.UseVisualStyleBackColor = true;
            // 
            // _buttonNotDesigned
            // 
            this._buttonNotDesigned.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._buttonNotDesigned.Location = new System.Drawing.Point(232, 0);
            this._buttonNotDesigned.Name = "_buttonNotDesigned";
            this._buttonNotDesigned.Size = new System.Drawing.Size(115, 23);
            this._buttonNotDesigned.TabIndex = 4;
            this._buttonNotDesigned.Text = "Not Designed";
            this._buttonNotDesigned.UseVisualStyleBackColor = true;
            this._buttonNotDesigned.Click += new System.EventHandler(this.OnNotDesignedClicked);
            // 
            // _buttonPassed
            // 
            this._buttonPassed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._buttonPassed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._buttonPassed.ImageIndex = 3;
            this._buttonPassed.ImageList = this._imageList;
            this._buttonPassed.Location = new System.Drawing.Point(116, 0);
            this._buttonPassed.Name = "_buttonPassed";
            this._buttonPassed.Size = new System.Drawing.Size(115, 23);
            this._buttonPassed.TabIndex = 3;
            this._buttonPassed.Text = "Passed";
            this._buttonPassed.UseVisualStyleBackColor = true;
            this._buttonPassed.Click += new System.EventHandler(this.OnPassedClicked);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "flags.warning.ico");
            this._imageList.Images.SetKeyName(1, "flags.error.ico");
            this._imageList.Images.SetKeyName(2, "jobTree.designStatusStructureCheckFailed_overlay.ico");
            this._imageList.Images.SetKeyName(3, "jobTree.designStatusPassed_overlay.ico");
            this._imageList.Images.SetKeyName(4, "properties.advanced.ico");
            // 
            // _buttonFailed
            // 
            this._buttonFailed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._buttonFailed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._buttonFailed.ImageIndex = 2;
            this._buttonFailed.ImageList = this._imageList;
            this._buttonFailed.Location = new System.Drawing.Point(0, 0);
            this._buttonFailed.Name = "_buttonFailed";
            this._buttonFailed.Size = new System.Drawing.Size(115, 23);
            this._buttonFailed.TabIndex = 0;
            this._buttonFailed.Text = "Failed";
            this._buttonFailed.UseVisualStyleBackColor = false;
            this._buttonFailed.Click += new System.EventHandler(this.OnFailedClicked);
            // 
            // _panelGrid
            // 
            this._panelGrid.Controls.Add(this._listView);
            this._panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelGrid.Location = new System.Drawing.Point(0, 0);
            this._panelGrid.Name = "_panelGrid";
            this._panelGrid.Size = new System.Drawing.Size(1185, 313);
            this._panelGrid.TabIndex = 1;
            // 
            // _listView
            // 
            this._listView.AllowColumnReorder = true;
            this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnHeaderLabel,
            this._columnHeaderDesignTag,
            this._columnHeaderMemberType,
            this._columnHeaderLevel,
            this._columnHeaderMaterial,
            this._columnHeaderPly,
            this._columnHeaderPosMoment,
            this._columnHeaderNegMoment,
            this._columnHeaderShear,
            this._columnHeaderLLDeflection,
            this._columnHeaderTLDeflection,
            this._columnHeaderPosCriticalReact,
            this._columnHeaderNegCriticalReact,
            this._columnHeaderBrgCriticalReact,
            this._columnHeaderCVC,
            this._columnHeaderHoleShear,
            this._columnHeaderHoleGeo,
            this._columnHeaderNotes});
            this._listView.ContextMenuStrip = this._contextMenuStrip;
            this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listView.FullRowSelect = true;
            this._listView.HideSelection = false;
            this._listView.Location = new System.Drawing.Point(0, 0);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(1185, 313);
            this._listView.SmallImageList = this._imageList;
            this._listView.TabIndex = 0;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.Details;
            this._listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnColumnClick);
            // 
            // _columnHeaderLabel
            // 
            this._columnHeaderLabel.Name = "_columnHeaderLabel";
            this._columnHeaderLabel.Text = "    Label";
            this._columnHeaderLabel.Width = 68;
            // 
            // _columnHeaderDesignTag
            // 
            this._columnHeaderDesignTag.Name = "_columnHeaderDesignTag";
            this._columnHeaderDesignTag.Text = "Design Tag";
            this._columnHeaderDesignTag.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderDesignTag.Width = 68;
            // 
            // _columnHeaderMemberType
            // 
            this._columnHeaderMemberType.Name = "_columnHeaderMemberType";
            this._columnHeaderMemberType.Text = "Member Type";
            this._columnHeaderMemberType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderMemberType.Width = 78;
            // 
            // _columnHeaderLevel
            // 
            this._columnHeaderLevel.Name = "_columnHeaderLevel";
            this._columnHeaderLevel.Text = "Level";
            this._columnHeaderLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderLevel.Width = 68;
            // 
            // _columnHeaderMaterial
            // 
            this._columnHeaderMaterial.Name = "_columnHeaderMaterial";
            this._columnHeaderMaterial.Text = "Material";
            this._columnHeaderMaterial.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderMaterial.Width = 120;
            // 
            // _columnHeaderPly
            // 
            this._columnHeaderPly.Name = "_columnHeaderPly";
            this._columnHeaderPly.Text = "Ply";
            this._columnHeaderPly.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderPly.Width = 36;
            // 
            // _columnHeaderPosMoment
            // 
            this._columnHeaderPosMoment.Name = "_columnHeaderPosMoment";
            this._columnHeaderPosMoment.Text = "Pos Moment";
            this._columnHeaderPosMoment.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderPosMoment.Width = 78;
            // 
            // _columnHeaderNegMoment
            // 
            this._columnHeaderNegMoment.Name = "_columnHeaderNegMoment";
            this._columnHeaderNegMoment.Text = "Neg Moment";
            this._columnHeaderNegMoment.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderNegMoment.Width = 78;
            // 
            // _columnHeaderShear
            // 
            this._columnHeaderShear.Name = "_columnHeaderShear";
            this._columnHeaderShear.Text = "Shear";
            this._columnHeaderShear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderShear.Width = 78;
            // 
            // _columnHeaderLLDeflection
            // 
            this._columnHeaderLLDeflection.Name = "_columnHeaderLLDeflection";
            this._columnHeaderLLDeflection.Text = "LL Deflection";
            this._columnHeaderLLDeflection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderLLDeflection.Width = 78;
            // 
            // _columnHeaderTLDeflection
            // 
            this._columnHeaderTLDeflection.Name = "_columnHeaderTLDeflection";
            this._columnHeaderTLDeflection.Text = "TL Deflection";
            this._columnHeaderTLDeflection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderTLDeflection.Width = 78;
            // 
            // _columnHeaderPosCriticalReact
            // 
            this._columnHeaderPosCriticalReact.Name = "_columnHeaderPosCriticalReact";
            this._columnHeaderPosCriticalReact.Text = "Pos Critical React";
            this._columnHeaderPosCriticalReact.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderPosCriticalReact.Width = 100;
            // 
            // _columnHeaderNegCriticalReact
            // 
            this._columnHeaderNegCriticalReact.Name = "_columnHeaderNegCriticalReact";
            this._columnHeaderNegCriticalReact.Text = "Max Uplift";
            this._columnHeaderNegCriticalReact.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderNegCriticalReact.Width = 100;
            // 
            // _columnHeaderBrgCriticalReact
            // 
            this._columnHeaderBrgCriticalReact.Name = "_columnHeaderBrgCriticalReact";
            this._columnHeaderBrgCriticalReact.Text = "Support_Critical_React";
            this._columnHeaderBrgCriticalReact.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderBrgCriticalReact.Width = 100;
            // 
            // _columnHeaderCVC
            // 
            this._columnHeaderCVC.Name = "_columnHeaderCVC";
            this._columnHeaderCVC.Text = "CVC";
            this._columnHeaderCVC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderCVC.Width = 40;
            // 
            // _columnHeaderHoleShear
            // 
            this._columnHeaderHoleShear.Name = "_columnHeaderHoleShear";
            this._columnHeaderHoleShear.Text = "Hole Shear";
            this._columnHeaderHoleShear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderHoleShear.Width = 78;
            // 
            // _columnHeaderHoleGeo
            // 
            this._columnHeaderHoleGeo.Name = "_columnHeaderHoleGeo";
            this._columnHeaderHoleGeo.Text = "Hole Geo.";
            this._columnHeaderHoleGeo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderHoleGeo.Width = 78;
            // 
            // _columnHeaderNotes
            // 
            this._columnHeaderNotes.Name = "_columnHeaderNotes";
            this._columnHeaderNotes.Text = "Notes";
            this._columnHeaderNotes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._columnHeaderNotes.Width = 78;
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._selectALLToolStripMenuItem,
            this._zoomToToolStripMenuItem,
            this._dordatixReportsToolStripMenuItem,
            this._sapphireReportsToolStripMenuItem,
            this._designSummaryToolStripMenuItem,
            this._designAlternateMembersToolStripMenuItem,
            this._hideToolStripMenuItem,
            this._filterToolStripMenuItem,
            this._restoreAllColumnsToolStripMenuItem});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(215, 224);
            this._contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripOpening);
            // 
            // _selectALLToolStripMenuItem
            // 
            this._selectALLToolStripMenuItem.Name = "_selectALLToolStripMenuItem";
            this._selectALLToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._selectALLToolStripMenuItem.Text = "Select ALL";
            this._selectALLToolStripMenuItem.Click += new System.EventHandler(this.OnSelectAll);
            // 
            // _zoomToToolStripMenuItem
            // 
            this._zoomToToolStripMenuItem.Name = "_zoomToToolStripMenuItem";
            this._zoomToToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._zoomToToolStripMenuItem.Text = "Zoom To";
            this._zoomToToolStripMenuItem.Click += new System.EventHandler(this.OnZoomTo);
            // 
            // _dordatixReportsToolStripMenuItem
            // 
            this._dordatixReportsToolStripMenuItem.Name = "_dordatixReportsToolStripMenuItem";
            this._dordatixReportsToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._dordatixReportsToolStripMenuItem.Text = "Dordatix Reports";
            this._dordatixReportsToolStripMenuItem.Click += new System.EventHandler(this.OnDordatixReports);
            // 
            // _sapphireReportsToolStripMenuItem
            // 
            this._sapphireReportsToolStripMenuItem.Name = "_sapphireReportsToolStripMenuItem";
            this._sapphireReportsToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._sapphireReportsToolStripMenuItem.Text = "LormeNix® Reports";
            this._sapphireReportsToolStripMenuItem.Click += new System.EventHandler(this.OnSapphireReports);
            // 
            // _designSummaryToolStripMenuItem
            // 
            this._designSummaryToolStripMenuItem.Name = "_designSummaryToolStripMenuItem";
            this._designSummaryToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._designSummaryToolStripMenuItem.Text = "Design Summary";
            this._designSummaryToolStripMenuItem.Click += new System.EventHandler(this.OnDesignSummary);
            // 
            // _designAlternateMembersToolStripMenuItem
            // 
            this._designAlternateMembersToolStripMenuItem.Name = "_designAlternateMembersToolStripMenuItem";
            this._designAlternateMembersToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._designAlternateMembersToolStripMenuItem.Text = "Design Alternate Members";
            this._designAlternateMembersToolStripMenuItem.Click += new System.EventHandler(this.OnDesignAlternateMembers);
            // 
            // _hideToolStripMenuItem
            // 
            this._hideToolStripMenuItem.Name = "_hideToolStripMenuItem";
            this._hideToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._hideToolStripMenuItem.Text = "Hide";
            this._hideToolStripMenuItem.Click += new System.EventHandler(this.OnHide);
            // 
            // _filterToolStripMenuItem
            // 
            this._filterToolStripMenuItem.Name = "_filterToolStripMenuItem";
            this._filterToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._filterToolStripMenuItem.Text = "Filter";
            this._filterToolStripMenuItem.Click += new System.EventHandler(this.OnFilter);
            // 
            // _restoreAllColumnsToolStripMenuItem
            // 
            this._restoreAllColumnsToolStripMenuItem.Name = "_restoreAllColumnsToolStripMenuItem";
            this._restoreAllColumnsToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this._restoreAllColumnsToolStripMenuItem.Text = "Restore All Columns";
            this._restoreAllColumnsToolStripMenuItem.Click += new System.EventHandler(this.restoreAllColumnsToolStripMenuItem_Click);
            // 
            // ExplorerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelGrid);
            this.Controls.Add(this._panelStatus);
            this.Name = "ExplorerControl";
            this.Size = new System.Drawing.Size(1185, 340);
            this._panelStatus.ResumeLayout(false);
            this._panelStatus.PerformLayout();
            this._panelGrid.ResumeLayout(false);
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel _panelStatus;
        private System.Windows.Forms.Button _buttonFailed;
        private System.Windows.Forms.Panel _panelGrid;
        private ExplorerListView _listView;
        private System.Windows.Forms.ColumnHeader _columnHeaderLabel;
        private System.Windows.Forms.ColumnHeader _columnHeaderMaterial;
        private System.Windows.Forms.ColumnHeader _columnHeaderDesignTag;
        private System.Windows.Forms.ColumnHeader _columnHeaderMemberType;
        private System.Windows.Forms.ColumnHeader _columnHeaderPosMoment;
        private System.Windows.Forms.ColumnHeader _columnHeaderShear;
        private System.Windows.Forms.ColumnHeader _columnHeaderLLDeflection;
        private System.Windows.Forms.ColumnHeader _columnHeaderTLDeflection;
        private System.Windows.Forms.ColumnHeader _columnHeaderPosCriticalReact;
        private System.Windows.Forms.ColumnHeader _columnHeaderBrgCriticalReact;
        private System.Windows.Forms.ColumnHeader _columnHeaderCVC;
        private System.Windows.Forms.ColumnHeader _columnHeaderHoleShear;
        private System.Windows.Forms.ColumnHeader _columnHeaderLevel;
        private System.Windows.Forms.ColumnHeader _columnHeaderPly;
        private System.Windows.Forms.ColumnHeader _columnHeaderNegMoment;
        private System.Windows.Forms.ColumnHeader _columnHeaderHoleGeo;
        private System.Windows.Forms.ColumnHeader _columnHeaderNotes;
        private System.Windows.Forms.ColumnHeader _columnHeaderNegCriticalReact;
        private System.Windows.Forms.Button _buttonPassed;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.Button _buttonNotDesigned;
        private System.Windows.Forms.CheckBox _checkBoxDisplayStatusIcons;
        private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _selectALLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _zoomToToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _dordatixReportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _sapphireReportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _designSummaryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _designAlternateMembersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _hideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _filterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _restoreAllColumnsToolStripMenuItem;
    }
}
