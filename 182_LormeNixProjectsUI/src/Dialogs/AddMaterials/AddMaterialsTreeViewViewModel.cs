/*
 * View model for a dialog that adds materials as quote items to the structures of one order
 * transaction. The constructor merges application and material categories into one list and wraps
 * each structure of the transaction in an adapter. It also collects the distinct first-level set
 * names from those structures. Picking a category fills Materials from a per-category cache,
 * loaded on first use and filtered by inventory in the facility's configuration block. The
 * commands add the chosen material to every selected structure, remove quote items, switch
 * set-based items on or off, and accept typed categories and materials. Saving asks each adapter
 * to save and re-totals pricing on the transaction when anything was saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Unity;
using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Materials;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Materials.API;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.MaterialManagement.ConfigurationBlocks.Elements;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.Infrastructure.AuditTracking;
using static LormeNix.Foundation.Utilities.UI.ObservableCollectionExtensions;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class AddMaterialsTreeViewViewModel : SavableBaseViewModel
    {
        #region Member variables

        private readonly OrderTransaction _orderTransaction;
        private readonly IPricingEngine _pricingEngine;
        /// <summary>
        /// Keyed by category Id, with one list per Id made in the constructor. An empty list means
        /// "not loaded yet", so a category whose filtered result is empty is queried again on every
        /// selection.
        /// </summary>
        private readonly Dictionary<Guid, List<DisplayMaterial>> _validMaterialsPerCategory;
        private readonly FacilityManagerBC _facilityManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        private readonly List<StructureQuoteItemAdapter> _structureList = new List<StructureQuoteItemAdapter>();
        private readonly List<FirstLevelSetInformation> _firstLevelSetNames = new List<FirstLevelSetInformation>();
        private readonly ObservableCollection<DisplayCategoryModel> _categories = new ObservableCollection<DisplayCategoryModel>();
        private readonly ObservableCollection<DisplayMaterial> _materials = new ObservableCollection<DisplayMaterial>();
        /// <summary>
        /// Starts as a copy of _structureList. AddItem writes to this collection, while removal,
        /// set toggling and saving work on _structureList.
        /// </summary>
        private readonly ObservableCollection<StructureQuoteItemAdapter> _selectedStructures;
        private readonly DelegateCommand<FirstLevelSetInformation> _addProductCategoriesCommand;
        private readonly DelegateCommand<string> _processManualCategoryEntryCommand;
        private readonly DelegateCommand<string> _processManualItemEntryCommand;
        private readonly DelegateCommand _addItemCommand;
        /// <summary>
        /// Assigned only when a facility is resolved in the constructor. The material lookups use
        /// its Id for the inventory check and its Organization for user-defined application
        /// categories.
        /// </summary>
        private readonly ConfigurationBlock _currentBlock;
        private readonly DelegateCommand<QuoteItemModel> _removeQuoteItemCommand;
        /// <summary>
        /// The _selected fields hold what was picked from a list and the _edit fields hold what was
        /// typed. The SelectedCategory and SelectedMaterial getters fall back to the typed value
        /// when nothing is picked.
        /// </summary>
        private DisplayCategoryModel _selectedCategory;
        private DisplayCategoryModel _editCategory;
        private DisplayMaterial _selectedMaterial;
        private DisplayMaterial _editMaterial;
        private bool _isCostVisible;
        private bool _isPriceVisible;

        #endregion Member variables

        #region Constructor

        public AddMaterialsTreeViewViewModel(
            SavableViewModelDependencies dependencies,
            IUnityContainer container,
            Project masterProject,
            OrderTransaction orderTransaction,
            IPricingEngine pricingEngine,
            ProjectTreeDeleteService deleteService,
            AuditManager auditManager,
            PriceService priceService,
            IMaterialCostsApi materialCostsApi)
            : base(dependencies)
        {
            MaterialApi.Instance.CheckForReset();
            Mode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
            _pricingEngine = pricingEngine;
            // The delete service gets its audit manager and wrapper here, before it is handed to
            // every structure adapter below.
            deleteService.AuditManager = auditManager;
            deleteService.AuditDeleteOperationWrapper = new OrderTransactionWrapper();

            // Whether this command can run depends on SelectedMaterial. Both material setters
            // raise the re-check because either field can make that getter non-null.
            _addItemCommand = new DelegateCommand(AddItem, () => SelectedMaterial != null);
            _processManualItemEntryCommand = new DelegateCommand<string>(OnProcessManualItemEntry);
            _processManualCategoryEntryCommand = new DelegateCommand<string>(OnProcessManualCategoryEntry);

            _orderTransaction = orderTransaction;
            _addProductCategoriesCommand = new DelegateCommand<FirstLevelSetInformation>(ManageProductCategories);
            _removeQuoteItemCommand = new DelegateCommand<QuoteItemModel>(RemoveQuoteItem);

            // Uses the cached project's facility, or the home facility when the project has none.
            // With neither, the block stays null and both visibility flags stay false.
            Facility facility = EntityCacheFactory.Instance.GetCache<Project>().GetValue(orderTransaction.ProjectId).Facility ?? _facilityManagerBC.GetHomeFacility();
            if (facility != null)
            {
                _currentBlock = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance).GetBlock<MaterialCategoryConfigurationBlockElement>(facility) as ConfigurationBlock;
                // HasFlag(All) passes only when every bit of All is granted. Cost visibility also
                // needs price visibility, so a user who may view costs but not prices sees
                // neither.
                _isPriceVisible = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ViewPrices, facility).HasFlag(LormeNix.Infrastructure.Entity.Privilege.All);
                _isCostVisible = _isPriceVisible && ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ViewCosts, facility).HasFlag(LormeNix.Infrastructure.Entity.Privilege.All);
            }
            // used application categories
            _categories.AddRange(
                DataModel.Instance.ApplicationCategoryCache.Select(
                    c => DisplayCategoryModel.Create(c)));

            // Material categories go after application categories in the same collection. The
            // duplicate check and the cache keys below cover both kinds.
            _categories.AddRange(
                DataModel.Instance.MaterialCategoryCache.Select(
                    c => DisplayCategoryModel.Create(c)));
            //This var block is used to get an ilookup table to lookup plan names using the structure ids of all order transactions in the project
            var planNameLookup = masterProject.GetOrderTransactions().SelectMany(x => x.GetStructures(), (x, y) => new { Id = y.Id, PlanName = x.PlanName }).ToLookup(x => (Guid?)x.Id, x => x.PlanName);

            // find all the duplicated names
            // mark them as usefullname, meaning when displaying them we include the categorytype
            // in order to avoid users the confusion between material categories and application categories
            foreach (var dg in _categories.GroupBy(c => Tuple.Create(c.Name, c.CategoryType))
                .Where(g => g.Count() > 1)
                .SelectMany(g => g))
            {
                dg.UseFullName = true;
            }

            // Grouping by Id before ToDictionary keeps two categories with the same Id from
            // throwing a duplicate-key error. They share one cache list.
            _validMaterialsPerCategory =
                _categories.GroupBy(x => x.Id)
                    .ToDictionary(x => x.Key, x => new List<DisplayMaterial>());

            //add the root strcuture
            _structureList.AddRange(
                _orderTransaction.Structures.Select(x =>
                    new StructureQuoteItemAdapter(
                        orderTransaction,
                        x,
                        container,
                        pricingEngine,
                        priceService,
                        deleteService,
                        planNameLookup[x.LinkedStructureId].FirstOrDefault(),
                        x.Elevation,
                        materialCostsApi
                        )
                ));

            // Each adapter gets the plan name of the transaction that owns the structure matching
            // its LinkedStructureId. The lookup returns an empty sequence for an unknown key, so
            // FirstOrDefault yields null there.
            _selectedStructures = new ObservableCollection<StructureQuoteItemAdapter>(_structureList);

            foreach (var structureQuoteItemAdapter in _selectedStructures)
            {
                // Set names are made unique by exact Name across all structures, so a set shared
                // by two structures shows once. Each name starts checked.
                foreach (var structureSet in structureQuoteItemAdapter.Structure.Sets)
                {
                    //if this set is not already in our list of sets, add it
                    if (!_firstLevelSetNames.Any(x => (x.Name == structureSet.Name)))
                    {
                        _firstLevelSetNames.Add(new FirstLevelSetInformation(
                            structureSet.Name, true));
                    }
                }
            }
        }
        #endregion Constructor

        #region Interface

        public bool IsCostVisible
        {
            get { return _isCostVisible; }
        }

        public bool IsPriceVisible
        {
            get { return _isPriceVisible; }
        }

        public IEnumerable<FirstLevelSetInformation> FirstLevelSetNames
        {
            // Sorted again on every read, so the insertion order of _firstLevelSetNames never
            // reaches the view.
            get { return _firstLevelSetNames.OrderBy(x => x.Name); }
        }

        public IEnumerable<DisplayCategoryModel> Categories
        {
            get { return _categories; }
        }

        /// <summary>
        /// Gets or sets the selected category.
        /// </summary>
        /// <value>
        /// The selected category.
        /// </value>
        public DisplayCategoryModel SelectedCategory
        {
            get { return _selectedCategory ?? EditCategory; }
            set
            {
                // OnSelectedCategoryChanged runs only when Set reports a change, so reassigning
                // the same category does not reload Materials.
                if (Set(ref _selectedCategory, value))
                {
                    OnSelectedCategoryChanged();
                }
            }
        }

        public DisplayCategoryModel EditCategory
        {
            get { return _editCategory; }
            set { Set(ref _editCategory, value); }
        }

        /// <summary>
        /// Gets the materials for the <see cref="SelectedCategory"/>.
        /// </summary>
        /// <value>
        /// The materials.
        /// </value>
        public ObservableCollection<DisplayMaterial> Materials
        {
            get
            {
                return _materials;
            }
        }

        public ObservableCollection<StructureQuoteItemAdapter> SelectedStructures
        {
            get { return _selectedStructures; }
        }

        public DisplayMaterial SelectedMaterial
        {
            get { return _selectedMaterial ?? EditMaterial; }
            set
            {
                if (Set(ref _selectedMaterial, value))
                {
                    // Keeps the enabled state of AddItemCommand in step with the fallback used by
                    // the SelectedMaterial getter.
                    _addItemCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DisplayMaterial EditMaterial
        {
            get { return _editMaterial; }
            set
            {
                if (Set(ref _editMaterial, value))
                {
                    _addItemCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand AddItemCommand { get { return _addItemCommand; } }

        public ICommand RemoveQuoteItemCommand { get { return _removeQuoteItemCommand; } }

        public ICommand ProcessManualItemEntryCommand { get { return _processManualItemEntryCommand; } }

        public ICommand AddProductCategoriesCommand { get { return _addProductCategoriesCommand; } }

        public ICommand ProcessManualCategoryEntryCommand { get { return _processManualCategoryEntryCommand; } }

        public List<StructureQuoteItemAdapter> StructureList
        {
            get
            {
                return _structureList;
            }
        }
        #endregion

        #region Overrides

        protected override object GetModel()
        {
            return _orderTransaction;
        }

        protected override LormeNix.Foundation.Validation.ResultInfo DoSave()
        {
            // Calculate the grand total on the parent orderTransaction
            if (_structureList.SelectMany(x => x.SaveItems()).ToList().Any())
            {
                _pricingEngine.SumPricingToOT(_orderTransaction);
            }

            return base.DoSave();
        }

        #endregion

        #region Private methods

        private void OnSelectedCategoryChanged()
        {
            // The wait cursor covers the possibly slow material lookup. It is cleared at the end
            // of this method.
            Mouse.OverrideCursor = Cursors.Wait;
            // The list is cleared first, so a null category, or a category model of neither known
            // type, leaves Materials empty.
            _materials.Clear();
            if (_selectedCategory != null)
            {
                if (_selectedCategory.CategoryModel is MaterialCategoryModel)
                {
                    _materials.AddRange(GetMaterialsToDisplayForMaterialCategory(_selectedCategory.CategoryModel as MaterialCategoryModel));
                }
                else if (_selectedCategory.CategoryModel is ApplicationCategoryModel)
                {
                    _materials.AddRange(GetMaterialsToDisplayForApplicationCategory(_selectedCategory.CategoryModel as ApplicationCategoryModel));
                }
            }
            // Drops any typed material from the previous category. _selectedMaterial is not
            // touched here.
            EditMaterial = null;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Loads materials once per category with GetMaterials(category, null, false), keeps only
        /// those in inventory for the current block, and returns the cached list itself. Materials
        /// typed by hand go into Materials, not this cache, so selecting the category again drops
        /// them.
        /// </summary>
        private List<DisplayMaterial> GetMaterialsToDisplayForMaterialCategory(MaterialCategoryModel category)
        {
            if (!_validMaterialsPerCategory[category.Id].Any())
            {
                _validMaterialsPerCategory[category.Id].AddRange(
                    MaterialApi.Definitions.GetMaterials(category, null, false)
                        .Where(m => MaterialApi.Instance.IsMaterialInInventory(_currentBlock.Id, m))
                        .Select(
                            m => DisplayMaterial.Create(m)));
            }

            return _validMaterialsPerCategory[category.Id];
        }

        private List<DisplayMaterial> GetMaterialsToDisplayForApplicationCategory(ApplicationCategoryModel category)
        {
            if (!_validMaterialsPerCategory[category.Id].Any())
            {
                // User-defined application categories are resolved through the API for the block's
                // organization, with accessory categories included. Other application categories
                // are flattened from the materials of their material categories.
                var materials = category.IsUserDefined ? MaterialApi.MaterialLists.GetApplicationMaterials(category, _currentBlock.Organization, addAccessoryCategories: true) : category.MaterialCategories.SelectMany(x => x.Materials);
                _validMaterialsPerCategory[category.Id].AddRange(
                    materials.Where(m => MaterialApi.Instance.IsMaterialInInventory(_currentBlock.Id, m)).Select(m => DisplayMaterial.Create(m)));
            }
            return _validMaterialsPerCategory[category.Id];
        }

        private void AddItem()
        {
            // For each selected structure the current category is passed, which may be the typed
            // one through the SelectedCategory fallback, together with the material and null as
            // the third argument.
            if (SelectedMaterial != null)
            {
                foreach (var quoteItemAdapter in _selectedStructures)
                {
                    quoteItemAdapter.AddQuoteItem(SelectedCategory, SelectedMaterial, null);
                }
            }
        }

        private void OnProcessManualItemEntry(string itemName)
        {
            // Blank or whitespace text clears the typed material. Non-blank text is ignored while
            // no category is available.
            if (string.IsNullOrWhiteSpace(itemName))
            {
                EditMaterial = null;
            }
            else
            {
                if (SelectedCategory != null)
                {
                    // Matches without regard to case, so typing "bolt" while "Bolt" is listed
                    // reuses that entry. Only unmatched text creates a new material under the
                    // current category's display category and appends it to the visible list.
                    var material = Materials.FirstOrDefault(m => m.Name.Equals(itemName, StringComparison.OrdinalIgnoreCase));
                    if (material == null)
                    {
                        material = DisplayMaterial.Create(itemName, SelectedCategory.DisplayCategory);
                        Materials.Add(material);
                    }
                    EditMaterial = material;
                }
            }
        }

        /// <summary>
        /// Called when new user applied category has been entered
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        private void OnProcessManualCategoryEntry(string categoryName)
        {
            if (!string.IsNullOrWhiteSpace(categoryName))
            {
                // Matches existing names without regard to case. An unknown name becomes a new
                // category at the end of the list.
                var category = _categories.FirstOrDefault(c => c.Name.Equals(categoryName, StringComparison.OrdinalIgnoreCase));
                if (category == null)
                {
                    category = DisplayCategoryModel.Create(categoryName);
                    _categories.Add(category);
                }

                // EditCategory is set first. Setting SelectedCategory then triggers the material
                // reload for the chosen category.
                EditCategory = category;
                SelectedCategory = category;
            }
            else
            {
                // Blank input clears the material first and the category last. Clearing
                // SelectedCategory then empties Materials through OnSelectedCategoryChanged.
                EditMaterial = null;
                SelectedMaterial = null;
                EditCategory = null;
                SelectedCategory = null;
            }
        }

        private void RemoveQuoteItem(QuoteItemModel itemModel)
        {
            if (itemModel != null)
            {
                // First needs some adapter whose QuoteItems contains the item, otherwise it throws
                // InvalidOperationException. Only the first matching adapter removes it.
                _structureList.First(x => x.QuoteItems.Contains(itemModel)).RemoveQuoteItem(itemModel);
            }
        }

        private void ManageProductCategories(FirstLevelSetInformation firstLevelSet)
        {
            // Applies to every structure in _structureList, not only the selected ones. The set's
            // name and its current IsChecked value are passed through unchanged.
            _structureList.ForEach(x => x.ModifyProductCategoryQuoteItems(firstLevelSet.Name, firstLevelSet.IsChecked));
        }
        #endregion

        #region FirstLevelSetInformation

        /// <summary>
        /// Holds a set name and its checked state as a plain class with no change notification.
        /// Name is fixed at construction, and only IsChecked can be changed afterwards.
        /// </summary>
        public class FirstLevelSetInformation
        {
            public FirstLevelSetInformation(string name, bool isChecked)
            {
                _name = name;
                _isChecked = isChecked;
            }

            string _name;

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            bool _isChecked;

            public bool IsChecked
            {
                get
                {
                    return _isChecked;
                }

                set
                {
                    _isChecked = value;
                }
            }
        }
        #endregion
    }
}
