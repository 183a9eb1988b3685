/*
 * Backs the WPF dialog that edits report parameters: either the non-shared parameters of one
 * report or report block, or the shared parameter definitions stored in the parameter definition
 * repository. The selected parameter's source settings (default value, valid values and
 * controlling setting) live in view model fields. The CurrentParameter setter loads them, and
 * UpdateCurrentParameterFromViewModel writes them back whenever the selection changes or OK is
 * pressed. OK runs Validate, which collects broken rules over every parameter. Only when no errors
 * result does it close the dialog and call CommitChanges, which either swaps the edited copies
 * into the owning DesignReportParameters or inserts, updates and deletes repository entities.
 * Standard selection lists come from the owning report and are resolved by id, or by display name
 * for legacy references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Report;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;

using LormeNix.Reporting.BusinessExceptions;

using LormeNix.Reporting.BusinessLogic;

using LormeNix.Reporting.BusinessManagers.ReportDefinitions;

using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Layout;
using LormeNix.Reporting.ComposerModel.Util;
using LormeNix.Reporting.ComposerModel.Util.Handlers;

using LormeNix.Reporting.Controls;

using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Delta;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Serialization;
using LormeNix.Reporting.DesignerModel.Wrappers;

using LormeNix.Reporting.Helper;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;

using LormeNix.Reporting.Resources;

using LormeNix.Reporting.SystemHelper;

using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

using LormeNix.Reporting.ViewModel.Viewer;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Works in one of two modes fixed at construction: the first constructor edits a report's own
    /// parameters, and the parameterless one edits shared definitions. Many members branch on
    /// _isEditingCommonParameters, and fields such as _originalParameters, _ownerReport and
    /// _dataSets stay null in the shared mode.
    /// </summary>
    internal class ReportParametersViewModel : BaseViewModel<ReportDefinition>
    {
        // -----------------------------------------------
        #region Construction

        public ReportParametersViewModel(DesignReportParameters parameters)
            : base(_validationEntity, EditMode.Edit)
        {
            // The title and help context set here are replaced further down when the parent report
            // turns out to be a report block.
            _title = ReportingResourceHelper.GetResourceString("ReportParameters_ReportTitle");
            _helpContext = "Report";
            _isEditingCommonParameters = false;

            // Kept so CommitChanges can remove the originals from it and add the edited copies.
            // _ownerReport comes from its DesignParent and is null when that parent is not a
            // DesignReport.
            _originalParameters = parameters;
            _ownerReport = parameters.DesignParent as DesignReport;

            // initialise the data types list
            _allowedDataTypes = new ObservableCollection<KeyValuePair<TypeCode, string>>();
            // Runs before _isEditingBlockParameters and the current parameter are known, so every
            // mapped type is allowed at this point. This call and the standard list loading below
            // must both come before the first parameter is selected, because the CurrentParameter
            // setter refreshes this list and builds the value source types, which read
            // _standardSelectionListsMap.
            RefreshAllowedDataTypes();

            // create collection of standard value keys
            _defaultValueListKeys = new ObservableCollection<ExternalSelectionListValue>();

            // list of standard value lists
            UpdateStandardSelectionLists();

            // define the list of available sort orders
            _availableSortOrders = EnumHelper<DataSetReferenceSortOrder>.GetDisplayList("{1}_{0}", false);

            // populate the parameters
            _parameters = new ObservableCollection<DesignReportParameter>();
            // Records the original, non-shared parameter objects. CommitChanges removes each of
            // these from _originalParameters before adding back whatever _parameters then holds,
            // so parameters deleted in the dialog simply disappear.
            _changedParameters = new List<DesignReportParameter>();
            foreach (var parameter in _originalParameters.Items)
            {
                // Shared parameters are neither cloned nor listed, so CommitChanges leaves them
                // untouched in _originalParameters.
                if (!parameter.IsShared)
                {
                    // Edits go to the clone, while the original is kept in _changedParameters for
                    // removal at commit.
                    var clone = parameter.Clone() as DesignReportParameter;
                    _changedParameters.Add(parameter);
                    _parameters.Add(clone);
                }
            }

            // identify any available data sets
            var parent = parameters.DesignParent;
            // Searches the parent for data set definitions. When the parent is a DesignReport, its
            // report-block flag and definitions are taken, and a non-null definitions object ends
            // the loop. A null parent skips the search and leaves _dataSets null.
            while (_dataSets == default(DesignDataSetDefinitions) && parent != default(BaseDesignItem))
            {
                var grandParent = parent as DesignReport;
                if (grandParent != default(DesignReport))
                {
                    // Block mode restricts private parameters to String and Boolean, both in
                    // RefreshAllowedDataTypes and in Validate.
                    _isEditingBlockParameters = grandParent.IsReportBlock;
                    _dataSets = grandParent.DataSetDefinitions;
                }
            }

            // update the title if we are editing block parameters
            if (_isEditingBlockParameters)
            {
                // Block parameters get their own title and help context key in place of the report
                // ones.
                _title = ReportingResourceHelper.GetResourceString("ReportParameters_BlockTitle");
                _helpContext = "Block";
            }

            // define the initial selected parameter
            CurrentParameter = _parameters.Count > 0 ? _parameters[0] : null;

            // define the controlling setting definitions
            DefineControllingSettings(parent as DesignReport);
            // The two set-state entries are fixed true and false labels. The call just before this
            // relies on CurrentParameter already holding the first parameter, because it reads
            // that parameter's ControllingSettingName to pick the initial selection; the setter's
            // own lookup ran before any descriptors existed.
            DefineControllingSettingsStates();

            // initialise the commands
            InitialiseCommands();
        }

        /// <summary>
        /// Shared-definition mode builds its parameters from the repository rather than from a
        /// report. It has no owning report, data sets or standard lists, and its changes are
        /// written back to the repository on commit.
        /// </summary>
        public ReportParametersViewModel()
            : base(_validationEntity, EditMode.Edit)
        {
            _title = ReportingResourceHelper.GetResourceString("ReportParameters_SharedTitle");
            _helpContext = "Shared";
            // Drives IsValueSourceTypeAllowed to hide standard lists and data sets, and makes
            // CreateNewParameter and CommitChanges work against the repository.
            _isEditingCommonParameters = true;
            _isEditingBlockParameters = false;
            _originalParameters = null;

            // this is a list of the original entities, we will delete any orphans
            _originalEntities = new HashSet<ReportParameterDefinition>();

            // this is a list of the changed parameters
            _changedParameters = new List<DesignReportParameter>();

            // load the parameter definition entities
            var designParameters = new List<DesignReportParameter>();
            // Loaded with no current parameter, so every type is kept. _defaultValueListKeys stays
            // empty because standard lists are not offered in this mode.
            _allowedDataTypes = new ObservableCollection<KeyValuePair<TypeCode, string>>();
            RefreshAllowedDataTypes();
            _defaultValueListKeys = new ObservableCollection<ExternalSelectionListValue>();

            // This repository is both the source and the destination in shared mode. The same
            // manager is fetched again in DefineControllingSettings, CommitChanges and
            // UpdateParameterEntity.
            var repository = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
            foreach (ReportParameterDefinition parameterDefinition in repository.GetAllParameterDefinitions())
            {
                // Only active, non-fixed entries flagged as parameter definitions are editable.
                // The others are not shown and, because they are not in _originalEntities, are not
                // deleted on commit.
                if (parameterDefinition.IsActive && !parameterDefinition.Fixed && parameterDefinition.IsParameterDefinition)
                {
                    DesignReportParameter parameter = new DesignReportParameter(parameterDefinition);
                    parameter.RdlReportParameter.Id = parameterDefinition.Id;
                    designParameters.Add(parameter);
                    // Every loaded entity starts in this set. CommitChanges removes those still
                    // present in _parameters and deletes the rest.
                    _originalEntities.Add(parameterDefinition);
                }
            }

            // sort the parameters by their sort order and store
            designParameters.Sort(DesignReportParameter.CompareBySortOrder);
            // Sorted before wrapping so the list shows the stored order.
            // UpdateSharedParametersSortOrder later rewrites SortOrder from the list position.
            _parameters = new ObservableCollection<DesignReportParameter>(designParameters);

            // define the initial selected parameter
            CurrentParameter = _parameters.Count > 0 ? _parameters[0] : null;

            // define the controlling setting definitions
            DefineControllingSettings(null);
            // No report is passed, so only shared setting definitions are offered. The call after
            // this needs the 'no setting' entry that DefineControllingSettings creates, so the
            // order must stay.
            DefineControllingSettingsStates();

            // clear any parameters whose controlling setting is the 'no setting' entry
            UpdateInvalidParameterControllingSettings();

            // initialise the commands
            InitialiseCommands();
        }

        #endregion
        // -----------------------------------------------
        #region Public members

        #region Properties

        public string Title
        {
            // Resource text chosen at construction for report, block or shared mode.
            get { return _title; }
        }

        public ObservableCollection<DesignReportParameter> Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Null in shared-definition mode.
        /// </summary>
        public DesignReportParameters OriginalParameters
        {
            get { return _originalParameters; }
        }

        /// <summary>
        /// Changing the selection first writes the view model's source fields back into the
        /// outgoing parameter, then reloads those fields from the incoming one. Assigning the same
        /// object does nothing, so nothing is saved or reloaded.
        /// </summary>
        public DesignReportParameter CurrentParameter
        {
            get { return _currentParameter; }
            set
            {
                if (_currentParameter != value)
                {
                    // update the existing parameter first
                    UpdateCurrentParameterFromViewModel();

                    // now process the incoming parameter
                    _currentParameter = value;
                    // With no parameter selected, every source field is reset to an empty state so
                    // the editors show nothing.
                    if (_currentParameter == default(DesignReportParameter))
                    {
                        DefaultValueSourceType = ValueSourceType.None;
                        SelectFromValuesSourceType = ValueSourceType.None;

                        DefaultValueDataSetName = String.Empty;
                        DefaultValueValueField = String.Empty;
                        // Cleared through the field here; the assignment of
                        // SelectedDefaultValueList below also clears it, along with the key list,
                        // when the list changes.
                        _defaultValueListConfiguration = default(string);
                        SelectedDefaultValueList = default(IExternalSelectionList);
                        SelectedDefaultValueKey = String.Empty;

                        _validValueListConfiguration = default(string);
                        SelectedValidValueList = default(IExternalSelectionList);
                        ValidValuesDataSetName = String.Empty;
                        ValidValuesValueField = String.Empty;
                        ValidValuesDisplayField = String.Empty;
                        ValidValuesAsString = String.Empty;
                        ValidValuesFileNameList = default(DesignFileNameListReference);

                        SelectedControllingSettingDescriptor = _noSettingDescriptor;
                        SelectedControllingSettingSetState = false;
                    }
                    else
                    {
                        // Re-applies ValueSourceTypeFilter now that the data type may differ, so
                        // the file name option appears only for String parameters. On first use
                        // this also builds the cached list.
                        ValueSourceTypes.Refresh();

                        // update the default value
                        DefaultValueSourceType = _currentParameter.DefaultValue.ValueSourceType;
                        SelectFromValuesSourceType = _currentParameter.ValidValues.ValuesSourceType;

                        // The source types were copied just above, and the block below tests
                        // DefaultValueSourceType to decide whether to load keys.
                        DefaultValueDataSetName = _currentParameter.DefaultValue.DataSetReference.DataSetName;
                        DefaultValueValueField = _currentParameter.DefaultValue.DataSetReference.ValueField;
                        // Set through the field rather than the setter, which would clear the
                        // configuration and key. The configuration is read next, and
                        // UpdateAvailableDefaultValues needs both.
                        _selectedDefaultValueList = GetSelectionListFromReference(_currentParameter.DefaultValue.StandardValueListReference);
                        _defaultValueListConfiguration = _currentParameter.DefaultValue.StandardValueListReference.ConfigurationString;
                        // Keys are fetched only when the default comes from a standard list, and
                        // the stored key is applied after the key list has been filled.
                        if (DefaultValueSourceType == ValueSourceType.StandardValueList)
                        {
                            UpdateAvailableDefaultValues();
                            SelectedDefaultValueKey = _currentParameter.DefaultValue.SelectedStandardValueKey;
                        }

                        // update the valid values
                        SelectedValidValueList = GetSelectionListFromReference(_currentParameter.ValidValues.StandardValueListReference);
                        // Must follow the SelectedValidValueList assignment, whose setter clears
                        // _validValueListConfiguration on a change. Swapping the two lines would
                        // lose the stored configuration.
                        _validValueListConfiguration = _currentParameter.ValidValues.StandardValueListReference.ConfigurationString;
                        ValidValuesDataSetName = _currentParameter.ValidValues.DataSetReference.DataSetName;
                        ValidValuesValueField = _currentParameter.ValidValues.DataSetReference.ValueField;
                        ValidValuesDisplayField = _currentParameter.ValidValues.DataSetReference.LabelField;
                        UseDistinctDataSetValidValues = _currentParameter.ValidValues.DataSetReference.ReturnDistinctValues;
                        ValidValuesDataSetSortOrder = _currentParameter.ValidValues.DataSetReference.SortOrder;
                        ValidValuesFileNameList = _currentParameter.ValidValues.FileNameListReference;

                        // Looks up the parameter's ControllingSettingName among the descriptors,
                        // falling back to the 'no setting' entry. The set state has no field of
                        // its own, so only a notification is raised for it.
                        SelectedControllingSettingDescriptor = FindSettingDescriptor();
                        OnPropertyChanged("SelectedControllingSettingSetState");

                        // Builds the comma-separated label text for internally entered valid
                        // values. The property-changed handler is then attached, and
                        // UpdateCurrentParameterFromViewModel detaches it on the next change, so
                        // only the selected parameter is listened to.
                        UpdateValidValuesAsString();

                        // handle property changed events
                        _currentParameter.PropertyChanged += OnCurrentParameterPropertyChanged;
                    }

                    // ensure the allowed data types are updated
                    RefreshAllowedDataTypes();

                    // update the UI
                    OnNonEntityPropertyChanged("SelectedDefaultValueList");
                    // These properties are computed from the current parameter and have no backing
                    // field, so each one is raised explicitly.
                    OnNonEntityPropertyChanged("StaticDefaultValue");
                    OnNonEntityPropertyChanged("SelectedDataType");
                    OnNonEntityPropertyChanged("IsMultiValueAvailable");
                    OnNonEntityPropertyChanged("IsStringParameter");
                    OnNonEntityPropertyChanged("CanParameterBeEmpty");
                    OnNonEntityPropertyChanged("CurrentParameter");
                }
            }
        }

        /// <summary>
        /// Null in shared mode and whenever no parent report supplied definitions.
        /// </summary>
        public DesignDataSetDefinitions DataSets
        {
            get { return _dataSets; }
        }

        /// <summary>
        /// Null in shared mode, where it is never assigned.
        /// </summary>
        public IList<NamedSelectFromValue> AvailableSortOrders
        {
            get { return _availableSortOrders; }
        }

        public ObservableCollection<KeyValuePair<TypeCode, string>> DataTypes
        {
            get { return _allowedDataTypes; }
        }

        /// <summary>
        /// Reads and writes the current parameter's type. With nothing selected it reports String,
        /// which ValueSourceTypeFilter then treats as allowing the file name option.
        /// </summary>
        public TypeCode SelectedDataType
        {
            get
            {
                if (CurrentParameter != null)
                {
                    return CurrentParameter.DataType;
                }

                return TypeCode.String;
            }
            set
            {
                // Ignored when no parameter is selected or the type is unchanged.
                if (CurrentParameter != null && CurrentParameter.DataType != value)
                {
                    // update the type of the parameter, this will update the string wrappers to use the correct expression type
                    CurrentParameter.DataType = value;

                    // for a Boolean we always override the is multi-value to false, as there can only be two possible values
                    if (CurrentParameter.DataType == TypeCode.Boolean)
                    {
                        // Example: switching a multi-value Int32 parameter to Boolean turns
                        // multi-value off. Switching back to Int32 does not turn it on again.
                        CurrentParameter.IsMultiValue = false;
                    }

                    // now update the default values
                    foreach (DesignValue stringWrapper in CurrentParameter.DefaultValue.Values)
                    {
                        // Existing default expressions are kept but retyped to the new data type.
                        // Validate later calls ValidateExpression on them.
                        stringWrapper.UpdateExpressionType(CurrentParameter.DataType);
                    }

                    // now update the valid values
                    foreach (DesignParameterValue parameterValue in CurrentParameter.ValidValues.ParameterValues)
                    {
                        // The valid values' value expressions are retyped in the same way; their
                        // labels are left as they are.
                        parameterValue.Value.UpdateExpressionType(CurrentParameter.DataType);
                    }

                    // update the UI
                    OnNonEntityPropertyChanged("SelectedDataType");
                    OnNonEntityPropertyChanged("IsMultiValueAvailable");
                    OnNonEntityPropertyChanged("IsStringParameter");
                    OnNonEntityPropertyChanged("CanParameterBeEmpty");
                    // The file name option depends on the type, so the cached source list is
                    // re-filtered.
                    ValueSourceTypes.Refresh();
                }
            }
        }

        public bool IsMultiValueAvailable
        {
            // Boolean parameters cannot be multi-value, matching the setter of SelectedDataType.
            get { return (CurrentParameter != default(DesignReportParameter) && CurrentParameter.DataType != TypeCode.Boolean); }
        }

        /// <summary>
        /// Controlling settings are grouped under their setting categories
        /// </summary>
        public ListCollectionView ControllingSettingDescriptors
        {
            get
            {
                // A new grouped view is created on every read. Grouping by each descriptor's
                // SettingCategory puts report, shared and 'no setting' entries under their own
                // headings.
                if (_controllingSettingDescriptors != null)
                {
                    var collection = new ListCollectionView(_controllingSettingDescriptors)
                                         {
                                             GroupDescriptions = { new PropertyGroupDescription("SettingCategory") }
                                         };

                    return collection;
                }

                return default(ListCollectionView);
            }
        }

        public bool IsVisibilityControlSectionEnabled
        {
            // The 'no setting' entry is inserted only when other descriptors exist, so a count of
            // zero means no Boolean setting is available at all.
            get { return (_controllingSettingDescriptors != default(List<ControllingSettingDescriptor>) && _controllingSettingDescriptors.Count > 0); }
        }

        /// <summary>
        /// The setting which controls the visibility of the report parameter within the print manager
        /// </summary>
        public ControllingSettingDescriptor SelectedControllingSettingDescriptor
        {
            get { return _selectedControllingSettingDescriptor; }
            set
            {
                // Compares by reference. A change also re-evaluates IsControllingSettingsEnabled,
                // which depends on the selection.
                if (_selectedControllingSettingDescriptor != value)
                {
                    _selectedControllingSettingDescriptor = value;

                    OnPropertyChanged("SelectedControllingSettingDescriptor");
                    OnPropertyChanged("IsControllingSettingsEnabled");
                }
            }
        }

        /// <summary>
        /// Returns a flag indicating whether the controlling setting values are editable
        /// </summary>
        public bool IsControllingSettingsEnabled
        {
            get
            {
                // Enabled only when a parameter is selected and a real setting, not the 'no
                // setting' entry, is chosen.
                if (CurrentParameter != null &&
                    _selectedControllingSettingDescriptor != null &&
                    _selectedControllingSettingDescriptor != _noSettingDescriptor)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Two fixed entries, true then false, with localised labels for the set-state choice.
        /// </summary>
        public List<KeyValuePair<String, Boolean>> ControllingSettingSetStates
        {
            get { return _controllingSettingSetStates; }
        }

        /// <summary>
        /// The value of the parameter which forces the visibility of the report parameter within the print manager
        /// </summary>
        public Boolean SelectedControllingSettingSetState
        {
            // Stored on the parameter itself; reads false when nothing is selected.
            get { return CurrentParameter != null && CurrentParameter.ControllingSettingSetState; }
            set
            {
                if (CurrentParameter != null && CurrentParameter.ControllingSettingSetState != value)
                {
                    // update the setting
                    CurrentParameter.ControllingSettingSetState = value;

                    // update the UI
                    OnPropertyChanged("SelectedControllingSettingSetState");
                }
            }
        }

        public bool IsStringParameter
        {
            get { return (CurrentParameter != default(DesignReportParameter) && CurrentParameter.DataType == TypeCode.String); }
        }

        public bool CanParameterBeEmpty
        {
            get
            {
                 // Example: a String parameter with AllowBlank but not IsNullable gives true,
                 // while an Int32 parameter with AllowBlank but not IsNullable gives false.
                 return (CurrentParameter != default(DesignReportParameter) &&
                    (CurrentParameter.IsNullable || ((SelectedDataType == TypeCode.String) && CurrentParameter.AllowBlank))); 
            }
        }

        public bool IsEditingCommonParameters
        {
            get { return _isEditingCommonParameters; }
        }

        /// <summary>
        /// Set from the parent DesignReport's IsReportBlock in the first constructor, and false in
        /// shared mode.
        /// </summary>
        public bool IsEditingBlockParameters
        {
            get { return _isEditingBlockParameters; }
        }
            
        public bool ShowConfigureStandardListsButton
        {
            // Uses the valid-values rule, so the button is hidden in shared mode and when the
            // owning report supplies no standard lists.
            get { return IsValueSourceTypeAllowed(ValueSourceType.StandardValueList, false); }
        }

        public ListCollectionView ValueSourceTypes
        {
            get
            {
                // Built once and cached. Later Refresh calls re-run only ValueSourceTypeFilter;
                // the IsValueSourceTypeAllowed check is applied at build time.
                if (_valueSourceTypes == null)
                {
                    // get the raw data
                    var mapping = ResourceKeys.GetValueSourceTypeTextMapping();

                    // convert to view list suitable for the bindings
                    var combos = new List<ComboBoxItem>();
                    // Each allowed source type becomes a combo item showing its text, with the
                    // enum value in Tag for binding and for the filter.
                    foreach (KeyValuePair<ValueSourceType, string> map in mapping)
                    {
                        if (IsValueSourceTypeAllowed(map.Key, false))
                        {
                            // rebadge the string
                            ComboBoxItem item = new ComboBoxItem();
                            item.Content = map.Value;
                            item.Tag = map.Key;

                            // add it to the pile
                            combos.Add(item);
                        }
                    }

                    // convert to a view and set the content
                    _valueSourceTypes = new ListCollectionView(combos);
                    _valueSourceTypes.Filter = ValueSourceTypeFilter;
                }

                // get the list of replacement values
                return _valueSourceTypes;
            }
        }

        /// <summary>
        /// Unlike ValueSourceTypes, this view is rebuilt on each read and has no filter. The
        /// default-value rule also excludes FileName.
        /// </summary>
        public ListCollectionView DefaultValueSourceTypes
        {
            get
            {
                // get the raw data
                var mapping = ResourceKeys.GetValueSourceTypeTextMapping();

                // convert to view list suitable for the bindings
                var combos = new List<ComboBoxItem>();
                foreach (KeyValuePair<ValueSourceType, string> map in mapping)
                {
                    if (IsValueSourceTypeAllowed(map.Key, true))
                    {
                        // rebadge the string
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = map.Value;
                        item.Tag = map.Key;

                        // add it to the pile
                        combos.Add(item);
                    }
                }

                // convert to a view and set the content
                return new ListCollectionView(combos);
            }
        }

        /// <summary>
        /// Returns a list of all available standard value lists
        /// </summary>
        public List<IExternalSelectionList> StandardValueLists
        {
            // Flattened from _standardSelectionListsMap by UpdateStandardSelectionLists. It is
            // never assigned in shared mode.
            get { return _standardValueLists; }
            set
            {
                if (_standardValueLists != value)
                {
                    _standardValueLists = value;
                    OnNonEntityPropertyChanged("StandardValueLists");
                }
            }
        }

        /// <summary>
        /// Returns the source of the default value for the parameter
        /// It can be a static value, data set, or standard value list reference
        /// </summary>
        public ValueSourceType DefaultValueSourceType
        {
            get { return _defaultValueSourceType; }
            set
            {
                if (_defaultValueSourceType != value)
                {
                    _defaultValueSourceType = value;
                    OnNonEntityPropertyChanged("DefaultValueSourceType");
                }
            }
        }

        /// <summary>
        /// Returns the static value to use as the default for the parameter
        /// </summary>
        public string StaticDefaultValue
        {
            // Only the first default value is shown. With no values or no parameter, it reads as
            // an empty string.
            get
            {
                string defaultValue = string.Empty;
                if (_currentParameter != null && _currentParameter.DefaultValue.Values.Count > 0)
                {
                    defaultValue = _currentParameter.DefaultValue.Values[0].Expression;
                }

                return defaultValue;
            }
            set
            {
                // Writes straight to the current parameter's default values rather than to a view
                // model field, and is ignored when no parameter is selected.
                if (_currentParameter != null)
                {
                    // clear the default value
                    if (string.IsNullOrEmpty(value))
                    {
                        // An empty or null value removes every default value. When Internal is
                        // chosen, UpdateCurrentParameterFromViewModel later turns that into a None
                        // source type.
                        _currentParameter.DefaultValue.Values.Clear();
                        OnPropertyChanged("StaticDefaultValue");
                    }
                    // else, we have a value to update or create
                    else
                    {
                        DesignValue stringValue;
                        // Example: with three existing values, index 2 and then index 1 are
                        // removed and index 0 is overwritten. With no values, a new one is added.
                        if (_currentParameter.DefaultValue.Values.Count < 1)
                        {
                            // there's no value
                            stringValue = _currentParameter.DefaultValue.AddDefaultValue();
                            // A newly added value is given the parameter's current data type.
                            stringValue.UpdateExpressionType(_currentParameter.DataType);
                        }
                        else
                        {
                            // do not delete all the entries, re-use the first one
                            stringValue = _currentParameter.DefaultValue.Values[0];

                            // remove the other string values - which are irrelevant
                            while (_currentParameter.DefaultValue.Values.Count > 1)
                            {
                                _currentParameter.DefaultValue.Values.RemoveAt(_currentParameter.DefaultValue.Values.Count - 1);
                            }
                        }

                        // ensure the expression is updated
                        if (stringValue.Expression != value)
                        {
                            // Notification is raised only when the text actually changes.
                            stringValue.Expression = value;
                            OnPropertyChanged("StaticDefaultValue");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new standard value list to use as the default
        /// </summary>
        public IExternalSelectionList SelectedDefaultValueList
        {
            get { return _selectedDefaultValueList; }
            set
            {
                // modify to show the default list configuration
                if (_selectedDefaultValueList != value)
                {
                    // A new list invalidates the old configuration and key. Both fields are
                    // cleared directly, bypassing the key setter, before the key list is reloaded
                    // or emptied.
                    _selectedDefaultValueList = value;

                    // clear things out
                    _defaultValueListConfiguration = default(string);
                    _selectedDefaultValueKey = String.Empty;

                    // if we have a list, populate the standard values, otherwise clear down
                    if (value != default(IExternalSelectionList))
                    {
                        // Keys are fetched with the configuration just cleared;
                        // EditDefaultListConfiguration can supply a configuration later.
                        UpdateAvailableDefaultValues();
                    }
                    else
                    {
                        _defaultValueListKeys.Clear();
                        OnNonEntityPropertyChanged("DefaultValueListKeys");
                    }

                    // update the UI
                    OnNonEntityPropertyChanged("SelectedDefaultValueKey");
                    OnNonEntityPropertyChanged("SelectedDefaultValueList");
                }
            }
        }

        /// <summary>
        /// Filled by UpdateAvailableDefaultValues, which clears and refills it in place so bindings
        /// keep the same collection.
        /// </summary>
        public ObservableCollection<ExternalSelectionListValue> DefaultValueListKeys
        {
            get { return _defaultValueListKeys; }
        }

        public string SelectedDefaultValueKey
        {
            get { return _selectedDefaultValueKey; }
            set
            {
                if (_selectedDefaultValueKey != value)
                {
                    _selectedDefaultValueKey = value;
                    OnPropertyChanged("SelectedDefaultValueKey");
                }
            }
        }

        /// <summary>
        /// Changing the name also re-raises DefaultValueDataSet, which is looked up from the name.
        /// </summary>
        public string DefaultValueDataSetName
        {
            get { return _defaultValuesDataSetName; }
            set
            {
                if (_defaultValuesDataSetName != value)
                {
                    _defaultValuesDataSetName = value;
                    OnNonEntityPropertyChanged("DefaultValueDataSetName");
                    OnNonEntityPropertyChanged("DefaultValueDataSet");
                }
            }
        }

        public DesignDataSetDefn DefaultValueDataSet
        {
            get 
            {
                DesignDataSetDefn dataSet;
                // Returns null in shared mode (no data sets), when no name is set, or when no
                // definition has that name.
                if (_dataSets != default(DesignDataSetDefinitions) &&
                    _defaultValuesDataSetName != default(string) &&
                    _dataSets.TryGetByName(_defaultValuesDataSetName, out dataSet))
                {
                    return dataSet;
                }

                return default(DesignDataSetDefn);
            }
        }

        public string DefaultValueValueField
        {
            get { return _defaultValueValueField; }
            set
            {
                if (_defaultValueValueField != value)
                {
                    _defaultValueValueField = value;
                    OnPropertyChanged("DefaultValueValueField");
                }
            }
        }

        /// <summary>
        /// Source of the valid values; it reaches ValidValues.ValuesSourceType only through
        /// UpdateCurrentParameterFromViewModel.
        /// </summary>
        public ValueSourceType SelectFromValuesSourceType
        {
            get { return _selectFromValuesType; }
            set
            {
                if(_selectFromValuesType != value)
                {
                    _selectFromValuesType = value;
                    OnNonEntityPropertyChanged("SelectFromValuesSourceType");
                }
            }
        }

        public IExternalSelectionList SelectedValidValueList
        {
            get { return _selectedValidValueList; }
            set
            {
                if (_selectedValidValueList != value)
                {
                    _selectedValidValueList = value;
                    // Changing the list discards its configuration. Callers that need to keep a
                    // configuration set it again after this setter.
                    _validValueListConfiguration = default(string);
                    OnNonEntityPropertyChanged("SelectedValidValueList");
                }
            }
        }

        /// <summary>
        /// Edited further by BrowseForFolder and ConfigureOpenFileWindow. With nothing selected it
        /// is null, and both commands then do nothing.
        /// </summary>
        public DesignFileNameListReference ValidValuesFileNameList
        {
            get { return _validValuesFileNameList; }
            set
            {
                if (_validValuesFileNameList != value)
                {
                    _validValuesFileNameList = value;
                    OnNonEntityPropertyChanged("ValidValuesFileNameList");
                }
            }
        }

        public string ValidValuesDataSetName
        {
            get { return _validValuesDataSetName; }
            set
            {
                if (_validValuesDataSetName != value)
                {
                    _validValuesDataSetName = value;
                    OnNonEntityPropertyChanged("ValidValuesDataSetName");
                    OnNonEntityPropertyChanged("ValidValuesDataSet");
                }
            }
        }

        /// <summary>
        /// Returns null in shared mode, when no name is set, or when no definition has that name.
        /// </summary>
        public DesignDataSetDefn ValidValuesDataSet
        {
            get 
            {
                DesignDataSetDefn dataSet;
                if (_dataSets != default(DesignDataSetDefinitions) &&
                    _validValuesDataSetName != default(string) &&
                    _dataSets.TryGetByName(_validValuesDataSetName, out dataSet))
                {
                    return dataSet;
                }

                return default(DesignDataSetDefn);
            }
        }

        public string ValidValuesValueField
        {
            get { return _validValuesValueField; }
            set
            {
                if (_validValuesValueField != value)
                {
                    _validValuesValueField = value;
                    OnPropertyChanged("ValidValuesValueField");
                }
            }
        }

        public string ValidValuesDisplayField
        {
            get { return _validValuesDisplayField; }
            set
            {
                if (_validValuesDisplayField != value)
                {
                    _validValuesDisplayField = value;
                    OnPropertyChanged("ValidValuesDisplayField");
                }
            }
        }

        /// <summary>
        /// Display text of the internal valid values, built by UpdateValidValuesAsString. The
        /// values themselves are edited through EditValidValues.
        /// </summary>
        public string ValidValuesAsString
        {
            get { return _validValues; }
            set
            {
                if (value != _validValues)
                {
                    _validValues = value;
                    OnPropertyChanged("ValidValuesAsString");
                }
            }
        }

        public bool UseDistinctDataSetValidValues
        {
            get { return _useDistinctDataSetValidValues; }
            set
            {
                if (_useDistinctDataSetValidValues != value)
                {
                    _useDistinctDataSetValidValues = value;
                    OnPropertyChanged("UseDistinctDataSetValidValues");
                }
            }
        }

        public DataSetReferenceSortOrder ValidValuesDataSetSortOrder
        {
            get { return _validValuesDataSetSortOrder; }
            // Delegates the change check and notification to UpdateProperty.
            set { this.UpdateProperty("ValidValuesDataSetSortOrder", ref _validValuesDataSetSortOrder, value); }
        }

        /// <summary>
        /// One of "Report", "Block" or "Shared", chosen by the constructors.
        /// </summary>
        public string HelpContext
        {
            get { return _helpContext; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Every command is null until InitialiseCommands runs at the end of each constructor.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        public ICommand AddParameterCommand { get; private set; }

        public ICommand DeleteParameterCommand { get; private set; }
        
        public ICommand MoveParameterUpCommand { get; private set; }

        public ICommand MoveParameterDownCommand { get; private set; }

        public ICommand EditDefaultExpressionCommand { get; private set; }

        public ICommand EditDefaultValueListConfigurationCommand { get; private set; }

        public ICommand EditValidValuesCommand { get; private set; }

        public ICommand EditValidValueListConfigurationCommand { get; private set; }

        /// <summary>
        /// Takes "DefaultValue" or "ValidValues" as its parameter to pick which selected list's
        /// provider is opened.
        /// </summary>
        public ICommand ConfigureSelectionListsCommand { get; private set; }
        
        /// <summary>
        /// Raised when the parameter's public flag changes, so the allowed data types can be
        /// narrowed for private block parameters.
        /// </summary>
        public ICommand IsPublicChangedCommand { get; private set; }

        public ICommand BrowseForFolderCommand { get; private set; }

        public ICommand ConfigureOpenFileWindowCommand { get; private set; }

        #endregion

        #region BaseViewModel members

        /// <summary>
        /// Performs the validation rules for the entity and populates the Errors collection
        /// </summary>
        public override void Validate()
        {
            // run the 'default' validation
            base.Validate();

            // check for required values in the parameters
            string propertyInError;
            // Rules are collected into a local list across all parameters and appended to Errors
            // once, after base.Validate has added its own.
            string detailedReason = String.Empty;
            var brokenRules = new List<BrokenRule>();
            // Holds only names that passed every name rule, so duplicates are reported against the
            // first valid occurrence. Example: names A, A, A give NotUnique on the second and
            // third.
            var usedNames = new HashSet<string>();
            // Only the first parameter with a name problem is remembered and selected afterwards.
            // Other kinds of error do not change the selection.
            DesignReportParameter parameterInError = null;
            foreach (DesignReportParameter parameter in _parameters)
            {
                var parameterNameProblems = ValidateParameterName(parameter.Name, usedNames);
                if (parameterNameProblems != default(List<BrokenRule>) && parameterNameProblems.Count > 0)
                {
                    brokenRules.AddRange(parameterNameProblems);
                    if (parameterInError == null)
                    {
                        parameterInError = parameter;
                    }
                }
                else
                {
                    usedNames.Add(parameter.Name);
                }

                // ensure that block parameters are only of the appropriate types
                if (_isEditingBlockParameters && !parameter.IsPublic && (parameter.DataType != TypeCode.String && parameter.DataType != TypeCode.Boolean))
                {
                    // Private block parameters may only be String or Boolean, matching
                    // RefreshAllowedDataTypes; public ones are not restricted.
                    propertyInError = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_PropertyInError"), parameter.Name, "DataType");
                    detailedReason = ReportingResourceHelper.GetResourceString("ReportParameter_Error_BlockParameterType");
                    brokenRules.Add(new BrokenRule(_validationEntity, "DataType", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                }

                // ensure the parameter is available for at least one delivery type
                if (!parameter.IsAllowedForEmailOutput && !parameter.IsAllowedForFileOutput && !parameter.IsAllowedForPrinterOutput)
                {
                    // Raised when the parameter is allowed for none of email, file and printer
                    // output.
                    brokenRules.Add(new BrokenRule(_validationEntity, "AvailableForDeliveryTypes", "ReportParameter_Error_AvailableForDeliveryTypes"));
                }

                // look for errors in the default value
                if (parameter.DefaultValue.IsPopulated)
                {
                    // Only populated defaults are checked, and only for the DataSet, Internal and
                    // StandardValueList sources. Any other source type passes unchecked.
                    switch (parameter.DefaultValue.ValueSourceType)
                    {
                        case ValueSourceType.DataSet:
                            // check the correspond data set has this field and its type is correct
                            propertyInError = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_PropertyInError"), parameter.Name, "ValueField");
                            // The data set field's type must equal the parameter type exactly. For
                            // example, an Int32 field for an Int64 parameter is an error here,
                            // whereas IsSelectionListTypeValid accepts Integer lists for Int64.
                            if (parameter.DefaultValue.DataSetReference.TypeValueField != parameter.DataType)
                            {
                                detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_DataSetFieldTypeError"), parameter.DataType.ToString(), parameter.DefaultValue.DataSetReference.ValueField);
                                brokenRules.Add(new BrokenRule(_validationEntity, "ValueField", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                            }
                            break;

                        case ValueSourceType.Internal:
                            // check the string value can be converted
                            propertyInError = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_PropertyInError"), parameter.Name, "DefaultValue");

                            // Each default value is checked with ValidateExpression. A non-empty
                            // message becomes the reason, giving one rule per failing value.
                            foreach (DesignValue value in parameter.DefaultValue.Values)
                            {
                                detailedReason = value.ValidateExpression();
                                if (!String.IsNullOrEmpty(detailedReason))
                                {
                                    brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                                }
                            }
                            break;

                        case ValueSourceType.StandardValueList:
                            // check the standard value list exists, its type matches and the selected key is valid
                            propertyInError = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_PropertyInError"), parameter.Name, "DefaultValue");
                            string listName = parameter.DefaultValue.StandardValueListReference.ListName;
                            string selectedKey = parameter.DefaultValue.SelectedStandardValueKey;
                            var standardListReference = parameter.DefaultValue.StandardValueListReference;
                            // Resolved against the owning report's lists, by id or by display name
                            // for legacy references.
                            var selectionList = GetSelectionListFromReference(standardListReference);
                            if (selectionList == default(IExternalSelectionList))
                            {
                                // the selection list no longer exists
                                detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueListUnknownError"), listName);
                                brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                            }
                            // else if the selection list type does not match the parameter type
                            else if (!IsSelectionListTypeValid(parameter.DataType, selectionList.ValueType))
                            {
                                detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueListTypeError"), parameter.DataType.ToString(), selectionList.ValueType.ToString());
                                brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                            }
                            // else if the key does not exist
                            else
                            {
                                // Values are fetched through the owning report with the
                                // reference's data source and configuration. A configuration that
                                // now yields no values is also reported as an unknown list.
                                var selectionListValues = _ownerReport.GetStandardSelectFromValues(standardListReference.DataSourceName, selectionList, standardListReference.ConfigurationString);
                                if (selectionListValues == null || selectionListValues.Count == 0)
                                {
                                    // no values at all
                                    detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueListUnknownError"), listName);
                                    brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                                }
                                else if (selectionListValues.ContainsKey(selectedKey))
                                {
                                    // check that the default value can be converted
                                    ExternalSelectionListValue defaultKeyValue = selectionListValues[selectedKey];
                                    try
                                    {
                                        // Only the conversion is tested and its result is
                                        // discarded. Example: a key whose value is "abc" fails for
                                        // an Int32 parameter and adds a type error.
                                        Convert.ChangeType(defaultKeyValue.Value, parameter.DataType);
                                    }
                                    catch (Exception)
                                    {
                                        detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueTypeError"), parameter.DataType.ToString(), defaultKeyValue.ToString());
                                        brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                                    }
                                }
                                else
                                {
                                    // standard select value key has been deleted
                                    detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueMissingError"), selectedKey, listName);
                                    brokenRules.Add(new BrokenRule(_validationEntity, "DefaultValue", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                                }
                            }

                            break;
                            
                    }
                }

                // look for errors in the valid values settings
                if (parameter.ValidValues.IsPopulated)
                {
                    // Exactly one valid-values branch is checked: the data set reference first,
                    // then the standard list, otherwise the internally entered values.
                    propertyInError = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_PropertyInError"), parameter.Name, "ValidValues");
                    if (parameter.ValidValues.DataSetReference.IsPopulated)
                    {
                        // The same exact type match as for a data set default value.
                        if (parameter.ValidValues.DataSetReference.TypeValueField != parameter.DataType)
                        {
                            detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_DataSetFieldTypeError"), parameter.DataType.ToString(), parameter.ValidValues.DataSetReference.ValueField);
                            brokenRules.Add(new BrokenRule(_validationEntity, "TypeValueField", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                        }
                    }
                    else if (parameter.ValidValues.StandardValueListReference.IsPopulated)
                    {
                        // ensure the type of the selection list matches the parameter
                        var standardListReference = parameter.ValidValues.StandardValueListReference;
                        var selectionList = GetSelectionListFromReference(standardListReference);
                        
                        if (selectionList == default(IExternalSelectionList))
                        {
                            // the selection list no longer exists
                            detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueListUnknownError"), parameter.ValidValues.StandardValueListReference.ListId);
                            // Unlike the default value check, this message is given the list id.
                            // Only the list's existence and type are checked here, not its
                            // individual values.
                            brokenRules.Add(new BrokenRule(_validationEntity, "ValueSourceTypes", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                        }
                        else if (!IsSelectionListTypeValid(parameter.DataType, selectionList.ValueType))
                        {
                            detailedReason = String.Format(ReportingResourceHelper.GetResourceString("ReportParameter_Error_StandardValueListTypeError"), parameter.DataType.ToString(), selectionList.ValueType.ToString());
                            brokenRules.Add(new BrokenRule(_validationEntity, "ValueSourceTypes", "ReportParameter_Error_ValueType", new string[] { propertyInError, detailedReason }));
                        }
                    }
                    else
                    {
                        // for each value entered ensure it can be converted to the correct type
                        foreach(DesignParameterValue parameterValue in parameter.ValidValues.ParameterValues)
                        {
                            // The label is appended so the error names the failing entry, e.g. the
                            // property text followed by - 'High'.
                            string labelForError = String.Format("{0} - '{1}'", propertyInError, parameterValue.Label);
                            detailedReason = parameterValue.Value.ValidateExpression();
                            if (!String.IsNullOrEmpty(detailedReason))
                            {
                                brokenRules.Add(new BrokenRule(_validationEntity, "ValidValues", "ReportParameter_Error_ValueType", new string[] { labelForError, detailedReason }));
                            }
                        }
                    }
                }
            }

            // if we have an error, set the current parameter - assume we should show the first one
            if (parameterInError != null)
            {
                // Selecting it goes through the setter, which first writes back the previously
                // selected parameter's edits.
                CurrentParameter = parameterInError;
            }

            // add all the broken rules to the Errors collection (may or may not be valid at this point)
            if (brokenRules.Count > 0)
            {
                Errors.AddRange(brokenRules.ToArray());
            }
        }

        /// <summary>
        /// Overridden to show a dialog displaying errors.
        /// </summary>
        /// <param name="brokenRules"></param>
        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            // Shows all broken rules in one dialog under the parameter definition errors heading.
            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "ReportParameterDefinitionErrors_HeadingText");
        }

        /// <summary>
        /// Overridden to permit closure at all times.
        /// </summary>
        /// <param name="closeResult"></param>
        /// <returns></returns>
        public override bool CanClose(bool closeResult)
        {
            // Closing is allowed whatever the result; ExecuteOkCommand checks for errors before
            // closing with success.
            return true;
        }

        #endregion

        #endregion
        // -----------------------------------------------
        #region Private members

        #region Methods

        private void DefineControllingSettings(DesignReport report)
        {
            // Starts with no selection. The first descriptor whose name matches the current
            // parameter's ControllingSettingName becomes selected, otherwise the 'no setting'
            // entry.
            _selectedControllingSettingDescriptor = default(ControllingSettingDescriptor);
            var currentSettingDescription = String.Empty;
            if (CurrentParameter != default(DesignReportParameter))
            {
                currentSettingDescription = CurrentParameter.ControllingSettingName;
            }

            // create a new list of descriptors 
            _controllingSettingDescriptors = new List<ControllingSettingDescriptor>();

            // track the names already used so that each setting is only listed once
            var settingNames = new HashSet<string>();

            // add any report settings
            if (report != default(DesignReport) &&
                report.ReportSettingDefinitions != default(Dictionary<string, DesignReportSettingDefinition>) &&
                report.ReportSettingDefinitions.Count > 0)
            {
                // ensure the settings are up-to-date
                report.GetReportDefinition();

                // create a list of the definitions and sort by sort order
                List<DesignReportSettingDefinition> reportSettingDefinitions = new List<DesignReportSettingDefinition>(report.ReportSettingDefinitions.Values);
                // Report settings come first, in sort order, under the report settings category,
                // and take precedence over shared settings with the same name.
                reportSettingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);

                // add the settings
                var category = ReportingResourceHelper.GetResourceString("ReportSettings_ReportSettings_Category");
                // settingNames.Add runs only when the Boolean test passes, so a non-Boolean report
                // setting does not block a shared setting of the same name.
                foreach (var reportSettingDefinition in reportSettingDefinitions)
                {
                    // only show Boolean settings as we need to only allow the option to control the visibility of a report option
                    if (reportSettingDefinition.ValueType == SettingValueType.Boolean && settingNames.Add(reportSettingDefinition.Name))
                    {
                        var descriptor = new ControllingSettingDescriptor(reportSettingDefinition.Name, category);
                        _controllingSettingDescriptors.Add(descriptor);

                        // work out the initial selected setting
                        if (_selectedControllingSettingDescriptor == default(ControllingSettingDescriptor) && !String.IsNullOrEmpty(currentSettingDescription) && currentSettingDescription == reportSettingDefinition.Name)
                        {
                            _selectedControllingSettingDescriptor = descriptor;
                        }
                    }
                }
            }

            // add any shared settings whose names are not already used
            var repository = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
            var settingDefinitions = new List<DesignReportSettingDefinition>();
            // Here the name is reserved before the Boolean test, so a shared non-Boolean setting
            // still blocks a later shared setting of the same name.
            foreach (ReportParameterDefinition reportParameterDefinition in repository.GetAllSettingDefinitions())
            {
                // Only active definitions with non-blank Definition text become setting
                // definitions.
                if (reportParameterDefinition.IsActive && !String.IsNullOrWhiteSpace(reportParameterDefinition.Definition) && settingNames.Add(reportParameterDefinition.Name))
                {
                    var relevantSetting = new DesignReportSettingDefinition(reportParameterDefinition);
                    settingDefinitions.Add(relevantSetting);
                }
            }

            // sort the shared setting definitions
            var sharedSettingsCategory = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings");
            // Sorting happens after filtering and de-duplication. Example: a report Boolean
            // setting X plus shared Boolean settings X and Y give the list no setting, X (report
            // category), Y (shared category).
            settingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);
            foreach (var reportSettingDefinition in settingDefinitions)
            {
                // only show Boolean settings as we need to only allow the option to control the visibility of a report option
                if (reportSettingDefinition.ValueType == SettingValueType.Boolean)
                {
                    var descriptor = new ControllingSettingDescriptor(reportSettingDefinition.Name, sharedSettingsCategory);
                    _controllingSettingDescriptors.Add(descriptor);

                    // work out the initial selected setting
                    if (_selectedControllingSettingDescriptor == default(ControllingSettingDescriptor) && !String.IsNullOrEmpty(currentSettingDescription) && currentSettingDescription == reportSettingDefinition.Name)
                    {
                        _selectedControllingSettingDescriptor = descriptor;
                    }
                }
            }

            // finally, add an entry for 'no setting' parameter to control visibility
            _noSettingDescriptor = new ControllingSettingDescriptor(ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting"), ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting_Category"));
            // The 'no setting' entry is created on every call but listed, at index 0, only when at
            // least one real setting exists.
            if (_controllingSettingDescriptors.Count > 0)
            {
                _controllingSettingDescriptors.Insert(0, _noSettingDescriptor);
            }

            // the currentSettingDescription may no longer exist - means we should default to no setting
            if (_selectedControllingSettingDescriptor == default(ControllingSettingDescriptor))
            {
                // Covers both a parameter with no controlling setting and one whose setting name
                // no longer appears in the list.
                _selectedControllingSettingDescriptor = _noSettingDescriptor;
            }
        }

        /// <summary>
        /// Rebuilds the two-entry list from resources; true is offered first, then false.
        /// </summary>
        private void DefineControllingSettingsStates()
        {
            // Define the states for any controlling settings
            _controllingSettingSetStates = new List<KeyValuePair<String, Boolean>>();
            _controllingSettingSetStates.Add(new KeyValuePair<String, Boolean>(ReportingResourceHelper.GetResourceString("ControllingSettingSetState_True"), true));
            _controllingSettingSetStates.Add(new KeyValuePair<String, Boolean>(ReportingResourceHelper.GetResourceString("ControllingSettingSetState_False"), false));
        }

        /// <summary>
        /// Shared mode only. Parameters whose stored ControllingSettingName equals the 'no setting'
        /// entry's SettingName are cleared and written to the repository straight away, during
        /// construction rather than on OK.
        /// </summary>
        private void UpdateInvalidParameterControllingSettings()
        {
            if (_isEditingCommonParameters)
            {
                // find any parameters which refer to the 'no setting' entry
                List<DesignReportParameter> updatedParameters = new List<DesignReportParameter>();
                foreach (var parameter in _parameters)
                {
                    if (!String.IsNullOrEmpty(parameter.ControllingSettingName) && parameter.ControllingSettingName == _noSettingDescriptor.SettingName)
                    {
                        parameter.ControllingSettingName = String.Empty;
                        updatedParameters.Add(parameter);
                    }
                }

                // commit any changes we have made to parameters
                if (updatedParameters.Count > 0)
                {
                    // Ownership checks are suspended only while these writes run.
                    using (SecurityContext.SuspendLormeNixOwnershipChecks())
                    {
                        foreach (var parameter in updatedParameters)
                        {
                            UpdateParameterEntity(parameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by exact name. A blank name, no selection or no match gives the 'no
        /// setting' entry, which is null until DefineControllingSettings has run.
        /// </summary>
        private ControllingSettingDescriptor FindSettingDescriptor()
        {
            if (CurrentParameter != default(DesignReportParameter) && _controllingSettingDescriptors != default(List<ControllingSettingDescriptor>))
            {
                var settingName = CurrentParameter.ControllingSettingName;
                if (!String.IsNullOrWhiteSpace(settingName))
                {
                    foreach (var descriptor in _controllingSettingDescriptors)
                    {
                        if (descriptor.SettingName == settingName)
                        {
                            return descriptor;
                        }
                    }
                }
            }

            return _noSettingDescriptor;
        }

        /// <summary>
        /// Commands built with a second delegate take their enabled state from the matching Can
        /// method.
        /// </summary>
        private void InitialiseCommands()
        {
            // create the commands
            OkCommand = new DelegateCommand(ExecuteOkCommand);
            AddParameterCommand = new DelegateCommand(AddParameter);
            DeleteParameterCommand = new DelegateCommand(DeleteParameter, CanDeleteParameter);
            MoveParameterUpCommand = new DelegateCommand(MoveParameterUp, CanMoveParameterUp);
            MoveParameterDownCommand = new DelegateCommand(MoveParameterDown, CanMoveParameterDown);
            EditDefaultExpressionCommand = new DelegateCommand(EditDefaultExpression);
            EditDefaultValueListConfigurationCommand = new DelegateCommand(EditDefaultListConfiguration, CanEditDefaultListConfiguration);
            EditValidValuesCommand = new DelegateCommand(EditValidValues);
            EditValidValueListConfigurationCommand = new DelegateCommand(EditValidListConfiguration, CanEditValidListConfiguration);
            ConfigureSelectionListsCommand = new DelegateCommand(ConfigureSelectionLists, CanConfigureSelectionLists);
            IsPublicChangedCommand = new DelegateCommand(UpdateDataTypesAllowedByPrivacy);

            // file name valid values
            BrowseForFolderCommand = new DelegateCommand(BrowseForFolder);
            ConfigureOpenFileWindowCommand = new DelegateCommand(ConfigureOpenFileWindow);
        }

        /// <summary>
        /// The type-to-text mapping is fetched once and cached, while the bound collection is
        /// cleared and refilled in place.
        /// </summary>
        private void RefreshAllowedDataTypes()
        {
            if (_dataTypePairs == default(Dictionary<TypeCode, string>))
            {
                _dataTypePairs = ResourceKeys.GetTypeCodeTextMapping();
            }

            _allowedDataTypes.Clear();
            foreach (KeyValuePair<TypeCode, string> pair in _dataTypePairs)
            {
                // private block parameters can only take string or Boolean values, all other combos can take any type
                if (!_isEditingBlockParameters || _currentParameter == default(DesignReportParameter) || _currentParameter.IsPublic || pair.Key == TypeCode.Boolean || pair.Key == TypeCode.String)
                {
                    // Example: in block mode with a private parameter selected, only Boolean and
                    // String are added. In report or shared mode, with nothing selected, or for a
                    // public parameter, every mapped type is added.
                    _allowedDataTypes.Add(pair);
                }
            }
        }

        /// <summary>
        /// Decides which source types are offered. isForDefault is true for the default-value list
        /// and false for valid values.
        /// </summary>
        private bool IsValueSourceTypeAllowed(ValueSourceType sourceType, bool isForDefault)
        {
            // if editing shared parameters neither standard values nor data sets are allowed
            if (_isEditingCommonParameters)
            {
                if (sourceType == ValueSourceType.StandardValueList || sourceType == ValueSourceType.DataSet)
                {
                    return false;
                }
            }
            // else if we are not showing shared parameters, and there are no standard lists, hide the option
            else if (sourceType == ValueSourceType.StandardValueList)
            {
                // In report mode, standard lists are offered only when the map loaded from the
                // owning report has at least one entry. This returns before the checks below.
                return _standardSelectionListsMap.Count > 0;
            }

            // external lists cannot be default values
            if (isForDefault && sourceType == ValueSourceType.FileName)
            {
                // Example: FileName is offered for valid values but not for a default value.
                return false;
            }

            // round-robin parameters are not supported
            if (sourceType == ValueSourceType.EmbeddedValueList)
            {
                // EmbeddedValueList is rejected for both default and valid values.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty list when the name is acceptable. A blank name gives only NoName;
        /// otherwise NotUnique and the character rule can both apply, e.g. a repeated name that
        /// also fails IsValidIdentifierName gives two rules.
        /// </summary>
        private List<BrokenRule> ValidateParameterName(string name, HashSet<string> usedNames)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            
            if (string.IsNullOrWhiteSpace(name))
            {
                brokenRules.Add(new BrokenRule(_validationEntity, "ParameterName", "ReportParameters_NoName"));
            }
            else
            {
                if (usedNames.Contains(name))
                {
                    brokenRules.Add(new BrokenRule(_validationEntity, "ParameterName", "ReportParameters_NotUnique"));
                }

                if(!DesignerValidationHelper.IsValidIdentifierName(name))
                {
                    brokenRules.Add(new BrokenRule(_validationEntity, "ParameterName", "ReportingEntity_NameError_CharacterNotAllowed"));
                }
            }
            
            return brokenRules;
        }

        /// <summary>
        /// Maps the parameter type to the selection list value types it accepts. Int64 takes
        /// Integer or LongInteger, String takes any list, and a type not listed here, such as
        /// Int16, takes none.
        /// </summary>
        private bool IsSelectionListTypeValid(TypeCode parameterType, ExternalListValueType selectionListType)
        {
            switch (parameterType)
            {
                case TypeCode.Boolean:
                    return selectionListType == ExternalListValueType.Boolean;

                case TypeCode.DateTime:
                    return selectionListType == ExternalListValueType.DateTime;

                case TypeCode.Decimal:
                    return selectionListType == ExternalListValueType.Decimal;

                case TypeCode.Int32:
                    return selectionListType == ExternalListValueType.Integer;

                case TypeCode.Int64:
                    return (selectionListType == ExternalListValueType.Integer || selectionListType == ExternalListValueType.LongInteger);

                case TypeCode.Double:
                    return selectionListType == ExternalListValueType.Float;

                case TypeCode.String:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// In shared mode, builds a new definition entity from the template. Example: name N gives
        /// a ReportParameter element whose Name attribute is N and whose DataType element holds
        /// String. In report mode, the original collection creates the parameter.
        /// </summary>
        private DesignReportParameter CreateNewParameter(string name)
        {
            DesignReportParameter parameter;
            if (_isEditingCommonParameters)
            {
                string definition = "<ReportParameter Name=\"{0}\"><DataType>{1}</DataType></ReportParameter>";
                parameter = new DesignReportParameter(new ReportParameterDefinition{ Name = name, Definition = String.Format(definition, name, TypeCode.String.ToString())});
                // Sets an empty id. UpdateParameterEntity inserts whenever the repository returns
                // no entity for a parameter's id.
                parameter.Id = Guid.Empty;
            }
            else
            {
                parameter = _originalParameters.CreateParameter(name);
            }

            return parameter;
        }

        /// <summary>
        /// Copies the view model's edit state back into the selected parameter: the chosen default
        /// and valid-value sources, with every other source cleared, and the controlling setting.
        /// Called on selection change and before validation on OK. It also detaches the
        /// property-changed handler, which the setter or ExecuteOkCommand re-attaches.
        /// </summary>
        private void UpdateCurrentParameterFromViewModel()
        {
            if (_currentParameter != null)
            {
                // clear handlers for property changes
                _currentParameter.PropertyChanged -= OnCurrentParameterPropertyChanged;

                // update the default value
                if (_defaultValueSourceType == ValueSourceType.Internal)
                {
                    // there will either be a value which is populated or not
                    if (_currentParameter.DefaultValue.Values == null || _currentParameter.DefaultValue.Values.Count == 0)
                    {
                        // Example: Internal chosen but no value entered stores None, so an empty
                        // static default is not kept as Internal.
                        _currentParameter.DefaultValue.ValueSourceType = ValueSourceType.None;
                    }
                    else
                    {
                        _currentParameter.DefaultValue.ValueSourceType = ValueSourceType.Internal;
                    }
                }
                else
                {
                    _currentParameter.DefaultValue.ValueSourceType = _defaultValueSourceType;
                }
                // Each case clears the sources not chosen, both on the parameter and in the view
                // model fields, then stores the chosen one.
                switch (_defaultValueSourceType)
                {
                    case ValueSourceType.DataSet:
                        ClearDefaultStaticValues();
                        ClearDefaultStandardListValue();
                        _currentParameter.DefaultValue.DataSetReference.DataSetName = DefaultValueDataSetName;
                        _currentParameter.DefaultValue.DataSetReference.ValueField = DefaultValueValueField;
                        break;

                    // Internal default values are already on the parameter, written by
                    // StaticDefaultValue and EditDefaultExpression.
                    case ValueSourceType.Internal:
                        // the static values are updated purely through the entity reference
                        ClearDefaultValueDataSet();
                        ClearDefaultStandardListValue();
                        break;

                    case ValueSourceType.StandardValueList:
                        ClearDefaultStaticValues();
                        ClearDefaultValueDataSet();
                        // The data source name comes from finding the selected list in the map. If
                        // no list is selected, or the list is not in the map, the stored reference
                        // and key keep their earlier values.
                        string dataSourceName = GetSelectionListDataSourceName(_selectedDefaultValueList);
                        if (!String.IsNullOrEmpty(dataSourceName))
                        {
                            _currentParameter.DefaultValue.StandardValueListReference.Update(dataSourceName, _selectedDefaultValueList, _defaultValueListConfiguration);
                            _currentParameter.DefaultValue.SelectedStandardValueKey = _selectedDefaultValueKey;
                        }
                        break;

                    case ValueSourceType.None:
                        ClearDefaultStaticValues();
                        ClearDefaultValueDataSet();
                        ClearDefaultStandardListValue();
                        break;
                }

                // update the valid values - label part of an entry is only defined from the dataset
                _currentParameter.DefaultValue.DataSetReference.LabelField = String.Empty;
                // Same pattern for valid values. The FileName case keeps its reference, which is
                // edited through ValidValuesFileNameList.
                switch (_selectFromValuesType)
                {
                    case ValueSourceType.DataSet:
                        ClearValidValuesString();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();
                        _currentParameter.ValidValues.DataSetReference.DataSetName = ValidValuesDataSetName;
                        _currentParameter.ValidValues.DataSetReference.LabelField = ValidValuesDisplayField;
                        _currentParameter.ValidValues.DataSetReference.ValueField = ValidValuesValueField;
                        _currentParameter.ValidValues.DataSetReference.ReturnDistinctValues = UseDistinctDataSetValidValues;
                        _currentParameter.ValidValues.DataSetReference.SortOrder = ValidValuesDataSetSortOrder;
                        break;

                    // Internal valid values are written by EditValidValues, so only the other
                    // sources are cleared.
                    case ValueSourceType.Internal:
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();

                        // the static values are updated purely through the entity reference from a string
                        break;
                        
                    case ValueSourceType.StandardValueList:
                        ClearValidValuesString();
                        ClearValidValuesDataSet();
                        ClearValidValuesFileNameListReference();

                        string dataSourceName = GetSelectionListDataSourceName(_selectedValidValueList);
                        if (!String.IsNullOrEmpty(dataSourceName))
                        {
                            _currentParameter.ValidValues.StandardValueListReference.Update(dataSourceName, _selectedValidValueList, _validValueListConfiguration);
                        }
                        break;

                    case ValueSourceType.FileName:
                        ClearValidValuesString();
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        break;

                    case ValueSourceType.None:
                        ClearValidValuesString();
                        ClearValidValuesDataSet();
                        ClearValidValuesStandardListReference();
                        ClearValidValuesFileNameListReference();
                        break;
                }

                // Stored after the switch in every case, including None.
                _currentParameter.ValidValues.ValuesSourceType = _selectFromValuesType;

                // update the controlling setting if it exists
                var settingDescriptor = _selectedControllingSettingDescriptor;
                // Selecting the 'no setting' entry, or having no selection, stores an empty name.
                if (settingDescriptor != default(ControllingSettingDescriptor) && settingDescriptor != _noSettingDescriptor)
                {
                    _currentParameter.ControllingSettingName = settingDescriptor.SettingName;
                }
                else
                {
                    // clear any previous setting name
                    _currentParameter.ControllingSettingName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Also resets the StaticDefaultValue binding, which clears the already empty values again
        /// and raises its notification.
        /// </summary>
        private void ClearDefaultStaticValues()
        {
            _currentParameter.DefaultValue.Values.Clear();
            StaticDefaultValue = default(string);
        }

        /// <summary>
        /// Setting SelectedDefaultValueList to null through its setter also empties the key list
        /// and the configuration.
        /// </summary>
        private void ClearDefaultStandardListValue()
        {
            _currentParameter.DefaultValue.StandardValueListReference.Clear();
            _currentParameter.DefaultValue.SelectedStandardValueKey = default(string);
            SelectedDefaultValueList = default(IExternalSelectionList);
            SelectedDefaultValueKey = default(string);
        }

        /// <summary>
        /// The parameter's references get empty strings and the view model fields get null; both
        /// read as no data set.
        /// </summary>
        private void ClearDefaultValueDataSet()
        {
            _currentParameter.DefaultValue.DataSetReference.DataSetName = String.Empty;
            _currentParameter.DefaultValue.DataSetReference.ValueField = String.Empty;
            DefaultValueDataSetName = default(string);
            DefaultValueValueField = default(string);
        }

        /// <summary>
        /// Clears the internal valid values together with their display text.
        /// </summary>
        private void ClearValidValuesString()
        {
            // clear the parameter values
            _currentParameter.ValidValues.ParameterValues.Clear();
            ValidValuesAsString = String.Empty;
        }

        private void ClearValidValuesStandardListReference()
        {
            _currentParameter.ValidValues.StandardValueListReference.Clear();
            SelectedValidValueList = default(IExternalSelectionList);
        }

        private void ClearValidValuesFileNameListReference()
        {
            _currentParameter.ValidValues.FileNameListReference.Clear();
            ValidValuesFileNameList = default(DesignFileNameListReference);
        }

        private void ClearValidValuesDataSet()
        {
            // Ensure all string values in the DesignDataSetReference object are cleared.
            _currentParameter.ValidValues.DataSetReference.Clear();
            ValidValuesDataSetName = default(string);
            ValidValuesDisplayField = default(string);
            ValidValuesValueField = default(string);
            UseDistinctDataSetValidValues = false;
            // The sort order goes back to Default, and distinct values are turned off.
            ValidValuesDataSetSortOrder = DataSetReferenceSortOrder.Default; 
        }

        /// <summary>
        /// Loads the owning report's standard lists, keyed by data source name, and flattens them
        /// for the list picker. It reads _ownerReport.
        /// </summary>
        private void UpdateStandardSelectionLists()
        {
            _standardSelectionListsMap = _ownerReport.GetStandardSelectionLists();

            // this collection is a flattened out list of 'our' lists
            _standardValueLists = new List<IExternalSelectionList>();
            foreach (var selectionLists in _standardSelectionListsMap.Values)
            {
                foreach (var selectionList in selectionLists)
                {
                    _standardValueLists.Add(selectionList);
                }
            }
            OnNonEntityPropertyChanged("StandardValueLists");
        }

        /// <summary>
        /// Reads values for the selected default list with the current configuration and replaces
        /// the key collection; a null result leaves it empty. The selected key field is not changed
        /// here.
        /// </summary>
        private void UpdateAvailableDefaultValues()
        {
            string dataSourceName = GetSelectionListDataSourceName(_selectedDefaultValueList);
            var keys = _ownerReport.GetStandardSelectFromValues(dataSourceName, _selectedDefaultValueList, _defaultValueListConfiguration);
            _defaultValueListKeys.Clear();
            if (keys != null)
            {
                foreach (var key in keys.Values)
                {
                    _defaultValueListKeys.Add(key);
                }
            }

            // update the UI
            OnNonEntityPropertyChanged("DefaultValueListKeys");
        }

        /// <summary>
        /// Example: values labelled Low and High give "Low, High"; no values, or no parameter, give
        /// an empty string.
        /// </summary>
        private void UpdateValidValuesAsString()
        {
            if (CurrentParameter == default(DesignReportParameter) || CurrentParameter.ValidValues == null || CurrentParameter.ValidValues.ParameterValues == null)
            {
                ValidValuesAsString = string.Empty;
                return;
            }

            // convert the parameterValues list to a string
            var builder = new StringBuilder();
            foreach (var value in CurrentParameter.ValidValues.ParameterValues)
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(value.Label.Expression);
            }

            ValidValuesAsString = builder.ToString();
        }

        /// <summary>
        /// Returns the map key of the group holding this exact list instance, or null when no group
        /// holds it. Lists are compared by reference, so a selection kept across
        /// UpdateStandardSelectionLists must be resolved again first.
        /// </summary>
        private string GetSelectionListDataSourceName(IExternalSelectionList selectionList)
        {
            foreach (var mapping in _standardSelectionListsMap)
            {
                foreach (var myList in mapping.Value)
                {
                    if (myList == selectionList)
                    {
                        return mapping.Key;
                    }
                }
            }
            return default(string);
        }

        /// <summary>
        /// Legacy references carry only a display name; all others are resolved by id.
        /// </summary>
        private IExternalSelectionList GetSelectionListFromReference(DesignStandardValueListReference standardValueListReference)
        {
            if(standardValueListReference.IsLegacy)
            {
                return GetSelectionListByName(standardValueListReference.ListName);
            }
            return GetSelectionListById(standardValueListReference.ListId);
        }

        /// <summary>
        /// Matches a case-sensitive display name among lists that have no id. Returns null for an
        /// empty name or when no lists are loaded.
        /// </summary>
        private IExternalSelectionList GetSelectionListByName(string displayName)
        {
             if (!String.IsNullOrEmpty(displayName) && _standardSelectionListsMap != default(Dictionary<string, List<IExternalSelectionList>>))
            {
                foreach (var group in _standardSelectionListsMap.Values)
                {
                    foreach (var selectionList in group)
                    {
                        if (String.Compare(displayName, selectionList.DisplayName) == 0 && selectionList.Id == Guid.Empty)
                        {
                            return selectionList;
                        }
                    }
                }
            }

            return default(IExternalSelectionList);
        }

        /// <summary>
        /// An empty id or no loaded lists gives null; otherwise returns the first list with that
        /// id.
        /// </summary>
        private IExternalSelectionList GetSelectionListById(Guid id)
        {
             if (!Guid.Empty.Equals(id) && _standardSelectionListsMap != default(Dictionary<string, List<IExternalSelectionList>>))
            {
                foreach (var group in _standardSelectionListsMap.Values)
                {
                    foreach (var selectionList in group)
                    {
                        if (selectionList.Id == id)
                        {
                            return selectionList;
                        }
                    }
                }
            }

            return default(IExternalSelectionList);
        }

        /// <summary>
        /// Writes the edits out after a successful OK. Shared mode writes to the repository and
        /// stops at the first call that returns broken rules, showing them, so later parameters and
        /// deletions are then left unwritten. Report mode replaces the report's non-shared
        /// parameters with the edited list.
        /// </summary>
        private void CommitChanges()
        {
            if (_isEditingCommonParameters)
            {
                // update the sort orders, this has not been done for shared
                this.UpdateSharedParametersSortOrder();

                // update or create all the entities from the report parameter / designer parameters
                foreach (var parameter in _parameters)
                {
                    // remove it from the original list as we intend to keep it
                    _originalEntities.Remove(parameter.ParameterEntity);

                    // commit any changes we have made to parameters
                    var errors = UpdateParameterEntity(parameter);
                    if (errors != null && errors.Count > 0)
                    {
                        ShowErrorMessages(errors);
                        return;
                    }
                }

                // remove any remaining entities are no longer required
                var repository = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                // Entities still in the set belong to parameters deleted in the dialog and are
                // deleted from the repository.
                foreach (var entity in _originalEntities)
                {
                    var errors = repository.Delete(entity);
                    if (errors != null && errors.Count > 0)
                    {
                        ShowErrorMessages(errors);
                        return;
                    }
                }
            }
            else
            {
                // delete any deleted parameters
                foreach (var parameter in _changedParameters)
                {
                    // Every original is removed first, then each item of _parameters is added in
                    // list order, so deleted parameters vanish.
                    _originalParameters.RemoveParameter(parameter);
                }

                // update any changed parameters
                foreach (var parameter in _parameters)
                {
                    _originalParameters.AddParameter(parameter);
                }
            }
        }

        private void UpdateSharedParametersSortOrder()
        {
           
            // Example: list order A, B, C gives sort orders 0, 1 and 2, so moves made with the up
            // and down commands are saved.
            for (int i = 0; i < _parameters.Count; i++)
            {
                _parameters[i].SortOrder = i;
            }
        }

        /// <summary>
        /// Updates the underlying entity in the case the parameter has changed or is new
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private static List<BrokenRule> UpdateParameterEntity(DesignReportParameter parameter)
        {
            // Returns null when nothing changed, otherwise the broken rules from Insert or Update.
            List<BrokenRule> brokenRules = null;

            var entity = parameter.ParameterEntity;
            // The parameter counts as modified when its name or serialised XML differs from the
            // stored entity's.
            var xml = parameter.ToXml();
            bool insert = false;

            // if the state has changed then update accordingly
            bool modified = entity.Name != parameter.Name || entity.Definition != xml;
            var repository = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
            // A missing entity for the id forces an insert, whatever the name and XML comparison
            // gave.
            if (repository.Get(entity.Id, default(long?), false) == default(ReportParameterDefinition))
            {
                modified = insert = true;
            }

            if (modified)
            {
                // create a clone to alter as we need to commit it upon later requests
                var clone = entity.Clone() as ReportParameterDefinition;
                // The stored entity is cloned, and only the clone receives the new name and XML
                // before it goes to the repository.
                clone.Name = parameter.Name;
                clone.Definition = xml;
                if (insert)
                {
                    brokenRules = repository.Insert(clone);
                }
                else
                {
                    brokenRules = repository.Update(clone);
                }
            }

            return brokenRules;
        }

        private void OnCurrentParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events from a parameter that is no longer selected are ignored.
            if (sender == _currentParameter)
            {
                // Only the two flags that CanParameterBeEmpty reads are relayed.
                if (e.PropertyName == "IsNullable" || e.PropertyName == "AllowBlank")
                {
                    OnNonEntityPropertyChanged("CanParameterBeEmpty");
                }
            }
        }
        
        #endregion
        #region Command handlers

        private void ExecuteOkCommand(object parameter)
        {
            // Writes back the selected parameter first so Validate sees its latest edits.
            UpdateCurrentParameterFromViewModel();
            Validate();
            if (!HasErrors)
            {
                // The dialog is closed with a true result before the changes are committed.
                Close(true);
                CommitChanges();
            }
            else
            {
                // re-instate property changing
                if (_currentParameter != null)
                {
                    // UpdateCurrentParameterFromViewModel detached the handler, so it is attached
                    // again while editing continues.
                    _currentParameter.PropertyChanged += OnCurrentParameterPropertyChanged;
                }
            }
        }

        private void AddParameter(object parameter)
        {
            // Picks the first name of the form base text plus counter that no parameter uses,
            // compared case-insensitively. Example: if base1 and base2 exist, base3 is used.
            string baseName = ReportingResourceHelper.GetResourceString("DesignerModel_NewParameterName");
            string newName = null;
            int counter = 1;
            while (newName == null)
            {
                newName = String.Format("{0}{1}", baseName, counter);
                counter++;
                foreach (var descriptor in _parameters)
                {
                    if (String.Compare(descriptor.Name, newName, true) == 0)
                    {
                        newName = null;
                        break;
                    }
                }
            }

            // create a new parameter and add it to the end of the list
            var newParameter = CreateNewParameter(newName);
            _parameters.Add(newParameter);
            // Selecting it writes back the previous parameter's edits and loads the new one's
            // empty settings.
            CurrentParameter = newParameter;
        }

        private bool CanDeleteParameter(object parameter)
        {
            // Enabled whenever a parameter is selected.
            return _currentParameter != default(DesignReportParameter) && _parameters != default(ObservableCollection<DesignReportParameter>) && _parameters.Count > 0;
        }

        private void DeleteParameter(object parameter)
        {
            if (_currentParameter != default(DesignReportParameter))
            {
                // get the current index
                var currentIndex = _parameters.IndexOf(_currentParameter);

                // select the next available item or the last item of we were the last ourselves
                if (currentIndex < _parameters.Count - 1)
                {
                    // The neighbour is selected before removal, so the setter writes back the
                    // outgoing parameter first. Example: deleting the last of three selects the
                    // second; deleting the only one clears both the selection and the list.
                    CurrentParameter = _parameters[currentIndex + 1];
                    _parameters.RemoveAt(currentIndex);
                }
                else if(_parameters.Count > 1)
                {
                    CurrentParameter = _parameters[currentIndex - 1];
                    _parameters.RemoveAt(currentIndex);
                }
                else
                {
                    CurrentParameter = default(DesignReportParameter);
                    _parameters.Clear();
                }
            }
        }

        /// <summary>
        /// Enabled unless the selected parameter is first; with nothing selected, IndexOf is never
        /// reached.
        /// </summary>
        private bool CanMoveParameterUp(object parameter)
        {
            // we can move the current up if not the first
            return _currentParameter != default(DesignReportParameter) && _parameters.IndexOf(_currentParameter) > 0;
        }

        private void MoveParameterUp(object parameter)
        {
            if (_currentParameter != default(DesignReportParameter))
            {
                // get the current index
                var currentIndex = _parameters.IndexOf(_currentParameter);

                // move up 
                if (currentIndex > 0)
                {
                    // Move keeps the same object selected; only its position changes.
                    _parameters.Move(currentIndex, currentIndex - 1);
                }
            }
        }

        /// <summary>
        /// Enabled unless the selected parameter is last.
        /// </summary>
        private bool CanMoveParameterDown(object parameter)
        {
            // we can move the current down if not the last
            return _currentParameter != default(DesignReportParameter) && _parameters.IndexOf(_currentParameter) < _parameters.Count - 1;
        }

        private void MoveParameterDown(object parameter)
        {
            // get the current index
            if (_currentParameter != default(DesignReportParameter))
            {
                var currentIndex = _parameters.IndexOf(_currentParameter);

                // move down 
                if (currentIndex >= 0 && currentIndex < _parameters.Count - 1)
                {
                    _parameters.Move(currentIndex, currentIndex + 1);
                }
            }
        }

        /// <summary>
        /// Opens the expression editor on the first default value, creating one when there is none.
        /// That value is added before the dialog opens, whether or not the user accepts.
        /// </summary>
        private void EditDefaultExpression(object parameter)
        {
            if (_currentParameter != default(DesignReportParameter))
            {
                DesignValue designValue;
                if (_currentParameter.DefaultValue.Values.Count < 1)
                {
                    // there's no value
                    designValue = _currentParameter.DefaultValue.AddDefaultValue();
                }
                else
                {
                    designValue = _currentParameter.DefaultValue.Values[0];
                }

                // edit the expression in the expression editor
                ExpressionEditorViewModel viewModel = new ExpressionEditorViewModel(designValue);
                ExpressionEditorWindow expressionEditorWindow = new ExpressionEditorWindow { DataContext = viewModel};
                
                // show the dialog and tidy up the values if the user accepts the value
                bool? result = expressionEditorWindow.ShowDialog();
                // On accept, values beyond the first are dropped, as only the first is shown and
                // edited.
                if (result == true)
                {
                    // do not delete all the entries, re-use the first one
                    // remove the other string values - which are irrelevant
                    while (_currentParameter.DefaultValue.Values.Count > 1)
                    {
                        _currentParameter.DefaultValue.Values.RemoveAt(_currentParameter.DefaultValue.Values.Count - 1);
                    }

                    // update the UI
                    OnNonEntityPropertyChanged("StaticDefaultValue");
                }
            }
        }

        /// <summary>
        /// Enabled only when the selected list can be configured.
        /// </summary>
        private bool CanEditDefaultListConfiguration(object parameter)
        {
            return _selectedDefaultValueList != default(IExternalSelectionList) && _selectedDefaultValueList is IConfigurableExternalSelectionList;
        }

        private void EditDefaultListConfiguration(object parameter)
        {
            // get the selection list - we need to be able to configure it
            var selectionList = _selectedDefaultValueList as IConfigurableExternalSelectionList;
            if (selectionList != default(IConfigurableExternalSelectionList))
            {
                // disable delegate exception handling, we specifically want to catch exceptions here
                using (new DispatcherExceptionFilter())
                {
                    try
                    {
                        // use the selection list to allow the user to configure their values
                        string configuration;
                        // Configure returns whether the values changed and gives the new
                        // configuration string. Nothing is updated when it reports no change.
                        bool valuesChanged = selectionList.Configure(_defaultValueListConfiguration, out configuration);
                        if (valuesChanged)
                        {
                            // track the current key so we can try to select it afterwards
                            var currentKey = SelectedDefaultValueKey;

                            // update the configuration and default values from the selection list
                            _defaultValueListConfiguration = configuration;
                            // The key list is reloaded with the new configuration, and the earlier
                            // key is set again when a value with that name still exists.
                            UpdateAvailableDefaultValues();

                            // attempt to select the same key as before
                            foreach (var key in DefaultValueListKeys)
                            {
                                if (key.Name == currentKey)
                                {
                                    SelectedDefaultValueKey = currentKey;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the list's Configure are logged and shown to the user
                        // instead of escaping the command.
                        ExceptionHelper.Instance.ProcessException(ex);
                        MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportParametersViewModel_DefaultStandardValueErrorFormat"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        private void EditValidValues(object parameter)
        {
            if (_currentParameter != default(DesignReportParameter))
            {
                // create a list of values to seed the window
                List<NamedSelectFromValue> selectValues = new List<NamedSelectFromValue>();
                // Seeds the editor with each existing valid value's label and value expressions.
                foreach(DesignParameterValue parameterValue in _currentParameter.ValidValues.ParameterValues)
                {
                    selectValues.Add(new NamedSelectFromValue(parameterValue.Label.Expression, parameterValue.Value.Expression));
                }

                NamedValueListWindow window = new NamedValueListWindow(selectValues, NamedValueListWindow.HelpContextKey.Parameters);
                // Multi-line entry is allowed only for multi-line parameters.
                window.AllowMultiLineValues = _currentParameter.IsMultiLine;
                if (window.ShowDialog() == true)
                {
                    // clear the existing values for the parameter
                    _currentParameter.ValidValues.ParameterValues.Clear();

                    // copy the values back - each one itself carries string versions of the label and the value and will be strongly typed shortly
                    foreach (var namedValue in window.GetNamedValues())
                    {
                        // Each entry is recreated as a valid value of the parameter's current data
                        // type. A value that is not a string becomes null through the as cast.
                        var parameterValue = _currentParameter.ValidValues.CreateValidValue(namedValue.Name, namedValue.Value as string, _currentParameter.DataType);
                        _currentParameter.ValidValues.ParameterValues.Add(parameterValue);
                    }
                    UpdateValidValuesAsString();
                }
            }
        }

        private bool CanEditValidListConfiguration(object parameter)
        {
            return _selectedValidValueList != default(IExternalSelectionList) && _selectedValidValueList is IConfigurableExternalSelectionList;
        }

        private void EditValidListConfiguration(object parameter)
        {
            // get the selection list - we need to be able to configure it
            var selectionList = _selectedValidValueList as IConfigurableExternalSelectionList;
            if (selectionList != default(IConfigurableExternalSelectionList))
            {
                // disable delegate exception handling, we specifically want to catch exceptions here
                using (new DispatcherExceptionFilter())
                {
                    try
                    {
                        // use the selection list to allow the user to configure their values
                        string configuration;
                        // Only the configuration string is updated; unlike the default list, no
                        // values are fetched here.
                        bool valuesChanged = selectionList.Configure(_validValueListConfiguration, out configuration);
                        if (valuesChanged)
                        {
                            // update the configuration from the selection list
                            _validValueListConfiguration = configuration;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Instance.ProcessException(ex);
                        MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportParametersViewModel_ValidStandardValuesErrorFormat"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter is "DefaultValue" or "ValidValues". The matching side must use a standard
        /// list as its source, and the report must expose a configurable provider for that list's
        /// data source.
        /// </summary>
        private bool CanConfigureSelectionLists(object parameter)
        {
            if (parameter != default(object))
            {
                string type = parameter as string;
                IExternalSelectionList selectedList = default(IExternalSelectionList);
                if (!String.IsNullOrEmpty(type))
                {
                    if (type == "DefaultValue")
                    {
                        if (_defaultValueSourceType == ValueSourceType.StandardValueList)
                        {
                            selectedList = _selectedDefaultValueList;
                        }
                    }
                    else if (type == "ValidValues")
                    {
                        if (_selectFromValuesType == ValueSourceType.StandardValueList)
                        {
                            selectedList = _selectedValidValueList;
                        }
                    }
                }

                if (selectedList != default(IExternalSelectionList))
                {
                    string dataSourceName = GetSelectionListDataSourceName(selectedList);
                    IConfigurableExternalSelectionListProvider provider;
                    // Only the existence of a provider matters here; the provider itself is not
                    // used.
                    return _ownerReport.TryGetConfigurableSelectionListProvider(dataSourceName, out provider);
                }
            }

            return false;
        }

        /// <summary>
        /// After the provider reconfigures its lists, the lists are reloaded and both selections
        /// are restored, by id or by display name for lists without an id, together with their
        /// configurations.
        /// </summary>
        private void ConfigureSelectionLists(object parameter)
        {
            if (parameter != default(object))
            {
                string type = parameter as string;
                IExternalSelectionList selectedList = default(IExternalSelectionList);
                if (!String.IsNullOrEmpty(type))
                {
                    if (type == "DefaultValue")
                    {
                        selectedList = _selectedDefaultValueList;
                    }
                    else if (type == "ValidValues")
                    {
                        selectedList = _selectedValidValueList;
                    }
                }

                // grab the IConfigurableExternalSelectionListProvider if it exists
                if (selectedList != default(IExternalSelectionList))
                {
                    string dataSourceName = GetSelectionListDataSourceName(selectedList);
                    IConfigurableExternalSelectionListProvider provider;
                    if (_ownerReport.TryGetConfigurableSelectionListProvider(dataSourceName, out provider))
                    {
                        // disable delegate exception handling, we specifically want to catch exceptions here
                        using (new DispatcherExceptionFilter())
                        {
                            try
                            {
                                // call the configure method, if the return value is true, update the UI
                                if (provider.ConfigureLists())
                                {
                                    // cache the existing values then update the lists to refresh the collections
                                    var defaultSelectedList = SelectedDefaultValueList;
                                    var defaultSelectedListKey = SelectedDefaultValueKey;
                                    var defaultConfiguration = _defaultValueListConfiguration;
                                    var validSelectedList = SelectedValidValueList;
                                    var validConfiguration = _validValueListConfiguration;
                                    // Reloading replaces the map and the flattened list, so the
                                    // cached selections are resolved again against them below.
                                    UpdateStandardSelectionLists();

                                    // update the selected value lists
                                    if(defaultSelectedList != default(IExternalSelectionList))
                                    {
                                        SelectedDefaultValueList = defaultSelectedList.Id == Guid.Empty ? GetSelectionListByName(defaultSelectedList.DisplayName) : GetSelectionListById(defaultSelectedList.Id);
                                        // The setter has just cleared the configuration, so the
                                        // cached one is restored before the key list is refreshed
                                        // with it.
                                        _defaultValueListConfiguration = defaultConfiguration;

                                        // force the available default values to refresh
                                        UpdateAvailableDefaultValues();

                                        // attempt to select the same key as before
                                        foreach (var key in DefaultValueListKeys)
                                        {
                                            if (key.Name == defaultSelectedListKey)
                                            {
                                                SelectedDefaultValueKey = defaultSelectedListKey;
                                                break;
                                            }
                                        }
                                    }
                                    
                                    if(validSelectedList != default(IExternalSelectionList))
                                    {
                                        SelectedValidValueList = validSelectedList.Id == Guid.Empty ? GetSelectionListByName(validSelectedList.DisplayName) : GetSelectionListById(validSelectedList.Id);
                                        // As for the default list, the configuration is restored
                                        // after the setter has cleared it.
                                        _validValueListConfiguration = validConfiguration;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.Instance.ProcessException(ex);
                                MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportParametersViewModel_ConfigureListsErrorFormat"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the parameter's public flag changes. Example: making an Int32 block parameter
        /// private leaves only String and Boolean allowed, so its type is reset to String.
        /// </summary>
        private void UpdateDataTypesAllowedByPrivacy(object parameter)
        {
            // refresh the allowed list
            RefreshAllowedDataTypes();

            // ensure the current data type is one of these
            bool isCurrentSelectionAllowed = false;
            foreach (var allowedType in _allowedDataTypes)
            {
                if (allowedType.Key == _currentParameter.DataType)
                {
                    isCurrentSelectionAllowed = true;
                    break;
                }
            }

            // force the parameter to be string type if we have failed to match the type
            if (!isCurrentSelectionAllowed)
            {
                // The type is set on the parameter directly rather than through SelectedDataType.
                _currentParameter.DataType = TypeCode.String;
            }

            // update the UI
            OnNonEntityPropertyChanged("SelectedDataType");
            OnNonEntityPropertyChanged("CanParameterBeEmpty");
        }

        private void BrowseForFolder(object parameter)
        {
            // this is for a parameter of DesignFileNameListReference
            if (ValidValuesFileNameList != default(DesignFileNameListReference))
            {
                // grab the current configuration of any folder
                string folder = ValidValuesFileNameList.Folder;
                // PathHelper.BrowseForFolder receives the current folder by reference and returns
                // true when a folder was chosen; only then is the folder stored.
                if (PathHelper.BrowseForFolder(ReportingResourceHelper.GetResourceString("FileNameValidValues_FolderBrowsePrompt"), ref folder))
                {
                    ValidValuesFileNameList.Folder = folder;
                }
            }
        }

        private void ConfigureOpenFileWindow(object parameter)
        {
            // this is for a parameter of DesignFileNameListReference
            if (ValidValuesFileNameList != default(DesignFileNameListReference))
            {
                // The dialog's view model is given the file name reference to edit; the dialog's
                // result is not checked.
                var window = new ConfigureFileNameValidValuesWindow();
                var viewModel = new ConfigureFileNameValidValuesViewModel(ValidValuesFileNameList);
                window.DataContext = viewModel;
                window.ShowDialog();
            }
        }

        private bool ValueSourceTypeFilter(object item)
        {
            // Keeps every item except FileName, which stays only for String parameters or when
            // nothing is selected. Example: an Int32 parameter hides the file name option.
            return ((ValueSourceType)((ComboBoxItem)item).Tag != ValueSourceType.FileName || SelectedDataType == TypeCode.String);
        }

        #endregion

        /// <summary>
        /// One static entity instance, handed to the base class and named as the target of every
        /// broken rule.
        /// </summary>
        private static readonly ReportDefinition _validationEntity = new ReportDefinition();
        /// <summary>
        /// Parameters of the owning report or block; null in shared mode.
        /// </summary>
        private DesignReportParameters _originalParameters;
        /// <summary>
        /// Used in shared mode only. It holds the entities loaded at the start, and those still in
        /// it at commit are deleted.
        /// </summary>
        private HashSet<ReportParameterDefinition> _originalEntities;
        private ObservableCollection<DesignReportParameter> _parameters;
        /// <summary>
        /// Filled in report mode only with the original objects behind the clones, all of which are
        /// removed from _originalParameters on commit.
        /// </summary>
        private List<DesignReportParameter> _changedParameters;
        private DesignReportParameter _currentParameter;
        private DesignDataSetDefinitions _dataSets;
        /// <summary>
        /// Parent DesignReport of the edited parameters, which supplies standard lists and their
        /// values.
        /// </summary>
        private DesignReport _ownerReport;
        private string _title;
        private bool _isEditingCommonParameters;
        private bool _isEditingBlockParameters;
        /// <summary>
        /// Cached type-to-text mapping; _allowedDataTypes is the filtered, bound subset of it.
        /// </summary>
        private Dictionary<TypeCode, string> _dataTypePairs;
        private ObservableCollection<KeyValuePair<TypeCode, string>> _allowedDataTypes;
        /// <summary>
        /// Standard selection lists grouped by data source name, as loaded from the owning report.
        /// </summary>
        private Dictionary<string, List<IExternalSelectionList>> _standardSelectionListsMap;
        private List<IExternalSelectionList> _standardValueLists;
        private string _helpContext;

        /// <summary>
        /// Chosen default source, held here until UpdateCurrentParameterFromViewModel writes it to
        /// the parameter.
        /// </summary>
        private ValueSourceType _defaultValueSourceType;
        private IExternalSelectionList _selectedDefaultValueList;
        private ObservableCollection<ExternalSelectionListValue> _defaultValueListKeys;
        /// <summary>
        /// Configuration string of the default-value standard list, kept apart from the parameter
        /// until it is written back.
        /// </summary>
        private string _defaultValueListConfiguration;
        private string _selectedDefaultValueKey;
        private string _defaultValuesDataSetName;
        private string _defaultValueValueField;

        /// <summary>
        /// Lazily built, cached view behind ValueSourceTypes.
        /// </summary>
        private ListCollectionView _valueSourceTypes;
        /// <summary>
        /// Chosen valid-values source, held here until it is written back to the parameter.
        /// </summary>
        private ValueSourceType _selectFromValuesType;
        private IExternalSelectionList _selectedValidValueList;
        private string _validValueListConfiguration;
        private string _validValuesDataSetName;
        private string _validValuesValueField;
        private string _validValuesDisplayField;
        /// <summary>
        /// Display text for the internal valid values, not the values themselves.
        /// </summary>
        private string _validValues;
        private bool _useDistinctDataSetValidValues;

        private DesignFileNameListReference _validValuesFileNameList;

        private DataSetReferenceSortOrder _validValuesDataSetSortOrder;
        /// <summary>
        /// Display list of sort orders, assigned only in report mode.
        /// </summary>
        private IList<NamedSelectFromValue> _availableSortOrders;

        private List<KeyValuePair<String, Boolean>> _controllingSettingSetStates;
        private List<ControllingSettingDescriptor> _controllingSettingDescriptors;
        /// <summary>
        /// Selection for the current parameter, written to its ControllingSettingName only on
        /// write-back.
        /// </summary>
        private ControllingSettingDescriptor _selectedControllingSettingDescriptor;
        /// <summary>
        /// Entry meaning no controlling setting. It is compared by reference throughout.
        /// </summary>
        private ControllingSettingDescriptor _noSettingDescriptor;
        #endregion
    }
}
