/*
 * Drives a dialog that edits which labor cost categories belong to one labor cost scheme for a
 * single product category. Initialize copies the caller's scheme-category list into a working
 * collection, shown through a view filtered to the product category and sorted by ItemOrder. A
 * second view lists the configuration block's categories of that product category that are not yet
 * in the scheme. Add, remove and move commands change only the working collection and ItemOrder
 * values; Apply or OK write the collection back into the caller's list and sort the scheme's
 * category collection. Cancel undoes ItemOrder swaps made since the last Apply, and Delete removes
 * categories from storage after confirmations, reporting each one through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// AddRemoveLaborCostCategoryViewModel
    /// </summary>
    public class AddRemoveLaborCostCategoryViewModel : SavableBaseViewModel
    {
        // Fields
        private bool _result;

        private string _windowTitle = null;
        private string _windowTitlePartTwo = null; 

        private readonly LaborCostCategoryService _laborCostCategoryService;
        private readonly MaterialsLaborCostingConfigurationService _materialsLaborCostingConfigurationService;

        private CostProductCategoryEnum _productCategory;
        private LaborCostScheme _laborCostScheme;

        /// <summary>
        /// The caller's list, passed to Initialize; it is rewritten only by UpdateChanges on Apply
        /// or OK.
        /// </summary>
        private System.Collections.Generic.IList<LaborCostSchemeCategory> _laborCostSchemeCategories = null;

        private ListCollectionView _availableLaborCostCategoriesView = null;
        /// <summary>
        /// Working copy holding the same LaborCostSchemeCategory objects as the caller's list, for
        /// every product category, not only the one shown.
        /// </summary>
        private OrderedEntityCollection<LaborCostSchemeCategory> _currentLaborCostCategoriesList = null;

        private ListCollectionView _currentLaborCostCategoriesView;

        private readonly DelegateCommand<object> _applyCommand;
        private readonly DelegateCommand<object> _okCommand;
        private readonly DelegateCommand<object> _cancelCommand;
        private readonly DelegateCommand<object> _newLaborCostCategoryCommand;
        private readonly DelegateCommand<LaborCostCategory> _editCommand;
        private readonly DelegateCommand<LaborCostCategory> _copyCommand;
        private readonly DelegateCommand<object> _addCommand;
        private readonly DelegateCommand<object> _removeCommand;
        private readonly DelegateCommand<object> _moveCategoryUpCommand;
        private readonly DelegateCommand<object> _moveCategoryDownCommand;
        private readonly DelegateCommand<IList> _deleteCommand;

        /// <summary>
        /// ItemOrder values held before each move since the last Apply, restored in reverse on Cancel.
        /// </summary>
        private readonly List<KeyValuePair<LaborCostSchemeCategory, int>> _movedItemOrders = new List<KeyValuePair<LaborCostSchemeCategory, int>>();

        /// <summary>
        /// The manager class that holds all business logic
        /// </summary>
        private readonly LaborCostCategoryManagerBC _laborCostCategoryManagerBC;

        // Properties

        public override bool HasChanges
        {
            get
            {
                return base.HasChanges;
            }
            set
            {

                base.HasChanges = value;

                // _result latches to true the first time a change is flagged and is never reset,
                // so OK reports true even if every change was already applied and HasChanges was
                // cleared.
                if ((value == true) && (_result == false))
                {
                    _result = true;
                }
            }
        }

        public string WindowTitle 
        {
            get { return _windowTitle; }
        }

        public string WindowTitlePartTwo
        {
            get { return _windowTitlePartTwo; }
            set { _windowTitlePartTwo = value; }
        }

        public ListCollectionView AvailableLaborCostCategoriesView
        {
            get { return _availableLaborCostCategoriesView; }
            set
            {
                _availableLaborCostCategoriesView = value;
                OnPropertyChanged("AvailableLaborCostCategoriesView");

            }
        }

        public ListCollectionView CurrentLaborCostCategoriesView
        {
            get { return _currentLaborCostCategoriesView; }
        }

        #region ICommands
        /// <summary>
        /// Defaults to a no-op so DeleteCategories can invoke it when Initialize has not replaced
        /// it.
        /// </summary>
        private Action<LaborCostCategory> _removeCategoryFromSchemes = (a) => { };

        public Action<LaborCostCategory> RemoveCategoryFromSchemes
        {
            get
            {
                return _removeCategoryFromSchemes;
            }
        }
        
        public DelegateCommand<object> ApplyCommand
        {
            get { return _applyCommand; }
        }

        public DelegateCommand<object> OKCommand
        {
            get { return _okCommand; }
        }

        public DelegateCommand<object> CancelCommand
        {
            get { return _cancelCommand; }
        }

        public DelegateCommand<object> NewLaborCostCategoryCommand
        {
            get { return _newLaborCostCategoryCommand; }
        }

        public DelegateCommand<LaborCostCategory> EditCommand
        {
            get { return _editCommand; }
        }

        public DelegateCommand<LaborCostCategory> CopyCommand
        {
            get { return _copyCommand; }
        }

        public DelegateCommand<object> AddCommand
        {
            get { return _addCommand; }
        }

        public DelegateCommand<object> RemoveCommand
        {
            get { return _removeCommand; }
        }

        public DelegateCommand<object> MoveCategoryUpCommand
        {
            get { return _moveCategoryUpCommand; }
        }

        public DelegateCommand<object> MoveCategoryDownCommand
        {
            get { return _moveCategoryDownCommand; }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
        }

        #endregion ICommands

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRemoveLaborCostCategoryViewModel" /> class.
        /// </summary>
        /// <param name="laborCostCategoryService">The labor cost category service.</param>
        /// <param name="materialsLaborCostingConfigurationService">The materials labor costing configuration service.</param>
        /// <param name="dependencies">The dependencies</param>
        public AddRemoveLaborCostCategoryViewModel(LaborCostCategoryService laborCostCategoryService,
            MaterialsLaborCostingConfigurationService materialsLaborCostingConfigurationService,
            SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _laborCostCategoryService = laborCostCategoryService;
            _materialsLaborCostingConfigurationService = materialsLaborCostingConfigurationService;

            // The manager comes from a shared mapper rather than the constructor and is used only
            // for the in-use checks in DeleteCategories.
            _laborCostCategoryManagerBC = Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>();

            _applyCommand = new DelegateCommand<object>(OnApply);
            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
            _newLaborCostCategoryCommand = new DelegateCommand<object>(OnNewLaborCostCategory);
            _editCommand = new DelegateCommand<LaborCostCategory>(OnEditLaborCostCategory);
            _copyCommand = new DelegateCommand<LaborCostCategory>(OnCopyLaborCostCategory);
            _addCommand = new DelegateCommand<object>(OnAdd);
            _removeCommand = new DelegateCommand<object>(OnRemove);
            _moveCategoryUpCommand = new DelegateCommand<object>(OnMoveCategoryUp);
            _moveCategoryDownCommand = new DelegateCommand<object>(OnMoveCategoryDown);
            _deleteCommand = new DelegateCommand<IList>(DeleteCategories);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>
        /// BrokenRule List
        /// </returns>
        public override System.Collections.Generic.IList<BrokenRule> Validate()
        {
            // No rules are checked; callers get null rather than an empty list.
            return null;
        }
        /// <summary>
        /// Initializes the dialog with the scheme, product category and scheme categories to edit.
        /// </summary>
        /// <param name="laborCostScheme"></param>
        /// <param name="productCategory"></param>
        /// <param name="laborCostScemeCategories"></param>
        /// <param name="removeCategoryFromSchemes"></param>
        public void Initialize(LaborCostScheme laborCostScheme, CostProductCategoryEnum productCategory,
            System.Collections.Generic.IList<LaborCostSchemeCategory> laborCostScemeCategories,
            Action<LaborCostCategory> removeCategoryFromSchemes)
        {
            _laborCostScheme = laborCostScheme;
            _productCategory = productCategory;
            _laborCostSchemeCategories = laborCostScemeCategories;
            _removeCategoryFromSchemes = removeCategoryFromSchemes;
            
            // The working list must exist before the available view is built, because the
            // available filter excludes categories already in it.
            SetCurrentLaborCostCategories();
            
            SetAvailableLaborCostCategories();

            _currentLaborCostCategoriesView = new ListCollectionView(_currentLaborCostCategoriesList);
            // The filter hides scheme categories of other product categories; they stay in the
            // working list and are written back with the rest.
            _currentLaborCostCategoriesView.Filter = delegate (object filtered)
            {
                return (((LaborCostSchemeCategory)filtered).LaborCostCategory.ProductCategory == _productCategory);
            };

            // Sorting by ItemOrder makes the view's index order the display order that MoveUpDown
            // uses to find the neighbouring item.
            _currentLaborCostCategoriesView.SortDescriptions.Add(new SortDescription("ItemOrder", ListSortDirection.Ascending));
            
            if (_laborCostScheme != null)
            {
                _windowTitle = _laborCostScheme.Name;
                // The resource key is the enum type name, an underscore and the value name, e.g.
                // "CostProductCategoryEnum_" followed by the value's name.
                _windowTitlePartTwo = " - " + Resource.ResourceManager.GetString(String.Format("{0}_{1}", typeof(CostProductCategoryEnum).Name, _productCategory.ToString()));
            }

            // Writing the backing field directly clears the flag without going through the
            // HasChanges setter, so setup leaves _result false.
            _hasChanges = false;
        }

        /// <summary>
        /// Get the currently selected model
        /// </summary>
        /// <returns>
        /// selected model in the ListView
        /// </returns>
        protected override object GetModel()
        {
            // The base class's model is the current item of the available-categories view, not an
            // entry of the scheme list.
            return AvailableLaborCostCategoriesView.CurrentItem;
        }

        private void OnApply(object parameter)
        {
            UpdateChanges();
            // Clearing the history makes the moves applied so far permanent; a later Cancel only
            // reverts moves made after this point.
            _movedItemOrders.Clear();
            //Sort const scheme category collection before save
            _laborCostScheme.CostSchemeCategoriesCollection.Sort();

            if (base.HasChanges)
            {
                // Only the base flag is cleared; _result stays true so a later OK still closes
                // with true.
                base.HasChanges = false;
            }
        }

        private void OnOK(object parameter)
        {
            UpdateChanges();
            //Sort const scheme category collection before save
            _laborCostScheme.CostSchemeCategoriesCollection.Sort();
            // The dialog result is _result, true when anything was changed since Initialize.
            base.OnRequestClose(_result);
        }

        private void OnCancel(object parameter)
        {
            // The working list shares its objects with the caller's list, so swapped ItemOrder
            // values are already visible there; walking backwards restores each item to its
            // earliest recorded value. E.g. A moved 2 to 1 (A:2,B:1) then 1 to 0 (A:1,C:0)
            // restores C=0, A=1, B=1, A=2.
            for (int i = _movedItemOrders.Count - 1; i >= 0; i--)
            {
                _movedItemOrders[i].Key.ItemOrder = _movedItemOrders[i].Value;
            }

            base.OnRequestClose();
        }

        private void OnNewLaborCostCategory(object parameter)
        {
            // The new category is created in the scheme's configuration block; if Create returns
            // null nothing else happens.
            LaborCostCategory laborCostCategory = _laborCostCategoryService.Create((LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock)_laborCostScheme.ConfigurationBlock);

            if (laborCostCategory != null)
            {
                // Setting the product category lets the new category pass the available-view
                // filter when the view is reloaded.
                laborCostCategory.ProductCategory = _productCategory;
                _materialsLaborCostingConfigurationService.ShowNewLaborCostCategoryDialog(laborCostCategory);
                // Reloading replaces the whole available view, picking up the category saved from
                // the dialog.
                SetAvailableLaborCostCategories();
            }
        }

        private void OnEditLaborCostCategory(LaborCostCategory costCategory)
        {
            // The available view is not reloaded here; edits show only through the edited object
            // itself.
            _materialsLaborCostingConfigurationService.ShowEditLaborCostCategoryDialog(costCategory);
        }

        private void OnCopyLaborCostCategory(LaborCostCategory costCategory)
        {            
            if (costCategory != null)
            {
                var result = _laborCostCategoryService.Copy(costCategory);
                // The copy is inserted straight away, and the list is reloaded only when the
                // insert reports no error; a failed insert gives no message here.
                if (!new CommonService().Insert(result).HasError)
                {
                    SetAvailableLaborCostCategories();
                }
            }
        }


        private void OnAdd(object parameter)
        {
            AddRemoveLaborCostCategories(parameter, true);
        }

        private void OnRemove(object parameter)
        {
            AddRemoveLaborCostCategories(parameter, false);
        }

        private void OnMoveCategoryUp(object parameter)
        {
            MoveUpDown(parameter, true);
        }

        private void OnMoveCategoryDown(object parameter)
        {
            MoveUpDown(parameter, false);
        }

        private void DeleteCategories(IList categories)
        {
            // An empty selection returns before any confirmation is shown.
            if (categories.Count == 0)
            {
                return;
            }

            if (MessageBoxEx.ShowWarningMessage(Infrastructure.Resources.Resource.System_Delete_Warning_Msg) == MessageBoxEx.ResultValue.Yes)
            {
                // resultInfo stays valid if the user declines a later warning, so declining never
                // shows the error message below.
                ResultInfo resultInfo = ResultInfo.ValidResult;
                MessageBoxEx.ResultValue result = MessageBoxEx.ResultValue.No;

                // A second confirmation is needed when any category is used by a labor cost
                // scheme; declining it stops the delete.
                var inUsedByLaborCostScheme = _laborCostCategoryManagerBC.AreLaborCostCategoriesInUsedByLaborCostScheme(categories);
                
                if (inUsedByLaborCostScheme)
                {
                    result = MessageBoxEx.ShowWarningMessage(Administration.Resources.Resource.LaborCostCategory_DeleteInUseByLaborCostScheme, string.Empty);
                }                
                
                if (!inUsedByLaborCostScheme || result == MessageBoxEx.ResultValue.Yes)
                {
                    // The calculation check runs only after the scheme check passed or was
                    // confirmed; result is reused for this second prompt.
                    var inUsedByCalculation = _laborCostCategoryManagerBC.AreLaborCostCategoriesInUsedByCalculation(categories);
                                        
                    if (inUsedByCalculation)
                    {
                        result = MessageBoxEx.ShowWarningMessage(Administration.Resources.Resource.LaborCostCategory_DeleteInUseByCalculation, string.Empty);
                    }

                    if (!inUsedByCalculation || result == MessageBoxEx.ResultValue.Yes)
                    {
                        CommonService deleteService = new CommonService();

                        // A copied list is walked, so the sequence stays fixed while items are
                        // removed from the view inside the loop.
                        foreach (LaborCostCategory categoryToDelete in categories.Cast<LaborCostCategory>().ToList())
                        {
                            resultInfo = deleteService.Delete(categoryToDelete);

                            if (resultInfo.HasError)
                            {
                                // The first failed delete stops the loop: categories before it
                                // stay deleted, later ones are not tried.
                                break;
                            }
                            else
                            {
                                AvailableLaborCostCategoriesView.Remove(categoryToDelete);

                                // Each deleted category is passed to the caller's callback right
                                // after it leaves the available view.
                                RemoveCategoryFromSchemes.Invoke(categoryToDelete);
                            }
                        }
                    }
                }

                if (resultInfo.HasError)
                {
                    MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.System_Error_DeletingData, resultInfo.Errors);
                }
            }
        }

        private void SetCurrentLaborCostCategories()
        {
            // A fresh collection is built so adds, removes and reordering do not touch the
            // caller's list until UpdateChanges.
            _currentLaborCostCategoriesList = new OrderedEntityCollection<LaborCostSchemeCategory>();

            foreach (var currentItem in _laborCostSchemeCategories)
            {
                _currentLaborCostCategoriesList.Add(currentItem);
            }
        }

        private void SetAvailableLaborCostCategories()
        {
            // The service returns a new view each time; setting the property raises the change
            // notification so bindings switch to it.
            AvailableLaborCostCategoriesView = _materialsLaborCostingConfigurationService.GetLaborCostCategories(_laborCostScheme.ConfigurationBlock);

            if (AvailableLaborCostCategoriesView != null && AvailableLaborCostCategoriesView.Count > 0)
            {
                // The filter is set only on a non-empty view.
                AvailableLaborCostCategoriesView.Filter = GetLaborCostCategoriesByProductCategory;
            }
        }

        private bool GetLaborCostCategoriesByProductCategory(object item)
        {
            LaborCostCategory laborCostCategory = (LaborCostCategory)item;

            // A null item is filtered out.
            if (laborCostCategory != null)
            {
                if (laborCostCategory.ProductCategory.Equals(_productCategory) &&
                    !IsContainedInLaborCostSchemeCategories(laborCostCategory))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsContainedInLaborCostSchemeCategories(LaborCostCategory laborCostCategory)
        {
            foreach (var item in _currentLaborCostCategoriesList)
            {
                // Matching is by id, comparing each scheme entry's LaborCostCategoriesId with the
                // category's Id, across all product categories in the working list.
                if (item.LaborCostCategoriesId.Equals(laborCostCategory.Id))
                {
                    return true;
                }
            }

            return false;
        }

        private void AddRemoveLaborCostCategories(object addedOrRemovedList, bool isAdded)
        {
            IList currentSelectionList = (IList)addedOrRemovedList;
            // A null or empty selection returns before HasChanges is set, so it does not count as
            // a change.
            if (currentSelectionList == null || (currentSelectionList != null && currentSelectionList.Count == 0))
            {
                return;
            }

            // Going through the property, not the field, also latches _result to true.
            HasChanges = true;
            
            if (isAdded)
            {
                LaborCostCategory cat;
                for (int i = 0; i <= currentSelectionList.Count - 1; i++)
                {
                    // Each selected category gets a new scheme entry; the order assigned uses Max,
                    // so gaps left by earlier removals do not matter.
                    cat = currentSelectionList[i] as LaborCostCategory;
                    LaborCostSchemeCategory laborCostSchemeCat = new LaborCostSchemeCategory();
                    // New items are appended at the end: ItemOrder is one above the highest
                    // existing order, e.g. 0,1,2 existing gives 3 and then 4.
                    laborCostSchemeCat.ItemOrder = _currentLaborCostCategoriesList.Count == 0 ? 0 : _currentLaborCostCategoriesList.Max(c => c.ItemOrder) + 1;
                    laborCostSchemeCat.LaborCostCategory = cat;
                    _currentLaborCostCategoriesList.Add(laborCostSchemeCat);
                }
            }
            else
            {
                // The selection is copied before removing, so the loop walks a fixed list.
                System.Collections.Generic.IList<LaborCostSchemeCategory> selectedCalculationRanges = currentSelectionList.Cast<LaborCostSchemeCategory>().ToList();
                LaborCostSchemeCategory calR;
                for (int i = 0; i <= selectedCalculationRanges.Count - 1; i++)
                {
                    calR = selectedCalculationRanges[i];
                    // Removed entries keep their ItemOrder; the remaining orders are not
                    // renumbered.
                    _currentLaborCostCategoriesList.Remove(calR);
                }
            }

            // Re-running the available filter hides just-added categories and shows removed ones
            // again.
            AvailableLaborCostCategoriesView.Refresh();
        }

        private void MoveUpDown(object parameter, bool isMovingCategoryUp)
        {
            IList currentSelectionList = (IList)parameter;
            if (currentSelectionList == null || (currentSelectionList != null && currentSelectionList.Count == 0))
            {
                return;
            }

            // HasChanges is set before the bounds and confirmation checks, so an attempt at the
            // top or bottom, or a declined move, still counts as a change.
            HasChanges = true;

            // Only the first selected item is moved.
            LaborCostSchemeCategory currentCategory = currentSelectionList[0] as LaborCostSchemeCategory;
            if (currentCategory == null)
            {
                return;
            }

            // The index is in the filtered, sorted view, so the neighbour is the adjacent item of
            // the same product category by ItemOrder, not by list position.
            int currentIndex = _currentLaborCostCategoriesView.IndexOf(currentCategory);
            int movedCatOrder;
            int otherMovedCatIndex = -1;
            bool isMovingCategories = true;
            int catOrderSwappingPosition = -1;

            if (isMovingCategoryUp)
            {
                if (currentIndex == 0)
                {//Already reach the topmost item
                    return;
                }

                otherMovedCatIndex = currentIndex - 1;
            }
            else
            {
                if (currentIndex == (_currentLaborCostCategoriesView.Count - 1))
                {//Already reach the last  item
                    return;
                }

                otherMovedCatIndex = currentIndex + 1;
            }

            LaborCostSchemeCategory otherMovedCategory = (LaborCostSchemeCategory)_currentLaborCostCategoriesView.GetItemAt(otherMovedCatIndex);
            movedCatOrder = otherMovedCategory.ItemOrder;

            // If the manager rejects the new position, the user can still confirm the move;
            // declining leaves both orders unchanged.
            if (!LaborCostSchemeManagerBC.CanLaborCostCategoryMoveToNewPosition(_currentLaborCostCategoriesList, currentCategory, movedCatOrder))
            {
                isMovingCategories = MessageBoxEx.ShowWarningMessage(Administration.Resources.Resource.LaborCostScheme_MoveCatetoryUpOrDown) == MessageBoxEx.ResultValue.Yes;
            }

            if (isMovingCategories)
            {
                // The two ItemOrder values are swapped, e.g. current 4 at index 2 with the
                // neighbour above holding 2 gives current 2 and neighbour 4; values need not be
                // consecutive.
                catOrderSwappingPosition = currentCategory.ItemOrder;
                // Both old values are recorded before assignment so Cancel can put them back.
                _movedItemOrders.Add(new KeyValuePair<LaborCostSchemeCategory, int>(currentCategory, currentCategory.ItemOrder));
                _movedItemOrders.Add(new KeyValuePair<LaborCostSchemeCategory, int>(otherMovedCategory, otherMovedCategory.ItemOrder));
                currentCategory.ItemOrder = movedCatOrder;
                otherMovedCategory.ItemOrder = catOrderSwappingPosition;

                // Refresh re-sorts the view by the new ItemOrder values.
                _currentLaborCostCategoriesView.Refresh();
            }
        }

        private void UpdateChanges()
        {
            // When the flag is set, the caller's list is cleared and refilled in the working
            // list's order, including entries of other product categories.
            if (_hasChanges)
            {
                _laborCostSchemeCategories.Clear();

                foreach (var item in _currentLaborCostCategoriesList)
                {
                    _laborCostSchemeCategories.Add(item);
                }
            }
        }

        #endregion Methods
    }
}
