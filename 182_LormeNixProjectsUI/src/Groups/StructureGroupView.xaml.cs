/*
 * Code-behind for a WPF view that holds two DevExpress grids inside _deliveryGroupsUC, one for
 * available group items and one for assigned group items, and forwards their selections to a
 * StructureGroupViewModel. Loaded and Unloaded swap handlers so that grid, event-aggregator and
 * column-visibility subscriptions exist only while the view is in the visual tree. A one-time
 * setup on the inner control's load shapes the columns by group type and restores the available
 * grid's scroll position and selection from a static cache that is shared by every instance.
 * Custom summaries total only the selected rows, with a per-grid dictionary that carries each
 * running total across the summary phases.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Groups
{
   /// <summary>
   /// Interaction logic for StructureGroupView.xaml
   /// </summary>
   public partial class StructureGroupView : UserControl
   {
      /// <summary>
      /// Guards the one-time setup in _deliveriesGroups_Loaded, because the inner control's Loaded
      /// event can fire again when it is re-added to the tree.
      /// </summary>
      private bool _loaded;
      private readonly Prism.Events.IEventAggregator _eventAggregator;
      /// <summary>
      /// Running totals keyed by summary field name; OnCustomSummary resets an entry on Start, adds
      /// to it on Calculate and reads it on Finalize.
      /// </summary>
      private readonly Dictionary<string, decimal> _availableItemsSummaryValues = new Dictionary<string, decimal>();
      private readonly Dictionary<string, decimal> _assignedItemsSummaryValues = new Dictionary<string, decimal>();
      /// <summary>
      /// Set only for non-Delivery groups during first load, so both stay null for Delivery groups
      /// and SetAssociatedColumnVisibleHandler does nothing.
      /// </summary>
      private GridColumn _availableAssociatedGridColumn;
      private EventHandler _associatedColumnVisibleChanged;
      /// <summary>
      /// Static, so the saved state outlives this view and is shared by all instances; the key is
      /// ViewModel.GroupTypeKey and the value is the top row index plus the selected row handles.
      /// </summary>
      private static readonly ConcurrentDictionary<Tuple<GroupType, long>, Tuple<int, int[]>> _availableGroupItemGridPositions
            = new ConcurrentDictionary<Tuple<GroupType, long>, Tuple<int, int[]>>();

      public StructureGroupView(Prism.Events.IEventAggregator eventAggregator)
      {
         _eventAggregator = eventAggregator;

         // StructureGroupView_Loaded removes itself and StructureGroupView_Unloaded re-adds it, so
         // subscriptions happen once per load cycle.
         this.Loaded += new RoutedEventHandler(this.StructureGroupView_Loaded);

         this.InitializeComponent();
      }
      /// <summary>
      /// Filled by Unity property injection; the getter simply casts DataContext, so it returns
      /// null until a view model is set.
      /// </summary>
      [Unity.Dependency]
      public StructureGroupViewModel ViewModel
      {
         get { return (StructureGroupViewModel)this.DataContext; }
         set
         {
            // Skipping an unchanged value avoids registering the sorting callback again.
            if (value != this.DataContext)
            {
               this.DataContext = value;

               // The assigned grid calls back into the view model after a column sort finishes.
               GridControlBehavior.SetEndSortingAction(_deliveryGroupsUC.AssignedGroupItemsGrid,
                                                       value.OnAssignedItemsGridColumnSorted);
            }
         }
      }
      private void StructureGroupView_Loaded(object sender, RoutedEventArgs e)
      {
         this.Loaded -= this.StructureGroupView_Loaded;
         this.Unloaded += StructureGroupView_Unloaded;

         _deliveryGroupsUC.AvailableGroupItemsGrid.SelectionChanged += new GridSelectionChangedEventHandler(this.AvailableGroupItemsGrid_SelectionChanged);
         _deliveryGroupsUC.AssignedGroupItemsGrid.SelectionChanged += new GridSelectionChangedEventHandler(this.AssignedGroupItemsGrid_SelectionChanged);

         _eventAggregator.GetEvent<MultipleItemProfileDisplayWindowCreatedEvent>().Subscribe(this.HandleItemProfileWindowCreation);
         this.SetAssociatedColumnVisibleHandler(true);
      }
      private void SetAssociatedColumnVisibleHandler(bool attach)
      {
         // Nothing to do until _deliveriesGroups_Loaded has captured the column and built the
         // handler.
         if (_availableAssociatedGridColumn == null || _associatedColumnVisibleChanged == null) return;
         var descriptor = DependencyPropertyDescriptor.FromProperty(GridColumn.VisibleProperty, typeof(GridColumn));
         // Removing before adding means repeated attach calls never stack duplicate handlers; a
         // detach call stops after the removal.
         descriptor.RemoveValueChanged(_availableAssociatedGridColumn, _associatedColumnVisibleChanged);
         if (attach)
         {
            descriptor.AddValueChanged(_availableAssociatedGridColumn, _associatedColumnVisibleChanged);
         }
      }
      private void StructureGroupView_Unloaded(object sender, RoutedEventArgs e)
      {
         this.Loaded += new RoutedEventHandler(this.StructureGroupView_Loaded);
         this.Unloaded -= StructureGroupView_Unloaded;

         _deliveryGroupsUC.AvailableGroupItemsGrid.SelectionChanged -= AvailableGroupItemsGrid_SelectionChanged;
         _deliveryGroupsUC.AssignedGroupItemsGrid.SelectionChanged -= AssignedGroupItemsGrid_SelectionChanged;

         _eventAggregator.GetEvent<MultipleItemProfileDisplayWindowCreatedEvent>().Unsubscribe(this.HandleItemProfileWindowCreation);
         this.SetAssociatedColumnVisibleHandler(false);
      }

      /// <summary>
      /// Runs the setup once per view instance, however many times the inner control loads.
      /// </summary>
      private void _deliveriesGroups_Loaded(object sender, RoutedEventArgs e)
      {
         if (!_loaded)
         {
            _loaded = true;

            // The selection is saved when the grid unloads and restored after pending dispatcher
            // work of higher priority than Input, such as loaded and render passes, has run.
            _deliveryGroupsUC.AvailableGroupItemsGrid.Unloaded += CacheGridSelections;
            _deliveryGroupsUC.AvailableGroupItemsGrid.Dispatcher.BeginInvoke(new Action(() => LoadGridSelections(_deliveryGroupsUC.AvailableGroupItemsGrid)),
                                                                             System.Windows.Threading.DispatcherPriority.Input);

            _referenceTextBox.Focus();

            this.SetVisibilityOfPricingAndCostingColumns(this, ViewModel.IsPriceChoosable, ViewModel.IsCostChoosable, ViewModel.IsShippingVolumeChoosable);

            // For Delivery groups the associated-group column is dropped from both grids;
            // otherwise the available grid's copy stays and its Visible changes are mirrored into
            // the view model.
            if (ViewModel.Group.GroupType == GroupType.Delivery)
            {
               _deliveryGroupsUC.AvailableGroupItemsGrid.Columns.Remove(_deliveryGroupsUC.AvailableGroupItemsGrid.Columns.GetColumnByName("_associatedGroupColumn"));
               _deliveryGroupsUC.AssignedGroupItemsGrid.Columns.Remove(_deliveryGroupsUC.AssignedGroupItemsGrid.Columns.GetColumnByName("_associatedGroupColumn"));
            }
            else
            {
               var availableAssociatedGridColumn = _deliveryGroupsUC.AvailableGroupItemsGrid.Columns.GetColumnByName("_associatedGroupColumn");
               _availableAssociatedGridColumn = availableAssociatedGridColumn;
               // The lambda captures the local column, so it keeps reading the column found here.
               _associatedColumnVisibleChanged = (x, y) => ViewModel.IsAssociatedGroupColumnVisible = availableAssociatedGridColumn.Visible;
               this.SetAssociatedColumnVisibleHandler(true);
            }

            if (ViewModel.Group.GroupType == GroupType.LaborGroup)
            {
               // Labor groups replace the item details grid with one defined in this view's
               // resources.
               _deliveryGroupsUC.ItemDetailsGrid = this.FindResource("_itemDetailsGridControl") as GridControl;
            }
         }
      }

      /// <summary>
      /// Unsubscribes itself, so only the first unload of the grid is cached; any earlier entry for
      /// the same key is overwritten.
      /// </summary>
      private void CacheGridSelections(object sender, RoutedEventArgs e)
      {
         if (sender is GridControl gridControl)
         {
            gridControl.Unloaded -= CacheGridSelections;

            var gridSelections = new Tuple<int, int[]>(gridControl.View.TopRowIndex,
                                                       gridControl.GetSelectedRowHandles());
            _availableGroupItemGridPositions.AddOrUpdate(ViewModel.GroupTypeKey,
                                                         gridSelections,
                                                         (key, oldValue) => gridSelections);
         }
      }
      /// <summary>
      /// Selection is cleared first so restored handles are not merged with leftovers; without a
      /// cache entry the grid just scrolls to the top.
      /// </summary>
      private void LoadGridSelections(GridControl grid)
      {
         grid.UnselectAll();

         if (_availableGroupItemGridPositions.TryGetValue(ViewModel.GroupTypeKey, out Tuple<int, int[]> gridSelections))
         {
            grid.View.TopRowIndex = gridSelections.Item1;
            // The stored values come from GetSelectedRowHandles, so each is passed back as a row
            // handle.
            Array.ForEach(gridSelections.Item2, i => grid.SelectItem(i));
         }
         else
         {
            grid.View.TopRowIndex = 0;
         }
      }
      /// <summary>
      /// Applies the same six column rules to the available, assigned and item-details table views
      /// looked up from resources.
      /// </summary>
      private void SetVisibilityOfPricingAndCostingColumns(UserControl userControl, bool isPricingChoosable, bool isCostingChoosable, bool isShippingVolumeChoosable)
      {
         var gridView = userControl.FindResource(DxGroupsUC.AvailableTableViewKey) as GridViewBase;
         this.SetColumnVisibility(gridView, "_unitCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_totalCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_contractPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_unitPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_totalPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_shippingVolumeColumn", isShippingVolumeChoosable);

         gridView = userControl.FindResource(DxGroupsUC.AssignedTableViewKey) as GridViewBase;
         this.SetColumnVisibility(gridView, "_unitCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_totalCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_contractPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_unitPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_totalPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_shippingVolumeColumn", isShippingVolumeChoosable);

         gridView = userControl.FindResource(DxGroupsUC.ItemDetailsTableViewKey) as GridViewBase;
         this.SetColumnVisibility(gridView, "_unitCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_totalCostColumn", isCostingChoosable);
         this.SetColumnVisibility(gridView, "_contractPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_unitPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_totalPriceColumn", isPricingChoosable);
         this.SetColumnVisibility(gridView, "_shippingVolumeColumn", isShippingVolumeChoosable);
      }

      private void SetColumnVisibility(GridViewBase gridView, string columnName, bool isVisible)
      {
         GridControl grid = gridView.Grid;
         // Grids that are not attached to the view or not visible are left untouched.
         if (grid != null && grid.Visibility == Visibility.Visible)
         {
            GridColumn gridCol = grid.Columns.GetColumnByName(columnName);
            if (gridCol != null)
            {
               // The flag can only hide a column: false hides it, while true keeps its current
               // state, so a column hidden by the user stays hidden.
               gridCol.Visible = (isVisible && gridCol.Visible);
            }
         }
      }

      /// <summary>
      /// The menu item's DataContext is the cell menu info, so the split applies to the selected
      /// item of the grid the menu was opened on.
      /// </summary>
      private void TableSplit_Click(object sender, RoutedEventArgs e)
      {
         var menuItem = (BarButtonItem)sender;
         var gridCellMenuInfo = (GridCellMenuInfo)menuItem.DataContext;

         ViewModel.SplitRow(gridCellMenuInfo.DataControl.SelectedItem,
                            _deliveryGroupsUC.AddGroupItemCommand);
      }

      #region private helper methods

      /// <summary>
      /// Builds a hidden, read-only unbound decimal column whose cells show one labor work type's
      /// total from the row's WorkUnitTotalsByLaborType.
      /// </summary>
      private GridColumn ConvertLaborWorkTypeDataToGridColumn(object data)
      {
         if (!(data is LaborWorkType laborWorkType))
         {
            throw new ArgumentException("Supplied argument must be a 'LaborWorkType'.");
         }

         // One id string forms the binding index, the column Name and the FieldName, so all three
         // stay consistent for the same work type.
         string id = laborWorkType.Id.ToString("N");
         // The value is shown with three decimals; a total of 2.5 displays as "2.500".
         var dataBinding = new Binding($"RowData.Row.WorkUnitTotalsByLaborType[{id}]")
                           { Converter = null, Mode = BindingMode.OneWay, StringFormat = "{0:0.000}" };

         var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
         textBlockFactory.SetBinding(TextBlock.TextProperty, dataBinding);
         textBlockFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
         textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(4, 0, 0, 0));

         var dataTemplate = new DataTemplate { VisualTree = textBlockFactory };
         // Sealing makes the template read-only before the column uses it.
         dataTemplate.Seal();

         var gridColumn = new GridColumn
         {
            Header = laborWorkType.Name,
            HeaderTemplate = (DataTemplate)Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnHeaderTemplate),
            Name = $"_column{id}",
            FieldName = $"Col{id}",
            AllowEditing = DevExpress.Utils.DefaultBoolean.False,
            FilterPopupMode = FilterPopupMode.CheckedList,
            ColumnFilterMode = ColumnFilterMode.Value,
            SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom,
            VisibleIndex = -1,
            Visible = false,
            CellStyle = (Style)Application.Current.TryFindResource(DxGridResourceKeys.NormalColumnCellStyle),
            CellTemplate = dataTemplate,
            UnboundType = UnboundColumnType.Decimal
         };

         return gridColumn;
      }

      /// <summary>
      /// Whichever grid gains focus supplies its current row; a row that is not a GroupItemModel is
      /// passed as null.
      /// </summary>
      private void _assignedItemsGridControl_GotFocus(object sender, RoutedEventArgs e)
      {
         ViewModel.RefreshBandingPackDetails(_deliveryGroupsUC.AssignedGroupItemsGrid.CurrentItem as GroupItemModel);
      }

      private void _availableItemsGridControl_GotFocus(object sender, RoutedEventArgs e)
      {
         ViewModel.RefreshBandingPackDetails(_deliveryGroupsUC.AvailableGroupItemsGrid.CurrentItem as GroupItemModel);
      }

      private void _availableItemsGridControl_CustomSummary(object sender, CustomSummaryEventArgs e)
      {
         this.OnCustomSummary(e, true);
      }

      private void _assignedItemsGridControl_CustomSummary(object sender, CustomSummaryEventArgs e)
      {
         this.OnCustomSummary(e, false);
      }

      /// <summary>
      /// Totals cover only selected rows. With tag "count" and three selected rows the result is
      /// the integer 3; for another tag, selected values 1.5 and 2 give 3.5.
      /// </summary>
      private void OnCustomSummary(CustomSummaryEventArgs e, bool isForAvailable)
      {
         // While a drop is being processed no phase runs, so the stored totals are left as they
         // were.
         if (_deliveryGroupsUC.ProcessingDroppedObject) return;

         GridSummaryItem summaryItem = (GridSummaryItem)e.Item;

         string fieldName = summaryItem.FieldName;
         string tag = (string)summaryItem.Tag;
         var customSummary = isForAvailable ? _availableItemsSummaryValues : _assignedItemsSummaryValues;
         decimal totalValue;

         // Only the total-summary Start resets the entry, while the Calculate and Finalize
         // branches do not check IsTotalSummary.
         if (e.SummaryProcess == CustomSummaryProcess.Start && e.IsTotalSummary)
         {
            if (customSummary.TryGetValue(fieldName, out totalValue))
            {
               customSummary[fieldName] = decimal.Zero;
            }
            else
            {
               customSummary.Add(fieldName, decimal.Zero);
            }
         }
         else if (e.SummaryProcess == CustomSummaryProcess.Calculate)
         {
            IList selectedItems = isForAvailable
                                  ? _deliveryGroupsUC.AvailableGroupItemsGrid.SelectedItems
                                  : _deliveryGroupsUC.AssignedGroupItemsGrid.SelectedItems;

            // Rows that are not selected, or fields that have no entry from Start, add nothing.
            if (selectedItems != null && selectedItems.Contains(e.Row) && customSummary.TryGetValue(fieldName, out totalValue))
            {
               if (tag.ToLower() == "count")
               {
                  customSummary[fieldName]++;
               }
               else if (e.FieldValue != null && decimal.TryParse(e.FieldValue.ToString(), out decimal actualValue))
               {
                  customSummary[fieldName] += actualValue;
               }
            }
         }
         else if (e.SummaryProcess == CustomSummaryProcess.Finalize)
         {
            if (customSummary.TryGetValue(fieldName, out totalValue))
            {
               // Count summaries are reported as int; all other summaries stay decimal.
               e.TotalValue = tag.ToLower() == "count"
                              ? decimal.ToInt32(totalValue)
                              : totalValue;
            }
         }
      }

      /// <summary>
      /// When a multiple-item profile window is created, the current selection is sent to the view
      /// model again.
      /// </summary>
      private void HandleItemProfileWindowCreation(MultipleItemProfileDisplayWindowCreatedEventArgs args)
      {
         this.UpdateItemSelections();
      }

      private void AvailableGroupItemsGrid_SelectionChanged(Object sender, GridSelectionChangedEventArgs e)
      {
         // The summary refresh is skipped during a drop, but the selection is still forwarded.
         if (!_deliveryGroupsUC.ProcessingDroppedObject)
         {
            _deliveryGroupsUC.AvailableGroupItemsGrid.UpdateTotalSummary();
         }

         this.UpdateItemSelections();
      }

      private void AssignedGroupItemsGrid_SelectionChanged(Object sender, GridSelectionChangedEventArgs e)
      {
         if (!_deliveryGroupsUC.ProcessingDroppedObject)
         {
            _deliveryGroupsUC.AssignedGroupItemsGrid.UpdateTotalSummary();
         }

         this.UpdateItemSelections();
      }

      private void UpdateItemSelections()
      {
         // Items from both grids are merged into one sequence, available first; Cast throws on
         // enumeration if any selected item is not a GroupItemModel.
         ViewModel.UpdateItemSelections(_deliveryGroupsUC.AvailableGroupItemsGrid.SelectedItems.Cast<GroupItemModel>().Concat(
                                        _deliveryGroupsUC.AssignedGroupItemsGrid.SelectedItems.Cast<GroupItemModel>()));
      }

      #endregion private helper methods
   }
}
