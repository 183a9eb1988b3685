namespace Daldaren.UI
    {
        partial class BomShoppingCartGridControl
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
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                _cartGridControl = new LormeNix.DevEx.Structure.LormeNixDevExGridControl();
                _cartGridView = new LormeNix.DevEx.Structure.LormeNixDevExGridView();
                _gridViewHeader = new LormeNixGridViewHeader();
                _cartGridControl.BeginInit();
                _cartGridView.BeginInit();
                SuspendLayout();
                // 
                // _cartGridControl
                // 
                _cartGridControl.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                _cartGridControl.Control.Location = new System.Drawing.Point(0, 0);
                _cartGridControl.Control.Name = "_cartGridControl";
                _cartGridControl.Control.Size = new System.Drawing.Size(502, 189);
                _cartGridControl.Control.TabIndex = 1;
                _cartGridControl.MainView = _cartGridView;
                _cartGridControl.ViewCollection.AddBaseViewtoWrappedViewCollection(_cartGridView);
                // 
                // _cartGridView
                // 
                _cartGridView.FocusRectStyle = LormeNix.DevEx.Structure.Enums.LormeNixDevDrawFocusRectStyle.RowFocus;
                _cartGridView.GridControl = _cartGridControl;
                _cartGridView.Name = "_detailGridView2";
                _cartGridView.LevelIndent = 0;
                _cartGridView.OptionsBehavior.AutoPopulateColumns = false;
                _cartGridView.OptionsBehavior.Editable = true;
                _cartGridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
                _cartGridView.OptionsBehavior.EditorShowMode = LormeNix.DevEx.Structure.Enums.LormeNixDevExEditorShowMode.MouseUp;
                _cartGridView.OptionsDetail.ShowDetailTabs = false;
                _cartGridView.OptionsDetail.SmartDetailExpandButtonMode = LormeNix.DevEx.Structure.Enums.LormeNixDevExDetailExpandButtonMode.CheckDefaultDetail;
                _cartGridView.OptionsFilter.UseNewCustomFilterDialog = true;
                _cartGridView.OptionsNavigation.AutoFocusNewRow = true;
                _cartGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
                _cartGridView.OptionsSelection.MultiSelect = true;
                _cartGridView.OptionsView.ShowGroupPanel = false;
                _cartGridView.OptionsView.ShowFooter = false;
                _cartGridView.OptionsView.GroupFooterShowMode = LormeNix.DevEx.Structure.LormeNixDevExGroupFooterShowMode.Hidden;
                _cartGridView.OptionsView.ShowGroupPanel = false;
                _cartGridView.OptionsView.ShowIndicator = true;
                _cartGridView.OptionsBehavior.AllowFixedGroups = LormeNix.DevEx.Structure.Enums.LormeNixDevExDefaultBoolean.True;
                _cartGridView.LevelIndent = 15;
                _cartGridView.OptionsView.ShowViewCaption = false;
                _cartGridView.OptionsView.ColumnAutoWidth = false;
                _cartGridView.OptionsDetail.EnableMasterViewMode = false;
                // 
                // _gridViewHeader
                // 
                _gridViewHeader.Dock = System.Windows.Forms.DockStyle.Top;
                _gridViewHeader.Button.DrawStyle = LormeNixGridViewHeaderButton.ButtonDrawStyle.HamburgerMenu;
                _gridViewHeader.Label.Text = "Shopping Cart";
                _gridViewHeader.SetAppearance(_cartGridView.PaintAppearance.ViewCaption.ForeColor, _cartGridView.PaintAppearance.ViewCaption.BackColor);
                // 
                // BomShoppingCartGridControl
                // 
                AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _cartGridControl.AddSelfToUserControl(Controls);
        this.Controls.Add(_gridViewHeader);
        Name = "BomShoppingCartGridControl";
        Size = new System.Drawing.Size(502, 189);
        _cartGridControl.EndInit();
        _cartGridView.EndInit();
        ResumeLayout(false);
            }
    
    
            #endregion
    
            private LormeNix.DevEx.Structure.LormeNixDevExGridControl _cartGridControl;
            private LormeNix.DevEx.Structure.LormeNixDevExGridView _cartGridView;
            private LormeNixGridViewHeader _gridViewHeader;
        }
    }
