/*
 * Backs a reorderable grid of FacilityItemListItem rows, letting the user add, remove, reorder and
 * select rows and edit each row's formula and note. Adding, removing and most change notices are
 * handed to delegates that the host assigns, so this class mostly tracks selection and order. A
 * change to the selected-items collection runs OnSelectionChanged, which recomputes the Can* flags
 * that enable the buttons and then reports the selection to the host. Reordering happens through
 * the up/down commands or through the nested drop validator, and both write straight into
 * ItemsList. Initialize loads the formula and category data and must run before EditFormulaCommand
 * is used.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI.Helpers;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ManagerBCMapper = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper;
using Resource = LormeNix.Common.Resources.Resource;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// Holds no list of its own; ItemsList, the selection and the host delegates are all supplied
    /// from outside after construction.
    /// </summary>
    public class StandardItemListUCViewModel : EmptyViewModel
    {
        private readonly ICommonDialogService _commonDialogService;

        #region Commands Properties

        /// <summary>
        /// Each command below is created on first read of its property and cached, so bindings
        /// always receive the same instance.
        /// </summary>
        private DelegateCommand _addItemsCommand;

        public DelegateCommand AddItemsCommand
        {
            get 
            {
                if (_addItemsCommand == null)
                {
                    _addItemsCommand = new DelegateCommand(OnAddItems);
                }
                return _addItemsCommand;
            }
        }

        private DelegateCommand _removeItemsCommand;

        public DelegateCommand RemoveItemsCommand
        {
            get 
            {
                if (_removeItemsCommand == null)
                {
                    _removeItemsCommand = new DelegateCommand(OnRemoveItems);
                }
                return _removeItemsCommand;
            }
        }

        private DelegateCommand _moveItemsUpCommand;

        public DelegateCommand MoveItemsUpCommand
        {
            get
            {
                if (_moveItemsUpCommand == null)
                {
                    // The lambda reads the _selectedItems field when the command runs, not when it
                    // is created, so it moves whatever collection is current at that moment.
                    _moveItemsUpCommand = new DelegateCommand(() => MoveUpOrDown(_selectedItems, true));
                }
                return _moveItemsUpCommand;
            }
        }
        private DelegateCommand _moveItemsDownCommand;

        public DelegateCommand MoveItemsDownCommand
        {
            get
            {
                if (_moveItemsDownCommand == null)
                {
                    _moveItemsDownCommand = new DelegateCommand(() => MoveUpOrDown(_selectedItems, false));
                }
                return _moveItemsDownCommand;
            }
        }
        private DelegateCommand _editFormulaCommand;

        public DelegateCommand EditFormulaCommand
        {
            get
            {
                if (_editFormulaCommand == null)
                {
                    _editFormulaCommand = new DelegateCommand(OnEditFormula);
                }
                return _editFormulaCommand;
            }
        }

        private DelegateCommand _editNoteCommand;

        public DelegateCommand EditNoteCommand
        {
            get
            {
                if (_editNoteCommand == null)
                {
                    _editNoteCommand = new DelegateCommand(OnEditNote);
                }
                return _editNoteCommand;
            }
        }

        private DelegateCommand _clearFormulaCommand;

        public DelegateCommand ClearFormulaCommand
        {
            get
            {
                if (_clearFormulaCommand == null)
                {
                    _clearFormulaCommand = new DelegateCommand(OnClearFormula);
                }
                return _clearFormulaCommand;
            }
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Called by AddItemsCommand; the host decides how items are added, and nothing happens
        /// when it is left unset.
        /// </summary>
        public delegate void OnAddItemsCommand();
        private OnAddItemsCommand _onAddItemsCommandMethod;

        public OnAddItemsCommand OnAddItemsCommandMethod
        {
            get { return _onAddItemsCommandMethod; }
            set { _onAddItemsCommandMethod = value; }
        }

        /// <summary>
        /// Receives the current selection when RemoveItemsCommand runs; the host does the actual
        /// removal from ItemsList.
        /// </summary>
        public delegate void OnRemoveItemsCommand(IList<FacilityItemListItem> items);
        private OnRemoveItemsCommand _onRemoveItemsCommandMethod;

        public OnRemoveItemsCommand OnRemoveItemsCommandMethod
        {
            get { return _onRemoveItemsCommandMethod; }
            set { _onRemoveItemsCommandMethod = value; }
        }

        /// <summary>
        /// Called after an up/down move with the moved items, ordered the way MoveUpOrDown
        /// processed them.
        /// </summary>
        public delegate void AfterMoveItemsUpDownCommand(IList<FacilityItemListItem> items);
        private AfterMoveItemsUpDownCommand _afterMoveItemsUpDownCommandMethod;

        public AfterMoveItemsUpDownCommand AfterMoveItemsUpDownCommandMethod
        {
            get { return _afterMoveItemsUpDownCommandMethod; }
            set { _afterMoveItemsUpDownCommandMethod = value; }
        }

        /// <summary>
        /// Called after a formula or note is changed here and whenever the singly tracked
        /// SelectedItem raises PropertyChanged.
        /// </summary>
        public delegate void OnFacilityItemListItemPropertyChanged();

        private OnFacilityItemListItemPropertyChanged _onFacilityItemListItemPropertyChangedMethod;

        public OnFacilityItemListItemPropertyChanged OnFacilityItemListItemPropertyChangedMethod
        {
            get { return _onFacilityItemListItemPropertyChangedMethod; }
            set { _onFacilityItemListItemPropertyChangedMethod = value; }
        }

        /// <summary>
        /// Receives the selection after it changes; this class always passes false as the second
        /// argument.
        /// </summary>
        public delegate void OnSelectedItemsChanged(IList<FacilityItemListItem> items, bool moveFocusToNext);
        private OnSelectedItemsChanged _onSelectedItemsChangedMethod;

        public OnSelectedItemsChanged OnSelectedItemsChangedMethod
        {
            get { return _onSelectedItemsChangedMethod; }
            set { _onSelectedItemsChangedMethod = value; }
        }

        /// <summary>
        /// Lets the host say whether an item exists in its materials; IsItemAvailableInMaterials
        /// treats an unset delegate as "available".
        /// </summary>
        public delegate bool CheckIfItemIsAvailableInMaterials(FacilityItemListItem item);
        private CheckIfItemIsAvailableInMaterials _checkIfItemIsAvailableInMaterialsMethod;

        /// <summary>
        /// Stored and exposed for the host only; no method in this class calls it.
        /// </summary>
        public delegate int? CalculateQuantityForStandardItem(FacilityItemListItem item);
        private CalculateQuantityForStandardItem _calculateQuantityForStandardItemMethod;

        public CheckIfItemIsAvailableInMaterials CheckIfItemIsAvailableInMaterialsMethod
        {
            get { return _checkIfItemIsAvailableInMaterialsMethod; }
            set { _checkIfItemIsAvailableInMaterialsMethod = value; }
        }

        public CalculateQuantityForStandardItem CalculateQuantityForStandardItemMethod
        {
            get { return _calculateQuantityForStandardItemMethod; }
            set { _calculateQuantityForStandardItemMethod = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Factory handed to the formula picker dialog; the constructor rejects null.
        /// </summary>
        private readonly Func<FormulaPickerViewModel> _createFormulaPicker;
        /// <summary>
        /// Formulas of the chosen data type, wrapped with their category lookups; it stays null
        /// until Initialize runs, which OnEditFormula checks.
        /// </summary>
        private IEnumerable<DisplayFormula> _formulas;
        /// <summary>
        /// Categories, sub-categories and unit types merged into one map keyed by Id, used to
        /// resolve a formula's three lookup ids.
        /// </summary>
        private Dictionary<Guid, ApplicationSelectionListItem> _allFormulaCategories;
        private Predicate<Formula> _formulaFilter;
        private IList<FacilityItemListItem> _itemsList;
        private FacilityItemListItem _selectedItem;
        /// <summary>
        /// Created and hooked to OnSelectionChanged in the constructor; the SelectedItem setter and
        /// the SelectedItems setter can swap in a different instance.
        /// </summary>
        private ObservableCollection<FacilityItemListItem> _selectedItems;
        private ObservableCollection<IdValuePair> _reportGroupList;
        private IEventAggregator _eventAggregator;
        private Guid _shellId;
        private readonly CommonFunctionService _commonFunctionService;
        #endregion

        #region Bindings Properties

        public IList<FacilityItemListItem> ItemsList
        {
            get
            {
                return _itemsList;
            }
            set
            {
                if (_itemsList != value)
                {
                    _itemsList = value;

                    OnPropertyChanged("ItemsList");
                }
            }
        }

        public FacilityItemListItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Moves the PropertyChanged subscription from the old item to the new one, so at
                // most one item feeds SelectedItemPropertyChanged at any time.
                if (_selectedItem != value)
                {
                    if (_selectedItem != null)
                    {
                        _selectedItem.PropertyChanged -= SelectedItemPropertyChanged;
                    }

                    _selectedItem = value;

                    if (_selectedItem != null)
                    {
                        _selectedItem.PropertyChanged += SelectedItemPropertyChanged;
                    }

                    // With single selection the multi-selection collection is rebuilt from this
                    // item, or set to null when the value is null, and OnSelectionChanged is
                    // called directly so the button flags follow the new item.
                    if (!AllowMultipleSelections)
                    {
                        _selectedItems = value != null ? new ObservableCollection<FacilityItemListItem>(new[] { _selectedItem }) : null;
                        OnSelectionChanged(null, null);
                    }
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        public ObservableCollection<IdValuePair> ReportGroupList
        {
            get
            {
                return _reportGroupList;
            }
            set
            {
                if (_reportGroupList != value)
                {
                    _reportGroupList = value;

                    OnPropertyChanged("ReportGroupList");
                }
            }
        }

        private bool _canRemoveItems;
        public bool CanRemoveItems
        {
            get
            {
                return _canRemoveItems;
            }
            set
            {
                if (_canRemoveItems != value)
                {
                    _canRemoveItems = value;
                    OnPropertyChanged("CanRemoveItems");
                }
            }
        }

        private bool _canMoveItemsUp;
        public bool CanMoveItemsUp
        {
            get
            {
                return _canMoveItemsUp;
            }
            set
            {
                if (_canMoveItemsUp != value)
                {
                    _canMoveItemsUp = value;
                    OnPropertyChanged("CanMoveItemsUp");
                }
            }
        }

        private bool _canMoveItemsDown;
        public bool CanMoveItemsDown
        {
            get
            {
                return _canMoveItemsDown;
            }
            set
            {
                if (_canMoveItemsDown != value)
                {
                    _canMoveItemsDown = value;
                    OnPropertyChanged("CanMoveItemsDown");
                }
            }
        }

        private bool _canEditFormula;
        public bool CanEditFormula
        {
            get
            {
                return _canEditFormula;
            }
            set
            {
                if (_canEditFormula != value)
                {
                    _canEditFormula = value;
                    OnPropertyChanged("CanEditFormula");
                }
            }
        }

        public ObservableCollection<FacilityItemListItem> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                if (_selectedItems != value)
                {
                    _selectedItems = value;

                    OnPropertyChanged("SelectedItems");
                }
            }
        }

        /// <summary>
        /// Read-only and derived: true when at least one of the add, remove or move commands is
        /// shown.
        /// </summary>
        public bool ShowCommandToolbar
        {
            get
            {
                return ShowAddItemsCommand || ShowRemoveItemsCommand || ShowMoveItemsCommand;
            }
        }

        private bool _showAddItemsCommand;

        public bool ShowAddItemsCommand
        {
            get
            {
                return _showAddItemsCommand;
            }
            set
            {
                if (_showAddItemsCommand != value)
                {
                    _showAddItemsCommand = value;
                    OnPropertyChanged("ShowAddItemsCommand");
                }
            }
        }

        private bool _showRemoveItemsCommand;

        public bool ShowRemoveItemsCommand
        {
            get
            {
                return _showRemoveItemsCommand;
            }
            set
            {
                if (_showRemoveItemsCommand != value)
                {
                    _showRemoveItemsCommand = value;
                    OnPropertyChanged("ShowRemoveItemsCommand");
                }
            }
        }

        /// <summary>
        /// Defined only as the inverse of ShowRemoveItemsCommand.
        /// </summary>
        public bool IsAddMaterialsMode
        {
            get
            {
                return !ShowRemoveItemsCommand;
            }
        }

        private bool _showMoveItemsCommand;

        public bool ShowMoveItemsCommand
        {
            get 
            {
                return _showMoveItemsCommand;
            }
            set
            {
                if (_showMoveItemsCommand != value)
                {
                    _showMoveItemsCommand = value;
                    OnPropertyChanged("ShowMoveItemsCommand");
                }
            }
        }

        private bool _showFormulaData;

        public bool ShowFormulaData
        {
            get
            {
                return _showFormulaData;
            }
            set
            {
                if (_showFormulaData != value)
                {
                    _showFormulaData = value;
                    OnPropertyChanged("ShowFormulaData");
                }
            }
        }

        private bool _allowMultipleSelections;

        public bool AllowMultipleSelections
        {
            get
            {
                return _allowMultipleSelections;
            }
            set
            {
                if (_allowMultipleSelections != value)
                {
                    _allowMultipleSelections = value;
                    OnPropertyChanged("AllowMultipleSelections");
                }
            }
        }

        /// <summary>
        /// A null filter reads back as accept-all, so InitializeFormulas can call it without a null
        /// check.
        /// </summary>
        private Predicate<Formula> FormulaFilter
        {
            get { return _formulaFilter ?? (formula => true); }
            set
            {
                _formulaFilter = value;
            }
        }

        #endregion

        #region DropTargetValidator

        /// <summary>
        /// Created on first read and bound to this view model, so drops can rewrite ItemsSource and
        /// reset the selection.
        /// </summary>
        private DropTargetValidator _standardItemListUCDropTargetValidator;
        public DropTargetValidator StandardItemListUCDropTargetValidator
        {
            get 
            {
                if (_standardItemListUCDropTargetValidator == null)
                {
                    _standardItemListUCDropTargetValidator = new StandardItemListUCDropTargetValidation(this);
                }

                return _standardItemListUCDropTargetValidator; 
            }
        }

        /// <summary>
        /// Allows drag and drop only inside one grid, for reordering its FacilityItemListItem rows.
        /// </summary>
        private class StandardItemListUCDropTargetValidation : DropTargetValidator
        {
            private StandardItemListUCViewModel _theViewModel;
            public StandardItemListUCDropTargetValidation(StandardItemListUCViewModel viewModel)
            {
                _theViewModel = viewModel;
            }

            /// <summary>
            ///  Indicates whether the data item can be dropped onto the target control.
            /// </summary>
            public override bool CanAcceptPayload(DropInfo dropInfo)
            {
                object dropData = dropInfo.Data;
                FrameworkElement sourceControl = dropInfo.DragInfo.SourceControl;
                FrameworkElement targetControl = dropInfo.TargetControl;

                // The casts yield null for any control that is not a DevExpress grid, and the
                // check below then rejects the drop.
                var sourceGridControl = sourceControl as DevExpress.Xpf.Grid.GridControl;
                var targetGridControl = targetControl as DevExpress.Xpf.Grid.GridControl;

                // If the different grids, mismatched grids, return false.
                if (sourceGridControl == null || targetGridControl == null || sourceGridControl != targetGridControl)
                {
                    return false;
                }

                // Supports dragging FacilityItemListItem to reorder the item within the facility item list.
                if (dropData is IList && ((IList)dropData).Count > 0 && ((IList)dropData)[0] is FacilityItemListItem)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Handles the processing of the dropped object.
            /// </summary>
            public override void ProcessDroppedObject(DropInfo dropInfo)
            {
                object dropData = dropInfo.Data;
                FrameworkElement sourceControl = dropInfo.DragInfo.SourceControl;
                FrameworkElement targetControl = dropInfo.TargetControl;
                // The position among the grid rows where the dragged rows should land; a negative
                // value is rejected further down.
                int targetInsertionIndex = dropInfo.InsertionIndex;

                // Unrecognized or null values for source item and/or targets, exiting
                if (targetControl == null || sourceControl == null || dropData == null)
                {
                    return;
                }

                var sourceGridControl = sourceControl as DevExpress.Xpf.Grid.GridControl;
                var targetGridControl = targetControl as DevExpress.Xpf.Grid.GridControl;

                // Source and target must be the same grid and the insertion index must be valid.
                if (sourceGridControl == null || targetGridControl == null || sourceGridControl != targetGridControl || targetInsertionIndex < 0)
                {
                    return;
                }
                // The grid's ItemsSource must be an IList that can be changed in place, since the
                // move inserts and removes directly in it.
                var sourceItemsSource = sourceGridControl.ItemsSource as IList;
                var targetItemsSource = targetGridControl.ItemsSource as IList;

                //Can't find respective data sources, invalid targets and/or source. Bailing out...
                if (sourceItemsSource == null || targetItemsSource == null || !(dropData is IList) || ((IList)dropData).Count <= 0)
                {
                    return;
                }

                MoveWithinList(dropData, targetInsertionIndex, targetItemsSource as IList);
            }

            /// <summary>
            /// Reorders the rows and then replaces the view model's selection with the moved rows,
            /// so they stay selected after the drop.
            /// </summary>
            private void MoveWithinList(object dropObject, int insertionIndex, IList targetList)
            {
                // The payload is read as a sequence of objects, so it has to be a generic
                // enumerable of reference items as well as an IList.
                List<object> selectedList = (dropObject as IEnumerable<object>).ToList();

                MoveSelectedItems(insertionIndex, targetList, selectedList);
                // Clearing and re-adding go through SelectedItems, so each change raises
                // CollectionChanged and the button flags are recomputed along the way.
                _theViewModel.SelectedItems.Clear();
                foreach (FacilityItemListItem item in selectedList)
                {
                    _theViewModel.SelectedItems.Add(item);
                }
            }

            /// <summary>
            /// Handles the dragged items from top to bottom by current position and keeps them in
            /// that order at the drop point. Example with [A,B,C,D,E]: dragging [D] to index 1
            /// removes D at 3 and inserts it at 1, giving [A,D,B,C,E].
            /// </summary>
            private void MoveSelectedItems(int newIndex, IList targetList, List<object> selectedList)
            {
                if (!selectedList.Any())
                    return;

                // The positions are read before any change; within the loop each item's current
                // position is found again with IndexOf, because earlier moves shift the others.
                foreach (object orderItem in selectedList.OrderBy(t => targetList.IndexOf(t)))
                {
                    int originalItemPosition = targetList.IndexOf(orderItem);

                    // An item at or after the insertion point is removed first and then inserted.
                    // newIndex is then advanced so the next item goes after it.
                    if (originalItemPosition > newIndex - 1)
                    {
                        targetList.RemoveAt(originalItemPosition);
                        targetList.Insert(newIndex, orderItem);
                        newIndex++;
                    }
                    else if (originalItemPosition < newIndex - 1)
                    {
                        targetList.Insert(newIndex, orderItem);
                        targetList.RemoveAt(originalItemPosition);
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Subscribes to the selection collection before any binding can change it; shellId is
        /// passed on to the note dialog.
        /// </summary>
        public StandardItemListUCViewModel(Func<FormulaPickerViewModel> formulaPickerFactory, 
            CommonFunctionService commonFunctionService, ICommonDialogService commonDialogService, 
            Guid shellId, IEventAggregator eventAggregator)
        {
            _commonFunctionService = commonFunctionService;
            _commonDialogService = commonDialogService;

            _shellId = shellId;
            _eventAggregator = eventAggregator;
            _selectedItems = new ObservableCollection<FacilityItemListItem>();
            _selectedItems.CollectionChanged += OnSelectionChanged;

            // The check runs after the other fields are assigned but before the factory is stored;
            // a null factory throws ArgumentNullException.
            if (formulaPickerFactory == null)
            {
                throw new ArgumentNullException("formulaPickerFactory");
            }

            _createFormulaPicker = formulaPickerFactory;
        }


        /// <summary>
        /// Must run before EditFormulaCommand: it loads only formulas whose declared data type is
        /// Quantity and fills ReportGroupList through the shared helper that adds an extra item to
        /// the report group names.
        /// </summary>
        public void Initialize()
        {
            InitializeFormulaData(formula => formula.DeclaredDataType == DataType.Quantity);

            ReportGroupList = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetReportGroupNames());
        }

        public bool IsItemAvailableInMaterials(FacilityItemListItem item)
        {
            if (CheckIfItemIsAvailableInMaterialsMethod == null)
            {
                return true;
            }

            return CheckIfItemIsAvailableInMaterialsMethod(item);
        }

        private void OnAddItems()
        {
            if (OnAddItemsCommandMethod != null)
            {
                OnAddItemsCommandMethod();
            }
        }

        /// <summary>
        /// Only forwards the current selection to the host, and only when items are selected and
        /// the host has assigned a delegate.
        /// </summary>
        private void OnRemoveItems()
        {
            if (_selectedItems != null && _selectedItems.Count > 0 && OnRemoveItemsCommandMethod != null)
            {
                OnRemoveItemsCommandMethod(SelectedItems);
            }
        }

        /// <summary>
        /// Moves each selected item one step, except when its neighbour in that direction is also
        /// selected or it is already at the edge, so a selected block moves as a unit. Items are
        /// handled nearest the target edge first, ascending for up and descending for down.
        /// Example: in [A,B,C,D] moving [B,C] up swaps B with A, then C with A, giving [B,C,A,D].
        /// Moving [A,B] up changes nothing.
        /// </summary>
        private void MoveUpOrDown(IList<FacilityItemListItem> selectedItems, bool moveUp)
        {
            if (ItemsList != null && selectedItems != null && selectedItems.Count > 0)
            {
                var newList = moveUp ? selectedItems.OrderBy(x => ItemsList.IndexOf(x)).ToList() : selectedItems.OrderByDescending(x => ItemsList.IndexOf(x)).ToList();
                // The selection is cleared before the swaps and rebuilt afterwards from newList,
                // so the same items remain selected at their new positions.
                SelectedItems.Clear();
                for (int i = 0; i < newList.Count; i++)
                {
                    int oldIndex = ItemsList.IndexOf(newList[i]);
                    int newIndex = moveUp ? oldIndex - 1 : oldIndex + 1;
                    // An out-of-range target means the item is already at the top or bottom, and
                    // it is skipped.
                    if (newIndex >= 0 && newIndex < ItemsList.Count)
                    {
                        if (!newList.Contains(ItemsList[newIndex]))
                        {
                            var temp = ItemsList[oldIndex];
                            ItemsList[oldIndex] = ItemsList[newIndex];
                            ItemsList[newIndex] = temp;
                        }
                    }
                }
                // The swaps assign by index inside the existing list, so the property change is
                // raised explicitly for bindings.
                OnPropertyChanged("ItemsList");

                if (newList.Count > 0)
                {
                    foreach (var item in newList)
                    {
                        SelectedItems.Add(item);
                    }
                    // Called again after all additions, so the final flags reflect the selection
                    // at its new positions.
                    EnableDisableUpDownButtons(SelectedItems, ItemsList);
                }

                if (AfterMoveItemsUpDownCommandMethod != null)
                {
                    AfterMoveItemsUpDownCommandMethod(newList);
                }
            }
        }

        /// <summary>
        /// Edits the formula of the first selected item only. CanEditFormula is true only when
        /// exactly one item is selected.
        /// </summary>
        private void OnEditFormula()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }

            FacilityItemListItem facilityItemListItem = SelectedItems.First();

            if (_formulas == null)
            {
                throw new InvalidOperationException("Initialize must be called before editing Formulas.");
            }

            Formula selectedFormula = facilityItemListItem.Formula;
            // The picker is offered active formulas plus the item's current formula even if it is
            // inactive, so an existing assignment can still be displayed and kept.
            var displayFormulas = _formulas.Where(df => df.Formula.IsActive || (selectedFormula != null && df.Formula.Id == selectedFormula.Id));
            var formulaPickerResult = _commonDialogService.ShowFormulaPickerDialog(selectedFormula, _createFormulaPicker,
                    displayFormulas.Select(displayFormula => displayFormula.Formula));

            // HasValue is treated as the user confirming the dialog; otherwise the item is left
            // untouched and the host is not notified.
            if (formulaPickerResult.HasValue)
            {
                facilityItemListItem.Formula = formulaPickerResult.SelectedFormula;
                if(OnFacilityItemListItemPropertyChangedMethod != null)
                {
                    OnFacilityItemListItemPropertyChangedMethod();
                }
            }

        }

        /// <summary>
        /// Clears the first selected item's formula after the user confirms; any result other than
        /// OK leaves it unchanged.
        /// </summary>
        private void OnClearFormula()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            FacilityItemListItem facilityItemListItem = SelectedItems.First();
            MessageBoxEx.ResultValue retVal = MessageBoxEx.ShowWarningMessage(Resource.ClearFormula_Confirm_Msg, string.Empty);
            if (retVal != MessageBoxEx.ResultValue.OK)
            {
                return;
            }

            facilityItemListItem.Formula = null;
            if (OnFacilityItemListItemPropertyChangedMethod != null)
            {
                OnFacilityItemListItemPropertyChangedMethod();
            }
        }

        /// <summary>
        /// The note dialog is filled from SelectedItem, while the result is written to the first
        /// entry of SelectedItems.
        /// </summary>
        private void OnEditNote()
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }

            FacilityItemListItem facilityItemListItem = SelectedItems.First();
            var note = string.Empty;

            var retVal = _commonFunctionService.ShowAddNoteDialog(SelectedItem.Note, _shellId, out note);
            // A false dialog result puts back the current note, so the comparison below sees no
            // change and the host is not notified.
            if (retVal == false)
            {
                note = facilityItemListItem.Note;
            }

            if (note != facilityItemListItem.Note)
            {
                facilityItemListItem.Note = note;
                if (OnFacilityItemListItemPropertyChangedMethod != null)
                {
                    OnFacilityItemListItemPropertyChangedMethod();
                }
            }
        }

        /// <summary>
        /// Recomputes the button flags from the selection and then notifies the host. When
        /// ItemsList is null or the selection is null or empty, every flag goes false and the host
        /// is still notified.
        /// </summary>
        private void OnSelectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (SelectedItems != null && SelectedItems.Count > 0 && ItemsList != null)
            {
                EnableDisableUpDownButtons(SelectedItems, ItemsList);
                // Formula editing is allowed only with exactly one item selected, because
                // OnEditFormula works on the first item.
                CanEditFormula = !(SelectedItems.Count > 1);
                CanRemoveItems = true;

                // If the first selected item is not in ItemsList (IndexOf returns -1), the method
                // returns before the host is notified.
                if (ItemsList.IndexOf(SelectedItems.First()) < 0 || ItemsList.IndexOf(SelectedItems.First()) >= ItemsList.Count)
                {
                    return;
                }
            }
            else
            {
                CanMoveItemsUp = false;
                CanMoveItemsDown = false;
                CanEditFormula = false;
                CanRemoveItems = false;
            }

            if (OnSelectedItemsChangedMethod != null)
            {
                OnSelectedItemsChangedMethod(SelectedItems, false);
            }
        }

        /// <summary>
        /// Up is enabled when the first N rows of the list are not all selected, where N is the
        /// selection count; down is checked the same way against the last N rows. Example: list
        /// [A,B,C,D] with [A,B] selected leaves up false because A and B fill the top two rows, and
        /// sets down true because D is not selected.
        /// </summary>
        private void EnableDisableUpDownButtons(System.Collections.IList selectedList, IList<FacilityItemListItem> list)
        {
            for (int i = 0; i < selectedList.Count; i++)
            {
                if (selectedList.Contains(list[i]) == false)
                {
                    CanMoveItemsUp = true;
                    break;
                }
                CanMoveItemsUp = false;
            }

            for (int i = 1; i <= selectedList.Count; i++)
            {
                if (selectedList.Contains(list[list.Count - i]) == false)
                {
                    CanMoveItemsDown = true;
                    break;
                }
                CanMoveItemsDown = false;
            }
        }

        /// <summary>
        /// ToDictionary throws if the same Id appears twice across categories, sub-categories and
        /// unit types.
        /// </summary>
        private void InitializeFormulaCategories()
        {
            _allFormulaCategories = FormulaManagerBC.GetFormulaCategories()
                .Concat(FormulaManagerBC.GetFormulaSubCategories())
                .Concat(FormulaManagerBC.GetFormulaUnitTypes())
                .ToDictionary(item => item.Id);
        }

        /// <summary>
        /// The filter is set before InitializeFormulas reads it, and the category map must be built
        /// before CreateDisplayFormula looks ids up in it.
        /// </summary>
        private void InitializeFormulaData(Predicate<Formula> formulaFilter)
        {
            FormulaFilter = formulaFilter;

            InitializeFormulaCategories();
            InitializeFormulas();
        }

        private void InitializeFormulas()
        {
            FormulaManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();

            // ToArray evaluates the query once, so later changes to the filter or the manager's
            // data are not picked up until Initialize is called again.
            _formulas = manager.GetAllItems().Cast<Formula>().Where((formula) => FormulaFilter(formula)).Select(formula => CreateDisplayFormula(formula))
                .ToArray();
        }

        private DisplayFormula CreateDisplayFormula(Formula formula)
        {
            ApplicationSelectionListItem formulaCategory = LookUpListItem(formula.CategoryId);
            ApplicationSelectionListItem formulaSubCategory = LookUpListItem(formula.SubCategoryId);
            ApplicationSelectionListItem formulaUnitType = LookUpListItem(formula.UnitTypeId);

            return new DisplayFormula(formula, formulaCategory, formulaSubCategory, formulaUnitType);
        }

        /// <summary>
        /// Returns null when the id is absent or not found in the map, so a DisplayFormula may
        /// carry null lookups.
        /// </summary>
        private ApplicationSelectionListItem LookUpListItem(Guid? id)
        {
            ApplicationSelectionListItem selectionListItem = null;

            if (id.HasValue)
            {
                _allFormulaCategories.TryGetValue(id.Value, out selectionListItem);
            }
            return selectionListItem;
        }

        /// <summary>
        /// Forwards any property change on the tracked SelectedItem to the host, whichever property
        /// changed.
        /// </summary>
        private void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (OnFacilityItemListItemPropertyChangedMethod != null)
            {
                OnFacilityItemListItemPropertyChangedMethod();
            }
        }
    }
}
