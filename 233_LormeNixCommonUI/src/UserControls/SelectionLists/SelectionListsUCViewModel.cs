/*
 * Edits selection list categories and the ordered values inside each one. The constructor loads
 * categories that are either not predefined or user-extensible, sorts them by name and wraps them
 * in a ListCollectionView. The view's filter is swapped by SelectedLevel. Choosing a category
 * moves the view's current item, which reaches SelectedSLC through OnSelectionListCategoryChanged.
 * The SelectedSLC setter rebuilds SelectionListValues from the category's items, ordered by
 * ItemOrder. Three flags (_selectedSLCChanging, _deletingCurrentItem and _isLevelChanging) stop
 * the event handlers from prompting or acting again while selections change. Save and delete run
 * through the base class overrides, with GetModel returning SelectedSLC.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using Mode = LormeNix.Foundation.UI.ViewModel.Mode;
using Res = LormeNix.Infrastructure.Resources.Resource;
using CommonRes = LormeNix.Common.Resources.Resource;
using MessageBoxEx = LormeNix.Foundation.UI.Controls.MessageBoxEx;
using Prism.Commands;

namespace LormeNix.Common.UI.UserControls.SelectionLists
{
    public partial class SelectionListsUCViewModel : DeletableBaseViewModel, IViewAware<ISelectionListsUCView>, IViewModel
    {
        #region Private Fields

        private bool _isViewEnabled = true;

        private bool _isEditDeleteEnabled = true;

        /// <summary>
        /// The view receives this view model in the constructor and is later checked for IsLoaded
        /// before data type changes are handled.
        /// </summary>
        private readonly ISelectionListsUCView _view;

        /// <summary>
        /// Wraps _selectionListCategoryList. Its Filter is replaced on every level change, so Count
        /// and CurrentItem refer only to the categories the current level shows.
        /// </summary>
        private readonly ListCollectionView _selectionListCategoryListView;

        /// <summary>
        /// Filled with Clone results of the cached categories. RefreshSelectionListCategories later
        /// merges into it by Id rather than replacing it.
        /// </summary>
        private readonly ObservableCollection<ApplicationSelectionListCategory> _selectionListCategoryList;

        readonly DelegateCommand _newSelectionListCategoryCommand;

        readonly DelegateCommand _addValueForSLCCommand;

        readonly DelegateCommand _deleteValueFromSLCCommand;

        readonly DelegateCommand _moveUpValueForSLCCommand;

        readonly DelegateCommand _moveDownValueForSLCCommand;

        readonly DelegateCommand _scaleChangedCommand;

        /// <summary>
        /// Rebuilt by RefreshSelectionListValues from SelectedSLC's own item instances. Setting
        /// Value or ItemOrder on an entry therefore writes to the category's items.
        /// </summary>
        private readonly ObservableCollection<ApplicationSelectionListItem> _selectionListValues;

        readonly DelegateCommand<ApplicationSelectionListItem> _numericValueChangedCommand;

        readonly DelegateCommand<SelectionListDefinitionLevel?> _levelChangedCommand;

        /// <summary>
        /// The default collection view of this sequence is observed in the constructor; its current
        /// item is what DataTypes_CurrentChanged reads as the chosen data type.
        /// </summary>
        private readonly IEnumerable<DataType> _dataTypes;

        /// <summary>
        /// Holds the two strings produced by true.ToString() and false.ToString(); the first is the
        /// default value for Boolean items.
        /// </summary>
        private readonly string[] _boolValues;

        /// <summary>
        /// When not null, CanDeleteValue enables deletion only for the value whose Id appears in
        /// this list; when null, this check is skipped.
        /// </summary>
        private List<ApplicationSelectionListItem> _deletableSelectionListValues;

        private SelectionListDefinitionLevel _selectedLevel;

        private ApplicationSelectionListItem _selectedSelectionListValue;

        private ApplicationSelectionListCategory _selectedSLC;

        private bool _displayDecimalPlaces;

        private bool _displayNewDeleteToolbar;

        private bool _hideCategorySelection;

        /// <summary>
        /// True while the SelectedSLC setter swaps categories, so data type notifications raised by
        /// that swap are ignored by DataTypes_CurrentChanged.
        /// </summary>
        private bool _selectedSLCChanging;

        /// <summary>
        /// Suppresses the change-selection prompt in OnSelectionListCategoryChanged while the
        /// current category is being removed.
        /// </summary>
        private bool _deletingCurrentItem;

        /// <summary>
        /// Set when LevelChanged reverts a level switch; the next LevelChanged call only clears it
        /// and returns.
        /// </summary>
        private bool _isLevelChanging;

        private bool _isNameFocused;

        /// <summary>
        /// Display copy of the numeric category's Scale, set by DisplayDecimalPlacesForNumeric.
        /// </summary>
        private int _scale;

        #endregion

        #region CTOR

        public SelectionListsUCViewModel(ISelectionListsUCView view, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _view = view;
            // The view is handed this view model before any command or collection exists.
            _view.ViewModel = this;

            _newSelectionListCategoryCommand = new DelegateCommand(NewSelectionListCategory);
            // The four commands with a CanExecute predicate are re-queried together by
            // UpdateCommands whenever the selected value or list order changes.
            _addValueForSLCCommand = new DelegateCommand(AddValueForSLC, CanAddValue);
            _deleteValueFromSLCCommand = new DelegateCommand(DeleteValueFromSLC, CanDeleteValue);
            _moveUpValueForSLCCommand = new DelegateCommand(MoveUpValueForSLC, CanMoveUp);
            _moveDownValueForSLCCommand = new DelegateCommand(MoveDownValueForSLC, CanMoveDown);
            _scaleChangedCommand = new DelegateCommand(ScaleChanged);
            _numericValueChangedCommand = new DelegateCommand<ApplicationSelectionListItem>(NumericValueChanged);
            _levelChangedCommand = new DelegateCommand<SelectionListDefinitionLevel?>(LevelChanged);

            _dataTypes = ApplicationSelectionListCategoryBC.DataTypes;
            CollectionViewSource.GetDefaultView(_dataTypes).CurrentChanged += DataTypes_CurrentChanged;

            _boolValues = new[] { true.ToString(), false.ToString() };

            List<ApplicationSelectionListCategory> sysCategories = new List<ApplicationSelectionListCategory>();
            // The condition below reduces to !IsPredefined || IsUserExtensible, so predefined
            // categories that are not user-extensible never enter the list.
            foreach (var sysCat in ApplicationSelectionListCategoryManagerBC.GetSystemSelectionListCategories().SourceCollection)
            {
                var category = (ApplicationSelectionListCategory) sysCat;
                if (category != null)
                {
                    // !IsPredefined || (IsPredefined && UserExtensible)
                    if (!category.IsPredefined || (category.IsPredefined && category.IsUserExtensible))
                    {
                        sysCategories.Add((ApplicationSelectionListCategory)category.Clone());
                    }
                }
            }

            // The list is sorted by CategoryName only here; categories added later by
            // RefreshSelectionListCategories or NewSelectionListCategory are appended at the end.
            _selectionListCategoryList = new ObservableCollection<ApplicationSelectionListCategory>(from sl in sysCategories orderby sl.CategoryName select sl);

            _selectionListCategoryListView = new ListCollectionView(_selectionListCategoryList);
            // The handler is attached before the final refresh, so MoveCurrentToFirst inside it
            // already runs OnSelectionListCategoryChanged.
            _selectionListCategoryListView.CurrentChanged += OnSelectionListCategoryChanged;

            _selectionListValues = new ObservableCollection<ApplicationSelectionListItem>();

            // Applies the filter for the initial _selectedLevel and selects the first category
            // that filter shows.
            RefreshSelectionListsForLevelChanged();
        }

        #endregion

        #region Properties

        public ISelectionListsUCView View
        {
            get
            {
                return _view;
            }
        }


        public ApplicationSelectionListItem SelectedSelectionListValue
        {
            get
            {
                return _selectedSelectionListValue;
            }
            set
            {
                // Commands are re-queried only when SetObject reports a changed value.
                if(SetObject(ref _selectedSelectionListValue, value, () => SelectedSelectionListValue))
                {
                    UpdateCommands();
                }
            }
        }

        public bool IsNameFocused
        {
            get
            {
                return _isNameFocused;
            }
            set
            {
                Set(ref _isNameFocused, value, () => IsNameFocused);
            }
        }

        public string[] BoolValues
        {
            get
            {
                return _boolValues;
            }
        }

        public SelectionListDefinitionLevel SelectedLevel
        {
            get
            {
                return _selectedLevel;
            }
            set
            {
                // Assigning the same level does nothing; a different level reloads the categories,
                // swaps the filter and selects the first visible category.
                if (_selectedLevel != value)
                {
                    _selectedLevel = value;
                    OnPropertyChanged(() => SelectedLevel);
                    RefreshSelectionListsForLevelChanged();
                }
            }
        }

        public ListCollectionView SelectionListCategoryListView
        {
            get
            {
                return _selectionListCategoryListView;
            }
        }

        public ObservableCollection<ApplicationSelectionListCategory> SelectionListCategoryList
        {
            get
            {
                return _selectionListCategoryList;
            }
        }

        public bool EnableMode
        {
            get
            {
                // False when nothing is selected, when the category is predefined, or when the
                // filtered view is empty. At System level every visible category is predefined, so
                // this is false there.
                if(SelectedSLC == null ||
                   SelectedSLC.IsPredefined ||
                   SelectionListCategoryListView.Count == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public ICommand NewSelectionListCategoryCommand
        {
            get
            {
                return _newSelectionListCategoryCommand;
            }
        }

        public ICommand AddValueForSLCCommand
        {
            get
            {
                return _addValueForSLCCommand;
            }
        }

        public ICommand DeleteValueFromSLCCommand
        {
            get
            {
                return _deleteValueFromSLCCommand;
            }
        }

        public ICommand MoveUpValueForSLCCommand
        {
            get
            {
                return _moveUpValueForSLCCommand;
            }
        }

        public ICommand MoveDownValueForSLCCommand
        {
            get
            {
                return _moveDownValueForSLCCommand;
            }
        }

        public ICommand ScaleChangedCommand
        {
            get
            {
                return _scaleChangedCommand;
            }
        }

        public ICommand NumericValueChangedCommand
        {
            get
            {
                return _numericValueChangedCommand;
            }
        }

        public ICommand LevelChangedCommand
        {
            get
            {
                return _levelChangedCommand;
            }
        }

        public ApplicationSelectionListCategory SelectedSLC
        {
            get
            {
                return _selectedSLC;
            }
            set
            {
                // The flag is raised before the change notification, so data type updates caused
                // by the new category do not reach DataTypes_CurrentChanged; it is cleared before
                // UpdateCommands runs.
                if(_selectedSLC != value)
                {
                    _selectedSLC = value;
                    _selectedSLCChanging = true;
                    OnPropertyChanged(() => SelectedSLC);

                    EnableDisableForSelectedCategory();
                    RefreshSelectionListValues();
                    // Selects the first value in ItemOrder order, or null when the category has no
                    // items.
                    SelectedSelectionListValue = SelectionListValues.FirstOrDefault();
                    _selectedSLCChanging = false;

                    UpdateCommands();
                }
            }
        }

        public bool DisplayDecimalPlaces
        {
            // Read-only to bindings; DisplayDecimalPlacesForNumeric writes the field and raises
            // the change itself.
            get
            {
                return _displayDecimalPlaces;
            }
        }

        public bool DisplayNewDeleteToolbar
        {
            get
            {
                return _displayNewDeleteToolbar;
            }
            // False at System level and true at other levels, as set by
            // RefreshSelectionListsForLevelChanged.
            private set
            {
                Set(ref _displayNewDeleteToolbar, value, () => DisplayNewDeleteToolbar);
            }
        }

        public bool HideCategorySelection
        {
            get
            {
                return _hideCategorySelection;
            }
            set 
            { 
                Set(ref _hideCategorySelection, value, () => HideCategorySelection); 
            }
        }

        public List<ApplicationSelectionListItem> DeletableSelectionListValues
        {
            get { return _deletableSelectionListValues; }
            set { _deletableSelectionListValues = value; }
        }

        public ObservableCollection<ApplicationSelectionListItem> SelectionListValues
        {
            get
            {
                return _selectionListValues;
            }
        }

        /// <summary>
        /// Only shown to the user; ScaleChanged and GetValue format values with SelectedSLC.Scale,
        /// not with this property.
        /// </summary>
        public int Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                Set(ref _scale, value, () => Scale);
            }
        }

        public bool IsViewEnabled
        {
            get 
            {
                return _isViewEnabled;
            }
            private set
            {
                Set(ref _isViewEnabled, value, () => IsViewEnabled);
            }
        }

        /// <summary>
        /// Follows whether SelectedSLC is null, as set by EnableDisableForSelectedCategory.
        /// </summary>
        public bool IsEditDeleteEnabled
        {
            get 
            {
                return _isEditDeleteEnabled;
            }
            private set
            {
                Set(ref _isEditDeleteEnabled, value, () => IsEditDeleteEnabled);                
            }
        }

        public IEnumerable<DataType> DataTypes
        {
            get 
            { 
                return _dataTypes; 
            }
        }

        #endregion

        #region Functions

        public override void DiscardChanges()
        {
            // With no selected category there is nothing to reset.
            if (SelectedSLC != null)
            {
                // Loads the stored state of the same category by Id from its manager.
                var oldSelctionListCategory = ((ApplicationSelectionListCategoryManagerBC)ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()).Get(SelectedSLC.Id) as ApplicationSelectionListCategory;
                if (oldSelctionListCategory != null)
                {
                    //To reset any changes of the SelectedSLC object, I have to Deep Copy it with the old one.
                    ManagerBCHelper.DeepCopy(oldSelctionListCategory, SelectedSLC, EntityCacheFactory.Instance.GetCache<ApplicationSelectionListCategory>());
                    // The deep copy replaces the state of the existing SelectedSLC instance, so
                    // the list, its view and the binding keep pointing at the same object.
                    RefreshSelectionListValues();
                    SelectedSelectionListValue = SelectionListValues.FirstOrDefault();
                }
                else
                {
                    // When the manager returns no stored category, the category is removed from
                    // the list and another one is selected.
                    RemoveSelectionListCategory();
                }
            }
        }

        public void RefreshSelectionListCategories()
        {
            // The values shown belong to the old category state and are cleared before the
            // category list changes underneath them.
            _selectionListValues.Clear();

            //To refresh the cache
            ((ApplicationSelectionListCategoryManagerBC)ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()).GetAllItems(null, Guid.Empty, null);

            // The filter matches the constructor's, but the cached objects are only compared by Id
            // here; clones are made for new entries only.
            IList<ApplicationSelectionListCategory> sysCategories = new List<ApplicationSelectionListCategory>();
            foreach (var sysCat in ApplicationSelectionListCategoryManagerBC.GetSystemSelectionListCategories().SourceCollection)
            {
                var category = (ApplicationSelectionListCategory)sysCat;
                if (category != null)
                {
                    // !IsPredefined || (IsPredefined && UserExtensible)
                    if (!category.IsPredefined || (category.IsPredefined && category.IsUserExtensible))
                    {
                        sysCategories.Add(category);
                    }
                }
            }

            #region Add new System Selection Categories

            // Merges by Id so categories already in the list keep their instance and any unsaved
            // edits. For example, list {A, B} with source {B, C} becomes {B, C}: C is cloned and
            // added, and A is removed.
            IList<ApplicationSelectionListCategory> addSLC = new List<ApplicationSelectionListCategory>();
            foreach (ApplicationSelectionListCategory sysSlc in sysCategories)
            {
                if (!_selectionListCategoryList.Any(i => i.Id.Equals(sysSlc.Id)))
                {
                    addSLC.Add(sysSlc);
                }
            }

            foreach (ApplicationSelectionListCategory slc in addSLC)
            {
                ApplicationSelectionListCategory newSlc = slc.Clone() as ApplicationSelectionListCategory;
                _selectionListCategoryList.Add(newSlc);
            }

            #endregion

            #region Remvove deleted System Selection Categories

            // Removals are collected first because removing from _selectionListCategoryList while
            // enumerating it would throw InvalidOperationException.
            IList<ApplicationSelectionListCategory> removeSlc = new List<ApplicationSelectionListCategory>();
            foreach (ApplicationSelectionListCategory slc in _selectionListCategoryList)
            {
                if (!sysCategories.Any(i => i.Id.Equals(slc.Id)))
                {
                    removeSlc.Add(slc);
                }
            }

            foreach (ApplicationSelectionListCategory slc in removeSlc)
            {
                _selectionListCategoryList.Remove(slc);
            }

            #endregion

            RefreshSelectionListValues();
        }

        protected override ResultInfo DoSave()
        {
            ResultInfo resultInfo;
            // Only the ProductCategory category has the rule that at least one value must stay
            // active.
            if (SelectedSLC.Id == ApplicationSelectionListCategoryBC.GetGuid(ApplicationSelectionListCategoryType.ProductCategory))
            {
                if (SelectionListValues.Any(x => x.IsActive))
                {
                    resultInfo = base.DoSave();
                }
                else
                {
                    // When every value is inactive, nothing is saved: the edits are reverted,
                    // HasChanges is cleared and a broken rule keyed
                    // SelectionLists_CannotMakeAllInactiveWarning is returned.
                    DiscardChanges();
                    RefreshSelectionListValues();
                    HasChanges = false;

                    var brokenRules = new List<BrokenRule> { new BrokenRule("SelectionLists_CannotMakeAllInactiveWarning") };
                    resultInfo = new ResultInfo(brokenRules);
                }
            }
            else
            {
                resultInfo = base.DoSave();
            }

            return resultInfo;
        }

        protected override object GetModel()
        {
            // Supplies SelectedSLC as the model object for the base view model.
            return SelectedSLC;
        }

        private void UpdateCommands()
        {
            // Move, add and delete availability depends on the selected value and list contents,
            // so all four commands are re-queried together.
            _moveDownValueForSLCCommand.RaiseCanExecuteChanged();
            _moveUpValueForSLCCommand.RaiseCanExecuteChanged();
            _addValueForSLCCommand.RaiseCanExecuteChanged();
            _deleteValueFromSLCCommand.RaiseCanExecuteChanged();
        }

        private void RefreshSelectionListsForLevelChanged()
        {
            // Reloads and merges the category list first, so the filter set below applies to
            // current data.
            RefreshSelectionListCategories();

            if (_selectedLevel == SelectionListDefinitionLevel.System)
            {
                // Setting Filter refreshes the ListCollectionView, so Count below reflects only
                // the categories this level shows.
                SelectionListCategoryListView.Filter = FilterSystemCategories;
                DisplayNewDeleteToolbar = false;
            }
            else
            {
                SelectionListCategoryListView.Filter = FilterUserCategories;
                DisplayNewDeleteToolbar = true;
            }

            // RefreshSelectedSLC reads the view after the filter is in place.
            RefreshSelectedSLC();
            // Raised even when the level did not change, so bindings reread it after the reload.
            OnPropertyChanged(() => SelectedLevel);
        }

        private void OnSelectionListCategoryChanged(object sender, EventArgs e)
        {
            // DisplayDecimalPlacesForNumeric is given the new category before SelectedSLC follows
            // it, which is why it takes the category as an argument.
            ApplicationSelectionListCategory selectedCategory = (ApplicationSelectionListCategory)SelectionListCategoryListView.CurrentItem;

            if (selectedCategory != null)
            {
                DisplayDecimalPlacesForNumeric(selectedCategory);

                // Reacts only to a real switch and never while the current category is being
                // removed.
                if (SelectedSLC != selectedCategory && !_deletingCurrentItem)
                {
                    // When CancelChanges returns true, the view's current item is moved back to
                    // SelectedSLC and the switch is abandoned.
                    if (CancelChanges())
                    {
                        SelectionListCategoryListView.MoveCurrentTo(SelectedSLC);
                        return;
                    }

                    SelectedSLC = selectedCategory; //Re-set SelectedSLC cause after discard it changed too
                    // Switching to another category always leaves the view in View mode.
                    Mode = Mode.View;
                }
            }
        }

        private void RefreshSelectionListValues()
        {
            // Leaves the list empty when there is no category, or when its item collection is null
            // or empty.
            _selectionListValues.Clear();

            if (SelectedSLC != null && SelectedSLC.ApplicationSelectionListItems != null && SelectedSLC.ApplicationSelectionListItems.Count > 0)
            {
                // Ordered by ItemOrder, so items stored with orders 2, 0, 1 are shown in the order
                // 0, 1, 2.
                foreach (ApplicationSelectionListItem item in from item in SelectedSLC.ApplicationSelectionListItems orderby item.ItemOrder select item)
                {
                    _selectionListValues.Add(item);
                }
            }
        }

        private void RefreshSelectedSLC()
        {
            // Count is that of the filtered view, so an empty result for the current level selects
            // nothing.
            if (_selectionListCategoryListView.Count > 0)
            {
                // Moving to the first item raises CurrentChanged; the assignment after it makes
                // sure SelectedSLC matches the view's current item.
                _selectionListCategoryListView.MoveCurrentToFirst();
                SelectedSLC = (ApplicationSelectionListCategory)SelectionListCategoryListView.CurrentItem;
            }
            else
            {
                SelectedSLC = null;
            }

            // EnableMode depends on both the selection and the view count, which can change here.
            OnPropertyChanged(() => EnableMode);
        }

        private bool FilterSystemCategories(object obj)
        {
            bool retVal = false;
            ApplicationSelectionListCategory cat = (ApplicationSelectionListCategory)obj;
            // System level shows only predefined categories that users may extend.
            if (cat.IsPredefined && cat.IsUserExtensible)
            {
                retVal = true;
            }

            return retVal;
        }

        private bool FilterUserCategories(object obj)
        {
            bool retVal = false;
            ApplicationSelectionListCategory cat = (ApplicationSelectionListCategory)obj;
            // User level shows only non-predefined, user-extensible categories. A loaded category
            // that is not predefined and not extensible matches neither filter.
            if (!cat.IsPredefined && cat.IsUserExtensible)
            {
                retVal = true;
            }

            return retVal;
        }

        #region Delete Functionality

        protected override ResultInfo DoDelete()
        {
            ResultInfo resultInfo = ResultInfo.ValidResult;

            // IsCategoryInCache also raises _deletingCurrentItem. When the category is not in the
            // cache, base.DoDelete is not called and a valid result is returned.
            if(IsCategoryInCache())
            {
                resultInfo = base.DoDelete();
                if (resultInfo.HasError)
                {
                    // A failed delete leaves the category in the list, so the removal guard is
                    // cleared here.
                    _deletingCurrentItem = false;
                }
            }

            return resultInfo;
        }

        protected override void PostDelete(ResultInfo resultInfo)
        {
            if(!resultInfo.HasError)
            {
                // Only a successful delete removes the category from the list and moves the
                // selection on.
                RemoveSelectionListCategory();
            }

            base.PostDelete(resultInfo);
        }

        protected override MessageBoxEx.ResultValue DisplayDeleteConfirmation()
        {
            return MessageBoxEx.ShowWarningMessage(CommonRes.SelectionLists_DeleteCategoryWarning);
        }

        #endregion

        private void NewSelectionListCategory()
        {
            // The short-circuit skips the pending-changes prompt when nothing is selected;
            // otherwise a new category is created only when CancelChanges returns false.
            if (SelectedSLC == null || !CancelChanges())
            {
                ApplicationSelectionListCategory newSelectionListCategory = new ApplicationSelectionListCategory();

                // New categories are Text, not predefined and user-extensible, which is the
                // combination FilterUserCategories shows.
                newSelectionListCategory.DataType = DataType.Text;
                newSelectionListCategory.IsPredefined = false;
                newSelectionListCategory.IsUserExtensible = true;

                SelectionListCategoryList.Add(newSelectionListCategory);
                SelectedSLC = newSelectionListCategory;
                SelectionListCategoryListView.MoveCurrentTo(SelectedSLC);
                OnPropertyChanged(() => EnableMode);
                Mode = Mode.AddNew;
                // Marks the new category as pending, so it goes through save or discard like other
                // edits.
                HasChanges = true;
                IsNameFocused = true;
            }
        }

        private void DataTypes_CurrentChanged(object sender, EventArgs e)
        {
            // Ignored before the view is loaded and while SelectedSLC is switching, when the data
            // type control changes only to follow the category.
            if (_view.IsLoaded && !_selectedSLCChanging)
            {
                ICollectionView items = (ICollectionView)sender;
                DataType selectedDataType = (DataType)items.CurrentItem;
                if (SelectedSLC != null &&
                    SelectedSLC.ApplicationSelectionListItems != null &&
                    SelectedSLC.DataType != selectedDataType)
                {
                    if (SelectedSLC.ApplicationSelectionListItems.Count > 0)
                    {
                        // The type of a category with values changes only after confirmation,
                        // because the change deletes every value.
                        MessageBoxEx.ResultValue result = MessageBoxEx.ShowDeleteConfirmationMessage(CommonRes.SelectionLists_DeleteItemsConfirmMsg);

                        if (result == MessageBoxEx.ResultValue.Yes)
                        {
                            ChangedDataTypeAndItems(selectedDataType, true);
                        }
                        else if ((result == MessageBoxEx.ResultValue.Cancel))
                        {
                            // On Cancel, the category is re-announced and the data types view
                            // refreshed so the control shows the category's unchanged type again;
                            // any other answer besides Yes leaves the type unchanged.
                            OnPropertyChanged(() => SelectedSLC);
                            items.Refresh();
                        }
                    }
                    else //must remove all validation erorrs 
                    {
                        // With no values there is nothing to delete; only stale validation errors
                        // are dropped before the type is set.
                        Validator.RemoveAllErrors();
                        SelectedSLC.DataType = selectedDataType;
                    }
                }

                // Values are rebuilt and the first one selected whatever path was taken above.
                RefreshSelectionListValues();
                SelectedSelectionListValue = SelectionListValues.FirstOrDefault();
                DisplayDecimalPlacesForNumeric(SelectedSLC);
            }
        }

        /// <summary>
        /// Uses the argument's scale, so it works before SelectedSLC follows the argument.
        /// </summary>
        private void DisplayDecimalPlacesForNumeric(ApplicationSelectionListCategory selectedCategory)
        {
            // A null category changes nothing and raises no notification.
            if (selectedCategory != null)
            {
                if (selectedCategory.DataType.Equals(DataType.Numeric))
                {
                    _displayDecimalPlaces = true;
                    Scale = selectedCategory.Scale;
                }
                else
                {
                    // For non-numeric types, Scale keeps its previous value; only the visibility
                    // flag changes.
                    _displayDecimalPlaces = false;
                }

                OnPropertyChanged(() => DisplayDecimalPlaces);
            }
        }

        private void ChangedDataTypeAndItems(DataType type, bool removeAllItems)
        {
            List<ApplicationSelectionListItem> deleteValues = new List<ApplicationSelectionListItem>();

            // With removeAllItems every item of the category is deleted; otherwise only the
            // selected value, and nothing when no value is selected.
            if (removeAllItems)
            {
                deleteValues.AddRange(SelectedSLC.ApplicationSelectionListItems);
            }
            else if(SelectedSelectionListValue != null)
            {
                deleteValues.Add(SelectedSelectionListValue);
            }

            ApplicationSelectionListItemManagerBC itemManagerBC = (ApplicationSelectionListItemManagerBC)ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            itemManagerBC.DeleteValue(deleteValues, SelectedSLC);

            // Validation errors are cleared only when the type really changes; the call from
            // DeleteValueFromSLC passes the current type, so that path skips this step.
            if (SelectedSLC.DataType != type)
            {
                Validator.RemoveAllErrors();
                SelectedSLC.DataType = type;
            }

            if (removeAllItems)
            {
                // After all items are removed, a numeric category falls back to 2 decimal places.
                SetDefaultDecimalPlaces();
            }
        }

        private string GetValue(object parameter)
        {
            // A null parameter becomes a null string, which fails TryParse, so the result is null.
            string strValue = parameter == null ? null : parameter.ToString();
            string computedValue = null;

            decimal value;
            int scale = SelectedSLC.Scale;
            if (decimal.TryParse(strValue, out value))
            {
                // Both decimal.TryParse and StringToNumberHelper.StringToNumber, using the
                // category scale, must succeed; otherwise the result is null and the caller writes
                // null into the item.
                if (StringToNumberHelper.StringToNumber(strValue, scale, out value))
                {
                    // The pattern has one zero per decimal place. For scale 2 it is
                    // "#,##0.00;-#,##0.00", so a parsed 1234.5 becomes "1,234.50" under an
                    // invariant-style culture.
                    computedValue = value.ToString(string.Format("#,##0.{0};-#,##0.{0}", new string('0', scale)));
                }
            }

            return computedValue;
        }

        private void LevelChanged(SelectionListDefinitionLevel? selectedLevel)
        {
            // Swallows the one call that follows a reverted level switch and resets the flag for
            // later calls.
            if (_isLevelChanging)
            {
                _isLevelChanging = false;
                return;
            }

            // When a category is selected and CancelChanges returns true, the bound control is
            // told to reread the unchanged level and the next call is ignored.
            if (SelectedSLC != null && SelectionListCategoryList.Count > 0 && CancelChanges())
            {
                OnPropertyChanged(() => SelectedLevel);
                _isLevelChanging = true;
            }
            else
            {
                // Any other case applies the chosen level; the argument must not be null here.
                SelectedLevel = selectedLevel.Value;
                return;
            }
        }

        private void NumericValueChanged(ApplicationSelectionListItem selectedItem)
        {
            // Replaces the typed value with its formatted form, or with null when it does not
            // parse.
            selectedItem.Value = GetValue(selectedItem.Value);
        }

        private void EnableDisableForSelectedCategory()
        {
            if (_selectedSLC == null)
                IsEditDeleteEnabled = false;
            else
            {
                IsEditDeleteEnabled = true;
            }
        }

        private void ScaleChanged()
        {
            // Expects ApplicationSelectionListItems to be non-null whenever a category is
            // selected; each value is reformatted to the category's current Scale.
            if (SelectedSLC != null && SelectedSLC.ApplicationSelectionListItems.Count > 0)
            {
                foreach (var item in SelectedSLC.ApplicationSelectionListItems)
                {
                    item.Value = GetValue(item.Value);
                }
            }
        }

        private bool CanAddValue()
        {
            // Adding needs a selected category in a non-empty list.
            return SelectionListCategoryList.Count > 0 && SelectedSLC != null;
        }

        private void CorrectItemOrder()
        {
            // Renumbers ItemOrder to list positions, so orders 3, 7, 9 become 0, 1, 2.
            foreach (ApplicationSelectionListItem item in SelectionListValues)
            {
                item.ItemOrder = SelectionListValues.IndexOf(item);
            }
        }

        private void SetDefaultValue(ApplicationSelectionListItem item, DataType itemDataType)
        {
            switch (itemDataType)
            {
                // Boolean items start as the first entry of BoolValues, the true string.
                case DataType.Boolean:
                    item.Value = BoolValues[0].ToString();
                    break;
                case DataType.Date:
                    // Dates start as today's date in the current culture's short date format.
                    item.Value = DateTime.Now.ToShortDateString();
                    break;
                case DataType.Text:
                case DataType.Numeric:
                    item.Value = string.Empty;
                    break;
                // Any other data type starts as "0".
                default:
                    item.Value = "0";
                    break;
            }
        }

        private void SetDefaultDecimalPlaces()
        {
            // Only numeric categories get the default of 2 decimal places.
            if(SelectedSLC.DataType.Equals(DataType.Numeric))
            {
                SelectedSLC.Scale = 2;
            }
        }

        private bool CanDeleteValue()
        {
            bool result = true;

            // Deletion needs a selected value that is not restricted from deletion.
            if (SelectionListValues.Count == 0 || SelectedSelectionListValue == null ||
                SelectedSelectionListValue.Restrictions.IsRestricted(ApplicationSelectionListItemRestrictions.Delete))
            {
                result = false;
            }
            // Prevent user from deleting last Active Value if ListType is set to LineItemType
            else if(DeletableSelectionListValues != null &&
                    !DeletableSelectionListValues.Any(sli => sli.Id == SelectedSelectionListValue.Id))
            {
                result = false;
            }

            return result;
        }

        private void DeleteValueFromSLC()
        {
            // Nothing happens when no value is selected.
            if (SelectedSelectionListValue != null)
            {
                // The index is taken before the delete so the selection can land on the same
                // position afterwards.
                int currentIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);

                // The value must be locked for editing first; otherwise a locked-entity message is
                // shown and nothing is deleted.
                if (LockHelper.LockEntity(SelectedSelectionListValue.Id, string.Empty).IsEditLock)
                {
                    MessageBoxEx.ResultValue result = MessageBoxEx.ShowDeleteConfirmationMessage(CommonRes.SelectionLists_DeleteConfirmMsg);
                    if (result == MessageBoxEx.ResultValue.Yes)
                    {
                        // The value is deleted through CommonService, then removed from the
                        // category by ChangedDataTypeAndItems with the unchanged type.
                        ResultInfo deleted = (new CommonService()).Delete(SelectedSelectionListValue);
                        if (deleted.HasError == false)
                        {
                            ChangedDataTypeAndItems(SelectedSLC.DataType, false);

                            RefreshSelectionListValues();

                            // Keeps the same position, or the one before it when the last entry
                            // was deleted. With 3 values, deleting index 2 selects index 1;
                            // deleting index 0 selects the new index 0.
                            if (SelectionListValues.Count > 0)
                            {
                                if (currentIndex < SelectionListValues.Count)
                                {
                                    SelectedSelectionListValue = SelectionListValues[currentIndex];
                                }
                                else
                                {
                                    SelectedSelectionListValue = SelectionListValues[currentIndex - 1];
                                }
                            }
                            else
                            {
                                SelectedSelectionListValue = null;
                            }

                            // Re-announces the category so bindings reread its changed items.
                            OnPropertyChanged(() => SelectedSLC);
                        }
                        else
                        {
                            MessageBoxEx.ShowErrorMessages(Res.System_Error_DeletingData, deleted.Errors);
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(GlobalResources.GetString("System_LockedEntity"), string.Empty));
                }
            }
        }

        private bool CanMoveUp()
        {
            // IndexOf returns -1 for a null or missing selection, so moving up is disabled then.
            return _selectionListValues.IndexOf(SelectedSelectionListValue) > 0;
        }

        private void MoveUpValueForSLC()
        {
            int itemIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);
            if (itemIndex > 0)
            {
                SwapSelectionListValues(itemIndex, itemIndex - 1);
            }
        }

        private bool CanMoveDown()
        {
            return _selectionListValues.IndexOf(SelectedSelectionListValue) < SelectionListValues.Count - 1;
        }

        private void MoveDownValueForSLC()
        {
            int itemIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);
            if (itemIndex < (SelectionListValues.Count - 1))
            {
                SwapSelectionListValues(itemIndex, itemIndex + 1);
            }
        }

        /// <summary>
        /// CorrectItemOrder first makes each ItemOrder equal its position, so the swap below keeps
        /// orders consistent. For X(0), Y(1) and a move up of Y, Move(1, 0) gives Y, X; the
        /// ItemOrder values are then swapped, giving Y(0), X(1).
        /// </summary>
        private void SwapSelectionListValues(int indexA, int indexB)
        {
            CorrectItemOrder();

            _selectionListValues.Move(indexA, indexB);
            int orderIndex = _selectionListValues[indexA].ItemOrder;
            _selectionListValues[indexA].ItemOrder = _selectionListValues[indexB].ItemOrder;
            _selectionListValues[indexB].ItemOrder = orderIndex;

            // The selected value's position changed, so move availability is re-queried.
            UpdateCommands();
            
            HasChanges = true;
        }

        private bool IsCategoryInCache()
        {
            bool result = false;

            // The flag is set here and not cleared in this method. It stays set until
            // RemoveSelectionListCategory or a failed DoDelete clears it, so the removal from the list does not trigger
            // the change-selection prompt in OnSelectionListCategoryChanged.
            _deletingCurrentItem = true;

            // The category counts as deletable only when the entity cache holds an entry for its
            // Id.
            if (EntityCacheFactory.Instance.GetCache<ApplicationSelectionListCategory>().GetValue(SelectedSLC.Id) != null)
            {
                result = true;
            }

            return result;
        }

        private void RemoveSelectionListCategory()
        {
            // Removing the current item moves the view's current item; the flag keeps
            // OnSelectionListCategoryChanged from prompting or reselecting during that.
            _deletingCurrentItem = true;
            SelectionListCategoryList.Remove(SelectedSLC);
            _deletingCurrentItem = false;

            // When the list becomes empty, the selection is cleared and the list is reloaded from
            // the cached categories.
            if (SelectionListCategoryList.Count == 0)
            {
                SelectedSLC = null;
                RefreshSelectionListCategories();
            }
            else
            {
                // Otherwise the selection follows whichever item the view made current after the
                // removal.
                SelectedSLC = (ApplicationSelectionListCategory)SelectionListCategoryListView.CurrentItem;
            }
        }

        #endregion
    }
}
