/*
 * Edits the labor cost schemes of one configuration block: listing the schemes, ordering each
 * scheme's labor cost categories by product category, and assigning schemes to facilities,
 * including which facility uses a scheme as its default. The constructor loads the stored schemes
 * and keeps them as an untouched snapshot, while the view binds to cloned working copies. Every
 * working scheme points at one shared clone per category, held in a dictionary keyed by category
 * Id. The list view's current-item events drive InitializeLaborCostScheme, which refills the
 * category and facility lists for the selected scheme. After a successful save the snapshot is
 * replaced and Refresh rebuilds the shared clones; DiscardChanges deep-copies the snapshot back
 * over the working copies.
 */
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Costing
{
    public sealed class LaborCostSchemeViewModel : DeletableBaseViewModel, IAdminLockable
    {
        //
        //  PRIVATE FIELDS
        //
        private readonly IAdminController _controller;
        /// <summary>
        /// Refreshes the configuration block's scheme collection in the constructor and again in
        /// Refresh.
        /// </summary>
        private readonly IAdminSyncManager _syncManager;

        /// <summary>
        /// Created only when the modifier is local, so LockingInfo is null for non-local blocks.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly LaborCostCategoryService _laborCostCategoryService;
        private readonly LaborCostSchemeManagerBC _laborCostSchemeManagerBC;
        private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostingConfigurationService;
        /// <summary>
        /// Working copies the UI edits. The constructor fills it with clones of
        /// _origLaborCostSchemeList, InitializeLaborCostScheme adds new schemes to it, and DoDelete
        /// and DiscardChanges remove schemes from it.
        /// </summary>
        private readonly ObservableCollection<LaborCostScheme> _laborCostSchemeList = new ObservableCollection<LaborCostScheme>();
        private readonly BusinessLevelModifierViewModel _modifier;

        /// <summary>
        /// Facilities offered for assignment to the selected scheme. InitializeLaborCostScheme
        /// rebuilds this list, and _facilitiesView sorts it by name.
        /// </summary>
        private readonly ObservableCollection<IOrganization> _facilitiesWithoutCostingAndPricingBlockList = new ObservableCollection<IOrganization>();
        private readonly DelegateCommand _newCommand;
        private readonly DelegateCommand<object> _changeProductCategoryCommand;
        private readonly DelegateCommand _addLaborCostCategoryCommand;
        private readonly DelegateCommand<Guid?> _editLaborCostCategoryCommand;
        private readonly DelegateCommand<System.Collections.IList> _removeLaborCostCategoryCommand;
        private readonly DelegateCommand<Guid?> _copyLaborCostCategoryCommand;
        private readonly DelegateCommand<LaborCostSchemeCategory> _moveCategoryUpCommand;
        private readonly DelegateCommand<LaborCostSchemeCategory> _moveCategoryDownCommand;
        private readonly DelegateCommand<bool?> _selectAllFacilitiesCommand;
        private readonly DelegateCommand<object> _setSelectedFacilityCommand;
        private readonly DelegateCommand<object> _setDefaultFacilityCommand;
        /// <summary>
        /// Category links of the selected scheme for all product categories.
        /// _laborCostCategoriesView filters them down to _selectedProductCategory.
        /// </summary>
        private readonly ObservableCollection<LaborCostSchemeCategory> _laborCostCategoriesList = new ObservableCollection<LaborCostSchemeCategory>();
        private readonly DelegateCommand<LaborCostSchemeCategory> _selectionChangedCommand;
        private readonly ListCollectionView _laborCostSchemesView;
        /// <summary>
        /// Set only when the operating company has exactly one facility; otherwise it stays null.
        /// </summary>
        private readonly Facility _onlyFacility;
        /// <summary>
        /// One clone per category Id. Schemes that reference the same category share the same
        /// instance, so a change to it shows in every scheme.
        /// </summary>
        private readonly Dictionary<Guid, LaborCostCategory> _categoryCloneRepository = new Dictionary<Guid, LaborCostCategory>();
        /// <summary>
        /// Snapshot of the schemes as last loaded or saved. DiscardChanges copies from it, and
        /// PostSave replaces its entries with fresh clones.
        /// </summary>
        private readonly IList<LaborCostScheme> _origLaborCostSchemeList;
        private readonly ListCollectionView _facilitiesView;
        private readonly ListCollectionView _laborCostCategoriesView;
        private readonly LaborCostCategoryManagerBC _laborCostCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>();

        private bool _doesSelectAllFacilities;
        private LaborCostScheme _selectedLaborCostScheme;
        private CostProductCategoryEnum _selectedProductCategory;
        private bool _isReadOnly;
        /// <summary>
        /// While true, LaborCostSchemesView_CurrentChanging does not call CancelChanges.
        /// DiscardChanges sets it while it removes an unsaved scheme from the list.
        /// </summary>
        private bool _changingCurrentItem;
        private bool _isLaborCostSchemeNameTextBoxFocused;

        public LaborCostSchemeViewModel(
            IAdminSyncManager syncManager,
            BusinessLevelModifierViewModel modifier,
            LaborCostCategoryService laborCostCategoryService,
            IAdminController controller,
            MaterialsLaborCostingConfigurationService materialsLaborCostingConfigurationService,
            SavableViewModelDependencies dependencies) :
            base(dependencies)
        {
            _controller = controller;
            _syncManager = syncManager;
            _modifier = modifier;
            _laborCostCategoryService = laborCostCategoryService;
            _materialsLaborCostingConfigurationService = materialsLaborCostingConfigurationService;
            _newCommand = new DelegateCommand(NewLaborCostScheme);
            _changeProductCategoryCommand = new DelegateCommand<object>(ChangeProductCategory);
            _addLaborCostCategoryCommand = new DelegateCommand(AddLaborCostCategory);
            _editLaborCostCategoryCommand = new DelegateCommand<Guid?>(EditLaborCostCategory);
            _removeLaborCostCategoryCommand = new DelegateCommand<System.Collections.IList>(RemoveLaborCostCategory);
            _copyLaborCostCategoryCommand = new DelegateCommand<Guid?>(CopyLaborCostCategory);
            _moveCategoryUpCommand = new DelegateCommand<LaborCostSchemeCategory>(MoveUpCategory, CanMoveUpCategory);
            _moveCategoryDownCommand = new DelegateCommand<LaborCostSchemeCategory>(MoveDownCategory, CanMoveDownCategory);
            _selectAllFacilitiesCommand = new DelegateCommand<bool?>(SelectAllFacilities);
            _setSelectedFacilityCommand = new DelegateCommand<object>(SetSelectedFacility);
            _setDefaultFacilityCommand = new DelegateCommand<object>(SetDefaultFacility);
            _selectionChangedCommand = new DelegateCommand<LaborCostSchemeCategory>(HandleSelectionChanged);
            _modifier.InitializeConfigurationBlock(typeof(LaborCostSchemeConfigurationBlockElement));
            _laborCostSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>();

            // When any scheme in the parent collection is only shallow-loaded, the block's schemes
            // are requested by Id. The return value of that request is not kept here.
            var syncCollection = _laborCostSchemeManagerBC.GetByParent((ConfigurationBlock)_modifier.ConfigurationBlock, new List<LaborCostScheme>()).ToList();
            if (syncCollection.Any(l => l.ShallowLoaded))
            {
                _laborCostSchemeManagerBC.GetCostSchemesByBlock(_modifier.ConfigurationBlock.Id);
            }

            _syncManager.RefreshCollection(
                ManagerBCHelper.CreateEntityCollectionFillInfo<ConfigurationBlock, LaborCostScheme>((ConfigurationBlock)_modifier.ConfigurationBlock, syncCollection));

            // Builds the shared clone repository. A category referenced by several schemes is
            // cloned only once, on the first occurrence of its Id.
            foreach (LaborCostCategory laborCostCategory in syncCollection.SelectMany(x => x.CostSchemeCategoriesCollection.Select(y => y.LaborCostCategory)))
            {
                if (!_categoryCloneRepository.ContainsKey(laborCostCategory.Id))
                {
                    _categoryCloneRepository.Add(laborCostCategory.Id, laborCostCategory.Clone() as LaborCostCategory);
                }
            }

            var fm = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

            // The facility query runs a second time to fetch the single facility once the count
            // has shown there is exactly one.
            if (fm.GetAllFacilities(ApplicationModel.OperatingCompany, new List<Facility>(), true).Count == 1)
            {
                _onlyFacility = fm.GetAllFacilities(ApplicationModel.OperatingCompany, new List<Facility>(), true).FirstOrDefault();
            }

            // A single-facility installation forces the modifier to local, which then enables
            // locking and editing below.
            if (!_modifier.IsLocal && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            if (_modifier.IsLocal)
            {
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.LaborCostSchemeLockingId, _modifier.ConfigurationBlock.Organization);
            }

            _selectedProductCategory = CostProductCategoryEnum.Stock;
            _laborCostCategoriesView = new ListCollectionView(_laborCostCategoriesList);
            // The filter reads the _selectedProductCategory field on every evaluation, so
            // ChangeProductCategory only has to call Refresh after changing the field.
            _laborCostCategoriesView.Filter = (obj) => ((LaborCostSchemeCategory)obj).LaborCostCategory.ProductCategory == _selectedProductCategory;
            _laborCostCategoriesView.SortDescriptions.Add(new SortDescription("ItemOrder", System.ComponentModel.ListSortDirection.Ascending));
            _facilitiesView = new ListCollectionView(_facilitiesWithoutCostingAndPricingBlockList);
            _facilitiesView.SortDescriptions.Add(new SortDescription("Name", System.ComponentModel.ListSortDirection.Ascending));
            // These are the stored entities, kept unchanged as the snapshot. Only their clones are
            // added to the working list.
            _origLaborCostSchemeList = _laborCostSchemeManagerBC.GetCostSchemesByBlock(_modifier.ConfigurationBlock.Id);
            foreach (LaborCostScheme laborCostScheme in _origLaborCostSchemeList)
            {
                // Clone it to checked if anything has been changed
                LaborCostScheme laborCostSchemeToAdd = laborCostScheme.Clone() as LaborCostScheme;
                _laborCostSchemeList.Add(laborCostSchemeToAdd);

                // We need to set the clone categories to the scheme
                FillSchemeWithClonedCategories(laborCostSchemeToAdd);
            }

            _laborCostSchemesView = new ListCollectionView(_laborCostSchemeList);
            // Both handlers are attached before the initial selection below. Later moves of the
            // current item therefore go through the unsaved-changes check and reinitialise the
            // category and facility lists.
            _laborCostSchemesView.CurrentChanging += LaborCostSchemesView_CurrentChanging;
            _laborCostSchemesView.CurrentChanged += LaborCostSchemesView_CurrentChanged;
            _laborCostSchemesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // A new ListCollectionView over a non-empty list makes its first item current; with
            // the name sort applied, that is the alphabetically first scheme.
            if (_laborCostSchemesView.CurrentItem as LaborCostScheme != null)
            {
                InitializeLaborCostScheme(_laborCostSchemesView.CurrentItem as LaborCostScheme);
            }

            // Editing is disabled when there are no schemes or the configuration block is not
            // local.
            _isReadOnly = _laborCostSchemesView.Count <= 0 || !_modifier.IsLocal;
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public bool IsLaborCostSchemeNameTextBoxFocused
        {
            get
            {
                return _isLaborCostSchemeNameTextBoxFocused;
            }

            set
            {
                // NewLaborCostScheme sets this to true so the view can move focus to the name box
                // of the new scheme.
                Set(ref _isLaborCostSchemeNameTextBoxFocused, value, nameof(IsLaborCostSchemeNameTextBoxFocused));
            }
        }

        public ICommand SetSelectedFacilityCommand => _setSelectedFacilityCommand;

        public ICommand SetDefaultFacilityCommand => _setDefaultFacilityCommand;

        public BusinessLevelModifierViewModel Modifier => _modifier;

        public bool DoesSelectAllFacilities
        {
            get
            {
                return _doesSelectAllFacilities;
            }
            set
            {
                Set(ref _doesSelectAllFacilities, value, nameof(DoesSelectAllFacilities));
            }
        }

        public ListCollectionView LaborCostSchemesView => _laborCostSchemesView;

        public ListCollectionView FacilitiesView => _facilitiesView;

        public ListCollectionView LaborCostCategoriesView => _laborCostCategoriesView;

        public LaborCostScheme SelectedLaborCostScheme
        {
            get
            {
                return _selectedLaborCostScheme;
            }

            set
            {
                SetObject(ref _selectedLaborCostScheme, value, "SelectedLaborCostScheme");
            }
        }

        public CostProductCategoryEnum SelectedProductCategory
        {
            get
            {
                return _selectedProductCategory;
            }

            set
            {
                Set(ref _selectedProductCategory, value, "SelectedProductCategory");
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            private set
            {
                Set(ref _isReadOnly, value, "IsReadOnly");
            }
        }

        public Facility OnlyFacility => _onlyFacility;

        public ICommand NewCommand => _newCommand;

        public ICommand ChangeProductCategoryCommand => _changeProductCategoryCommand;

        public ICommand AddLaborCostCategoryCommand => _addLaborCostCategoryCommand;

        public ICommand EditLaborCostCategoryCommand => _editLaborCostCategoryCommand;

        public ICommand RemoveLaborCostCategoryCommand => _removeLaborCostCategoryCommand;

        public ICommand CopyLaborCostCategoryCommand => _copyLaborCostCategoryCommand;

        public ICommand MoveCategoryUpCommand => _moveCategoryUpCommand;

        public ICommand MoveCategoryDownCommand => _moveCategoryDownCommand;

        public ICommand SelectionChangedCommand => _selectionChangedCommand;

        public ICommand SelectAllFacilitiesCommand => _selectAllFacilitiesCommand;

        /// <summary>
        /// The base class saves and deletes whatever this returns, which is the selected scheme.
        /// </summary>
        protected override object GetModel() => _selectedLaborCostScheme;

        /// <summary>
        /// Re-reads the block's schemes and rebuilds the clone repository from scratch. The working
        /// schemes are re-pointed at the new clones only when a scheme is selected; with no
        /// selection, nothing else is updated.
        /// </summary>
        public void Refresh()
        {
            var syncCollection = _laborCostSchemeManagerBC.GetByParent((ConfigurationBlock)_modifier.ConfigurationBlock, new List<LaborCostScheme>()).ToList();

            _syncManager.RefreshCollection(
                ManagerBCHelper.CreateEntityCollectionFillInfo<ConfigurationBlock, LaborCostScheme>((ConfigurationBlock)_modifier.ConfigurationBlock, syncCollection));

            _categoryCloneRepository.Clear();
            foreach (LaborCostCategory laborCostCategory in syncCollection.SelectMany(x => x.CostSchemeCategoriesCollection.Select(y => y.LaborCostCategory)))
            {
                if (!_categoryCloneRepository.ContainsKey(laborCostCategory.Id))
                {
                    _categoryCloneRepository.Add(laborCostCategory.Id, laborCostCategory.Clone() as LaborCostCategory);
                }
            }

            if (_selectedLaborCostScheme != null)
            {
                foreach (var selectedLaborCostScheme in _laborCostSchemeList)
                {
                    FillSchemeWithClonedCategories(selectedLaborCostScheme);
                }

                // IsReadOnly is recomputed because the number of schemes may have changed since
                // the constructor ran.
                IsReadOnly = _laborCostSchemesView.Count <= 0 || !_modifier.IsLocal;
                InitializeLaborCostScheme(_selectedLaborCostScheme);
            }
        }

        /// <summary>
        /// Does nothing when the view has no current scheme. A scheme that exists in the snapshot
        /// is restored by copying all originals back over their working copies. A scheme with no
        /// original is a new, unsaved one: it is removed, and the first remaining scheme is
        /// selected.
        /// </summary>
        public override void DiscardChanges()
        {
            LaborCostScheme currentLaborCostScheme = _laborCostSchemesView.CurrentItem as LaborCostScheme;
            if (currentLaborCostScheme != null)
            {
                // The expression only tests whether the current scheme's Id is in the snapshot.
                // When found, the variable holds the working copy, not the original.
                LaborCostScheme origLaborCostScheme = _origLaborCostSchemeList.Any(x => x.Id == currentLaborCostScheme.Id) ? currentLaborCostScheme : null;
                if (origLaborCostScheme != null)
                {
                    CopyCostSchemes();
                }
                else 
                {
                    // Removing the current item makes the view move its current position. The flag
                    // keeps that move from triggering the unsaved-changes prompt in
                    // LaborCostSchemesView_CurrentChanging.
                    _changingCurrentItem = true;
                    _laborCostSchemeList.Remove(currentLaborCostScheme);
                    CopyCostSchemes();
                    SelectedLaborCostScheme = _laborCostSchemeList.FirstOrDefault();
                    _changingCurrentItem = false;
                }
                
                if (_selectedLaborCostScheme != null)
                {
                    InitializeLaborCostScheme(_selectedLaborCostScheme);
                }
                else
                {
                    ClearLaborCostSchemeSelection();
                }
            }
        }

        /// <summary>
        /// Every scheme except the selected one is sent to the manager's Update. The selected
        /// scheme is left to base.Save, which reaches it through GetModel.
        /// </summary>
        public override bool Save()
        {
            foreach (var laborCostScheme in _laborCostSchemeList.Where(x => x.Id != _selectedLaborCostScheme.Id))
            {
                _laborCostSchemeManagerBC.Update(laborCostScheme);
            }

            return base.Save();
        }

        /// <summary>
        /// Used as the callback for the add-category dialog and after a category is deleted. For
        /// each working scheme it removes the first link whose category Id matches.
        /// </summary>
        private void RemoveCategoryFromSchemes(LaborCostCategory category)
        {           
            foreach (var scheme in _laborCostSchemeList)
            {
                var laborCostSchemeCategory = scheme.CostSchemeCategoriesCollection.FirstOrDefault(c => c.LaborCostCategoriesId == category.Id);
                if (laborCostSchemeCategory != null)
                {
                    scheme.CostSchemeCategoriesCollection.Remove(laborCostSchemeCategory);
                }
            }
        }

        /// <summary>
        /// Returns true when nothing is selected or no facility uses the scheme as its default.
        /// Otherwise it lists those facilities' names in a confirmation dialog and returns the
        /// dialog's answer.
        /// </summary>
        private bool CheckIfSchemeCanBeDeleted()
        {
            bool? result = true;
            if (_selectedLaborCostScheme == null)
            {
                return result.Value;
            }

            List<Facility> facilitiesList = LaborCostSchemeManagerBC.GetListOfFacilitiesReferencingSchemeAsDefault(_selectedLaborCostScheme);
            if (facilitiesList != null && facilitiesList.Count > 0)
            {
                string message = string.Format(Resource.LaborCostScheme_DeleteDefault, _selectedLaborCostScheme.Name);
                List<string> invalidList = new List<string>();
                foreach (Facility facility in facilitiesList)
                {
                    invalidList.Add(facility.Name);
                }

                result = _materialsLaborCostingConfigurationService.ShowInvalidListDialog(message, Resource.LaborCostScheme_MessageConfirm, invalidList);
            }

            // A null dialog result is treated as true, so only an explicit false stops the
            // deletion.
            return result ?? true;
        }

        private void LaborCostSchemesView_CurrentChanged(object sender, EventArgs e)
        {
            var selectedScheme = _laborCostSchemesView.CurrentItem as LaborCostScheme;
            if (selectedScheme != null)
            {
                InitializeLaborCostScheme(selectedScheme);
            }
        }

        /// <summary>
        /// When CancelChanges returns true, the move is cancelled. Raising PropertyChanged for
        /// SelectedLaborCostScheme makes bound controls read back the unchanged selection.
        /// </summary>
        private void LaborCostSchemesView_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            if (!_changingCurrentItem && CancelChanges())
            {
                e.Cancel = true;
                OnPropertyChanged(() => SelectedLaborCostScheme);
            }
        }

        private void ChangeProductCategory(object parameter)
        {
            if (parameter != null)
            {
                // The parameter must be a boxed CostProductCategoryEnum; any other non-null value
                // throws InvalidCastException here.
                CostProductCategoryEnum productCategory = (CostProductCategoryEnum)parameter;

                SelectedProductCategory = productCategory;
                _laborCostCategoriesView.Refresh();
            }
        }

        /// <summary>
        /// The dialog receives the selected scheme's category collection, together with
        /// RemoveCategoryFromSchemes as a callback. A null result counts as failure. On success,
        /// links the dialog added to the scheme are copied into the displayed list, skipping any
        /// whose Id is already there.
        /// </summary>
        private void AddLaborCostCategory()
        {
            bool? isSuccess = _materialsLaborCostingConfigurationService.ShowAddLaborCostCategoryDialog(_selectedLaborCostScheme, _selectedProductCategory, _selectedLaborCostScheme.CostSchemeCategoriesCollection,
                RemoveCategoryFromSchemes);

            if (isSuccess.GetValueOrDefault())
            {
                foreach (LaborCostSchemeCategory lcsc in _selectedLaborCostScheme.CostSchemeCategoriesCollection)
                {
                    if (!_laborCostCategoriesList.Any(x => x.Id == lcsc.Id))
                    {
                        _laborCostCategoriesList.Add(lcsc);
                    }
                }

                _laborCostCategoriesView.Refresh();
                HasChanges = true;
            }
        }

        /// <summary>
        /// The dialog edits a clone of the manager's category, not the shared clone used by the
        /// schemes. The dialog result is ignored, and HasChanges is not set.
        /// </summary>
        private void EditLaborCostCategory(Guid? laborCostCategoryId)
        {
            if (laborCostCategoryId != null)
            {
                LaborCostCategory laborCostCategory = _laborCostCategoryManagerBC.Get(laborCostCategoryId.Value).Clone() as LaborCostCategory;
                _materialsLaborCostingConfigurationService.ShowEditLaborCostCategoryDialog(laborCostCategory);
            }
        }

        /// <summary>
        /// The dialog sets showMessage through its ref argument, and that value picks the branch.
        /// When it is true, the links are removed only from the selected scheme and the displayed
        /// list, and the categories themselves are kept. When it is false, each category is deleted
        /// through CommonService and unlinked from every working scheme.
        /// </summary>
        private void RemoveLaborCostCategory(System.Collections.IList list)
        {
            if (list != null && list.Count > 0)
            {
                bool showMessage = false;
                var isSucess = _materialsLaborCostingConfigurationService.ShowRemoveLaborCostCategoryDialog(list, ref showMessage);
                if (isSucess.GetValueOrDefault())
                {
                    if (showMessage)
                    {
                        // The items are copied to a new list first, so the loop is unaffected if
                        // the passed list changes as entries are removed.
                        foreach (LaborCostSchemeCategory lcsc in list.Cast<LaborCostSchemeCategory>().ToList())
                        {
                            _laborCostCategoriesList.Remove(lcsc);
                            _selectedLaborCostScheme.CostSchemeCategoriesCollection.Remove(lcsc);
                        }

                        HasChanges = true;
                    }
                    else
                    {
                        ResultInfo resultInfo = ResultInfo.ValidResult;
                        //do delete
                        CommonService service = new CommonService();
                        // Deletion stops at the first error. Categories deleted before that point
                        // stay removed from the schemes and the list, and only the failing
                        // result's errors are shown. HasChanges is not set in this branch.
                        foreach (LaborCostSchemeCategory lcsc in list.Cast<LaborCostSchemeCategory>().ToList())
                        {
                            resultInfo = service.Delete(lcsc.LaborCostCategory);
                            if (resultInfo.HasError)
                            {
                                break;
                            }

                            RemoveCategoryFromSchemes(lcsc.LaborCostCategory);
                            _laborCostCategoriesList.Remove(lcsc);
                        }

                        if (resultInfo.HasError)
                        {
                            MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, resultInfo.Errors);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the Id is null or no clone is obtained. Otherwise it inserts a copy of
        /// the category through CommonService and, on success, appends a link to the new category
        /// at the end of the visible list.
        /// </summary>
        private void CopyLaborCostCategory(Guid? laborCostCategoryId)
        {
            LaborCostCategory laborCostCategory = null;
            if (laborCostCategoryId != null)
            {
                laborCostCategory = _laborCostCategoryManagerBC.Get(laborCostCategoryId.Value).Clone() as LaborCostCategory;
            }

            if (laborCostCategory == null)
            {
                return;
            }

            LaborCostCategory newLaborCostCategory = _laborCostCategoryService.Copy(laborCostCategory);
            CommonService service = new CommonService();
            ResultInfo resultInfo = service.Insert(newLaborCostCategory);

            if (!resultInfo.HasError)
            {
                LaborCostSchemeCategory newLaborCostCategoryLine = new LaborCostSchemeCategory();
                // ItemOrder is the number of links visible under the current product category. For
                // example, with positions 0, 1 and 2 visible, the new link gets ItemOrder 3.
                newLaborCostCategoryLine.ItemOrder = _laborCostCategoriesView.Count;
                // The inserted category is fetched again from the manager by its new Id rather
                // than reusing the local copy.
                newLaborCostCategoryLine.LaborCostCategory = ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>().Get(newLaborCostCategory.Id);

                _selectedLaborCostScheme.CostSchemeCategoriesCollection.Add(newLaborCostCategoryLine);
                _laborCostCategoriesList.Add(newLaborCostCategoryLine);

                HasChanges = true;
            }
        }

        /// <summary>
        /// A null argument is ignored. Otherwise every facility in the view's source list is linked
        /// to or unlinked from the selected scheme, and the select-all flag is set to match.
        /// </summary>
        private void SelectAllFacilities(bool? isSelected)
        {
            if (isSelected != null)
            {
                foreach (Facility facility in _facilitiesView.SourceCollection)
                {
                    if (isSelected.Value)
                    {
                        AddLaborCostSchemeFacilityToFacility(facility);
                    }
                    else
                    {
                        RemoveLaborCostSchemeFacility(facility);
                    }
                }

                DoesSelectAllFacilities = isSelected.Value;
            }
        }

        /// <summary>
        /// The parameter is expected to be an object array holding the facility and a nullable
        /// bool. Deselecting a facility always clears the select-all flag; selecting one recomputes
        /// it.
        /// </summary>
        private void SetSelectedFacility(object parameter)
        {
            object[] parameters = parameter as object[];
            Facility selectedFacility = parameters[0] as Facility;
            bool? isSelected = parameters[1] as bool?;

            if (isSelected != null && selectedFacility != null)
            {
                if (isSelected.Value)
                {
                    AddLaborCostSchemeFacilityToFacility(selectedFacility);
                    CheckDoesSelectAllFacilities();
                }
                else
                {
                    RemoveLaborCostSchemeFacility(selectedFacility);
                    DoesSelectAllFacilities = false;
                }
            }
        }

        /// <summary>
        /// A facility can have only one default scheme, so making this scheme the default first
        /// clears the facility's previous default link in every working scheme. A link is then
        /// either flagged as default or, if the facility was not yet linked, created and flagged.
        /// Clearing the default only resets the flag and keeps the link.
        /// </summary>
        private void SetDefaultFacility(object parameter)
        {
            object[] parameters = parameter as object[];
            Facility selectedFacility = parameters[0] as Facility;
            bool? isDefault = parameters[1] as bool?;

            if (isDefault != null && selectedFacility != null)
            {
                LaborCostSchemeFacility currentLaborCostSchemeFacility = _selectedLaborCostScheme.LaborCostSchemeFacilities.FirstOrDefault(lcf => lcf.FacilityId == selectedFacility.Id);
                if (isDefault.Value)
                {
                    UncheckPreviousDefaultSchemeFacility(selectedFacility.LaborCostSchemeFacilities.FirstOrDefault(lcsf => lcsf.IsDefault));

                    if (currentLaborCostSchemeFacility != null)
                    {
                        currentLaborCostSchemeFacility.IsDefault = true;
                    }
                    else
                    {
                        // A facility was checked (selected) and then make it default
                        LaborCostSchemeFacility newLcsf = AddLaborCostSchemeFacilityToFacility(selectedFacility);
                        newLcsf.IsDefault = true;
                        // Raised only when a new link was created, so bindings re-read the
                        // scheme's facility links.
                        OnPropertyChanged(() => SelectedLaborCostScheme);
                    }
                }
                else
                {
                    if (currentLaborCostSchemeFacility != null)
                    {
                        currentLaborCostSchemeFacility.IsDefault = false;
                    }
                }
            }
        }

        /// <summary>
        /// Calling this twice for the same facility is harmless: it returns the existing link for
        /// the facility if there is one, and otherwise creates a link stamped with the selected
        /// scheme's Id and attaches it to the scheme.
        /// </summary>
        private LaborCostSchemeFacility AddLaborCostSchemeFacilityToFacility(Facility selectedFacility)
        {
            LaborCostSchemeFacility currentLaborCostSchemeFacility = _selectedLaborCostScheme.LaborCostSchemeFacilities.FirstOrDefault(lcf => lcf.FacilityId == selectedFacility.Id);
            if (currentLaborCostSchemeFacility != null)
            {
                return currentLaborCostSchemeFacility;
            }
            else
            {
                var laborCostSchemeFacility = LaborCostSchemeFacilityBC.CreateCostSchemeFacility(selectedFacility);
                laborCostSchemeFacility.LaborCostSchemeId = _selectedLaborCostScheme.Id;
                LaborCostSchemeBC.AddCostSchemeFacility(_selectedLaborCostScheme, laborCostSchemeFacility);
                return laborCostSchemeFacility;
            }
        }

        /// <summary>
        /// Does nothing if the selected scheme has no link to the facility.
        /// </summary>
        private void RemoveLaborCostSchemeFacility(Facility selectedFacility)
        {
            LaborCostSchemeFacility currentLaborCostSchemeFacility = _selectedLaborCostScheme.LaborCostSchemeFacilities.FirstOrDefault(lcf => lcf.FacilityId == selectedFacility.Id);
            if (currentLaborCostSchemeFacility != null)
            {
                LaborCostSchemeBC.RemoveCostSchemeFacility(_selectedLaborCostScheme, currentLaborCostSchemeFacility);
            }
        }

        /// <summary>
        /// Returns a valid result without deleting when CheckIfSchemeCanBeDeleted returns false.
        /// After a successful base deletion the scheme is dropped from the working list, and the
        /// selection is cleared when no schemes remain.
        /// </summary>
        protected override ResultInfo DoDelete()
        {
            ResultInfo result = ResultInfo.ValidResult;
            if (CheckIfSchemeCanBeDeleted())
            {
                result = base.DoDelete();

                if (!result.HasError)
                {
                    _laborCostSchemeList.Remove(_selectedLaborCostScheme);
                    if (_laborCostSchemesView.Count == 0)
                    {
                        ClearLaborCostSchemeSelection();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// After a successful save, the snapshot is brought in line with the working list. New
        /// schemes are added as clones, and existing entries are replaced by fresh clones at the
        /// same index. Later discards therefore return to the saved state, and Refresh then
        /// rebuilds the shared category clones.
        /// </summary>
        protected override void PostSave(ResultInfo info)
        {
            base.PostSave(info);
            if (!info.HasError)
            {
                // Update original collection
                foreach (LaborCostScheme laborCostScheme in _laborCostSchemeList)
                {
                    LaborCostScheme origLaborCostScheme = _origLaborCostSchemeList.FirstOrDefault(x => x.Id == laborCostScheme.Id);
                    if (origLaborCostScheme == null)
                    {
                        _origLaborCostSchemeList.Add(laborCostScheme.Clone() as LaborCostScheme);
                    }
                    else
                    {
                        _origLaborCostSchemeList[_origLaborCostSchemeList.IndexOf(origLaborCostScheme)] = laborCostScheme.Clone() as LaborCostScheme;
                    }
                }

                Refresh();
            }
        }

        /// <summary>
        /// Recomputes IsReadOnly as a side effect. Deletion is allowed only when the base allows
        /// it, at least one scheme exists, and the view is not in Edit mode.
        /// </summary>
        protected override bool CanDelete()
        {
            if (base.CanDelete())
            {
                IsReadOnly = _laborCostSchemesView.Count <= 0 || !_modifier.IsLocal;

                if (_laborCostSchemesView.Count > 0 && !Mode.Equals(Mode.Edit))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every change of the selected scheme goes through here. A scheme not yet in the working
        /// list, such as one from NewLaborCostScheme, is added to it. The category list and the
        /// assignable facility list are then rebuilt, and the state of the select-all flag and the
        /// delete command is refreshed.
        /// </summary>
        private void InitializeLaborCostScheme(LaborCostScheme laborCostScheme)
        {
            SelectedLaborCostScheme = laborCostScheme;

            if (!_laborCostSchemeList.Any(x => x.Id == _selectedLaborCostScheme.Id))
            {
                _laborCostSchemeList.Add(_selectedLaborCostScheme);
            }

            _laborCostCategoriesList.Clear();
            foreach (LaborCostSchemeCategory lcsc in _selectedLaborCostScheme.CostSchemeCategoriesCollection)
            {
                _laborCostCategoriesList.Add(lcsc);
            }

            _facilitiesWithoutCostingAndPricingBlockList.Clear();
            foreach (IOrganization facility in _materialsLaborCostingConfigurationService.GetFacilitiesWithoutCostingAndPricingBlock(_selectedLaborCostScheme))
            {
                _facilitiesWithoutCostingAndPricingBlockList.Add(facility);
            }

            CheckDoesSelectAllFacilities();

            _deleteCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Counts how many facilities in the view's source list are linked to the selected scheme.
        /// The flag is true when every facility is linked, for example 3 linked out of 3. With an
        /// empty facility list the counts are 0 and 0, so the flag is also true.
        /// </summary>
        private void CheckDoesSelectAllFacilities()
        {
            var laborCostSchemeFacilityIds = _selectedLaborCostScheme.LaborCostSchemeFacilities.Select(lcsf => lcsf.FacilityId).ToList();
            var facilitiesList = (System.Collections.IList)_facilitiesView.SourceCollection;
            var selectedFacilitiesList =
                facilitiesList.Cast<Facility>()
                .Where(facility => laborCostSchemeFacilityIds.Contains(facility.Id))
                .ToList();

            DoesSelectAllFacilities = selectedFacilitiesList.Count == facilitiesList.Count;
        }

        /// <summary>
        /// Swaps the category with the one at the view position just above it, then re-evaluates
        /// whether the up and down commands can run.
        /// </summary>
        private void MoveUpCategory(LaborCostSchemeCategory category)
        {
            MoveCategory(category, category.ItemOrder - 1);
            HandleSelectionChanged(category);
        }

        /// <summary>
        /// A null category gives false, because the lifted comparison with null is false. A
        /// category at ItemOrder 0 cannot move up.
        /// </summary>
        private bool CanMoveUpCategory(LaborCostSchemeCategory category) => category?.ItemOrder > 0;

        private void MoveDownCategory(LaborCostSchemeCategory category)
        {
            MoveCategory(category, category.ItemOrder + 1);
            HandleSelectionChanged(category);
        }

        /// <summary>
        /// True while ItemOrder is below the last index among links of the selected product
        /// category. With 4 such links, ItemOrder 2 gives true and ItemOrder 3 gives false. A null
        /// anywhere in the chain gives false.
        /// </summary>
        private bool CanMoveDownCategory(LaborCostSchemeCategory category) =>
            category?.ItemOrder < _selectedLaborCostScheme?.CostSchemeCategoriesCollection?.
                                        Where(c => c?.LaborCostCategory?.ProductCategory == _selectedProductCategory).Count() - 1;

        /// <summary>
        /// The category argument is not used; only the commands' can-execute state is re-evaluated.
        /// </summary>
        private void HandleSelectionChanged(LaborCostSchemeCategory category)
        {
            _moveCategoryUpCommand.RaiseCanExecuteChanged();
            _moveCategoryDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The index is a position in the filtered, sorted view, so ItemOrder values must match the
        /// view positions within a product category. For example, moving the item with ItemOrder 2
        /// up swaps it with the item at position 1, giving them orders 1 and 2.
        /// </summary>
        private void MoveCategory(LaborCostSchemeCategory category, int index)
        {
            LaborCostSchemeCategory swapCategory = (LaborCostSchemeCategory)_laborCostCategoriesView.GetItemAt(index);
            int swaptempOrder = swapCategory.ItemOrder;
            int tempOrder = category.ItemOrder;
            category.ItemOrder = swaptempOrder;
            swapCategory.ItemOrder = tempOrder;

            _selectedLaborCostScheme.CostSchemeCategoriesCollection.Sort();
            // The view is refreshed so its ItemOrder sort reapplies to the swapped values, and the
            // moved item is kept as the current item.
            _laborCostCategoriesView.Refresh();
            _laborCostCategoriesView.MoveCurrentTo(category);

            HasChanges = true;
        }

        private void ClearLaborCostSchemeSelection()
        {
            SelectedLaborCostScheme = null;
            _laborCostCategoriesList.Clear();
            _facilitiesWithoutCostingAndPricingBlockList.Clear();
            _deleteCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns early when there are unsaved changes and CancelChanges returns true.
        /// </summary>
        private void NewLaborCostScheme()
        {
            if (HasChanges && _laborCostSchemeList.Count > 0 && CancelChanges())
            {
                return;
            }

            LaborCostScheme newLaborCostScheme = LaborCostSchemeManagerBC.GetCostScheme(_modifier.ConfigurationBlock);
            // The new scheme must be in the working list before MoveCurrentTo can make it the
            // view's current item, and InitializeLaborCostScheme adds it.
            InitializeLaborCostScheme(newLaborCostScheme);
            _laborCostSchemesView.MoveCurrentTo(newLaborCostScheme);
            HasChanges = true;
            IsLaborCostSchemeNameTextBoxFocused = true;
        }

        /// <summary>
        /// Points each category link of the scheme at the shared clone in the repository. An Id
        /// that is not in the repository makes the dictionary indexer throw.
        /// </summary>
        private void FillSchemeWithClonedCategories(LaborCostScheme scheme)
        {
            foreach (var costSchemeCategory in scheme.CostSchemeCategoriesCollection)
            {
                costSchemeCategory.LaborCostCategory = _categoryCloneRepository[costSchemeCategory.LaborCostCategory.Id];
            }
        }

        /// <summary>
        /// Clears the default flag on the link with the given Id in every working scheme. A null
        /// link means the facility had no default, and nothing changes.
        /// </summary>
        private void UncheckPreviousDefaultSchemeFacility(LaborCostSchemeFacility defaultSchemeFacility)
        {
            if (defaultSchemeFacility != null)
            {
                foreach (var scheme in _laborCostSchemeList)
                {
                    var laborCostSchemeFacility = scheme.LaborCostSchemeFacilities.FirstOrDefault(lcsf => lcsf.Id == defaultSchemeFacility.Id);
                    if (laborCostSchemeFacility != null)
                    {
                        laborCostSchemeFacility.IsDefault = false;
                    }
                }
            }
        }

        /// <summary>
        /// For each snapshot scheme, its state is deep-copied onto the working copy with the same
        /// Id. Working schemes without a snapshot entry are left unchanged, and an empty or null
        /// snapshot does nothing.
        /// </summary>
        private void CopyCostSchemes()
        {
            if (_origLaborCostSchemeList != null && _origLaborCostSchemeList.Any())
            {
                foreach (LaborCostScheme origLaborCostScheme in _origLaborCostSchemeList)
                {
                    LaborCostScheme laborCostScheme = _laborCostSchemeList.FirstOrDefault(x => x.Id == origLaborCostScheme.Id);
                    if (laborCostScheme != null)
                    {
                        ManagerBCHelper.DeepCopy(origLaborCostScheme, laborCostScheme, EntityCacheFactory.Instance.GetCache<LaborCostScheme>());
                    }
                }
            }
        }
    }
}
