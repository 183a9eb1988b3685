/*
 * Backs a dialog that edits an ordered list of values for either a report input parameter or a
 * setting, choosing which rules apply by the constructor used. Unless the parameter constructor
 * receives null, Items ends with a placeholder row whose value is null. EndCellEdit appends a new
 * placeholder when text is entered into that row, and the move, validate and commit logic all
 * treat the last row as not being a value. ValidateValues sets each row's IsValid and ErrorMessage
 * plus the shared error flag that enables OkCommand. ProcessOk validates again and, only on
 * success, copies the rows into DefinedValues before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Encapsulates the display logic for editing Multi-Value List.
    /// </summary>    
    public class EditMultiValueListExViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Allowed values of the input parameter; here only whether it is non-empty is used, to
        /// switch on the uniqueness check in ValidateValues. It stays null for setting input.
        /// </summary>
        private readonly List<ValidParameterValue> _validValues;
        private ObservableCollection<NamedSelectFromValue> _items;
        private int _selectedIndex;
        /// <summary>
        /// Together with _valueType this describes the same type in two forms: the parameter
        /// constructor derives the setting type from the type code, the setting constructor the
        /// reverse.
        /// </summary>
        private readonly TypeCode _dataType;
        private readonly SettingValueType _valueType;
        private readonly bool _isSettingInput;
        /// <summary>
        /// Exactly one of these two flags is set, by whichever constructor ran; _isSettingInput
        /// selects the setting-type check in ValidateValues instead of Convert.ChangeType.
        /// </summary>
        private readonly bool _isParameterInput;
        private bool _isMultiLine;
        private bool _allowBlank;
        private bool _isNullable;
        /// <summary>
        /// Written only by ValidateValues and read by CanProcessOk; since the parameter constructor
        /// does not validate, OK starts enabled for parameters.
        /// </summary>
        private bool _hasErrors;
        /// <summary>
        /// Prefix for the validation-message resource keys, e.g.
        /// MultivalueParameter_ValidationMessage_ValueNotNull.
        /// </summary>
        private string _errorKeyPrefix;
        /// <summary>
        /// Stays null until CommitChanges runs on a successful OK.
        /// </summary>
        private List<object> _definedValues;
        private string _title;

        #endregion

        #region Ctors

        /// <summary>
        /// Parameter Input Constructor
        /// </summary>
        /// <param name="inputParameter">Input Parameter</param>
        public EditMultiValueListExViewModel(InputParameter inputParameter)
        {
            _hasErrors = false;
            _isParameterInput = true;
            _errorKeyPrefix = "MultivalueParameter";
            _title = ReportingResourceHelper.GetResourceString("EditMultiValueListWindow_DefaultTitle");
            _items = new ObservableCollection<NamedSelectFromValue>();
            // With a null parameter the list stays empty without a placeholder row, and the type
            // and rule fields keep their default values.
            if (inputParameter != null)
            {
                _dataType = inputParameter.DataType;
                _isMultiLine = inputParameter.IsMultiLine;
                _isNullable = inputParameter.Nullable;
                _allowBlank = inputParameter.AllowBlank;
                _validValues = inputParameter.ValidValues;
                _valueType = DataType.ConvertToInputType(_dataType);
                if (inputParameter.Value != null)
                {
                    // Only a value that is an ICollection<object> is loaded; any other non-null
                    // value adds no rows.
                    ICollection<object> values = inputParameter.Value as ICollection<object>;
                    if (values != null)
                    {
                        foreach (object valueItem in values)
                        {
                            // The display name is the value's text, or empty for a null element.
                            _items.Add(new NamedSelectFromValue(valueItem?.ToString() ?? string.Empty, valueItem));
                        }
                    }
                }

                // Placeholder row where a new value is typed; it must stay last, because every
                // loop over the values skips the final item.
                _items.Add(new NamedSelectFromValue(string.Empty, null));
                if (_items.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }

            InitializeCommands();
        }

        /// <summary>
        /// Setting Input Constructor
        /// </summary>
        /// <param name="valueType">The data.</param>
        /// <param name="currentValues">The data</param>
        public EditMultiValueListExViewModel(SettingValueType valueType, IEnumerable<object> currentValues)
            : this(valueType, currentValues, null)
        {
        }

        public EditMultiValueListExViewModel(SettingValueType valueType, IEnumerable<object> currentValues, string title)
        {
            _isSettingInput = true;
            _items = new ObservableCollection<NamedSelectFromValue>();
            _errorKeyPrefix = "MultivalueSetting";

            _title = !string.IsNullOrWhiteSpace(title) ? title : ReportingResourceHelper.GetResourceString("EditMultiValueListWindow_DefaultTitle");

            _valueType = valueType;
            // Maps the setting type to its CLR type and takes that type's TypeCode, so
            // IsDateTimeType and the string-specific checks also work for settings.
            _dataType = Type.GetTypeCode(ValuePersistenceHelper.SystemTypeFromSettingValueType(valueType));
            // Settings accept null and blank entries, so the null and blank checks in
            // ValidateValues never fail for them.
            _isNullable = true;
            _allowBlank = true;

            InitializeCommands();

            if (currentValues != null)
            {
                foreach (object valueItem in currentValues)
                {
                    // Unlike parameter input, rows start with an empty display name.
                    _items.Add(new NamedSelectFromValue(string.Empty, valueItem));
                }
            }
            
            _items.Add(new NamedSelectFromValue(string.Empty, null));

            if (_items.Count > 0)
            {
                this.SelectedIndex = 0;
            }

            _isMultiLine = false;
            // Validating at once means preloaded values that do not fit the setting type disable
            // OK from the start.
            ValidateValues();
        }

        #endregion

        #region Properties

        public string Title
        {
            get 
            { 
                return _title;
            }
        }

        public ObservableCollection<NamedSelectFromValue> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    this.OnPropertyChanged("SelectedIndex");
                }
            }
        }

        public SettingValueType ValueType
        {
            get
            {
                return _valueType;
            }
        }

        public bool IsDateTimeType
        {
            get
            {
                return _dataType == TypeCode.DateTime;
            }
        }

        public bool IsMultiLine
        {
            get
            {
                return _isMultiLine;
            }
        }

        /// <summary>
        /// Gets the defined values.
        /// </summary>
        /// <value>The defined values.</value>
        public IList<object> DefinedValues
        {
            get
            {
                return _definedValues;
            }
        }

        #endregion

        #region ICommands

        public ICommand OkCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand RemoveRowCommand { get; private set; }
        public ICommand EndEditCommand { get; private set; }
        public ICommand UpdateValueSelectionCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            OkCommand = new DelegateCommand(ProcessOk, CanProcessOk);
            MoveUpCommand = new DelegateCommand(MoveValueUp, CanMoveValueUp);
            MoveDownCommand = new DelegateCommand(MoveValueDown, CanMoveValueDown);
            RemoveRowCommand = new DelegateCommand(RemoveValue, CanRemoveValue);
            EndEditCommand = new DelegateCommand(EndCellEdit);
            UpdateValueSelectionCommand = new DelegateCommand(UpdateValueSelection);
        }

        private bool CanMoveValueUp(object parameter)
        {
            // Allowed when the row is neither the first nor the placeholder: with three values
            // plus a placeholder (Count 4), only indexes 1 and 2 qualify.
            return (SelectedIndex > 0) && !(SelectedIndex > Items.Count - 2);
        }

        private void MoveValueUp(object parameter)
        {
            int itemSourceIndex = this.SelectedIndex;
            // The selection is moved along with the row so the same value stays selected after the
            // swap.
            Items.Move(itemSourceIndex, itemSourceIndex - 1);
            this.SelectedIndex = itemSourceIndex - 1;
        }

        private bool CanMoveValueDown(object parameter)
        {
            // With Count 4, indexes 0 and 1 may move down; index 2, the last real value, would
            // otherwise change places with the placeholder.
            return SelectedIndex < (Items.Count - 2); // exclude blank/new row and choose the row above it
        }

        private void MoveValueDown(object parameter)
        {
            int itemSourceIndex = this.SelectedIndex;
            Items.Move(itemSourceIndex, itemSourceIndex + 1);
            this.SelectedIndex = itemSourceIndex + 1;
        }

        private bool CanRemoveValue(object parameter)
        {
            // The placeholder, whose value is null, can never be removed; the same holds for any
            // other row whose value is null.
            return Items.Count > 0 && this.SelectedIndex >= 0 && Items[this.SelectedIndex].Value != null;
        }

        private void RemoveValue(object parameter)
        {
            int index = SelectedIndex;
            Items.RemoveAt(index);
            // The End Result: When removing an empty cell and the selected index points to the EOL, select previous cell
            if (index == Items.Count)
            {
                // Example: with Count 3 and index 2 removed, Count becomes 2, so the selection
                // steps back to 1 instead of pointing past the end.
                SelectedIndex--;
            }
        }

        private void EndCellEdit(object parameter)
        {
            // When Removing a Placeholder Row, de-select the removed row.
            if (Items != null && this.SelectedIndex == Items.Count - 1)
            {
                // The parameter carries the edited text; only a non-empty entry typed into the
                // placeholder turns it into a real row.
                string valueText = parameter != null ? parameter.ToString() : null;
                if (! string.IsNullOrEmpty(valueText))
                {
                    // note SelectedIndex goes invalid if you attempt to move to last row without this add
                    Items.Add(new NamedSelectFromValue(string.Empty, null));
                    // Moves the selection onto the newly added placeholder, e.g. from 3 to 4 when
                    // Count goes from 4 to 5.
                    this.SelectedIndex++;
                }
            }

            // Runs after every cell edit, refreshing the row errors and therefore whether OK is
            // enabled.
            ValidateValues();
        }

        private void UpdateValueSelection(object parameter)
        {
            DataGrid grid = parameter as DataGrid;
            if (grid != null)
            {
                // Uses SelectedIndex as an index into the grid's own rows and makes the first
                // column of that row the current cell.
                object item = grid.Items[this.SelectedIndex];
                grid.CurrentCell = new DataGridCellInfo(item, grid.Columns[0]);                
            }
        }

        /// <summary>
        /// Determines whether this instance [can process ok] the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can process ok] the specified parameter; otherwise, <c>false</c>.
        /// </returns>
        private bool CanProcessOk(object parameter)
        {
            // Reflects only the most recent ValidateValues run, not the current cell contents.
            return _hasErrors == false;
        }

        /// <summary>
        /// Processes the ok.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void ProcessOk(object parameter)
        {
            // Validates again before committing, so a failed check leaves the dialog open and
            // DefinedValues untouched.
            if (this.ValidateValues())
            {
                CommitChanges();
                Close(true);
            }
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        private bool ValidateValues()
        {
            // Each value row is checked in order: null when not nullable, then empty and
            // whitespace-only text for strings, then duplicates when valid values exist, then
            // type. The first failure records its message and skips the remaining checks for that
            // row.
            _hasErrors = false;
            for (int rowIndex = 0; rowIndex < _items.Count - 1; rowIndex++)
            {
                NamedSelectFromValue item = _items[rowIndex];
                if (item.Value == null && !_isNullable)
                {
                    item.IsValid = false;
                    // Messages receive the field name Value and a one-based row number, so index 0
                    // is reported as row 1.
                    item.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString(_errorKeyPrefix + "_ValidationMessage_ValueNotNull"), "Value", rowIndex + 1);
                    _hasErrors = true;
                    continue;
                }

                // Text form shared by the string, uniqueness and setting-type checks; a null value
                // becomes empty text.
                string objText = item.Value?.ToString() ?? string.Empty;
                if (_dataType == TypeCode.String)
                {
                    if (string.IsNullOrEmpty(objText) && !_isNullable)
                    {
                        item.IsValid = false;
                        item.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString(_errorKeyPrefix + "_ValidationMessage_ValueNotNull"), "Value", rowIndex + 1);
                        _hasErrors = true;
                        continue;
                    }

                    // Whitespace-only text such as two spaces trims to empty and fails here only
                    // when blanks are not allowed.
                    if (objText.Trim() == string.Empty && !_allowBlank)
                    {
                        item.IsValid = false;
                        item.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString(_errorKeyPrefix + "_ValidationMessage_ValueNotBlank"));
                        _hasErrors = true;
                        continue;
                    }
                }

                // value validations
                if (_validValues != null && _validValues.Count > 0)
                {
                    // validate value is unique, allow checking against itself.
                    bool breakOut = false;
                    // Compares text forms against every other value row, so both members of a pair
                    // are flagged: with values a, b, a, rows 1 and 3 both fail.
                    for (int j = 0; j < _items.Count - 1; j++)
                    {
                        if (j != rowIndex && objText == (_items[j].Value?.ToString() ?? string.Empty))
                        {
                            item.IsValid = false;
                            item.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString(_errorKeyPrefix + "_ValidationMessage_ValueNotUnique"), "Value", rowIndex + 1);
                            breakOut = true;
                            break;
                        }
                    }

                    if (breakOut)
                    {
                        _hasErrors = true;
                        continue;
                    }
                }

                // type validations
                if (_isSettingInput)
                {
                    // Setting values are checked by their text against the setting value type; a
                    // passing row has any earlier message cleared.
                    item.IsValid = ValuePersistenceHelper.IsValidUserDataForType(objText, this.ValueType, false);
                    if (item.IsValid)
                    {
                        item.ErrorMessage = string.Empty;
                    }
                    else
                    {
                        _hasErrors = true;
                        item.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString(_errorKeyPrefix + "_ValidationMessage_ValueNotValid"), "Value", rowIndex + 1, SettingValueTypeConverter.GetLocalizedName(_valueType), item.Value?.ToString() ?? string.Empty);
                    }
                }
                else
                {
                    try
                    {
                        item.IsValid = true;
                        item.ErrorMessage = string.Empty;

                        if (item.Value != null)
                        {
                            // Only whether the conversion throws matters; the converted result is
                            // discarded and the stored value is left as it was. A null value skips
                            // the conversion and stays valid.
                            Convert.ChangeType(item.Value, _dataType, CultureInfo.CurrentUICulture);
                        }
                    }
                    catch (Exception)
                    {
                        _hasErrors = true;
                        string resKey = _errorKeyPrefix + "_ValidationMessage_ValueNotValid";
                        // Parameter input reports the raw TypeCode name, such as Int32; otherwise
                        // the localized name of the setting type is used.
                        string type = _isParameterInput ? _dataType.ToString() : SettingValueTypeConverter.GetLocalizedName(_valueType);
                        string errorMessage = string.Format(ReportingResourceHelper.GetResourceString(resKey), "Value", rowIndex + 1, type, item.Value != null ? item.Value.ToString() : string.Empty);

                        item.IsValid = false;
                        item.ErrorMessage = errorMessage;
                    }
                }
            }

            return !_hasErrors;
        }

        private void CommitChanges()
        {
            // Rebuilt on each commit from the values of all real rows in their displayed order, so
            // moves made in the grid decide the result order; the placeholder is left out.
            _definedValues = new List<object>();
            for (int rowIndex = 0; rowIndex < _items.Count - 1; rowIndex++)
            {
                NamedSelectFromValue item = _items[rowIndex];
                _definedValues.Add(item.Value);
            }
        }

        #endregion
    }
}
