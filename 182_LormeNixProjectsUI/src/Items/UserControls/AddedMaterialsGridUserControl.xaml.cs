/*
 * A WPF grid of materials waiting to be added, together with its view model, its row model and the
 * row and event types for a quantity aggregation tree. The code-behind passes the grid's selection
 * to the view model. It also replaces default sorting on three named columns with a comparer fed
 * from the view model's hierarchy map and report group list. The view model keeps
 * AddedItemModelsList, the hierarchy map and the cost-scheme map in step, all keyed by item Id. It
 * refreshes the grid view when any tracked row raises PropertyChanged, publishes remove and edit
 * requests through the event aggregator, and reprices an item when a pricing field changes.
 * Cleanup detaches the handlers the view model attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Attributes;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.UI.Helpers;
using LormeNix.Projects.UI.Events;
using LormeNix.Foundation.Utilities;
using Prism.Commands;
using Prism.Events;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Projects.UI.Utilities;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Items.UserControls
{
	/// <summary>
	/// Interaction logic for AddedMaterialsGridUserControl.xaml
	/// </summary>
	public partial class AddedMaterialsGridUserControl : UserControl
	{
		#region constants
		/// <summary>
		/// These values are compared with the name attached to a column through ColumnAttachedName,
		/// so they must match the names set on the columns in the XAML.
		/// </summary>
		private readonly string _projectTreeHierarchyColumnName = "_projectTreeHierarchyColumn";
		private readonly string _categoryTypeColumnName = "_categoryTypeColumn";
		private readonly string _reportGroupColumnName = "_reportGroupColumn";
		#endregion

		#region CTor
		public AddedMaterialsGridUserControl()
		{
			InitializeComponent();
		}
		#endregion

		#region public methods
		/// <summary>
		/// Reads and writes DataContext directly, so the cast fails if DataContext holds an object
		/// of another type.
		/// </summary>
		public AddedMaterialsGridUserControlViewModel ViewModel
		{
			get => (AddedMaterialsGridUserControlViewModel)DataContext;
			set
			{
				// Assigning DataContext only when the instance differs avoids re-raising data
				// context changes and rebinding for the same view model.
				if (!ReferenceEquals(value, DataContext))
				{
					DataContext = value;
				}
			}
		}
		#endregion

		#region private methods
		private void dgToBeAddedMaterialListSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// A null selection, such as after the selected row is removed, is ignored, so the view
			// model keeps its previous SelectedItemModel until another row is picked.
			if (_dgToBeAddedMaterialList.SelectedItem != null)
			{
				_dgToBeAddedMaterialList.ScrollIntoView(_dgToBeAddedMaterialList.SelectedItem);

				//  Set the binding to the Edit form to the currently selected item
				ViewModel.SelectedItemModel = (AddedItemModel)_dgToBeAddedMaterialList.SelectedItem;
			}
		}

		/// <summary>
		/// Overrides default sorting with the custom sorting implementation of <see cref="AddedMaterialsGridColumnComparer"/> for the project tree hierarchy, category type and report group columns.
		/// </summary>
		private void dgToBeAddedMaterialListSorting(object sender, DataGridSortingEventArgs e)
		{
			// Columns without one of the three names fall through with e.Handled left false, so
			// the DataGrid sorts them in its default way.
			var sortPropertyName = ColumnAttachedName.GetName(e.Column);
			if (sortPropertyName == _projectTreeHierarchyColumnName || sortPropertyName == _categoryTypeColumnName || sortPropertyName == _reportGroupColumnName)
			{
				// Toggles the direction by hand because the event is marked handled. An unsorted
				// column (null) or a descending one becomes Ascending, and an ascending one
				// becomes Descending.
				e.Column.SortDirection = e.Column.SortDirection == ListSortDirection.Ascending
							? ListSortDirection.Descending
							: ListSortDirection.Ascending;

				// The comparer receives the live hierarchy dictionary and report group list, so it
				// sorts by the values they hold at the moment of comparison.
				IComparer comparer = new AddedMaterialsGridColumnComparer(sortPropertyName, ViewModel.ItemsProjectTreeHierarchy, ViewModel.ReportGroupList, e.Column.SortDirection.Value);

				// Setting CustomSort on the default view makes later Refresh calls on the same
				// view, such as the one in ItemPropertyChanged, keep this order.
				var view = (ListCollectionView)CollectionViewSource.GetDefaultView(_dgToBeAddedMaterialList.ItemsSource);
				view.CustomSort = comparer;
				e.Handled = true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Holds the rows to be added plus two side maps, keyed by Item.Id, for each row's project tree
	/// hierarchy and material cost scheme. Every add, replace and remove updates all three
	/// together.
	/// </summary>
	public class AddedMaterialsGridUserControlViewModel : ValidatableViewModel, ICleanupable
	{
		#region private members
		private readonly IProjectsController _controller;
		private readonly IEventAggregator _eventAggregator;
		/// <summary>
		/// Callers should change rows through AddItem, ReplaceSelectedItem or the remove command
		/// rather than editing this collection directly, because those methods also update the side
		/// maps and the PropertyChanged subscriptions.
		/// </summary>
		private readonly ObservableCollection<AddedItemModel> _addedItemModelsList = new ObservableCollection<AddedItemModel>();
		private readonly DelegateCommand<AddedItemModel> _removeMaterialFromListCommand;
		private readonly DelegateCommand<AddedItemModel> _editMaterialFromListCommand;
		private readonly DelegateCommand<object[]> _projectTreeHierarchyChangedCommand;
		private readonly DelegateCommand<Tuple<AddedItemModel, PricingFields>> _pricingChangedCommand;
		private readonly ItemFormulaLookUpViewModel _formulaLookUpViewModel;
		private readonly IDictionary<Guid, string> _itemsProjectTreeHierarchy;
		private readonly ObservableCollection<IdValuePair> _reportGroupList;
		private ICollection<string> _projectTreeHierarchies;
		private AddedItemModel _selectedItemModel;
		private Action<Item> _selectedItemFormulaChangedDelegate;
		private readonly IDictionary<Guid, MaterialCostSchemeHandle> _itemsMaterialCostSchemes;
		#endregion

		#region CTor
		public AddedMaterialsGridUserControlViewModel(IProjectsController controller,
												IEventAggregator eventAggregator,
												ItemFormulaLookUpViewModel formulaLookUpViewModel)
		{
			_controller = controller;
			_eventAggregator = eventAggregator;

			_formulaLookUpViewModel = formulaLookUpViewModel;
			// Starts the formula lookup with no item until a row is selected. The
			// ItemFormulaChanged subscription is removed again in Cleanup.
			_formulaLookUpViewModel.Initialize(null);
			_formulaLookUpViewModel.ItemFormulaChanged += OnItemQuantityFormulaChanged;

			_removeMaterialFromListCommand = new DelegateCommand<AddedItemModel>(OnRemoveMaterialFromList);
			_editMaterialFromListCommand = new DelegateCommand<AddedItemModel>(OnEditMaterialFromList);
			_projectTreeHierarchyChangedCommand = new DelegateCommand<object[]>(ProjectTreeHierarchyChanged);
			_pricingChangedCommand = new DelegateCommand<Tuple<AddedItemModel, PricingFields>> (PricingChanged);
			// Loads report group names once at construction through the shared manager mapper, so
			// groups added later do not appear in this list.
			_reportGroupList = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.BusinessOrganizationConfiguration.ReportGroupManagerBC, Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroup>().GetReportGroupNames());

			_itemsProjectTreeHierarchy = new Dictionary<Guid, string>();
			_itemsMaterialCostSchemes = new Dictionary<Guid, MaterialCostSchemeHandle>();
		}
		#endregion

		#region public properties
		public ObservableCollection<AddedItemModel> AddedItemModelsList => _addedItemModelsList;

		public IDictionary<Guid, string> ItemsProjectTreeHierarchy => _itemsProjectTreeHierarchy;

		public IDictionary<Guid, MaterialCostSchemeHandle> ItemsMaterialCostSchemes => _itemsMaterialCostSchemes;

		public AddedItemModel SelectedItemModel
		{
			get => _selectedItemModel;
			set
			{
				// Re-initializes the formula lookup only when the selection actually changes.
				// Clearing the selection passes null, the same state the constructor starts in.
				if (SetObject(ref _selectedItemModel, value, () => SelectedItemModel))
				{
					_formulaLookUpViewModel.Initialize(_selectedItemModel?.Item);
				}
			}
		}

		public ICommand RemoveMaterialFromListCommand => _removeMaterialFromListCommand;
		
		public ICommand EditMaterialFromListCommand => _editMaterialFromListCommand;

		public ICommand ProjectTreeHierarchyChangedCommand => _projectTreeHierarchyChangedCommand;

		public ICommand PricingChangedCommand => _pricingChangedCommand;

		public ItemFormulaLookUpViewModel FormulaLookUpViewModel => _formulaLookUpViewModel;

		/// <summary>
		/// Set by the owner to react when the quantity formula of the selected item changes.
		/// OnItemQuantityFormulaChanged does nothing while this is null.
		/// </summary>
		public Action<Item> SelectedItemFormulaChangedDelegate
		{
			get => _selectedItemFormulaChangedDelegate;
			set => _selectedItemFormulaChangedDelegate = value;
		}

		public ObservableCollection<IdValuePair> ReportGroupList => _reportGroupList;

		public ICollection<string> ProjectTreeHierarchies
		{
			get => _projectTreeHierarchies;
			set => _projectTreeHierarchies = value;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Call when the view model is discarded. It detaches this instance from the formula lookup
		/// and from every row still in the list, so the rows no longer keep it alive through their
		/// PropertyChanged handlers.
		/// </summary>
		public void Cleanup()
		{
			_formulaLookUpViewModel.Initialize(null);
			_formulaLookUpViewModel.ItemFormulaChanged -= OnItemQuantityFormulaChanged;

			foreach (var item in _addedItemModelsList)
			{
				item.PropertyChanged -= ItemPropertyChanged;
			}
		}

		/// <summary>
		/// Add an item to <see cref="ItemsProjectTreeHierarchy"/>
		/// </summary>
		public void AddItem(AddedItemModel itemModel, string hierarchy, MaterialCostSchemeHandle materialCostScheme)
		{
			// Adds the row before touching the maps. Setting SelectedItemModel afterwards moves
			// the formula lookup to the new item.
			AddedItemModelsList.Add(itemModel);
			_itemsProjectTreeHierarchy.Add(itemModel.Item.Id, hierarchy); //This will throw an error when adding an existing item. 
			_itemsMaterialCostSchemes.Add(itemModel.Item.Id, materialCostScheme);
			itemModel.PropertyChanged += ItemPropertyChanged;
			SelectedItemModel = itemModel;
			OnPropertyChanged(nameof(AddedItemModelsList));
		}

		/// <summary>
		/// Replaceselected item.
		/// </summary>
		public void ReplaceSelectedItem(AddedItemModel newItemModel, string newItemHierarchy, MaterialCostSchemeHandle newMaterialCostScheme)
		{
			// Does nothing when nothing is selected. Otherwise the new row takes the selected
			// row's position in the list.
			if (_selectedItemModel != null)
			{
				var index = _addedItemModelsList.IndexOf(_selectedItemModel);
				
				_itemsProjectTreeHierarchy.Remove(_selectedItemModel.Item.Id);
				// The indexer assignment overwrites any existing entry for the new Id instead of
				// throwing, unlike Add in AddItem.
				_itemsProjectTreeHierarchy[newItemModel.Item.Id] = newItemHierarchy;

				_itemsMaterialCostSchemes.Remove(_selectedItemModel.Item.Id);
				_itemsMaterialCostSchemes[newItemModel.Item.Id] = newMaterialCostScheme;

				// Replacing by index keeps the row's position and raises a Replace notification,
				// not a remove followed by an add.
				_addedItemModelsList[index] = newItemModel;

				// The handler is moved before SelectedItemModel is reassigned, because after that
				// _selectedItemModel already points to the new row.
				_selectedItemModel.PropertyChanged -= ItemPropertyChanged;
				newItemModel.PropertyChanged += ItemPropertyChanged;

				SelectedItemModel = newItemModel;
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Remove the selected material from the material list
		/// </summary>
		/// <param name="selectedItemModel"></param>
		private void OnRemoveMaterialFromList(AddedItemModel selectedItemModel)
		{
			// Reached from the RemoveMaterialFromListCommand binding. A null parameter or a row
			// not in the list does nothing, and no event is published.
			if (selectedItemModel != null)
			{
				// The index is taken before removal so the selection can move to the row that slid
				// into that slot.
				var index = AddedItemModelsList.IndexOf(selectedItemModel);
				if (AddedItemModelsList.Remove(selectedItemModel))
				{
					selectedItemModel.PropertyChanged -= ItemPropertyChanged;
					_itemsProjectTreeHierarchy.Remove(selectedItemModel.Item.Id);
					_itemsMaterialCostSchemes.Remove(selectedItemModel.Item.Id);

					// Example with three rows where index 2 is removed: two rows remain and 2 is
					// not below 2, so index 1 is selected. Removing index 0 selects the new row 0.
					if (AddedItemModelsList.Count == 0)
					{
						SelectedItemModel = null;
					}
					else if (index < AddedItemModelsList.Count)
					{
						SelectedItemModel = AddedItemModelsList[index];
					}
					else
					{
						SelectedItemModel = AddedItemModelsList[index - 1];
					}

					// Published after the local state is consistent, so subscribers already see
					// the row gone from the list and the maps.
					_eventAggregator.GetEvent<RemoveItemInMaterialListEvent>()
							.Publish(new RemoveItemInMaterialListEventArgs(selectedItemModel));
				}
			}
		}

		/// <summary>
		/// Edit the selected material in the material list
		/// </summary>
		/// <param name="selectedItemModel"></param>
		private void OnEditMaterialFromList(AddedItemModel selectedItemModel)
		{
			// Only raises the request with the row; the list and the maps are left unchanged here.
			if (selectedItemModel != null)
			{
				_eventAggregator.GetEvent<EditingItemInMaterialListEvent>()
						.Publish(new EditingItemInMaterialListEventArgs(selectedItemModel));
			}
		}

		/// <summary>
		/// Gets invoked when the formula for quantity is changed
		/// </summary>
		private void OnItemQuantityFormulaChanged(object sender, EventArgs e)
		{
			// The event args are ignored; the callback receives the selected row's Item.
			if ((_selectedItemModel != null) && (null != SelectedItemFormulaChangedDelegate))
			{
				SelectedItemFormulaChangedDelegate(_selectedItemModel.Item);
			}
		}

		//parameters[0] = AddedItemModel
		//parameters[1] = hierarchy
		private void ProjectTreeHierarchyChanged(object[] parameters)
		{
			// The command parameter is an array holding the row at index 0 and the new hierarchy
			// string at index 1. Any other shape makes this method return without changes.
			var addedItemModel = parameters[0] as AddedItemModel;
			if (addedItemModel == null)
			{
				return;
			}

			var item = addedItemModel.Item;
			var hierarchy = parameters[1] as string;
			if (string.IsNullOrWhiteSpace(hierarchy))
			{
				return;
			}

			var notifyItemPropertyChanged = true;
			var oldHierarchy = string.Empty;

			// An item with no map entry counts as changed, so the refresh is still requested.
			if (_itemsProjectTreeHierarchy.TryGetValue(item.Id, out oldHierarchy))
			{
				// The comparison is case-sensitive, so "A/B" replacing "a/b" triggers a refresh.
				notifyItemPropertyChanged = String.Compare(oldHierarchy, hierarchy, false) != 0;
			}

			_itemsProjectTreeHierarchy[item.Id] = hierarchy;

			if (notifyItemPropertyChanged)
			{
				// Invoked directly, not from a row event. The hierarchy column sorts through a
				// comparer that reads the dictionary, so the view must be refreshed to reorder.
				ItemPropertyChanged(item, new PropertyChangedEventArgs("ProjectTreeHierarchy"));
			}
		}

		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Queued on the current thread's dispatcher at ApplicationIdle, so a burst of property
			// changes results in refreshes that run after pending work, re-applying the custom
			// sort and any filter.
			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
			{
				CollectionViewSource.GetDefaultView(_addedItemModelsList).Refresh();
			}), DispatcherPriority.ApplicationIdle);
		}

		private void PricingChanged(Tuple<AddedItemModel, PricingFields> parameter)
		{
			OnPricingChanged(parameter.Item1, parameter.Item2);
		}
		
		private void OnPricingChanged(AddedItemModel addedItem, PricingFields pricingFieldChanged)
		{
			// Looks up a property on the pricing model whose name equals the enum value's name.
			// For example, a PricingFields value whose name matches a decimal property reaches the
			// material-price branch.
			var property = addedItem.PricingModel.GetType().GetProperty(pricingFieldChanged.ToString());
			var order = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
																.GetByItem(addedItem.Item);

			// Anything that is not a decimal property, including a missing one, is handled as a
			// quantity change.
			if ((property != null) && property.PropertyType == typeof(decimal))
			{
				var value = property.GetValue(addedItem.PricingModel, null);
				_controller.PricingEngine.SetPriceForMaterialOnly(order, addedItem.Item, pricingFieldChanged, (decimal)value);
			}
			else //quantity changed
			{
				_controller.PricingEngine.SetPriceForItemOnlyQuantityChange(addedItem.Item, order);
			}

			// Builds a fresh pricing model from the item after the engine updates it. Assigning
			// the property raises PropertyChanged, which refreshes bindings and, through
			// ItemPropertyChanged, the grid view.
			addedItem.PricingModel = new PricingItemDetailsModel(addedItem.Item);
		}
		#endregion
	}

	/// <summary>
	/// One grid row: an Item plus the pricing snapshot built from it. Replacing the Item rebuilds
	/// the snapshot.
	/// </summary>
	public class AddedItemModel : ObservableObject
	{
		#region Private members
		private Item _item;
		private PricingItemDetailsModel _pricingModel;
		#endregion

		#region CTor
		public AddedItemModel(Item item)
		{
			_item = item;
			_pricingModel = new PricingItemDetailsModel(item);
		}
		#endregion

		#region Public properties
		public Item Item
		{
			get => _item;
			set
			{
				// The pricing model is rebuilt only when Set reports a change, so assigning the
				// same item keeps the current pricing model.
				if (Set(ref _item, value, () => Item))
				{
					PricingModel = new PricingItemDetailsModel(value);
				}
			}
		}

		public PricingItemDetailsModel PricingModel
		{
			get => _pricingModel;
			set => Set(ref _pricingModel, value, () => PricingModel);
		}

		/// <summary>
		/// Property used to control the read/write access on the SpecialOrder check box and determines if this
		/// flag is to be included in the global flag propagation between upstream and downstream materials
		/// </summary>
		public bool IsSpecialOrderFlagModifiable => CanModifySpecialOrderFlag(Item);
		#endregion

		#region public methods
		/// <summary>
		/// Decides by item shape. A non-individual item returns false. An individual item without a
		/// Piece returns true. With a Piece and exactly one entry in Pieces, the result depends on
		/// the Piece's MaterialId. With more pieces, the result is false.
		/// </summary>
		public static bool CanModifySpecialOrderFlag(Item item)
		{
			if (item is IndividualItem individualItem)
			{
				if (individualItem.Piece != null)
				{
					//determine that if material items selected is composed of pieces and
					//whether or not it is a child "raw" material item that was added as the
					//system default. Child material items that are defaults are system
					//predefined and cannot be decoupled or autonumbered so to change the
					//material's special order flag may lead to a DATA SYNC ISSUE.
					if (individualItem.Pieces.Count == 1)
					{
						//not exactly good since users can change whatever item they want.
						//but does cover the scenario of material item selected to be added
						//was a piece item of a drawing of a label item
						return !individualItem.Piece.MaterialId.HasValue;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return true;
				}
			}
			else
			{
				return false;
			}
		}
		#endregion
	}

	/// <summary>
	/// A node for a quantity aggregation tree. Report group nodes have ParentId Guid.Empty, set
	/// nodes point to their report group (or Guid.Empty), and aggregate item nodes point to their
	/// set through SetId.
	/// </summary>
	public class AggregateItemWrapper : ObservableObject
	{
		#region Private Members
		private Guid _id;
		private Guid _parentId;
		private AggregateSet _set;
		private AggregateItem _aggregateItem;
		private string _name;
		private float? _quantity;
		private decimal? _originalCost;
		private float? _aggregateQty;
		private float? _totalAggregationQty;
		private decimal? _costPerUnitBase;
		private float? _newQty;
		private decimal? _aggregateCost;
		private decimal? _newCost;
		#endregion

		#region Public Properties
		public Guid Id => _id;

		public Guid ParentId => _parentId;

		public AggregateItem Item => _aggregateItem;

		public AggregateSet Set => _set;
		
		public decimal? OriginalCost => _originalCost;

		public string Name => _name;

		public float? Quantity
		{
			get => _quantity;
			set => Set(ref _quantity, value, () => Quantity);
		}

		public float? AggregateQty
		{
			get => _aggregateQty;
			set => Set(ref _aggregateQty, value, () => AggregateQty);
		}

		public float? TotalAggregationQty
		{
			get => _totalAggregationQty;
			set => Set(ref _totalAggregationQty, value, () => TotalAggregationQty);
		}

		public decimal? CostPerUnitBase => _costPerUnitBase;

		public float? NewQty
		{
			get => _newQty;
			set
			{
				// Also raises a change for Item, so bindings that read through Item are evaluated
				// again when the new quantity is entered.
				if (Set(ref _newQty, value, () => NewQty))
				{
					OnPropertyChanged(() => Item);
				}
			}
		}

		public decimal? AggregateCost
		{
			get => _aggregateCost;
			set => Set(ref _aggregateCost, value, () => AggregateCost);
		}

		public decimal? NewCost
		{
			get => _newCost;
			set => Set(ref _newCost, value, () => NewCost);
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => Set(ref _isSelected, value, () => IsSelected);
		}
		/// <summary>
		/// New nodes start selected.
		/// </summary>
		bool _isSelected = true;
		#endregion

		#region Constructor
		public AggregateItemWrapper(AggregateItem item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			_id = item.Id;
			// SetId.Value throws if the item has no set, so only items that belong to a set can be
			// wrapped.
			_parentId = item.SetId.Value;
			_aggregateItem = item;
			_name = item.Description;
			// Guards the division. With a zero container quantity, CostPerUnitBase stays null.
			// Example: MaterialCost 50 and container quantity 4 give 12.5.
			if (item.AggregateContainerQuantity != 0)
				_costPerUnitBase = item.Pricing.MaterialCost / (decimal)item.AggregateContainerQuantity;
			// Container quantity multiplied by total quantity. For example, 4 per container and 3
			// total give 12.
			_newQty = item.AggregateContainerQuantity * item.TotalQuantity;
		}

		/// <summary>
		/// Builds a set node. It compares the original items being aggregated with the aggregate
		/// items the set now holds.
		/// </summary>
		public AggregateItemWrapper(AggregateSet set, IEnumerable<Item> originalItems, Guid? reportGroupId)
		{
			if (set == null)
				throw new ArgumentNullException("set");
			if (originalItems == null)
				throw new ArgumentNullException("originalItems");

			_id = set.Id;
			_parentId = reportGroupId ?? Guid.Empty;
			_set = set;
			_name = set.Name;
			// With items of quantities 2 and 3, Quantity is 5.
			_quantity = originalItems.Sum(a => a.TotalQuantity);
			// Unit cost times quantity, summed. Items of 2 at 5 and 3 at 4 give 10 + 12 = 22.
			_originalCost = originalItems.Sum(a => a.Pricing.GetUnitCost() * (decimal)a.TotalQuantity);
			// Only AggregateItem entries of the set count here and in NewCost; other item types in
			// set.Items are skipped.
			_totalAggregationQty = set.Items.OfType<AggregateItem>().Sum(a => a.AggregateContainerQuantity * a.TotalQuantity);
			_newCost = set.Items.OfType<AggregateItem>().Sum(a => a.Pricing.GetUnitCost() * (decimal)a.TotalQuantity);
		} 

		/// <summary>
		/// Builds a root report group node. Item, Set and the quantity and cost values stay null.
		/// </summary>
		public AggregateItemWrapper(Guid reportGroupId, string reportGroupName)
		{
			_id = reportGroupId;
			_parentId = Guid.Empty;
			_name = reportGroupName;
		}
		#endregion
	}

	/// <summary>
	/// An event to notify a selected quantity in the quantity aggregation tree list has changed.
	/// </summary>
	public class AggregationTreeListQuantityChangedEvent : PubSubEvent<AggregationTreeListQuantityChangedEventArgs>
	{
	}

	/// <summary>
	/// Event args containing a new Quantity value for the selected tree list item.
	/// </summary>
	public class AggregationTreeListQuantityChangedEventArgs : EventArgs
	{
		#region Private Members
		/// <summary>
		/// The tree node whose quantity changed. Subscribers read the new value from its
		/// properties.
		/// </summary>
		private AggregateItemWrapper _wrappedItem;
		#endregion

		#region Public Properties
		public AggregateItemWrapper WrappedItem => _wrappedItem;
		#endregion

		#region Constructors
		public AggregationTreeListQuantityChangedEventArgs(AggregateItemWrapper wrappedItem)
		{
			_wrappedItem = wrappedItem;
		}

		#endregion
	}
}
