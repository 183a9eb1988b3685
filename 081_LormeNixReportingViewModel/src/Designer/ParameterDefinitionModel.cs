/*
 * Wraps a DesignReportParameter so the designer can edit it as a set of observable properties. The
 * constructor copies every setting into private fields. Setters change those fields, raise change
 * notifications for dependent properties, drop the cached validation result and clear the owning
 * view-model's error list. UpdateDesignReportParameter writes the fields back into the same
 * parameter object. The "select from" values and the default value each pick a ValueSourceType.
 * Whenever a source, list or configuration changes, UpdateDefaultValidValuesMap rebuilds a
 * dictionary of candidate defaults and re-selects the current default in it. The owning
 * ReportParametersExViewModel supplies data sets, selection lists, embedded lists, setting
 * descriptors and the error collection.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Selectors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Edits one report parameter on behalf of a ReportParametersExViewModel; nothing reaches the
    /// underlying DesignReportParameter until UpdateDesignReportParameter is called.
    /// </summary>
    internal class ParameterDefinitionModel : BaseObservable, IParameterTemplateSelectorHelper
    {
        #region Private Properties

        /// <summary>
        /// The parameter being edited. It is read once during construction and written back in
        /// place on persist. It is also used to build design values when checking default
        /// expressions.
        /// </summary>
        private readonly DesignReportParameter _originalParameter;
        /// <summary>
        /// Owning view-model: source of data sets, selection and embedded lists, setting
        /// descriptors, the validated entity and the Errors collection that every successful setter
        /// clears.
        /// </summary>
        private readonly ReportParametersExViewModel _viewModel;

        private string _name;
        /// <summary>
        /// Drives every string/object conversion of default and valid values, and the type checks
        /// in validation.
        /// </summary>
        private TypeCode _dataType;
        private string _prompt;
        private int _sortOrder;

        private bool _isNullable;
        private bool _allowBlank;
        private bool _inputRequired;
        private bool _promptWhenEmpty;
        private bool _isMultiValue;
        private bool _isMultiLine;
        private bool _isPublic;

        private bool _isAllowedForPrinterOutput;
        private bool _isAllowedForFileOutput;
        private bool _isAllowedForEmailOutput;

        /// <summary>
        /// Tri-state flag, copied to and from the original parameter unchanged.
        /// </summary>
        private bool? _isUsedInQuery;

        /// <summary>
        /// Cached result of the parameterless Validate; null means it must be recomputed, and any
        /// successful setter resets it to null.
        /// </summary>
        private List<BrokenRule> _brokenRules;

        private ValueSourceType _selectFromValuesSourceType;

        /// <summary>
        /// Replaced during construction by InitialiseInternalValidValues. Entries hold a name and a
        /// value already converted to _dataType.
        /// </summary>
        private List<NamedSelectFromValue> _internalValidValues = new List<NamedSelectFromValue>();
        /// <summary>
        /// Joined names of _internalValidValues for display. It is rebuilt only when
        /// InternalValidValues is assigned, not when the list is mutated in place.
        /// </summary>
        private string _displayInternalValidValues;

        /// <summary>
        /// Kept apart from _selectedValidValueList so that validation can still name a list that
        /// did not resolve to an IExternalSelectionList.
        /// </summary>
        private string _selectedValidValueListName;
        private IExternalSelectionList _selectedValidValueList;
        /// <summary>
        /// Configuration string passed with the list when its values are fetched. It is reset to
        /// null whenever a different list is selected.
        /// </summary>
        private string _validValueListConfiguration;

        private string _validValuesDataSetName;
        private string _validValuesValueField;
        private string _validValuesDisplayField;
        private bool _useDistinctDataSetValidValues;
        private DataSetReferenceSortOrder _validValuesDataSetSortOrder;

        /// <summary>
        /// Working copy cloned from the original's file-name reference. The folder, mode and filter
        /// setters write through to it, and it is copied back with UpdateFrom on persist.
        /// </summary>
        private DesignFileNameListReference _validValuesFileNameReference;
        private string _validValuesFileNameFolder;
        private bool _validValuesFileNameUseWindowsSelectMode;
        private string _validValuesFileNameNameFilter;

        private DesignEmbeddedValueList _validValuesEmbeddedList;
        private string _validValuesEmbeddedListName;

        private ValueSourceType _defaultValueSourceType;

        /// <summary>
        /// True when the loaded default text starts with "=". Afterwards it changes only through
        /// UseInternalExpression; validation uses it to treat the default as an expression.
        /// </summary>
        private bool _useInternalExpression;
        
        /// <summary>
        /// Default value in stored (persistence) form. For multi-value parameters it holds all
        /// values as one multi-value string.
        /// </summary>
        private string _defaultValueInternal;
        /// <summary>
        /// Default value in user-display form, kept in step with _defaultValueInternal by the two
        /// Convert methods.
        /// </summary>
        private string _defaultValueInternalUser;
        /// <summary>
        /// Display text of the chosen default, or of the chosen defaults joined, when it comes from
        /// the candidate map.
        /// </summary>
        private string _defaultValueInternalSelection;

        private string _selectedDefaultValueListName;
        private IExternalSelectionList _selectedDefaultValueList;
        private string _defaultValueListConfiguration;
        /// <summary>
        /// Key of the chosen default in a standard value list; it is persisted as
        /// SelectedStandardValueKey.
        /// </summary>
        private string _selectedDefaultValueKey;
        
        private string _defaultValueDataSetName;
        private string _defaultValueValueField;

        private DesignEmbeddedValueList _defaultValueEmbeddedList;
        private string _defaultValueEmbeddedListName;
        private string _defaultValueEmbeddedValueName;

        /// <summary>
        /// Entry of _selectFromValuesForDefaultMap currently chosen as the single default, or null.
        /// </summary>
        private ValidParameterValue _selectedDefaultValue;
        /// <summary>
        /// Candidate defaults keyed by display name or name. It is created empty during
        /// construction, replaced by UpdateDefaultValidValuesMap, and shared with the UI through
        /// SelectFromValuesForDefaultMap.
        /// </summary>
        private Dictionary<string, ValidParameterValue> _selectFromValuesForDefaultMap;

        /// <summary>
        /// Setting that controls this parameter. The owner's NoSettingDescriptor counts as no
        /// setting.
        /// </summary>
        private ControllingSettingDescriptor _selectedControllingSettingDescriptor;
        private bool _controllingSettingSetState;

        private bool _useDefaultIfHidden;

        #endregion // Private Properties

        #region Constructor
        /// <summary>
        /// _viewModel and _originalParameter are assigned before initialisation because
        /// InitialiseFromOriginalData reads both.
        /// </summary>
        internal ParameterDefinitionModel(ReportParametersExViewModel viewModel, DesignReportParameter originalParameter)
        {
            _viewModel = viewModel;
            _originalParameter = originalParameter;
            InitialiseFromOriginalData();
        }
        #endregion // Constructor

        #region IParameterTemplateSelectorHelper
        /// <summary>
        /// Business entity behind the edited parameter, read straight from the original and never
        /// copied.
        /// </summary>
        public ReportParameterDefinition OriginalEntity => _originalParameter.ParameterEntity;

        public string Name
        {
            get { return _name; }
            // Renaming only marks the model changed; name rules, including uniqueness, are applied
            // in Validate.
            set { UpdatePropertyAndClearErrors(nameof(Name), ref _name, value); }
        }

        public TypeCode DataType
        {
            get { return _dataType; }
            set
            {
                // A type change affects many derived values. The string-only flags are
                // re-announced, the default is re-rendered for the new type, and the owner
                // refreshes its value-source types and default template. All of this happens only
                // when the value actually changed.
                if (UpdatePropertyAndClearErrors(nameof(DataType), ref _dataType, value))
                {
                    OnPropertyChanged(nameof(IsStringParameter));
                    OnPropertyChanged(nameof(CanParameterBeEmpty));
                    OnPropertyChanged(nameof(IsMultiLine));
                    OnPropertyChanged(nameof(IsMultiValueAvailable));
                    // Re-renders the default under the new type and then passes it through the
                    // DefaultValueInternalUser setter, which for single-value parameters converts
                    // it back into stored form.
                    UpdateDisplayDefaultValue();
                    _viewModel.ValueSourceTypes.Refresh();

                    _viewModel.RefreshDefaultDataTemplate();
                }
            }
        }

        public string Prompt
        {
            get { return _prompt; }
            set { UpdatePropertyAndClearErrors(nameof(Prompt), ref _prompt, value); }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
            set { UpdatePropertyAndClearErrors(nameof(SortOrder), ref _sortOrder, value); }
        }
        #endregion // IParameterTemplateSelectorHelper

        #region Public Properties

        public bool IsNullable
        {
            get { return _isNullable; }
            set 
            { 
                // CanParameterBeEmpty reads IsNullable, so it is re-announced after a change.
                if (UpdatePropertyAndClearErrors(nameof(IsNullable), ref _isNullable, value))
                {
                    OnPropertyChanged(nameof(CanParameterBeEmpty));
                }
            }
        }

        public bool AllowBlank
        {
            get { return _allowBlank; }
            set 
            { 
                // CanParameterBeEmpty reads AllowBlank, so it is re-announced after a change.
                if (UpdatePropertyAndClearErrors(nameof(AllowBlank), ref _allowBlank, value))
                {
                    OnPropertyChanged(nameof(CanParameterBeEmpty));
                }
            }
        }

        public bool InputRequired
        {
            get { return _inputRequired; }
            set { UpdatePropertyAndClearErrors(nameof(InputRequired), ref _inputRequired, value); }
        }

        public bool PromptWhenEmpty
        {
            get { return _promptWhenEmpty; }
            set { UpdatePropertyAndClearErrors(nameof(PromptWhenEmpty), ref _promptWhenEmpty, value); }
        }

        /// <summary>
        /// Multi-value is offered for every type except Boolean. Switching to Boolean does not
        /// reset _isMultiValue.
        /// </summary>
        public bool IsMultiValueAvailable => _dataType != TypeCode.Boolean;

        public bool IsMultiValue
        {
            get { return _isMultiValue; }
            set 
            { 
                // Only the default template is refreshed here. The stored default text and the
                // candidate selections are not converted between single-value and multi-value
                // form.
                if (UpdatePropertyAndClearErrors(nameof(IsMultiValue), ref _isMultiValue, value))
                {
                    _viewModel.RefreshDefaultDataTemplate();
                } 
            }
        }

        public bool IsMultiLine
        {
            // Reports true only for String parameters. For example, a stored true with DataType
            // Int32 reads as false, while persist still writes the raw stored flag.
            get { return (_dataType == TypeCode.String) && _isMultiLine; }
            set { UpdatePropertyAndClearErrors(nameof(IsMultiLine), ref _isMultiLine, value); }
        }

        public bool IsPublic
        {
            get { return _isPublic; }
            set { UpdatePropertyAndClearErrors(nameof(IsPublic), ref _isPublic, value); }
        }

        public bool IsAllowedForPrinterOutput
        {
            get { return _isAllowedForPrinterOutput; }
            set { UpdatePropertyAndClearErrors(nameof(IsAllowedForPrinterOutput), ref _isAllowedForPrinterOutput, value); }
        }

        public bool IsAllowedForFileOutput
        {
            get { return _isAllowedForFileOutput; }
            set { UpdatePropertyAndClearErrors(nameof(IsAllowedForFileOutput), ref _isAllowedForFileOutput, value); }
        }

        public bool IsAllowedForEmailOutput
        {
            get { return _isAllowedForEmailOutput; }
            set { UpdatePropertyAndClearErrors(nameof(IsAllowedForEmailOutput), ref _isAllowedForEmailOutput, value); }
        }

        public bool? IsUsedInQuery
        {
            get { return _isUsedInQuery; }
            set { UpdatePropertyAndClearErrors(nameof(IsUsedInQuery), ref _isUsedInQuery, value); }
        }

        public bool IsStringParameter => DataType == TypeCode.String;

        /// <summary>
        /// For example, an Int32 parameter with AllowBlank true but IsNullable false cannot be
        /// empty; a String parameter with AllowBlank true can.
        /// </summary>
        public bool CanParameterBeEmpty => IsNullable || (DataType == TypeCode.String && AllowBlank);

        #endregion // Public Properties

        #region Update Properties
        public ValueSourceType SelectFromValuesSourceType
        {
            get { return _selectFromValuesSourceType; }
            set
            {
                // The candidates for an Internal default come from the select-from list, so the
                // map is rebuilt and the default template refreshed.
                if (UpdatePropertyAndClearErrors(nameof(SelectFromValuesSourceType), ref _selectFromValuesSourceType, value))
                {
                    UpdateDefaultValidValuesMap();
                    _viewModel.RefreshDefaultDataTemplate();
                }
            }
        }

        public List<NamedSelectFromValue> InternalValidValues
        {
            get { return _internalValidValues; }
            set 
            { 
                // Runs only when a new list is assigned. Adding to or removing from the current
                // list without assigning it leaves the display string and the candidate map
                // untouched.
                if (UpdatePropertyAndClearErrors(nameof(InternalValidValues), ref _internalValidValues, value))
                {
                    UpdateDisplayValidValues();
                    UpdateDefaultValidValuesMap();
                }
            }
        }

        public string DisplayInternalValidValues
        {
            get { return _displayInternalValidValues; }
            set { UpdatePropertyAndClearErrors(nameof(DisplayInternalValidValues), ref _displayInternalValidValues, value); }
        }

        public IExternalSelectionList SelectedValidValueList
        {
            get { return _selectedValidValueList; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(SelectedValidValueList), ref _selectedValidValueList, value))
                {
                    // A configuration belongs to one list, so it is dropped directly on the field,
                    // without a notification.
                    _validValueListConfiguration = null;

                    // The name becomes null when the list is cleared, so validation then reports
                    // "no selection" rather than an unknown list.
                    _selectedValidValueListName = _selectedValidValueList?.DisplayName;
                    // The select-from list feeds the candidate map only when the default source is
                    // Internal, so other default sources skip the rebuild.
                    if (_defaultValueSourceType == ValueSourceType.Internal)
                    {
                        UpdateDefaultValidValuesMap();
                    }
                }
            }
        }

        public string ValidValueListConfiguration
        {
            get { return _validValueListConfiguration; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(ValidValueListConfiguration), ref _validValueListConfiguration, value))
                {
                    // A different configuration can yield different list values, so the candidate
                    // map is rebuilt.
                    UpdateDefaultValidValuesMap();
                }
            }
        }

        public string ValidValuesDataSetName
        {
            get { return _validValuesDataSetName; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(ValidValuesDataSetName), ref _validValuesDataSetName, value))
                {
                    // ValidValuesDataSet is looked up by this name, so it is re-announced.
                    OnPropertyChanged(nameof(ValidValuesDataSet));
                }
            }
        }

        public DesignDataSetDefn ValidValuesDataSet
        {
            get
            {
                // Returns null when the owner has no data sets, no name is set, or no data set has
                // that name.
                if ((_viewModel.DataSets != null) && (_validValuesDataSetName != null) && _viewModel.DataSets.TryGetByName(_validValuesDataSetName, out DesignDataSetDefn dataSet))
                {
                    return dataSet;
                }

                return null;
            }
        }
        
        public string ValidValuesValueField
        {
            get { return _validValuesValueField; }
            set { UpdatePropertyAndClearErrors(nameof(ValidValuesValueField), ref _validValuesValueField, value);}
        }

        public string ValidValuesDisplayField
        {
            get { return _validValuesDisplayField; }
            set { UpdatePropertyAndClearErrors(nameof(ValidValuesDisplayField), ref _validValuesDisplayField, value); }
        }

        public bool UseDistinctDataSetValidValues
        {
            get { return _useDistinctDataSetValidValues; }
            set { UpdatePropertyAndClearErrors(nameof(UseDistinctDataSetValidValues), ref _useDistinctDataSetValidValues, value); }
        }

        public DataSetReferenceSortOrder ValidValuesDataSetSortOrder
        {
            get { return _validValuesDataSetSortOrder; }
            set { UpdatePropertyAndClearErrors(nameof(ValidValuesDataSetSortOrder), ref _validValuesDataSetSortOrder, value); }
        }

        public string ValidValuesFileNameFolder
        {
            get { return _validValuesFileNameFolder; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(ValidValuesFileNameFolder), ref _validValuesFileNameFolder, value))
                {
                    // Keeps the cloned reference in step with the field. Persist re-applies all
                    // three fields before copying, so both paths agree.
                    _validValuesFileNameReference.Folder = value;
                }
            }
        }

        public bool ValidValuesFileNameUseWindowsSelectMode
        {
            get { return _validValuesFileNameUseWindowsSelectMode; }
            set 
            { 
                if (UpdatePropertyAndClearErrors(nameof(ValidValuesFileNameUseWindowsSelectMode), ref _validValuesFileNameUseWindowsSelectMode, value))
                {
                    // Written through to the cloned reference; validation also reads this flag to
                    // decide whether a folder is required.
                    _validValuesFileNameReference.UseWindowsSelectMode = value;
                }
            }
        }

        public string ValidValuesFileNameNameFilter
        {
            get { return _validValuesFileNameNameFilter; }
            set 
            {
                if (UpdatePropertyAndClearErrors(nameof(ValidValuesFileNameNameFilter), ref _validValuesFileNameNameFilter, value))
                {
                    _validValuesFileNameReference.NameFilter = value;
                }
            }
        }

        /// <summary>
        /// Assigning a new reference does not update the folder, mode or filter fields. On persist
        /// those fields overwrite the new reference's values.
        /// </summary>
        public DesignFileNameListReference ValidValuesFileNameReference
        {
            get { return _validValuesFileNameReference; }
            set { UpdatePropertyAndClearErrors(nameof(ValidValuesFileNameReference), ref _validValuesFileNameReference, value); }
        }

        public DesignEmbeddedValueList ValidValuesEmbeddedList
        {
            get { return _validValuesEmbeddedList; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(ValidValuesEmbeddedList), ref _validValuesEmbeddedList, value))
                {
                    // An empty name, not null, is stored when the list is cleared; validation
                    // treats null and whitespace the same.
                    _validValuesEmbeddedListName = _validValuesEmbeddedList?.Name ?? string.Empty;

                    // The embedded select-from list feeds the candidate map only for an Internal
                    // default.
                    if (_defaultValueSourceType == ValueSourceType.Internal)
                    {
                        UpdateDefaultValidValuesMap();
                    }
                }
            }
        }

        public ValueSourceType DefaultValueSourceType
        {
            get { return _defaultValueSourceType; }
            set 
            { 
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueSourceType), ref _defaultValueSourceType, value))
                {
                    // A new default source means a different candidate source, so the map is
                    // rebuilt and the template refreshed.
                    UpdateDefaultValidValuesMap();
                    _viewModel.RefreshDefaultDataTemplate();
                }
            }
        }

        public string DefaultValueInternal
        {
            get { return _defaultValueInternal; }
            set 
            {
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueInternal), ref _defaultValueInternal, value))
                {
                    // The user form is refreshed through the base UpdateProperty, so the
                    // DefaultValueInternalUser setter, and with it ConvertDefaultValueFromUser, is
                    // not re-entered.
                    ConvertDefaultValueToUser();
                    // DefaultValueInternalObject is parsed from this field, so it is re-announced.
                    OnPropertyChanged(nameof(DefaultValueInternalObject));
                }
            }
        }

        public string DefaultValueInternalUser
        {
            get { return _defaultValueInternalUser; }
            set 
            { 
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueInternalUser), ref _defaultValueInternalUser, value))
                {
                    // Converts the user text back to stored form. For multi-value parameters this
                    // does nothing and _defaultValueInternal keeps its old value.
                    ConvertDefaultValueFromUser();
                }
            }
        }

        public object DefaultValueInternalObject
        {
            get 
            {
                // Returns null when the stored text does not parse as _dataType; for example,
                // "abc" with Int32 gives null.
                if (ValuePersistenceHelper.TryStringToObject(_defaultValueInternal, _dataType, out object result))
                {
                    return result;
                }

                return null;
            }
            // Goes through the DefaultValueInternal setter, so the user form and the change
            // notifications follow as well.
            set { DefaultValueInternal = ValuePersistenceHelper.ObjectToString(value, _dataType); }
        }

        public string DefaultValueInternalSelection
        {
            get { return _defaultValueInternalSelection; }
            set { UpdatePropertyAndClearErrors(nameof(DefaultValueInternalSelection), ref _defaultValueInternalSelection, value); }
        }

        /// <summary>
        /// Changing this does not alter the stored text; it only decides how
        /// ValidateDefaultDefinition treats an Internal default.
        /// </summary>
        public bool UseInternalExpression
        {
            get { return _useInternalExpression; }
            set { UpdatePropertyAndClearErrors(nameof(UseInternalExpression), ref _useInternalExpression, value); }
        }

        public IExternalSelectionList SelectedDefaultValueList
        {
            get { return _selectedDefaultValueList; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(SelectedDefaultValueList), ref _selectedDefaultValueList, value))
                {
                    // Name, configuration and chosen key all belong to the previous list, so they
                    // are reset on the fields directly.
                    _selectedDefaultValueListName = _selectedDefaultValueList?.DisplayName;
                    _defaultValueListConfiguration = null;
                    _selectedDefaultValueKey = string.Empty;
                    // Clearing the list leaves the map and SelectedDefaultValue as they were; a
                    // rebuild happens only when a list was chosen.
                    if (value != null)
                    {
                        UpdateDefaultValidValuesMap();
                    }

                    // The key field was reset without going through its setter, so its change is
                    // announced here.
                    OnPropertyChanged(nameof(SelectedDefaultValueKey));
                }
            }
        }

        public string DefaultValueListConfiguration
        {
            get { return _defaultValueListConfiguration; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueListConfiguration), ref _defaultValueListConfiguration, value))
                {
                    UpdateDefaultValidValuesMap();
                }
            }
        }

        /// <summary>
        /// Read-only in effect: the getter mirrors UseStandardValuesForDefault, and assigning any
        /// value only raises a change notification so bindings re-read it.
        /// </summary>
        public bool UsesSelectionList 
        { 
            get => UseStandardValuesForDefault;
            set => OnPropertyChanged(nameof(UsesSelectionList));
        }

        /// <summary>
        /// Null until the map exists. This is a live view of the map's values, not a copy.
        /// </summary>
        public ICollection<ValidParameterValue> SelectFromValuesDescriptorsForDefault => _selectFromValuesForDefaultMap?.Values;

        public Dictionary<string, ValidParameterValue> SelectFromValuesForDefaultMap => _selectFromValuesForDefaultMap;

        public ValidParameterValue SelectedDefaultValue
        {
            get { return _selectedDefaultValue; }
            set
            {
                // Selecting null leaves the key, default text and selection text as they were.
                // Only a non-null choice rewrites them.
                if (UpdatePropertyAndClearErrors(nameof(SelectedDefaultValue), ref _selectedDefaultValue, value))
                {
                    if (_selectedDefaultValue != null)
                    {
                        // The key is set first. For an ExternalSelectionListValue the key is its
                        // Name; for other values it is an empty string.
                        SelectedDefaultValueKey = GetSelectionListValueKey(_selectedDefaultValue);
                        // For a list entry with Name "K1", the stored default becomes "K1", the
                        // key rather than the value. For an internal entry it becomes the value
                        // converted to _dataType text.
                        DefaultValueInternal = GetValueOrKeyString(_selectedDefaultValue.DataValue);
                        DefaultValueInternalSelection = _selectedDefaultValue.DisplayValue;
                    }
                }
            }
        }

        public string SelectedDefaultValueKey
        {
            get { return _selectedDefaultValueKey; }
            set { UpdatePropertyAndClearErrors(nameof(SelectedDefaultValueKey), ref _selectedDefaultValueKey, value); }
        }

        public string DefaultValueDataSetName
        {
            get { return _defaultValueDataSetName; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueDataSetName), ref _defaultValueDataSetName, value))
                {
                    OnPropertyChanged(nameof(DefaultValueDataSet));
                }
            }
        }

        public DesignDataSetDefn DefaultValueDataSet
        {
            get
            {
                if ((_viewModel.DataSets != null) && (_defaultValueDataSetName != null) && _viewModel.DataSets.TryGetByName(_defaultValueDataSetName, out DesignDataSetDefn dataSet))
                {
                    return dataSet;
                }

                return null;
            }
        }

        public string DefaultValueValueField
        {
            get { return _defaultValueValueField; }
            set { UpdatePropertyAndClearErrors(nameof(DefaultValueValueField), ref _defaultValueValueField, value); }
        }

        public DesignEmbeddedValueList DefaultValueEmbeddedList
        {
            get { return _defaultValueEmbeddedList; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(DefaultValueEmbeddedList), ref _defaultValueEmbeddedList, value))
                {
                    // The value name belonged to the previous list, so it is cleared, and its
                    // change is announced after the rebuild.
                    _defaultValueEmbeddedListName = _defaultValueEmbeddedList?.Name ?? string.Empty;
                    _defaultValueEmbeddedValueName = string.Empty;
                    // Clearing the list leaves the candidate map as it was.
                    if (value != null)
                    {
                        UpdateDefaultValidValuesMap();
                    }
                    OnPropertyChanged(nameof(DefaultValueEmbeddedValueName));
                }
            }
        }

        public string DefaultValueEmbeddedValueName
        {
            get { return _defaultValueEmbeddedValueName; }
            set { UpdatePropertyAndClearErrors(nameof(DefaultValueEmbeddedValueName), ref _defaultValueEmbeddedValueName, value); }
        }

        public ControllingSettingDescriptor SelectedControllingSettingDescriptor
        {
            get { return _selectedControllingSettingDescriptor; }
            set
            {
                if (UpdatePropertyAndClearErrors(nameof(SelectedControllingSettingDescriptor), ref _selectedControllingSettingDescriptor, value))
                {
                    // IsControllingSettingsEnabled depends on the descriptor, so it is
                    // re-announced.
                    OnPropertyChanged(nameof(IsControllingSettingsEnabled));
                }
            }
        }

        public bool SelectedControllingSettingSetState
        {
            get { return _controllingSettingSetState; }
            set { UpdatePropertyAndClearErrors(nameof(SelectedControllingSettingSetState), ref _controllingSettingSetState, value); }
        }

        /// <summary>
        /// True only for a real descriptor: not null and not the owner's NoSettingDescriptor.
        /// </summary>
        public bool IsControllingSettingsEnabled => _selectedControllingSettingDescriptor != null && _selectedControllingSettingDescriptor != _viewModel.NoSettingDescriptor;

        public bool UseDefaultIfHidden
        {
            get { return _useDefaultIfHidden; }
            set { UpdatePropertyAndClearErrors(nameof(UseDefaultIfHidden), ref _useDefaultIfHidden, value); }
        }
        #endregion // Update Properties

        #region Private Properties

        /// <summary>
        /// Type of the select-from value field in its data set. It is TypeCode.Empty when the data
        /// set or the field cannot be found, which fails the type check for any parameter type
        /// except String.
        /// </summary>
        private TypeCode SelectFromFieldTypeCode 
        {
            get
            {
                if ((ValidValuesDataSet?.Fields.ContainsKey(_validValuesValueField) ?? false))
                {
                    return ValidValuesDataSet.Fields[_validValuesValueField].Type;
                }

                return TypeCode.Empty;
            }
        }

        /// <summary>
        /// Same lookup as SelectFromFieldTypeCode, for the default-value data set and field.
        /// </summary>
        private TypeCode DefaultFieldTypeCode 
        {
            get
            {
                if ((DefaultValueDataSet?.Fields.ContainsKey(_defaultValueValueField) ?? false))
                {
                    return DefaultValueDataSet.Fields[_defaultValueValueField].Type;
                }

                return TypeCode.Empty;
            }
        }

        /// <summary>
        /// True when the default is chosen from a list of candidates: a standard or embedded
        /// default list, or an Internal default whose select-from source is Internal,
        /// StandardValueList or EmbeddedValueList. For example, an Internal default with a DataSet
        /// select-from gives false.
        /// </summary>
        private bool UseStandardValuesForDefault => _defaultValueSourceType == ValueSourceType.StandardValueList ||
                                                    _defaultValueSourceType == ValueSourceType.EmbeddedValueList || 
                                                    (_defaultValueSourceType == ValueSourceType.Internal && (_selectFromValuesSourceType == ValueSourceType.Internal || _selectFromValuesSourceType == ValueSourceType.StandardValueList || _selectFromValuesSourceType == ValueSourceType.EmbeddedValueList));

        #endregion // Private Properties

        #region Methods

        /// <summary>
        /// Marks one candidate as used or unused and ignores unknown keys. It does not rebuild the
        /// default text; callers follow up with UpdateMultiValueSelectValues.
        /// </summary>
        internal void UpdateMultiValueSelectFromItem(string key, bool isSelected)
        {
            if (_selectFromValuesForDefaultMap.ContainsKey(key))
            {
                _selectFromValuesForDefaultMap[key].IsValueUsed = isSelected;
            }
        }

        /// <summary>
        /// Rebuilds the multi-value default from every candidate marked as used, in the map's
        /// enumeration order, and goes through the setters so the user form and notifications
        /// follow.
        /// </summary>
        internal void UpdateMultiValueSelectValues()
        {
            var values = new List<string>();
            var displays = new List<string>();
            foreach (var selectValue in _selectFromValuesForDefaultMap.Values)
            {
                if (selectValue.IsValueUsed)
                {
                    // For an internal entry holding 2, the stored text of 2 is added. For a list
                    // entry, its Name is added instead.
                    values.Add(GetValueOrKeyString(selectValue.DataValue));
                    displays.Add(selectValue.DisplayValue);
                }
            }

            // With nothing marked, both the default and its display text become empty, which an
            // Internal default without an expression then fails in validation.
            if (values.Count > 0)
            {
                DefaultValueInternal = ValuePersistenceHelper.MakeMultiValueString(values);
                DefaultValueInternalSelection = ValuePersistenceHelper.MakeMultiValueUserDisplayString(displays);
            }
            else
            {
                DefaultValueInternal = string.Empty;
                DefaultValueInternalSelection = string.Empty;
            }
        }

        /// <summary>
        /// Validates once and caches the list until a setter changes something. It passes no name
        /// set, so uniqueness is not checked here. Callers receive the cached list instance itself.
        /// </summary>
        internal bool Validate(out List<BrokenRule> brokenRules)
        {
            if (_brokenRules == null)
            {
                _brokenRules = new List<BrokenRule>();
                Validate(_brokenRules, null);
            }

            brokenRules = _brokenRules;

            return _brokenRules.Count == 0;
        }

        /// <summary>
        /// Appends this parameter's errors to a shared list and returns true only if this call
        /// added none. The caller may pass a shared name set so duplicates across parameters are
        /// found.
        /// </summary>
        internal bool Validate(List<BrokenRule> brokenRules, HashSet<string> usedNames)
        {
            // The list may already hold other parameters' errors, so success is judged by growth,
            // not by the total count.
            int startErrorCount = brokenRules.Count;

            var nameErrors = ValidateParameterName(_name, usedNames);
            if ((nameErrors?.Count ?? 0) > 0)
            {
                brokenRules.AddRange(nameErrors);
            }
            else
            {
                // A name is recorded only when it passed every check. For example, with names "A",
                // "A", the first records "A" and the second is then reported as not unique.
                usedNames?.Add(_name);
            }

            // When block parameters are edited, a non-public parameter must be String or Boolean;
            // public ones are not restricted here.
            if (_viewModel.IsEditingBlockParameters)
            {
                if (!_isPublic)
                {
                    if (_dataType != TypeCode.String && _dataType != TypeCode.Boolean)
                    {
                        string propertyInError = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_PropertyInError"), _name, @"DataType");
                        string errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_BlockParameterType");
                        brokenRules.Add(CreateBrokenRule(@"DataType", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                    }
                }
            }

            // At least one of email, file or printer delivery must be allowed.
            if (!_isAllowedForEmailOutput && !_isAllowedForFileOutput && !_isAllowedForPrinterOutput)
            {
                brokenRules.Add(CreateBrokenRule(@"AvailableForDeliveryTypes", "ReportParameter_Error_AvailableForDeliveryTypes"));
            }

            // Select-from rules are appended before default-value rules, which sets the order in
            // which errors are listed.
            ValidateValidValues(brokenRules);
            ValidateDefaultDefinition(brokenRules);

            return brokenRules.Count == startErrorCount;
        }

        /// <summary>
        /// Builds a design value from the current stored default text and type, through the
        /// original parameter's default-value object.
        /// </summary>
        internal DesignValue MakeDesignValue()
        {
            return _originalParameter.DefaultValue.CreateDesignValue(_defaultValueInternal, _dataType);
        }

        #endregion // Methods

        #region Private Methods

        /// <summary>
        /// Central setter helper. When the base reports a change, it drops the cached validation
        /// result and clears the owner's Errors, then returns true. The Convert methods call the
        /// base UpdateProperty directly and therefore skip this clearing.
        /// </summary>
        private bool UpdatePropertyAndClearErrors<T>(string propertyName, ref T value, T updateValue)
        {
            if (base.UpdateProperty(propertyName, ref value, updateValue))
            {
                _brokenRules = null;
                _viewModel.Errors.Clear();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the fields directly, without notifications or error clearing. The order matters:
        /// _dataType and _isMultiValue must be set before values are parsed, and all select-from
        /// and default sources must be loaded before the candidate map is built.
        /// </summary>
        private void InitialiseFromOriginalData()
        {
            _name = _originalParameter.Name;
            _dataType = _originalParameter.DataType;
            _prompt = _originalParameter.Prompt;
            _isNullable = _originalParameter.IsNullable;
            _allowBlank = _originalParameter.AllowBlank;
            _inputRequired = _originalParameter.InputRequired;
            _promptWhenEmpty = _originalParameter.PromptWhenEmpty;
            _isMultiValue = _originalParameter.IsMultiValue;
            _isMultiLine = _originalParameter.IsMultiLine;
            _isPublic = _originalParameter.IsPublic;
            _isAllowedForPrinterOutput = _originalParameter.IsAllowedForPrinterOutput;
            _isAllowedForFileOutput = _originalParameter.IsAllowedForFileOutput;
            _isAllowedForEmailOutput = _originalParameter.IsAllowedForEmailOutput;
            _isUsedInQuery = _originalParameter.IsUsedInQuery;

            _selectFromValuesSourceType = _originalParameter.ValidValues.ValuesSourceType;
            // Parses each stored value with _dataType, which is already assigned above.
            InitialiseInternalValidValues();

            // Both the resolved list and the stored name are kept, so a reference that does not
            // resolve is still reported by name in validation.
            _selectedValidValueList = _viewModel.GetSelectionListFromReference(_originalParameter.ValidValues.StandardValueListReference);
            _selectedValidValueListName = _originalParameter.ValidValues.StandardValueListReference.ListName;
            _validValueListConfiguration = _originalParameter.ValidValues.StandardValueListReference.ConfigurationString;

            _validValuesDataSetName = _originalParameter.ValidValues.DataSetReference.DataSetName;
            _validValuesValueField = _originalParameter.ValidValues.DataSetReference.ValueField;
            _validValuesDisplayField = _originalParameter.ValidValues.DataSetReference.LabelField;
            _useDistinctDataSetValidValues = _originalParameter.ValidValues.DataSetReference.ReturnDistinctValues;
            _validValuesDataSetSortOrder = _originalParameter.ValidValues.DataSetReference.SortOrder;

            // The reference is cloned so that edits do not touch the original until persist copies
            // them back with UpdateFrom.
            _validValuesFileNameReference = _originalParameter.ValidValues.FileNameListReference.Clone() as DesignFileNameListReference;
            _validValuesFileNameFolder = _validValuesFileNameReference.Folder;
            _validValuesFileNameUseWindowsSelectMode = _validValuesFileNameReference.UseWindowsSelectMode;
            _validValuesFileNameNameFilter = _validValuesFileNameReference.NameFilter;

            _validValuesEmbeddedList = _viewModel.GetEmbeddedListByName(_originalParameter.ValidValues.EmbeddedListName);
            _validValuesEmbeddedListName = _originalParameter.ValidValues.EmbeddedListName;

            _defaultValueSourceType = _originalParameter.DefaultValue.ValueSourceType;
            // GetInitialDefaultValue returns an empty string rather than null, so the StartsWith
            // call below always has text to test.
            _defaultValueInternal = GetInitialDefaultValue();
            // A leading "=" marks the default as an expression, which validation then checks as
            // one.
            _useInternalExpression = _defaultValueInternal.StartsWith(@"=");
            ConvertDefaultValueToUser();

            _selectedDefaultValueList = _viewModel.GetSelectionListFromReference(_originalParameter.DefaultValue.StandardValueListReference);
            _selectedDefaultValueListName = _originalParameter.DefaultValue.StandardValueListReference.ListName;
            _selectedDefaultValueKey = _originalParameter.DefaultValue.SelectedStandardValueKey;
            _defaultValueListConfiguration = _originalParameter.DefaultValue.StandardValueListReference.ConfigurationString;

            _defaultValueDataSetName = _originalParameter.DefaultValue.DataSetReference.DataSetName;
            _defaultValueValueField = _originalParameter.DefaultValue.DataSetReference.ValueField;

            _defaultValueEmbeddedList = _viewModel.GetEmbeddedListByName(_originalParameter.DefaultValue.EmbeddedListName);
            _defaultValueEmbeddedListName = _originalParameter.DefaultValue.EmbeddedListName;
            _defaultValueEmbeddedValueName = _originalParameter.DefaultValue.EmbeddedListValueName;

            // Created before the rebuild because for some source combinations
            // UpdateDefaultValidValuesMap leaves the map unassigned, and later code enumerates it.
            _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();
            // The rebuild may choose SelectedDefaultValue through its setter. That already
            // rewrites the default fields and clears the owner's Errors during construction.
            UpdateDefaultValidValuesMap();
            // Marks the candidates named in the loaded default. Marking only ever sets flags to
            // true, so repeating the marking done inside the rebuild does no harm.
            UpdateDefaultValidValueStates(_defaultValueInternal);

            _selectedControllingSettingDescriptor = _viewModel.FindSettingDescriptor(_originalParameter.ControllingSettingName);
            _controllingSettingSetState = _originalParameter.ControllingSettingSetState;

            _useDefaultIfHidden = _originalParameter.UseDefaultIfHidden;
        }

        /// <summary>
        /// Only the first stored value is read, as raw expression text. TransferDefaultData
        /// likewise writes the whole default into that single entry.
        /// </summary>
        private string GetInitialDefaultValue()
        {
            if (_originalParameter.DefaultValue.Values.Count > 0)
            {
                return _originalParameter.DefaultValue.Values[0].GetRawExpressionText();
            }

            return string.Empty;
        }

        /// <summary>
        /// Fills the editable list only when the select-from source is Internal. Each label
        /// expression becomes the name, and each value expression is parsed as _dataType.
        /// </summary>
        private void InitialiseInternalValidValues()
        {
            _internalValidValues = new List<NamedSelectFromValue>();

            if (_originalParameter.ValidValues.ValuesSourceType == ValueSourceType.Internal)
            {
                var userValues = new List<string>();
                foreach (var validValue in _originalParameter.ValidValues.ParameterValues)
                {
                    var namedValue = new NamedSelectFromValue(validValue.Label.Expression, ValuePersistenceHelper.StringToObject(validValue.Value.Expression, _dataType));
                    _internalValidValues.Add(namedValue);
                    userValues.Add(namedValue.Name);
                }

                // Display text is built from the names, not the values.
                _displayInternalValidValues = ValuePersistenceHelper.MakeMultiValueUserDisplayString(userValues);
            }
            else
            {
                _displayInternalValidValues = string.Empty;
            }
        }

        /// <summary>
        /// Produces the user form of the stored default. Empty stays empty. Multi-value text is
        /// split, typed and rejoined for display. A single value is converted only if it parses.
        /// For example, "abc" with Int32 leaves the previous user text untouched.
        /// </summary>
        private void ConvertDefaultValueToUser()
        {
            string convertedDefaultValue = null;

            if (string.IsNullOrEmpty(_defaultValueInternal))
            {
                convertedDefaultValue = string.Empty;
            }
            else if (_isMultiValue)
            {
                var values = ValuePersistenceHelper.SplitMultiValueString(_defaultValueInternal);
                var typedValues = ValuePersistenceHelper.StringsToObjects(values, _dataType);
                var userStrings = ValuePersistenceHelper.ObjectsToUserStrings(typedValues, _dataType);
                convertedDefaultValue = ValuePersistenceHelper.MakeMultiValueUserDisplayString(userStrings);
            }
            else
            {
                if (ValuePersistenceHelper.TryStringToObject(_defaultValueInternal, _dataType, out object result))
                {
                    convertedDefaultValue = ValuePersistenceHelper.ObjectToUserString(result, _dataType);
                }
            }

            if (convertedDefaultValue != null)
            {
                // Uses the base UpdateProperty so the user setter, and with it
                // ConvertDefaultValueFromUser, is not triggered again.
                UpdateProperty(nameof(DefaultValueInternalUser), ref _defaultValueInternalUser, convertedDefaultValue);
            }
        }

        /// <summary>
        /// Converts user text back to stored form for single-value parameters. Text that cannot be
        /// parsed is stored verbatim, so the error appears at validation instead of being lost.
        /// Multi-value parameters are left unchanged.
        /// </summary>
        private void ConvertDefaultValueFromUser()
        {
            string convertedDefaultValue = null;
            if (!_isMultiValue)
            {
                if (ValuePersistenceHelper.TryUserStringToObject(_defaultValueInternalUser, _dataType, out object result))
                {
                    convertedDefaultValue = ValuePersistenceHelper.ObjectToString(result, _dataType);
                }
                else
                {
                    convertedDefaultValue = _defaultValueInternalUser;
                }
            }

            if (convertedDefaultValue != null)
            {
                UpdateProperty(nameof(DefaultValueInternal), ref _defaultValueInternal, convertedDefaultValue);
            }
        }

        /// <summary>
        /// Returns a list that is never null. An empty or whitespace name and an invalid identifier
        /// exclude each other, but either can be reported together with "not unique". A null name
        /// set skips the uniqueness check.
        /// </summary>
        private List<BrokenRule> ValidateParameterName(string name, HashSet<string> usedNames)
        {
            var errors = new List<BrokenRule>();
            if (string.IsNullOrWhiteSpace(name))
            {
                errors.Add(CreateBrokenRule(@"ParameterName", @"ReportParameters_NoName"));
            }
            else if (!DesignerValidationHelper.IsValidIdentifierName(name))
            {
                errors.Add(CreateBrokenRule(@"ParameterName", @"ReportingEntity_NameError_CharacterNotAllowed"));
            }

            if (usedNames?.Contains(name) == true)
            {
                errors.Add(CreateBrokenRule(@"ParameterName", @"ReportParameters_NotUnique"));
            }

            return errors;
        }

        /// <summary>
        /// Every rule is raised against the owner's Entity. propertyName names the editor field in
        /// error and errorDetails supplies the message arguments.
        /// </summary>
        private BrokenRule CreateBrokenRule(string propertyName, string messageId, params string[] errorDetails)
        {
            return new BrokenRule(_viewModel.Entity, propertyName, messageId, errorDetails);
        }

        /// <summary>
        /// Applies the rules for the current select-from source and adds at most one error for it.
        /// FileName only needs a folder, and None needs nothing.
        /// </summary>
        private void ValidateValidValues(List<BrokenRule> brokenRules)
        {
            string errorDetails;
            string propertyInError = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_PropertyInError"), _name, @"Select from values");

            switch (_selectFromValuesSourceType)
            {
                case ValueSourceType.Internal:
                    {
                        if (_internalValidValues.Count == 0)
                        {
                            brokenRules.Add(CreateBrokenRule(@"StandardValueSource", @"ReportParameter_Error_ValueType", propertyInError, @"Incomplete select from definition."));
                        }
                        else
                        {
                            foreach (var validValue in _internalValidValues)
                            {
                                // Stops at the first value that does not fit the type and
                                // nullability flags, so a bad list produces one error naming that
                                // entry.
                                if (!ValuePersistenceHelper.IsValidDataForType(validValue.Value, _dataType, _isNullable, _allowBlank))
                                {
                                    string propertyAndItem = $@"{propertyInError} - '{validValue.Name}'";
                                    errorDetails = String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueBadValueFormat"), _dataType.ToString(), validValue.Value.ToString());
                                    brokenRules.Add(CreateBrokenRule(@"ValidValues", @"ReportParameter_Error_ValueType", propertyAndItem, errorDetails));
                                    break;
                                }
                            }
                        }

                        break;
                    }

                case ValueSourceType.StandardValueList:
                    {
                        if (_selectedValidValueList == null)
                        {
                            // A null list with no recorded name means nothing was chosen. A
                            // recorded name means the chosen list could not be found.
                            errorDetails = String.IsNullOrEmpty(_selectedValidValueListName)
                                ? ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListNoSelection")
                                : string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListUnknownError"), _selectedValidValueListName);
                            brokenRules.Add(CreateBrokenRule(@"ValueSourceTypes", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (!IsSelectionListTypeValid(_dataType, _selectedValidValueList.ValueType))
                        {
                            errorDetails = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListTypeError"), _dataType.ToString(), _selectedValidValueList.ValueType.ToString());
                            brokenRules.Add(CreateBrokenRule(@"ValueSourceTypes", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }

                case ValueSourceType.DataSet:
                    {
                        if (string.IsNullOrEmpty(_validValuesDataSetName))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetNoDataSetSelected");
                            brokenRules.Add(CreateBrokenRule(@"SelectFromDataSetName", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (string.IsNullOrEmpty(_validValuesValueField))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetNoValueFieldSelected");
                            brokenRules.Add(CreateBrokenRule(@"SelectFromDataSetValueField", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (_dataType != TypeCode.String && SelectFromFieldTypeCode != _dataType)
                        {
                            errorDetails = String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetFieldTypeError"), _dataType.ToString(), _validValuesValueField);
                            brokenRules.Add(CreateBrokenRule(@"SelectFromDataSetValueField", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }

                case ValueSourceType.FileName:
                    {
                        // A folder is needed unless the Windows select mode is on.
                        if (!_validValuesFileNameUseWindowsSelectMode && string.IsNullOrEmpty(_validValuesFileNameFolder))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_FileNameNoFolder");
                            brokenRules.Add(CreateBrokenRule(@"SelectFromFileNameFolder", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }

                case ValueSourceType.EmbeddedValueList:
                    {
                        // The list must have resolved and also have a non-blank name.
                        if (_validValuesEmbeddedList == null || string.IsNullOrWhiteSpace(_validValuesEmbeddedListName))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_EmbeddedValueListNoSelection");
                            brokenRules.Add(CreateBrokenRule(@"ValueSourceTypes", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (!IsSelectionListTypeValid(_dataType, _validValuesEmbeddedList.DataType))
                        {
                            errorDetails = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_EmbeddedValueListTypeError"), _dataType.ToString(), _validValuesEmbeddedList.DataType.ToString());
                            brokenRules.Add(CreateBrokenRule(@"ValueSourceTypes", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Applies the rules for the current default source. Internal defaults are checked as an
        /// expression, as empty, or value by value. FileName and None defaults are not checked.
        /// </summary>
        private void ValidateDefaultDefinition(List<BrokenRule> brokenRules)
        {
            string errorDetails;
            string propertyInError = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_PropertyInError"), _name, @"Default value");

            switch (_defaultValueSourceType)
            {
                case ValueSourceType.Internal:
                    {
                        // The expression branch wins even when the text is empty. The expression
                        // is parsed through a design value built from the original's default-value
                        // object, and a non-empty message is an error.
                        if (_useInternalExpression)
                        {
                            errorDetails = _originalParameter.DefaultValue.CreateDesignValue(_defaultValueInternal, _dataType).ValidateExpression();
                            if (!string.IsNullOrEmpty(errorDetails))
                            {
                                brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                            }
                        }
                        else if (String.IsNullOrEmpty(_defaultValueInternal))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DefaultNoValueEntered");
                            brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (_isMultiValue)
                        {
                            // Each part of a multi-value default is checked on its own, so several
                            // bad parts each add an error.
                            var values = ValuePersistenceHelper.SplitMultiValueString(_defaultValueInternal);
                            foreach (var value in values)
                            {
                                ValidateDefaultValue(value, brokenRules, propertyInError);
                            }
                        }
                        else
                        {
                            ValidateDefaultValue(_defaultValueInternal, brokenRules, propertyInError);
                        }

                        break;
                    }

                case ValueSourceType.StandardValueList:
                    {
                        if (_selectedDefaultValueList == null)
                        {
                            errorDetails = String.IsNullOrEmpty(_selectedDefaultValueListName)
                                ? ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListNoSelection")
                                : string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListUnknownError"), _selectedDefaultValueListName);
                            brokenRules.Add(CreateBrokenRule(@"DefaultValueList", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (!IsSelectionListTypeValid(_dataType, _selectedDefaultValueList.ValueType))
                        {
                            errorDetails = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueListTypeError"), _dataType.ToString(), _selectedDefaultValueList.ValueType.ToString());
                            brokenRules.Add(CreateBrokenRule(@"DefaultValueList", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (_selectedDefaultValue == null)
                        {
                            errorDetails = String.IsNullOrEmpty(_selectedDefaultValueKey)
                                ? ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DefaultNoValueSelected")
                                : String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_StandardValueMissingError"), _selectedDefaultValueKey, _selectedDefaultValueListName);
                            brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }

                case ValueSourceType.DataSet:
                    {
                        if (string.IsNullOrEmpty(_defaultValueDataSetName))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetNoDataSetSelected");
                            brokenRules.Add(CreateBrokenRule(@"DefaultDataSetName", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (string.IsNullOrEmpty(_defaultValueValueField))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetNoValueFieldSelected");
                            brokenRules.Add(CreateBrokenRule(@"ValueField", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (_dataType != TypeCode.String && DefaultFieldTypeCode != _dataType)
                        {
                            errorDetails = String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DataSetFieldTypeError"), _dataType.ToString(), _defaultValueValueField);
                            brokenRules.Add(CreateBrokenRule(@"ValueField", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }

                case ValueSourceType.EmbeddedValueList:
                    {
                        if (_defaultValueEmbeddedList == null || string.IsNullOrEmpty(_defaultValueEmbeddedListName))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_EmbeddedValueListNoSelection");
                            brokenRules.Add(CreateBrokenRule(@"DefaultValueList", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (!IsSelectionListTypeValid(_dataType, _defaultValueEmbeddedList.DataType))
                        {
                            errorDetails = string.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_EmbeddedValueListTypeError"), _dataType.ToString(), _defaultValueEmbeddedList.DataType.ToString());
                            brokenRules.Add(CreateBrokenRule(@"DefaultValueList", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }
                        else if (string.IsNullOrEmpty(_defaultValueEmbeddedValueName))
                        {
                            errorDetails = ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DefaultNoValueSelected");
                            brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// When the select-from source is Internal or StandardValueList, the value must equal the
        /// comparison string of some candidate. Otherwise it only has to fit the type. For example,
        /// with internal values 1 and 2 (Int32), a default of 3 is not found.
        /// </summary>
        private void ValidateDefaultValue(string value, List<BrokenRule> brokenRules, string propertyInError)
        {
            if (_selectFromValuesSourceType == ValueSourceType.Internal || _selectFromValuesSourceType == ValueSourceType.StandardValueList)
            {
                bool found = false;
                foreach (var validValue in _selectFromValuesForDefaultMap.Values)
                {
                    // For standard-list candidates the comparison string is the entry's Name, so
                    // defaults drawn from such lists are held as keys.
                    if (value == GetValueOrKeyString(validValue.DataValue))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    string errorDetails = String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DefaultNotInListFormat"), value);
                    brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
                }
            }
            else if (!ValuePersistenceHelper.IsValidDataForType(value, _dataType, _isNullable, _allowBlank))
            {
                string errorDetails = String.Format(ReportingResourceHelper.GetResourceString(@"ReportParameter_Error_DefaultValueTypeErrorFormat"), _dataType.ToString(), value);
                brokenRules.Add(CreateBrokenRule(@"DefaultValue", @"ReportParameter_Error_ValueType", propertyInError, errorDetails));
            }
        }
        #endregion // Private Methods

        #region Persist 

        /// <summary>
        /// Writes the edited values back into the original DesignReportParameter and returns it.
        /// </summary>
        internal DesignReportParameter UpdateDesignReportParameter()
        {
            // Writes into the same object the model was built from; no copy is made. Scalar
            // settings come first, then the three sources.
            _originalParameter.Name = _name;

            _originalParameter.DataType = _dataType;

            _originalParameter.Prompt = _prompt;
            // The sort order is written back only for shared parameters; for others the edited
            // value is discarded.
            if (_originalParameter.IsShared)
            {
                _originalParameter.SortOrder = _sortOrder;
            }

            _originalParameter.IsNullable = _isNullable;
            _originalParameter.AllowBlank = _allowBlank;
            _originalParameter.InputRequired = _inputRequired;
            // PromptWhenEmpty is forced to false when the parameter cannot be empty. For example,
            // a non-nullable Int32 parameter always persists false here.
            _originalParameter.PromptWhenEmpty = CanParameterBeEmpty ? _promptWhenEmpty : false;
            _originalParameter.IsMultiValue = _isMultiValue;
            // The raw flag is written, not the String-only IsMultiLine getter.
            _originalParameter.IsMultiLine = _isMultiLine;
            _originalParameter.IsPublic = _isPublic;
            _originalParameter.IsAllowedForPrinterOutput = _isAllowedForPrinterOutput;
            _originalParameter.IsAllowedForFileOutput = _isAllowedForFileOutput;
            _originalParameter.IsAllowedForEmailOutput = _isAllowedForEmailOutput;

            _originalParameter.IsUsedInQuery = _isUsedInQuery;

            TransferSelectFromData();
            TransferDefaultData();
            TransferControllerData();

            return _originalParameter;
        }

        /// <summary>
        /// For the chosen source, clears the stored data of every other source, then writes the
        /// chosen one. The source type itself is written last, whatever the case taken.
        /// </summary>
        private void TransferSelectFromData()
        {
            switch (_selectFromValuesSourceType)
            {
                case ValueSourceType.DataSet:
                    {
                        ClearValidValuesInternal();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();
                        ClearValidValuesEmbeddedList();

                        _originalParameter.ValidValues.DataSetReference.DataSetName = ValidValuesDataSetName;
                        _originalParameter.ValidValues.DataSetReference.LabelField = ValidValuesDisplayField;
                        _originalParameter.ValidValues.DataSetReference.ValueField = ValidValuesValueField;
                        _originalParameter.ValidValues.DataSetReference.ReturnDistinctValues = UseDistinctDataSetValidValues;
                        _originalParameter.ValidValues.DataSetReference.SortOrder = ValidValuesDataSetSortOrder;

                        break;
                    }

                case ValueSourceType.Internal:
                    {
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();
                        ClearValidValuesEmbeddedList();

                        // Rebuilds the stored values from the edited list, converting each typed
                        // value back to text.
                        _originalParameter.ValidValues.ParameterValues.Clear();
                        foreach (var namedValue in _internalValidValues)
                        {
                            string stringValue = ValuePersistenceHelper.ObjectToString(namedValue.Value, _dataType);
                            var designValue = _originalParameter.ValidValues.CreateValidValue(namedValue.Name, stringValue, _dataType);
                            _originalParameter.ValidValues.ParameterValues.Add(designValue);
                        }

                        break;
                    }

                case ValueSourceType.StandardValueList:
                    {
                        ClearValidValuesInternal();
                        ClearValidValuesDataSet();
                        ClearValidValuesFileNameListReference();
                        ClearValidValuesEmbeddedList();

                        // When no data source name is found for the list, the existing reference
                        // is left as it was loaded, neither updated nor cleared.
                        string dataSourceName = _viewModel.GetSelectionListDataSourceName(_selectedValidValueList);
                        if (!string.IsNullOrEmpty(dataSourceName))
                        {
                            _originalParameter.ValidValues.StandardValueListReference.Update(dataSourceName, _selectedValidValueList, _validValueListConfiguration);
                        }

                        break;
                    }

                case ValueSourceType.FileName:
                    {
                        ClearValidValuesInternal();
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesEmbeddedList();

                        // Re-applies the three edited fields to the working copy before copying it
                        // into the original reference.
                        _validValuesFileNameReference.Folder = _validValuesFileNameFolder;
                        _validValuesFileNameReference.UseWindowsSelectMode = _validValuesFileNameUseWindowsSelectMode;
                        _validValuesFileNameReference.NameFilter = _validValuesFileNameNameFilter;
                        _originalParameter.ValidValues.FileNameListReference.UpdateFrom(_validValuesFileNameReference);

                        break;
                    }

                case ValueSourceType.EmbeddedValueList:
                    {
                        ClearValidValuesInternal();
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();

                        _originalParameter.ValidValues.EmbeddedListName = _validValuesEmbeddedListName;

                        break;
                    }

                // With no source, every kind of stored select-from data is cleared.
                case ValueSourceType.None:
                    {
                        ClearValidValuesInternal();
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();
                        ClearValidValuesEmbeddedList();

                        break;
                    }
            }

            _originalParameter.ValidValues.ValuesSourceType = _selectFromValuesSourceType;
        }

        private void ClearValidValuesInternal()
        {
            _originalParameter.ValidValues.ParameterValues.Clear();
        }

        private void ClearValidValuesStandardListReference()
        {
            _originalParameter.ValidValues.StandardValueListReference.Clear();
        }

        private void ClearValidValuesFileNameListReference()
        {
            _originalParameter.ValidValues.FileNameListReference.Clear();
        }

        private void ClearValidValuesDataSet()
        {
            _originalParameter.ValidValues.DataSetReference.Clear();
        }

        private void ClearValidValuesEmbeddedList()
        {
            _originalParameter.ValidValues.EmbeddedListName = string.Empty;
        }

        /// <summary>
        /// Writes the default source type and its data. An Internal default with empty text is
        /// stored as type None, but the switch below still takes the Internal branch and writes the
        /// empty text into the first value entry.
        /// </summary>
        private void TransferDefaultData()
        {
            if (_defaultValueSourceType == ValueSourceType.Internal)
            {
                if (String.IsNullOrEmpty(_defaultValueInternal))
                {
                    _originalParameter.DefaultValue.ValueSourceType = ValueSourceType.None;
                }
                else
                {
                    _originalParameter.DefaultValue.ValueSourceType = ValueSourceType.Internal;
                }
            }
            else
            {
                // FileName has no case in the switch below, so for it only the type is written and
                // the other stored sources are kept.
                _originalParameter.DefaultValue.ValueSourceType = _defaultValueSourceType;
            }

            switch (_defaultValueSourceType)
            {
                case ValueSourceType.DataSet:
                    {
                        ClearDefaultStaticValues();
                        ClearDefaultStandardListValue();
                        ClearDefaultValueEmbeddedList();

                        _originalParameter.DefaultValue.DataSetReference.DataSetName = DefaultValueDataSetName;
                        _originalParameter.DefaultValue.DataSetReference.ValueField = DefaultValueValueField;
                        break;
                    }

                case ValueSourceType.Internal:
                    {
                        ClearDefaultValueDataSet();
                        ClearDefaultStandardListValue();
                        ClearDefaultValueEmbeddedList();

                        // Reuses the first stored value, or adds one when there is none. The whole
                        // default, multi-value included, goes into that single expression.
                        var designValue = (_originalParameter.DefaultValue.Values?.Count ?? 0) == 0 ? _originalParameter.DefaultValue.AddDefaultValue() : _originalParameter.DefaultValue.Values[0];
                        designValue.Expression = _defaultValueInternal;

                        break;
                    }

                case ValueSourceType.StandardValueList:
                    {
                        ClearDefaultStaticValues();
                        ClearDefaultValueDataSet();
                        ClearDefaultValueEmbeddedList();

                        // As for the select-from list, nothing is written when no data source name
                        // is found.
                        string dataSourceName = _viewModel.GetSelectionListDataSourceName(_selectedDefaultValueList);
                        if (!string.IsNullOrEmpty(dataSourceName))
                        {
                            _originalParameter.DefaultValue.StandardValueListReference.Update(dataSourceName, _selectedDefaultValueList, _defaultValueListConfiguration);
                            _originalParameter.DefaultValue.SelectedStandardValueKey = _selectedDefaultValueKey;
                        }

                        break;
                    }

                case ValueSourceType.EmbeddedValueList:
                    {
                        ClearDefaultStaticValues();
                        ClearDefaultValueDataSet();
                        ClearDefaultStandardListValue();

                        _originalParameter.DefaultValue.EmbeddedListName = _defaultValueEmbeddedListName;
                        _originalParameter.DefaultValue.EmbeddedListValueName = _defaultValueEmbeddedValueName;

                        break;
                    }

                // With no default source, all stored default data is cleared.
                case ValueSourceType.None:
                    {
                        ClearDefaultStaticValues();
                        ClearDefaultValueDataSet();
                        ClearDefaultStandardListValue();
                        ClearDefaultValueEmbeddedList();

                        break;
                    }
            }
        }

        private void ClearDefaultStaticValues()
        {
            _originalParameter.DefaultValue.Values.Clear();
        }

        private void ClearDefaultStandardListValue()
        {
            _originalParameter.DefaultValue.StandardValueListReference.Clear();
            // The key is cleared to null, whereas the data-set and embedded fields are cleared to
            // empty strings.
            _originalParameter.DefaultValue.SelectedStandardValueKey = null;
        }

        private void ClearDefaultValueDataSet()
        {
            _originalParameter.DefaultValue.DataSetReference.DataSetName = string.Empty;
            _originalParameter.DefaultValue.DataSetReference.ValueField = string.Empty;
        }

        private void ClearDefaultValueEmbeddedList()
        {
            _originalParameter.DefaultValue.EmbeddedListName = string.Empty;
            _originalParameter.DefaultValue.EmbeddedListValueName = string.Empty;
        }

        /// <summary>
        /// The setting name, set state and hidden-default flag are persisted only for a real
        /// descriptor. Otherwise all three are reset, whatever was edited.
        /// </summary>
        private void TransferControllerData()
        {
            var desc = _selectedControllingSettingDescriptor;

            if (desc != null && desc != _viewModel.NoSettingDescriptor)
            {
                _originalParameter.ControllingSettingName = desc.SettingName;
                _originalParameter.ControllingSettingSetState = _controllingSettingSetState;
                _originalParameter.UseDefaultIfHidden = _useDefaultIfHidden;
            }
            else
            {
                _originalParameter.ControllingSettingName = string.Empty;
                _originalParameter.ControllingSettingSetState = false;
                _originalParameter.UseDefaultIfHidden = false;
            }
        }

        /// <summary>
        /// Joins the names of the current internal values and assigns them through the setter, so
        /// the display change is announced.
        /// </summary>
        private void UpdateDisplayValidValues()
        {
            var displays = new List<string>();
            foreach (var validValue in _internalValidValues)
            {
                displays.Add(validValue.Name);
            }

            DisplayInternalValidValues = ValuePersistenceHelper.MakeMultiValueUserDisplayString(displays);
        }

        /// <summary>
        /// Recomputes the user form of the default after a type change. Only an Internal source
        /// with text produces anything; every other source yields empty text.
        /// </summary>
        private void UpdateDisplayDefaultValue()
        {
            string displayDefaultValue;

            switch (_defaultValueSourceType)
            {
                case ValueSourceType.None:
                    displayDefaultValue = string.Empty;
                    break;

                case ValueSourceType.Internal:
                    {
                        if (string.IsNullOrEmpty(_defaultValueInternal))
                        {
                            displayDefaultValue = string.Empty;
                        }
                        else if (_isMultiValue)
                        {
                            var displays = new List<string>();
                            var values = ValuePersistenceHelper.SplitMultiValueString(_defaultValueInternal);
                            foreach (var value in values)
                            {
                                // Uses StringToObject rather than TryStringToObject, so a value
                                // that does not parse as the new type is handled entirely by that
                                // helper.
                                var internalValue = ValuePersistenceHelper.StringToObject(value, _dataType);
                                displays.Add(ValuePersistenceHelper.ObjectToUserString(internalValue, _dataType));
                            }

                            displayDefaultValue = ValuePersistenceHelper.MakeMultiValueUserDisplayString(displays);
                        }
                        else
                        {
                            var internalValue = ValuePersistenceHelper.StringToObject(_defaultValueInternal, _dataType);
                            displayDefaultValue = ValuePersistenceHelper.ObjectToUserString(internalValue, _dataType);
                        }

                        break;
                    }

                case ValueSourceType.DataSet:
                    displayDefaultValue = string.Empty;
                    break;

                case ValueSourceType.EmbeddedValueList:
                    displayDefaultValue = string.Empty;
                    break;
                case ValueSourceType.FileName:
                default:
                    displayDefaultValue = string.Empty;
                    break;
            }

            // Assigned through the setter, so for single-value parameters the text is converted
            // back into stored form as well.
            DefaultValueInternalUser = displayDefaultValue;
        }

        /// <summary>
        /// Rebuilds the candidate defaults from whichever list the current sources point at. It
        /// then re-selects the default in the new map. For an Internal default with a DataSet,
        /// FileName or None select-from, the old map is kept and nothing is re-selected.
        /// </summary>
        private void UpdateDefaultValidValuesMap()
        {
            bool sourcesSet = false;
            if (_defaultValueSourceType == ValueSourceType.StandardValueList)
            {
                _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();

                // A new empty map is installed first. If the data source name or the list values
                // cannot be found, it stays empty but is still announced.
                if (_viewModel.TryFindSelectionListDataSourceName(_selectedDefaultValueList, out string listName) && _viewModel.TryGetStandardSelectionListValues(listName, _selectedDefaultValueList, _defaultValueListConfiguration, out Dictionary<string, ExternalSelectionListValue> values))
                {
                    foreach (var value in values.Values)
                    {
                        // Keys are display names, so entries that share a display name overwrite
                        // one another and the last one wins.
                        _selectFromValuesForDefaultMap[value.DisplayName] = new ValidParameterValue(value.DisplayName, value);
                    }
                }

                sourcesSet = true;
            }
            else if (_defaultValueSourceType == ValueSourceType.EmbeddedValueList)
            {
                _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();

                if (_defaultValueEmbeddedList != null)
                {
                    foreach (var value in _defaultValueEmbeddedList.GetDesignTimeValues())
                    {
                        // Keyed by value name, which matches the EmbeddedListValueName persisted
                        // for embedded defaults.
                        _selectFromValuesForDefaultMap[value.Name] = new ValidParameterValue(value.Name, value);
                    }
                }
                sourcesSet = true;
            }
            else if (_defaultValueSourceType == ValueSourceType.Internal)
            {
                if (_selectFromValuesSourceType == ValueSourceType.Internal)
                {
                    _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();
                    foreach (var value in InternalValidValues)
                    {
                        // Reads the InternalValidValues property. Keys are the entry names,
                        // matching the names shown in DisplayInternalValidValues.
                        _selectFromValuesForDefaultMap[value.Name] = new ValidParameterValue(value.Name, value);
                    }

                    sourcesSet = true;
                }
                else if (_selectFromValuesSourceType == ValueSourceType.StandardValueList)
                {
                    _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();

                    if (_viewModel.TryFindSelectionListDataSourceName(_selectedValidValueList, out string listName) && _viewModel.TryGetStandardSelectionListValues(listName, _selectedValidValueList, _validValueListConfiguration, out Dictionary<string, ExternalSelectionListValue> values))
                    {
                        foreach (var value in values.Values)
                        {
                            _selectFromValuesForDefaultMap[value.DisplayName] = new ValidParameterValue(value.DisplayName, value);
                        }

                        // Unlike the other branches, sourcesSet stays false when the standard list
                        // cannot be read. The new empty map is then neither announced nor used to
                        // re-select the default.
                        sourcesSet = true;
                    }
                }
                else if (_selectFromValuesSourceType == ValueSourceType.EmbeddedValueList)
                {
                    _selectFromValuesForDefaultMap = new Dictionary<string, ValidParameterValue>();

                    if (_validValuesEmbeddedList != null)
                    {
                        foreach (var value in _validValuesEmbeddedList.GetDesignTimeValues())
                        {
                            _selectFromValuesForDefaultMap[value.Name] = new ValidParameterValue(value.Name, value);
                        }
                    }

                    sourcesSet = true;
                }
            }

            if (sourcesSet)
            {
                OnPropertyChanged(nameof(SelectFromValuesDescriptorsForDefault));

                if (IsMultiValue)
                {
                    // For a multi-value Internal default, candidates named in the current text are
                    // marked and the text is regenerated from the marks. For example, a default of
                    // 1 and 3 against candidates {1, 2} becomes just 1.
                    if (_defaultValueSourceType == ValueSourceType.Internal)
                    {
                        UpdateDefaultValidValueStates(_defaultValueInternal);
                        UpdateMultiValueSelectValues();
                    }
                    else
                    {
                        // Multi-value defaults from a list are re-selected by their single stored
                        // key.
                        UpdateSelectedDefaultValue(_selectedDefaultValueKey);
                    }
                }
                else
                {
                    // An Internal default matches by its stored text; a list default matches by
                    // its key.
                    var valueOrKey = (_defaultValueSourceType == ValueSourceType.Internal) ? _defaultValueInternal : _selectedDefaultValueKey;
                    UpdateSelectedDefaultValue(valueOrKey);
                }
            }
        }

        /// <summary>
        /// Picks the first candidate whose comparison string equals valueOrKey, or null. A null
        /// result leaves the existing key and default text as they were, because the
        /// SelectedDefaultValue setter ignores null.
        /// </summary>
        private void UpdateSelectedDefaultValue(string valueOrKey)
        {
            ValidParameterValue selectedValue = null;

            foreach (var item in _selectFromValuesForDefaultMap.Values)
            {
                if (valueOrKey == GetValueOrKeyString(item.DataValue))
                {
                    selectedValue = item;
                    break;
                }
            }

            SelectedDefaultValue = selectedValue;
        }

        /// <summary>
        /// Maps a parameter type to the list value types it accepts. String accepts any type, Int64
        /// accepts Integer or LongInteger, and Byte, Int16, the unsigned types and Single break out
        /// of the switch to false. For example, Int32 with a LongInteger list is rejected.
        /// </summary>
        private bool IsSelectionListTypeValid(TypeCode parameterType, ExternalListValueType selectionListType)
        {
            switch (parameterType)
            {
                case TypeCode.Byte:
                    break;
                case TypeCode.Boolean:
                    return (selectionListType == ExternalListValueType.Boolean);
                case TypeCode.Int16:
                    break;
                case TypeCode.UInt16:
                    break;
                case TypeCode.Int32:
                    return (selectionListType == ExternalListValueType.Integer);
                case TypeCode.UInt32:
                    break;
                case TypeCode.Int64:
                    return (selectionListType == ExternalListValueType.Integer || selectionListType == ExternalListValueType.LongInteger);
                case TypeCode.UInt64:
                    break;
                case TypeCode.Single:
                    break;
                case TypeCode.Double:
                    return (selectionListType == ExternalListValueType.Float);
                case TypeCode.Decimal:
                    return (selectionListType == ExternalListValueType.Decimal);
                case TypeCode.DateTime:
                    return (selectionListType == ExternalListValueType.DateTime);
                case TypeCode.String:
                    return true;
                default:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Same mapping for embedded lists. Int64 accepts Int32 or Int64 lists, while Int32 needs
        /// exactly Int32.
        /// </summary>
        private bool IsSelectionListTypeValid(TypeCode parameterType, Reporting.ReportEngine.Core.ConfigurationDataType embeddedListType)
        {
            switch (parameterType)
            {
                case TypeCode.Byte:
                    break;
                case TypeCode.Boolean:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Boolean);
                case TypeCode.Int16:
                    break;
                case TypeCode.UInt16:
                    break;
                case TypeCode.Int32:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Int32);
                case TypeCode.UInt32:
                    break;
                case TypeCode.Int64:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Int32 || embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Int64);
                case TypeCode.UInt64:
                    break;
                case TypeCode.Single:
                    break;
                case TypeCode.Double:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Double);
                case TypeCode.Decimal:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.Decimal);
                case TypeCode.DateTime:
                    return (embeddedListType == Reporting.ReportEngine.Core.ConfigurationDataType.DateTime);
                case TypeCode.String:
                    return true;
                default:
                    return false;
            }

            return false;
        }

        /// <summary>
        /// For multi-value defaults drawn from candidates, marks every candidate whose comparison
        /// string appears in the default text. It never unmarks, so earlier marks survive. A value
        /// matches at most one candidate, the first found.
        /// </summary>
        private void UpdateDefaultValidValueStates(string currentDefaultValue)
        {
            if (_isMultiValue && UseStandardValuesForDefault)
            {
                var parsedValues = ValuePersistenceHelper.SplitMultiValueString(currentDefaultValue);
                if (parsedValues != null && parsedValues.Count() > 0)
                {
                    var chosenValues = new List<string>();
                    foreach (var value in parsedValues)
                    {
                        foreach (string key in _selectFromValuesForDefaultMap.Keys)
                        {
                            var validValue = _selectFromValuesForDefaultMap[key];
                            if (value == GetValueOrKeyString(validValue.DataValue))
                            {
                                validValue.IsValueUsed = true;
                                chosenValues.Add(key);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Typed value as stored text, falling back to the value's own ToString. Any type other
        /// than the two handled gives an empty string.
        /// </summary>
        private string GetValueString(object dataValue)
        {
            if (dataValue is NamedSelectFromValue namedValue)
            {
                return ValuePersistenceHelper.TryObjectToString(namedValue.Value, _dataType, out string value) ? value : namedValue.Value?.ToString();
            }
            else if (dataValue is ExternalSelectionListValue externalValue)
            {
                return ValuePersistenceHelper.TryObjectToString(externalValue.Value, _dataType, out string value) ? value : externalValue.Value?.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Comparison string for candidates and stored defaults: the stored text of the typed value
        /// for internal entries, but the Name (key) for external list entries. Anything else gives
        /// an empty string, so it can only match an empty default.
        /// </summary>
        private string GetValueOrKeyString(object dataValue)
        {
            if (dataValue is NamedSelectFromValue namedValue)
            {
                return ValuePersistenceHelper.TryObjectToString(namedValue.Value, _dataType, out string value) ? value : namedValue.Value?.ToString();
            }
            else if (dataValue is ExternalSelectionListValue externalValue)
            {
                return externalValue.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// The key is defined only for external list entries; every other candidate gives an empty
        /// key.
        /// </summary>
        private string GetSelectionListValueKey(ValidParameterValue selectedDefaultValue)
        {
            if (selectedDefaultValue.DataValue is ExternalSelectionListValue externalValue)
            {
                return externalValue.Name;
            }

            return string.Empty;
        }

        #endregion // Persist
    }
}
