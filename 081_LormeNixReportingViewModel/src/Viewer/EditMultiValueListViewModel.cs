/*
 * Backs a dialog that edits a list of values for a multi-value report parameter or a report
 * setting, shown as rows of NamedSelectFromValue that end in an empty placeholder row holding a
 * null value. Either constructor fills the rows, appends that placeholder and selects the first
 * row. The nested commands then reorder, remove and extend rows through Items and SelectedIndex,
 * and EndEditCmd adds a fresh placeholder once the last row is filled. OK runs Validate over every
 * row except the last. Only when no rule breaks does CommitChanges copy those rows into
 * DefinedValues before the dialog closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    using System;
    using System.Globalization;
    using System.Windows;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.OutputContext;
    using LormeNix.Reporting.BusinessEntities.Settings;
    using LormeNix.Reporting.ReportEngine.CustomReportItems;
    using LormeNix.Reporting.ReportEngine.Integration;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.ViewModel.Commands;



    public class EditMultiValueListViewModel : BaseViewModel
    {
        #region Fields

        private ICommand _okCommand;
        private ICommand _moveUpCommand;
        private ICommand _moveDownCommand;
        private ICommand _removeRowCommand;
        private ICommand _endEditCommand;
        private ICommand _updateValueSelectionCommand;


        /// <summary>
        /// Allowed values taken from the input parameter. Here it serves only to switch on the
        /// uniqueness check in Validate, when it holds at least one entry; the settings constructor
        /// leaves it null.
        /// </summary>
        private List<ValidParameterValue> _validValues;

        private ObservableCollection<NamedSelectFromValue> _items;
        private int _selectedIndex;
        private TypeCode _dataType;
        private bool _isMultiLine;
        private bool _allowBlank;
        private bool _isNullable;
        /// <summary>
        /// Entity handed to every BrokenRule that Validate creates: the input parameter itself, or
        /// a new ReportSetting for settings.
        /// </summary>
        private BaseEntity _entity;
        /// <summary>
        /// Start of each validation message key, so a settings list reports keys such as
        /// MultivalueSetting_ValidationMessage_ValueNotUnique.
        /// </summary>
        private string _errorKeyPrefix;
        /// <summary>
        /// Values of the committed rows, rebuilt by CommitChanges; null until OK passes validation.
        /// </summary>
        private List<object> _definedValues;
        private string _title;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// When inputParameter is null, none of the type flags are set and Items stays empty, with
        /// no placeholder row, while SelectedIndex stays at its default of 0.
        /// </summary>
        public EditMultiValueListViewModel(InputParameter inputParameter)
        {
            _entity = inputParameter;

            _errorKeyPrefix = "MultivalueParameter";

            _title = ReportingResourceHelper.GetResourceString("EditMultiValueListWindow_DefaultTitle");

            _items = new ObservableCollection<NamedSelectFromValue>();

            if (inputParameter != null)
            {
                _dataType = inputParameter.DataType;
                _isMultiLine = inputParameter.IsMultiLine;

                _isNullable = inputParameter.Nullable;

                _allowBlank = inputParameter.AllowBlank;

                _validValues = inputParameter.ValidValues;

                if (inputParameter.Value != null)
                {
                    // Rows are filled only when the value is held as an ICollection<object>; any
                    // other value leaves just the placeholder. Each row shows the item's text but
                    // keeps the original object as its value, and a null item shows as an empty
                    // string.
                    ICollection<object> values = inputParameter.Value as ICollection<object>;

                    if (values != null)
                    {
                        foreach (object item in values)
                        {
                            _items.Add(new NamedSelectFromValue(item?.ToString() ?? string.Empty, item));
                        }
                    }
                }

                // Placeholder row for new input; the loops in Validate and CommitChanges stop
                // before the last row, and the move commands never shift a value row past it.
                _items.Add(new NamedSelectFromValue(string.Empty, null));

                if (_items.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
            }
        }

        public EditMultiValueListViewModel(SettingValueType valueType, IList<string> selectFromValues)
            : this(valueType, selectFromValues, null)
        {
        }

        /// <summary>
        /// Setting rows are strings, so each row's shown name and value are the same string, and
        /// Validate later tests whether that string converts to the setting's type. Nulls and
        /// blanks are both accepted in this mode.
        /// </summary>
        public EditMultiValueListViewModel(SettingValueType valueType, IList<string> selectFromValues, string title)
        {
            _items = new ObservableCollection<NamedSelectFromValue>();

            _errorKeyPrefix = "MultivalueSetting";

            _title = !string.IsNullOrWhiteSpace(title) ? title : ReportingResourceHelper.GetResourceString("EditMultiValueListWindow_DefaultTitle");

            // The setting value type is mapped to a CLR type and reduced to a TypeCode, which
            // drives IsDateTimeType and the conversion test in Validate.
            Type dataType = CriSettingsHelper.SystemTypeFromSettingValueType(valueType);
            _dataType = Type.GetTypeCode(dataType);

            _isNullable = true;

            _allowBlank = true;

            _entity = new ReportSetting();

            if (selectFromValues != null)
            {
                foreach (string value in selectFromValues)
                {
                    _items.Add(new NamedSelectFromValue(value, value));
                }
            }
            _items.Add(new NamedSelectFromValue(string.Empty, null));

            if (_items.Count > 0)
            {
                this.SelectedIndex = 0;
            }

            _isMultiLine = false;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the title of the EditMultiValueListWindow
        /// </summary>
        public string Title
        {
            get { return _title; }
        }

        /// <summary>
        /// Gets or sets the values being edited.
        /// </summary>
        public ObservableCollection<NamedSelectFromValue> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        /// <value>The selected index.</value>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            // Change notification is raised only on a real change, so the commands that shift the
            // index by one row update the bound grid selection.
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    this.OnPropertyChanged("SelectedIndex");
                }
            }
        }

        public bool IsDateTimeType
        {
            get { return _dataType == TypeCode.DateTime; }
        }

        public bool IsMultiLine { get { return _isMultiLine; } }

        /// <summary>
        /// Null until OkCmd commits; afterwards it holds the values of all rows except the last, in
        /// grid order.
        /// </summary>
        public IList<object> DefinedValues
        {
            get { return _definedValues; }
        }

        #endregion Public Properties

        #region ICommand Properties

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        /// <value>The OK command.</value>
        public ICommand OkCommand
        {
            get
            {
                // Each command is built on first read and then reused, and holds a reference to
                // this view model.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }

                return _okCommand;
            }
        }

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>The move up command.</value>
        public ICommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new MoveUpCmd(this);
                }

                return _moveUpCommand;
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new MoveDownCmd(this);
                }

                return _moveDownCommand;
            }
        }

        public ICommand RemoveRowCommand
        {
            get
            {
                if (_removeRowCommand == null)
                {
                    _removeRowCommand = new RemoveRowCmd(this);
                }

                return _removeRowCommand;
            }
        }

        public ICommand EndEditCommand
        {
            get
            {
                if (_endEditCommand == null)
                {
                    _endEditCommand = new EndEditCmd(this);
                }

                return _endEditCommand;
            }
        }

        public ICommand UpdateValueSelectionCommand
        {
            get
            {
                if (_updateValueSelectionCommand == null)
                {
                    _updateValueSelectionCommand = new UpdateValueSelectionCmd(this);
                }

                return _updateValueSelectionCommand;
            }
        }

        #endregion ICommands

        #region Helper methods

        /// <summary>
        /// Rebuilds the list from scratch and skips the last row, which is the placeholder.
        /// Example: rows A, B and an empty placeholder give a list holding A and B.
        /// </summary>
        private void CommitChanges()
        {
            _definedValues = new List<object>();

            for (int i = 0; i < _items.Count - 1; ++i)
            {
                NamedSelectFromValue nsfv = _items[i];
                _definedValues.Add(nsfv.Value);
            }
        }

        /// <summary>
        /// Collects the broken rules for each row above the last; the row number in the message
        /// parameters is one-based, so the third row reports 3. An empty result lets OkCmd commit.
        /// </summary>
        public List<BrokenRule> Validate()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            for (int i = 0; i < _items.Count - 1; ++i)
            {
                // With nullable lists, a null value in a row above the placeholder is accepted and
                // skips the string, uniqueness and conversion checks below.
                if (_items[i].Value == null && !_isNullable)
                {
                    string[] parameters = new string[] {"Value", (i + 1).ToString() };
                    string key = _errorKeyPrefix + "_ValidationMessage_ValueNotNull";
                    brokenRules.Add(new BrokenRule(_entity, "Value", key, parameters));
                    continue;
                }

                if (_items[i].Value == null)
                {
                    continue;
                }

                // For string lists, an empty value breaks the not-null rule when nulls are not
                // allowed and still goes on to the later checks. Otherwise, a value that is empty
                // or only whitespace breaks the not-blank rule when blanks are not allowed, and
                // that ends the checks for the row.
                if (_dataType == TypeCode.String)
                {
                    string forTest = _items[i].Value.ToString();
                    if (string.IsNullOrEmpty(forTest) && !_isNullable)
                    {
                        string[] parameters = new string[] { "Value", (i + 1).ToString() };
                        string key = _errorKeyPrefix + "_ValidationMessage_ValueNotNull";
                        brokenRules.Add(new BrokenRule(_entity, "Value", key, parameters));
                    }
                    else if (forTest.Trim() == string.Empty && !_allowBlank)
                    {
                        string[] parameters = new string[] { "Value", (i + 1).ToString() };
                        string key = _errorKeyPrefix + "_ValidationMessage_ValueNotBlank";
                        brokenRules.Add(new BrokenRule(_entity, "Value", key, parameters));
                        continue;
                    }
                }

                // Rows are compared by their text, so both rows of a duplicate pair receive a
                // ValueNotUnique rule. A row found to be a duplicate skips the conversion test.
                if (_validValues != null && _validValues.Count > 0)
                {
                    bool shouldContinue = false;
                    for (int j = 0; j < _items.Count - 1; ++j)
                    {
                        if (j != i && _items[i].Value.ToString() == _items[j].Value?.ToString())
                        {
                            string[] parameters = new string[] { "Value", (i + 1).ToString() };
                            string key = _errorKeyPrefix + "_ValidationMessage_ValueNotUnique";
                            brokenRules.Add(new BrokenRule(_entity, "Value", key, parameters));
                            shouldContinue = true;
                            break;
                        }
                    }
                    if (shouldContinue)
                    {
                        continue;
                    }
                }

                // The value must convert to the list's data type under the current UI culture. If
                // Convert.ChangeType throws, a ValueNotValid rule is added whose parameters also
                // carry the type name and the value's text; for example, the text abc in an Int32
                // list fails here.
                try
                {
                    Convert.ChangeType(_items[i].Value, _dataType, CultureInfo.CurrentUICulture);
                }
                catch (Exception)
                {
                    string[] parameters = new string[] { "Value", (i + 1).ToString(), _dataType.ToString(), _items[i].Value.ToString() };
                    string key = _errorKeyPrefix + "_ValidationMessage_ValueNotValid";
                    brokenRules.Add(new BrokenRule(_entity, "Value", key, parameters));
                }
            }

            return brokenRules;
        }

        #endregion Helper methods

        #region Nested command classes

        internal class OkCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public OkCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// The dialog closes with a true result only after validation passes and the rows are
            /// committed. Otherwise the broken rules are shown, and the dialog stays open with its
            /// rows unchanged.
            /// </summary>
            public override void Execute(object parameter)
            {
                List<BrokenRule> brokenRules = ViewModel.Validate();
                if (brokenRules == null || brokenRules.Count == 0)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
                else
                {
                    BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "BrokenRulesErrorWindow_MultivalueParameter_Title");
                }
            }
        }

        internal class RemoveRowCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public RemoveRowCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Removal is offered only when a row is selected and its value is not null, which
            /// excludes a null placeholder row.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.Items.Count > 0 &&
                       ViewModel.SelectedIndex >= 0 &&
                       ViewModel.Items[ViewModel.SelectedIndex].Value != null)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                var currentIndex = ViewModel.SelectedIndex;
                ViewModel.Items.RemoveAt(currentIndex);

                // Removing the last row, possible once it holds a value rather than null, would
                // leave the selection past the end, so it steps back one row.
                if (currentIndex == ViewModel.Items.Count)
                {
                    ViewModel.SelectedIndex--;
                }
            }
        }

        internal class MoveUpCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public MoveUpCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // The lower bound of 1 needs a row above the selection, and the upper bound of
                // Count minus 2 excludes the last row. Example: with three values and a
                // placeholder, Count is 4, so rows 1 and 2 can move up.
                var maxIndex = ViewModel.Items.Count - 2;
                if (ViewModel.SelectedIndex >= 1 && ViewModel.SelectedIndex <= maxIndex)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                var currentIndex = ViewModel.SelectedIndex;
                ViewModel.Items.Move(currentIndex, currentIndex - 1);
                // The selection follows the moved row so repeated moves keep acting on it.
                ViewModel.SelectedIndex = currentIndex - 1;
            }
        }

        internal class MoveDownCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public MoveDownCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                // The strict bound below Count minus 2 stops a value row from swapping with the
                // last row. With three values and a placeholder, only rows 0 and 1 can move down.
                var maxIndex = ViewModel.Items.Count - 2;
                if (ViewModel.SelectedIndex >= 0 && ViewModel.SelectedIndex < maxIndex)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                var currentIndex = ViewModel.SelectedIndex;
                ViewModel.Items.Move(currentIndex, currentIndex + 1);
                // The selection follows the moved row.
                ViewModel.SelectedIndex = currentIndex + 1;
            }
        }

        internal class EndEditCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public EndEditCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When editing ends on the last row and the parameter's text is not empty, that row
            /// has just been filled, so a new placeholder is appended and the selection moves onto
            /// it. Ending an edit on any other row, or with empty text, adds nothing.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (ViewModel.Items != null)
                {
                    int selectedIndex = ViewModel.SelectedIndex;
                    int maxIndex = ViewModel.Items.Count - 1;
                    if (selectedIndex == maxIndex)
                    {
                        if (!string.IsNullOrEmpty(parameter?.ToString()) == true)
                        {
                            ViewModel.Items.Add(new NamedSelectFromValue(string.Empty, null));
                            ViewModel.SelectedIndex++;
                        }
                    }
                }
            }
        }

        internal class UpdateValueSelectionCmd : BaseCommand<EditMultiValueListViewModel>
        {
            public UpdateValueSelectionCmd(EditMultiValueListViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Makes the first column of the row at SelectedIndex the grid's current cell, so the
            /// grid's own item order must match Items. A parameter that is not a DataGrid is
            /// ignored.
            /// </summary>
            public override void Execute(object parameter)
            {
                if (parameter is DataGrid)
                {
                    var dg = parameter as DataGrid;
                    var item = dg.Items[ViewModel.SelectedIndex];
                    dg.CurrentCell = new DataGridCellInfo(item, dg.Columns[0]);
                }
            }
        }

        #endregion Nested command classes
    }
}
