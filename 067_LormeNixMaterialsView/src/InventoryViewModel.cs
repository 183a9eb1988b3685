using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Security;
using LormeNix.Materials.Substitution;
using LormeNix.Materials.View.Navigation;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.Resources;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using Unity;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Materials.View
{
	/// <summary>Logical model for Inventory view</summary>
	public sealed class InventoryViewModel
		: MaterialSoftLockingAwareViewModel
	{
		private static readonly int _numberOfColumnsToKeepOnLeft = 7;
		private static readonly int _regionColumnIndex = 2;
		private static readonly int _colorColumnIndex = 3;
		private static readonly int _primarySymbolColumnIndex = 4;
		private static readonly int _secondarySymbolColumnIndex = 5;
		private static readonly int _aliasColumnIndex = 6;

		private InventoryView _view;
		private readonly INavigationNodeFactory _mmsNodeFactory;

		private readonly List<InventoryHandle> _selectedItems = new List<InventoryHandle>();
		private InventoryHandle _selectedItem;

		private MaterialCategoryHandle _selectedMaterialCategory;
		private MaterialCategoryHandle[] _materialCategories;

		private readonly List<KeyValuePair<MaterialHandle, bool>> _changedMaterials = new List<KeyValuePair<MaterialHandle, bool>>();

		/// <summary>
		/// Gets the Navigation Node Type represented by this View.
		/// </summary>
		public override MaterialNavigationEnum MaterialNavigationId
		{
			get
			{
				return MaterialNavigationEnum.Inventory;
			}
		}

		public IList<Guid> Qualifiers
		{
			get { return MMSController.DataHandle.Qualifiers; }
		}

		/// <summary>
		/// Gets the display name of the model.
		/// </summary>
		public string ModelDisplayName
		{
			get
			{
				return Resource.Navigation_ItemMaster;
			}
		}

		/// <summary>
		/// Gets TelemetryScreenName to be used in Telemetry logging.
		/// </summary>
		public override string TelemetryScreenName
		{
			get
			{
				return "Item Master";
			}
		}

		internal DataHandle Data
		{
			get { return MMSController.DataHandle; }
		}

		internal BlockHandle Block
		{
			get
			{
				return MMSController.DataHandle.SelectedBlockHandle;
			}
		}

		/// <summary>
		/// The display name for MaterialCategory
		/// </summary>
		public string MaterialCategoryLabel
		{
			get
			{
				return Resource.MaterialCategoryLabel;
			}
		}


		public IEnumerable<MaterialCategoryHandle> MaterialCategories
		{
			get { return _materialCategories; }
			private set
			{
				Set(ref _materialCategories, value != null ? value.ToArray() : new MaterialCategoryHandle[0]);
			}
		}

		public MaterialCategoryHandle SelectedMaterialCategory
		{
			get { return _selectedMaterialCategory; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("SelectedMaterialCategory"); 
				}

				// Have to make sure it is different otherwise will get some property updates that cause an infinite loop
				if (value == _selectedMaterialCategory)
					return;

				// Customization for the outgoing category is stored before the field changes, and
				// the auto management check runs on the old category with the accumulated changes.
				// Both must happen before the assignment.
				_view.PersistCustomizationControlsByMaterialCategory();

                //when switching to another material category for adding or removing materials check the existing category
                //for inventory changes and update inactive custom material
                InventoryAutoManagementHelper.RunAutoManagementCheck(_selectedMaterialCategory, _changedMaterials);
                _selectedMaterialCategory = value;
				Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				IsAssemblyFilterActive = (value as ILormeNixCompositeAssemblyCategory) != null;
				LoadMaterials();
				OnPropertyChanged("SelectedMaterialCategory");
				OnPropertyChanged("IsAssemblyFilterActive");
				OnPropertyChanged("IsShowColor");
				OnPropertyChanged("IsShowSymbol");
				OnPropertyChanged("IsShowRegion");
				OnPropertyChanged("IsShowAlias");
				// Customization is restored only after LoadMaterials has rebuilt the columns for
				// the new category.
				_view.RestoreCustomizationControlsByMaterialCategory();

				// Just get the value and if it it different the value will be saved when switching to a new node
				OnPropertyChanged("IsShowObsolete");
				// Ensure that the grouping is correct after throwing it away with the columns.
				RestoreTimberCategoryGrouping();
			}
		}

		public PropertyTypeCollection PropertyTypes
		{
			get { return Data.PropertyTypeCollection; }
		}

		/// <summary>
		/// Enables/disables the ComboBox for Assembly filter based on previous 
		/// choices for assembly category 
		/// </summary>
		private bool _isAssemblyFilterActive;
		public bool IsAssemblyFilterActive
		{
			get
			{
				return _isAssemblyFilterActive;
			}
			set
			{
				Set(ref _isAssemblyFilterActive, value);
			}
		}

		/// <summary>
		/// List of All/Valid
		/// </summary>
		private ListCollectionView _assemblyFilters;
		public ListCollectionView AssemblyFilterListView
		{
			get
			{
				if (_assemblyFilters == null)
				{
					var assemblyList = new[] { Resource.AssemblyFilter_ShowAll, Resource.AssemblyFilter_ShowValid };
					_selectedAssemblyFilter = assemblyList[0];
					// Allow the user to filter by Valid or All.
					_assemblyFilters = new ListCollectionView(assemblyList);
					_assemblyFilters.MoveCurrentToFirst();
				}

				return _assemblyFilters;
			}
		}

		private string _selectedAssemblyFilter;
		public string SelectedAssemblyFilter
		{
			get
			{
				return _selectedAssemblyFilter;
			}
			set 
			{
				if (Set(ref _selectedAssemblyFilter, value))
				{
					GridDataSource = BuildItemList();
				}
			}
		}

		public bool IsShowObsolete
		{
			get
			{
				return Block.ShowObsolete;
			}
			set
			{
				if (value == Block.ShowObsolete)
				{
					return;
				}

				Block.ShowObsolete = value;
				GridDataSource = BuildItemList();

				OnPropertyChanged("IsShowObsolete");
			}
		}

		public bool IsShowRegion
		{
			get
			{
				return _selectedMaterialCategory.ShowRegionColumn;
			}
		}

		public bool IsShowColor
		{
			get { return _selectedMaterialCategory.ShowColorColumn; }
		}

		public bool IsShowSymbol
		{
			get { return _selectedMaterialCategory.ShowSymbolColumn; }
		}

		public bool IsShowAlias
		{
			get { return _selectedMaterialCategory.ShowAliasColumn; }
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public InventoryViewModel(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, INavigationNodeFactory mmsNodeFactory, Guid shellId, SavableViewModelDependencies dependencies)
			: base (eventAggregator, dependencies, modifier, shellId)
		{
			if (MMSController.DataHandle == null)
			{
				throw new ArgumentNullException("controller.DataHandle");
			}

			_mmsNodeFactory = mmsNodeFactory;

			SelectedItemChangedCommand = new DelegateCommand<object>(OnSelectionChanged);
			FacilitySelectionChangedCommand = new DelegateCommand<FacilityItem>(OnFacilitySelectionChanged);
			GridFilterChangedCommand = new DelegateCommand(UpdateAllSelectedFlag);
			ColorChangedCommand = new DelegateCommand<SolidColorBrush>(OnColorChanged);
			ResetGridCommand = new DelegateCommand(OnResetGrid);

			_materialCategories = Data.MaterialCategoryCollection.Where(mc => mc.IsObsolete == false).ToArray(); // Filter out obsolete categories.
			_selectedMaterialCategory = Data.MaterialCategoryCollection.Selected;

			if (_selectedMaterialCategory == null)
			{
				// First() throws when every category is obsolete.
				_selectedMaterialCategory = _materialCategories.First();
			}

			IsAssemblyFilterActive = _selectedMaterialCategory as ILormeNixCompositeAssemblyCategory != null;
			LockZone = MaterialSoftLock.LockingZone.MaterialList; 	// inventory edit ;
		}

		internal void InitModel(InventoryView view)
		{
			_view = view;

			LoadMaterials();

			_view.RestoreCustomizationControlsByMaterialCategory();
			// Ensure that the value in the view reflects the model.
			OnPropertyChanged("IsShowObsolete");

			// Ensure that the grouping is correct after throwing it away with the columns.
			RestoreTimberCategoryGrouping();

			// Set Multiple Facility list
			Facilities = MaterialManagementUIHelpers.GetPushDownFacilities(MaterialPermission.InventoryAssignment, Qualifiers, out bool multiFacMode);
			UseMultipleFacilityMode = multiFacMode;

			SelectedFacility = Facilities.FirstOrDefault();
			// This throws when no facilities are returned, because FirstOrDefault then gives null.
			SelectedFacility.IsSelected = true;
			OnPropertyChanged("SelectedFacility");
		}

		private ObservableCollection<InventoryHandle> BuildItemList()
		{
			var itemList = new List<InventoryHandle>();

			var anyInInventory = false;
			var anyNotInInventory = false;

			var blockData = new MaterialBlockData(Block, _selectedMaterialCategory);
			var inventoryCategory = Block.InventoryCollection[_selectedMaterialCategory.Id];

			var materialList = _selectedMaterialCategory.LicensedMaterials;

			// This filters obsolete materials out unless the block shows them. The filter is
			// applied before the assembly filter, so both conditions apply together.
			if (!IsShowObsolete)
			{
				materialList = materialList.Where(mh => !mh.IsObsolete);
			}

			if (IsAssemblyFilterActive && (SelectedAssemblyFilter == Resource.AssemblyFilter_ShowValid))
			{
                // The assembly filter "Valid" picks all assemblies that are valid rather
                // than simply excluding invalid assemblies (which fails when using category lists).
				materialList = materialList.Where(mh => (mh as ILormeNixCompositeHandle) != null
													&& ((ILormeNixCompositeHandle)mh).CompositeMemberIDs.All(id => 
														{
															var materialKey = Data.FindMaterialKey(id);
															return Block.InventoryCollection[materialKey.MaterialCategoryKey][materialKey.EntityID];
														})
													);
			}

			foreach (var material in materialList)
			{
				var inventoryHandle = _selectedMaterialCategory.CreateItem(material, Data, blockData);
				// The inventory category receives every property change from each handle. The
				// colour and symbol listeners are attached only when the handle is of that
				// subtype.
				inventoryHandle.PropertyChanged += inventoryCategory.OnInventoryPropertyChanged;

				var colorItem = inventoryHandle as ColorInventoryHandle;
				if (colorItem != null)
				{
					colorItem.PropertyChanged += OnColorPropertyChanged;
				}
				var symbolItem = inventoryHandle as MaterialSymbolInventoryHandle;
				if (symbolItem != null)
				{
					symbolItem.PropertyChanged += OnSymbolPropertyChanged;
				}

				itemList.Add(inventoryHandle);

				if (inventoryHandle.InInventory)
				{
					anyInInventory = true;
				}
				else
				{
					anyNotInInventory = true;
				}

				inventoryHandle.PropertyChanged += OnInventoryHandlePropertyChanged;
				inventoryHandle.MaterialAliasChanged += OnAliasChanged;
			}

			// The state is tri-state: null means mixed, true means all items are stocked, and
			// false means none are. An empty list gives false.
			if (anyInInventory && anyNotInInventory)
			{
				_allSelected = null;
			}
			else
			{
				_allSelected = anyInInventory;
			}

			OnPropertyChanged("AllSelected");

			// The items are sorted before Order is numbered from 1, so Order records the sorted
			// position and later grid resorting can be tracked against it.
			itemList.Sort();

			// Set the order so we can track resorting on the gridview.
			var i = 1;
			
            foreach (var item in itemList)
			{
                item.Order = i++;
			}


			return new ObservableCollection<InventoryHandle>(itemList);
		}

		private void OnColorPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Color")
			{
				var changedItem = sender as ColorInventoryHandle;

				if (changedItem == null)
				{
					throw new ArgumentOutOfRangeException(nameof(sender), "Expecting sender to be of type ColorHandle instead sender is of type "
														 + sender.GetType().ToString());
				}

				Block.ColorListCollection.Selected[changedItem.Material.Id] = changedItem.ColorString;

				HasChanges = true;
			}
		}

		private void OnSymbolPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PrimarySymbol")
			{
				var changedItem = sender as MaterialSymbolInventoryHandle;

				if (changedItem == null)
				{
					throw new ArgumentOutOfRangeException(nameof(sender), "Expecting sender to be of type SymbolHandle instead sender is of type "
														 + sender.GetType().ToString());
				}

				Block.PrimaryMaterialSymbolList.Update(changedItem.MaterialId, changedItem.PrimarySymbol);

				HasChanges = true;
			}

			if (e.PropertyName == "SecondarySymbol")
			{
				var changedItem = sender as MaterialSymbolInventoryHandle;

				if (changedItem == null)
				{
					throw new ArgumentOutOfRangeException(nameof(sender), "Expecting sender to be of type SymbolHandle instead sender is of type "
														 + sender.GetType().ToString());
				}

				Block.SecondaryMaterialSymbolList.Update(changedItem.MaterialId, changedItem.SecondarySymbol);


				HasChanges = true;
			}
		}

		private void OnAliasChanged(object sender, MaterialAliasChangedEventArgs e)
		{
			Data.AliasCollection.UpdateMaterialAlias(e.MaterialKey.EntityID, e.NewAlias);
			//update the alias of all aggregate product who use this alias
			//this guarantee that any new added aggregate product reflect the lastest alias
			foreach(var aggregate in SelectedMaterialCategory.AggregateProductCollection.Where(agg => agg.MaterialKey == e.MaterialKey))
			{
				aggregate.ParentAlias = e.NewAlias;
			}
		}

		private void LoadMaterials()
		{
			// When switching nodes it is possible that the OnAssemblyFilterChanged triggers a RefreshGrid on the Grid. 
			// When this occurs it needs the View to rebuild the data structure. If it comes into this method before the 
			// View is partially relaid out the data structure may not correctly reflect all the columns.  
			// For now I handle this by locking it out until the view finishes it job.
			if (_view == null)
				return;

			// The grid is emptied and refreshed before any column is removed or inserted, so it
			// never lays out old rows against a changing set of columns.
			GridDataSource = new ObservableCollection<InventoryHandle>();
			_view._gridControl.RefreshData();

			_selectedItems.Clear();

			var propTypes = PropertyTypes;

			var columns = _view.GridColumns;

			// First remove any unbound columns. Tag is used to determine if a column is unbound or not.
			// Need to remove all columns so do in reverse and not worry about removing any of the two first columns.
			for (var i = columns.Count - 1; i >= _numberOfColumnsToKeepOnLeft; i--)
			{
				if (columns[i].Tag != null)
				{
					columns.RemoveAt(i);
				}
			}

			// Get the starting location of our columns
			var columnIndex = columns.Count - _numberOfColumnsToKeepOnLeft;

            // Create columns to display properties
            // Get display property types filtered by attributes.  Filtering algorithm moved to BaseMaterialCategoryHandle
            foreach (var propertyType in _selectedMaterialCategory.GetDisplayPropertyTypes(propTypes))
            {
                var column = UnboundGridColumnBuilder.Create(propertyType);

                //get the correct insertion index
                var insertIndex = columns.Count - columnIndex;

                columns.Insert(insertIndex, column);
            }

			// If the category is a Timber Structural Category and it has its timber group names set up then
			// add a column for the group display in the in-place editor.
			if (DataHandle.AllowSpecialSorting && _selectedMaterialCategory is TimberCategoryHandle)
			{
				var groupingBinding = new Binding("GroupName") { Mode = BindingMode.OneWay };
				// Add Timber group decorator column for the in place editor
				var groupColumn = new GridColumn
					{
						Header = Resource.TimberGroupingColumnName,
						Name = "GroupName",
						FieldName = groupingBinding.Path.Path,
						AllowAutoFilter = false,
						AllowColumnFiltering = DefaultBoolean.False,
						AllowEditing = DefaultBoolean.False,
						AllowGrouping = DefaultBoolean.True,
						AllowSorting = DefaultBoolean.True,
						FilterPopupMode = FilterPopupMode.CheckedList,
						SortMode = ColumnSortMode.Value,
						Tag = groupingBinding,
						UnboundType = UnboundColumnType.String,
						ShowInColumnChooser = false
					};
				// This uses the same offset as the property columns, so the timber group column is
				// placed after them and before the bound right-hand columns.
				var insertIndex = columns.Count - columnIndex;

				columns.Insert(insertIndex, groupColumn);
			}

			// Show/hide columns as appropriate for current category
			columns[_regionColumnIndex].Visible = IsShowRegion;
			columns[_colorColumnIndex].Visible = IsShowColor;
			columns[_primarySymbolColumnIndex].Visible = IsShowSymbol;
			columns[_secondarySymbolColumnIndex].Visible = IsShowSymbol;
			columns[_aliasColumnIndex].Visible = IsShowAlias;

			// Each visible index is reset to match the order in the list. The columns may have
			// become shuffled by sorting and we need to rearrange the visible index.
			for (var i = 0; i < columns.Count; i++)
			{
				columns[i].VisibleIndex = i;
			}

			_view.ResetGrid();

			var items = BuildItemList();

			GridDataSource = items;
		}

		private void SetInInventoryFlagForMultiSelect(InventoryHandle inventoryHandle, bool inInventory)
		{
			// The listener is detached while the flag is set, so that setting items in a
			// multi-selection does not re-enter OnInventoryHandlePropertyChanged and fan out
			// again. The finally block reattaches it even if the setter throws.
			inventoryHandle.PropertyChanged -= OnInventoryHandlePropertyChanged;

			try
			{
				inventoryHandle.InInventory = inInventory;
				UpdateDependentInventoryFlag(inventoryHandle.Material, inInventory);
			}
			finally
			{
				inventoryHandle.PropertyChanged += OnInventoryHandlePropertyChanged;
			}
		}

		private void UpdateAllSelectedFlag()
		{
			_allSelected = _view.GetAllSelectedState();
			OnPropertyChanged("AllSelected");
		}

		private void OnInventoryHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "InInventory")
			{
				var inventoryHandle = sender as InventoryHandle;

				if (inventoryHandle != null)
				{
					var inInventory = inventoryHandle.InInventory;

					// Every toggle is appended to _changedMaterials, duplicates included. The auto
					// management check consumes this list when the category changes, on validate
					// and on save.
					UpdateDependentInventoryFlag(inventoryHandle.Material, inInventory);

					// A change to one selected row is copied to every other selected row through
					// the guarded setter.
					foreach (var item in _selectedItems)
					{
						if (item != inventoryHandle)
						{
							SetInInventoryFlagForMultiSelect(item, inInventory);
						}
					}
				}
				HasChanges = true;
				UpdateAllSelectedFlag();
			}
		}

		private void OnSelectionChanged(object parameter)
		{
			_selectedItems.Clear();

			foreach (var inventoryHandle in (IList<object>)parameter)
			{
				_selectedItems.Add((InventoryHandle)inventoryHandle);
			}
		}

		private Boolean? _allSelected;
		public Boolean? AllSelected
		{
			get { return _allSelected; }
			set
			{
				if (value == _allSelected)
				{
					return;
				}

				// A null value is stored as false, so a user can never set the mixed state
				// directly. It only comes from BuildItemList or from the view.
				_allSelected = value ?? false;

				if (_view != null)
				{
					var select = _allSelected ?? false;

					// Only the rows visible under the current grid filter are changed, not every
					// loaded material.
					var items = _view.GetVisibleMaterials();
					foreach (var item in items)
					{
						SetInInventoryFlagForMultiSelect(item, select);
					}

					HasChanges = true;
				}

				OnPropertyChanged("AllSelected");
			}
		}

		public bool UseMultipleFacilityMode
		{
			get { return _useMultiFacilityMode; }
			private set { Set(ref _useMultiFacilityMode, value); }
		}
		private bool _useMultiFacilityMode;

		public FacilityItem SelectedFacility
		{
			get { return _selectedFacility; }
			set { SetObject(ref _selectedFacility, value); }
		}
		private FacilityItem _selectedFacility;

		public ObservableCollection<FacilityItem> Facilities
		{
			get { return _facilities; }
			private set { SetObject(ref _facilities, value); }
		}
		private ObservableCollection<FacilityItem> _facilities; 

		public DelegateCommand<FacilityItem> FacilitySelectionChangedCommand
		{
			get;
			private set;
		}

		public DelegateCommand<object> SelectedItemChangedCommand
		{
			get;
			private set;
		}

		public DelegateCommand<SolidColorBrush> ColorChangedCommand
		{
			get;
			private set;
		}
		public DelegateCommand GridFilterChangedCommand
		{
			get;
			private set;
		}
		public DelegateCommand ResetGridCommand
		{
			get;
			private set;
		}

		public ObservableCollection<InventoryHandle> GridDataSource
		{
			get
			{
				// An empty collection is returned until the view is attached and data exists, so
				// the grid is never bound to data before its columns are ready.
				if (_view == null || _inventoryhandles == null)
				{
					// Inoperable when the view is not correctly ready to take the tree. 
					// If it tries we will see rendering problems.
					return new ObservableCollection<InventoryHandle>();
				}

				return _inventoryhandles;
			}
			set { SetObject(ref _inventoryhandles, value); }
		}
		private ObservableCollection<InventoryHandle> _inventoryhandles;

		private void OnColorChanged(SolidColorBrush brush)
		{
			foreach (var inventoryHandle in _selectedItems)
			{
				var colorInventoryHandle = inventoryHandle as ColorInventoryHandle;

				if (colorInventoryHandle != null)
				{
					colorInventoryHandle.Color = brush;
					HasChanges = true;
				}
			}
		}

		internal bool SelectRow(InventoryHandle row)
		{
			_selectedItem = row;

			// This returns false when the row is already part of the selection, so a
			// multi-selection is kept. Otherwise the selection is replaced by this single row.
			if (_selectedItems.Any(i => i == row))
			{
				return false;
			}

			_selectedItems.Clear();
			_selectedItems.Add(row);

			return true;
		}

		private void OnResetGrid()
		{
			// reset attributes to be saved. While this is known to be false and will be reset, the assignment will create a 
			// change event and this will mean that the model is persisted correctly.
			LoadMaterials();
			OnPropertyChanged("IsShowObsolete");

			// Ensure that the grouping is correct after throwing it away with the columns.
			RestoreTimberCategoryGrouping();
		}

		private void RestoreTimberCategoryGrouping()
		{
			// If the category is a Timber Structural Category and it has its timber group names set up then
			// restore the grouping.
			if (DataHandle.AllowSpecialSorting && _selectedMaterialCategory is TimberCategoryHandle)
			{
				// The GroupName column exists only if LoadMaterials added it under the same
				// condition, so both checks must stay identical.
				var groupingColumn = (_view.GridColumns as GridColumnCollection)["GroupName"];
				groupingColumn.GroupIndex = 0;
				// Hide it again since resetting it causes it to pop open.
				groupingColumn.Visible = false;
			}
		}

		/// <summary>
		/// Validates the Model without attempting to save any data.
		/// </summary>
		/// <returns></returns>
		public override IList<BrokenRule> Validate()
		{
			// Run the inventory auto management check for the currently selected category before validating
			// so that the inventory reflects the pending changes.
			InventoryAutoManagementHelper.RunAutoManagementCheck(_selectedMaterialCategory, _changedMaterials);

			var errors = ConsiderViewModel.ValidateConsiderLists();
			errors.AddRange(base.Validate());

			return errors;
		}

		/// <summary>
		/// Saves the data associated with the Model.
		/// </summary>
		/// <returns>Returns true if the save succeeds, otherwise returns false.</returns>
		public override bool Save()
		{
			ResultInfo resultInfo;
			return Save(out resultInfo);
		}

		/// <summary>
		/// Saves the data associated with the Model.
		/// </summary>
		/// <returns>Returns true if the save succeeds, otherwise returns false.</returns>
		public override bool Save(out ResultInfo resultInfo)
		{
			resultInfo = ResultInfo.ValidResult;

			if (HasSavePrivilege())
			{
                //when switching to another material category for adding or removing materals check the existing category
                //for inventory changes and update inactive custom material
                InventoryAutoManagementHelper.RunAutoManagementCheck(_selectedMaterialCategory, _changedMaterials);

				var errorList = base.Validate();

				if (errorList != null && errorList.Count > 0)
				{
					MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_ValidatingData, errorList);
					resultInfo = new ResultInfo(errorList);
				}
				else
				{
					// Application categories that would be left empty stop the normal save. If
					// matching materials exist anywhere, the user is asked whether to continue. If
					// none exist for any of them, the save fails with errors.
					var appCatsToDelete = ConsiderViewModel.GetEmptyAppCats().ToList();
					if (appCatsToDelete.Any())
					{
						var block = MMSController.DataHandle.SelectedBlockHandle;
						var applicationCategoryBrokenRules = ConsiderViewModel.CreateEmptyAppCatErrors(appCatsToDelete);
						var matchingMatsExist = true;

						foreach (var appCat in appCatsToDelete)
						{
							// The loop stops at the first category with no available material, so
							// matchingMatsExist is true only when every category has one.
							matchingMatsExist = DoAvailableMaterialsExist(block, appCat);
							if (!matchingMatsExist)
							{
								break;
							}
						}
						if (matchingMatsExist)
						{
							var dlgResult = MessageBoxEx.ShowErrorMessages(Resource.ErrorValidatingConsiderLists,
								applicationCategoryBrokenRules, MessageBoxEx.MessageBoxExButton.YesNo);

							// Answering Yes only records the errors and nothing is saved.
							// Answering No removes out-of-inventory materials from the consider
							// groups and navigates to the material list node, again without
							// calling DoSave.
							if (dlgResult == MessageBoxEx.ResultValue.Yes)
							{
								resultInfo = new ResultInfo(applicationCategoryBrokenRules);
							}
							else
							{
								// remove unusable materials from consider groups
								foreach (var consider in block.ConsiderGroupCollection)
								{
									var usableMaterialList = consider.MaterialList.Where(mk =>
										block.InventoryCollection[mk.MaterialCategoryKey][mk.EntityID]).ToList();

									// if consider group has changed, update handle
									if (usableMaterialList.Count < consider.MaterialList.Count)
									{
										consider.MaterialList.Replace(usableMaterialList);
									}
								}
								(_mmsNodeFactory as MaterialsNavigationNodeFactory)?.SelectMaterialListNode();
							}
						}
						else
						{
							MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_ValidatingData, applicationCategoryBrokenRules);
							resultInfo = new ResultInfo(applicationCategoryBrokenRules);
						}
					}
					else
					{
						resultInfo = DoSave();

						if (resultInfo.HasError)
						{
							MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_SavingData, resultInfo.Errors);
						}
					}
				}

				// PostSave runs on every path that had the save privilege, whether the result
				// succeeded or failed.
				PostSave(resultInfo);

				return !resultInfo.HasError;
			}
			else
			{
				var model = GetModel();
				MessageBoxEx.ShowInformationMessage(string.Format(InfrastructureResource.SecurityException_UpdateEntity, model.GetType().Name), MessageBoxEx.MessageBoxExButton.OK);

				return false;
			}
		}

		private static bool DoAvailableMaterialsExist(BlockHandle block, ApplicationCategoryHandle appCat)
		{
			foreach (var matCat in MMSController.DataHandle.MaterialCategoryCollection)
			{
				if (matCat.ApplicationGroup.Contains(appCat.Id) && 
					block.InventoryCollection[matCat.Id].MaterialIDs.Any(matId => matCat.FindMaterial(matId).ApplicationGroup.Contains(appCat.Id)))
				{
					return true;
				}
			}

			return false;
		}

		public bool DoesAliasExist(Guid materialId, string alias)
		{
			return Data.AliasCollection.DoesAliasExist(materialId, alias);
		}

		protected override ResultInfo DoSave()
		{
			var assemblyToConnectorAppCatIdDictionary = GetAssemblyToConnectorAppCatIdDictionary();

			if (UseMultipleFacilityMode)
			{
				// Skip 1, first facility is always this one
				var peerFacilities = Facilities.Skip(1)
					.Where(f => f.IsSelected)
					.Select(f => (f.Id, f.IsBusiness));

				if (peerFacilities.Any())
				{
					// Pass in inventory changes too
					var inventoryChanges = Block.InventoryCollection.GetChanges();
					var colorChanges = Block.ColorListCollection.Selected.GetChanges();
					var primarySymbolChanges = Block.PrimaryMaterialSymbolList.GetChanges();
					var secondarySymbolChanges = Block.SecondaryMaterialSymbolList.GetChanges();

					Data.ApplyInventoryChanges(peerFacilities, inventoryChanges, assemblyToConnectorAppCatIdDictionary,
															 colorChanges,
															 primarySymbolChanges, secondarySymbolChanges);
				}
			}

			var brokenRules = new List<BrokenRule>();

			try
			{
				Block.ApplyConsiderGroupChanges(assemblyToConnectorAppCatIdDictionary);

				// The selection is synced into the shared collection so that the committed data
				// records the category that is currently shown.
				if (_selectedMaterialCategory != Data.MaterialCategoryCollection.Selected)
				{
					Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
				}

				MMSController.CommitChanges();
				MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId, UpdatedMaterialsSectionFlags.InventoryItems);
			}
			catch (Exception ex)
			{
				var message = ex.Message;

				// The inner exception message is preferred. An empty message is replaced, so that
				// every failure yields a non-empty broken rule.
				if (ex.InnerException != null)
				{
					message = ex.InnerException.Message;
				}
				if (string.IsNullOrEmpty(message))
				{
					message = "Program error: exception message is empty";
				}
				brokenRules.Add(new BrokenRule(message));
			}
			return new ResultInfo(brokenRules);
		}

		/// <summary>
		/// Refreshes the view associated with the Model.
		/// </summary>
		public override void RefreshView()
		{
			if (_view == null)
				return;

			var selectedMatCat = Data.MaterialCategoryCollection.Selected;

			// Get all non-obsolete categories and assign to drop down
			MaterialCategories = Data.MaterialCategoryCollection.Where(mc => mc.IsObsolete == false);

			// Restore selected category or use default if it wasn't set
			if (selectedMatCat == null)
				selectedMatCat = _materialCategories.First();

			SelectedMaterialCategory = selectedMatCat;

			IsAssemblyFilterActive = SelectedMaterialCategory as ILormeNixCompositeAssemblyCategory != null; // Yes. We use this method to really determine if this cat is a composit.

			LoadMaterials();
			RestoreTimberCategoryGrouping();
		}

		private void OnFacilitySelectionChanged(FacilityItem item)
		{
			FacilityItem firstFacility = Facilities.First();

			if(item.IsSelected)
			{
				_selectedFacility = item;

				// Selecting the first facility clears every peer facility.
				if (item.Id == firstFacility.Id)
				{
					foreach (FacilityItem fItem in Facilities.Skip(1))
						fItem.IsSelected = false;
				}
			}
			else
			{
				_selectedFacility = Facilities.FirstOrDefault(fac => fac.IsSelected);
			}

			// If none selected then select this Facility
			if(Facilities.Any(f => f.Id != firstFacility.Id && f.IsSelected))
			{
				firstFacility.IsSelected = false;
			}
			else
			{
				firstFacility.IsSelected = true;
				_selectedFacility = firstFacility;
			}
			OnPropertyChanged("SelectedFacility");
		}

		private void UpdateDependentInventoryFlag(MaterialHandle material, bool inInventory)
		{
			_changedMaterials.Add(new KeyValuePair<MaterialHandle, bool>(material, inInventory));
		}

		private Dictionary<Guid, Guid> GetAssemblyToConnectorAppCatIdDictionary()
		{
			var assemblyToConnectorAppCatIdDictionary = new Dictionary<Guid, Guid>();

			foreach (var asmAppCatId in ApplicationCategoryManagerBC.AssemblyApplicationCategoryIds)
			{
				assemblyToConnectorAppCatIdDictionary.Add(asmAppCatId, ApplicationCategoryManagerBC.GetConnectorApplicationCategoryId(asmAppCatId));
			}

			return assemblyToConnectorAppCatIdDictionary;
		}

		public MaterialSymbolHandle GetMaterialSymbol(bool primary)
		{
			var itemHandle = (_selectedItem ?? _selectedItems.FirstOrDefault()) as MaterialSymbolInventoryHandle;
			if (itemHandle != null)
			{
				return primary ? itemHandle.PrimarySymbol : itemHandle.SecondarySymbol;
			}

			return null;
		}

		public void UpdateMaterialSymbol(MaterialSymbolInventoryHandle inventoryHandle, Guid symbolId, Color strokeColor, Color fillColor, float scale, float angle, int lineWeight, bool primary)
		{
			if (inventoryHandle != null)
			{
				if (primary)
				{
					if (inventoryHandle.PrimarySymbol == null)
					{
						// A missing symbol is created with a key for the list's block and display
						// index before its fields are set. ForcePropertyChanged then routes the
						// change to OnSymbolPropertyChanged, which updates the block list.
						var materialSymbolKey = new MaterialSymbolKey(inventoryHandle.Material.Key,
																	  Block.PrimaryMaterialSymbolList.BlockId,
																	  Block.PrimaryMaterialSymbolList.DisplayIndex);
						inventoryHandle.PrimarySymbol = new MaterialSymbolHandle(materialSymbolKey);
					}

					inventoryHandle.PrimarySymbol.SymbolId = symbolId;
					inventoryHandle.PrimarySymbol.StrokeColor = strokeColor.ToString();
					inventoryHandle.PrimarySymbol.FillColor = fillColor.ToString();
					inventoryHandle.PrimarySymbol.Scale = scale;
					inventoryHandle.PrimarySymbol.Angle = angle;
					inventoryHandle.PrimarySymbol.LineWeight = lineWeight;

					inventoryHandle.ForcePropertyChanged("PrimarySymbol");
				}
				else
				{
					if (inventoryHandle.SecondarySymbol == null)
					{
						var materialSymbolKey = new MaterialSymbolKey(inventoryHandle.Material.Key,
																	  Block.SecondaryMaterialSymbolList.BlockId,
																	  Block.SecondaryMaterialSymbolList.DisplayIndex);
						inventoryHandle.SecondarySymbol = new MaterialSymbolHandle(materialSymbolKey);
					}

					inventoryHandle.SecondarySymbol.SymbolId = symbolId;
					inventoryHandle.SecondarySymbol.StrokeColor = strokeColor.ToString();
					inventoryHandle.SecondarySymbol.FillColor = fillColor.ToString();
					inventoryHandle.SecondarySymbol.Scale = scale;
					inventoryHandle.SecondarySymbol.Angle = angle;
					inventoryHandle.SecondarySymbol.LineWeight = lineWeight;

					inventoryHandle.ForcePropertyChanged("SecondarySymbol");
				}

				HasChanges = true;
			}
		}

		public void UpdateMaterialSymbol(Guid symbolId, Color strokeColor, Color fillColor, float scale, float angle, int lineWeight, bool primary)
		{
			// This cast throws if a selected item is not a symbol handle.
			foreach (MaterialSymbolInventoryHandle inventoryHandle in _selectedItems)
			{
				UpdateMaterialSymbol(inventoryHandle, symbolId, strokeColor, fillColor, scale, angle, lineWeight, primary);
			}
		}

		public bool IsMaterialSymbolEnabled(InventoryHandle inventoryHandle)
		{
			var isEnabled = inventoryHandle != null;

			// The symbol is disabled only for 2020 regions when the material is proprietary and
			// the licence has no trace mode. A null handle is always disabled.
			if (isEnabled && MaterialCategoryHandle.RegionType == RegionType.Is2020 && (inventoryHandle.Material is IProprietaryMaterial) && !DataHandle.MaterialLicense.IsLicensedForTraceMode())
			{
				isEnabled = false;
			}
			return isEnabled;
		}
	}
}
