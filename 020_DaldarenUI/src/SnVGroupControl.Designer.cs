namespace Daldaren.UI
{
    partial class SnVGroupControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
        {
            this.components = new System.ComponentModel.Container( );
            LormeNix.DevEx.Structure.LormeNixDevExGridLevelNode gridLevelNode1 = new LormeNix.DevEx.Structure.LormeNixDevExGridLevelNode( );
            this._grid = new LormeNix.DevEx.Structure.LormeNixDevExGridControl( );
            this._gridView = new LormeNix.DevEx.Structure.LormeNixDevExGridView( );
            this.toolTipController = new LormeNix.DevEx.Structure.LormeNixDevExToolTipController( this.components );
            this._grid.BeginInit( );
            this._gridView.BeginInit( );
            this.SuspendLayout( );
            // 
            // _grid
            // 
            this._grid.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.RelationName = "Level1";
            this._grid.LevelTree.Nodes.AddRange( new LormeNix.DevEx.Structure.LormeNixDevExGridLevelNode[] { gridLevelNode1 } );
            this._grid.Control.Location = new System.Drawing.Point( 0, 0 );
            this._grid.MainView = this._gridView;
            this._grid.Control.Name = "grid";
            this._grid.Control.Size = new System.Drawing.Size( 502, 189 );
            this._grid.Control.TabIndex = 1;
            this._grid.ToolTipController = this.toolTipController;
            this._grid.AddView( this._gridView );
            // 
            // _gridView
            // 
            this._gridView.Name = "gridView";
            this._gridView.GridControl = this._grid;
            this._gridView.DetailTabHeaderLocation = LormeNix.DevEx.Structure.Enums.LormeNixDevExTabHeaderLocation.Bottom;
            this._gridView.FocusRectStyle = LormeNix.DevEx.Structure.Enums.LormeNixDevDrawFocusRectStyle.RowFocus;
            this._gridView.OptionsBehavior.Editable = false;
            this._gridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this._gridView.OptionsDetail.EnableMasterViewMode = false;
            this._gridView.OptionsFilter.UseNewCustomFilterDialog = true;
            this._gridView.OptionsNavigation.AutoFocusNewRow = true;
            this._gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._gridView.OptionsSelection.MultiSelect = true;
            this._gridView.OptionsView.ColumnAutoWidth = false;
            this._gridView.OptionsView.ShowAutoFilterRow = true;
            this._gridView.OptionsView.ShowGroupPanel = false;
            this._gridView.OptionsView.ShowIndicator = false;
            this._gridView.CustomPopupMenuShowing += new LormeNix.DevEx.Structure.LormeNixDevExCustomPopupMenuShowingEventHandler( this.HandleCustomSummaryPopupMenu );
            this._gridView.ColumnPositionChanged += new LormeNix.DevEx.Structure.LormeNixDevExColumnPositionChangedEventHandeler( this.HandleColumnPositionChanged );
            // 
            // toolTipController
            // 
            this.toolTipController.CustomGetActiveObjectInfo += new LormeNix.DevEx.Structure.LormeNixDevExGetActiveObjectInfoHandler( this.ToolTipController_GetActiveObjectInfo );
            // 
            // SnVGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._grid.AddSelfToUserControl( this.Controls );
            this.Name = "SnVGroupControl";
            this.Size = new System.Drawing.Size( 502, 189 );
            this._grid.EndInit( );
            this._gridView.EndInit( );
            this.ResumeLayout( false );
        }

        #endregion

        private LormeNix.DevEx.Structure.LormeNixDevExGridControl _grid;
        private LormeNix.DevEx.Structure.LormeNixDevExGridView _gridView;
        private LormeNix.DevEx.Structure.LormeNixDevExToolTipController toolTipController;
    }
}
