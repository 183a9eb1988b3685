/*
 * Code-behind for a WPF control that shows production groups, loose items and assigned items in
 * DevExpress grids. It builds one extra grid per production group and keeps them in a dictionary
 * keyed by group Reference. Setting the view model subscribes to its group list, loose items and
 * property changes. Adds or resets of the group list create grids, and PropertyChanged for
 * SelectedProductionGroupGrids makes bindings re-read which of them to show. Selection changes
 * rebuild aligned truss image canvases, drag and drop is routed to the view model's MoveGroupItems
 * with an order callback, and sorting writes row positions back into item Order values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.Utilities.Collections;

using LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Imports;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.Management.Projects.UI.Services.ProductionGroup;

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using LormeNix.Projects.UI.Items;

namespace LormeNix.Management.Projects.UI.Shell.ProductionGroups
{
    /// <summary>
    /// Interaction logic for ProductionGroupsView.xaml
    /// </summary>
    public partial class ProductionGroupsView : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Queried when the production integration grid initializes; each tracking point it returns
        /// for the production group business type adds columns to that grid.
        /// </summary>
        private readonly IConfigureTrackingPointRepository _configureTrackingPointRepository;
        private readonly CustomizationControlService _customizationService;
        /// <summary>
        /// Fixed ids compared with tracking point ids in ProductionIntegrationGrid_Initialized; a
        /// match on either adds an extra progress column for that tracking point.
        /// </summary>
        private readonly Guid _productionGroupCutConfigureTrackingPointId = new Guid("774e74ad-5f9e-499f-87ea-3a5eed402f6a");
        private readonly Guid _productionGroupBuiltConfigureTrackingPointId = new Guid("23439698-a89f-449a-8917-f37dcd21428a");
        /// <summary>
        /// Maps each production group Reference to its generated grid. Keys must be unique: Add
        /// throws on a repeated reference, and the whole dictionary is replaced on a reset.
        /// </summary>
        private IDictionary<string, GridControl> _productionGroupGrids = new Dictionary<string, GridControl>();
        /// <summary>
        /// Backing store for SelectedImages; UpdateTrussCanvas hands it a complete new list of
        /// canvases each time it runs.
        /// </summary>
        private readonly EnhancedObservableCollection<System.Windows.Controls.Canvas> _selectedImages = new EnhancedObservableCollection<Canvas>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionGroupsView"/> class.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        public ProductionGroupsView(IConfigureTrackingPointRepository configureTrackingPointRepository, ProductionGroupsViewModel dataContext)
        {
            _configureTrackingPointRepository = configureTrackingPointRepository;

            // Assigned before InitializeComponent, so the setter has already wired the collection
            // and property handlers by the time the XAML is built.
            this.ViewModel = dataContext;

            this.InitializeComponent();

            _customizationService = new CustomizationControlService(this);
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public ProductionGroupsViewModel ViewModel
        {
            // Reads back through DataContext, so this is null if DataContext is ever set to
            // something other than a ProductionGroupsViewModel.
            get { return this.DataContext as ProductionGroupsViewModel; }

            private set
            {
                // The equality check stops the handlers from being attached a second time when the
                // same view model is assigned again.
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                    // Adds or resets on the group list create grids, loose item changes rebind the
                    // loose items table, and SelectedProductionGroup changes refresh the grid list
                    // and truss images.
                    this.ViewModel.ProductionGroups.CollectionChanged += this.ProductionGroups_CollectionChanged;
                    this.ViewModel.LooseItems.CollectionChanged += this.LooseItems_CollectionChanged;

                    this.ViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Grids for groups whose IsSelected is checked, excluding the currently selected group,
        /// matched by Reference. Empty when there are no groups or no selected group. Every such
        /// reference must already have a grid, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public IEnumerable<GridControl> SelectedProductionGroupGrids
        {
            get
            {
                IList<GridControl> productionGroupGrids = new List<GridControl>();
                if (this.ViewModel.ProductionGroups.Any() && this.ViewModel.SelectedProductionGroup != null)
                {
                    // Example: groups A, B and C, with A and C checked and B selected, give the
                    // grids for A and C. With C selected instead, only A's grid is returned.
                    productionGroupGrids = this.ViewModel.ProductionGroups
                    .Where(productionGroup => productionGroup.IsSelected.Value && !productionGroup.Reference.Equals(this.ViewModel.SelectedProductionGroup.Reference))
                    .Select(productionGroup => this._productionGroupGrids[productionGroup.Reference])
                    .ToList();
                }
                return productionGroupGrids;
            }
        }

        /// <summary>
        /// Read-only view of the truss canvases built by UpdateTrussCanvas.
        /// </summary>
        public IReadOnlyCollection<Canvas> SelectedImages { get { return this._selectedImages; } }

        #region Drag and drop

        /// <summary>
        /// Builds one group grid. Its rows bind to bindingPath on source, its columns come from the
        /// shared _columnsCollection resource, and the reference is used as both Tag and view
        /// Header. The drop handler later matches that Header against group references to find the
        /// target group.
        /// </summary>
        private GridControl GenerateProductionGroupGrid(string reference, object source, string bindingPath)
        {
            GridControl control = new GridControl()
            {
                MaxHeight = 10000,
                Style = System.Windows.Application.Current.FindResource(DxGridResourceKeys.StandardGridStyleKey) as Style,
                Tag = reference,
                ColumnsSource = this.Resources["_columnsCollection"] as System.Windows.Data.CompositeCollection,
                View = new TableView()
                {
                    IsColumnChooserVisible = false,
                    AllowColumnFiltering = true,
                    AllowEditing = false,
                    Header = reference,
                    ShowGroupPanel = false,
                    AllowSorting = true,
                    UseLightweightTemplates = UseLightweightTemplates.None,
                    Tag = reference,
                    AllowDragDrop = true,
                    AutoWidth = true,
                    AllowGrouping = false,
                    VerticalScrollbarVisibility = ScrollBarVisibility.Hidden
                },
                MinHeight = 60,
                SelectionMode = MultiSelectMode.Row,
                SnapsToDevicePixels = true
            };

            // Attaches selection, load, sort, header click, drag-drop and double-click handling;
            // UnsubscribeFromGridEvents removes each of these again.
            SubscribeToGridEvents(control);
            control.SetBinding(GridControl.ItemsSourceProperty, new System.Windows.Data.Binding(bindingPath) { Source = source, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });

            ((TableView)control.View).AllowBestFit = true;
            ((TableView)control.View).BestFitColumns();

            return control;
        }

        /// <summary>
        /// Any row selection change in a generated group grid rebuilds the truss images.
        /// </summary>
        private void OnGridControlSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            UpdateTrussCanvas();
        }

        /// <summary>
        /// Collects the selected items that have a Component from the loose items table, the
        /// checked group grids and the assigned items table. It then builds one image per item that
        /// has both a LeftHeelHeight and a LeftOverhang; items missing either get no image.
        /// </summary>
        private void UpdateTrussCanvas()
        {
            List<ItemModel> models = new List<ItemModel>();
            models.AddRange(this.LooseItems.SelectedItems.Cast<ProductionGroupItemWrapper>().Where(x => x.Item.Component != null).Select(x => x.Item));
            models.AddRange(this.SelectedProductionGroupGrids.SelectMany(x => x.SelectedItems.OfType<ProductionGroupItemWrapper>()).Where(x => x.Item?.Component != null).Select(x => x.Item));
            models.AddRange(this.AssignedItems.SelectedItems.Cast<ProductionGroupItemWrapper>().Where(x => x.Item.Component != null).Select(x => x.Item));

            // Largest left overhang and largest ShippingHeight minus Height across all collected
            // items. Each image's margin is padded by its gap to these maxima, so all images share
            // a common left edge and baseline.
            double maxPaddingLeft = 0, maxPaddingBottom = 0;
            foreach (ItemModel model in models)
            {
                if (model.Component.LeftOverhang.HasValue) maxPaddingLeft = Math.Max(maxPaddingLeft, (double)model.Component.LeftOverhang.Value);
                maxPaddingBottom = Math.Max(maxPaddingBottom, model.Component.ShippingHeight - model.Component.Height);
            }

            List<System.Windows.Controls.Canvas> newSelections = new List<Canvas>();
            foreach (ItemModel model in models)
            {
                if (model.Component.LeftHeelHeight != null)
                {
                    if (model.Component.LeftOverhang.HasValue)
                    {
                        double hOverhang = model.Component.LeftOverhang.Value;
                        double hHeight = model.Component.LeftHeelHeight.Value;
                        // The image dimensions are rotated: image Height is ShippingHeight plus
                        // heel height, and image Width is Span plus both overhangs. Example: Span
                        // 240, overhangs of 12 each, ShippingHeight 50 and heel 4 give Width 264
                        // and Height 54.
                        double width = model.Component.ShippingHeight + hHeight;
                        // Span.Value requires Span to have a value once the item has a heel height
                        // and a left overhang.
                        double height = model.Component.Span.Value + hOverhang;
                        float yPos = model.Component.ShippingHeight - model.Component.Height;
                        if (model.Component.RightOverhang.HasValue) height += model.Component.RightOverhang.Value;

                        // Margin example: with maxPaddingLeft 24 and this item's overhang 12, the
                        // left margin is 12. With maxPaddingBottom 10 and this item's yPos 4, the
                        // bottom margin is 6.
                        TrussImageControl control = new TrussImageControl
                        {
                            ItemImage = model as IImageDecorator,
                            Height = width,
                            Width = height,
                            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                            VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                            Margin = new Thickness((maxPaddingLeft - hOverhang), 0, 0, (maxPaddingBottom - yPos))
                        };

                        newSelections.Add(control);
                    }
                }
            }

            // Replaces the previous images with the newly built list, which is empty when nothing
            // qualifying is selected.
            _selectedImages.Reset(newSelections);
        }

        /// <summary>
        /// After a sort, writes each row's displayed position into its GroupItem.Order, using
        /// GetRowHandleByListIndex to map the source index to its row handle. It only runs when
        /// every row has a GroupItem, and flags the view model only if some Order actually changed.
        /// Example: three items sorted into reverse order get Orders 2, 1 and 0.
        /// </summary>
        private void OnGridControlEndSorting(object sender, RoutedEventArgs e)
        {
            bool changes = false;
            IList<ProductionGroupItemWrapper> items = (IList<ProductionGroupItemWrapper>)((GridControl)e.Source).ItemsSource;
            if (items.All(i => i.GroupItem != null))
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // The row handle is cast to short, so handles above 32767 wrap to negative
                    // values.
                    if (items[i].GroupItem.Order != (short)((GridControl)e.Source).GetRowHandleByListIndex(i))
                    {
                        changes = true;
                        items[i].GroupItem.Order = (short)((GridControl)e.Source).GetRowHandleByListIndex(i);
                    }
                }

                if (changes) this.ViewModel.FlagChanges();
            }
        }

        /// <summary>
        /// Each load of a grid using this handler clears its selection and then requests production
        /// group info again; as an async void handler, its errors surface on the dispatcher.
        /// </summary>
        private async void OnGridControlLoaded(object sender, RoutedEventArgs e)
        {
            //When adding or assigning items, in order to improve UX an empty row is selected.
            //This is a bandaid, the cleanest option would be to disable the selection of the first
            //row (as if it were the default empty row) but that doesn't seem to be possible.
            //So we instead opted for selecting this empty row when the table is first loaded.
            ((GridControl)sender).View.FocusedRowHandle = -2147483648;
            ((GridControl)sender).UnselectAll();

            await ViewModel.GetProductionGroupInfo();
        }

        /// <summary>
        /// Handles a drop only when every dragged record is a ProductionGroupItemWrapper. The
        /// source group comes from the first record's GroupItem and is null when it has none. The
        /// target is the group whose Reference equals the view Header, and is null when the drop
        /// lands on a grid that is not a group grid.
        /// </summary>
        private void OnGridControlDropRecord(object sender, DropRecordEventArgs e)
        {
            RecordDragDropData dragDropData = e.Data.GetData(typeof(RecordDragDropData)) as RecordDragDropData;
            if (((RecordDragDropData)dragDropData).Records.All(x => x is ProductionGroupItemWrapper))
            {
                var sourceProductionGroup = ((ProductionGroupItemWrapper)((RecordDragDropData)dragDropData).Records.First())?.GroupItem?.StructureGroup;
                // sender is the TableView whose Header was set to the group reference in
                // GenerateProductionGroupGrid. SingleOrDefault throws if two groups share that
                // reference.
                var targetProductionGroup = this.ViewModel.ProductionGroups.SingleOrDefault(b => b.Reference.Equals(((TableView)sender).Header))?.ProductionGroup;

                var items = ((RecordDragDropData)dragDropData).Records.Cast<ProductionGroupItemWrapper>().ToList();
                // The callback maps an item's index within the dragged batch to its new Order.
                // Example: three items dropped After row 4 get 5, 6 and 7; Before row 4 gives 4, 5
                // and 6. Append gives every item the target's current count, using LooseItems when
                // there is no target group.
                ViewModel.MoveGroupItems(items, sourceProductionGroup, targetProductionGroup, (idx) =>
                {
                    int orderIdx = 0;
                    switch (e.DropPosition)
                    {
                        case DevExpress.Xpf.Core.DropPosition.After:
                            orderIdx = e.TargetRowHandle + idx + 1;
                            break;
                        case DevExpress.Xpf.Core.DropPosition.Before:
                            orderIdx = e.TargetRowHandle + idx;
                            break;
                        case DevExpress.Xpf.Core.DropPosition.Append:
                            orderIdx = ((System.Collections.IList)(object)targetProductionGroup?.GroupItems ?? this.ViewModel.LooseItems).Count;
                            break;
                    }

                    return orderIdx;
                });

                e.Handled = true;
            }
        }

        /// <summary>
        /// Every completed drag on a group grid is marked handled.
        /// </summary>
        private void OnGridControlCompleteRecordDragDrop(object sender, CompleteRecordDragDropEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Any record dragged over a subscribed grid shows the move effect.
        /// </summary>
        private void OnGridControlDragRecordOver(object sender, DragRecordOverEventArgs e)
        {
            e.Effects = System.Windows.DragDropEffects.Move;
            e.Handled = true;
        }

        #endregion //Drag and drop

        /// <summary>
        /// Only SelectedProductionGroup changes are acted on. The grid list is re-announced only
        /// when at least one group is checked, but the truss images are always rebuilt.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedProductionGroup")
            {
                bool selected = this.ViewModel.ProductionGroups.Any(productionGroup => productionGroup.IsSelected.Value);
                if (selected) OnPropertyChanged("SelectedProductionGroupGrids");
                UpdateTrussCanvas();
            }
        }

        /// <summary>
        /// Reassigns the loose items table's ItemsSource to the view model collection on every
        /// change to that collection.
        /// </summary>
        private void LooseItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.LooseItems.ItemsSource = this.ViewModel.LooseItems;
        }

        /// <summary>
        /// Only Add and Reset are handled; removes, replaces and moves leave the grid dictionary
        /// unchanged. On Add, only the first new item gets a grid.
        /// </summary>
        private void ProductionGroups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    ProductionGroupDisplayModel newItem = e.NewItems.Cast<ProductionGroupDisplayModel>().First();
                    this._productionGroupGrids.Add(newItem.Reference, GenerateProductionGroupGrid(newItem.Reference, newItem, nameof(AssignedItems)));
                    OnPropertyChanged("SelectedProductionGroupGrids");
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    CreateNewProductionGroupGrids();
                    OnPropertyChanged("SelectedProductionGroupGrids");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Detaches the handlers from the old grids before replacing the dictionary, so discarded
        /// grids stop calling into this view. A repeated Reference makes ToDictionary throw.
        /// </summary>
        private void CreateNewProductionGroupGrids()
        {
            UnsubscribeFromGridEvents();

            this._productionGroupGrids = this.ViewModel.ProductionGroups
                .Select((productionGroup, idx) => new { ProductionGroup = productionGroup, Index = idx })
                .ToDictionary(productionGroup => productionGroup.ProductionGroup.Reference, productionGroup => GenerateProductionGroupGrid(productionGroup.ProductionGroup.Reference, productionGroup.ProductionGroup, nameof(AssignedItems)));
        }

        /// <summary>
        /// Double-click runs AssignToGroupCommand, with this grid's SelectedItems object as the
        /// command parameter.
        /// </summary>
        private void SubscribeToGridEvents(GridControl gridControl)
        {
            gridControl.SelectionChanged += OnGridControlSelectionChanged;
            gridControl.Loaded += OnGridControlLoaded;
            gridControl.EndSorting += OnGridControlEndSorting;
            gridControl.View.ColumnHeaderClick += OnColumnHeaderClick;

            ((TableView)gridControl.View).DragRecordOver += OnGridControlDragRecordOver;
            ((TableView)gridControl.View).DropRecord += OnGridControlDropRecord;
            ((TableView)gridControl.View).CompleteRecordDragDrop += OnGridControlCompleteRecordDragDrop;

            DoubleClickBehavior.SetDoubleClickCommand(gridControl, this.ViewModel.AssignToGroupCommand);
            DoubleClickBehavior.SetDoubleClickCommandParameter(gridControl, gridControl.SelectedItems);
        }

        /// <summary>
        /// Undoes what SubscribeToGridEvents attached, for every grid currently in the dictionary,
        /// including clearing both double-click settings.
        /// </summary>
        private void UnsubscribeFromGridEvents()
        {
            foreach (GridControl item in this._productionGroupGrids.Values)
            {
                item.SelectionChanged -= OnGridControlSelectionChanged;
                item.Loaded -= OnGridControlLoaded;
                item.EndSorting -= OnGridControlEndSorting;
                item.View.ColumnHeaderClick -= OnColumnHeaderClick;

                ((TableView)item.View).DragRecordOver -= OnGridControlDragRecordOver;
                ((TableView)item.View).DropRecord -= OnGridControlDropRecord;
                ((TableView)item.View).CompleteRecordDragDrop -= OnGridControlCompleteRecordDragDrop;

                DoubleClickBehavior.SetDoubleClickCommand(item, null);
                DoubleClickBehavior.SetDoubleClickCommandParameter(item, null);
            }
        }

        /// <summary>
        /// Scrolls the outer viewer by the wheel delta and marks the event handled, so inner grids
        /// do not take the wheel. Example: a wheel-up Delta of 120 lowers the vertical offset by
        /// 120.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// A vertical scroll clears the current item in each checked group grid. A horizontal-only
        /// scroll makes the current column the one after the column whose running width first
        /// exceeds the offset, capped at the last column. Example: widths 100, 80 and 120 with
        /// offset 150 exceed it at index 1, so column 2 becomes current.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.VerticalChange != 0)
            {
                foreach (GridControl grid in this.SelectedProductionGroupGrids)
                {
                    grid.CurrentItem = null;
                }
            }
            else
            {
                foreach (GridControl grid in this.SelectedProductionGroupGrids)
                {
                    double totalWidth = 0;
                    for (int columnIdx = 0; columnIdx < grid.Columns.Count; columnIdx++)
                    {
                        totalWidth += grid.Columns[columnIdx].Width.Value;
                        if (totalWidth > e.HorizontalOffset)
                        {
                            grid.CurrentColumn = grid.Columns[Math.Min(columnIdx + 1, grid.Columns.Count - 1)];
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checkbox handler for the production group list. When several rows are selected, the
        /// clicked checkbox state is copied to all of them. The checked grid list is then
        /// re-announced.
        /// </summary>
        private void OnProductionGroupSelected(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value requires the checkbox to be checked or unchecked, not indeterminate.
            bool isChecked = ((System.Windows.Controls.CheckBox)sender).IsChecked.Value;
            List<ProductionGroupDisplayModel> selectedItems = ((GridControl)ProductionGroupList).SelectedItems
                .Cast<ProductionGroupDisplayModel>()
                .ToList();

            if (selectedItems.Count > 1)
            {
                foreach (var item in selectedItems)
                {
                    item.IsSelected.Value = isChecked;
                }
            }

            OnPropertyChanged("SelectedProductionGroupGrids");
        }

        private void ProductionIntegrationGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Turns on the selection rectangle for the assigned items table once the integration
            // grid gets an items source.
            this.AssignedItemsTable.ShowSelectionRectangle = true;
        }

        /// <summary>
        /// For each production-group tracking point, adds a date column and a check column, plus a
        /// " - Progress" column when its id matches one of the two fixed ids. It then best-fits the
        /// columns.
        /// </summary>
        private void ProductionIntegrationGrid_Initialized(object sender, EventArgs e)
        {
            GridControl grid = (GridControl)sender;

            IEnumerable<ConfigureTrackingPointModel> assignedTrackingPoints = _configureTrackingPointRepository
                .GetByBusinessObjectType(LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType.ProductionGroup);

            foreach (var trackingPoint in assignedTrackingPoints)
            {
                grid.Columns.Add(ProductionGroupColumnGenerator.CreateDateEditGridColumn(trackingPoint.Name, trackingPoint.ListOrder, trackingPoint.Id));
                grid.Columns.Add(ProductionGroupColumnGenerator.CreateCheckEditGridColumn(trackingPoint.Name, trackingPoint.ListOrder, trackingPoint.Id));
                if (trackingPoint.Id == _productionGroupCutConfigureTrackingPointId)
                {
                    grid.Columns.Add(ProductionGroupColumnGenerator.CreateCutPercentageGridColumn(trackingPoint.Name + " - Progress"));
                }
                else if (trackingPoint.Id == _productionGroupBuiltConfigureTrackingPointId)
                {
                    grid.Columns.Add(ProductionGroupColumnGenerator.CreateBuiltPercentageGridColumn(trackingPoint.Name + " - Progress"));
                }
            }

            ((TableView)grid.View).AllowBestFit = true;
            ((TableView)grid.View).BestFitColumns();
        }

        /// <summary>
        /// Stamps the current time only when the Cut or Built record exists and has no date yet, so
        /// an existing date is kept. It acts on the view model's SelectedProductionGroup rather
        /// than reading the clicked row.
        /// </summary>
        private void ProductionGroupsTable_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            //Cut and Built DateTime set by double click
            if (e.HitInfo.Column?.Name == "_productionGroupCutColumn")
            {
                if (this.ViewModel.SelectedProductionGroup.Cut != null && !this.ViewModel.SelectedProductionGroup.Cut.Date.HasValue)
                {
                    this.ViewModel.SelectedProductionGroup.Cut.Date = DateTime.Now;
                }
            }
            else if (e.HitInfo.Column?.Name == "_productionGroupBuiltColumn")
            {
                if (this.ViewModel.SelectedProductionGroup.Built != null && !this.ViewModel.SelectedProductionGroup.Built.Date.HasValue)
                {
                    this.ViewModel.SelectedProductionGroup.Built.Date = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Callers pass the property name explicitly; the CallerMemberName default would only name
        /// the calling method.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Besides rebuilding the truss images, every selection change also clears the sort on the
        /// grid that raised it.
        /// </summary>
        private void OnAssignedItemsSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            UpdateTrussCanvas();
            ((GridControl)sender).SortInfo.Clear();
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unloading the view saves scheduling units for the whole production group list.
            this.ViewModel.SaveSchedulingUnits(this.ViewModel.ProductionGroups);
        }

        /// <summary>
        /// Clicking a column header moves focus to the first of the grid's selected row handles;
        /// nothing changes when no row is selected.
        /// </summary>
        private void OnColumnHeaderClick(object sender, ColumnHeaderClickEventArgs e)
        {
            TableView view = (TableView)sender;
            // The view's Parent is cast to the owning GridControl to read its selected rows.
            var rowHandles = ((GridControl)((FrameworkElement)view).Parent).GetSelectedRowHandles();
            if (rowHandles.Length > 0)
            {
                view.FocusedRowHandle = rowHandles[0];
            }
        }

        /// <summary>
        /// Context menu handler. The menu's DataContext is the cell menu info, and the view model
        /// splits the selected item of the grid the menu was opened on.
        /// </summary>
        private void TableSplit_Click(object sender, RoutedEventArgs e)
        {
            GridCellMenuInfo info = (GridCellMenuInfo)((DevExpress.Xpf.Bars.BarButtonItem)sender).DataContext;
            this.ViewModel.SplitRow(info.DataControl.SelectedItem);
        }
    }
}
