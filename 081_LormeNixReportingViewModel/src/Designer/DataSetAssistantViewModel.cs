/*
 * Drives a dialog in which the user picks one of the report's data sets for a data region, filters
 * and optionally alphabetizes that data set's fields, and builds an ordered list of used fields,
 * along with the item name and label options. Setting SelectedDataSet writes the data set name to
 * the region and rebuilds the available lists through UpdateFields, which also empties the used
 * list. Command objects created on first access copy view selections into the two selection lists
 * and call the add, remove and move methods. Those methods rely on each used IndexedField's Index
 * matching its list position. Filter and sort choices are read from and written back to the
 * ReportDesignerSettings singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Utilities;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DataSetAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        #region Fields

        /// <summary>
        /// The region being configured: SelectedDataSet writes its DataSetName, and Validate uses
        /// it to tell the region's own name apart from a duplicate.
        /// </summary>
        private DesignDataRegion _dataRegion;
        private string _reportItemName;
        private bool _isFieldsFiltered;
        private string _filterText;
        private bool _allowLabelGeneration;
        private bool _generateLabels;
        /// <summary>
        /// Filled once in the constructor with five entries in enum order, with
        /// FieldDescriptionText chosen as the default.
        /// </summary>
        private List<NamedSelectFromValue> _availableLabeStyles;
        private NamedSelectFromValue _selectedLabeStyleItem;
        private bool _applyVerticalOrientation;
        private DesignDataSetDefn _selectedDataSet;
        private List<DesignDataSetDefn> _dataSets;
        /// <summary>
        /// Fields of the selected data set that pass the filter, in data set order, with Index set
        /// to their position here.
        /// </summary>
        private List<IndexedField> _availableFields;
        /// <summary>
        /// Holds the same IndexedField instances as _availableFields ordered by Name; both are
        /// rebuilt together, so switching the sort option only swaps which list AvailableFields
        /// returns.
        /// </summary>
        private List<IndexedField> _sortedAvailableFields;
        /// <summary>
        /// Each entry's Index must equal its position, because RemoveAt, Move and the move
        /// commands' CanExecute checks use it as the collection index.
        /// </summary>
        private ObservableCollection<IndexedField> _usedFields;
        /// <summary>
        /// Both selection lists are created once in the constructor and never replaced, because the
        /// selection-changed commands keep references to these exact instances and write into them.
        /// </summary>
        private List<IndexedField> _selectedAvailableFields;
        private List<IndexedField> _selectedUsedFields;
        private ICommand _availableSelectionChangedCommand;
        private ICommand _usedSelectionChangedCommand;
        private ICommand _addFieldsCommand;
        private ICommand _removeUsedFieldsCommand;
        private ICommand _addAllAvailableFieldsCommand;
        private ICommand _removeAllUsedFieldsCommand;
        private ICommand _moveUsedFieldsUpCommand;
        private ICommand _moveUsedFieldsDownCommand;
        private bool _isParentList;
        private bool _hasOrderedAvailableFields;

        #endregion

        #region Properties

        public string ReportItemName
        {
            get => _reportItemName;
            set
            {
                if (_reportItemName != value)
                {
                    _reportItemName = value;
                    OnNonEntityPropertyChanged("ReportItemName");
                }
            }
        }

        public bool IsFieldsFiltered
        {
            get => _isFieldsFiltered;
            set
            {
                if (_isFieldsFiltered != value)
                {
                    _isFieldsFiltered = value;
                    // Persisting the choice makes later dialogs open with it; UpdateFields(false)
                    // rebuilds the available lists but keeps the used fields.
                    ReportDesignerSettings.Instance.EnableDataSetFieldsFilter = value;
                    OnNonEntityPropertyChanged("IsFieldsFiltered");
                    UpdateFields(false);
                }
            }
        }

        public string FilterText
        {
            get => _filterText;
            set
            {
                if (_filterText != value)
                {
                    _filterText = value;
                    OnNonEntityPropertyChanged("FilterText");

                    // Text typed while the filter is off is only stored; it takes effect when
                    // IsFieldsFiltered is turned on.
                    if (_isFieldsFiltered)
                    {
                        UpdateFields(false);
                    }
                }
            }
        }

        public bool AllowLabelGeneration => _allowLabelGeneration;

        public bool GenerateLabels
        {
            get => _generateLabels;
            set
            {
                if (_generateLabels != value)
                {
                    _generateLabels = value;
                    OnNonEntityPropertyChanged("GenerateLabels");
                    // AllowLabelStyleSelection is derived from _generateLabels, so its change is
                    // raised as well.
                    OnNonEntityPropertyChanged("AllowLabelStyleSelection");
                }
            }
        }

        /// <summary>
        /// Tables allow style selection in every case, other regions only while labels are
        /// generated.
        /// </summary>
        public bool AllowLabelStyleSelection => _generateLabels || _dataRegion is DesignTable;

        public List<NamedSelectFromValue> AvailableLabelStyles => _availableLabeStyles;

        public NamedSelectFromValue SelectedLabelStyleItem
        {
            get => _selectedLabeStyleItem;
            set
            {
                if (!ReferenceEquals(_selectedLabeStyleItem, value))
                {
                    _selectedLabeStyleItem = value;
                    OnNonEntityPropertyChanged("SelectedLabelStyleItem");
                }
            }
        }

        /// <summary>
        /// Unboxes the enum stored by MakeNamedSelectFromValue; the constructor assigns a default
        /// item, so a value is present from the start.
        /// </summary>
        public DesignDataRegion.LabelStyle SelectedLabelStyle => (DesignDataRegion.LabelStyle) _selectedLabeStyleItem.Value;

        public bool DisplayOrientationOption => _isParentList;

        public bool ApplyVerticalOrientation
        {
            get => _applyVerticalOrientation;
            set
            {
                if (_applyVerticalOrientation != value)
                {
                    _applyVerticalOrientation = value;
                    OnPropertyChanged("ApplyVerticalOrientation");
                }
            }
        }

        public ICollection<DesignDataSetDefn> DataSets => _dataSets;

        public DesignDataSetDefn SelectedDataSet
        {
            get => _selectedDataSet;
            set
            {
                if (!ReferenceEquals(_selectedDataSet, value))
                {
                    _selectedDataSet = value;
                    // The region's DataSetName changes as soon as a data set is chosen;
                    // UpdateFields(true) then rebuilds the available fields and drops used fields
                    // picked from the previous data set.
                    _dataRegion.DataSetName = _selectedDataSet.Name;
                    OnNonEntityPropertyChanged("SelectedDataSet");
                    UpdateFields(true);
                }
            }
        }

        /// <summary>
        /// Both lists hold the same IndexedField objects, so an Index always refers to data set
        /// order, even while the sorted list is shown.
        /// </summary>
        public ICollection<IndexedField> AvailableFields => _hasOrderedAvailableFields ? _sortedAvailableFields : _availableFields;

        public ICollection<IndexedField> SelectedAvailableFields => _selectedAvailableFields;

        public ICollection<IndexedField> UsedFields => _usedFields;

        public ICollection<IndexedField> SelectedUsedFields => _selectedUsedFields;

        public DesignField[] SelectedFields
        {
            get
            {
                // Copies the chosen DesignField objects in used-list order, e.g. used entries [B,
                // A] yield {B, A}.
                var selectedFields = new DesignField[_usedFields.Count];
                for (var i = 0; i < _usedFields.Count; i++)
                {
                    selectedFields[i] = _usedFields[i].Field;
                }
                return selectedFields;
            }
        }

        public bool HasOrderedAvailableFields
        {
            get => _hasOrderedAvailableFields;
            set
            {
                if (_hasOrderedAvailableFields != value)
                {
                    _hasOrderedAvailableFields = value;
                    // Writing the setting raises its change event, which reaches
                    // OnSortFieldsPropertyChanged; that handler finds the value already equal and
                    // does nothing.
                    ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically = value;
                    OnPropertyChanged("HasOrderedAvailableFields");
                    // Raised so the view switches between the unsorted and sorted list.
                    OnPropertyChanged("AvailableFields");
                }
            }
        }

        #endregion

        #region Commands

        public ICommand AvailableSelectionChangedCommand
        {
            get
            {
                if(_availableSelectionChangedCommand == null)
                {
                    // Bound to the same list instance that UpdateSelectedFields fills and that the
                    // add and move methods read.
                    _availableSelectionChangedCommand = new ListSelectionChangedCmd(this, _selectedAvailableFields);
                }
                return _availableSelectionChangedCommand;
            }
        }

        public ICommand UsedSelectionChangedCommand
        {
            get
            {
                if (_usedSelectionChangedCommand == null)
                {
                    _usedSelectionChangedCommand = new ListSelectionChangedCmd(this, _selectedUsedFields);
                }
                return _usedSelectionChangedCommand;
            }
        }

        public ICommand AddFieldsCommand
        {
            get
            {
                if (_addFieldsCommand == null)
                {
                    _addFieldsCommand = new AddUsedFieldsCmd(this);
                }
                return _addFieldsCommand;
            }
        }

        public ICommand RemoveFieldsCommand
        {
            get
            {
                if (_removeUsedFieldsCommand == null)
                {
                    _removeUsedFieldsCommand = new RemoveUsedFieldsCmd(this);
                }
                return _removeUsedFieldsCommand;
            }
        }

        public ICommand AddAllFieldsCommand
        {
            get
            {
                if (_addAllAvailableFieldsCommand == null)
                {
                    _addAllAvailableFieldsCommand = new AddAllAvailableFieldsCmd(this);
                }
                return _addAllAvailableFieldsCommand;
            }
        }

        public ICommand RemoveAllFieldsCommand
        {
            get
            {
                if (_removeAllUsedFieldsCommand == null)
                {
                    _removeAllUsedFieldsCommand = new RemoveAllUsedFieldsCmd(this);
                }
                return _removeAllUsedFieldsCommand;
            }
        }

        public ICommand MoveUsedFieldsUpCommand
        {
            get
            {
                if(_moveUsedFieldsUpCommand == null)
                {
                    _moveUsedFieldsUpCommand = new MoveFieldsUpCmd(this);
                }
                return _moveUsedFieldsUpCommand;
            }
        }

        public ICommand MoveUsedFieldsDownCommand
        {
            get
            {
                if (_moveUsedFieldsDownCommand == null)
                {
                    _moveUsedFieldsDownCommand = new MoveFieldsDownCmd(this);
                }
                return _moveUsedFieldsDownCommand;
            }
        }

        #endregion

        #region Construction

        public DataSetAssistantViewModel(DesignDataRegion dataRegion, bool allowLabels) :
            base(dataRegion.GetDesignReport().ReportEntity, EditMode.View)
        {
            DesignReport designReport = dataRegion.GetDesignReport();
            _dataRegion = dataRegion;
            _reportItemName = dataRegion.Name;
            _allowLabelGeneration = allowLabels;
            // Labels are generated by default whenever they are allowed.
            _generateLabels = allowLabels;

            _availableLabeStyles = new List<NamedSelectFromValue>();
            _availableLabeStyles.Add(MakeNamedSelectFromValue(DesignDataRegion.LabelStyle.FieldName));
            NamedSelectFromValue defaultSelect = MakeNamedSelectFromValue(DesignDataRegion.LabelStyle.FieldDescriptionText);
            _availableLabeStyles.Add(defaultSelect);
            SelectedLabelStyleItem = defaultSelect;
            _availableLabeStyles.Add(MakeNamedSelectFromValue(DesignDataRegion.LabelStyle.FieldDescriptionProperty));
            _availableLabeStyles.Add(MakeNamedSelectFromValue(DesignDataRegion.LabelStyle.FieldDisplayNameText));
            _availableLabeStyles.Add(MakeNamedSelectFromValue(DesignDataRegion.LabelStyle.FieldDisplayNameProperty));

            // Copied so that sorting reorders only this list, not the report's own collection.
            _dataSets = new List<DesignDataSetDefn>(designReport.DataSetDefinitions);
            _availableFields = new List<IndexedField>();
            _selectedAvailableFields = new List<IndexedField>();
            _usedFields = new ObservableCollection<IndexedField>();
            _selectedUsedFields = new List<IndexedField>();

            // Non-internal data sets come first, then names ignoring case, so the default
            // selection below is the alphabetically first non-internal data set when one exists.
            _dataSets.Sort(DataSetComparer);
            _isParentList = _dataRegion is DesignList;
            _isFieldsFiltered = ReportDesignerSettings.Instance.EnableDataSetFieldsFilter;
            _hasOrderedAvailableFields = ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically;
            // Subscribed so another open view changing the sort setting updates this one; the
            // subscription is weak, so the settings singleton does not keep this instance alive.
            PropertyChangedEventManager.AddHandler(ReportDesignerSettings.Instance, OnSortFieldsPropertyChanged, "SortDataSetFieldsAlphabetically");
            // Set last because the setter runs UpdateFields, which needs _usedFields and the
            // filter settings already assigned. With no data sets the value is null, which equals
            // the field's initial null, so the setter does nothing and the field lists stay empty.
            SelectedDataSet = (_dataSets.Count > 0) ? _dataSets[0] : null;
        }

        #endregion

        public static readonly IComparer<DesignDataSetDefn> DataSetComparer = CompareDataSet.Instance;

        #region Methods

        private class CompareDataSet : IComparer<DesignDataSetDefn>
        {
            public static readonly CompareDataSet Instance = new CompareDataSet();

            /// <summary>
            /// Non-internal sorts before internal; within the same group names compare ignoring
            /// case. Example: non-internal "Orders" against internal "Accounts" gives 0 - 1 = -1,
            /// so Orders comes first despite its name.
            /// </summary>
            public int Compare(DesignDataSetDefn lhs, DesignDataSetDefn rhs)
            {
                int lint = lhs.IsInternal ? 1 : 0;
                int rint = rhs.IsInternal ? 1 : 0;
                if(lint == rint)
                {
                    return String.Compare(lhs.Name, rhs.Name, true);
                }
                return lint - rint;
            }
        }

        /// <summary>
        /// Wraps a DesignField with a mutable position; Name and Description are read from the
        /// field once, at construction.
        /// </summary>
        public class IndexedField : IComparable<IndexedField>
        {
            private int _index;
            private DesignField _field;
            private string _name;
            private string _description;

            public IndexedField(int index, DesignField field)
            {
                _index = index;
                _field = field;
                _name = field.FullDisplayName;
                _description = field.DescriptionOrName;
            }

            public int Index
            {
                get => _index;
                set { _index = value; }
            }

            public string Name => _name;

            public string Description => _description;

            public DesignField Field => _field;

            /// <summary>
            /// Orders by Index ascending for List.Sort in UpdateSelectedFields; indices are
            /// non-negative positions, so the subtraction cannot overflow.
            /// </summary>
            public int CompareTo(IndexedField other)
            {
                return _index - other._index;
            }
        }

        /// <summary>
        /// One instance exists per selection list; the command parameter is the view's current
        /// selection, copied into the list this instance was created with.
        /// </summary>
        private class ListSelectionChangedCmd : BaseCommand<DataSetAssistantViewModel>
        {
            private List<IndexedField> _selectedFields;

            public ListSelectionChangedCmd(DataSetAssistantViewModel viewModel, List<IndexedField> selectedItems)
                : base(viewModel)
            {
                _selectedFields = selectedItems;
            }

            public override void Execute(object parameter)
            {
                if (parameter is IList items)
                {
                    ViewModel.UpdateSelectedFields(items, _selectedFields);
                }
            }
        }

        private class AddUsedFieldsCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public AddUsedFieldsCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Enabled only for a non-empty parameter; Execute does not read its contents and
                // adds from _selectedAvailableFields instead.
                return (parameter is IList items && items.Count > 0);
            }

            public override void Execute(object parameter)
            {
                if (parameter is IList)
                {
                    ViewModel.AddSelectedUsedFields();
                }
            }
        }

        private class RemoveUsedFieldsCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public RemoveUsedFieldsCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                return (parameter is IList items && items.Count > 0);
            }

            public override void Execute(object parameter)
            {
                if (parameter is IList)
                {
                    ViewModel.RemoveSelectedUsedFields();
                }
            }
        }

        private class AddAllAvailableFieldsCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public AddAllAvailableFieldsCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Ignores the parameter and is enabled whenever the currently shown list, sorted
                // or not, has any fields.
                return (ViewModel.AvailableFields != null && ViewModel.AvailableFields.Count > 0);
            }

            public override void Execute(object parameter)
            {
                ViewModel.AddAllAvailableFields();
            }
        }

        private class RemoveAllUsedFieldsCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public RemoveAllUsedFieldsCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Enabled by a non-empty parameter list, while Execute clears every used field
                // without reading the parameter.
                return (parameter is IList items && items.Count > 0);
            }

            public override void Execute(object parameter)
            {
                ViewModel.RemoveAllUsedFields();
            }
        }

        private class MoveFieldsUpCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public MoveFieldsUpCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Disabled when any selected item already sits at index 0, so a selection moves up
                // as a whole or not at all; a non-null item that is not an IndexedField throws at
                // the foreach cast.
                if (parameter is IList items && items.Count > 0)
                {
                    foreach (IndexedField field in items)
                    {
                        if (field != null && field.Index == 0)
                            return false;
                    }
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (parameter is IList)
                {
                    ViewModel.MoveSelectedFieldsUp();
                }
            }
        }

        private class MoveFieldsDownCmd : BaseCommand<DataSetAssistantViewModel>
        {
            public MoveFieldsDownCmd(DataSetAssistantViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                if (parameter is IList items && items.Count > 0)
                {
                    // With four used fields lastIndex is 3, so any selection containing Index 3
                    // cannot move down.
                    var lastIndex = ViewModel.UsedFields.Count - 1;
                    foreach (IndexedField field in items)
                    {
                        if (field != null && field.Index >= lastIndex)
                            return false;
                    }
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (parameter is IList)
                {
                    ViewModel.MoveSelectedFieldsDown();
                }
            }
        }

        /// <summary>
        /// Each new entry takes the current count as its Index, keeping indices 0..n-1; the
        /// selection is sorted by Index, so fields are appended in data set order even when shown
        /// alphabetically. Adding a field that is already used creates a second entry.
        /// </summary>
        internal void AddSelectedUsedFields()
        {
            if (_selectedAvailableFields.Count > 0)
            {
                foreach (IndexedField field in _selectedAvailableFields)
                {
                    _usedFields.Add(new IndexedField(_usedFields.Count, field.Field));
                }
                OnNonEntityPropertyChanged("UsedFields");
            }
        }

        internal void RemoveSelectedUsedFields()
        {
            // The selection is sorted ascending by Index, so reversing the copy removes from the
            // highest position down and lower positions stay valid. Example: used [A, B, C, D]
            // with B(1) and D(3) selected gives RemoveAt(3), then RemoveAt(1), leaving [A, C];
            // ascending order would shift D to 2 and RemoveAt(3) would throw.
            List<IndexedField> fieldsToRemove = new List<IndexedField>(_selectedUsedFields);
            _selectedUsedFields.Clear();
            fieldsToRemove.Reverse();
            foreach (IndexedField field in fieldsToRemove)
            {
                _usedFields.RemoveAt(field.Index);
            }
            ReindexList(_usedFields);
            OnNonEntityPropertyChanged("UsedFields");
            OnNonEntityPropertyChanged("SelectedUsedFields");
        }

        internal void AddAllAvailableFields()
        {
            // Appends in the displayed order, so alphabetically when sorting is on, with indices
            // continuing from the current count.
            if (AvailableFields.Count > 0)
            {
                foreach (var field in AvailableFields)
                {
                    _usedFields.Add(new IndexedField(_usedFields.Count, field.Field));
                }
                OnNonEntityPropertyChanged("UsedFields");
            }
        }

        internal void RemoveAllUsedFields()
        {
            _selectedUsedFields.Clear();
            _usedFields.Clear();
            OnNonEntityPropertyChanged("SelectedUsedFields");
            OnNonEntityPropertyChanged("UsedFields");
        }

        internal void MoveSelectedFieldsUp()
        {
            // Walks the selection in ascending Index order; Move does not update Index, so each
            // value is the position before this call, and each move touches only positions index-1
            // and index, below any later selected item. Example: [A, B, C, D] with B(1) and C(2)
            // gives Move(1,0) to [B, A, C, D], then Move(2,1) to [B, C, A, D].
            foreach (var field in _selectedUsedFields)
            {
                var index = field.Index;
                if (index > 0)
                {
                    _usedFields.Move(index, index - 1);
                }
            }
            ReindexList(_usedFields);
            OnNonEntityPropertyChanged("UsedFields");
            OnNonEntityPropertyChanged("SelectedUsedFields");
        }

        internal void MoveSelectedFieldsDown()
        {
            var lastIndex = _usedFields.Count - 1;
            // Walks the selection from the highest Index down, mirroring the move up. Example: [A,
            // B, C, D] with B(1) and C(2) gives Move(2,3) to [A, B, D, C], then Move(1,2) to [A,
            // D, B, C].
            for (var i = _selectedUsedFields.Count - 1; i >= 0; i--)
            {
                var index = _selectedUsedFields[i].Index;
                if (index < lastIndex)
                {
                    _usedFields.Move(index, index + 1);
                }
            }
            ReindexList(_usedFields);
            OnNonEntityPropertyChanged("UsedFields");
            OnNonEntityPropertyChanged("SelectedUsedFields");
        }

        /// <summary>
        /// Rewrites each Index to its enumeration position; needed after every removal or move,
        /// because later removals, moves and CanExecute checks treat Index as the position.
        /// </summary>
        private static void ReindexList(ICollection<IndexedField> list)
        {
            int index = 0;
            foreach (var field in list)
            {
                field.Index = index;
                ++index;
            }
        }

        private void UpdateFields(bool clearSelectedFields)
        {
            // Does nothing while no data set is selected.
            if (_selectedDataSet != null)
            {
                _availableFields = new List<IndexedField>(_selectedDataSet.Fields.Count);

                int listIndex = 0;
                // The filter applies only when enabled and the text has non-whitespace characters;
                // it is a case-insensitive substring test on display name or name via invariant
                // upper-casing. Example: "cust" becomes "CUST" and matches a field named
                // "CustomerId" as "CUSTOMERID".
                bool isFiltered = _isFieldsFiltered && !String.IsNullOrWhiteSpace(_filterText);
                string upperFilterText = (isFiltered) ? _filterText.ToUpperInvariant() : String.Empty;
                foreach (var field in _selectedDataSet.Fields.Values)
                {
                    if (!isFiltered ||
                        field.DisplayNameOrName.ToUpperInvariant().Contains(upperFilterText) ||
                        field.Name.ToUpperInvariant().Contains(upperFilterText))
                    {
                        _availableFields.Add(new IndexedField(listIndex, field));
                        // Counts only fields that pass the filter, so indices stay contiguous.
                        ++listIndex;
                    }
                }

                // Sorted fields need to be kept updated when the list is being explicitly sorted
                // as opposed to lazy initialization on construction.
                var sortedFields = _availableFields.OrderBy(indexedField => indexedField.Name);
                _sortedAvailableFields = new List<IndexedField>(sortedFields);

                OnNonEntityPropertyChanged("AvailableFields");
                OnNonEntityPropertyChanged("SelectedAvailableFields");

                // Only a data set change passes true; filter changes keep the used fields.
                if (clearSelectedFields)
                {
                    _usedFields.Clear();
                    OnNonEntityPropertyChanged("UsedFields");
                    OnNonEntityPropertyChanged("SelectedUsedFields");
                }
            }
        }

        /// <summary>
        /// Replaces the contents of listToUpdate with the non-null items of the view's selection,
        /// then sorts them by Index, which the reverse-order removal and the move methods rely on.
        /// A null selection leaves the list unchanged, and each non-null item must be an
        /// IndexedField or the foreach cast throws. The change raised depends on which of the two
        /// lists was passed.
        /// </summary>
        public void UpdateSelectedFields(IList currentSelection, List<IndexedField> listToUpdate)
        {
            if (currentSelection != null)
            {
                listToUpdate.Clear();
                foreach (IndexedField item in currentSelection)
                {
                    if (item != null)
                    {
                        listToUpdate.Add(item);
                    }
                }
                listToUpdate.Sort();

                if (ReferenceEquals(listToUpdate, _selectedAvailableFields))
                {
                    OnNonEntityPropertyChanged("SelectedAvailableFields");
                }
                else if (ReferenceEquals(listToUpdate, _selectedUsedFields))
                {
                    OnNonEntityPropertyChanged("SelectedUsedFields");
                }
            }
        }

        public override void Validate()
        {
            // Errors are rebuilt from scratch on each call.
            Errors.Clear();
            LayoutItemNames itemNames = _dataRegion.GetDesignReport().DesignItemNames;
            if (String.IsNullOrEmpty(_reportItemName))
            {
                Errors.Add(new BrokenRule(Entity, "ReportItemName", "DataSetAssistant_ItemNameBlank"));
            }
            else if (itemNames.ContainsName(_reportItemName, true) &&
                itemNames.Find(_reportItemName) != _dataRegion)
            {
                Errors.Add(new BrokenRule(Entity, "ReportItemName", "DataSetAssistant_DuplicateItemName"));
            }
        }

        private NamedSelectFromValue MakeNamedSelectFromValue(DesignDataRegion.LabelStyle labelStyle)
        {
            // The resource key is the prefix plus the enum member name, e.g.
            // "DesignDataRegion_LabelStyle_FieldName"; the enum value itself becomes the
            // selectable value.
            return new NamedSelectFromValue(ReportingResourceHelper.GetResourceString("DesignDataRegion_LabelStyle_" + labelStyle.ToString()), labelStyle);
        }

        /// <summary>
        /// Runs whenever the shared setting changes, including from other open views; it updates
        /// only the local flag without writing the setting back, and the inequality check ignores
        /// the echo of this instance's own setter.
        /// </summary>
        private void OnSortFieldsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ReportDesignerSettings settings)
            {
                if (e.PropertyName == "SortDataSetFieldsAlphabetically" && _hasOrderedAvailableFields != settings.SortDataSetFieldsAlphabetically)
                {
                    _hasOrderedAvailableFields = settings.SortDataSetFieldsAlphabetically;
                    OnPropertyChanged("HasOrderedAvailableFields");
                    OnPropertyChanged("AvailableFields");
                }
            }
        }

        #endregion
    }
}
