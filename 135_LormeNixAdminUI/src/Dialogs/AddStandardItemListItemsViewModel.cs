/*
 * Backs a dialog where the user picks a category and a material, gets a prototype item built from
 * them, and gathers copies of that item in a pending list shown by a shared
 * StandardItemListUCViewModel. The constructor sets up that list control and subscribes to its
 * remove event. It loads part codes for the home facility, fills the categories (application
 * categories first, then material categories) and gives every category an empty slot in a material
 * cache. Choosing a category fills Materials from the cache or from the material API, filtered by
 * inventory in the facility's configuration block. Choosing a material rebuilds the prototype and
 * syncs the part code, and AddItem and OnRemoveItems keep the pending list and its selection in
 * step. Cleanup undoes the constructor's subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Admin.UI.Shared;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.Units.UI;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;
using Prism.Commands;
using Prism.Events;
using LormeNix.Fusion.Model;


namespace LormeNix.Admin.UI.Dialogs
{
	/// <summary>
	/// View model for providing different settings in regards to the StandardItemListUC.
	/// </summary>
	public class AddStandardItemListItemsViewModel : LormeNix.Foundation.UI.ViewModel.EmptyViewModel, LormeNix.Foundation.UI.Interfaces.ICleanupable, LormeNix.Common.UI.ViewModel.IViewAware<IAddStandardItemListItemsWindow>
    {
        #region Private Members

        private readonly IAddStandardItemListItemsWindow _view;
		private readonly List<DisplayCategoryModel> _categories = new List<DisplayCategoryModel>();
		private readonly ObservableCollection<FacilityItemListItem> _addedItemsList = new ObservableCollection<FacilityItemListItem>();
		private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
		private readonly EntityCollection<DisplayMaterial> _materials = new EntityCollection<DisplayMaterial>();
		private readonly DelegateCommand<string> _processManualCategoryEntryCommand;
		private readonly DelegateCommand<string> _processManualItemEntryCommand;
        private readonly DelegateCommand _addItemCommand;
        private readonly DelegateCommand _okCommand;
		private readonly StandardItemListUCViewModel _standardItemListUCViewModel;
        private readonly List<DisplayPartCode> _partCodes = new List<DisplayPartCode>();
        private readonly DelegateCommand<DisplayPartCode> _partCodeChangedCommand;
		/// <summary>
		/// Material category configuration block of the home facility; it stays null when there is
		/// no home facility or the block is not a ConfigurationBlock, and then every material
		/// lookup returns an empty list.
		/// </summary>
		private ConfigurationBlock _currentBlock;
		/// <summary>
		/// Built once in the constructor from a filtered snapshot of _partCodes, so later changes
		/// to _partCodes do not reach it.
		/// </summary>
		private readonly ListCollectionView _partCodesView;
        private DisplayPartCode _selectedPartCode;
        private DisplayCategoryModel _selectedCategory;
		private DisplayCategoryModel _editCategory;
		private DisplayMaterial _selectedMaterial;
		private DisplayMaterial _editMaterial;
        private FacilityItemListItem _prototype;
        /// <summary>
        /// Cache of inventory-filtered materials keyed by category Id, with one entry per category.
        /// An empty list is treated as not loaded, so a category with no valid materials is queried
        /// again on each visit.
        /// </summary>
        private readonly Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;

        #endregion

        #region Public Properties

        /// <summary>
        /// The categories, application categories followed by material categories.
        /// </summary>
        public IEnumerable<DisplayCategoryModel> Categories => _categories;

		/// <summary>
		/// Reading falls back to EditCategory when nothing is selected, but only a real change
		/// through the setter reloads Materials.
		/// </summary>
		public DisplayCategoryModel SelectedCategory
        {
	        get => _selectedCategory ?? EditCategory;
	        set
	        {
		        if (SetObject(ref _selectedCategory, value))
		        {
			        OnSelectedCategoryChanged();
			        // HasValidCategory reads the backing field, so a category found only through
			        // manual entry (EditCategory) does not count as valid.
			        OnPropertyChanged(() => HasValidCategory);
		        }
	        }
        }

        /// <summary>
        /// Returns if a valid category was selected
        /// </summary>
        public bool HasValidCategory => _selectedCategory != null;

        /// <summary>
        /// Set by manual category entry; unlike SelectedCategory it does not reload Materials.
        /// </summary>
        public DisplayCategoryModel EditCategory
		{
			get => _editCategory;
			set => SetObject(ref _editCategory, value);
		}

		public ObservableCollection<DisplayMaterial> Materials => _materials;

		/// <summary>
		/// Reading falls back to EditMaterial; a real change through the setter rebuilds the
		/// prototype and part code.
		/// </summary>
		public DisplayMaterial SelectedMaterial
        {
	        get => _selectedMaterial ?? EditMaterial;
	        set
	        {
		        if (SetObject(ref _selectedMaterial, value))
		        {
			        OnSelectedMaterialChanged(value);
		        }
	        }
        }

		public DisplayMaterial EditMaterial
		{
			get => _editMaterial;
			set => SetObject(ref _editMaterial, value);
		}

		/// <summary>
		/// Gets/sets a prototype item. 
		/// This is used to be edited by the dialog UI.
		/// </summary>
		public FacilityItemListItem Prototype
		{
			get => _prototype;
			set { SetObject(ref _prototype, value); }
		}

		/// <summary>
		/// Gets the list of FacilityItemListItems that will eventually be added to the StandardItemList.
		/// </summary>
		public IList<FacilityItemListItem> AddedItemsList => _addedItemsList;

		public StandardItemListUCViewModel StandardItemListUCViewModel => _standardItemListUCViewModel;
		
		/// <summary>
		/// Computed on each read with no automatic notification, so AddItem and OnRemoveItems raise
		/// PropertyChanged for it by hand.
		/// </summary>
		public bool HasItemsToAdd => AddedItemsList.Any();

        public ICommand AddItemCommand => _addItemCommand;

        public ICommand OKCommand => _okCommand;

        public ICommand ProcessManualItemEntryCommand => _processManualItemEntryCommand;

        public ICommand ProcessManualCategoryEntryCommand => _processManualCategoryEntryCommand;
      
        public ICommand PartCodeChangedCommand => _partCodeChangedCommand;

        public DisplayPartCode SelectedPartCode
        {
	        get => _selectedPartCode;
	        set => SetObject(ref _selectedPartCode, value);
        }

        public ListCollectionView PartCodesView => _partCodesView;


        /// <summary>
        /// Counts the filtered view, so part codes whose materials are not available in inventory
        /// are not counted.
        /// </summary>
        public bool HasPartCodes
		{
			get { return _partCodesView.Count > 0; }
		}

        public IAddStandardItemListItemsWindow View => _view;
		#endregion
		
		#region Constructor
        /// <summary>
        /// Constructs the ViewModel with the view model provided to allow for user selection.
        /// Parameters:
        ///     view - The view to be controlled by.
        ///     standardItemListUCViewModel - The view model to be used when viewing the items to be added.
        /// </summary>
        public AddStandardItemListItemsViewModel(IAddStandardItemListItemsWindow view,
													StandardItemListUCViewModel standardItemListUCViewModel, 
													IEventAggregator eventAggregator)
        {
	        _view = view;
	        _okCommand = new DelegateCommand(OK);
	        _addItemCommand = new DelegateCommand(AddItem);
	        _processManualItemEntryCommand = new DelegateCommand<string>(OnProcessManualItemEntry);
	        _processManualCategoryEntryCommand = new DelegateCommand<string>(OnProcessManualCategoryEntry);
			_partCodeChangedCommand = new DelegateCommand<DisplayPartCode>(OnPartCodeChanged);

			_standardItemListUCViewModel = standardItemListUCViewModel;
			// Cleanup must remove this handler; until then the list view model keeps a reference
			// to this instance and keeps routing remove commands to it.
			_standardItemListUCViewModel.OnRemoveItemsCommandMethod += OnRemoveItems;

			// The list control is set up to show only removal, allow multiple selection and show
			// formula data; these flags are set before Initialize runs.
			_standardItemListUCViewModel.AllowMultipleSelections = true;
            _standardItemListUCViewModel.ShowAddItemsCommand = false;
            _standardItemListUCViewModel.ShowRemoveItemsCommand = true;
			_standardItemListUCViewModel.ShowMoveItemsCommand = false;
			_standardItemListUCViewModel.ShowFormulaData = true;
			_standardItemListUCViewModel.Initialize();

			// Without a home facility there is no block and no part codes, so every category later
			// yields no materials.
			var facility = _facilityManagerBC.GetHomeFacility();
			if (facility != null)
			{
				var materialBlockLogic = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
				var block = materialBlockLogic.GetBlock<MaterialCategoryConfigurationBlockElement>(facility);
				_currentBlock = block as ConfigurationBlock;

				_partCodes.AddRange(MaterialApi.PartCode.GetAllPartCodesForFacility(facility.Id).Select(fpc => new DisplayPartCode(fpc)));
			}

			_categories.AddRange(DataModel.Instance.ApplicationCategoryCache.Select(category => DisplayCategoryModel.Create(category)));
			_categories.AddRange(DataModel.Instance.MaterialCategoryCache.Select(category => DisplayCategoryModel.Create(category)));
			// Must run after both category kinds are added so name clashes across the whole list
			// are found.
			MarkDuplicates(_categories);

            _validMaterialsPerCategory = new Dictionary<Guid, List<DisplayMaterial>>();
            foreach (var category in _categories)
            {
	            // The guard keeps Dictionary.Add from throwing when two categories share an Id.
	            if (!_validMaterialsPerCategory.ContainsKey(category.Id))
	            {
		            _validMaterialsPerCategory.Add(category.Id, new List<DisplayMaterial>());
	            }
            }
            

			//Only display part codes whose materials are available in their categories
            _partCodesView = new ListCollectionView(_partCodes.Where(dpc => GetMaterialsToDisplayForMaterialCategory(MaterialApi.Definitions.GetMaterialCategoryModel(dpc.ParentKey.MaterialCategoryKey)).Any(dm => dm.Key == dpc.Key)).ToList());
		}

        #endregion

        #region Public Methods

        public void Cleanup()
		{

			_standardItemListUCViewModel.OnRemoveItemsCommandMethod -= OnRemoveItems;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Groups categories by name and category type and flags every member of a group larger
        /// than one to use its full name. For example, two material categories both named "Steel"
        /// are both flagged, while same-named categories of different type are not.
        /// </summary>
        private void MarkDuplicates(IEnumerable<DisplayCategoryModel> categories)
		{
			foreach (DisplayCategoryModel duplicateCategory in categories
															.GroupBy(category => Tuple.Create(category.Name, category.CategoryType))
																	.Where(grouping => grouping.Count() > 1)
																		.SelectMany(grouping => grouping))
			{
				duplicateCategory.UseFullName = true;
			}
		}

		private bool MaterialListFilter(MaterialModel material, Guid blockId)
		{
			return MaterialApi.Instance.IsMaterialInInventory(blockId, material);
		}

		/// <summary>
		/// A null part code is ignored. Setting SelectedCategory reloads _materials synchronously,
		/// so the material search below runs on the list of the newly chosen category. The null
		/// check reads the getter, which can fall back to EditCategory.
		/// </summary>
		private void OnPartCodeChanged(DisplayPartCode partCode)
		{
			if (partCode == null)
			{
				return;
			}

			SelectedCategory = _categories.FirstOrDefault(matCat => matCat.CategoryModel is MaterialCategoryModel && matCat.CategoryModel.Id.Equals(partCode.Key.MaterialCategoryKey));

			if (SelectedCategory != null)
			{
				SelectedMaterial = _materials.FirstOrDefault(mat => mat.Key.Equals(partCode.Key));
			}
        }

		/// <summary>
		/// This creates a prototype item using the Category and material designated
		/// </summary>
		private FacilityItemListItem CreatePrototype(DisplayCategoryModel category, DisplayMaterial material)
		{
            if (category == null || material == null)
            {
                return null;
            }

            Guid? applicationCategoryId;
            Guid? materialCategoryId;
            //determine if the category is an application
            if (category.CategoryModel is ApplicationCategoryModel)
			{
                applicationCategoryId = category.Id;
                materialCategoryId = default(Guid?);
			}
			else
			{
                applicationCategoryId = default(Guid?);
                materialCategoryId = material.MaterialCategoriesId;
			}

            var newItem = FacilityItemListItemManagerBC.CreateLimitedUseItem(material.Id, applicationCategoryId, materialCategoryId);
            return newItem;
		}

		/// <summary>
		/// Event handler for when the category selctor changes.
		/// </summary>
		private void OnSelectedCategoryChanged()
		{
			// The wait cursor covers a possibly slow material query. The method reads the backing
			// field, so a category known only through EditCategory leaves Materials empty. It
			// clears EditMaterial so that a typed material from the previous category does not
			// stay visible.
			Mouse.OverrideCursor = Cursors.Wait;
            _materials.Clear();
			if (_selectedCategory != null)
            {
	            if (_selectedCategory.CategoryModel is MaterialCategoryModel)
	            {
		            _materials.AddRange(GetMaterialsToDisplayForMaterialCategory((MaterialCategoryModel) _selectedCategory.CategoryModel));
	            }
	            else if (_selectedCategory.CategoryModel is ApplicationCategoryModel)
	            {
		            _materials.AddRange(GetMaterialsToDisplayForApplicationCategory((ApplicationCategoryModel)_selectedCategory.CategoryModel));
	            }
            }

			EditMaterial = null;
            Mouse.OverrideCursor = null;
            View.FocusOnMaterial();
        }

		/// <summary>
		/// Cache first: a non-empty cached list is returned as is. Otherwise the category's
		/// materials are queried, kept only if in inventory for the current block, wrapped with
		/// their default part code text, and appended to the cache.
		/// </summary>
		private List<DisplayMaterial> GetMaterialsToDisplayForMaterialCategory(MaterialCategoryModel category)
        {
	        if (_validMaterialsPerCategory[category.Id].Any())
	        {
		        return _validMaterialsPerCategory[category.Id];
	        }

	        if (_currentBlock == null)
	        {
		        return new List<DisplayMaterial>();
	        }

			List<DisplayMaterial> models = MaterialApi.Definitions.GetMaterials(category, null, false)
				.Where(material => MaterialListFilter(material, _currentBlock.Id))
				.Select(material => DisplayMaterial.Create(material, GetPartCodeForMaterial(material))).ToList();
            _validMaterialsPerCategory[category.Id].AddRange(models);

			return models;
        }

        /// <summary>
        /// Picks the first part code with the same material key and a stock length exactly equal to
        /// stockLength (0 by default, meaning no stock length); returns an empty string when none
        /// matches.
        /// </summary>
        private string GetPartCodeForMaterial(MaterialModel material, float stockLength = 0)
        {
            var defaultPartCode = _partCodes.FirstOrDefault(pc => pc.Key.Equals(material.Key) && pc.FacilityPartCode.StockLength.Length == stockLength);

            if (defaultPartCode == null)
            {
                return string.Empty;
            }

            return defaultPartCode.FacilityPartCode.PartCode.Text;
        }

		/// <summary>
		/// Works like the material category version, but takes its materials from
		/// GetApplicationCategoryMaterials and uses the same cache and inventory filter.
		/// </summary>
		private List<DisplayMaterial> GetMaterialsToDisplayForApplicationCategory(ApplicationCategoryModel category)
		{
            if (_validMaterialsPerCategory[category.Id].Any())
            {
	            return _validMaterialsPerCategory[category.Id];
            }

            if (_currentBlock == null)
            {
	            return new List<DisplayMaterial>();
            }

			List<DisplayMaterial> models = GetApplicationCategoryMaterials(category)
				.Where(mat => MaterialListFilter(mat, _currentBlock.Id))
				.Select(material => DisplayMaterial.Create(material, GetPartCodeForMaterial(material))).ToList();
            _validMaterialsPerCategory[category.Id].AddRange(models);

			return models;
        }

		/// <summary>
		/// User-defined categories ask the material API for the organization's application
		/// materials. Built-in ones concatenate the materials of each linked material category
		/// without removing repeats. The caller has already checked that _currentBlock is not null.
		/// </summary>
		private List<MaterialModel> GetApplicationCategoryMaterials(ApplicationCategoryModel category)
		{
			var allMaterials = new List<MaterialModel>();
			if (category.IsUserDefined)
			{
				allMaterials.AddRange(MaterialApi.MaterialLists.GetApplicationMaterials(category, _currentBlock.Organization, true));
			}
			else
			{
				foreach (var materialCategory in category.MaterialCategories)
				{
					allMaterials.AddRange(materialCategory.Materials);
				}
			}

			return allMaterials;
        }

		/// <summary>
		/// Updates the selected part code based on the selected material
		/// </summary>
		private void UpdateSelectedPartCode()
		{
			// Skipped when no prototype exists, because a part code is only meaningful for a
			// buildable item.
			if (Prototype != null)
			{
				SelectedPartCode = GetDisplayPartCode(SelectedMaterial);
			}
		}

		/// <summary>
		/// Creates a copy of the prototype item and then adds it to the pending added items list.
		/// </summary>
		private void AddItem()
		{
			// Does nothing when no prototype exists. ItemsList is reassigned so the list control
			// picks up the change, and only the new item is selected so the latest addition is
			// highlighted.
			if (Prototype != null)
			{
				var newItem = FacilityItemListItemManagerBC.CopyItem(Prototype);

				AddedItemsList.Add(newItem);
				StandardItemListUCViewModel.ItemsList = AddedItemsList;
				StandardItemListUCViewModel.SelectedItems.Clear();
				StandardItemListUCViewModel.SelectedItems.Add(newItem);
				OnPropertyChanged(() => HasItemsToAdd);
                View.FocusOnMaterial();
            }
		}

		/// <summary>
		/// Event handler for when the user has decided to remove an item from the AddedItemList based on StandardItemListUC remove items command.
		/// </summary>
		/// <param name="items">The items to remove.</param>
		private void OnRemoveItems(IList<FacilityItemListItem> items)
		{
			if (items == null || !items.Any())
			{
				return;
			}

			// Tracks the lowest index among the removed items so a nearby item can be selected
			// afterwards. For example, with A, B, C, D and B and D removed, the lowest index is 1
			// and C is selected. With C and D removed, the lowest index is 2, which equals the new
			// count, so the last item, B, is selected.
			int lowestIndexSelected = AddedItemsList.Count - 1;

			// Iterates a snapshot of items so that removal still works if items is the same
			// collection being changed.
			foreach (FacilityItemListItem item in items.ToList())
			{
				if (lowestIndexSelected > AddedItemsList.IndexOf(item))
				{
					lowestIndexSelected = AddedItemsList.IndexOf(item);
				}
				AddedItemsList.Remove(item);
			}

			StandardItemListUCViewModel.ItemsList = AddedItemsList;

			OnPropertyChanged(() => HasItemsToAdd);
            if (HasItemsToAdd)
            {
	            StandardItemListUCViewModel.SelectedItems.Clear(); 
	            StandardItemListUCViewModel.SelectedItems.Add(StandardItemListUCViewModel.ItemsList.ElementAt( (lowestIndexSelected < StandardItemListUCViewModel.ItemsList.Count) ?lowestIndexSelected : StandardItemListUCViewModel.ItemsList.Count-1));
            }
			View.FocusOnMaterial();
		}

		/// <summary>
		/// Handler for when the ok button is pressed, closes the window returning true as the dialog result.
		/// </summary>
		private void OK()
		{
			OnRequestClose(true);
		}

		/// <summary>
		/// Uses the SelectedCategory getter, so a manually entered category also counts here.
		/// Clearing the material or category drops the prototype. AddItemCommand is told to
		/// re-evaluate so bound buttons refresh.
		/// </summary>
		private void OnSelectedMaterialChanged(DisplayMaterial material)
		{
			if (material != null && SelectedCategory != null)
			{
				Prototype = CreatePrototype(SelectedCategory, material);
				if (Prototype != null && SelectedMaterial != null)
				{
					UpdateSelectedPartCode();
				}
			}
			else
			{
				Prototype = null;
			}
			_addItemCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Matches names case-insensitively against the materials now loaded. No match sets
		/// EditMaterial to null, and blank input leaves it unchanged. The prototype is not rebuilt
		/// here.
		/// </summary>
		private void OnProcessManualItemEntry(string itemName)
		{
			if (string.IsNullOrWhiteSpace(itemName))
			{
				return;
			}

			EditMaterial = Materials.FirstOrDefault(m => m.Name.Equals(itemName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Case-insensitive name match over all categories; no match clears EditCategory, and blank
		/// input is ignored. Materials are not reloaded.
		/// </summary>
		private void OnProcessManualCategoryEntry(string categoryName)
		{
			if (string.IsNullOrWhiteSpace(categoryName))
			{
				return;
			}

			EditCategory = _categories.FirstOrDefault(c => c.Name.Equals(categoryName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Stock lengths are compared by their LengthConverter text, so lengths that display the
		/// same count as equal. If the material has a stock length but nothing matches, it falls
		/// back to the material's part code with a raw length of zero. Returns null for a missing
		/// material or one without a product.
		/// </summary>
		private DisplayPartCode GetDisplayPartCode(DisplayMaterial displayMaterial, float stockLength = 0)
		{
			LengthConverter converter = new LengthConverter();
			var convertedLength = converter.Convert(stockLength, null, null, null).ToString();

			if (displayMaterial == null || !displayMaterial.HasProduct)
			{
				return null;
			}


			var dpc = _partCodes.FirstOrDefault(fpc => fpc.Key.Equals(displayMaterial.Key) && converter.Convert(fpc.FacilityPartCode.StockLength.Length, null, null, null).ToString().Equals(convertedLength));

			if (displayMaterial.HasStockLength && dpc == null)
			{
				// If there is a stock length specified, but no part code the fall back to none
				dpc = _partCodes.FirstOrDefault(fpc => fpc.Key.Equals(displayMaterial.Key) && fpc.FacilityPartCode.StockLength.Length.Equals(0));
			}

			return dpc;
		}

        #endregion
    }
}
