namespace LormeNix.EntityTypes.Editors
{
    partial class EntityTypeTypesSetupDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntityTypeTypesSetupDialog));
            this._usageCatTabs = new DevExpress.XtraTab.XtraTabControl();
            this._usageCatImageList = new System.Windows.Forms.ImageList(this.components);
            this._propertyCheckBoxImageList = new System.Windows.Forms.ImageList(this.components);
            this._applyButton = new DevExpress.XtraEditors.SimpleButton();
            this._okButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this._membersSetupButton = new DevExpress.XtraEditors.SimpleButton();
            this._groupsSetupButton = new DevExpress.XtraEditors.SimpleButton();
            this._editorSettingsSetupButton = new DevExpress.XtraEditors.SimpleButton();
            this._usageCatSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this._typeListPanelControl = new DevExpress.XtraEditors.PanelControl();
            this._entityTypesGridControl = new DevExpress.XtraGrid.GridControl();
            this._typeNamesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._entityTypeNameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this._typeNameEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._entityTypeToolStrip = new System.Windows.Forms.ToolStrip();
            this._newTypeButton = new System.Windows.Forms.ToolStripButton();
            this._copyTypeButton = new System.Windows.Forms.ToolStripButton();
            this._renameTypeButton = new System.Windows.Forms.ToolStripButton();
            this._deleteTypeButton = new System.Windows.Forms.ToolStripButton();
            this._toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._moveTypeUpButton = new System.Windows.Forms.ToolStripButton();
            this._moveTypeDownButton = new System.Windows.Forms.ToolStripButton();
            this._makeDefaultTypeButton = new System.Windows.Forms.ToolStripButton();
            this._imageComboBoxEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this._imagesImageList = new System.Windows.Forms.ImageList(this.components);
            this._imageComboLabel = new DevExpress.XtraEditors.LabelControl();
            this._showPropertyToolTipsOption = new DevExpress.XtraEditors.CheckEdit();
            this._typeDefinitionGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._typeDefinitionPropertyContainer = new System.Windows.Forms.FlowLayoutPanel();
            this._propertyToolTipController = new DevExpress.Utils.ToolTipController();
            ((System.ComponentModel.ISupportInitialize)(this._usageCatTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._usageCatSplitContainer)).BeginInit();
            this._usageCatSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._typeListPanelControl)).BeginInit();
            this._typeListPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._entityTypesGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeNamesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeNameEditor)).BeginInit();
            this._entityTypeToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imageComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeDefinitionGroupControl)).BeginInit();
            this._typeDefinitionGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showPropertyToolTipsOption.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _usageCatTabs
            // 
            this._usageCatTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._usageCatTabs.Images = this._usageCatImageList;
            this._usageCatTabs.Location = new System.Drawing.Point(13, 12);
            this._usageCatTabs.Name = "usageCatTabs";
            this._usageCatTabs.Size = new System.Drawing.Size(962, 508);
            this._usageCatTabs.TabIndex = 0;
            this._usageCatTabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.UsageCatTabs_SelectedPageChanged);
            // 
            // _usageCatImageList
            // 
            this._usageCatImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._usageCatImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._usageCatImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _propertyCheckBoxImageList
            // 
            this._propertyCheckBoxImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("propertyCheckBoxImageList.ImageStream")));
            this._propertyCheckBoxImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._propertyCheckBoxImageList.Images.SetKeyName(0, "IncludedProperty.ico");
            this._propertyCheckBoxImageList.Images.SetKeyName(1, "ExcludedProperty.ico");
            this._propertyCheckBoxImageList.Images.SetKeyName(2, "IgnoredProperty.ico");
            // 
            // _editorSettingsSetupButton
            // 
            this._editorSettingsSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._editorSettingsSetupButton.Location = new System.Drawing.Point(950, 10);
            this._editorSettingsSetupButton.Name = "editorSettingsSetupButton";
            this._editorSettingsSetupButton.Size = new System.Drawing.Size(25, 24);
            this._editorSettingsSetupButton.TabIndex = 7;
            this._editorSettingsSetupButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_settings_16x16;
            this._editorSettingsSetupButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._editorSettingsSetupButton.Click += new System.EventHandler(this.EditorSettingsSetupButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._applyButton.Location = new System.Drawing.Point(702, 534);
            this._applyButton.Name = "ApplyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 1;
            this._applyButton.Text = "Apply";
            this._applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(788, 534);
            this._okButton.Name = "OKButton";
            this._okButton.Size = new System.Drawing.Size(101, 23);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "Close and Save";
            this._okButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(900, 534);
            this._cancelButton.Name = "cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _membersSetupButton
            // 
            this._membersSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._membersSetupButton.Location = new System.Drawing.Point(13, 533);
            this._membersSetupButton.Name = "membersSetupButton";
            this._membersSetupButton.Size = new System.Drawing.Size(98, 23);
            this._membersSetupButton.TabIndex = 4;
            this._membersSetupButton.Text = "Member Types";
            this._membersSetupButton.Click += new System.EventHandler(this.MembersSetupButton_Click);
            // 
            // _groupsSetupButton
            // 
            this._groupsSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._groupsSetupButton.Location = new System.Drawing.Point(133, 534);
            this._groupsSetupButton.Name = "groupsSetupButton";
            this._groupsSetupButton.Size = new System.Drawing.Size(113, 23);
            this._groupsSetupButton.TabIndex = 5;
            this._groupsSetupButton.Text = "Entity Type Groups";
            this._groupsSetupButton.Click += new System.EventHandler(this.GroupsSetupButton_Click);
            // 
            // _showPropertyToolTipsOption
            // 
            this._showPropertyToolTipsOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._showPropertyToolTipsOption.Location = new System.Drawing.Point(268, 536);
            this._showPropertyToolTipsOption.Name = "showPropertyToolTipsOption";
            this._showPropertyToolTipsOption.Properties.AutoWidth = true;
            this._showPropertyToolTipsOption.Properties.Caption = "Show Tooltips for Properties";
            this._showPropertyToolTipsOption.Size = new System.Drawing.Size(132, 18);
            this._showPropertyToolTipsOption.TabIndex = 6;
            this._showPropertyToolTipsOption.CheckedChanged += new System.EventHandler(this.ShowPropertyToolTipsOption_CheckedChanged);
            // 
            // _usageCatSplitContainer
            // 
            this._usageCatSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._usageCatSplitContainer.Location = new System.Drawing.Point(19, 41);
            this._usageCatSplitContainer.Name = "usageCatSplitContainer";
            // 
            // _usageCatSplitContainer.Panel1
            // 
            this._usageCatSplitContainer.Panel1.Controls.Add(this._typeListPanelControl);
            this._usageCatSplitContainer.Panel1.Text = "typeListPanel";
            // 
            // _usageCatSplitContainer.Panel2
            // 
            this._usageCatSplitContainer.Panel2.Controls.Add(this._imageComboBoxEdit);
            this._usageCatSplitContainer.Panel2.Controls.Add(this._imageComboLabel);
            this._usageCatSplitContainer.Panel2.Controls.Add(this._typeDefinitionGroupControl);
            this._usageCatSplitContainer.Panel2.Text = "typeDefinitionPanel";
            this._usageCatSplitContainer.Size = new System.Drawing.Size(947, 470);
            this._usageCatSplitContainer.SplitterPosition = 357;
            this._usageCatSplitContainer.TabIndex = 8;
            this._usageCatSplitContainer.Text = "splitContainerControl1";
            // 
            // _typeListPanelControl
            // 
            this._typeListPanelControl.Controls.Add(this._entityTypesGridControl);
            this._typeListPanelControl.Controls.Add(this._entityTypeToolStrip);
            this._typeListPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._typeListPanelControl.Location = new System.Drawing.Point(0, 0);
            this._typeListPanelControl.Name = "typeListPanelControl";
            this._typeListPanelControl.Size = new System.Drawing.Size(357, 470);
            this._typeListPanelControl.TabIndex = 0;
            // 
            // _entityTypesGridControl
            // 
            this._entityTypesGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._entityTypesGridControl.Location = new System.Drawing.Point(2, 2);
            this._entityTypesGridControl.MainView = this._typeNamesGridView;
            this._entityTypesGridControl.Name = "entityTypesGridControl";
            this._entityTypesGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._typeNameEditor});
            this._entityTypesGridControl.Size = new System.Drawing.Size(353, 421);
            this._entityTypesGridControl.TabIndex = 2;
            this._entityTypesGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._typeNamesGridView});
            // 
            // _typeNamesGridView
            // 
            this._typeNamesGridView.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
            this._typeNamesGridView.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
            this._typeNamesGridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this._typeNamesGridView.Appearance.FocusedCell.Options.UseForeColor = true;
            this._typeNamesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._entityTypeNameColumn});
            this._typeNamesGridView.GridControl = this._entityTypesGridControl;
            this._typeNamesGridView.Name = "typeNamesGridView";
            this._typeNamesGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._typeNamesGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._typeNamesGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this._typeNamesGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this._typeNamesGridView.OptionsCustomization.AllowColumnMoving = false;
            this._typeNamesGridView.OptionsCustomization.AllowColumnResizing = false;
            this._typeNamesGridView.OptionsCustomization.AllowFilter = false;
            this._typeNamesGridView.OptionsCustomization.AllowGroup = false;
            this._typeNamesGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this._typeNamesGridView.OptionsCustomization.AllowSort = false;
            this._typeNamesGridView.OptionsDetail.AllowZoomDetail = false;
            this._typeNamesGridView.OptionsDetail.EnableMasterViewMode = false;
            this._typeNamesGridView.OptionsDetail.ShowDetailTabs = false;
            this._typeNamesGridView.OptionsDetail.SmartDetailExpand = false;
            this._typeNamesGridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this._typeNamesGridView.OptionsFilter.AllowFilterEditor = false;
            this._typeNamesGridView.OptionsFilter.AllowMRUFilterList = false;
            this._typeNamesGridView.OptionsHint.ShowFooterHints = false;
            this._typeNamesGridView.OptionsLayout.Columns.AddNewColumns = false;
            this._typeNamesGridView.OptionsLayout.Columns.RemoveOldColumns = false;
            this._typeNamesGridView.OptionsLayout.Columns.StoreLayout = false;
            this._typeNamesGridView.OptionsLayout.StoreDataSettings = false;
            this._typeNamesGridView.OptionsLayout.StoreVisualOptions = false;
            this._typeNamesGridView.OptionsMenu.EnableColumnMenu = false;
            this._typeNamesGridView.OptionsMenu.EnableFooterMenu = false;
            this._typeNamesGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this._typeNamesGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this._typeNamesGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this._typeNamesGridView.OptionsNavigation.AutoMoveRowFocus = false;
            this._typeNamesGridView.OptionsNavigation.UseOfficePageNavigation = false;
            this._typeNamesGridView.OptionsNavigation.UseTabKey = false;
            this._typeNamesGridView.OptionsView.RowAutoHeight = true;
            this._typeNamesGridView.OptionsView.ShowGroupExpandCollapseButtons = false;
            this._typeNamesGridView.OptionsView.ShowGroupPanel = false;
            this._typeNamesGridView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this._typeNamesGridView.OptionsView.ShowIndicator = false;
            this._typeNamesGridView.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this._typeNamesGridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this._typeNamesGridView.SynchronizeClones = false;
            this._typeNamesGridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.TypeNamesGridView_CustomUnboundColumnData);
            this._typeNamesGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.TypeNamesGridView_FocusedRowChanged);
            this._typeNamesGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.TypeNamesGridView_ValidatingEditor);
            this._typeNamesGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TypeNamesGridView_KeyDown);
            this._typeNamesGridView.ShownEditor += new System.EventHandler(this.TypeNamesGridView_ShownEditor);
            this._typeNamesGridView.HiddenEditor += new System.EventHandler(this.TypeNamesGridView_HiddenEditor);
            // 
            // _entityTypeNameColumn
            // 
            this._entityTypeNameColumn.Caption = "Entity Types";
            this._entityTypeNameColumn.ColumnEdit = this._typeNameEditor;
            this._entityTypeNameColumn.FieldName = "Name";
            this._entityTypeNameColumn.Name = "entityTypeNameColumn";
            this._entityTypeNameColumn.OptionsColumn.AllowEdit = false;
            this._entityTypeNameColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this._entityTypeNameColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._entityTypeNameColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this._entityTypeNameColumn.OptionsColumn.AllowMove = false;
            this._entityTypeNameColumn.OptionsColumn.AllowShowHide = false;
            this._entityTypeNameColumn.OptionsColumn.AllowSize = false;
            this._entityTypeNameColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this._entityTypeNameColumn.OptionsColumn.TabStop = false;
            this._entityTypeNameColumn.OptionsFilter.AllowAutoFilter = false;
            this._entityTypeNameColumn.OptionsFilter.AllowFilter = false;
            this._entityTypeNameColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this._entityTypeNameColumn.Visible = true;
            this._entityTypeNameColumn.VisibleIndex = 0;
            // 
            // _typeNameEditor
            // 
            this._typeNameEditor.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._typeNameEditor.Appearance.BackColor = System.Drawing.Color.White;
            this._typeNameEditor.Appearance.ForeColor = System.Drawing.Color.Blue;
            this._typeNameEditor.Appearance.Options.UseBackColor = true;
            this._typeNameEditor.Appearance.Options.UseForeColor = true;
            this._typeNameEditor.Mask.BeepOnError = true;
            this._typeNameEditor.Name = "typeNameEditor";
            this._typeNameEditor.ValidateOnEnterKey = true;
            // 
            // _entityTypeToolStrip
            // 
            this._entityTypeToolStrip.AllowMerge = false;
            this._entityTypeToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._entityTypeToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._entityTypeToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._newTypeButton,
            this._copyTypeButton,
            this._renameTypeButton,
            this._deleteTypeButton,
            this._toolStripSeparator1,
            this._moveTypeUpButton,
            this._moveTypeDownButton,
            this._makeDefaultTypeButton});
            this._entityTypeToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this._entityTypeToolStrip.Location = new System.Drawing.Point(2, 423);
            this._entityTypeToolStrip.Name = "entityTypeToolStrip";
            this._entityTypeToolStrip.Size = new System.Drawing.Size(353, 45);
            this._entityTypeToolStrip.Stretch = true;
            this._entityTypeToolStrip.TabIndex = 0;
            this._entityTypeToolStrip.Text = "toolStrip1";
            // 
            // _newTypeButton
            // 
            this._newTypeButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_new_16x16;
            this._newTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._newTypeButton.Name = "newTypeButton";
            this._newTypeButton.Size = new System.Drawing.Size(51, 20);
            this._newTypeButton.Text = "New";
            this._newTypeButton.ToolTipText = "Create a new Entity Type";
            this._newTypeButton.Click += new System.EventHandler(this.NewTypeButton_Click);
            // 
            // _copyTypeButton
            // 
            this._copyTypeButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_copy_16x16;
            this._copyTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._copyTypeButton.Name = "copyTypeButton";
            this._copyTypeButton.Size = new System.Drawing.Size(55, 20);
            this._copyTypeButton.Text = "Copy";
            this._copyTypeButton.ToolTipText = "Create a copy of the current Type";
            this._copyTypeButton.Click += new System.EventHandler(this.CopyTypeButton_Click);
            // 
            // _renameTypeButton
            // 
            this._renameTypeButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_edit_16x16;
            this._renameTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._renameTypeButton.Name = "renameTypeButton";
            this._renameTypeButton.Size = new System.Drawing.Size(70, 20);
            this._renameTypeButton.Text = "Rename";
            this._renameTypeButton.ToolTipText = "Rename the current Type";
            this._renameTypeButton.Click += new System.EventHandler(this.RenameTypeButton_Click);
            // 
            // _deleteTypeButton
            // 
            this._deleteTypeButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_delete_16x16;
            this._deleteTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._deleteTypeButton.Name = "deleteTypeButton";
            this._deleteTypeButton.Size = new System.Drawing.Size(60, 20);
            this._deleteTypeButton.Text = "Delete";
            this._deleteTypeButton.ToolTipText = "Delete the current Type";
            this._deleteTypeButton.Click += new System.EventHandler(this.DeleteTypeButton_Click);
            // 
            // _toolStripSeparator1
            // 
            this._toolStripSeparator1.Name = "toolStripSeparator1";
            this._toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // _moveTypeUpButton
            // 
            this._moveTypeUpButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_moveUp_16x16;
            this._moveTypeUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveTypeUpButton.Name = "moveTypeUpButton";
            this._moveTypeUpButton.Size = new System.Drawing.Size(42, 20);
            this._moveTypeUpButton.Text = "&Up";
            this._moveTypeUpButton.ToolTipText = "Move the current Type up (Alt+U)";
            this._moveTypeUpButton.Click += new System.EventHandler(this.MoveTypeUpButton_Click);
            // 
            // _moveTypeDownButton
            // 
            this._moveTypeDownButton.Image = global::LormeNix.EntityTypes.UI.Properties.Resources.btn_moveDown_16x16;
            this._moveTypeDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._moveTypeDownButton.Name = "moveTypeDownButton";
            this._moveTypeDownButton.Size = new System.Drawing.Size(58, 20);
            this._moveTypeDownButton.Text = "&Down";
            this._moveTypeDownButton.ToolTipText = "Move the currrent Type down (Alt+D)";
            this._moveTypeDownButton.Click += new System.EventHandler(this.MoveTypeDownButton_Click);
            // 
            // _makeDefaultTypeButton
            // 
            this._makeDefaultTypeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._makeDefaultTypeButton.Image = ((System.Drawing.Image)(resources.GetObject("makeDefaultTypeButton.Image")));
            this._makeDefaultTypeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._makeDefaultTypeButton.Name = "makeDefaultTypeButton";
            this._makeDefaultTypeButton.Size = new System.Drawing.Size(82, 19);
            this._makeDefaultTypeButton.Text = "Set as Default";
            this._makeDefaultTypeButton.ToolTipText = "Set the current type as the Default Type for this usage category.";
            this._makeDefaultTypeButton.Click += new System.EventHandler(this.MakeDefaultTypeButton_Click);
            // 
            // _imageComboBoxEdit
            // 
            this._imageComboBoxEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._imageComboBoxEdit.Location = new System.Drawing.Point(199, 440);
            this._imageComboBoxEdit.Name = "imageComboBoxEdit";
            this._imageComboBoxEdit.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this._imageComboBoxEdit.Properties.Appearance.Options.UseBackColor = true;
            this._imageComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._imageComboBoxEdit.Properties.DropDownRows = 10;
            this._imageComboBoxEdit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._imageComboBoxEdit.Properties.LargeImages = this._imagesImageList;
            this._imageComboBoxEdit.Size = new System.Drawing.Size(50, 18);
            this._imageComboBoxEdit.TabIndex = 2;
            this._imageComboBoxEdit.SelectedIndexChanged += new System.EventHandler(this.ImageComboBoxEdit_SelectedIndexChanged);
            // 
            // _imagesImageList
            // 
            this._imagesImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this._imagesImageList.ImageSize = new System.Drawing.Size(24, 24);
            this._imagesImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _imageComboLabel
            // 
            this._imageComboLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._imageComboLabel.Location = new System.Drawing.Point(7, 447);
            this._imageComboLabel.Name = "imageComboLabel";
            this._imageComboLabel.Size = new System.Drawing.Size(182, 13);
            this._imageComboLabel.TabIndex = 1;
            this._imageComboLabel.Text = "Image to use for entities of this Type:";
            // 
            // _typeDefinitionGroupControl
            // 
            this._typeDefinitionGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._typeDefinitionGroupControl.Controls.Add(this._typeDefinitionPropertyContainer);
            this._typeDefinitionGroupControl.Location = new System.Drawing.Point(3, 4);
            this._typeDefinitionGroupControl.Name = "typeDefinitionGroupControl";
            this._typeDefinitionGroupControl.Size = new System.Drawing.Size(581, 432);
            this._typeDefinitionGroupControl.TabIndex = 0;
            this._typeDefinitionGroupControl.Text = "Type Defintion";
            // 
            // _typeDefinitionPropertyContainer
            // 
            this._typeDefinitionPropertyContainer.AutoScroll = true;
            this._typeDefinitionPropertyContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._typeDefinitionPropertyContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._typeDefinitionPropertyContainer.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._typeDefinitionPropertyContainer.Location = new System.Drawing.Point(2, 22);
            this._typeDefinitionPropertyContainer.Name = "typeDefinitionPropertyContainer";
            this._typeDefinitionPropertyContainer.Size = new System.Drawing.Size(577, 408);
            this._typeDefinitionPropertyContainer.TabIndex = 0;
            // 
            // EntityTypeTypesSetupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(988, 569);
            this.Controls.Add(this._usageCatSplitContainer);
            this.Controls.Add(this._showPropertyToolTipsOption);
            this.Controls.Add(this._groupsSetupButton);
            this.Controls.Add(this._membersSetupButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._editorSettingsSetupButton);
            this.Controls.Add(this._usageCatTabs);
            this.LookAndFeel.SkinName = "Office 2010 Blue";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "EntityTypeTypesSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Entity Type Setup";
            this.Load += new System.EventHandler(this.EntityTypeTypesSetupDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EntityTypeTypesSetupDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._usageCatTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._usageCatSplitContainer)).EndInit();
            this._usageCatSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._typeListPanelControl)).EndInit();
            this._typeListPanelControl.ResumeLayout(false);
            this._typeListPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._entityTypesGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeNamesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeNameEditor)).EndInit();
            this._entityTypeToolStrip.ResumeLayout(false);
            this._entityTypeToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imageComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._typeDefinitionGroupControl)).EndInit();
            this._typeDefinitionGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._showPropertyToolTipsOption.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl _usageCatTabs;
        private DevExpress.XtraEditors.SimpleButton _okButton;
        private DevExpress.XtraEditors.SimpleButton _cancelButton;
        private DevExpress.XtraEditors.SimpleButton _applyButton;
        private DevExpress.XtraEditors.SimpleButton _membersSetupButton;
        private DevExpress.XtraEditors.SimpleButton _groupsSetupButton;
        private DevExpress.XtraEditors.SimpleButton _editorSettingsSetupButton;
        private System.Windows.Forms.ImageList _propertyCheckBoxImageList;
        private DevExpress.XtraEditors.SplitContainerControl _usageCatSplitContainer;
        private DevExpress.XtraEditors.PanelControl _typeListPanelControl;
        private System.Windows.Forms.ToolStrip _entityTypeToolStrip;
        private System.Windows.Forms.ToolStripButton _newTypeButton;
        private DevExpress.XtraEditors.ImageComboBoxEdit _imageComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl _imageComboLabel;
        private DevExpress.XtraEditors.GroupControl _typeDefinitionGroupControl;
        private System.Windows.Forms.ImageList _imagesImageList;
        private System.Windows.Forms.ToolStripButton _copyTypeButton;
        private System.Windows.Forms.ToolStripButton _renameTypeButton;
        private System.Windows.Forms.ToolStripButton _deleteTypeButton;
        private System.Windows.Forms.ToolStripSeparator _toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton _moveTypeUpButton;
        private System.Windows.Forms.ToolStripButton _moveTypeDownButton;
        private System.Windows.Forms.ImageList _usageCatImageList;
        private System.Windows.Forms.FlowLayoutPanel _typeDefinitionPropertyContainer;
        private DevExpress.XtraGrid.GridControl _entityTypesGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView _typeNamesGridView;
        private DevExpress.XtraGrid.Columns.GridColumn _entityTypeNameColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _typeNameEditor;
        private System.Windows.Forms.ToolStripButton _makeDefaultTypeButton;
        private DevExpress.XtraEditors.CheckEdit _showPropertyToolTipsOption;
        private DevExpress.Utils.ToolTipController _propertyToolTipController;
    }
}
