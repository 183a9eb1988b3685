using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Composer;
using LormeNix.Reporting.ViewModel.Designer;

namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// View model for control used for select first or second reporting entity (output scheme, report or report block). 
    /// This includes selection of particular type (if allowed), category and particular item to be used in the report.
    /// </summary>
    public class ReportingItemSelectionUCViewModel : BaseViewModel, IFusionInjectionViewModel, ICleanupable
    {
        #region Fields

        // view model identity for fusion injection
        private string _viewModelIdentity = string.Empty;

        // reports whose settings have been modified (by report id)
        private Dictionary<Guid, bool> _reportHasSettingsModification = new Dictionary<Guid, bool>();

        // flag - show all items (categories with reporting items), it is allowed if only one type of reporting items is managed (set in constructor)
        private bool _showAll;

        // flag - show images of categories in categories list (images are shown by default)
        private bool _showCategoryImages;

        // flags marking if multi selection is allowed on items lists
        private bool _allowFirstTypeMultiSelection;
        private bool _allowSecondTypeMultiSelection;

        // reporting item descriptors, those descriptors are created from so called reporting entities, it is what is shown to the user
        private ObservableCollection<ReportingItemDescriptor> _reportingItemDescriptors;

        // currently selected reporting item descriptors
        private List<ReportingItemDescriptor> _selectedReportingItems;

        // independent source of categories for the first type
        private List<ReportingItemCategoryDescriptor> _originalFirstTypeCategoryDescriptors;

        // independent source of categories for the second type
        private List<ReportingItemCategoryDescriptor> _originalSecondTypeCategoryDescriptor;

        // categories of reporting item descriptors (grouping of items)
        private List<ReportingItemCategoryDescriptor> _selectedCategoryDescriptors;

        // current categories of reporting item descriptors (grouping items of currently selected type)
        private List<ReportingItemCategoryDescriptor> _currentCategoryDescriptors;

        // collection view to sort categories in UI
        private ListCollectionView _viewCategoryDescriptors;

        // first (and default) type of selectable reporting item (report, report block, output scheme)
        private ReportingItemType? _firstType;

        // second type of selectable reporting item (report, report block, output scheme)
        private ReportingItemType? _secondType;

        // label for first reporting item type (shown in selection type radio buttons)
        private string _firstTypeLabel;

        // label for second reporting item type (shown in selection type radio buttons)
        private string _secondTypeLabel;

        // flag - force initial selection of first selectable reporting item
        private bool _firstSelectionRequired;

        // indicates currently displayed reporting item with possible values: null - no meaning, true - first type displayed, false - second type displayed
        private bool? _isDisplayingFirstType;

        // flag indicates if selection type is enabled
        private bool _isSelectionTypeEnabled;

        // flag - handling category change event (set in OnSelectedCategoryChanged and ShowAll, handled in OnItemsSelectionChanged)
        private bool _isCategoryChanged;

        // flag - handling special case when category selection is refreshed during category list change (listbox does not support binding of selected items)
        private bool _isCategoryListRefreshed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingItemSelectionUCViewModel"/> class.
        /// </summary>
        /// <param name="firstType">First type of reporting item.</param>
        /// <param name="secondType">Second type of reporting item.</param>
        /// <param name="firstTypeCategories">Categories withing the first type.</param>
        /// <param name="secondTypeCategories">Categories withing the second type.</param>
        public ReportingItemSelectionUCViewModel(
            ReportingItemType firstType,
            ReportingItemType? secondType,
            IEnumerable<ReportingItemCategoryDescriptor> firstTypeCategories,
            IEnumerable<ReportingItemCategoryDescriptor> secondTypeCategories)
        {
            _reportingItemDescriptors = new ObservableCollection<ReportingItemDescriptor>();
            _selectedCategoryDescriptors = new List<ReportingItemCategoryDescriptor>();
            _selectedReportingItems = new List<ReportingItemDescriptor>();
            _firstSelectionRequired = true; // required when update is needed

            _firstType = firstType;
            _secondType = secondType;

            // The resource key is "SelectionItemType_" followed by the enum member name, so
            // renaming a member requires renaming its resource.
            _firstTypeLabel = ReportingResourceHelper.GetResourceString("SelectionItemType_" + firstType.ToString());
            _secondTypeLabel = secondType.HasValue ? ReportingResourceHelper.GetResourceString("SelectionItemType_" + secondType.ToString()) : string.Empty;

            // The category sources are copied, so later changes to the caller's collections do not
            // reach this instance.
            _originalFirstTypeCategoryDescriptors = (firstTypeCategories == null) ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(firstTypeCategories);
            _originalSecondTypeCategoryDescriptor = (secondTypeCategories == null) ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(secondTypeCategories);

            SelectedCategoryChangedCommand = new DelegateCommand(OnSelectedCategoryChanged);
            ItemsSelectionChangedCommand = new DelegateCommand(OnItemsSelectionChanged);

            _isSelectionTypeEnabled = true;
            if (!secondType.HasValue)
            {
                // second type is not specified, ignore everything related (radio button and first type of categories since they are the same)
                IsDisplayingFirstType = true; // force update of internal collections
                _isSelectionTypeEnabled = false;
            }

            // The handler is attached to a static event, so the manager keeps this instance alive
            // until Cleanup detaches it.
            ReportingUpdateManager.ReportingEntityChanged += ReportingEntityChanged;
        }

        #endregion

        #region IFusionInjectionViewModel

        public string FusionInjectionIdentity
        {
            get { return _viewModelIdentity; }
            set { _viewModelIdentity = value; }
        }
        #endregion

        #region Properties

        public bool ShowAll
        {
            get
            {
                return _showAll;
            }
            set
            {
                if (_showAll != value)
                {
                    _showAll = value;
                    _isCategoryChanged = true;
                    // Setting this makes the listbox selection events caused by the category
                    // refresh be absorbed, instead of being treated as user edits.
                    _isCategoryListRefreshed = true;

                    if (_showAll)
                    {
                        // remember current selections
                        List<ReportingItemDescriptor> selectedReportingItems = new List<ReportingItemDescriptor>(_selectedReportingItems);

                        // switch off ALL currently selected categories and turn ON all categories in current type list
                        _selectedCategoryDescriptors.Clear();
                        // Under ShowAll the selected list holds every category of the current
                        // type. The IsSelected flags are not changed here.
                        _selectedCategoryDescriptors.AddRange(_currentCategoryDescriptors);

                        // update reporting items list
                        CreateReportingItemsList();

                        // restore remembered items selection
                        if (selectedReportingItems != null)
                        {
                            _selectedReportingItems.Clear();
                            _selectedReportingItems.AddRange(selectedReportingItems);
                        }
                    }
                    else
                    {
                        // recalculate selected reporting items (include all categories changes)
                        if (_selectedReportingItems != null && _selectedReportingItems.Count > 0)
                        {
                            // save current selection
                            List<ReportingItemDescriptor> selectedReportingItems = new List<ReportingItemDescriptor>(_selectedReportingItems);

                            // remove all category selections (both selected and current ones)
                            _selectedCategoryDescriptors.Clear();
                            foreach (ReportingItemCategoryDescriptor currentCategoryDescriptor in _currentCategoryDescriptors)
                            {
                                currentCategoryDescriptor.IsSelected = false;
                            }

                            // add categories (in correct sequence, as they appear in current list of categories) with the first selected item found
                            HashSet<Guid> alreadyAddedCategories = new HashSet<Guid>();
                            foreach (ReportingItemDescriptor selectedReportingItem in selectedReportingItems)
                            {
                                ReportingItemCategoryDescriptor relatedCategoryDescriptor = FindFirstCategoryOfItem(selectedReportingItem);

                                if (!alreadyAddedCategories.Contains(relatedCategoryDescriptor.Category.Id))
                                {
                                    alreadyAddedCategories.Add(relatedCategoryDescriptor.Category.Id);
                                    _selectedCategoryDescriptors.Add(relatedCategoryDescriptor);
                                    relatedCategoryDescriptor.IsSelected = true;
                                }
                            }

                            // update reporting items list
                            CreateReportingItemsList();

                            // restore remembered items selection
                            _selectedReportingItems.Clear();
                            _selectedReportingItems.AddRange(selectedReportingItems);
                        }
                    }

                    // Change notification for the category selection is raised only after the item
                    // list and the restored selection are in place.
                    OnNonEntityPropertyChanged("SelectedCategoryDescriptors");
                    OnPropertyChanged("ShowAll");
                }
            }
        }

        public bool ShowCategoryImage
        {
            get
            {
                return _showCategoryImages;
            }
            set
            {
                if (_showCategoryImages != value)
                {
                    _showCategoryImages = value;
                    OnPropertyChanged("ShowCategoryImage");
                }
            }
        }

        public IList<ReportingItemCategoryDescriptor> SelectedCategoryDescriptors
        {
            get
            {
                return _selectedCategoryDescriptors;
            }
        }

        public ListCollectionView ViewCategoryDescriptors
        {
            get
            {
                return _viewCategoryDescriptors;
            }
        }

        public bool IsTypeSelectionAllowed
        {
            get
            {
                // allow if, and only if, both types are specified
                return _firstType.HasValue && _secondType.HasValue;
            }
        }

        public bool IsDisplayingFirstType
        {
            get
            {
                // The null (undecided) state reads as false, i.e. as the second type.
                return _isDisplayingFirstType ?? false;
            }
            set
            {
                // The first assignment always passes while _isDisplayingFirstType is still null,
                // even if the value is false. Later assignments pass only when the value actually
                // changes, and none pass once selection type is disabled.
                if (_isSelectionTypeEnabled && (!_isDisplayingFirstType.HasValue || _isDisplayingFirstType != value))
                {
                    _isDisplayingFirstType = value;
                    // Categories must be rebuilt before the items, because
                    // CreateReportingItemsList reads _selectedCategoryDescriptors.
                    UpdateCategoriesList(null);
                    CreateReportingItemsList();
                    OnPropertyChanged("IsDisplayingFirstType");
                }
            }
        }

        public string FirstTypeLabel
        {
            get { return _firstTypeLabel; }
        }

        public string SecondTypeLabel
        {
            get { return _secondTypeLabel; }
        }

        public bool AllowFirstTypeMultiSelection
        {
            get
            {
                return _allowFirstTypeMultiSelection;
            }
            set
            {
                if (_allowFirstTypeMultiSelection != value)
                {
                    _allowFirstTypeMultiSelection = value;
                    OnPropertyChanged("AllowFirstTypeMultiSelection");
                }
            }
        }

        public bool AllowSecondTypeMultiSelection
        {
            get
            {
                return _allowSecondTypeMultiSelection;
            }
            set
            {
                if (_allowSecondTypeMultiSelection != value)
                {
                    _allowSecondTypeMultiSelection = value;
                    OnPropertyChanged("AllowSecondTypeMultiSelection");
                }
            }
        }

        public ObservableCollection<ReportingItemDescriptor> ReportingItemDescriptors
        {
            get
            {
                return _reportingItemDescriptors;
            }
        }

        public ReportingItemDescriptor SelectedReportingItem
        {
            get
            {
                if (_selectedReportingItems != null && _selectedReportingItems.Count > 0)
                {
                    return _selectedReportingItems[0];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // The old head is removed after the new value is inserted, so the rest of a
                // multi-selection survives. Example: [A, B] set to C gives [C, A, B] and then [C,
                // B]. Setting null removes only the head.
                ReportingItemDescriptor oldSelection = _selectedReportingItems.Count > 0 ? _selectedReportingItems[0] : null;
                // This compares references, so an equal descriptor held as a different instance
                // counts as a change.
                if (value != oldSelection) // handle nullable
                {
                    if (value != null)
                    {
                        // Inserting does not check for duplicates. A value already held further
                        // down the list appears twice.
                        _selectedReportingItems.Insert(0, value);
                    }

                    _selectedReportingItems.Remove(oldSelection);

                    OnPropertyChanged("SelectedReportingItem");
                    OnPropertyChanged("SelectedReportingItems");
                }
            }
        }

        public List<ReportingItemDescriptor> SelectedReportingItems
        {
            get
            {
                return _selectedReportingItems;
            }
            set
            {
                if (_selectedReportingItems != value)
                {
                    // The list is taken by reference, not copied. Later edits made by the caller
                    // or by this class affect both.
                    _selectedReportingItems = value;
                    OnPropertyChanged("SelectedReportingItems");
                    OnPropertyChanged("SelectedReportingItem");
                }
            }
        }

        public ICommand SelectedCategoryChangedCommand
        {
            get;
            private set;
        }

        public ICommand ItemsSelectionChangedCommand
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        public void Cleanup()
        {
            // Detaching must happen when the view is discarded. Otherwise this instance keeps
            // reacting to entity changes and is never released.
            ReportingUpdateManager.ReportingEntityChanged -= ReportingEntityChanged;
        }

        /// <summary>
        /// Gets collection of category ids which are currently selected.
        /// </summary>
        public ICollection<Guid> GetSelectedCategoriesIds()
        {
            // Returns an empty list, never null, when no category is selected.
            List<Guid> selectedCategoryIds = new List<Guid>();
            if (_selectedCategoryDescriptors != null)
            {
                foreach (ReportingItemCategoryDescriptor selectedCategory in _selectedCategoryDescriptors)
                {
                    selectedCategoryIds.Add(selectedCategory.Category.Id);
                }
            }

            return selectedCategoryIds;
        }

        /// <summary>
        /// Finds the first selection category to which provided reporting item descriptor belongs.
        /// </summary>
        public ReportingItemCategoryDescriptor FindFirstSelectedCategory(ReportingItemDescriptor itemDescriptor)
        {
            if (itemDescriptor != null && _selectedCategoryDescriptors != null)
            {
                foreach (ReportingItemCategoryDescriptor categoryDescriptor in _selectedCategoryDescriptors)
                {
                    // The item is matched by reference against the items of each category. The
                    // result follows the order of the selected list, not the display order.
                    if (categoryDescriptor.ItemsInCategory.Contains(itemDescriptor))
                    {
                        return categoryDescriptor;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Updates categories selected item list in case when categories of currently selected type are updated.
        /// </summary>
        /// <param name="newCategoryDescriptors">New categories.</param>
        /// <param name="selectedCategoryId">Selected category id (within new categories).</param>
        /// <param name="selectedReportingItem">Selected category item (within new categories items).</param>
        public void UpdateSourceCategoriesCurrentType(IEnumerable<ReportingItemCategoryDescriptor> newCategoryDescriptors, Guid selectedCategoryId, Guid selectedReportingItem)
        {
            List<Guid> selectedCategories = null;
            // Guid.Empty means no preferred category. The null list passed on then makes the first
            // category the selected one.
            if (selectedCategoryId != Guid.Empty)
            {
                selectedCategories = new List<Guid>();
                selectedCategories.Add(selectedCategoryId);
            }
            UpdateSourceCategoriesCurrentType(newCategoryDescriptors, selectedCategories, selectedReportingItem);
        }

        /// <summary>
        /// Updates categories selected item list in case when categories of currently selected type are updated.
        /// </summary>
        /// <param name="newCategoryDescriptors">New categories.</param>
        /// <param name="selectedCategoryIds">Selected category ids (within new categories).</param>
        /// <param name="selectedReportingItem">Selected category item (within new categories items).</param>
        public void UpdateSourceCategoriesCurrentType(IEnumerable<ReportingItemCategoryDescriptor> newCategoryDescriptors, ICollection<Guid> selectedCategoryIds, Guid selectedReportingItem)
        {
            // The new categories replace the source of whichever type is displayed at call time.
            // An undecided display state replaces the second-type source.
            if (_isDisplayingFirstType ?? false)
            {
                _originalFirstTypeCategoryDescriptors = newCategoryDescriptors == null ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(
                    newCategoryDescriptors);
            }
            else
            {
                _originalSecondTypeCategoryDescriptor = newCategoryDescriptors == null ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(
                    newCategoryDescriptors);
            }

            // The listbox will raise selection events while the category list is replaced. This
            // flag lets OnSelectedCategoryChanged resynchronise the listbox instead of rebuilding
            // the items.
            _isCategoryListRefreshed = true; // handle special case when category selection is refreshed during category list change (listbox does not support binding of selected items)

            UpdateCategoriesList(selectedCategoryIds);
            CreateReportingItemsList();

            // select item if specified
            if (selectedReportingItem != Guid.Empty)
            {
                bool found = false;
                foreach (ReportingItemCategoryDescriptor selectedCategoryDescriptor in _selectedCategoryDescriptors)
                {
                    foreach (ReportingItemDescriptor item in selectedCategoryDescriptor.ItemsInCategory)
                    {
                        if (item.Id == selectedReportingItem)
                        {
                            _selectedReportingItems.Clear();
                            _selectedReportingItems.Add(item);
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        // A match makes the next grid selection callback push this stored
                        // selection back into the grid, instead of taking the grid's selection.
                        _isCategoryChanged = true;
                        break;
                    }
                }
            }

            OnNonEntityPropertyChanged("SelectedReportingItem");
        }

        /// <summary>
        /// Replaces categories selected item list in case when categories of first type is updated.
        /// </summary>
        /// <param name="newCategoryDescriptors">New categories.</param>
        public void ReplaceFirstTypeSourceCategories(IEnumerable<ReportingItemCategoryDescriptor> newCategoryDescriptors)
        {
            _originalFirstTypeCategoryDescriptors = newCategoryDescriptors == null ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(
                    newCategoryDescriptors);
        }

        /// <summary>
        /// Replaces categories selected item list in case when categories of second type is updated.
        /// </summary>
        /// <param name="newCategoryDescriptors">New categories.</param>
        public void ReplaceSecondTypeSourceCategories(IEnumerable<ReportingItemCategoryDescriptor> newCategoryDescriptors)
        {
            _originalSecondTypeCategoryDescriptor = newCategoryDescriptors == null ? new List<ReportingItemCategoryDescriptor>() : new List<ReportingItemCategoryDescriptor>(
                    newCategoryDescriptors);
        }

        public bool HasReportSettingsChanged(Guid reportId)
        {
            bool reportModified = false;
            // A report id that was never recorded leaves the out value false.
            _reportHasSettingsModification.TryGetValue(reportId, out reportModified);
            return reportModified;
        }


        #region ViewModel helpers (public)

        public void RealiseReportTemplates()
        {
            ReportingItemType type;
            if (_isDisplayingFirstType ?? false)
            {
                // A missing type falls back to the enum's default value, and the switch below does
                // nothing for values it does not list.
                type = _firstType ?? default(ReportingItemType);
            }
            else
            {
                type = _secondType ?? default(ReportingItemType);
            }

            switch (type)
            {
                case ReportingItemType.Scheme:
                    RealiseReportTemplates<OutputScheme>();
                    break;
                case ReportingItemType.Report:
                    RealiseReportTemplates<ReportDefinition>();
                    break;
                case ReportingItemType.Block:
                    RealiseReportTemplates<ReportBlock>();
                    break;
                default:
                    return;
            }
        }

        #endregion

        private ReportingItemCategoryDescriptor FindFirstCategoryOfItem(ReportingItemDescriptor item)
        {
            if (item != null && _currentCategoryDescriptors != null)
            {
                foreach (ReportingItemCategoryDescriptor categoryDescriptor in _currentCategoryDescriptors)
                {
                    if (categoryDescriptor.ItemsInCategory.Contains(item))
                    {
                        return categoryDescriptor;
                    }
                }
            }

            return null;
        }

        private void UpdateCategoriesList(ICollection<Guid> selectedCategoryIds)
        {
            // clear current selection
            if (_selectedCategoryDescriptors != null)
            {
                // Stale IsSelected flags are cleared on the previous selection before the list is
                // rebuilt, because the same descriptor instances may reappear in the new list.
                foreach (ReportingItemCategoryDescriptor selectedReportingItem in _selectedCategoryDescriptors)
                {
                    selectedReportingItem.IsSelected = false;
                }
            }

            // create current list of category descriptors
            _currentCategoryDescriptors = new List<ReportingItemCategoryDescriptor>();
            // An undecided display state builds the second type's categories.
            if (_isDisplayingFirstType ?? false)
            {
                // The current list is a fresh copy, so later replacement of a source list does not
                // change it in place.
                _currentCategoryDescriptors.AddRange(_originalFirstTypeCategoryDescriptors);
            }
            else
            {
                _currentCategoryDescriptors.AddRange(_originalSecondTypeCategoryDescriptor);
            }

            // update selection and selected list
            _selectedCategoryDescriptors.Clear();
            ReportingItemCategoryDescriptor firstSelectedCategoryDescriptor = null;
            // With no categories of the current type, nothing is selected and the item list built
            // afterwards is empty.
            if (_currentCategoryDescriptors.Count > 0)
            {
                if (_showAll)
                {
                    // select all, ignore specification
                    _selectedCategoryDescriptors.AddRange(_currentCategoryDescriptors);
                }
                else if (selectedCategoryIds == null || selectedCategoryIds.Count == 0)
                {
                    // use first category if selection not specified
                    _currentCategoryDescriptors[0].IsSelected = true;
                }
                else
                {
                    // use selection specification
                    foreach (ReportingItemCategoryDescriptor currentCategoryDescriptor in _currentCategoryDescriptors)
                    {
                        // Ids that do not match any current category are ignored. If none match,
                        // the view's first item becomes the selection below.
                        if (selectedCategoryIds.Contains(currentCategoryDescriptor.Category.Id))
                        {
                            _selectedCategoryDescriptors.Add(currentCategoryDescriptor);
                            currentCategoryDescriptor.IsSelected = true;
                            if (firstSelectedCategoryDescriptor == null)
                            {
                                firstSelectedCategoryDescriptor = currentCategoryDescriptor;
                            }
                        }
                    }
                }
            }

            // update collection view for categories
            _viewCategoryDescriptors = new ListCollectionView(_currentCategoryDescriptors);

            // bring current selection to first position in list
            if (!_showAll)
            {
                if (firstSelectedCategoryDescriptor == null)
                {
                    _viewCategoryDescriptors.MoveCurrentToFirst();
                    ReportingItemCategoryDescriptor itemCategoryDescriptor = _viewCategoryDescriptors.CurrentItem as ReportingItemCategoryDescriptor;
                    if (itemCategoryDescriptor != null)
                    {
                        _selectedCategoryDescriptors.Add(itemCategoryDescriptor);
                    }
                }
                else
                {
                    _viewCategoryDescriptors.MoveCurrentTo(firstSelectedCategoryDescriptor);
                }
            }

            OnPropertyChanged("ViewCategoryDescriptors");

            // update selection
            OnPropertyChanged("SelectedCategoryDescriptors");
        }

        private void CreateReportingItemsList()
        {
            // This clears the collection instance bound so far. The sorted result is then
            // published as a new instance, and the property notification below makes bindings
            // switch to it.
            _reportingItemDescriptors.Clear();

            // take over selectable items from selected categories (sorted by sequence)
            HashSet<Guid> selectedItemIds = new HashSet<Guid>(); // distinguish items allready added (takover from categories)
            List<ReportingItemDescriptor> reportingItemDescriptorsToAdd = new List<ReportingItemDescriptor>();

            foreach (ReportingItemCategoryDescriptor selectedCategory in _selectedCategoryDescriptors)
            {
                foreach (ReportingItemDescriptor item in selectedCategory.ItemsInCategory)
                {
                    // Items listed in several selected categories are taken once, keyed by id.
                    // Non-selectable items are never listed.
                    if (item.IsSelectable && !selectedItemIds.Contains(item.Id))
                    {
                        reportingItemDescriptorsToAdd.Add(item);
                        selectedItemIds.Add(item.Id);
                    }
                }
            }

            // The displayed order follows item sequence, not category order.
            reportingItemDescriptorsToAdd.Sort(ReportingItemDescriptor.CompareBySequence);
            _reportingItemDescriptors = new ObservableCollection<ReportingItemDescriptor>(reportingItemDescriptorsToAdd);
            OnPropertyChanged("ReportingItemDescriptors");

            // clear selection
            if (_selectedReportingItems != null)
            {
                // The item selection is always emptied. Callers that must keep it copy it
                // beforehand and restore it afterwards, as ShowAll does.
                _selectedReportingItems.Clear();
            }
        }

        private void UpdateReportingItemsSelection(IList<ReportingItemDescriptor> selection)
        {
            // A null or empty selection clears the stored selection.
            if (selection != null && selection.Count > 0)
            {
                _selectedReportingItems.Clear();
                foreach (ReportingItemDescriptor itemDescriptor in selection)
                {
                    // Only items still displayed are kept, matched by reference. Entries of
                    // removed items are dropped.
                    if (_reportingItemDescriptors.Contains(itemDescriptor))
                    {
                        _selectedReportingItems.Add(itemDescriptor);
                    }
                }
            }
            else
            {
                if (_selectedReportingItems != null)
                {
                    _selectedReportingItems.Clear();
                }
            }

            OnPropertyChanged("SelectedReportingItems");
            OnPropertyChanged("SelectedReportingItem");
        }

        #region Commands

        private void OnItemsSelectionChanged(object parameter)
        {
            // Without a grid nothing is handled, and the first-selection and category-change flags
            // stay set for the next call.
            GridControl gridControl = parameter as GridControl; // gridControl can be null if grid is used to display information only (without selection support)
            if (gridControl != null)
            {
                // gridControl uses multiselection mode and multiselection is allowed
                if ((_isDisplayingFirstType == true && AllowFirstTypeMultiSelection) || (_isDisplayingFirstType == false && AllowSecondTypeMultiSelection))
                {
                    if (gridControl.SelectedItems == null || gridControl.SelectedItems.Count == 0)
                    {
                        // nothing selected (might happen in control creation phase or when last item is deselected)
                        if (_selectedReportingItems != null)
                        {
                            // An empty grid selection right after a category change is taken as a
                            // side effect of the refresh. The stored selection is pushed back into
                            // the grid rather than being lost.
                            if (_isCategoryChanged)
                            {
                                // this is nonsense, refresh selection from save set (and send changed event to refresh checkboxes)
                                if (_selectedReportingItems.Count > 0)
                                {
                                    int gridRowHandle = -1;

                                    // reselect all stored selected items
                                    List<ReportingItemDescriptor> reportingItemDescriptorsToSelect = new List<ReportingItemDescriptor>(_selectedReportingItems);
                                    foreach (ReportingItemDescriptor itemDescriptorToSelect in reportingItemDescriptorsToSelect)
                                    {
                                        int reportingItemsDescriptorsIndex = _reportingItemDescriptors.IndexOf(itemDescriptorToSelect);
                                        // List indexes are mapped to row handles because sorting
                                        // or grouping in the grid can place rows in a different
                                        // order than the collection.
                                        int rowHandle = gridControl.GetRowHandleByListIndex(reportingItemsDescriptorsIndex);

                                        gridControl.SelectItem(rowHandle);

                                        if (gridRowHandle < 0)
                                        {
                                            gridRowHandle = rowHandle;
                                        }
                                    }

                                    // The view scrolls to the first reselected item, in the order
                                    // of the stored selection.
                                    gridControl.View.ScrollIntoView(gridRowHandle);
                                }
                                else
                                {
                                    // The first row is selected only in a flat grid, because in a
                                    // grouped grid handle 0 does not refer to a data row.
                                    if (!gridControl.IsGrouped)
                                    {
                                        // fix down evaluation - select first by default since nothing is currently seleccted
                                        gridControl.View.FocusedRowHandle = 0;
                                        gridControl.SelectItem(0);

                                        if (gridControl.SelectedItems != null && gridControl.SelectedItems.Count > 0)
                                        {
                                            ReportingItemDescriptor selectedItem = gridControl.SelectedItems[0] as ReportingItemDescriptor;
                                            _selectedReportingItems.Add(selectedItem);

                                            gridControl.View.ScrollIntoView(0);
                                        }
                                    }
                                }                           
                            }
                            else
                            {
                                // clear current selection in case of grid grouping (selection is changed to all items and pointer in selected item is invalid/obsolete)
                                if (gridControl.IsGrouped)
                                {
                                    _selectedReportingItems.Clear();
                                }
                            }
                        }
                    }
                    else
                    {
                        // some items are selected
                        if (_firstSelectionRequired)
                        {
                            // special case - enforce initial selection, all selected will be used
                            _selectedReportingItems = new List<ReportingItemDescriptor>();
                            foreach (ReportingItemDescriptor selectedItem in gridControl.SelectedItems)
                            {
                                _selectedReportingItems.Add(selectedItem);
                            }
                        }
                        else
                        {
                            if (_isCategoryChanged)
                            {
                                // this is nonsense, refresh selection from save set (and send changed event to refresh checkboxes)
                                if (_selectedReportingItems.Count > 0)
                                {
                                    List<ReportingItemDescriptor> reportingItemDescriptorsToSelect = new List<ReportingItemDescriptor>(_selectedReportingItems);
                                    // Here the grid already holds a selection, so it is cleared
                                    // first. Otherwise the rows chosen by the refresh would stay
                                    // selected next to the restored ones.
                                    gridControl.UnselectAll();

                                    int gridRowHandle = -1;

                                    // reselect all stored selected items
                                    foreach (ReportingItemDescriptor itemDescriptorToSelect in reportingItemDescriptorsToSelect)
                                    {
                                        int reportingItemsDescriptorsIndex = _reportingItemDescriptors.IndexOf(itemDescriptorToSelect);
                                        int rowHandle = gridControl.GetRowHandleByListIndex(reportingItemsDescriptorsIndex);

                                        gridControl.SelectItem(rowHandle);

                                        if (gridRowHandle < 0)
                                        {
                                            gridRowHandle = rowHandle;
                                        }
                                    }

                                    gridControl.View.ScrollIntoView(gridRowHandle);
                                }
                                else
                                {
                                    if (!gridControl.IsGrouped)
                                    {
                                        // fix down evaluation - select first by default since nothing is currently seleccted
                                        gridControl.UnselectAll();

                                        gridControl.View.FocusedRowHandle = 0;
                                        gridControl.SelectItem(0);

                                        if (gridControl.SelectedItems != null && gridControl.SelectedItems.Count > 0)
                                        {
                                            ReportingItemDescriptor selectedItem = gridControl.SelectedItems[0] as ReportingItemDescriptor;
                                            _selectedReportingItems.Add(selectedItem);

                                            gridControl.View.ScrollIntoView(0);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // new stored set will be taken from grid selection
                                _selectedReportingItems.Clear();
                                foreach (ReportingItemDescriptor selectedItem in gridControl.SelectedItems)
                                {
                                    _selectedReportingItems.Add(selectedItem);
                                }
                            }
                        }
                    }

                    // Only the single-item notification is raised. The SelectedReportingItems list
                    // is changed in place without a notification.
                    OnPropertyChanged("SelectedReportingItem");
                }

                // gridControl uses single selection mode or multiselection is not allowed
                else
                {
                    ReportingItemDescriptor selectedItem = gridControl.SelectedItem as ReportingItemDescriptor;
                    if (selectedItem == null)
                    {
                        // nothing selected (might happen in control creation phase or when last item is deselected)
                        {
                            // after refresh (in case of change of category - default is no meaning, we must force selection of first item by default if avalaible) - this will include selection change to NEW datacontext of selectedReportingItem !!!
                            if (gridControl.IsGrouped)
                            {
                                // clear current selection in case of grid grouping (selection is changed to all items and pointer in selected item is invalid/obsolete)
                                _selectedReportingItems.Clear();
                                // The notification is raised here because the list is cleared
                                // directly rather than through the setter.
                                OnPropertyChanged("SelectedReportingItem");
                            }
                            else
                            {
                                if (_reportingItemDescriptors.Count > 0)
                                {
                                    gridControl.View.FocusedRowHandle = 0;
                                    gridControl.SelectItem(0);

                                    if (gridControl.SelectedItems != null && gridControl.SelectedItems.Count > 0)
                                    {
                                        ReportingItemDescriptor newSelectedItem = gridControl.SelectedItems[0] as ReportingItemDescriptor;
                                        // Going through the setter raises both selection
                                        // notifications.
                                        SelectedReportingItem = newSelectedItem;

                                        gridControl.View.ScrollIntoView(0);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_firstSelectionRequired)
                        {
                            // special case - enforce initial selection, current is used
                            SelectedReportingItem = selectedItem;
                        }
                        else
                        {
                            if (SelectedReportingItem == null)
                            {
                                // let it go from grid selection
                                SelectedReportingItem = selectedItem;

                                // workaround for known bug in DevExpress grid (user is not able to switch reporting type - selection lost is happening on initial setting or after refresh after category change)
                                if (!gridControl.IsGrouped)
                                {
                                    {
                                        // The grid can report a selection while the focus sits on
                                        // another row after a refresh. The first row is then
                                        // selected again so that the focus and the stored item
                                        // agree.
                                        if (gridControl.View.FocusedRowHandle != 0)
                                        {
                                            // after refresh (in case of change of category - default is no meaning, we must force selection of first item by default if avalaible) - this will include selection change to NEW datacontext of selectedReportingItem !!!
                                            gridControl.SelectItem(0);
                                            if (gridControl.SelectedItem != null)
                                            {
                                                SelectedReportingItem = gridControl.SelectedItem as ReportingItemDescriptor;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // grouped, no change in selection is explicitly requested - bring current selection back
                                    SelectedReportingItem = selectedItem;
                                }
                            }
                            else
                            {
                                // After a category change, the grid's pick is produced by the
                                // refresh and not by the user. The stored item is pushed back and
                                // scrolled into view instead.
                                if (_isCategoryChanged)
                                {
                                    // this is nonsense, currently selected item is not visible - return back current selection
                                    gridControl.SelectedItem = SelectedReportingItem;

                                    // scroll gridControl to show it
                                    int index = _reportingItemDescriptors.IndexOf(SelectedReportingItem);
                                    gridControl.SelectItem(gridControl.GetRowHandleByListIndex(index));
                                    gridControl.View.ScrollIntoView(gridControl.View.FocusedRowHandle);
                                }
                                else
                                {
                                    // let it go from grid selection
                                    SelectedReportingItem = selectedItem;
                                }
                            }
                        }
                    }
                }

                // After the first handled callback the initial selection is no longer forced, and
                // the category-change flag is consumed by this call.
                _firstSelectionRequired = false;
                if (_isCategoryChanged) // after handling of selection is done
                {
                    _isCategoryChanged = false;
                }
            }
        }

        private void OnSelectedCategoryChanged(object parameter)
        {
            ListBox selectedCategoriesListBox = parameter as ListBox;
            if (selectedCategoriesListBox != null)
            {
                List<ReportingItemCategoryDescriptor> selectedCategories = new List<ReportingItemCategoryDescriptor>();
                foreach (object item in selectedCategoriesListBox.SelectedItems)
                {
                    ReportingItemCategoryDescriptor itemDescriptor = item as ReportingItemCategoryDescriptor;
                    if (itemDescriptor != null)
                    {
                        selectedCategories.Add(itemDescriptor);
                    }
                }

                // check if show all is on and a category is unselected.
                if (ShowAll && (selectedCategories.Count < _currentCategoryDescriptors.Count))
                {
                    // do nothing as handling of "_currentCategoryDescriptors" case handles it
                    return;
                }

                // in case when category list is refreshed handle specific change event (refersh selected categories related to new list of categories) and quit
                if (_isCategoryListRefreshed)
                {
                    // in this case we do not need to continue in recalculation of source item list, it is done anyway later (when some selection is done) just refresh selected categories list
                    if (selectedCategories.Count == _selectedCategoryDescriptors.Count)
                    {
                        _isCategoryListRefreshed = false;
                        return;  
                    }
                    else
                    {
                        selectedCategoriesListBox.SelectedItems.Clear();
                        foreach (ReportingItemCategoryDescriptor selectedCategoryDescriptor in _selectedCategoryDescriptors)
                        {
                            selectedCategoriesListBox.SelectedItems.Add(selectedCategoryDescriptor);
                        }

                        return;
                    }
                }

                // The comparison is by count and reference membership, so the same categories in a
                // different order do not count as a change.
                if (selectedCategories.Count == _selectedCategoryDescriptors.Count)
                {
                    bool categoriesNotChanged = true;
                    foreach (ReportingItemCategoryDescriptor selectedCategory in selectedCategories)
                    {
                        if (!_selectedCategoryDescriptors.Contains(selectedCategory))
                        {
                            categoriesNotChanged = false;
                            break;
                        }
                    }

                    if (categoriesNotChanged)
                    {
                        // this was not real change
                        CheckFirstItemSelection();
                        return;
                    }
                }

                // modification of displayed reporting item descriptors will be required
                List<ReportingItemDescriptor> newItemDescriptorsSelection = null; // no meaning at this stage since selected categories dont have to be affected
                HashSet<Guid> alreadyAddedItemIds = new HashSet<Guid>(); // no meaning at this stage since selected categories dont have to be affected
                Dictionary<Guid, ReportingItemDescriptor> itemDescriptorsToRemove = null; // no meaning at this stage since selected categories dont have to be affected

                // This must be captured before the lists change. It marks the case where the first
                // non-empty category selection should force the first item to be selected.
                bool currentCategoryEmpty = _reportingItemDescriptors.Count == 0;
                if (selectedCategories.Count == 1)
                {
                    // single item selected - reset reporting item descriptors collection 
                    foreach (ReportingItemCategoryDescriptor selectedCategory in selectedCategories)
                    {
                        // Selecting exactly one category replaces the whole item list with that
                        // category's selectable items. Any other count goes through the
                        // incremental path.
                        ApplyChangesSingleCategorySelected(selectedCategory, out newItemDescriptorsSelection, out alreadyAddedItemIds, out itemDescriptorsToRemove);
                        break; // only one single item is expected to be present in selected categories - no need to handle more
                    }

                    // After a full replacement, the next grid callback restores the remembered
                    // selection instead of trusting the grid.
                    _isCategoryChanged = true; // causing forced reselect of items
                }
                else
                {
                    // multiple items selected - apply added and removed items only
                    ApplyChangesMultiCategoriesSelected(selectedCategories, out newItemDescriptorsSelection, out alreadyAddedItemIds, out itemDescriptorsToRemove);
                }

                OnPropertyChanged("SelectedCategoryDescriptors");

                // clear selection (selection should be restored - list of removed items should not contain any selected item)
                // because of "SelectedReportingItem.SetValue(1)" in UpdateReportingItemsSelection without first clearing selection and restoring it to the original state here)
                if (alreadyAddedItemIds == null)
                {
                    // The single-category path returns null, which leaves an empty set. Every
                    // previously listed item is then eligible for removal below.
                    alreadyAddedItemIds = new HashSet<Guid>(); // avoid null exception
                }

                if (newItemDescriptorsSelection == null && _selectedReportingItems != null)
                {
                    // When no carried-over selection was computed, the current selection is used
                    // and later filtered to the items that are still displayed.
                    newItemDescriptorsSelection = new List<ReportingItemDescriptor>(_selectedReportingItems);
                }

                // we do not know if objects of removed selected items are same objects in new selection or not - compare by id
                foreach (Guid itemId in itemDescriptorsToRemove.Keys)
                {
                    // Items that also belong to a category that is still or newly selected stay
                    // listed, because membership is compared by id.
                    if (!alreadyAddedItemIds.Contains(itemId))
                    {
                        _reportingItemDescriptors.Remove(itemDescriptorsToRemove[itemId]);
                    }
                }

                // sort items to keep required sequence
                ReportingItemDescriptor.SortObservableCollectionBySequence(_reportingItemDescriptors);

                if (_selectedReportingItems != null)
                {
                    UpdateReportingItemsSelection(newItemDescriptorsSelection);
                }

                CheckFirstItemSelection();

                // check if this is first category selection (the current is empty before the current category change) - it should force select first item
                if (currentCategoryEmpty && _reportingItemDescriptors.Count > 0)
                {
                    _isCategoryChanged = true; // causing forced reselect of items
                }
            }
        }

        #endregion

        private void CheckFirstItemSelection()
        {
            // With nothing to select, the forced initial selection is dropped, so an empty first
            // category does not hold the flag.
            if (_firstSelectionRequired && _reportingItemDescriptors.Count == 0)
            {
                _firstSelectionRequired = false; // first item selection will be available on next category change
            }
        }

        private void ApplyChangesSingleCategorySelected(ReportingItemCategoryDescriptor categoryDescriptor, out List<ReportingItemDescriptor> newItemDescriptorsSelection, out HashSet<Guid> alreadyAddedItemIds, out Dictionary<Guid, ReportingItemDescriptor> itemDescriptorsToRemove)
        {
            alreadyAddedItemIds = null; // no meaning at this stage since selected categories dont have to be affected
            newItemDescriptorsSelection = null;
            // Every currently listed item is recorded for removal. The caller removes these
            // entries after the new category's items have been appended.
            itemDescriptorsToRemove = new Dictionary<Guid, ReportingItemDescriptor>(); // all current must be removed
            foreach (ReportingItemDescriptor toRemoveItemDescriptor in _reportingItemDescriptors)
            {
                itemDescriptorsToRemove[toRemoveItemDescriptor.Id] = toRemoveItemDescriptor;
            }

            // remember current selection
            HashSet<Guid> selectedItemDescriptorIds = new HashSet<Guid>();
            // Remembering ids, not references, lets the selection carry over to new descriptor
            // instances that have the same id.
            if (_selectedReportingItems != null)
            {
                foreach (ReportingItemDescriptor selectedItemDescriptor in _selectedReportingItems)
                {
                    if (selectedItemDescriptor != null)
                    {
                        selectedItemDescriptorIds.Add(selectedItemDescriptor.Id);
                    }
                }
            }

            // take over all fresh items from the single selected cattegory - reset list of items
            _selectedCategoryDescriptors.Clear();
            _selectedCategoryDescriptors.Add(categoryDescriptor);
            foreach (ReportingItemDescriptor item in categoryDescriptor.ItemsInCategory)
            {
                if (item.IsSelectable)
                {
                    _reportingItemDescriptors.Add(item);
                    if (selectedItemDescriptorIds.Contains(item.Id))
                    {
                        // The selection stays null when no remembered item is in the new category,
                        // and the caller then falls back to the current selection.
                        if (newItemDescriptorsSelection == null)
                        {
                            newItemDescriptorsSelection = new List<ReportingItemDescriptor>();
                        }
                        newItemDescriptorsSelection.Add(item);
                    }
                }
            }
        }

        private void ApplyChangesMultiCategoriesSelected(List<ReportingItemCategoryDescriptor> categoryDescriptors, out List<ReportingItemDescriptor> newItemDescriptorsSelection, out HashSet<Guid> alreadyAddedItemIds, out Dictionary<Guid, ReportingItemDescriptor> itemDescriptorsToRemove)
        {
            alreadyAddedItemIds = new HashSet<Guid>();
            itemDescriptorsToRemove = new Dictionary<Guid, ReportingItemDescriptor>();
            newItemDescriptorsSelection = null; // no meaning at this stage since selection
            List<ReportingItemCategoryDescriptor> alreadyAdded = new List<ReportingItemCategoryDescriptor>();

            // remember list of currrent items IDs (not to remove selected items that are already in list)
            HashSet<Guid> currentItemIds = new HashSet<Guid>();
            foreach (ReportingItemDescriptor currentItem in _reportingItemDescriptors)
            {
                currentItemIds.Add(currentItem.Id);
            }

            // first - gather unselected items and remove them from the current list
            foreach (ReportingItemCategoryDescriptor currentlySelectedCategory in _selectedCategoryDescriptors)
            {
                // Categories are compared by reference, so a category rebuilt as a new instance
                // counts as newly selected.
                if (categoryDescriptors.Contains(currentlySelectedCategory))
                {
                    // still selected category - take over items (except single item category) that has not been already added
                    foreach (ReportingItemDescriptor itemInCategory in currentlySelectedCategory.ItemsInCategory)
                    {
                        // All items of a still-selected category are recorded, including
                        // non-selectable ones, so none of them is removed or added twice.
                        alreadyAddedItemIds.Add(itemInCategory.Id);
                    }
                    alreadyAdded.Add(currentlySelectedCategory);
                }
                else
                {
                    // category has been unselected - do not add items (except single item category) that are not in selected category (but this category is already selected)
                    foreach (ReportingItemDescriptor itemInCategory in currentlySelectedCategory.ItemsInCategory)
                    {
                        // Each id is queued once, even when it appears in several deselected
                        // categories.
                        if (!itemDescriptorsToRemove.ContainsKey(itemInCategory.Id))
                        {
                            itemDescriptorsToRemove.Add(itemInCategory.Id, itemInCategory);
                        }
                    }
                }
            }

            // secondly - gather new items selection for newly selected categories and take over their items
            _selectedCategoryDescriptors.Clear();
            foreach (ReportingItemCategoryDescriptor selectedCategory in categoryDescriptors)
            {
                _selectedCategoryDescriptors.Add(selectedCategory);

                // take over new items of new selected categories
                if (!alreadyAdded.Contains(selectedCategory))
                {
                    foreach (ReportingItemDescriptor item in selectedCategory.ItemsInCategory)
                    {
                        if (item.IsSelectable && !alreadyAddedItemIds.Contains(item.Id))
                        {
                            // Items already displayed are not added again, but they are still
                            // recorded as kept so the removal pass leaves them in place.
                            if (!currentItemIds.Contains(item.Id))
                            {
                                _reportingItemDescriptors.Add(item);
                            }

                            alreadyAddedItemIds.Add(item.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the index of the report or output scheme with given id in the current observable collection.
        /// </summary> 
        /// <param name="itemId">Report or output scheme id to search in current observable collection.</param>
        /// <param name="index">Index of the report or output scheme with given id in the current observable collection.</param>
        /// <returns>True if the item with given id is find in observable collection, otherwise false.</returns>
        private bool TryGetItemIndexById(Guid itemId, out int index)
        {
            // A search that fails leaves index equal to Count, not -1.
            index = 0;
            while (index < _reportingItemDescriptors.Count)
            {
                if (_reportingItemDescriptors[index].Id == itemId)
                {
                    return true;
                }
                index++;
            }
            return false;
        }

        /// <summary>
        /// Gets the index of the category with given id in the provided collection.
        /// </summary> 
        /// <param name="categories">Categories collection to find index of category with given id.</param>
        /// <param name="categoryId">Category id to search in provided collection.</param>
        /// <param name="index">Index of the category with given id in the provided collection. In case the collection does not exist, -1 is set.</param>
        /// <returns>True if the category with given id is find in provided collection, otherwise false.</returns>
        private bool TryGetCategoryIndexById(IList<ReportingItemCategoryDescriptor> categories, Guid categoryId, out int index)
        {
            // Only a null list yields -1. An unmatched id on a non-null list leaves index equal to
            // Count.
            if (categories == null)
            {
                index = -1;
                return false;
            }

            index = 0;
            while (index < categories.Count)
            {
                if (categories[index].Category.Id == categoryId)
                {
                    return true;
                }
                index++;
            }
            return false;
        }

        #region ReportingUpdateManager

        /// <summary>
        /// Redecorates icons within this instance of reporting item selection userControl based on information about changed reporting entity (REPORT CATAGORY or REPORT).
        /// </summary>
        /// <param name="sender">Object that sends entity changed fired event.</param>
        /// <param name="e">Contains entity type, id and action (NEW, UPDATED, DELETED) fired by event.</param>
        private void ReportingEntityChanged(object sender, ReportingEntityChangedEventArgs e)
        {
            // Events raised by this same instance are ignored, because the instance has already
            // updated its own display set before raising them.
            if (sender == this)
            {
                return; // no need to refresh, entity (display set) has been updated in this instance.
            }

            // Whether a change concerns items is decided from the runtime type of the first listed
            // item. While the item list is empty, item updates and deletions are never matched
            // here, and the event can only be matched as a category change.
            if (_reportingItemDescriptors.Count > 0 && _reportingItemDescriptors[0].Item.GetType() == e.EntityType)
            {
                // changed entity is REPORT or OUTPUT SCHEME
                int index;
                // Items are matched by id. An id not present in the current list leaves the view
                // untouched, even when the entity belongs to a category that is not currently
                // selected.
                if (TryGetItemIndexById(e.EntityId, out index))
                {
                    if (e.Action == ReportingEntityUpdateType.Updated)
                    {
                        // update entity
                        _reportingItemDescriptors[index].RefreshEntity();

                        // Update only if setting of report is modified.
                        if (_reportingItemDescriptors[index].Item is ReportDefinition && sender != null)
                        {
                            bool reportModified = false;
                            if (sender is DesignerMainViewModel)
                            {
                                reportModified = (sender as DesignerMainViewModel).AreReportSettingsModified;
                            }
                            else if (sender is ComposerMainViewModel)
                            {
                                reportModified = (sender as ComposerMainViewModel).AreReportSettingsModified;
                            }

                            if (reportModified)
                            {
                                Guid reportId = _reportingItemDescriptors[index].Item.Id;
                                // Entries are only ever set to true here. Once a report is marked
                                // as modified, it stays marked for the life of this instance.
                                _reportHasSettingsModification[reportId] = reportModified;
                                OnPropertyChanged("SelectedReportingItemSettings");
                            }
                        }
                    }
                    else if (e.Action == ReportingEntityUpdateType.Deleted)
                    {
                        // remove entity from view
                        if (_selectedReportingItems != null && _selectedReportingItems.Remove(_reportingItemDescriptors[index]))
                        {
                            OnPropertyChanged("SelectedReportingItems");
                            OnPropertyChanged("SelectedReportingItem");
                        }
                        _reportingItemDescriptors.RemoveAt(index);
                    }
                }
            }
            else if (_currentCategoryDescriptors != null && _currentCategoryDescriptors.Count > 0 && _currentCategoryDescriptors[0].Category.GetType() == e.EntityType)
            {
                // changed entity is CATEGORY
                if (e.Action == ReportingEntityUpdateType.Updated)
                {
                    // update entity
                    int index;
                    // Category updates are searched only among the categories of the currently
                    // displayed type.
                    if (TryGetCategoryIndexById(_currentCategoryDescriptors, e.EntityId, out index))
                    {
                        ReportingItemCategoryDescriptor categoryDescriptor = _currentCategoryDescriptors[index];
                        categoryDescriptor.UpdateEntity();

                        if (_selectedCategoryDescriptors.Contains(_currentCategoryDescriptors[index]))
                        {
                            // Items are re-read and the item list is rebuilt only when the updated
                            // category is selected. Rebuilding clears the current item selection.
                            categoryDescriptor.RefreshItems();
                            CreateReportingItemsList();
                        }
                    }
                }
                else if (e.Action == ReportingEntityUpdateType.Added || e.Action == ReportingEntityUpdateType.Deleted)
                {
                    // Inserting or deleting a category rebuilds the category list with no
                    // preferred ids, so the selection falls back to the first category, or to all
                    // of them under ShowAll. The item list is then rebuilt to match.
                    UpdateCategoriesList(null);
                    CreateReportingItemsList();
                }
            }
        }

        /// <summary>
        /// Calls <see cref="ReportDefinitionManagerBC.RealiseTemplatesForEntities{TEntity}"/> for the type specfied.
        /// </summary>
        private void RealiseReportTemplates<TEntity>() where TEntity : BaseEntity
        {
            List<TEntity> originalItems;
            // The templates are applied only when all selected descriptors yield entities of the
            // requested type. Otherwise nothing happens.
            if (ReportingItemDescriptor.TryGetEntities(SelectedReportingItems, out originalItems))
            {
                // This acts on the whole current selection, not just on the head item exposed by
                // SelectedReportingItem.
                ReportDefinitionManagerBC.RealiseTemplatesForEntities(null, originalItems, false);
            }
        }

        #endregion

        #endregion
    }
}
