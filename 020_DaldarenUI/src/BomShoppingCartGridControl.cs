/*
 * Shows a bill of materials' shopping cart as a master-detail grid under a caption header, where
 * the top rows are consolidation groups bound to the current tab's data source and nested views
 * hold material groups, consolidation groups and model materials. Selecting rows sends the
 * selected consolidation groups to the parent control as material details. After a data update,
 * EndUpdateProtected re-selects the materials flagged as selected by walking the nested views and
 * expanding rows along the way. The IgnoreSelectionEvents flag is raised during searches and these
 * walks so that programmatic changes do not call back into the parent control. Other handlers
 * highlight edited values, control group sorting and expansion, draw selection arrows in the row
 * indicator and build the header's hamburger menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI
{
    public partial class BomShoppingCartGridControl : BomGridControl
    {
        /// <summary>
        /// InitializeComponent must run first, because the Grid and GridView overrides return the
        /// fields it creates. Initialize runs last, so it sees the finished view and the 22-pixel
        /// group row height.
        /// </summary>
        public BomShoppingCartGridControl(BomControl parentControl)
            : base(parentControl)
        {
            InitializeComponent();

            GridView.GroupRowHeight = 22;

            Initialize();
        }
        #region Event wiring

        /// <summary>
        /// Keeps the base class wiring and adds the cart-specific grid events and the header button
        /// click. DetachHandlers must remove exactly this set, or a later attach would make these
        /// handlers run twice.
        /// </summary>
        protected override void AttachHandlers()
        {
            base.AttachHandlers();

            GridView.CustomRowCellStyle += MainGridView_RowCellStyle;
            GridView.CustomSelectionChanged += MainGridView_SelectionChanged;
            GridView.CustomCellValueChanged += MainGridView_CellValueChanged;
            GridView.CustomCustomSummaryCalculate += MainGridView_CustomSummaryCalculate;
            GridView.CustomStartSorting += MainGridView_StartSorting;
            GridView.CustomGroupRowExpanding += MainGridView_GroupRowExpanding;
            GridView.CustomPopupMenuShowing += MainGridView_PopupMenuShowing;
            GridView.CustomDrawRowIndicator += MainGridView_CustomDrawRowIndicator;

            _gridViewHeader.Button.MouseClick += HamburgerMenu_MouseClick;
        }

        /// <summary>
        /// Mirrors AttachHandlers one for one. Any handler added there needs a matching removal
        /// here.
        /// </summary>
        protected override void DetachHandlers()
        {
            base.DetachHandlers();

            GridView.CustomRowCellStyle -= MainGridView_RowCellStyle;
            GridView.CustomSelectionChanged -= MainGridView_SelectionChanged;
            GridView.CustomCellValueChanged -= MainGridView_CellValueChanged;
            GridView.CustomCustomSummaryCalculate -= MainGridView_CustomSummaryCalculate;
            GridView.CustomStartSorting -= MainGridView_StartSorting;
            GridView.CustomGroupRowExpanding -= MainGridView_GroupRowExpanding;
            GridView.CustomPopupMenuShowing -= MainGridView_PopupMenuShowing;
            GridView.CustomDrawRowIndicator -= MainGridView_CustomDrawRowIndicator;

            _gridViewHeader.Button.MouseClick -= HamburgerMenu_MouseClick;
        }

        #endregion
        #region Properties
        /// <summary>
        /// Hands the designer-created grid control and view to the base class, so its shared logic
        /// works on this cart grid.
        /// </summary>
        internal override LormeNix.DevEx.Structure.LormeNixDevExGridControl Grid
            {
                get
                {
                    return _cartGridControl;
                }
            }
            internal override LormeNix.DevEx.Structure.LormeNixDevExGridView GridView
            {
                get
                {
                    return _cartGridView;
                }
            }

        #endregion
        #region Grid Event handling

        /// <summary>
        /// Builds the header caption from the presenter's cart. When cost and price are shown,
        /// placeholders 3 and 4 hold the localized labels and 1 and 2 hold the totals in currency
        /// format with two decimals. For example, a cart named "Main" with cost 12.5 and price 20
        /// gives "Main - &lt;cost label&gt;: 12.50  &lt;price label&gt;: 20.00", with the currency
        /// symbol set by the current culture. Otherwise the caption is the name followed by a
        /// space.
        /// </summary>
        private void UpdateHeaderCaption()
        {
            var displayCart = Presenter.ShoppingCart;

            if (displayCart.ContainedCart.Props.DisplayCostAndPrice)
            {
                _gridViewHeader.Label.Text = string.Format("{0} - {3}: {1:C2}  {4}: {2:C2}",
                   displayCart.ContainedCart.Props.Name,
                   displayCart.TotalCost,
                   displayCart.TotalPrice,
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_MATERIAL_COST),
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_PRICE));
            }
            else
            {
                _gridViewHeader.Label.Text = string.Format("{0} ",
                    displayCart.ContainedCart.Props.Name);
            }
        }

        /// <summary>
        /// A cell edit can change the cart totals, so the caption is rebuilt after each change.
        /// </summary>
        private void MainGridView_CellValueChanged(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExCellValueChangedEventArgs e)
        {
            UpdateHeaderCaption();
        }

        /// <summary>
        /// Runs on every selection change. It locks the five fixed columns again, because
        /// GridView_RowClick may have made a clicked column editable. It then reports the selected
        /// groups to the parent control and clears the model-selected materials, which switches the
        /// row indicator to marking selected rows.
        /// </summary>
        private void MainGridView_SelectionChanged(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExSelectionChangedEventArgs e)
        {
            foreach (var column in GridView.Columns)
            {
                if (column.FieldName == "AccumulatedQuantity"
                    || column.FieldName == "PartCode"
                    || column.FieldName == "InventoryUnit"
                    || column.FieldName == "MaterialWastage"
                    || column.FieldName == "RuleName")
                {
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.ReadOnly = true;
                }
            }

            // IgnoreSelectionEvents is true during searches and during the row lookups in
            // FindDetailRow, so selection changes made by code are not sent to the parent control.
            if (!IgnoreSelectionEvents)
            {
                ParentControl.SetMaterialDetails(BomTabType, GetSelectedConsolidationGroups());
            }

            // The details mode changes only when at least one row is selected. An empty selection
            // leaves the mode as it was.
            if (GridView.SelectedRowsCount > 0)
            {
                Presenter.DetailsMode = MaterialDetailsPopulationMode.ConsolidationGroups;
            }

            // when consolidation groups are selected, ignore modeldata materials
            Presenter.BomTabs[BomTabType].ShoppingCartData.ModelSelectedMaterials.Clear();
        }

        /// <summary>
        /// Decides on each click whether the clicked cell opens an editor. A column with a
        /// CommandTrigger is always editable, even on an excluded group. Any other column is
        /// editable only when the row passes AllowRowEditting and the column's setting names an
        /// editor type. Otherwise the whole view is made non-editable and goes back to row focus.
        /// Clicks outside a column, or on a column whose Tag is not a ColumnSetting, leave the
        /// editing state unchanged.
        /// </summary>
        protected override void GridView_RowClick(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExRowClickEventArgs e)
        {
            base.GridView_RowClick(sender, e);

            if (GridView.SelectedRowsCount > 0)
            {
                Presenter.DetailsMode = MaterialDetailsPopulationMode.ConsolidationGroups;
            }

            // The hit test at the click point finds the column under the mouse, which may differ
            // from the focused column.
            LormeNix.DevEx.Structure.LormeNixDevExGridHitInfo hit = GridView.CalcHitInfo(e.Location);
            if (hit.Column != null)
            {
                var cs = hit.Column.Tag as Daldaren.ServiceInterfaces.SearchAndView.ColumnSetting;
                if (cs != null)
                {
                    if ((cs.CommandTrigger != null) || 
                         (AllowRowEditting(e.RowHandle) && cs.EditorType != Daldaren.ServiceInterfaces.SearchAndView.ColumnEditAttribute.EditorType.None))
                    {
                        hit.Column.OptionsColumn.AllowEdit = true;
                        hit.Column.OptionsColumn.ReadOnly = false;
                        GridView.OptionsBehavior.Editable = true;
                        GridView.FocusRectStyle = LormeNix.DevEx.Structure.Enums.LormeNixDevDrawFocusRectStyle.CellFocus;
                        GridView.ShowEditor();
                    }
                    else
                    {
                        hit.Column.OptionsColumn.AllowEdit = false;
                        hit.Column.OptionsColumn.ReadOnly = true;
                        GridView.OptionsBehavior.Editable = false;
                        GridView.FocusRectStyle = LormeNix.DevEx.Structure.Enums.LormeNixDevDrawFocusRectStyle.RowFocus;
                        GridView.HideEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for consolidation-group rows whose target material group is not
        /// excluded. Group rows and rows of any other type return false.
        /// </summary>
        private bool AllowRowEditting(int rowHandle)
        {
            bool allowRowEditting = false;
            DisplayConsolidationGroup group = GridView.GetRow(rowHandle) as DisplayConsolidationGroup;
            if (group != null)
            {
                if (((IDragDrop)group).TargetMaterialGroup.IsExcluded)
                {
                    allowRowEditting = false;
                }
                else
                {
                    allowRowEditting = true;
                }
            }
            return allowRowEditting;
        }

        /// <summary>
        /// Yields lazily, so the selection is read when the caller enumerates the result, not when
        /// this method is called. Group rows (negative handles) and rows that are not consolidation
        /// groups are skipped.
        /// </summary>
        private IEnumerable<DisplayConsolidationGroup> GetSelectedConsolidationGroups()
        {
            foreach (int rowHandle in GridView.GetSelectedRows())
            {
                if (rowHandle >= 0) // ignore rows inside a group, only get master rows
                {
                    var group = GridView.GetRow(rowHandle) as DisplayConsolidationGroup;
                    if (group != null)
                    {
                        yield return group;
                    }
                }
            }
        }

        /// <summary>
        /// Highlights a cell in bold on yellow when its consolidation group holds an edited value
        /// for that column. Quantity and wastage count as edited when their nullable value is set;
        /// part code and inventory unit count as edited when they are non-null. Every other column
        /// and every row that is not a consolidation group keeps the default look.
        /// </summary>
        private void MainGridView_RowCellStyle(object sender, LormeNix.DevEx.Structure.LormeNixDevExRowCellStyleEventArgs e)
        {
            bool highlightCell = false;
            var view = Grid.MainView;
            var rowHandle = e.RowHandle;
            var row = view.GetRow(rowHandle);

            DisplayConsolidationGroup group = e.Column.View.GetRow(e.RowHandle) as DisplayConsolidationGroup;
            if (group != null)
            {
                if (e.Column.FieldName == "AccumulatedQuantity")
                {
                    highlightCell = group.ContainedGroup.ModifiedQuantity.HasValue;
                }
                else if (e.Column.FieldName == "PartCode")
                {
                    highlightCell = group.ContainedGroup.ModifiedPartCode != null;
                }
                else if (e.Column.FieldName == "InventoryUnit")
                {
                    highlightCell = group.ContainedGroup.ModifiedInventoryUnit != null;
                }
                else if (e.Column.FieldName == "MaterialWastage")
                {
                    highlightCell = group.ContainedGroup.ModifiedWastage.HasValue;
                }
                else
                {
                    highlightCell = false;
                }
            }

            if (highlightCell)
            {
                e.Appearance.Font = GetRowFont(e.Appearance.Font, FontStyle.Bold);
                e.Appearance.BackColor = Color.Yellow;
            }
        }

        /// <summary>
        /// Acts only in the Finalize stage. It replaces a group's summary value with an index taken
        /// from the row's target material group, so that the summary sorting set up in SortGroups
        /// orders groups by cart display index or by sorted index. The grouping type picks which
        /// index is used. A level with no grouped column keeps the default summary.
        /// </summary>
        private void MainGridView_CustomSummaryCalculate(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExCustomSummaryEventArgs e)
        {
            if (e.SummaryProcess == LormeNix.DevEx.Structure.Enums.LormeNixDevExCustomSummaryProcess.Finalize)
            {
                LormeNix.DevEx.Structure.LormeNixDevExGridColumn column = GridView.GroupedColumns.GetColumnBylevel(e.GroupLevel);
                if (column == null)
                {
                    return;
                }

                Daldaren.ServiceInterfaces.SearchAndView.ColumnSetting cs = column.Tag as Daldaren.ServiceInterfaces.SearchAndView.ColumnSetting;
                if (cs.GroupingInfo.Type == Daldaren.ServiceInterfaces.SearchAndView.ColumnSetting.Grouping.SummaryType.ShoppingCartDisplayIndex)
                {
                    e.TotalValue = (e.Row as IDragDrop).TargetMaterialGroup.MyShoppingCartSortIndex;
                    e.TotalValueReady = true;
                }
                if (cs.GroupingInfo.Type == Daldaren.ServiceInterfaces.SearchAndView.ColumnSetting.Grouping.SummaryType.SortIndex)
                {
                    e.TotalValue = (e.Row as IDragDrop).TargetMaterialGroup.SortedIndex;
                    e.TotalValueReady = true;
                }
            }
        }

        /// <summary>
        /// Adds ascending summary sorting for the first two group levels whenever the grid starts
        /// sorting. Summary item 0 pairs with group level 0 and item 1 with level 1, so
        /// GroupSummary must hold at least two items in that order. With fewer than two grouped
        /// columns nothing is changed. Existing sort info is not cleared here.
        /// </summary>
        private void MainGridView_StartSorting(object sender, EventArgs e)
        {
            if (_startedSorting || GridView.GroupedColumns.Count < 2 || GridView.GroupedColumns.Count < 2)
            {
                return;
            }
            // Raised before the sort info changes and lowered afterwards, so a nested sorting
            // event raised during the Adds returns at once instead of adding entries again.
            _startedSorting = true;

             LormeNix.DevEx.Structure.LormeNixDevExGridSummaryItem gridSummaryGroup0 = GridView.GroupSummary.GetGridSummaryItemByIndex(0);
            LormeNix.DevEx.Structure.LormeNixDevExGridColumn sortColumnGroup0 = GridView.GroupedColumns.GetColumnBylevel(0);
            GridView.GroupSummarySortInfo.Add(
                gridSummaryGroup0,
                LormeNix.DevEx.Structure.Enums.LormeNixDevExColumnSortOrder.Ascending,
                sortColumnGroup0);

            LormeNix.DevEx.Structure.LormeNixDevExGridSummaryItem gridSummaryGroup1 = GridView.GroupSummary.GetGridSummaryItemByIndex(1);
            LormeNix.DevEx.Structure.LormeNixDevExGridColumn sortColumnGroup1 = GridView.GroupedColumns.GetColumnBylevel(1);
            GridView.GroupSummarySortInfo.Add(
                gridSummaryGroup1,
                LormeNix.DevEx.Structure.Enums.LormeNixDevExColumnSortOrder.Ascending,
                sortColumnGroup1);

            _startedSorting = false;
        }

        /// <summary>
        /// Does the same as MainGridView_StartSorting, but clears the existing summary sort info
        /// first. Repeated calls therefore replace the two entries rather than adding more. It
        /// shares the _startedSorting guard with that handler, so neither runs while the other is
        /// in progress.
        /// </summary>
        internal override void SortGroups()
        {
            if (_startedSorting || GridView.GroupedColumns.Count < 2 || GridView.GroupedColumns.Count < 2)
            {
                return;
            }
            _startedSorting = true;

            GridView.GroupSummarySortInfo.Clear();

            LormeNix.DevEx.Structure.LormeNixDevExGridSummaryItem gridSummaryGroup0 = GridView.GroupSummary.GetGridSummaryItemByIndex(0);
            LormeNix.DevEx.Structure.LormeNixDevExGridColumn sortColumnGroup0 = GridView.GroupedColumns.GetColumnBylevel(0);
            GridView.GroupSummarySortInfo.Add(
                gridSummaryGroup0,
                LormeNix.DevEx.Structure.Enums.LormeNixDevExColumnSortOrder.Ascending,
                sortColumnGroup0);

            LormeNix.DevEx.Structure.LormeNixDevExGridSummaryItem gridSummaryGroup1 = GridView.GroupSummary.GetGridSummaryItemByIndex(1);
            LormeNix.DevEx.Structure.LormeNixDevExGridColumn sortColumnGroup1 = GridView.GroupedColumns.GetColumnBylevel(1);
            GridView.GroupSummarySortInfo.Add(
                gridSummaryGroup1,
                LormeNix.DevEx.Structure.Enums.LormeNixDevExColumnSortOrder.Ascending,
                sortColumnGroup1);

            _startedSorting = false;
        }

        private void MainGridView_RowStyle(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExRowStyleEventArgs e)
        {
            var group = GridView.GetRow(e.RowHandle) as IDragDrop;
            if (group == null || !group.TargetMaterialGroup.IsExcluded || e.RowHandle >= 0)
            {
                return;
            }

            e.Appearance.BackColor = Color.DarkCyan;
            e.Appearance.BackColor2 = Color.White;
        }

        private void MainGridView_CustomDrawFooter(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExRowObjectCustomDrawEventArgs e)
        {
            IDragDrop dataGroup = GridView.GetRow(e.RowHandle) as IDragDrop;
            if (dataGroup != null)
            {
                if (dataGroup.TargetMaterialGroup.IsExcluded)
                {
                    Brush backBrush = e.Cache.GetGradientBrush(e.Bounds, Color.Black, Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(backBrush, e.Bounds);
                    ControlPaint.DrawBorder3D(e.Graphics, e.Bounds, Border3DStyle.RaisedInner);
                }
            }
            e.Handled = true;
        }

        private void MainGridView_GroupLevelStyle(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExGroupLevelStyleEventArgs e)
        {
            LormeNix.DevEx.Structure.LormeNixDevExGridColumn col = (sender as LormeNix.DevEx.Structure.LormeNixDevExGridView).GroupedColumns.GetColumnBylevel(e.Level);
            if (col == null)
            {
                return;
            }

            e.LevelAppearance.Combine(col.AppearanceHeader);
        }

        /// <summary>
        /// Stops a row below the top level from expanding when its consolidation group is empty.
        /// Top-level rows, rows of other types and non-empty groups expand as normal.
        /// </summary>
        private void MainGridView_GroupRowExpanding(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExRowAllowEventArgs e)
        {
            // Do not expand if the group is empty
            DisplayConsolidationGroup group = GridView.GetRow(e.RowHandle) as DisplayConsolidationGroup;
            if (GridView.GetRowLevel(e.RowHandle) != 0 &&
                (group != null && group.ContainedGroup.IsEmptyGroup))
            {
                e.Allow = false;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Removes the column grouping entries from the grid's context menu, which keeps the
        /// grouping fixed. The loop runs backwards so that RemoveAt does not shift items not yet
        /// checked: with five items, removing index 3 leaves indices 0 to 2 where they were.
        /// </summary>
        private void MainGridView_PopupMenuShowing(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExPopupMenuShowingEventArgs e)
        {
            if (e.Menu == null)
            {
                return;
            }

            for (int i = e.Menu.Items.Count - 1; i >= 0; i--)
            {
                if (e.Menu.Items.ItemAtIndex(i).CheckTagForMenuColumnGroupBox() == true || e.Menu.Items.ItemAtIndex(i).CheckTagForMenuColumnGroup() == true)
                {
                    e.Menu.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Picks the indicator image for each row. With no model-selected materials, the arrow
        /// (image 0) marks selected rows only. Otherwise the arrow marks group rows that contain a
        /// selected consolidation group, and data rows whose key is in the selected key set, which
        /// are drawn in the disabled state. Before a presenter is loaded the default drawing is
        /// kept.
        /// </summary>
        private void MainGridView_CustomDrawRowIndicator(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExRowIndicatorCustomDrawEventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }

            // if columns are selected (not materials) just show indicator after selected columns
            int modelSelectedMaterialCount = Presenter.BomTabs[BomTabType].ShoppingCartData.ModelSelectedMaterials.Count;
            if (modelSelectedMaterialCount == 0)
            {
                // Checks the whole selected-row array for each row drawn, so the cost grows with
                // the size of the selection.
                if (GridView.GetSelectedRows().Contains(e.RowHandle))
                {
                    e.Info.ImageIndex = 0;
                }
                else
                {
                    e.Info.ImageIndex = -1;
                }
                return;
            }

            // else display arrows beside rows containing loaded materials
            if (e.RowHandle < 0) // row is inside a group in the shopping cart
            {
                if (GroupContainsSelectedMaterials(e.RowHandle))
                {
                    e.Info.ImageIndex = 0;
                }
                else
                {
                    e.Info.ImageIndex = -1;
                }
                return;
            }

            // Handles from here on are non-negative, meaning data rows rather than group rows.
            DisplayConsolidationGroup cg = GridView.GetRow(e.RowHandle) as DisplayConsolidationGroup;
            if (cg != null && Presenter.BomTabs[BomTabType].ShoppingCartData.ModelSelectedConsolidationGroupKeys.Contains(cg.Key))
            {
                e.Info.State = LormeNix.DevEx.Structure.LormeNixDevExObjectState.Disabled;
                e.Info.ImageIndex = 0;
                return;
            }
            e.Info.ImageIndex = -1;
        }

        /// <summary>
        /// Searches a group row recursively. A negative first child handle means the children are
        /// nested group rows, and each one is searched in turn. Otherwise the children are data
        /// rows with consecutive handles: three children starting at handle 7 means handles 7, 8
        /// and 9 are checked. The search stops at the first child whose key is in the selected set.
        /// </summary>
        private bool GroupContainsSelectedMaterials(int rowHandle)
        {
            var found = false;
            int numChildRows = GridView.GetChildRowCount(rowHandle);    // don't call GroupRowCount as it returns group count not item count
            int firstChildHandle = GridView.GetChildRowHandle(rowHandle, 0);

            if (firstChildHandle < 0)   // row is a group itself, look for children that are groups
            {
                for (int childRowIndex = 0; childRowIndex < numChildRows; childRowIndex++)
                {
                    if (GroupContainsSelectedMaterials(GridView.GetChildRowHandle(rowHandle, childRowIndex)))
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int index = firstChildHandle; index < firstChildHandle + numChildRows; index++)    // look at children of this group 
                {
                    DisplayConsolidationGroup cg = GridView.GetRow(index) as DisplayConsolidationGroup;
                    if (Presenter.BomTabs[BomTabType].ShoppingCartData.ModelSelectedConsolidationGroupKeys.Contains(cg.Key))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        #endregion
        #region Hamburger menu

        /// <summary>
        /// Builds a new grid menu on every click. Its items are added by HamburgerMenuShowing
        /// through CustomBeforePopUp, just before it opens. The lambda captures this menu instance,
        /// so the handler fills the same menu that Init prepares from the hit info at the button
        /// location and that Show then displays there.
        /// </summary>
        private void HamburgerMenu_MouseClick(object sender, MouseEventArgs e)
        {
            var viewHeaderButton = (LormeNixGridViewHeaderButton)sender;

            LormeNix.DevEx.Structure.LormeNixDevExGridHitInfo info = GridView.CalcHitInfo(viewHeaderButton.Location);
            LormeNix.DevEx.Structure.LormeNixDevExGridViewMenu gridViewMenu = new LormeNix.DevEx.Structure.LormeNixDevExGridViewMenu(GridView);

            LormeNix.DevEx.Structure.LormeNixDevExGridViewMenu gridViewMenu1 = gridViewMenu;
            gridViewMenu1.CustomBeforePopUp += new EventHandler((o, a) => HamburgerMenuShowing(gridViewMenu));

            gridViewMenu.Init(info);
            gridViewMenu.Show(viewHeaderButton.Location);
        }

        /// <summary>
        /// Outside the viewer application, adds four commands whose clicks go to the parent
        /// control's handlers, with a separator before the reset command. The find command is
        /// always added and opens the grid's find panel.
        /// </summary>
        private void HamburgerMenuShowing(LormeNix.DevEx.Structure.LormeNixDevExGridViewMenu menu)
        {
            if (Daldaren.Security.SecurityChecker.IsViewerApplication == false)
            {
                LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem miEditShoppingCart = new LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem(
                   LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_CART_COMMAND_CHANGE_CART));
                miEditShoppingCart.Image = ImageArchiveCustom.GetCommonImage("general.integratedEngineering.ico");
                miEditShoppingCart.Click += new EventHandler(ParentControl.ButtonEditShoppingCart_Click);
                menu.Items.Add(miEditShoppingCart);

                LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem miDisplayProperties = new LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem(
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_ROUNDING_SCHEME));
                miDisplayProperties.Image = ImageArchiveCustom.GetCommonImage("PropertiesManager.ico");
                miDisplayProperties.Click += new EventHandler(ParentControl.ButtonOpenRoundingSchemeSettings_Click);
                menu.Items.Add(miDisplayProperties);

                LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem miOpenMaterialSub = new LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem(
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_OPENSubstituteMaterial));
                miOpenMaterialSub.Image = ImageArchiveCustom.GetCommonImage("searchAndReplace.command.ico");
                miOpenMaterialSub.Click += new EventHandler(ParentControl.ButtonMaterialSub_Click);
                menu.Items.Add(miOpenMaterialSub);

                LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem miResetGroup = new LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem(
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_RESET_GROUPS));
                miResetGroup.BeginGroup = true;
                miResetGroup.Image = ImageArchiveCustom.GetCommonImage("ui.refresh.ico");
                miResetGroup.Click += new EventHandler(ParentControl.ButtonResetGroups_Click);
                menu.Items.Add(miResetGroup);
            }

            LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem miSearchGrid = new LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem(
                    LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_SealCheck_MENUPOPUP_ITEM_FIND));
            // The separator is drawn only when another item comes before it, so the menu never
            // starts with a separator.
            miSearchGrid.BeginGroup = menu.Items.Count > 0 ? true : false; // only begin group if not first item
            miSearchGrid.Image = ImageArchiveCustom.GetCommonImage("ui.zoomwindow.ico");
            miSearchGrid.Click += new EventHandler((o, a) => GridView.ShowFindPanel());
            menu.Items.Add(miSearchGrid);
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Clears the selection of the main view only. Nested detail views are cleared in
        /// EndUpdateProtected.
        /// </summary>
        public void ClearSelection()
        {
            GridView.ClearSelection();
        }

        /// <summary>
        /// The grid binds to the current tab's binding list kept by the presenter.
        /// </summary>
        protected override IBindingList GetGridData()
        {
            return Presenter.BomTabs[BomTabType].DataSource;
        }

        /// <summary>
        /// Reports whether a model material with this entity id can be found in the grid. It asks
        /// each cart group for the material and returns the first row that FindDetailRow locates.
        /// On failure the out values are -1 and null. A successful lookup leaves the rows along the
        /// path expanded.
        /// </summary>
        internal override bool ContainsRow(Guid entityId, out LormeNix.DevEx.Structure.LormeNixDevExGridView gridView, out int rowHandle)
        {
            rowHandle = -1;
            gridView = null;
            if (Grid == null)
            {
                return false;
            }

            foreach(var cartGroup in Presenter.ShoppingCart)
            {
                var material = cartGroup.GetMaterial(entityId);
                if (material != null)
                {
                    if (FindDetailRow(material, cartGroup, material.MaterialGroup, out rowHandle, out gridView))
                        return true;
                }
            }
            rowHandle = -1;
            return false;
        }

        private bool FindDetailRow(Guid entityId, LormeNix.DevEx.Structure.LormeNixDevExGridView gridView, out int resultRowHandle, out LormeNix.DevEx.Structure.LormeNixDevExGridView resultGridView)
        {
            resultRowHandle = -1;
            resultGridView = null;
            if (gridView == null)
            {
                return false;
            }

            gridView.BeginUpdate();
            bool ignoreSelectionEventsCache = IgnoreSelectionEvents;
            IgnoreSelectionEvents = true;
            try
            {
                for (int rowHandle = 0; rowHandle < gridView.DataRowCount; rowHandle++)
                {
                    ModelDataMaterial model = gridView.GetRow(rowHandle) as ModelDataMaterial;
                    if (model != null && model.ID == entityId)
                    {
                        gridView.GetParentRowHandle(rowHandle);
                        resultRowHandle = rowHandle;
                        resultGridView = gridView;
                        return true;
                    }
                    int numRelations = gridView.GetRelationCount(rowHandle);
                    for (int relationIndex = 0; relationIndex < numRelations; relationIndex++)
                    {
                        bool wasExpanded = EnsureExpanded(gridView, rowHandle, relationIndex);
                        var detailView = gridView.GetDetailView(rowHandle, relationIndex);
                        if (FindDetailRow(entityId, detailView, out resultRowHandle, out resultGridView))
                        {
                            return true;
                        }
                        if (!wasExpanded)
                        {
                            gridView.SetMasterRowExpandedEx(rowHandle, relationIndex, false);
                        }
                    }
                }
            }
            finally
            {
                gridView.EndUpdate();
                IgnoreSelectionEvents = ignoreSelectionEventsCache;
            }

            return false;
        }

        /// <summary>
        /// Finds a model material in four steps, matching by reference at each one. It finds the
        /// cart group's row in the main view, then the material group in that row's detail views,
        /// then asks the material group which consolidation group holds the material, and finally
        /// finds the material under that group. Painting is suspended and selection events are
        /// ignored during the walk. The earlier IgnoreSelectionEvents value is put back in the
        /// finally block, so a caller that had already set the flag keeps it.
        /// </summary>
        private bool FindDetailRow(ModelDataMaterial material, DisplayShoppingCartGroup parentCartGroup, DisplayMaterialGroup parentMatGroup, out int resultRowHandle, out LormeNix.DevEx.Structure.LormeNixDevExGridView resultGridView)
        {
            var modelId = material.ID;
            resultRowHandle = -1;
            resultGridView = null;
            LormeNix.DevEx.Structure.LormeNixDevExGridView masterView = Grid.MainView;

            masterView.BeginUpdate();
            bool ignoreSelectionEventsCache = IgnoreSelectionEvents;
            IgnoreSelectionEvents = true;
            try
            {
                for (int matchingShoppingCartRowHandle = 0; matchingShoppingCartRowHandle < masterView.DataRowCount; matchingShoppingCartRowHandle++)
                {
                    var cartGroup = masterView.GetRow(matchingShoppingCartRowHandle) as DisplayShoppingCartGroup;
                    if (cartGroup == parentCartGroup)
                    {
                        LormeNix.DevEx.Structure.LormeNixDevExGridView matGroupView;
                        int matGroupRowHandle;
                        if (FindChildView(masterView, matchingShoppingCartRowHandle, parentMatGroup, out matGroupView, out matGroupRowHandle))
                        {
                            DisplayConsolidationGroup consGroup = null;
                            // Fills consGroup by reference with the consolidation group that holds
                            // the material with this id.
                            parentMatGroup.GetMaterial(modelId, ref consGroup);
                            LormeNix.DevEx.Structure.LormeNixDevExGridView consGroupView;
                            int consGroupRowHandle;

                            if (FindChildView(matGroupView, matGroupRowHandle, consGroup, out consGroupView, out consGroupRowHandle))
                            {
                                LormeNix.DevEx.Structure.LormeNixDevExGridView modelGroupView;
                                int modelGroupRowHandle;
                                if (FindChildView(consGroupView, consGroupRowHandle, material, out modelGroupView, out modelGroupRowHandle))
                                {
                                    resultGridView = modelGroupView;
                                    resultRowHandle = modelGroupRowHandle;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                masterView.EndUpdate();
                IgnoreSelectionEvents = ignoreSelectionEventsCache;
            }

            return false;
        }

        /// <summary>
        /// Tries each relation of the master row in order, expanding it so that its detail view
        /// exists, then scans that view's data rows for a row that is the same object as child.
        /// Expanded relations stay expanded even when no match is found. The first match wins;
        /// otherwise the out values are -1 and null.
        /// </summary>
        private bool FindChildView<T>(LormeNix.DevEx.Structure.LormeNixDevExGridView masterView, int masterRowHandle, T child, out LormeNix.DevEx.Structure.LormeNixDevExGridView childView, out int childRowHandle) where T : class
        {
            for (int relationIndex = 0; relationIndex < masterView.GetRelationCount(masterRowHandle); relationIndex++)
            {
                EnsureExpanded(masterView, masterRowHandle, relationIndex);
                var detailView = masterView.GetDetailView(masterRowHandle, relationIndex);
                for (int rowHandle = 0; rowHandle < detailView.DataRowCount; rowHandle++)
                {
                    T detail = detailView.GetRow(rowHandle) as T;
                    if (detail == child)
                    {
                        childRowHandle = rowHandle;
                        childView = detailView;
                        return true;
                    }
                }
            }

            childRowHandle = -1;
            childView = null;
            return false;
        }

        /// <summary>
        /// Expands a master row's relation only if it is collapsed. It returns the earlier state,
        /// so a caller can collapse the relation again after a failed search.
        /// </summary>
        private static bool EnsureExpanded(LormeNix.DevEx.Structure.LormeNixDevExGridView gridView, int rowHandle, int relationIndex)
        {
            bool wasExpanded = gridView.GetMasterRowExpandedEx(rowHandle, relationIndex);
            if (!wasExpanded)
            {
                gridView.SetMasterRowExpandedEx(rowHandle, relationIndex, true);
            }
            return wasExpanded;
        }

        /// <summary>
        /// A null or empty search text goes to the base implementation. Any other text applies a
        /// find filter inside one BeginUpdate/EndUpdate pair. Selection events are ignored during
        /// both and turned back on to false afterwards.
        /// </summary>
        internal override void ApplySearchCriteria(string searchText)
        {
            IgnoreSelectionEvents = true;
            if (string.IsNullOrEmpty(searchText))
            {
                base.ApplySearchCriteria(searchText);
            }
            else
            {
                GridView.BeginUpdate();
                ApplyFindFilter(GridView, searchText);
                GridView.EndUpdate();
            }
            IgnoreSelectionEvents = false;
        }

        /// <summary>
        /// Expands all groups when the filter leaves rows, so the matches are visible without
        /// manual expanding. An empty result skips the expansion.
        /// </summary>
        private void ApplyFindFilter(LormeNix.DevEx.Structure.LormeNixDevExGridView gridView, string searchText)
        {
            if (gridView == null)
            {
                return;
            }

            gridView.ApplyFindFilter(searchText);
            if (gridView.RowCount > 0)
            {
                gridView.ExpandAllGroups();
            }
        }

        /// <summary>
        /// The steps run in a fixed order. First, if a data update was begun and no model materials
        /// are selected, the selected groups are sent to the parent control; then the caption is
        /// refreshed; then each view ends its data update and has its selection cleared. Finally,
        /// when updateSelections is true, every material flagged Selected is found and selected
        /// again, and the first one found is scrolled into view and focused.
        /// </summary>
        protected override void EndUpdateProtected(bool updateSelections, bool beginDataUpdateCalled)
        {
            if (beginDataUpdateCalled && Presenter.BomTabs[BomTabType].ShoppingCartData.ModelSelectedMaterials.Count == 0)
            {
                ParentControl.SetMaterialDetails(BomTabType, GetSelectedConsolidationGroups());
            }

            UpdateHeaderCaption();
            foreach (LormeNix.DevEx.Structure.LormeNixDevExGridView view in Grid.Views)
            {
                if (beginDataUpdateCalled)
                {
                    // The editor that was active before EndDataUpdate is reopened afterwards, so
                    // an edit in progress is still open once the refresh finishes.
                    var wasEditing = view.HasEditorActive;
                    view.EndDataUpdate();
                    if (wasEditing)
                    {
                        view.ShowEditor();
                    }
                }
                if (updateSelections)
                {
                    view.ClearSelection();
                }
            }
            if (updateSelections)
            {
                var firstSelectedViewFound = false;
                var updatedGridViews = new List<LormeNix.DevEx.Structure.LormeNixDevExGridView>();
                foreach (var cartGroup in Presenter.ShoppingCart)
                {
                    foreach (var material in cartGroup.GetAllMaterials((m) => m.Selected))
                    {
                        int matchingDetailRowHandle;
                        LormeNix.DevEx.Structure.LormeNixDevExGridView matchingDetailGridView;
                        if (FindDetailRow(material, cartGroup, material.MaterialGroup, out matchingDetailRowHandle, out matchingDetailGridView))
                        {
                            // Each view is cleared and starts its selection batch only once.
                            // Without this check, a second selected material in the same view
                            // would clear the first one. The list also makes the EndSelection loop
                            // below match each BeginSelection exactly once.
                            if (!updatedGridViews.Contains(matchingDetailGridView))
                            {
                                matchingDetailGridView.ClearSelection();
                                updatedGridViews.Add(matchingDetailGridView);
                                matchingDetailGridView.BeginSelection();
                            }

                            // Only the first material found gets scroll and focus; later ones are
                            // just added to the selection.
                            if (!firstSelectedViewFound)
                            {
                                matchingDetailGridView.MakeRowVisible(matchingDetailRowHandle);
                                Grid.SetFocusedView(matchingDetailGridView);
                                matchingDetailGridView.FocusedRowHandle = matchingDetailRowHandle;
                                firstSelectedViewFound = true;
                            }
                            matchingDetailGridView.SelectRow(matchingDetailRowHandle);
                        }
                    }
                }
                foreach (LormeNix.DevEx.Structure.LormeNixDevExGridView view in updatedGridViews)
                {
                    view.EndSelection();
                }
            }
        }

        /// <summary>
        /// Creates the shopping-cart column set from the presenter's column data before the base
        /// class processes the columns.
        /// </summary>
        protected override void LoadGridColumns()
        {
            CreateGridColumns(Presenter.GetColumnData(BomViewPresenter.ColumnDataType.ShoppingCartType));
            base.LoadGridColumns();
        }

        /// <summary>
        /// Once the presenter is unloaded, the cart name and totals no longer apply, so the header
        /// goes back to the default localized caption.
        /// </summary>
        internal override void UnloadPresenter(BomViewPresenter viewPresenter)
        {
            base.UnloadPresenter(viewPresenter);

            _gridViewHeader.Label.Text = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.DISPLAY_CART_HEADER);
        }
        #endregion
        #region RestoreLayout
        /// <summary>
        /// Restores the saved grid state once per control instance. It then sets again the view
        /// options that InitializeComponent sets, so the restored state cannot change the
        /// indicator, column widths, master view mode or view caption. The header colours are
        /// copied again from the view's caption appearance, which the restore may have changed.
        /// </summary>
        protected override void RestoreLayout(BOMTabGridLayoutSettings layoutSettings)
        {
            if (!_gridLayoutRestored)
            {
                RestoreGridState(GridView, BomViewPresenter.ColumnDataType.ShoppingCartType, layoutSettings);
                GridView.OptionsView.ShowIndicator = true;
                GridView.OptionsView.ColumnAutoWidth = false;
                GridView.OptionsDetail.EnableMasterViewMode = false;


                GridView.OptionsView.ShowViewCaption = false;
                _gridViewHeader.SetAppearance(GridView.PaintAppearance.ViewCaption.ForeColor,
                          GridView.PaintAppearance.ViewCaption.BackColor);


                _gridLayoutRestored = true;
            }
        }

        /// <summary>
        /// Commits the active editor's value, reloads the data source and marks the control for
        /// repainting, so the posted value shows at once.
        /// </summary>
        protected override void ForceGridDataToPost(object sender, EventArgs e)
        {
            GridView.LormeNixPostEditor();
            GridView.GridControl.RefreshDataSource();
            GridView.GridControl.Control.Invalidate();
        }

        /// <summary>
        /// Set after the first RestoreLayout, so later calls keep the layout the user has.
        /// </summary>
        private bool _gridLayoutRestored;
        /// <summary>
        /// Guard shared by MainGridView_StartSorting and SortGroups; it is true only while one of
        /// them is changing the summary sort info.
        /// </summary>
        private bool _startedSorting;
        #endregion
    }
}
