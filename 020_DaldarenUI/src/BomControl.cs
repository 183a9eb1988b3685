/*
 * A WinForms control that shows a bill of materials as one tab page per group listed in
 * BomViewPresenter.AvailableTabGroups. Each tab holds a shopping cart grid and a details grid in a
 * split container. Initialize builds the tabs, and LoadPresenter then binds them to a
 * BomViewPresenter; handlers that need the presenter do nothing while it is null. Changes to the
 * data run between BeginUpdate and EndUpdate so the grids redraw once, and EndUpdate also
 * refreshes tab visibility and the details lists. Drag and drop between rows, the settings dialogs
 * and the group resets all end by flushing the presenter and calling ParentView.JobChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.BillOfMaterials;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.UI
{
    /// <summary>
    /// Hosts the bill of materials grids, one tab per material group.
    /// </summary>
    public class BomControl : UserControl
    {
        #region Data Members

        /// <summary>
        /// The constructor's view cast to BomView; it is null when a different BaseView is passed,
        /// and every use of ParentView (MainFrm, JobChanged) would then throw a
        /// NullReferenceException.
        /// </summary>
        private BomView _parent;
        /// <summary>
        /// Null until LoadPresenter runs and again after UnloadPresenter; the click handlers return
        /// early in that state.
        /// </summary>
        private BomViewPresenter _presenter;
        private bool _initialized;
        private List<BomGridControl> _gridControls = new List<BomGridControl>();
        /// <summary>
        /// One BomTab per tab group, filled by InitializeGroupControl. Dictionary.Add throws if a
        /// group is added twice, so Initialize must run only once. Most methods loop over its
        /// values to act on both grids of every tab.
        /// </summary>
        private Dictionary<BOMTabGroups, BomTab> _tabs = new Dictionary<BOMTabGroups, BomTab>();

        #endregion

        #region Constructors

        /// <summary>
        /// InstanceCount goes up here and down in Dispose, so it counts controls that have not been
        /// disposed.
        /// </summary>
        public BomControl(BaseView parentView)
        {
            _parent = parentView as BomView;
            InitializeComponent();
            ++InstanceCount;
        }

        #endregion

        #region Properties

        private BomViewPresenter Presenter
        {
            get
            {
                return _presenter;
            }
            set
            {
                _presenter = value;
            }
        }

        internal BomView ParentView { get { return _parent; } }

        /// <summary>
        /// True only after Initialize has built every tab.
        /// </summary>
        internal bool Initialized { get { return _initialized; } }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Set only by a plain left press on a data row. MouseMove starts a drag only while it is
        /// set, and it is cleared on every new press and once a drag begins.
        /// </summary>
        private Point? _mouseDownPt;
        /// <summary>
        /// The row under the cursor found by the last DragOver, which DragDrop then uses. It is
        /// reset to null at the start of each DragOver, so a drop over empty space or over a row
        /// that does not implement IDragDrop does nothing.
        /// </summary>
        private IDragDrop _dropTarget;

        /// <summary>
        /// Records the press point only for a left click with no modifier keys, inside a row and
        /// not on a group's expand button. Because of this, Ctrl or Shift selection clicks and
        /// clicks on an expander never start a drag.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            LormeNix.DevEx.Structure.LormeNixDevExGridControl gridControl = sender as LormeNix.DevEx.Structure.LormeNixDevExGridControl;
            _mouseDownPt = null;
            if (Control.ModifierKeys == Keys.None && e.Button == MouseButtons.Left)
            {
                LormeNix.DevEx.Structure.LormeNixDevExGridView view = gridControl.GetViewAt(e.Location);
                if (view != null)
                {
                    LormeNix.DevEx.Structure.LormeNixDevExGridHitInfo info = view.CalcHitInfo(e.Location);
                    if (info.InRow && info.HitTest != LormeNix.DevEx.Structure.Enums.LormeNixDevExGridHitTest.RowGroupButton)
                    {
                        _mouseDownPt = e.Location;
                    }
                }
            }
        }


        /// <summary>
        /// A drag starts only when the pointer leaves a SystemInformation.DragSize rectangle
        /// centred on the press point. For example, with a 4x4 drag size and a press at (100,50),
        /// the bounds are x 98..101 and y 48..51, so a move to (101,49) stays a click while a move
        /// to (103,50) starts a drag.
        /// </summary>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            LormeNix.DevEx.Structure.LormeNixDevExGridControl gridControl = sender as LormeNix.DevEx.Structure.LormeNixDevExGridControl;
            if (e.Button == MouseButtons.Left && _mouseDownPt != null)
            {
                Size dragSize = SystemInformation.DragSize;
                Rectangle dragBounds = new Rectangle(new Point(_mouseDownPt.Value.X - dragSize.Width / 2, _mouseDownPt.Value.Y - dragSize.Height / 2), dragSize);
                if (!dragBounds.Contains(e.Location))
                {
                    // Collects materials from the selected rows of every view in this grid; if no
                    // row gives a draggable material, no drag starts and the press point stays
                    // set.
                    ModelDataMaterial[] data = GetDragData(gridControl);
                    if (data.Length > 0)
                    {
                        gridControl.DoDragDrop(data, DragDropEffects.Move);
                        _mouseDownPt = null;
                        // Marks the underlying grid mouse event as handled so the grid does not
                        // also process this move.
                        LormeNix.DevEx.Structure.LormeNixDevExDXMouseEventArgs.GetMouseArgs(e).Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// e.X and e.Y are screen coordinates, so they are converted to grid client coordinates
        /// before the hit test. Over a grid whose parent is a BomDetailsGridControl, the Move
        /// cursor is shown but _dropTarget stays null, so a drop there does nothing. Elsewhere,
        /// only a row whose object implements IDragDrop becomes the target.
        /// </summary>
        private void Grid_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            _dropTarget = null;
            LormeNix.DevEx.Structure.LormeNixDevExGridControl gridControl = sender as LormeNix.DevEx.Structure.LormeNixDevExGridControl;
            Point pt = new Point(e.X, e.Y);
            Point cpt = gridControl.Control.PointToClient(pt);
            LormeNix.DevEx.Structure.LormeNixDevExGridView view = gridControl.GetViewAt(cpt);
            if (view != null)
            {
                if (gridControl.Control.Parent is BomDetailsGridControl)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
                LormeNix.DevEx.Structure.LormeNixDevExGridHitInfo info = view.CalcHitInfo(cpt);
                if (info.InRow)
                {
                    _dropTarget = view.GetRow(info.RowHandle) as IDragDrop;
                    if (_dropTarget != null)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
            }
        }
        /// <summary>
        /// Accepts only the ModelDataMaterial[] payload built by Grid_MouseMove. Presenter.DragDrop
        /// and Update run inside BeginUpdate/EndUpdate so the grids refresh once, and each tab's
        /// cart grid re-sorts its groups afterwards.
        /// </summary>
        private void Grid_DragDrop(object sender, DragEventArgs e)
        {
            if (_dropTarget == null)
            {
                return;
            }
            ModelDataMaterial[] data = e.Data.GetData(typeof(ModelDataMaterial[])) as ModelDataMaterial[];
            if (data != null)
            {
                BeginUpdate();
                Presenter.DragDrop(_dropTarget, data);
                Presenter.Update();
                EndUpdate();
                foreach (BomTab tab in _tabs.Values)
                {
                    tab.BomShoppingCartGridControl.SortGroups();
                }
            }
        }

        /// <summary>
        /// Joins the materials from every view of the grid. Duplicates are removed only within each
        /// view's set, not across views.
        /// </summary>
        private static ModelDataMaterial[] GetDragData(LormeNix.DevEx.Structure.LormeNixDevExGridControl grid)
        {
            List<ModelDataMaterial> materials = new List<ModelDataMaterial>();
            foreach (LormeNix.DevEx.Structure.LormeNixDevExGridView view in grid.Views)
            {
                materials.AddRange(GetDragData(view));
            }
            return materials.ToArray();
        }

        /// <summary>
        /// A selected group row expands to all its child rows; other selected rows are taken as
        /// they are. Only rows that implement IDragDrop and report CanDrag add their contained
        /// ModelDataMaterial items. The HashSet keeps a material once even if it is reached both
        /// through a selected group and through its own selected row.
        /// </summary>
        private static IEnumerable<ModelDataMaterial> GetDragData(LormeNix.DevEx.Structure.LormeNixDevExGridView gridView)
        {
            List<object> rowList = new List<object>();
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                if (gridView.IsGroupRow(rowHandle))
                {
                    rowList.AddRange((IEnumerable<object>)LormeNix.DevEx.Structure.DevExpressUtilities.GetGroupChildren(gridView, rowHandle));
                }
                else
                {
                    rowList.Add(gridView.GetRow(rowHandle));
                }
            }

            HashSet<ModelDataMaterial> dragMaterials = new HashSet<ModelDataMaterial>();

            foreach (IDragDrop dd in rowList.OfType<IDragDrop>().Where(dd => dd.CanDrag))
            {
                foreach (ModelDataMaterial md in dd.ContainedModelData().OfType<ModelDataMaterial>())
                {
                    dragMaterials.Add(md);
                }
            }

            return dragMaterials;
        }

        /// <summary>
        /// Action callback added in ButtonEditShoppingCart_Click. It lists the names of the
        /// library's shopping carts in a FilterEditDialog. On OK it applies the user's replace,
        /// delete and new choices, using source (the cart being edited) as the template, and saves
        /// the whole container through the presenter. The dialog is disposed after it closes,
        /// whatever the result.
        /// </summary>
        private void AddToLibraries(LormeNix.DisplayProperties.IDisplayProperties source, LormeNix.DisplayProperties.IDisplayProperties container)
        {
            ShoppingCartPropertiesContainer existingSchemes = Presenter.GetShoppingCartsFromLibrary();

            FilterEditDialog dialog = new FilterEditDialog(Strings.Text(Strings.ID.IDS_GP_CurrentFilter), Strings.Text(Strings.ID.IDS_GP_SelectFilterForReplacement), null);
            dialog.Text = Strings.Text(Strings.ID.IDS_GP_EditFilters);

            foreach(ShoppingCartProperties properties in existingSchemes)
            {
                FilterEditDialog.FilterListItem newItem = new FilterEditDialog.FilterListItem(properties.Name);
                dialog.FilterListItems.Add(newItem);
            }

            if(dialog.ShowDialog() == DialogResult.OK)
            {
                ApplyModifiedFilterSettings(existingSchemes, dialog.FilterListItems, (DisplayShoppingCartProperties)source);
                DisplayShoppingCartPropertiesContainer displayScheme = new DisplayShoppingCartPropertiesContainer(existingSchemes);
                Presenter.SaveShoppingCartProgramSettings(displayScheme);
            }
            dialog.Dispose();
        }

        private void ApplyModifiedFilterSettings(ShoppingCartPropertiesContainer settings, List<FilterEditDialog.FilterListItem> filterEdits, DisplayShoppingCartProperties dscProps)
        {
            // Keyed by display text, so two dialog items with the same text make Add throw an
            // ArgumentException.
            Dictionary<string, FilterEditDialog.FilterListItem> searchLookup = new Dictionary<string, FilterEditDialog.FilterListItem>();

            foreach (FilterEditDialog.FilterListItem fli in filterEdits)
            {
                searchLookup.Add(fli.DisplayText, fli);
            }

            // Walks backwards so that RemoveAt does not shift the indexes of entries still to be
            // visited.
            for(int x = settings.Count - 1; x >= 0; --x)
            {
                string name = ((ShoppingCartProperties)settings[x]).Name;
                FilterEditDialog.FilterListItem foundItem = null;

                if(searchLookup.TryGetValue(name, out foundItem))
                {
                    switch(foundItem.State)
                    {
                        case FilterEditDialog.FilterItemState.Replaced:
                            // A replaced entry keeps its name and position. The copy is inserted
                            // at x, which pushes the old entry to x+1, and that entry is then
                            // removed. For example, [A,B,C] with B replaced at x=1 becomes
                            // [A,B',B,C] and then [A,B',C].
                            ShoppingCartProperties newProp = dscProps.ContainedProperties.CreateCopy();
                            newProp.Name = name;
                            settings.Insert(x, newProp);
                            settings.RemoveAt(x + 1);
                            break;
                        case FilterEditDialog.FilterItemState.Deleted:
                            settings.RemoveAt(x);
                            break;
                    }

                    // Removing matched names leaves in the lookup only items with no existing
                    // entry, and the loop below considers only those for adding.
                    searchLookup.Remove(name);
                }
            }

            // Only items marked New are added. Each one is a copy of the edited cart with its IDs
            // reset and the item's text as its name, appended at the end.
            foreach (FilterEditDialog.FilterListItem item in searchLookup.Values)
            {
                if (item.State == FilterEditDialog.FilterItemState.New)
                {
                    DisplayShoppingCartProperties dupe = dscProps.CreateCopy() as DisplayShoppingCartProperties;
                    dupe.ResetIDs();
                    dupe.ContainedProperties.Name = item.DisplayText;
                    settings.Add(dupe.ContainedProperties);
                }
            }
        }

        /// <summary>
        /// Builds display properties from the current cart, adds an "add to scheme library" action
        /// that calls AddToLibraries, and shows them in a modal property grid prepared by the main
        /// frame. Edits are applied through RefreshBOMGrid only when the dialog returns OK.
        /// </summary>
        internal void ButtonEditShoppingCart_Click(object sender, EventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }

            DisplayShoppingCartProperties preEditProps = (DisplayShoppingCartProperties)Presenter.ShoppingCart.CreateDisplayProperties();
            preEditProps.Actions.Add(new LormeNix.DisplayProperties.ObjectAction(Strings.Text(Strings.ID.IDS_GP_AddToSchemeLibrary), LormeNix.DisplayProperties.ActionType.Action2, AddToLibraries));

            CommandStep step = new CommandStep();
            LormeNix.DisplayProperties.PropertyGridComplexListStyle style = new LormeNix.DisplayProperties.PropertyGridComplexListStyle("Edit Shopping Cart", preEditProps, Strings.Text(Strings.ID.IDS_GP_EditShoppingCartSummary));
            step.ModalGridStyle = style;

            LormeNix.UI.Grids.PropertyGridControl grid;
            Form outForm;
            ParentView.MainFrm.PrepareDialog(step, true, out grid, out outForm);

            if (grid != null)
            {
                PropertyGridForm form = new PropertyGridForm(grid);
                form.Initialize(step.ModalGridStyle);
                form.Visible = false;
                if (form.ShowDialogEx(ParentView) == DialogResult.OK)
                {
                    RefreshBOMGrid(preEditProps);
                }

                // Because style was created as exactly this type, the grid's selection is cleared
                // and the grid is disposed after every display, whatever the result.
                if (style.GetType() == typeof(LormeNix.DisplayProperties.PropertyGridComplexListStyle))
                {
                    grid.SetSelectedGridObject(null);

                    if (!grid.IsDisposed)
                    {
                        grid.Dispose();
                    }
                }
                form.Dispose();
            }
        }

        /// <summary>
        /// Edits a length rounding settings object created from the job's properties. The custom
        /// button calls SaveUpdatedJobProperties to write them back. OK calls RefreshBOMGrid with
        /// null, so only the flush, sync and grid reload take place.
        /// </summary>
        internal void ButtonOpenRoundingSchemeSettings_Click(object sender, EventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }

            DisplayLengthRoundingSettings propsCopy = ((IPropertiesContainer<LormeNix.Settings.ICommonJobSettings>)Presenter.ShoppingCart.Job).CreatePropertiesType<DisplayLengthRoundingSettings>();

            CommandStep step = new CommandStep();
            LormeNix.DisplayProperties.PropertyGridSingleObjectStyle style = 
                new LormeNix.DisplayProperties.PropertyGridSingleObjectStyle(propsCopy.DisplayPropertyName, propsCopy);

            step.ModalGridStyle = style;
            LormeNix.DisplayProperties.ObjectAction customAction = new LormeNix.DisplayProperties.ObjectAction(Strings.Text(Strings.ID.IDS_GP_ApplyProgramSetting), LormeNix.DisplayProperties.ActionType.SelectAll, SaveUpdatedJobProperties);

            style.CustomActionButton = customAction;

            LormeNix.UI.Grids.PropertyGridControl grid;
            Form outForm;
            ParentView.MainFrm.PrepareDialog(step, true, out grid, out outForm);

            // Declared outside the if block so the cleanup below can dispose it; it stays null
            // when PrepareDialog returned no grid, which the ?. call allows for.
            PropertyGridForm form = null;
            if (grid != null)
            {
                form = new PropertyGridForm(grid);
                form.Initialize(step.ModalGridStyle);
                form.Visible = false;
                if (form.ShowDialogEx(ParentView) == DialogResult.OK)
                {
                    RefreshBOMGrid(null);
                }
            }

            if (grid != null && style.GetType() == typeof(LormeNix.DisplayProperties.PropertyGridSingleObjectStyle))
            {
                grid.SetSelectedGridObject(null);

                if (!grid.IsDisposed)
                {
                    grid.Dispose();
                }
            }
            form?.Dispose();
        }

        /// <summary>
        /// Selections are cleared before the update so nothing points at rows that are about to
        /// change. With props, the settings are applied and then cleaned and sorted. Then the
        /// presenter is flushed in full, the schemes are synced, the job change is signalled,
        /// groups are re-sorted and EndUpdate runs, all before the full grid reload.
        /// </summary>
        private void RefreshBOMGrid(DisplayShoppingCartProperties updatedProps)
        {
            ClearAllSelections();
            BeginUpdate();
            if (updatedProps != null)
            {
                // ModelData contains a ref to PShoppingCart so we do not need to use what is returned here.
                Presenter.ShoppingCart.ApplySettings(updatedProps);
                Presenter.ShoppingCart.CleanAndSort(updatedProps);
            }
            Presenter.Flush(BomViewPresenter.FlushClearType.ClearAll);
            Presenter.SyncSchemes(false);
            ParentView.JobChanged();
            foreach (BomTab tab in _tabs.Values)
            {
                tab.BomShoppingCartGridControl.SortGroups();
            }

            EndUpdate();
            // We have to force the refresh of the data sources on all the grids, because the underlying objects may have changed
            BOMGridLayoutSettings layoutSettings = Program.Services.GetProgramSetting<BOMGridLayoutSettings>();
            ForceCompleteGridReload(layoutSettings);
        }

        /// <summary>
        /// For each tab, both grids drop the presenter and then the split container reloads it with
        /// that tab's saved layout. The layout stays null when TabLayoutSettings is null or has no
        /// entry for the group.
        /// </summary>
        private void ForceCompleteGridReload(BOMGridLayoutSettings layoutSettings)
        {
            foreach (BomTab tab in _tabs.Values)
            {
                tab.BomShoppingCartGridControl.UnloadPresenter(Presenter);
                tab.BomDetailsGridControl.UnloadPresenter(Presenter);
                BOMTabGridLayoutSettings tabLayoutSettings = null;
                layoutSettings.TabLayoutSettings?.TryGetValue(tab.TabGroup, out tabLayoutSettings);
                tab.BomTabSplitContainer.LoadPresenter(Presenter, tab.TabGroup, tabLayoutSettings);
            }
        }

        /// <summary>
        /// Asks for confirmation first, and any result other than No goes ahead. It then flushes
        /// everything, clears the user's changes to the cart, rebuilds the accumulation schemes and
        /// syncs them, all inside one update batch.
        /// </summary>
        internal void ButtonResetGroups_Click(object sender, EventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }

            CommandStep.MessageSettings.MessageButtons result = 
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Notice,
                                                           Strings.Text(Strings.ID.IDS_GP_ResetMaterialGroups),
                                                           Strings.Text(Strings.ID.IDS_GP_ThisWillResetMaterialGroups),
                                                           CommandStep.MessageSettings.MessageButtons.YesNo,
                                                           Strings.ID.IDS_GP_ResetMaterialGroups.ToString());

            if (result != CommandStep.MessageSettings.MessageButtons.No)
            {
                ClearAllSelections();
                BeginUpdate();
                Presenter.Flush(BomViewPresenter.FlushClearType.ClearAll);
                Presenter.ShoppingCart.ContainedCart.ClearUserModifications(true);
                Presenter.ShoppingCart.UpdateAccumulationSchemes(true);
                Presenter.SyncSchemes(false);
                ParentView.JobChanged();
                EndUpdate();
            }
        }

        /// <summary>
        /// sender must be a menu item whose Tag is the group's Guid; a different sender gives a
        /// NullReferenceException and a Tag that is not a Guid gives an InvalidCastException.
        /// </summary>
        internal void ResetMaterialGroup_Click(object sender, EventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }
            ClearAllSelections();
            BeginUpdate();
            LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem m = sender as LormeNix.DevEx.Structure.LormeNixDevExDXMenuItem;
            Presenter.ResetMaterialGroup((Guid)m.Tag);
            ParentView.JobChanged();
            EndUpdate();
        }

        /// <summary>
        /// Passes the change-material command to the main frame; unlike the other handlers, it does
        /// not check Presenter.
        /// </summary>
        internal void ButtonMaterialSub_Click(object sender, EventArgs e)
        {
            Guid id = BOMCommand.ChangeMaterial.GetCommandID();
            ParentView.MainFrm.DoCommand(id);
        }
        #endregion

        /// <summary>
        /// The page's Tag holds its BomTab, set in InitializeTabGroupControl. The cart grid's data
        /// source is refreshed both before and after Presenter.TabChange, and the grid is then
        /// selected and redrawn.
        /// </summary>
        internal void TabControl_SelectedPageChanged(object sender, LormeNix.DevEx.Structure.EventArgs.LormeNixDevExTabPageChangedEventArgs e)
        {
            Invalidate();
            if (e.Page != null && Presenter != null)
            {
                BomTab tab = e.Page.Control.Tag as BomTab;
                if (tab != null)
                {
                    BomShoppingCartGridControl grid = tab.BomShoppingCartGridControl;
                    grid.Grid.RefreshDataSource();
                    Presenter.TabChange(tab.TabGroup);
                    grid.Select();
                    tab.BomShoppingCartGridControl.Grid.RefreshDataSource();
                    grid.Invalidate();
                }
            }
        }

        #region Start-up Methods

        internal void SaveUIViewState(BOMGridLayoutSettings layoutSettings)
        {
            // This section could potentially fail if we went from a job with two decks to a job with one deck
            // In this case, we wouldn't have open tabs corresponding with all of the floors or decks.
            // There might not be any materials out there that would fit the filter criteria, but we don't know yet
            // So there has to be a new "show empty tabs" setting if we're going to save this.
            foreach(BomTab tab in _tabs.Values)
            {
                // The TabLayoutSettings indexer two lines down needs an entry for this group, so
                // AddTab must run first.
                BOMTabGroups group = tab.TabGroup;
                layoutSettings.AddTab(group);
                tab.BomTabSplitContainer.SaveLayout(layoutSettings.TabLayoutSettings[group]);
            }
        }

        /// <summary>
        /// Builds every tab with layout suspended, then does a single layout pass. _initialized is
        /// set last, so it is true only once all tabs exist.
        /// </summary>
        internal void Initialize()
        {
            SuspendLayout();
            foreach (BOMTabGroups tabGroup in BomViewPresenter.AvailableTabGroups)
            {
                InitializeGroupControl(tabGroup);
            }
            ResumeLayout(true);

            _initialized = true;
        }

        /// <summary>
        /// Pairs a new cart grid and details grid in a split container, registers the tab by group
        /// and adds its page before ending the container's initialisation.
        /// </summary>
        private void InitializeGroupControl(BOMTabGroups tabGroup)
        {
            BomShoppingCartGridControl shoppingCartGrid = new BomShoppingCartGridControl(this);
            BomDetailsGridControl detailsGrid = new BomDetailsGridControl(this);
            InitializeGridControl(shoppingCartGrid, ParentView);
            InitializeGridControl(detailsGrid, ParentView);
            BomTabSplitContainer splitContainer = new BomTabSplitContainer(shoppingCartGrid, detailsGrid, true);
            BomTab groupTab = new BomTab(tabGroup, splitContainer);
            _tabs.Add(tabGroup, groupTab);
            InitializeTabGroupControl(splitContainer, groupTab, _tabControl);
            ((ISupportInitialize)splitContainer).EndInit();
        }

        /// <summary>
        /// Selection and mouse events are passed on to the parent view. The drag and drop handlers
        /// are attached only outside the viewer application, so in the viewer, rows can never be
        /// dragged or dropped on.
        /// </summary>
        private void InitializeGridControl(BomGridControl gridControl, BomView parentView)
        {
            gridControl.LoadGrid();
            gridControl.SelectionChange += parentView.OnSelectionChanged;
            gridControl.GridMouseDown += parentView.Grid_MouseDown;
            gridControl.GridMouseUp += parentView.Grid_MouseUp;

            if (!SecurityChecker.IsViewerApplication)
            {
                gridControl.Grid.MouseDown += Grid_MouseDown;
                gridControl.Grid.MouseMove += Grid_MouseMove;
                gridControl.Grid.DragOver += Grid_DragOver;
                gridControl.Grid.DragDrop += Grid_DragDrop;
            }
        }

        /// <summary>
        /// The page's Tag lets TabControl_SelectedPageChanged find its BomTab. Its Text is the
        /// group's display name, which EnsureTabsVisibility matches to find the group again.
        /// </summary>
        private static void InitializeTabGroupControl(Control groupControl, BomTab tab, LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl tabControl)
        {
            LormeNix.DevEx.Structure.LormeNixDevExXtraTabPage groupPage = new LormeNix.DevEx.Structure.LormeNixDevExXtraTabPage();
            groupPage.Control.Size = new System.Drawing.Size(762, 250);
            groupPage.Control.Tag = tab;
            groupPage.PageVisible = true;
            groupPage.Text = tab.TabGroup.ExtractDisplayName();
            groupPage.Control.Controls.Add(groupControl);
            tabControl.TabPages.Add(groupPage);
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// Does nothing when given the presenter already loaded, so the layout settings are not
        /// applied again in that case. layoutSettings itself must not be null, although its
        /// TabLayoutSettings may be.
        /// </summary>
        internal void LoadPresenter(BomViewPresenter presenter, BOMGridLayoutSettings layoutSettings)
        {
            if (presenter != Presenter)
            {
                Presenter = presenter;
                foreach(BomTab tab in _tabs.Values)
                {
                    BOMTabGridLayoutSettings tabSettings = null;
                    layoutSettings.TabLayoutSettings?.TryGetValue(tab.TabGroup, out tabSettings);
                    tab.BomTabSplitContainer.LoadPresenter(Presenter, tab.TabGroup, tabSettings);
                }
            }
        }

        /// <summary>
        /// Detaches the given presenter from both grids of every tab and then clears Presenter, so
        /// later clicks become no-ops.
        /// </summary>
        internal void UnloadPresenter(BomViewPresenter presenter)
        {
            foreach (BomTab tab in _tabs.Values)
            {
                tab.BomShoppingCartGridControl.UnloadPresenter(presenter);
                tab.BomDetailsGridControl.UnloadPresenter(presenter);
            }

            Presenter = null;
        }

        internal void ClearAllSelections()
        {
            foreach (BomTab tab in _tabs.Values)
            {
                tab.BomShoppingCartGridControl.ClearAllSelections();
                tab.BomDetailsGridControl.ClearAllSelections();
            }
        }

        /// <summary>
        /// Guarded by _beginUpdateCalled, so repeated calls before the next EndUpdate start a grid
        /// update only once.
        /// </summary>
        internal void BeginUpdate()
        {
            if (!_beginUpdateCalled)
            {
                foreach (BomTab tab in _tabs.Values)
                {
                    tab.BomShoppingCartGridControl.BeginUpdate();
                    tab.BomDetailsGridControl.BeginUpdate();
                }
                _beginUpdateCalled = true;
            }
        }
        
        /// <summary>
        /// A single call ends the batch however many BeginUpdate calls came before, and it may also
        /// be called without any. It first syncs tab visibility and the details lists, then tells
        /// each grid whether a BeginUpdate was pending, and resets the flag last.
        /// </summary>
        internal void EndUpdate()
        {
            EnsureTabsVisibility();
            SetMaterialDetails();
            foreach (BomTab tab in _tabs.Values)
            {
                tab.BomShoppingCartGridControl.EndUpdate(false, _beginUpdateCalled);
                tab.BomDetailsGridControl.EndUpdate(false, _beginUpdateCalled);
            }
            if (Presenter != null)
            {
                if (Presenter.DetailsMode == MaterialDetailsPopulationMode.FromModel)
                {
                    // If we're populating details directly from the model, we will not have a scheme selection.
                    foreach (BomTab tab in _tabs.Values)
                    {
                        // Clear the selection so that the details will be shown even when the user is not dragging.
                        tab.BomShoppingCartGridControl.ClearSelection();
                    }
                }
            }
            _beginUpdateCalled = false;
        }

        /// <summary>
        /// Finds each page's group by comparing the page text with the group display names; the
        /// first match decides visibility. A page whose text matches no group is left as it is.
        /// </summary>
        private void EnsureTabsVisibility()
        {
            if(Presenter != null)
            {
                foreach(LormeNix.DevEx.Structure.LormeNixDevExXtraTabPage page in this._tabControl.TabPages)
                {
                    foreach (BOMTabGroups tabGroup in BomViewPresenter.AvailableTabGroups)
                    {
                        if (page.Text == tabGroup.ExtractDisplayName())
                        {
                            page.PageVisible = Presenter.ShouldShowTab(tabGroup);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An undo or redo uses the presenter's default flush, while any other change clears
        /// everything. The cart is then accumulated again before the batch ends.
        /// </summary>
        internal void Flush()
        {
            if (Presenter != null)
            {
                BeginUpdate();
                if (Presenter.IsUndoRedoEvent)
                {
                    Presenter.Flush();
                }
                else
                {
                    Presenter.Flush(BomViewPresenter.FlushClearType.ClearAll);
                }
                Presenter.AccumulateShoppingCart();
                EndUpdate();
            }
        }

        /// <summary>
        /// Searches each tab's cart grid first and then its details grid; the first grid that holds
        /// the row scrolls it into view, and the method returns. Math.Max ensures at least one pass
        /// even when the panel has no child controls. If no grid holds the row, nothing happens.
        /// </summary>
        internal void MakeRowVisible(Guid rowID)
        {
            if (_mainPanel != null)
            {
                for (int x = Math.Max(_mainPanel.Controls.Count - 1, 0); x >= 0; --x)
                {
                    int row;
                    LormeNix.DevEx.Structure.LormeNixDevExGridView grid;
                    foreach (BomTab tab in _tabs.Values)
                    {
                        if (tab.BomShoppingCartGridControl != null && tab.BomShoppingCartGridControl.ContainsRow(rowID, out grid, out row))
                        {
                            tab.BomShoppingCartGridControl.MakeRowVisible(grid, row);
                            return;
                        }
                        else if(tab.BomDetailsGridControl != null && tab.BomDetailsGridControl.ContainsRow(rowID, out grid, out row))
                        {
                            tab.BomDetailsGridControl.MakeRowVisible(grid, row);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the contents of the details grid given a list of consolidation groups
        /// </summary>
        /// <param name="consolGroups"></param>
        internal void SetMaterialDetails(BOMTabGroups tabType, IEnumerable<DisplayConsolidationGroup> consolGroups)
        {
            // tabType must be a key in _tabs or the indexer throws. If the details data source is
            // not an IBindingList, nothing changes; otherwise the list is refilled with each
            // group's materials in order.
            System.ComponentModel.IBindingList list = _tabs[tabType].BomDetailsGridControl.Grid.DataSource as System.ComponentModel.IBindingList;

            if (list != null)
            {
                list.Clear();
                foreach(DisplayConsolidationGroup consol in consolGroups)
                {
                    foreach (ModelDataMaterial mat in consol)
                    {
                        list.Add(mat);
                    }
                }
            }
        }


        /// <summary>
        /// Refills the details list only for tabs whose presenter data has selected materials; the
        /// details list of any other tab keeps its current contents.
        /// </summary>
        private void SetMaterialDetails()
        {
            if (Presenter != null)
            {
                foreach(BomTab tab in _tabs.Values)
                {
                    if (Presenter.BomTabs[tab.TabGroup].ShoppingCartData.ModelSelectedMaterials.Count > 0)
                    {
                        SetMaterialDetails(tab.TabGroup, tab.BomDetailsGridControl.Grid.DataSource as System.ComponentModel.IBindingList);
                    }
                }
            }
        }

        private void SetMaterialDetails(BOMTabGroups tabType, System.ComponentModel.IBindingList list)
        {
            // The list is null when the details grid's data source is not an IBindingList, and
            // nothing is changed then.
            if (list != null && Presenter != null)
            {
                list.Clear();
                foreach(ModelDataMaterial mat in Presenter.BomTabs[tabType].ShoppingCartData.ModelSelectedMaterials)
                {
                    list.Add(mat);
                }
            }
        }



        /// <summary>
        /// Callback for the rounding dialog's custom button; it saves the edited container back
        /// into the job's settings.
        /// </summary>
        private void SaveUpdatedJobProperties(LormeNix.DisplayProperties.IDisplayProperties context, LormeNix.DisplayProperties.IDisplayProperties container)
        {
            ((IPropertiesContainer<LormeNix.Settings.ICommonJobSettings>)Presenter.ShoppingCart.Job).SavePropertiesType(container); 
        }
        #endregion

        #region Dispose / InitializeComponent

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Balances the increment made in the constructor.
            --InstanceCount;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this._tabControl = new LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl();
            this._mainPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this._tabControl.BeginInit();
            this._tabControl.Control.AllowDrop = true;
            this._tabControl.AppearancePage.Header.ForeColor = System.Drawing.Color.Black;
            this._tabControl.AppearancePage.Header.Options.UseForeColor = true;
            this._tabControl.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Control.Location = new System.Drawing.Point(0, 0);
            this._tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this._tabControl.PaintStyleName = "PropertyView";
            this._tabControl.Control.Name = "tabControl";
            this._tabControl.ShowHeaderFocus = LormeNix.DevEx.Structure.Enums.LormeNixDevExDefaultBoolean.False;
            this._tabControl.Control.Size = new System.Drawing.Size(835, 297);
            this._tabControl.TabIndex = 1;
            this._tabControl.CustomSelectedPageChanged += new LormeNix.DevEx.Structure.LormeNixDevExTabPageChangedEventHandler(TabControl_SelectedPageChanged);
            // 
            // BomControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabControl.Control);
            this.Name = "BomControl";
            this.Size = new System.Drawing.Size(835, 330);
            this._tabControl.EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel _mainPanel;
        private LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl _tabControl;

        /// <summary>
        /// Static, so it is shared by every BomControl in the process.
        /// </summary>
        private static int InstanceCount = 0;
        /// <summary>
        /// True from the first BeginUpdate until the next EndUpdate.
        /// </summary>
        private bool _beginUpdateCalled = false;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
