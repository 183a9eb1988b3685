/*
 * Backs a dialog that picks a dynamic column set and builds an ordered list of used columns from
 * it, in one of two modes chosen by the constructor: configuring the setting itself, or editing a
 * value for a setting that is already configured. The selected set's columns are shown through a
 * filterable, optionally sorted ListCollectionView. Used columns are held as
 * DynamicColumnDescriptor wrappers in an ObservableCollection. The view reports its selections
 * through the two selection-changed commands, and the add, remove and move commands then act on
 * the lists it passed in, so one of those commands must run before the others have a selection to
 * use. Setting-configuration mode also edits the column limit and allowed column types and lifts
 * the per-column change locks, while value-editing mode enforces them. OkCommand validates
 * everything and, on success, stores a new DynamicColumns in NewColumnSet and closes with true.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.TextOutputDataProvider.DynamicSettings;
using DynamicColumns = LormeNix.Reporting.TextOutputDataProvider.DynamicSettings.DynamicColumns;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Data;

namespace LormeNix.Reporting.ViewModel.TextDataProvider
{
    public class ConfigureDynamicColumnsSettingViewModel : BaseViewModel
    {
        #region Public Classes

        /// <summary>
        /// Wraps a used column so the view can bind to its width in the current culture while the
        /// column itself keeps the invariant form; every other column property is reached through
        /// Column.
        /// </summary>
        public class DynamicColumnDescriptor : BaseObservable
        {
            #region Property Backers

            private DynamicColumn _column;

            #endregion

            #region Constructors

            internal DynamicColumnDescriptor(DynamicColumn column)
            {
                _column = column;
            }

            #endregion

            #region Public Properties

            public DynamicColumn Column
            {
                get { return _column; }
            }

            #region UI Format Dependant Properties

            /// <summary>
            /// The getter converts the stored width to the current culture for display, and the
            /// setter converts the entered text back to invariant form before storing it. The
            /// comparison uses the converted value, so entering a width that converts to what is
            /// already stored raises no change notification.
            /// </summary>
            public string LocalisedWidth
            {
                get
                {
                    return DesignRSize.ConvertSizeToCurrentCulture(_column.Width);
                }
                set
                {
                    string localisedWidth = DesignRSize.ConvertSizeToInvariantCulture(value);
                    if (_column.Width != localisedWidth)
                    {
                        _column.Width = localisedWidth;
                        base.OnPropertyChanged(nameof(LocalisedWidth));
                    }
                } 
            }

            #endregion

            #endregion
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// These two names are the fallbacks FixColumnType looks for, and both appear in
        /// _defaultColumnTypes, so those fallbacks can apply when the default types are in use.
        /// </summary>
        const string _textType = @"text";
        const string _numberType = @"number";
        static readonly SortDescription _sortByDisplayName = new SortDescription(@"DisplayName", ListSortDirection.Ascending);
        /// <summary>
        /// Used when the first constructor receives no configured set; the order matters because
        /// FixColumnType falls back to the first entry.
        /// </summary>
        static readonly string[] _defaultColumnTypes = new string[] { _textType, _numberType, @"angle", @"length" };

        /// <summary>
        /// Fixed by which constructor ran; it switches validation, the column limit check, type
        /// fixing and the per-column change locks.
        /// </summary>
        readonly bool _isSettingConfiguration;
        readonly string _title;
        /// <summary>
        /// In value-editing mode this holds one entry, the configured set passed to that
        /// constructor.
        /// </summary>
        readonly List<DynamicColumns> _availableColumnSets;
        DynamicColumns _selectedColumnSet;

        ListCollectionView _availableColumns;
        /// <summary>
        /// _selectedAvailableColumns and _selectedUsedColumns are the list objects the view passes
        /// to the selection-changed commands; they stay null until those commands first run with an
        /// IList.
        /// </summary>
        IList _selectedAvailableColumns;

        /// <summary>
        /// _orderedColumnTypes keeps the user's order for display and for the last-resort choice in
        /// FixColumnType, while _columnTypes mirrors it as a set for lookups; ConfigureColumnTypes
        /// refreshes both together.
        /// </summary>
        List<string> _orderedColumnTypes;
        readonly HashSet<string> _columnTypes;
        bool _areColumnsSorted;
        bool _areColumnsFiltered;
        string _filterText;

        int _columnLimit;
        /// <summary>
        /// The order of this collection is the column order that OnOk saves.
        /// </summary>
        readonly ObservableCollection<DynamicColumnDescriptor> _usedColumns;
        IList _selectedUsedColumns;
        DynamicColumnDescriptor _selectedUsedColumn;

        /// <summary>
        /// Stays null until OnOk passes validation.
        /// </summary>
        DynamicColumns _newColumnSet;

        #endregion

        #region Constructors

        /// <summary>
        /// Used to configure setting for a setting
        /// </summary>
        public ConfigureDynamicColumnsSettingViewModel(List<DynamicColumns> availableColumnSets, DynamicColumns configuredColumnSet)
        {
            // Setting-configuration mode lets the user pick any of the supplied sets. The limit
            // starts at 3 and is replaced by the configured set's limit when one is passed in.
            _isSettingConfiguration = true;
            _title = ReportingResourceHelper.GetResourceString(@"ConfigureDynamicColumnsSettingViewModel_Configure_Title");
            _availableColumnSets = availableColumnSets;
            _usedColumns = new ObservableCollection<DynamicColumnDescriptor>();
            _columnLimit = 3;

            InitialiseCommands();

            // With no available sets, nothing else is set up here, so the selected set and the
            // available view both stay null.
            if (_availableColumnSets.Count > 0)
            {

                DynamicColumns selectedColumnSet = null;
                if (configuredColumnSet != null)
                {
                    // try to find the column set by name
                    foreach (DynamicColumns availableColumnSet in _availableColumnSets)
                    {
                        // An ordinal match on DataSetName is tried first; the structural
                        // comparison below runs only when no name matches.
                        if (string.CompareOrdinal(availableColumnSet.DataSetName, configuredColumnSet.DataSetName) == 0)
                        {
                            selectedColumnSet = availableColumnSet;
                            break;
                        }
                    }
                    if (selectedColumnSet == null)
                    {
                        // if not found search by underlying structure to see if it is in another dynamic set
                        foreach (DynamicColumns availableColumnSet in _availableColumnSets)
                        {
                            if (availableColumnSet.AreUnderlyingDataSetsEqual(configuredColumnSet))
                            {
                                selectedColumnSet = availableColumnSet;
                                break;
                            }
                        }
                    }

                    // Runs even when no set matched; it then checks the first set, the same
                    // fallback as below, which carries no columns over.
                    InitialiseValidUsedColumns(selectedColumnSet ?? _availableColumnSets[0], configuredColumnSet);
                    // The limit and allowed types come from the configured set whether or not a
                    // matching available set was found.
                    _columnLimit = configuredColumnSet.ColumnLimit;
                    _orderedColumnTypes = new List<string>(configuredColumnSet.AllowedColumnTypes);
                }

                // This is null only when no configured set was passed, so a fresh setting starts
                // with the four default types.
                if (_orderedColumnTypes == null)
                {
                    _orderedColumnTypes = new List<string>(_defaultColumnTypes);
                }
                _columnTypes = new HashSet<string>(_orderedColumnTypes);

                // UpdateAvailableColumns is called with false so that the used columns loaded
                // above are kept.
                _selectedColumnSet = selectedColumnSet ?? _availableColumnSets[0];
                UpdateAvailableColumns(false);

            }
        }

        /// <summary>
        /// USed to configure setting value for a setting
        /// </summary>
        public ConfigureDynamicColumnsSettingViewModel(DynamicColumns configuredColumns, DynamicColumns settingValue)
        {
            // Value-editing mode offers the configured set as the only choice, and its limit and
            // allowed types are taken as given.
            _isSettingConfiguration = false;
            _title = ReportingResourceHelper.GetResourceString(@"ConfigureDynamicColumnsSettingViewModel_EditValue_Title");
            _availableColumnSets = new List<DynamicColumns>(1) { configuredColumns };
            _usedColumns = new ObservableCollection<DynamicColumnDescriptor>();
            _columnLimit = configuredColumns.ColumnLimit;
            _orderedColumnTypes = new List<string>(configuredColumns.AllowedColumnTypes);
            _columnTypes = new HashSet<string>(_orderedColumnTypes);

            InitialiseCommands();

            // A null setting value starts the dialog with no used columns.
            if (settingValue != null)
            {
                InitialiseValidUsedColumns(configuredColumns, settingValue);
            }

            _selectedColumnSet = configuredColumns;
            UpdateAvailableColumns(false);
        }

        #endregion

        #region Public Properties

        #region Navigation/Credentials Dependant Properties

        /// <summary>
        /// Gets whether you are currently configuring the setting (false implies new setting value)
        /// </summary>
        public bool IsSettingConfiguration
        {
            get { return _isSettingConfiguration; }
        }

        /// <summary>
        /// Gets the title for the window
        /// </summary>
        public string Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Gets the list of available column sets
        /// </summary>
        public List<DynamicColumns> AvailableColumnSets
        {
            get { return _availableColumnSets; }
        }

        #region Selected Column Set

        /// <summary>
        /// Gets or sets the selected column set
        /// </summary>
        public DynamicColumns SelectedColumnSet
        {
            get { return _selectedColumnSet; }
            set
            {
                // A set change rebuilds the available view and clears the used columns, because
                // those were drawn from the previous set.
                if (_selectedColumnSet != value)
                {
                    _selectedColumnSet = value;
                    OnPropertyChanged(nameof(SelectedColumnSet));

                    UpdateAvailableColumns(true);
                }
            }
        }

        #endregion

        #endregion

        #region Available Columns Dependant Properties

        /// <summary>
        /// Gets the available columns
        /// </summary>
        public ListCollectionView AvailableColumns
        {
            get { return _availableColumns; }
        }

        /// <summary>
        /// Gets the selected available columns
        /// </summary>
        public IList SelectedAvailableColumns
        {
            get { return _selectedAvailableColumns; }
        }

        /// <summary>
        /// Gets or sets whether the columns are sorted
        /// </summary>
        public bool AreColumnsSorted
        {
            get { return _areColumnsSorted; }
            set 
            {
                if (_areColumnsSorted != value)
                {
                    _areColumnsSorted = value;
                    // With no view yet, only the flag changes.
                    if (_availableColumns != null)
                    {
                        if (value)
                        {
                            // The early return on an unchanged flag means this adds at most one
                            // sort description per switch from false to true.
                            _availableColumns.SortDescriptions.Add(_sortByDisplayName);
                        }
                        else
                        {
                            _availableColumns.SortDescriptions.Clear();
                        }
                    }
                    OnPropertyChanged(nameof(AreColumnsSorted));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the columns are filtered
        /// </summary>
        public bool AreColumnsFiltered
        {
            get { return _areColumnsFiltered; }
            set
            {
                if (_areColumnsFiltered != value)
                {
                    _areColumnsFiltered = value;
                    // Refresh re-runs FilterColumns over every item, and FilterColumns reads this
                    // flag together with FilterText.
                    _availableColumns.Refresh();
                    OnPropertyChanged(nameof(AreColumnsFiltered));
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to use for filtering
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                if (_filterText != value)
                {
                    _filterText = value;
                    // Each change to the text re-filters the view straight away.
                    _availableColumns.Refresh();
                    OnPropertyChanged(nameof(FilterText));
                }
            }
        }

        #endregion

        #region Used Columns Dependant Properties

        /// <summary>
        /// Gets or sets the column limit
        /// </summary>
        public int ColumnLimit
        {
            get { return _columnLimit; }
            set
            {
                // ColumnLimitText is built from _columnLimit, so it is announced only when
                // UpdateProperty reports a real change.
                if (this.UpdateProperty(nameof(ColumnLimit), ref _columnLimit, value))
                {
                    OnPropertyChanged(nameof(ColumnLimitText));
                }
            }
        }

        /// <summary>
        /// Gets the column limit text
        /// </summary>
        public string ColumnLimitText
        {
            get { return string.Format(ReportingResourceHelper.GetResourceString(@"ConfigureDynamicColumnSettingViewModel_ColumnLimitTextFormat"), _columnLimit); }
        }

        /// <summary>
        /// Gets the ordered column types
        /// </summary>
        public List<string> OrderedColumnTypes
        {
            get { return _orderedColumnTypes; }
        }

        /// <summary>
        /// Gets the used columns
        /// </summary>
        public ObservableCollection<DynamicColumnDescriptor> UsedColumns
        {
            get { return _usedColumns; }
        }

        /// <summary>
        /// Gets the selected used columns
        /// </summary>
        public IList SelectedUsedColumns
        {
            get { return _selectedUsedColumns; }
        }

        /// <summary>
        /// Gets the selected used column. Only if one is selected
        /// </summary>
        public DynamicColumnDescriptor SelectedUsedColumn
        {
            get { return _selectedUsedColumn; }
            private set
            {
                // The five Is...Configurable properties below all derive from this value, so each
                // is re-announced when it changes.
                if (this.UpdateProperty(nameof(SelectedUsedColumn), ref _selectedUsedColumn, value))
                {
                    OnPropertyChanged(nameof(IsConfigurableColumnSelected));
                    OnPropertyChanged(nameof(IsDisplayNameConfigurable));
                    OnPropertyChanged(nameof(IsHeaderConfigurable));
                    OnPropertyChanged(nameof(IsTypeConfigurable));
                    OnPropertyChanged(nameof(IsWidthConfigurable));
                }
            }
        }

        /// <summary>
        /// Gets whether the selected column / configuration options can be configured
        /// </summary>
        public bool IsConfigurableColumnSelected
        {
            get
            {
                // In setting-configuration mode a selected column is always editable; in
                // value-editing mode the column's own Allow flags decide. The four properties that
                // follow apply the same rule to single flags.
                return SelectedUsedColumn != null && (_isSettingConfiguration || SelectedUsedColumn.Column.AllowChanges);
            }
        }

        /// <summary>
        /// Gets whether the selected column /display name can be configured
        /// </summary>
        public bool IsDisplayNameConfigurable
        {
            get
            {
                return SelectedUsedColumn != null && (_isSettingConfiguration || SelectedUsedColumn.Column.AllowDisplayNameChanges);
            }
        }

        /// <summary>
        /// Gets whether the selected column /header can be configured
        /// </summary>
        public bool IsHeaderConfigurable
        {
            get
            {
                return SelectedUsedColumn != null && (_isSettingConfiguration || SelectedUsedColumn.Column.AllowHeaderChanges);
            }
        }

        /// <summary>
        /// Gets whether the selected column /type can be configured
        /// </summary>
        public bool IsTypeConfigurable
        {
            get
            {
                return SelectedUsedColumn != null && (_isSettingConfiguration || SelectedUsedColumn.Column.AllowTypeChanges);
            }
        }

        /// <summary>
        /// Gets whether the selected column /width can be configured
        /// </summary>
        public bool IsWidthConfigurable
        {
            get
            {
                return SelectedUsedColumn != null && (_isSettingConfiguration || SelectedUsedColumn.Column.AllowWidthChanges);
            }
        }

        #endregion

        #region Updated Configuration

        /// <summary>
        /// Gets the new column set. After dialog completion if the dialog is closed with ok, this will contain the updated columns
        /// </summary>
        public DynamicColumns NewColumnSet
        {
            get { return _newColumnSet; }
        }

        #endregion
        #endregion

        #region Public Commands

        #region Available Columns Commands

        /// <summary>
        /// Gets the AvailableColumnsSelectionChangedCommand
        /// </summary>
        public ICommand AvailableColumnsSelectionChangedCommand { get; private set; }

        /// <summary>
        /// Gets the UsedColumnsSelectionChangedCommand
        /// </summary>
        public ICommand UsedColumnsSelectionChangedCommand { get; private set; }

        /// <summary>
        /// Gets the command for AddColumns
        /// </summary>
        public ICommand AddColumnsCommand { get; private set; }

        /// <summary>
        /// Gets the command for RemoveColumns
        /// </summary>
        public ICommand RemoveColumnsCommand { get; private set; }

        /// <summary>
        /// Gets the command for AddAllColumns
        /// </summary>
        public ICommand AddAllColumnsCommand { get; private set; }

        /// <summary>
        /// Gets the command for RemoveAllColumns
        /// </summary>
        public ICommand RemoveAllColumnsCommand { get; private set; }

        /// <summary>
        /// Gets the command for ConfigureColumnTypes
        /// </summary>
        public ICommand ConfigureColumnTypesCommand { get; private set; }
        #endregion

        #region Used Columns Commands

        /// <summary>
        /// Gets the command for MoveSelectedColumnsUp
        /// </summary>
        public ICommand MoveSelectedColumnsUpCommand { get; private set; }

        /// <summary>
        /// Gets the command for MoveSelectedColumnsDown
        /// </summary>
        public ICommand MoveSelectedColumnsDownCommand { get; private set; }

        #endregion

        #region Ok Command

        /// <summary>
        /// Gets the command for Ok
        /// </summary>
        public ICommand OkCommand { get; private set; }

        #endregion
        #endregion

        #region Public Methods

        #region Initialisation

        /// <summary>
        /// Initialises the commands
        /// </summary>
        private void InitialiseCommands()
        {
            // Commands built without a can-execute delegate are always enabled; the others check
            // the current selections and the column limit.
            AvailableColumnsSelectionChangedCommand = new DelegateCommand(AvailableColumnsSelectionChanged);
            UsedColumnsSelectionChangedCommand = new DelegateCommand(UsedColumnsSelectionChanged);
            AddColumnsCommand = new DelegateCommand(AddColumns, CanAddColumns);
            RemoveColumnsCommand = new DelegateCommand(RemoveColumns, CanRemoveColumns);
            AddAllColumnsCommand = new DelegateCommand(AddAllColumns, CanAddAllColumns);
            RemoveAllColumnsCommand = new DelegateCommand(RemoveAllColumns, CanRemoveAllColumns);
            ConfigureColumnTypesCommand = new DelegateCommand(ConfigureColumnTypes);
            MoveSelectedColumnsUpCommand = new DelegateCommand(MoveSelectedColumnsUp, CanMoveSelectedColumnsUp);
            MoveSelectedColumnsDownCommand = new DelegateCommand(MoveSelectedColumnsDown, CanMoveSelectedColumnsDown);
            OkCommand = new DelegateCommand(OnOk);
        }
        private void InitialiseValidUsedColumns(DynamicColumns availableColumns, DynamicColumns existingColumns)
        {
            // Existing columns are carried over only when both sets rest on equal underlying data
            // sets; otherwise no used columns are loaded.
            if (availableColumns.AreUnderlyingDataSetsEqual(existingColumns))
            {
                foreach (DynamicColumn existingColumn in existingColumns.Columns)
                {
                    // Columns are matched by FieldName, and the result keeps the order of the
                    // existing columns. An existing column with no compatible match is dropped
                    // without notice.
                    DynamicColumn availableColumn = availableColumns[existingColumn.FieldName];

                    // In addition to the field having to be present in the new data set we need to ensure that it is compatible with the new data set
                    if (availableColumn != null && existingColumn.AreUnderlyingFieldsEqual(availableColumn))
                    {
                        // When the available column allows changes, the existing column's
                        // customised values are kept except for each property the available column
                        // locks, which is reset to the available value. For example, if
                        // AllowWidthChanges is false on the available column, the saved width is
                        // replaced by the available width while a customised header survives.
                        if (availableColumn.AllowChanges)
                        {
                            DynamicColumn column = existingColumn.Clone();

                            column.AllowDisplayNameChanges = UpdateAllowChanges(column.AllowDisplayNameChanges, availableColumn.AllowDisplayNameChanges);
                            column.AllowHeaderChanges = UpdateAllowChanges(column.AllowHeaderChanges, availableColumn.AllowHeaderChanges);
                            column.AllowTypeChanges = UpdateAllowChanges(column.AllowTypeChanges, availableColumn.AllowTypeChanges);
                            column.AllowWidthChanges = UpdateAllowChanges(column.AllowWidthChanges, availableColumn.AllowWidthChanges);

                            if (!availableColumn.AllowDisplayNameChanges)
                            {
                                column.DisplayName = availableColumn.DisplayName;
                            }
                            if (!availableColumn.AllowHeaderChanges)
                            {
                                column.Header = availableColumn.Header;
                            }
                            if (!availableColumn.AllowTypeChanges)
                            {
                                column.Type = availableColumn.Type;
                            }
                            if (!availableColumn.AllowWidthChanges)
                            {
                                column.Width = availableColumn.Width;
                            }

                            _usedColumns.Add(new DynamicColumnDescriptor(column));
                        }
                        else
                        {
                            // A column that allows no changes is taken as it stands in the
                            // available set, and any saved customisation is discarded.
                            _usedColumns.Add(new DynamicColumnDescriptor(availableColumn.Clone()));
                        }
                    }

                }
            }

        }

        private bool UpdateAllowChanges(bool currentValue, bool configurationValue)
        {
            // configuration value should always dominate.
            // current value should override configuration value for existing values but not for new values
            // as the actual value will specific a non-configurable column when making a new value from a configurable one
            return configurationValue && (currentValue || !_isSettingConfiguration);
        }

        #endregion

        #region Available Columns Support

        private bool FilterColumns(object item)
        {
            // With filtering off or no filter text, every item passes. Otherwise a column passes
            // when DisplayName or FieldName contains the text, ignoring case, so "len" matches a
            // display name of "Length". An empty filter text matches every column, because IndexOf
            // of an empty string returns 0.
            if (!AreColumnsFiltered || _filterText == null)
            {
                return true;
            }
            DynamicColumn column = item as DynamicColumn;
            return column != null && (column.DisplayName.IndexOf(_filterText, StringComparison.OrdinalIgnoreCase) >= 0 || column.FieldName.IndexOf(_filterText, StringComparison.OrdinalIgnoreCase) >= 0);

        }

        /// <summary>
        /// Returns positions in the view, which follow the current filter and sort, so selected
        /// items that the filter now hides get -1 and are skipped. Sorting makes AddColumns add
        /// columns in view order rather than in the order they were selected.
        /// </summary>
        private List<int> GetSelectedAvailableColumnIndices()
        {
            List<int> selectedColumnIndices = new List<int>();
            foreach (object selectedColumn in _selectedAvailableColumns)
            {
                DynamicColumn column = selectedColumn as DynamicColumn;
                if (column != null)
                {
                    int index = _availableColumns.IndexOf(column);
                    if (index != -1)
                    {
                        selectedColumnIndices.Add(index);
                    }
                }
            }
            selectedColumnIndices.Sort();
            return selectedColumnIndices;
        }

        /// <summary>
        /// MoveSelectedColumnsUp and MoveSelectedColumnsDown rely on the ascending order.
        /// Descriptors no longer in _usedColumns give -1 and are skipped.
        /// </summary>
        private List<int> GetSelectedUsedColumnIndices()
        {
            List<int> selectedColumnIndices = new List<int>();
            foreach (object selectedColumn in _selectedUsedColumns)
            {
                DynamicColumnDescriptor column = selectedColumn as DynamicColumnDescriptor;
                if (column != null)
                {
                    int index = _usedColumns.IndexOf(column);
                    if (index != -1)
                    {
                        selectedColumnIndices.Add(index);
                    }
                }
            }
            selectedColumnIndices.Sort();
            return selectedColumnIndices;
        }

        #region Command Helpers

        /// <summary>
        /// A new ListCollectionView has no filter of its own, so the filter delegate is attached
        /// again here and the view is re-announced for binding.
        /// </summary>
        private void UpdateAvailableColumns(bool clearUsedColumns)
        {
            if (clearUsedColumns)
            {
                _usedColumns.Clear();
            }
            _availableColumns = new ListCollectionView(_selectedColumnSet.Columns);
            _availableColumns.Filter = FilterColumns;
            OnPropertyChanged(nameof(AvailableColumns));
        }

        private bool CanAddColumnsWithoutExceedingLimit(int numberOfColumnsToAdd)
        {
            // The limit is not enforced while configuring the setting.
            if (_isSettingConfiguration)
            {
                return true;
            }
            // Example: a limit of 3 with 2 columns used allows adding 1 column but not 2, since 3
            // - 2 = 1.
            int numberOfColumnsUsed = _usedColumns?.Count ?? 0;
            return (_columnLimit - numberOfColumnsUsed) >= numberOfColumnsToAdd;
        }

        #endregion

        #endregion

        #region Used Column Support

        private void FixColumnType(DynamicColumn column)
        {
            // A type that is already allowed is left alone. Otherwise a numeric .NET type name
            // becomes "number" if that is allowed, any other name becomes "text" if that is
            // allowed, and failing both the first allowed type is used; with no allowed types the
            // type is unchanged. For example, "System.Int32" resolves to Int32 and becomes
            // "number", and "System.String" becomes "text".
            if (!_columnTypes.Contains(column.Type))
            {
                if (_columnTypes.Contains(_numberType) && IsNumericType(column.Type))
                {
                    column.Type = _numberType;
                    return;
                }
                if (_columnTypes.Contains(_textType))
                {
                    column.Type = _textType;
                    return;
                }
                if (_columnTypes.Count > 0)
                {
                    column.Type = _orderedColumnTypes[0];
                    return;
                }
            }
        }

        private bool IsNumericType(string type)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(type))
                {
                    // Type.GetType returns null for names it cannot resolve, such as "text", which
                    // counts as not numeric. Any exception raised while resolving is passed to the
                    // exception helper and also gives false.
                    Type dotNetType = Type.GetType(type);
                    if (dotNetType != null)
                    {
                        // Only the built-in integer, floating-point and decimal type codes count
                        // as numeric; Boolean, Char and DateTime do not.
                        TypeCode typeCode = Type.GetTypeCode(dotNetType);
                        switch (typeCode)
                        {
                            case TypeCode.SByte:
                            case TypeCode.Byte:
                            case TypeCode.Int16:
                            case TypeCode.UInt16:
                            case TypeCode.Int32:
                            case TypeCode.UInt32:
                            case TypeCode.Int64:
                            case TypeCode.UInt64:
                            case TypeCode.Single:
                            case TypeCode.Double:
                            case TypeCode.Decimal:
                                return true;
                        }
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return false;
        }

        #endregion

        #region Command Helpers

        /// <summary>
        /// Every broken rule is collected instead of stopping at the first, so the error dialog can
        /// list all problems at once.
        /// </summary>
        private bool IsValid(out List<BrokenRule> brokenRules)
        {
            brokenRules = new List<BrokenRule>();
            if (_selectedColumnSet == null)
            {
                brokenRules.Add(CreateBrokenRule(@"DynamicColumns_Error_NoDataSetSelected"));
            }
            if (_isSettingConfiguration)
            {
                if (_columnLimit <= 0)
                {
                    brokenRules.Add(CreateBrokenRule("DynamicColumns_Error_InvalidColumnLimit", _columnLimit));
                }
                if (_usedColumns.Count == 0)
                {
                    brokenRules.Add(CreateBrokenRule("DynamicColumns_Error_NoConfiguredColumns"));
                }
                if (_orderedColumnTypes.Count == 0)
                {
                    brokenRules.Add(CreateBrokenRule("DynamicColumns_Error_NoColumnTypes"));
                }
                // A type listed twice produces one rule per extra occurrence, so "text", "number",
                // "text" gives one rule naming "text".
                HashSet<string> columnTypes = new HashSet<string>();
                foreach (string columnType in _orderedColumnTypes)
                {
                    if (!columnTypes.Add(columnType))
                    {
                        brokenRules.Add(CreateBrokenRule(@"DynamicColumns_Error_DuplicateColumnTypeFormat", columnType));
                    }
                }
            }
            else
            {
                // In value-editing mode only the limit is checked here, so a limit of 3 with 4
                // used columns gives one rule.
                if (_usedColumns.Count > _columnLimit)
                {
                    brokenRules.Add(CreateBrokenRule(@"DynamicColumns_Error_ColumnLimitExceededFormat", _columnLimit));
                }
            }
            // Each used column is checked in both modes.
            foreach (DynamicColumnDescriptor descriptor in _usedColumns)
            {
                brokenRules.AddRange(ValidateColumn(descriptor.Column));
            }

            return brokenRules.Count == 0;
        }

        private List<BrokenRule> ValidateColumn(DynamicColumn column)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (string.IsNullOrWhiteSpace(column.DisplayName))
            {
                brokenRules.Add(CreateBrokenRule(@"DynamicColumn_Error_DisplayNameRequired"));
            }
            if (string.IsNullOrWhiteSpace(column.Header))
            {
                brokenRules.Add(CreateBrokenRule(@"DynamicColumn_Error_HeaderRequired"));
            }
            if (string.IsNullOrWhiteSpace(column.Type))
            {
                brokenRules.Add(CreateBrokenRule(@"DynamicColumn_Error_TypeRequired"));
            }
            else if (!_orderedColumnTypes.Contains(column.Type))
            {
                // The type must appear in the ordered list, so a column whose type was removed
                // through ConfigureColumnTypes fails here.
                brokenRules.Add(CreateBrokenRule("DynamicColumn_Error_InvalidTypeFormat", column.Type));
            }
            if (string.IsNullOrWhiteSpace(column.Width))
            {
                brokenRules.Add(CreateBrokenRule(@"DynamicColumn_Error_WidthRequired"));
            }
            else
            {
                // The parsed result of IsValidSize is discarded; only pass or fail matters.
                if (!RSize.IsValidSize(column.Width, out string _))
                {
                    brokenRules.Add(CreateBrokenRule("DynamicColumn_Error_WidthInvalidFormat", column.Width));
                }
            }
            return brokenRules;
        }

        private BrokenRule CreateBrokenRule(string messageKey, params object[] args)
        {
            string message = ReportingResourceHelper.GetResourceString(messageKey);
            // The message is formatted only when arguments are given, so a message without
            // arguments never goes through string.Format.
            if (args.Length > 0)
            {
                message = string.Format(message, args);
            }
            return new BrokenRule(message);
        }

        #endregion

        #region Available Column Commands

        private void AvailableColumnsSelectionChanged(object parameter)
        {
            IList selectedItems = parameter as IList;
            // A parameter that is not an IList keeps the previous selection list.
            if (selectedItems != null && _selectedAvailableColumns != selectedItems)
            {
                _selectedAvailableColumns = selectedItems;
            }
            // Raised even when the same list instance comes back, because its contents can change
            // between calls.
            OnPropertyChanged(nameof(SelectedAvailableColumns));
        }

        private void UsedColumnsSelectionChanged(object parameter)
        {
            IList selectedItems = parameter as IList;
            if (selectedItems != null && _selectedUsedColumns != selectedItems)
            {
                _selectedUsedColumns = selectedItems;
            }
            OnPropertyChanged(nameof(SelectedUsedColumns));
            // SelectedUsedColumn is set only for a single selection. Zero or several selected
            // items clear it, which turns every Is...Configurable property false.
            if (_selectedUsedColumns != null && _selectedUsedColumns.Count == 1)
            {
                SelectedUsedColumn = _selectedUsedColumns[0] as DynamicColumnDescriptor;
            }
            else
            {
                SelectedUsedColumn = null;
            }
        }

        private bool CanAddColumns(object parameter)
        {
            return _selectedAvailableColumns != null && _selectedAvailableColumns.Count > 0 && CanAddColumnsWithoutExceedingLimit(_selectedAvailableColumns.Count);
        }

        private void AddColumns(object parameter)
        {
            // The used-column selection list is emptied and then refilled with each new
            // descriptor, so afterwards it holds exactly the columns just added.
            _selectedUsedColumns.Clear();
            foreach (int selectedColumnIndex in GetSelectedAvailableColumnIndices())
            {
                DynamicColumn column = _availableColumns.GetItemAt(selectedColumnIndex) as DynamicColumn;
                if (column != null)
                {
                    // The used list holds the result of Clone rather than the available column
                    // itself.
                    DynamicColumnDescriptor columnDescriptor = new DynamicColumnDescriptor(column.Clone());

                    // The type is coerced to an allowed type only in setting-configuration mode;
                    // in value-editing mode it is kept as it is.
                    if (_isSettingConfiguration)
                    {
                        FixColumnType(columnDescriptor.Column);
                    }
                    _usedColumns.Add(columnDescriptor);
                    _selectedUsedColumns.Add(columnDescriptor);

                }
            }
        }

        private bool CanRemoveColumns(object parameter)
        {
            return _selectedUsedColumns != null && _selectedUsedColumns.Count > 0;
        }

        private void RemoveColumns(object parameter)
        {
            // Descriptors are gathered into a separate list first, so _selectedUsedColumns is not
            // being enumerated while items are removed from _usedColumns.
            List<DynamicColumnDescriptor> selectedColumns = new List<DynamicColumnDescriptor>();
            foreach (object o in _selectedUsedColumns)
            {
                DynamicColumnDescriptor descriptor = o as DynamicColumnDescriptor;
                if (descriptor != null)
                {
                    selectedColumns.Add(descriptor);
                }
            }
            foreach (DynamicColumnDescriptor descriptor in selectedColumns)
            {
                _usedColumns.Remove(descriptor);
            }
        }

        private bool CanAddAllColumns(object parameter)
        {
            // Count is the view's count after filtering, so the limit is checked against the
            // columns AddAllColumns will actually add. For example, 10 columns with 2 passing the
            // filter, a limit of 3 and 1 used column is allowed.
            return _availableColumns != null && _availableColumns.Count > 0 && CanAddColumnsWithoutExceedingLimit(_availableColumns.Count);
        }

        private void AddAllColumns(object parameter)
        {
            // Enumerating the view yields only the columns that pass the filter, in view order.
            foreach (DynamicColumn availableColumn in _availableColumns)
            {
                _usedColumns.Add(new DynamicColumnDescriptor(availableColumn.Clone()));
            }
        }

        private bool CanRemoveAllColumns(object parameter)
        {
            return _usedColumns.Count > 0;
        }

        private void RemoveAllColumns(object parameter)
        {
            _usedColumns.Clear();
        }

        private void ConfigureColumnTypes(object parameter)
        {
            string title = ReportingResourceHelper.GetResourceString(@"EditMultiValueListWindow_ConfigureColumnTypesTitle");
            EditMultiValueListWindow editMultiValueListWindow = new EditMultiValueListWindow(EditMultiValueListWindow.HelpContextKey.EditAllowedColumnTypes);
            EditMultiValueListViewModel editMultiValueListViewModel = new EditMultiValueListViewModel(SettingValueType.String, _orderedColumnTypes, title);
            editMultiValueListWindow.DataContext = editMultiValueListViewModel;
            // ShowDialog returns a nullable bool, so only an explicit true applies the edited
            // list; cancelling leaves the types unchanged.
            if (editMultiValueListWindow.ShowDialog() == true) {
                List<string> columnTypes = new List<string>();
                foreach (object o in editMultiValueListViewModel.DefinedValues)
                {
                    string columnType = o as string;
                    // Null and blank entries are dropped, but duplicates are kept so that IsValid
                    // can report them.
                    if (columnType != null && !string.IsNullOrWhiteSpace(columnType))
                    {
                        columnTypes.Add(columnType);
                    }
                }
                _orderedColumnTypes = columnTypes;

                // _columnTypes is readonly, so it is refilled in place to stay in step with the
                // new ordered list.
                _columnTypes.Clear();
                _columnTypes.UnionWith(columnTypes);

                OnPropertyChanged(nameof(OrderedColumnTypes));
            }
        }

        #endregion

        #region Used Column Commands

        private bool CanMoveSelectedColumnsUp(object parameter)
        {
            // The command is disabled when any selected column is already first, so the moves
            // below never target index -1.
            if (_selectedUsedColumns == null || _selectedUsedColumns.Count == 0)
            {
                return false;
            }
            foreach (object o in _selectedUsedColumns)
            {
                DynamicColumnDescriptor descriptor = o as DynamicColumnDescriptor;
                if (descriptor != null && _usedColumns.IndexOf(descriptor) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void MoveSelectedColumnsUp(object parameter)
        {
            // Ascending order moves adjacent selections as a block: with 2 and 3 selected, 2 moves
            // to 1 and then 3 moves to 2.
            foreach (int i in GetSelectedUsedColumnIndices())
            {
                _usedColumns.Move(i, i - 1);
            }
        }

        private bool CanMoveSelectedColumnsDown(object parameter)
        {
            if (_selectedUsedColumns == null || _selectedUsedColumns.Count == 0) {

                return false;
            }
            // The command is disabled when any selected column is already last, so no move goes
            // past the end.
            int max = _usedColumns.Count - 1;
            foreach (object o in _selectedUsedColumns)
            {
                DynamicColumnDescriptor descriptor = o as DynamicColumnDescriptor;
                if (descriptor != null && _usedColumns.IndexOf(descriptor) == max)
                {
                    return false;
                }
            }
            return true;
        }

        private void MoveSelectedColumnsDown(object parameter)
        {
            List<int> indices = GetSelectedUsedColumnIndices();
            // Indices are processed from the highest down: with 1 and 2 selected among four
            // columns, 2 moves to 3 and then 1 moves to 2. Going upward would move the item at 1
            // into 2 and then push that same item on to 3.
            for (int i = indices.Count - 1; i >= 0; i--)
            {
                int index = indices[i];
                _usedColumns.Move(index, index + 1);
            }
        }

        #endregion

        #region Ok Command

        private void OnOk(object parameter)
        {
            List<BrokenRule> brokenRules;
            if (IsValid(out brokenRules))
            {
                // The new set is built from Clone results of the used columns, together with the
                // selected set's name and key and the current limit and type list.
                List<DynamicColumn> columns = new List<DynamicColumn>(_usedColumns.Count);
                foreach (DynamicColumnDescriptor descriptor in _usedColumns)
                {
                    columns.Add(descriptor.Column.Clone());
                }
                _newColumnSet = new DynamicColumns(_selectedColumnSet.DataSetName, _selectedColumnSet.DataSetKey, _columnLimit, _orderedColumnTypes, columns);
                // Close(true) follows only a successful build, so NewColumnSet is set whenever the
                // dialog closes through this command.
                Close(true);
            }
            else
            {
                // On failure the dialog stays open and NewColumnSet keeps its earlier value.
                string heading = ReportingResourceHelper.GetResourceString(@"ConfigureDynamicColumnsSettingViewModel_ValidationErrorsMessage");
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, heading);
            }
        }
        #endregion

        #endregion
    }
}
