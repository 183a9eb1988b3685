/*
 * Drives a dialog that edits report parameters in one of two modes: the non-shared parameters of a
 * single design report or report block, or the shared parameter definitions held in the parameter
 * definition store. Each parameter is wrapped in a ParameterDefinitionModel that keeps a reference
 * back to this view model, so filters, selection lists and embedded lists are looked up here.
 * CurrentParameter is the parameter being edited. A new list selection becomes current only after
 * the current one validates. Boolean report-level and shared settings are collected into
 * descriptors that a parameter can pick as its controlling setting. On OK every parameter is
 * validated, the window is closed, and the edits are committed: in report mode they are written
 * back into the report's parameter collection, and in shared mode they are inserted, updated or
 * deleted through the parameter definition manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using static LormeNix.Reporting.View.MultiValueSelectionListUC;
using LormeNix.Reporting.ViewModel.Viewer;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Both constructors pass the same static ReportDefinition to the base class in Edit mode;
    /// errors raised while editing parameters are added to the base Errors collection by Validate
    /// and ValidateCurrentParameter.
    /// </summary>
    internal class ReportParametersExViewModel :
        BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// One shared, empty entity serves only as the base class's entity; parameter data is never
        /// stored on it.
        /// </summary>
        private static readonly ReportDefinition _validationEntity = new ReportDefinition();

        /// <summary>
        /// The report's parameter collection in report mode; null in shared mode, so
        /// CreateNewParameter and the report-mode branch of CommitChanges depend on the report-mode
        /// constructor.
        /// </summary>
        private readonly DesignReportParameters _originalParameters;
        /// <summary>
        /// Assigned only by the shared-mode constructor, with every stored definition that was
        /// loaded. CommitChanges removes each entity that still has a model, and the entities left
        /// over are the ones the user deleted, which it then deletes from the store.
        /// </summary>
        private readonly HashSet<ReportParameterDefinition> _originalEntities;
        /// <summary>
        /// In report mode, the non-shared parameters taken from the report at start-up;
        /// CommitChanges removes all of them from the report before adding back the dialog's list.
        /// In shared mode it stays empty.
        /// </summary>
        private readonly List<DesignReportParameter> _changedParameters;
        private readonly string _title;
        private readonly string _helpContext;
        /// <summary>
        /// The report owning the parameters; set from the parameter collection in report mode and
        /// null in shared mode.
        /// </summary>
        private readonly DesignReport _ownerReport;
        private readonly bool _isEditingSharedParameters;
        private readonly bool _isEditingBlockParameters;
        /// <summary>
        /// Assigned only when the owner report has an external data source; otherwise null, which
        /// makes IsValueSourceTypeAllowed reject the DataSet source type in report mode.
        /// </summary>
        private readonly DesignDataSetDefinitions _dataSets;
        private readonly ObservableCollection<ParameterDefinitionModel> _parameters;
        /// <summary>
        /// The row selected in the list; it can differ from _currentParameter for a moment, until
        /// SelectedParameterChanged either accepts it or reverts it.
        /// </summary>
        private ParameterDefinitionModel _selectedParameter;
        /// <summary>
        /// The parameter whose details are being edited; the data type and value source filters
        /// read it, so views are refreshed whenever it changes.
        /// </summary>
        private ParameterDefinitionModel _currentParameter;
        /// <summary>
        /// The selection source types of the current parameter, kept here so the view can bind to
        /// them and written back to the model by their setters.
        /// </summary>
        private ValueSourceType _selectFromValuesSourceType;
        private ValueSourceType _defaultValueSourceType;
        private List<IExternalSelectionList> _standardValueLists;
        /// <summary>
        /// Data source name mapped to the standard selection lists that source provides; rebuilt by
        /// UpdateStandardSelectionLists and searched by the list lookup helpers.
        /// </summary>
        private Dictionary<string, List<IExternalSelectionList>> _standardSelectionListsMap;
        /// <summary>
        /// True when the map holds at most one data source, in which case _singleListDataSourceName
        /// holds that name (null for an empty map) and TryGetDataSourceName uses it directly.
        /// </summary>
        private bool _singleListProvider;
        private string _singleListDataSourceName;
        private ObservableCollection<DesignEmbeddedValueList> _embeddedValueLists;
        /// <summary>
        /// Built lazily; the set of allowed source types is fixed when the view is first built,
        /// while its filter is reapplied on each Refresh.
        /// </summary>
        private ListCollectionView _valueSourceTypes;
        private ListCollectionView _availableDataTypesView;
        private IList<NamedSelectFromValue> _availableSortOrders;
        /// <summary>
        /// Two entries that pair a localized label with true and false, built by
        /// DefineControllingSettingsStates.
        /// </summary>
        private List<KeyValuePair<string, bool>> _controllingSettingSetStates;
        private List<ControllingSettingDescriptor> _controllingSettingDescriptors;
        /// <summary>
        /// Placeholder meaning "no controlling setting"; it is inserted first in the descriptor
        /// list when real settings exist, and FindSettingDescriptor returns it for blank or unknown
        /// names.
        /// </summary>
        private ControllingSettingDescriptor _noSettingDescriptor;

        // Constructor 1: editing existing Report Parameters
        public ReportParametersExViewModel(DesignReportParameters parameters)
            : base(_validationEntity, EditMode.Edit)
        {
            _isEditingSharedParameters = false;
            _originalParameters = parameters;

            // The owner report decides whether block parameters are being edited and whether data
            // sets are offered.
            _ownerReport = _originalParameters.GetDesignReport();
            if (null != _ownerReport)
            {
                _isEditingBlockParameters = _ownerReport.IsReportBlock;
                if (_ownerReport.DataSourceDefinitions.HasExternalDataSource)
                    _dataSets = _ownerReport.DataSetDefinitions;
            }

            // Block parameters get their own title and help context; the help context string is
            // exposed as HelpContext.
            if (_isEditingBlockParameters)
            {
                _title = ReportingResourceHelper.GetResourceString("ReportParameters_BlockTitle");
                _helpContext = "Block";
            }
            else
            {
                _title = ReportingResourceHelper.GetResourceString("ReportParameters_ReportTitle");
                _helpContext = "Report";
            }

            // The standard selection lists and embedded lists come from the owner report, so these
            // lines require it to be non-null.
            UpdateStandardSelectionLists();
            _embeddedValueLists = _ownerReport.EmbeddedValueLists;
            _availableSortOrders = EnumHelper<DataSetReferenceSortOrder>.GetDisplayList("{1}_{0}", false);
            // Descriptors must exist before the parameter models are created, because the models
            // can look up their controlling setting through FindSettingDescriptor.
            DefineControllingSettings(_ownerReport);
            DefineControllingSettingsStates();

            _parameters = new ObservableCollection<ParameterDefinitionModel>();
            _changedParameters = new List<DesignReportParameter>();
            // Shared parameters are skipped, so they are neither shown nor removed from the report
            // at commit time; every other parameter is remembered in _changedParameters and
            // wrapped in a model.
            foreach (DesignReportParameter designParameter in _originalParameters.Items)
            {
                if (designParameter.IsShared)
                    continue;
                designParameter.Clone();
                _changedParameters.Add(designParameter);
                _parameters.Add(new ParameterDefinitionModel(this, designParameter));
            }
            // The first parameter, if any, becomes both current and selected; the CurrentParameter
            // setter also refreshes the views and copies the source types.
            CurrentParameter = _parameters.Count > 0 ? _parameters[0] : null;
            SelectedParameter = _currentParameter;

            InitialiseCommands();
        }

        // Constructor 2: managing Shared Parameters
        public ReportParametersExViewModel()
            : base(_validationEntity, EditMode.Edit)
        {
            _title = ReportingResourceHelper.GetResourceString("ReportParameters_SharedTitle");
            _helpContext = "Shared";
            _isEditingSharedParameters = true;
            _isEditingBlockParameters = false;

            _originalParameters = null;
            _originalEntities = new HashSet<ReportParameterDefinition>();
            _changedParameters = new List<DesignReportParameter>();

            // Loads every stored definition and keeps only those that are active, not fixed and
            // flagged as parameter definitions; each kept entity is also recorded in
            // _originalEntities so CommitChanges can detect deletions.
            ReportParameterDefinitionManagerBC parameterManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
            List<DesignReportParameter> sharedParameterList = new List<DesignReportParameter>();
            foreach (ReportParameterDefinition parameterDefinition in parameterManager.GetAllParameterDefinitions())
            {
                if (parameterDefinition.IsActive && !parameterDefinition.Fixed && parameterDefinition.IsParameterDefinition)
                {
                    DesignReportParameter designParameter = new DesignReportParameter(parameterDefinition);
                    // The entity's Id is copied onto the RDL parameter of the new design
                    // parameter.
                    designParameter.RdlReportParameter.Id = parameterDefinition.Id;
                    sharedParameterList.Add(designParameter);
                    _originalEntities.Add(parameterDefinition);
                }
            }

            // With no report there are no report-level settings, so only shared Boolean settings
            // become descriptors.
            DefineControllingSettings(null);
            DefineControllingSettingsStates();
            // Must run after DefineControllingSettings, because it compares names against
            // _noSettingDescriptor. Any fix it makes is saved to the store straight away, whether
            // or not the dialog is later confirmed.
            UpdateInvalidParameterControllingSettings(sharedParameterList);
            // Shown in stored sort order; on commit, UpdateSharedParametersSortOrder rewrites
            // SortOrder from the list position, so moving a row changes the stored order.
            sharedParameterList.Sort(DesignReportParameter.CompareBySortOrder);

            _parameters = new ObservableCollection<ParameterDefinitionModel>();
            foreach (DesignReportParameter designParameter in sharedParameterList)
            {
                _parameters.Add(new ParameterDefinitionModel(this, designParameter));
            }
            CurrentParameter = _parameters.Count > 0 ? _parameters[0] : null;
            SelectedParameter = _currentParameter;

            InitialiseCommands();
        }

        public string Title => _title;

        public string HelpContext => _helpContext;

        public ObservableCollection<ParameterDefinitionModel> Parameters => _parameters;

        public DesignReportParameters OriginalParameters => _originalParameters;

        /// <summary>
        /// Bound to the list selection; changing it does not change the edited parameter until
        /// SelectedParameterChangedCommand runs.
        /// </summary>
        public ParameterDefinitionModel SelectedParameter
        {
            get { return _selectedParameter; }
            set { UpdateProperty("SelectedParameter", ref _selectedParameter, value); }
        }

        public ParameterDefinitionModel CurrentParameter
        {
            get { return _currentParameter; }
            set
            {
                // Runs only when the value really changes. Both views are refreshed because their
                // filters read the new current parameter (IsPublic for data types, DataType for
                // the file-name source). The source type mirrors are then reloaded from the model,
                // or reset to None when no parameter is current.
                if (UpdateProperty("CurrentParameter", ref _currentParameter, value))
                {
                    AvailableDataTypes.Refresh();
                    ValueSourceTypes.Refresh();
                    _currentParameter?.OnPropertyChanged("DataType");
                    _currentParameter?.OnPropertyChanged("SelectFromValuesSourceType");
                    SelectFromValuesSourceType = _currentParameter?.SelectFromValuesSourceType ?? ValueSourceType.None;
                    DefaultValueSourceType = _currentParameter?.DefaultValueSourceType ?? ValueSourceType.None;
                }
            }
        }

        public ValueSourceType SelectFromValuesSourceType
        {
            get { return _selectFromValuesSourceType; }
            set
            {
                // Writes back to the current parameter only when the value changed and a parameter
                // is current; with none current only the mirror changes.
                if (UpdateProperty("SelectFromValuesSourceType", ref _selectFromValuesSourceType, value) && _currentParameter != null)
                    _currentParameter.SelectFromValuesSourceType = value;
            }
        }

        public ValueSourceType DefaultValueSourceType
        {
            get { return _defaultValueSourceType; }
            set
            {
                if (UpdateProperty("DefaultValueSourceType", ref _defaultValueSourceType, value) && _currentParameter != null)
                    _currentParameter.DefaultValueSourceType = value;
            }
        }

        public DesignDataSetDefinitions DataSets => _dataSets;

        public IList<NamedSelectFromValue> AvailableSortOrders => _availableSortOrders;

        /// <summary>
        /// A new grouped view is built on every read, grouped by SettingCategory so report-level
        /// and shared settings appear under their own headings, with the "none" entry in its own
        /// category.
        /// </summary>
        public ListCollectionView ControllingSettingDescriptors
        {
            get
            {
                if (_controllingSettingDescriptors != null)
                {
                    ListCollectionView view = new ListCollectionView(_controllingSettingDescriptors);
                    PropertyGroupDescription group1 = new PropertyGroupDescription("SettingCategory");
                    view.GroupDescriptions.Add(group1);
                    return view;
                }
                return null;
            }
        }

        /// <summary>
        /// The descriptor list only holds the "none" entry when at least one real setting was
        /// found, so a non-zero count means a real controlling setting exists.
        /// </summary>
        public bool IsVisibilityControlSectionEnabled
        {
            get { return _controllingSettingDescriptors != null && _controllingSettingDescriptors.Count > 0; }
        }

        public List<KeyValuePair<string, bool>> ControllingSettingSetStates => _controllingSettingSetStates;

        internal ControllingSettingDescriptor NoSettingDescriptor => _noSettingDescriptor;

        public bool IsEditingSharedParameters => _isEditingSharedParameters;

        public bool IsEditingBlockParameters => _isEditingBlockParameters;

        /// <summary>
        /// In report mode this is true only when the owner report supplies at least one standard
        /// selection list source; in shared mode it is always false.
        /// </summary>
        public bool ShowConfigureStandardListsButton => IsValueSourceTypeAllowed(ValueSourceType.StandardValueList);

        public ListCollectionView AvailableDataTypes
        {
            get
            {
                // Created once over the full type-to-text mapping; AllowedDataTypeFilter hides
                // entries per parameter, so callers must Refresh after IsPublic or the current
                // parameter changes.
                if (_availableDataTypesView == null)
                {
                    List<KeyValuePair<TypeCode, string>> types = new List<KeyValuePair<TypeCode, string>>(ResourceKeys.GetTypeCodeTextMapping());
                    _availableDataTypesView = new ListCollectionView(types);
                    _availableDataTypesView.Filter = AllowedDataTypeFilter;
                }
                return _availableDataTypesView;
            }
        }

        public ListCollectionView ValueSourceTypes
        {
            get
            {
                // IsValueSourceTypeAllowed is evaluated only when the view is first created, so
                // later changes to the selection list map or data sets do not add or remove
                // entries; ValueSourceTypeFilter still applies per parameter on Refresh.
                if (_valueSourceTypes == null)
                {
                    Dictionary<ValueSourceType, string> available = ResourceKeys.GetValueSourceTypeTextMapping();
                    List<KeyValuePair<ValueSourceType, string>> usable = new List<KeyValuePair<ValueSourceType, string>>();
                    foreach (KeyValuePair<ValueSourceType, string> i in available)
                    {
                        if (IsValueSourceTypeAllowed(i.Key))
                            usable.Add(i);
                    }
                    _valueSourceTypes = new ListCollectionView(usable);
                    _valueSourceTypes.Filter = ValueSourceTypeFilter;
                }
                return _valueSourceTypes;
            }
        }

        /// <summary>
        /// Unlike ValueSourceTypes, this view is rebuilt on every read and passes isForDefault,
        /// which also removes the FileName source type.
        /// </summary>
        public ListCollectionView DefaultValueSourceTypes
        {
            get
            {
                Dictionary<ValueSourceType, string> available = ResourceKeys.GetValueSourceTypeTextMapping();
                List<KeyValuePair<ValueSourceType, string>> usable = new List<KeyValuePair<ValueSourceType, string>>();
                foreach (KeyValuePair<ValueSourceType, string> i in available)
                {
                    if (IsValueSourceTypeAllowed(i.Key, true))
                        usable.Add(i);
                }
                return new ListCollectionView(usable);
            }
        }

        public List<IExternalSelectionList> StandardValueLists
        {
            get { return _standardValueLists; }
            set
            {
                // Raises a change only when a different list instance is assigned.
                if (_standardValueLists != value)
                {
                    _standardValueLists = value;
                    OnNonEntityPropertyChanged("StandardValueLists");
                }
            }
        }

        public ObservableCollection<DesignEmbeddedValueList> EmbeddedValueLists => _embeddedValueLists;

        /// <summary>
        /// Multiple values are offered for every data type except Boolean, and never when no
        /// parameter is current.
        /// </summary>
        public bool IsMultiValueAvailable
        {
            get
            {
                return CurrentParameter != null &&
                       CurrentParameter.DataType != TypeCode.Boolean;
            }
        }

        public ICommand OkCommand { get; private set; }

        public ICommand SelectedParameterChangedCommand { get; private set; }

        public ICommand AddParameterCommand { get; private set; }

        public ICommand DeleteParameterCommand { get; private set; }

        public ICommand MoveParameterUpCommand { get; private set; }

        public ICommand MoveParameterDownCommand { get; private set; }

        public ICommand EditDefaultExpressionCommand { get; private set; }

        public ICommand EditDefaultMultivalueCommand { get; private set; }

        public ICommand EditDefaultValueListConfigurationCommand { get; private set; }

        public ICommand EditValidValuesCommand { get; private set; }

        public ICommand EditValidValueListConfigurationCommand { get; private set; }

        public ICommand ConfigureSelectionListsCommand { get; private set; }

        public ICommand IsPublicChangedCommand { get; private set; }

        public ICommand BrowseForFolderCommand { get; private set; }

        public ICommand ConfigureOpenFileWindowCommand { get; private set; }

        public ICommand MultiValueComboSelectionChangedCommand { get; private set; }

        public ICommand EditEmbeddedValueListsCommand { get; private set; }

        /// <summary>
        /// Runs base validation, then validates every model in list order, passing the same
        /// broken-rule list and name set to each. The first model that fails becomes current and
        /// selected so the user lands on it, and all collected rules are added to Errors, which
        /// sets HasErrors for ExecuteOkCommand.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            List<BrokenRule> parameterBrokenRules = new List<BrokenRule>();
            HashSet<string> parameterNames = new HashSet<string>();
            ParameterDefinitionModel firstInvalidParameter = null;
            foreach (ParameterDefinitionModel model in _parameters)
            {
                if (!model.Validate(parameterBrokenRules, parameterNames) && null == firstInvalidParameter)
                    firstInvalidParameter = model;
            }
            if (null != firstInvalidParameter)
            {
                CurrentParameter = firstInvalidParameter;
                SelectedParameter = firstInvalidParameter;
            }
            if (0 < parameterBrokenRules.Count)
            {
                Errors.AddRange(parameterBrokenRules.ToArray());
            }
        }

        /// <summary>
        /// Broken rules are shown in the shared broken-rules dialog under the parameter definition
        /// errors heading.
        /// </summary>
        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "ReportParameterDefinitionErrors_HeadingText");
        }

        /// <summary>
        /// Closing is never blocked here; validation is enforced only through ExecuteOkCommand.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        /// <summary>
        /// Raises a notification for a name that is not a property, so views listening for it can
        /// rebuild the default value template.
        /// </summary>
        internal void RefreshDefaultDataTemplate()
        {
            OnNonEntityPropertyChanged("RefreshDefaultDataTemplate");
        }

        /// <summary>
        /// Linear search by exact name; a null or whitespace name, or one with no matching
        /// descriptor, yields the "none" descriptor rather than null.
        /// </summary>
        internal ControllingSettingDescriptor FindSettingDescriptor(string parameterSettingName)
        {
            if (!String.IsNullOrWhiteSpace(parameterSettingName))
            {
                foreach (ControllingSettingDescriptor descriptor in _controllingSettingDescriptors)
                {
                    if (descriptor.SettingName == parameterSettingName)
                        return descriptor;
                }
            }
            return _noSettingDescriptor;
        }

        /// <summary>
        /// In shared mode a new definition is built with only a name and a String data type and
        /// gets an empty Id. At commit, UpdateParameterEntity inserts it whenever the manager finds
        /// no stored entity for that Id. In report mode creation is delegated to the report's
        /// parameter collection.
        /// </summary>
        internal DesignReportParameter CreateNewParameter(string name)
        {
            if (_isEditingSharedParameters)
            {
                const string parameterFormat = @"<ReportParameter Name=""{0}""><DataType>String</DataType></ReportParameter>";
                string parameterString = String.Format(parameterFormat, name);
                DesignReportParameter newParameter = new DesignReportParameter(new ReportParameterDefinition {Name = name, Definition = parameterString});
                newParameter.Id = Guid.Empty;
                return newParameter;
            }
            return _originalParameters.CreateParameter(name);
        }

        /// <summary>
        /// Finds the data source whose group holds this exact list instance (reference equality);
        /// returns null when no group holds it, including for a null list.
        /// </summary>
        internal string GetSelectionListDataSourceName(IExternalSelectionList selectionList)
        {
            foreach (KeyValuePair<string, List<IExternalSelectionList>> pair in _standardSelectionListsMap)
            {
                foreach (IExternalSelectionList entry in pair.Value)
                {
                    if (entry == selectionList)
                        return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetSelectionListDataSourceName, but reports success separately and sets
        /// dataSource to null on failure.
        /// </summary>
        internal bool TryFindSelectionListDataSourceName(IExternalSelectionList selectionList, out string dataSource)
        {
            foreach (KeyValuePair<string, List<IExternalSelectionList>> pair in _standardSelectionListsMap)
            {
                foreach (IExternalSelectionList entry in pair.Value)
                {
                    if (entry == selectionList)
                    {
                        dataSource = pair.Key;
                        return true;
                    }
                }
            }
            dataSource = null;
            return false;
        }

        /// <summary>
        /// Values are fetched through the owner report; a null result from the report is reported
        /// as failure.
        /// </summary>
        internal bool TryGetStandardSelectionListValues(string dataSourceName, IExternalSelectionList selectFromList, string listConfiguration, out Dictionary<string, ExternalSelectionListValue> selectionList)
        {
            selectionList = _ownerReport.GetStandardSelectFromValues(dataSourceName, selectFromList, listConfiguration, true);
            return selectionList != null;
        }

        /// <summary>
        /// Legacy references carry only a list name and are matched by display name; others are
        /// matched by Id.
        /// </summary>
        internal IExternalSelectionList GetSelectionListFromReference(DesignStandardValueListReference standardValueListReference)
        {
            if (standardValueListReference.IsLegacy)
                return GetSelectionListByName(standardValueListReference.ListName);
            return GetSelectionListById(standardValueListReference.ListId);
        }

        /// <summary>
        /// First list whose name matches exactly under a culture-sensitive, case-sensitive
        /// comparison; null when none matches.
        /// </summary>
        internal DesignEmbeddedValueList GetEmbeddedListByName(string embeddedListName)
        {
            foreach (DesignEmbeddedValueList valueList in _embeddedValueLists)
            {
                if (String.Compare(embeddedListName, valueList.Name) == 0)
                    return valueList;
            }
            return null;
        }

        /// <summary>
        /// Report-level Boolean settings are added first, in their sort order, and their names go
        /// into blockSettingNames. Shared definitions whose name is already in that set are then
        /// skipped, so a report-level setting hides a shared one with the same name. For example, a
        /// report Boolean "A" and a shared "A" yield one descriptor, in the report category.
        /// </summary>
        private void DefineControllingSettings(DesignReport report)
        {
            _controllingSettingDescriptors = new List<ControllingSettingDescriptor>();
            HashSet<string> blockSettingNames = new HashSet<string>();

            // Create from Report-level Setting Definitions
            if (null != report && null != report.ReportSettingDefinitions && 0 < report.ReportSettingDefinitions.Count)
            {
                var reportSettingDefinitions = new List<DesignReportSettingDefinition>(report.ReportSettingDefinitions.Values);
                reportSettingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);
                string settingCategory = ReportingResourceHelper.GetResourceString("ReportSettings_ReportSettings_Category");
                foreach (DesignReportSettingDefinition settingDefinition in reportSettingDefinitions)
                {
                    // The Boolean check comes before the name is recorded, so a non-Boolean report
                    // setting does not hide a shared setting with the same name.
                    if (settingDefinition.ValueType != SettingValueType.Boolean)
                        continue;
                    if (!blockSettingNames.Add(settingDefinition.Name))
                        continue;
                    ControllingSettingDescriptor controlSetting = new ControllingSettingDescriptor(settingDefinition.Name, settingCategory);
                    _controllingSettingDescriptors.Add(controlSetting);
                }
            }

            // Create from Shared Setting Definitions
            IList<ReportParameterDefinition> sharedSettingDefinitions = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetAllSettingDefinitions();
            var sharedDefListForSort = new List<DesignReportSettingDefinition>(sharedSettingDefinitions.Count);
            foreach (ReportParameterDefinition settingDefinition in sharedSettingDefinitions)
            {
                // Inactive shared definitions and those with a blank definition are skipped. Names
                // are recorded before the Boolean filter below, so among shared definitions the
                // first one with a given name wins even if it is not Boolean.
                if (!settingDefinition.IsActive)
                    continue;
                if (String.IsNullOrWhiteSpace(settingDefinition.Definition))
                    continue;
                if (!blockSettingNames.Add(settingDefinition.Name))
                    continue;
                DesignReportSettingDefinition designSettingDefinition = new DesignReportSettingDefinition(settingDefinition);
                sharedDefListForSort.Add(designSettingDefinition);
            }
            string sharedSettingsCategory = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings");
            sharedDefListForSort.Sort(DesignReportSettingDefinition.CompareBySortOrder);
            foreach (DesignReportSettingDefinition settingDefinition in sharedDefListForSort)
            {
                if (settingDefinition.ValueType != SettingValueType.Boolean)
                    continue;
                ControllingSettingDescriptor controlSetting = new ControllingSettingDescriptor(settingDefinition.Name, sharedSettingsCategory);
                _controllingSettingDescriptors.Add(controlSetting);
            }

            // Create the "none" descriptor
            _noSettingDescriptor = new ControllingSettingDescriptor(ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting"),
                ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting_Category"));
            // The "none" entry goes first, and only when at least one real setting exists, which
            // IsVisibilityControlSectionEnabled relies on.
            if (0 < _controllingSettingDescriptors.Count)
                _controllingSettingDescriptors.Insert(0, _noSettingDescriptor);
        }

        private void DefineControllingSettingsStates()
        {
            _controllingSettingSetStates = new List<KeyValuePair<string, bool>>();
            _controllingSettingSetStates.Add(new KeyValuePair<string, bool>(
                ReportingResourceHelper.GetResourceString("ControllingSettingSetState_True"), true));
            _controllingSettingSetStates.Add(new KeyValuePair<string, bool>(
                ReportingResourceHelper.GetResourceString("ControllingSettingSetState_False"), false));
        }

        /// <summary>
        /// Only shared mode is affected: a parameter whose controlling setting name equals the
        /// "none" descriptor's localized name has that name cleared to empty.
        /// </summary>
        private void UpdateInvalidParameterControllingSettings(List<DesignReportParameter> parametersToCheck)
        {
            // Adjust for the special case of missing Settings while editing Shared Parameters
            if (_isEditingSharedParameters)
            {
                List<DesignReportParameter> modifiedParameters = new List<DesignReportParameter>();
                foreach (DesignReportParameter parameter in parametersToCheck)
                {
                    if (String.IsNullOrEmpty(parameter.ControllingSettingName))
                        continue;
                    if (parameter.ControllingSettingName == _noSettingDescriptor.SettingName)
                    {
                        parameter.ControllingSettingName = String.Empty;
                        modifiedParameters.Add(parameter);
                    }
                }
                if (0 < modifiedParameters.Count)
                {
                    // The corrected parameters are saved at once with ownership checks suspended;
                    // any broken rules returned by UpdateParameterEntity are discarded here.
                    using (SecurityContext.SuspendLormeNixOwnershipChecks())
                    {
                        foreach (DesignReportParameter parameter in modifiedParameters)
                        {
                            UpdateParameterEntity(parameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commands built without a CanExecute handler are always enabled; the others re-check the
        /// current parameter state.
        /// </summary>
        private void InitialiseCommands()
        {
            this.OkCommand = new DelegateCommand(ExecuteOkCommand);
            this.SelectedParameterChangedCommand = new DelegateCommand(SelectedParameterChanged);
            this.AddParameterCommand = new DelegateCommand(AddParameter, CanAddParameter);
            this.DeleteParameterCommand = new DelegateCommand(DeleteParameter, CanDeleteParameter);
            this.MoveParameterUpCommand = new DelegateCommand(MoveParameterUp, CanMoveParameterUp);
            this.MoveParameterDownCommand = new DelegateCommand(MoveParameterDown, CanMoveParameterDown);
            this.EditDefaultExpressionCommand = new DelegateCommand(EditDefaultExpression);
            this.EditDefaultMultivalueCommand = new DelegateCommand(EditDefaultMultValue);
            this.EditDefaultValueListConfigurationCommand = new DelegateCommand(EditDefaultListConfiguration, CanEditDefaultListConfiguration);
            this.EditValidValuesCommand = new DelegateCommand(EditValidValues);
            this.EditValidValueListConfigurationCommand = new DelegateCommand(EditValidListConfiguration, CanEditValidListConfiguration);
            this.ConfigureSelectionListsCommand = new DelegateCommand(ConfigureSelectionLists, CanConfigureSelectionLists);
            this.IsPublicChangedCommand = new DelegateCommand(ProcessIsPublicChanged);
            this.BrowseForFolderCommand = new DelegateCommand(BrowseForFolder);
            this.ConfigureOpenFileWindowCommand = new DelegateCommand(ConfigureOpenFileWindow);
            this.MultiValueComboSelectionChangedCommand = new DelegateCommand(OnMultiValueSelectionChanged, CanExecuteMultivalueSelection);
            this.EditEmbeddedValueListsCommand = new DelegateCommand(EditEmbeddedValueLists);
        }

        /// <summary>
        /// Report mode allows StandardValueList only when at least one list source exists and
        /// DataSet only when data sets are available. Shared mode rejects StandardValueList,
        /// DataSet and EmbeddedValueList outright. FileName is then refused for defaults in either
        /// mode. For example, a report with no external data source rejects DataSet, while
        /// EmbeddedValueList is allowed.
        /// </summary>
        private bool IsValueSourceTypeAllowed(ValueSourceType sourceType, bool isForDefault = false)
        {
            if (!_isEditingSharedParameters)
            {
                if (ValueSourceType.StandardValueList == sourceType)
                    return _standardSelectionListsMap.Count > 0;
                if (ValueSourceType.DataSet == sourceType)
                    return (_dataSets?.Count ?? 0) > 0;
            }
            else
            {
                if (ValueSourceType.StandardValueList == sourceType ||
                    ValueSourceType.DataSet == sourceType ||
                    ValueSourceType.EmbeddedValueList == sourceType)
                    return false;
            }
            if (isForDefault && ValueSourceType.FileName == sourceType)
                return false;
            return true;
        }

        /// <summary>
        /// Errors is cleared first, so afterwards it holds only the current parameter's broken
        /// rules; with no current parameter the check passes.
        /// </summary>
        private bool ValidateCurrentParameter()
        {
            if (_currentParameter != null)
            {
                Errors.Clear();
                List<BrokenRule> brokenRules;
                if (!_currentParameter.Validate(out brokenRules))
                {
                    Errors.AddRange(brokenRules.ToArray());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the map and the flat list from the owner report, then works out whether only
        /// one data source supplies lists. Dictionary keys are distinct, so a second key always
        /// ends the loop: {"A"} gives single provider "A", {"A","B"} gives false and null, and an
        /// empty map gives true with a null name.
        /// </summary>
        private void UpdateStandardSelectionLists()
        {
            _standardSelectionListsMap = _ownerReport.GetStandardSelectionLists();
            _standardValueLists = new List<IExternalSelectionList>();
            foreach (List<IExternalSelectionList> externalListGroup in _standardSelectionListsMap.Values)
            {
                foreach (IExternalSelectionList selectionList in externalListGroup)
                {
                    _standardValueLists.Add(selectionList);
                }
            }
            _singleListProvider = true;
            _singleListDataSourceName = null;
            foreach (string keyValue in _standardSelectionListsMap.Keys)
            {
                if (null == _singleListDataSourceName)
                {
                    _singleListDataSourceName = keyValue;
                    continue;
                }
                if (_singleListDataSourceName != keyValue)
                {
                    _singleListProvider = false;
                    _singleListDataSourceName = null;
                    break;
                }
            }
            // Raised even if the new list matches the old one, because a new list instance is
            // built every time.
            OnNonEntityPropertyChanged("StandardValueLists");
        }

        /// <summary>
        /// Only lists with an empty Id can match by display name, since named lookups serve legacy
        /// references.
        /// </summary>
        private IExternalSelectionList GetSelectionListByName(string displayName)
        {
            if (!String.IsNullOrEmpty(displayName) && null != _standardSelectionListsMap)
            {
                foreach (List<IExternalSelectionList> externalListGroup in _standardSelectionListsMap.Values)
                {
                    foreach (IExternalSelectionList selectionList in externalListGroup)
                    {
                        if (String.Compare(displayName, selectionList.DisplayName) == 0 && selectionList.Id == Guid.Empty)
                            return selectionList;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An empty Id never matches, so lists without an Id are found only through
        /// GetSelectionListByName.
        /// </summary>
        private IExternalSelectionList GetSelectionListById(Guid id)
        {
            if (id != Guid.Empty && null != _standardSelectionListsMap)
            {
                foreach (List<IExternalSelectionList> externalListGroup in _standardSelectionListsMap.Values)
                {
                    foreach (IExternalSelectionList selectionList in externalListGroup)
                    {
                        if (selectionList.Id == id)
                            return selectionList;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Called only after a successful OK, when the window has already been closed.
        /// </summary>
        private void CommitChanges()
        {
            if (_isEditingSharedParameters)
            {
                // Sort orders follow the final list position before any entity is written.
                UpdateSharedParametersSortOrder();

                // Update any that have changed
                foreach (ParameterDefinitionModel parameter in _parameters)
                {
                    // Taking each kept entity out of _originalEntities leaves only the entities
                    // whose models were deleted; newly added parameters have no original entity to
                    // remove.
                    _originalEntities.Remove(parameter.OriginalEntity);
                    // Each write stops the commit at its first broken rule, so earlier inserts,
                    // updates and deletes stay in the store.
                    List<BrokenRule> brokenRules = UpdateParameterEntity(parameter.UpdateDesignReportParameter());
                    if (null != brokenRules && 0 < brokenRules.Count)
                    {
                        // Bad, but we already may have updated some...
                        ShowErrorMessages(brokenRules);
                        return;
                    }
                }

                // Delete the ones left behind
                ReportParameterDefinitionManagerBC parameterManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                // Every entity still left belongs to a parameter deleted in the dialog and is
                // deleted from the store.
                foreach (ReportParameterDefinition parameterEntity in _originalEntities)
                {
                    List<BrokenRule> brokenRules = parameterManager.Delete(parameterEntity);
                    if (null != brokenRules && 0 < brokenRules.Count)
                    {
                        // Bad, but we already may have updated or deleted some...
                        ShowErrorMessages(brokenRules);
                        return;
                    }
                }
            }
            else
            {
                // Remove the ones we edited from the Report...
                foreach (DesignReportParameter changedParameter in _changedParameters)
                {
                    _originalParameters.RemoveParameter(changedParameter);
                }
                // Add whatever we have in to the Report
                foreach (ParameterDefinitionModel parameter in _parameters)
                {
                    DesignReportParameter designParameter = parameter.UpdateDesignReportParameter();
                    _originalParameters.AddParameter(designParameter);
                }
            }
        }

        /// <summary>
        /// Positions become sort orders: the list order [P, Q, R] stores 0, 1 and 2.
        /// </summary>
        private void UpdateSharedParametersSortOrder()
        {
            for (int i = 0; i < _parameters.Count; i++)
            {
                _parameters[i].SortOrder = i;
            }
        }

        /// <summary>
        /// Inserts when the manager has no entity for the Id, and updates only when the name or the
        /// serialized XML differs from the stored entity. Otherwise nothing is written and null is
        /// returned. The write goes through a clone, so the entity held by the parameter keeps its
        /// old values.
        /// </summary>
        private static List<BrokenRule> UpdateParameterEntity(DesignReportParameter parameter)
        {
            List<BrokenRule> brokenRules = null;
            ReportParameterDefinition parameterEntity = parameter.ParameterEntity;
            string parameterXml = parameter.ToXml();
            ReportParameterDefinitionManagerBC parameterManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
            bool performDoDatabaseUpdate, isInsert;
            if (null == parameterManager.Get(parameterEntity.Id))
            {
                performDoDatabaseUpdate = true;
                isInsert = true;
            }
            else
            {
                isInsert = false;
                performDoDatabaseUpdate = (
                    (parameterEntity.Name != parameter.Name) ||
                    (parameterEntity.Definition != parameterXml));
            }
            if (performDoDatabaseUpdate)
            {
                ReportParameterDefinition dbParameterDefinition = parameterEntity.Clone() as ReportParameterDefinition;
                dbParameterDefinition.Name = parameter.Name;
                dbParameterDefinition.Definition = parameterXml;
                if (isInsert)
                    brokenRules = parameterManager.Insert(dbParameterDefinition);
                else
                    brokenRules = parameterManager.Update(dbParameterDefinition);
            }
            return brokenRules;
        }

        /// <summary>
        /// Non-public block parameters may only be Boolean or String. For example, with a block
        /// parameter that is not public, DateTime is filtered out, while non-block parameters,
        /// public block parameters or no current parameter allow every type.
        /// </summary>
        private bool AllowedDataTypeFilter(object item)
        {
            var typeItem = item as KeyValuePair<TypeCode, string>?;
            if (null != typeItem)
            {
                return (!_isEditingBlockParameters || null == _currentParameter || _currentParameter.IsPublic || (typeItem.Value.Key == TypeCode.Boolean || typeItem.Value.Key == TypeCode.String));
            }
            return false;
        }

        /// <summary>
        /// FileName is offered only for String parameters, and also when no parameter is current,
        /// since a missing data type counts as String; every other source type passes.
        /// </summary>
        private bool ValueSourceTypeFilter(object item)
        {
            var valueSourceTypeItem = item as KeyValuePair<ValueSourceType, string>?;
            if (null != valueSourceTypeItem)
            {
                if (valueSourceTypeItem.Value.Key == ValueSourceType.FileName)
                {
                    var isTypeStringParameter = ((_currentParameter?.DataType ?? TypeCode.String) == TypeCode.String);
                    return isTypeStringParameter;
                }

                return true;
            }
            return false;
        }


        #region Command Handlers

        /// <summary>
        /// The window is closed before CommitChanges runs, so any broken rules from the commit are
        /// shown after the dialog has gone.
        /// </summary>
        private void ExecuteOkCommand(object parameter)
        {
            Validate();
            if (!HasErrors)
            {
                Close(true);
                CommitChanges();
            }
        }

        /// <summary>
        /// If the current parameter is invalid, the list selection snaps back to it, so the user
        /// cannot leave a parameter with errors; its broken rules remain in Errors.
        /// </summary>
        private void SelectedParameterChanged(object parameter)
        {
            if (SelectedParameter == CurrentParameter)
                return;
            if (ValidateCurrentParameter())
                CurrentParameter = SelectedParameter;
            else
                SelectedParameter = CurrentParameter;
        }

        /// <summary>
        /// Adding is allowed when there is no current parameter or when it validates; this check
        /// does not touch Errors.
        /// </summary>
        private bool CanAddParameter(object parameter)
        {
            List<BrokenRule> brokenRules;
            return _currentParameter?.Validate(out brokenRules) ?? true;
        }

        private void AddParameter(object parameter)
        {
            List<BrokenRule> brokenRules;
            if (!(_currentParameter?.Validate(out brokenRules) ?? true))
                return;

            // Appends 1, 2, 3… to the localized base name until no existing name matches
            // case-insensitively. With base "N" and existing "N1" and "n2", it tries N1 (taken),
            // then N2 (taken, ignoring case), and picks N3.
            string cannedNewName = ReportingResourceHelper.GetResourceString("DesignerModel_NewParameterName");
            string newName = null;
            int expander = 1;
            while (null == newName)
            {
                newName = cannedNewName + expander++;
                foreach (ParameterDefinitionModel checkParameter in _parameters)
                {
                    if (String.Compare(checkParameter.Name, newName, true) != 0)
                        continue;
                    newName = null;
                    break;
                }
            }
            // The new parameter goes at the end of the list and becomes both current and selected.
            ParameterDefinitionModel model = new ParameterDefinitionModel(this, CreateNewParameter(newName));
            _parameters.Add(model);
            CurrentParameter = model;
            SelectedParameter = model;
        }

        private bool CanDeleteParameter(object parameter)
        {
            return _currentParameter != null && _parameters != null && _parameters.Count > 0;
        }

        /// <summary>
        /// The current parameter moves to a neighbour before removal so the CurrentParameter setter
        /// runs while the old row still exists. With three rows and index 1 removed, index 2
        /// becomes current; removing the last row picks the one before it; removing the only row
        /// clears both current and list.
        /// </summary>
        private void DeleteParameter(object parameter)
        {
            if (_currentParameter != null)
            {
                int currentParameterIndex = _parameters.IndexOf(_currentParameter);
                if (currentParameterIndex < _parameters.Count - 1)
                {
                    CurrentParameter = _parameters[currentParameterIndex + 1]; // position onto the next parameter
                    _parameters.RemoveAt(currentParameterIndex);
                }
                else if (_parameters.Count > 1)
                {
                    CurrentParameter = _parameters[currentParameterIndex - 1]; // position onto the previous parameter
                    _parameters.RemoveAt(currentParameterIndex);
                }
                else
                {
                    CurrentParameter = null; // clear the selection
                    _parameters.Clear(); // clear the collection
                }
                // Deletion only changes the list here. At commit a removed report parameter is not
                // re-added, and a removed shared parameter's entity is still in _originalEntities,
                // so it is deleted.
                SelectedParameter = CurrentParameter;
            }
        }

        private bool CanMoveParameterUp(object parameter)
        {
            return _currentParameter != null && _parameters.IndexOf(_currentParameter) > 0;
        }

        /// <summary>
        /// Move keeps the same object, so CurrentParameter stays unchanged; the new position
        /// becomes the stored order on commit.
        /// </summary>
        private void MoveParameterUp(object parameter)
        {
            if (_currentParameter != null)
            {
                int currentIndex = Parameters.IndexOf(_currentParameter);
                if (currentIndex > 0)
                    _parameters.Move(currentIndex, currentIndex - 1); // parameter swap with the one infront of current
            }
        }

        private bool CanMoveParameterDown(object parameter)
        {
            return _currentParameter != null && _parameters.IndexOf(_currentParameter) < _parameters.Count - 1;
        }

        private void MoveParameterDown(object parameter)
        {
            if (_currentParameter != null)
            {
                int currentIndex = _parameters.IndexOf(_currentParameter);
                if (currentIndex >= 0 && currentIndex < _parameters.Count - 1)
                    _parameters.Move(currentIndex, currentIndex + 1); // parameter swap with the one after the current
            }
        }

        /// <summary>
        /// The expression editor works on a DesignValue made from the current parameter, and the
        /// result is copied back only when the dialog returns true.
        /// </summary>
        private void EditDefaultExpression(object parameter)
        {
            if (_currentParameter != null)
            {
                DesignValue designValue = _currentParameter.MakeDesignValue();
                var viewModel = new ExpressionEditorViewModel(designValue);
                var modalResult = new ExpressionEditorWindow() {DataContext = viewModel}.ShowDialog();

                if (modalResult == true)
                {
                    _currentParameter.DefaultValueInternal = designValue.Expression;
                }
            }
        }

        /// <summary>
        /// The stored default is split into separate values and turned into UI objects for the data
        /// type before editing; a null split passes null to the editor.
        /// </summary>
        private void EditDefaultMultValue(object parameter)
        {
            if (_currentParameter != null)
            {
                IEnumerable<string> splitString = ValuePersistenceHelper.SplitMultiValueString(_currentParameter.DefaultValueInternal);
                IEnumerable<object> objects = splitString == null ? null : ValuePersistenceHelper.StringsToUiObjects(splitString, _currentParameter.DataType);

                var editValueViewModel = new EditMultiValueListExViewModel(ValuePersistenceHelper.TypeCodeToNearestValueType(_currentParameter.DataType), objects);
                var editValueView = new EditMultiValueListExWindow() {DataContext = editValueViewModel};
                // On OK, values typed as strings are parsed for the data type and other items are
                // used as they are. Each value is then written in two forms: the persisted string
                // that becomes DefaultValueInternal and the user display string that becomes
                // DefaultValueInternalUser.
                if (editValueView.ShowDialog().GetValueOrDefault(false))
                {
                    List<string> userStrings = new List<string>();
                    List<string> futureDefaultValueList = new List<string>();
                    foreach (var item in editValueViewModel.DefinedValues)
                    {
                        object obj;
                        string itemStr = item as string;
                        if (itemStr != null)
                            obj = ValuePersistenceHelper.UserStringToObject(itemStr, _currentParameter.DataType);
                        else
                            obj = item;

                        futureDefaultValueList.Add(ValuePersistenceHelper.ObjectToString(obj, _currentParameter.DataType));
                        userStrings.Add(ValuePersistenceHelper.ObjectToUserString(obj, _currentParameter.DataType));
                    }
                    _currentParameter.DefaultValueInternal = ValuePersistenceHelper.MakeMultiValueString(futureDefaultValueList);
                    _currentParameter.DefaultValueInternalUser = ValuePersistenceHelper.MakeMultiValueUserDisplayString(userStrings);
                }
            }
        }

        /// <summary>
        /// Enabled only when the chosen default list supports configuration.
        /// </summary>
        private bool CanEditDefaultListConfiguration(object parameter)
        {
            return _currentParameter?.SelectedDefaultValueList != null &&
                   _currentParameter.SelectedDefaultValueList is IConfigurableExternalSelectionList;
        }

        /// <summary>
        /// If Configure returns false, the existing configuration stays. Exceptions are logged and
        /// shown in a message box, so a failing list cannot stop the dialog.
        /// </summary>
        private void EditDefaultListConfiguration(object parameter)
        {
            IConfigurableExternalSelectionList configurableList = _currentParameter.SelectedDefaultValueList as IConfigurableExternalSelectionList;
            if (configurableList != null)
            {
                using (new DispatcherExceptionFilter())
                {
                    try
                    {
                        string newConfiguration;
                        if (configurableList.Configure(_currentParameter.DefaultValueListConfiguration, out newConfiguration))
                        {
                            _currentParameter.DefaultValueListConfiguration = newConfiguration;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Instance.ProcessException(ex);
                        MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("ReportParametersViewModel_DefaultStandardValueErrorFormat"), ex.Message), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Each valid value is brought to its stored string form (strings as they are, other
        /// objects converted for the data type) and then to a UI object the editor can show.
        /// </summary>
        private void EditValidValues(object parameter)
        {
            if (_currentParameter != null)
            {
                List<NamedSelectFromValue> valueList = new List<NamedSelectFromValue>();

                foreach (NamedSelectFromValue it in _currentParameter.InternalValidValues)
                {
                    string itemValueStr;
                    {
                        string itemStr = it.Value as string;
                        if (itemStr != null)
                        {
                            itemValueStr = itemStr;
                        }
                        else
                        {
                            itemValueStr = ValuePersistenceHelper.ObjectToString(it.Value, _currentParameter.DataType);
                        }
                    }
                    object obj = ValuePersistenceHelper.StringToUiObject(itemValueStr, _currentParameter.DataType);
                    valueList.Add(new NamedSelectFromValue(it.Name, obj));
                }
                // Blank entries are allowed only for String parameters with AllowBlank set; null
                // handling and multi-line input follow the parameter's settings.
                NamedValueListExWindow getValuesWindow = new NamedValueListExWindow(_currentParameter.DataType,
                    valueList, _currentParameter.IsNullable, _currentParameter.DataType == TypeCode.String && _currentParameter.AllowBlank);
                getValuesWindow.AllowMultiLineValues = _currentParameter.IsMultiLine;
                // Only when the window returns true is the list rebuilt, with user strings parsed
                // to typed objects, and it replaces InternalValidValues as a whole.
                if (getValuesWindow.ShowDialog() == true)
                {
                    List<NamedSelectFromValue> futureValueList = new List<NamedSelectFromValue>();
                    foreach (NamedSelectFromValue it in getValuesWindow.GetNamedValues())
                    {
                        object obj;
                        string itemStr = it.Value as string;
                        if (itemStr != null)
                            obj = ValuePersistenceHelper.UserStringToObject(itemStr, _currentParameter.DataType);
                        else
                            obj = it.Value;

                        futureValueList.Add(new NamedSelectFromValue(it.Name, obj));
                    }
                    _currentParameter.InternalValidValues = futureValueList;
                }
            }
        }

        private bool CanEditValidListConfiguration(object parameter)
        {
            return _currentParameter?.SelectedValidValueList != null &&
                   _currentParameter.SelectedValidValueList is IConfigurableExternalSelectionList;
        }

        /// <summary>
        /// Mirrors EditDefaultListConfiguration for the valid values list and its configuration.
        /// </summary>
        private void EditValidListConfiguration(object parameter)
        {
            IConfigurableExternalSelectionList configurableList = _currentParameter.SelectedValidValueList as IConfigurableExternalSelectionList;
            if (configurableList != null)
            {
                using (new DispatcherExceptionFilter())
                {
                    try
                    {
                        string newConfiguration;
                        if (configurableList.Configure(_currentParameter.ValidValueListConfiguration, out newConfiguration))
                        {
                            _currentParameter.ValidValueListConfiguration = newConfiguration;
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
        /// Enabled only when the command parameter resolves to a non-empty data source name and the
        /// owner report has a configurable provider for it.
        /// </summary>
        private bool CanConfigureSelectionLists(object parameter)
        {
            string dataSourceName;
            IConfigurableExternalSelectionListProvider configurableProvider;
            return TryGetDataSourceName(parameter, out dataSourceName) && !String.IsNullOrEmpty(dataSourceName) && _ownerReport.TryGetConfigurableSelectionListProvider(dataSourceName, out configurableProvider);
        }

        private void ConfigureSelectionLists(object parameter)
        {
            if (parameter != null)
            {
                string dataSourceName;
                IConfigurableExternalSelectionListProvider configurableProvider;
                if (TryGetDataSourceName(parameter, out dataSourceName) && _ownerReport.TryGetConfigurableSelectionListProvider(dataSourceName, out configurableProvider))
                {
                    using (new DispatcherExceptionFilter())
                    {
                        try
                        {
                            // Only when the provider reports a change are the lists rebuilt and
                            // the current parameter's selected lists re-pointed.
                            if (configurableProvider.ConfigureLists())
                            {
                                // Update these in case the user modified them
                                UpdateStandardSelectionLists();

                                // Reselect any possible Defaults from the new list
                                IExternalSelectionList origDefaultSelectList = _currentParameter.SelectedDefaultValueList;
                                if (null != origDefaultSelectList)
                                {
                                    string existingConfig = _currentParameter.DefaultValueListConfiguration;
                                    _currentParameter.SelectedDefaultValueList = origDefaultSelectList.Id == Guid.Empty ? GetSelectionListByName(origDefaultSelectList.DisplayName) : GetSelectionListById(origDefaultSelectList.Id);
                                    _currentParameter.DefaultValueListConfiguration = existingConfig;
                                }

                                // Reselected ValidValues from the new list too
                                IExternalSelectionList origValidSelectList = _currentParameter.SelectedValidValueList;
                                if (null != origValidSelectList)
                                {
                                    string existingConfig = _currentParameter.ValidValueListConfiguration;
                                    _currentParameter.SelectedValidValueList = origValidSelectList.Id == Guid.Empty ? GetSelectionListByName(origValidSelectList.DisplayName) : GetSelectionListById(origValidSelectList.Id);
                                    _currentParameter.ValidValueListConfiguration = existingConfig;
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

        /// <summary>
        /// The command parameter names the target: "DefaultValue" or "ValidValues", and it counts
        /// only when that side uses a standard value list. With one provider its name is used
        /// directly; otherwise the provider of the selected list is looked up. An empty result,
        /// including a null name, returns false.
        /// </summary>
        private bool TryGetDataSourceName(object parameter, out string dataSourceName)
        {
            dataSourceName = String.Empty;
            if (null != _currentParameter)
            {
                string parameterType = parameter as string;
                if (null != parameterType && !String.IsNullOrEmpty(parameterType))
                {
                    if (parameterType == "DefaultValue" && _currentParameter.DefaultValueSourceType == ValueSourceType.StandardValueList)
                    {
                        if (_singleListProvider)
                            dataSourceName = _singleListDataSourceName;
                        else
                            dataSourceName = GetSelectionListDataSourceName(_currentParameter.SelectedDefaultValueList);
                    }
                    else if (parameterType == "ValidValues" && _currentParameter.SelectFromValuesSourceType == ValueSourceType.StandardValueList)
                    {
                        if (_singleListProvider)
                            dataSourceName = _singleListDataSourceName;
                        else
                            dataSourceName = GetSelectionListDataSourceName(_currentParameter.SelectedValidValueList);
                    }
                }
            }
            return !String.IsNullOrEmpty(dataSourceName);
        }

        /// <summary>
        /// After a change to IsPublic the data type view is refreshed and searched for the current
        /// type. If the filter now hides that type, the parameter falls back to String. For
        /// example, a block parameter of type DateTime that is made non-public becomes String.
        /// </summary>
        private void ProcessIsPublicChanged(object parameter)
        {
            TypeCode currentType = _currentParameter.DataType;
            AvailableDataTypes.Refresh();
            bool stillValid = false;
            foreach (KeyValuePair<TypeCode, string> item in _availableDataTypesView)
            {
                if (item.Key == currentType)
                {
                    stillValid = true;
                    break;
                }
            }
            if (!stillValid)
            {
                // Reset to String, which is guaranteed to be allowed in both modes
                _currentParameter.DataType = TypeCode.String;   // this triggers change notification to pick up the label as well
            }
            else
            {
                // The type is unchanged, but its notification is raised again so bound type
                // controls pick up the refreshed view.
                _currentParameter.OnPropertyChanged("DataType");
            }
        }

        /// <summary>
        /// PathHelper updates oldFolder through ref only when the browse is confirmed, and only
        /// then is the folder stored on the parameter.
        /// </summary>
        private void BrowseForFolder(object parameter)
        {
            if (null != _currentParameter.ValidValuesFileNameReference)
            {
                string oldFolder = _currentParameter.ValidValuesFileNameReference.Folder;
                if (PathHelper.BrowseForFolder(ReportingResourceHelper.GetResourceString("FileNameValidValues_FolderBrowsePrompt"), ref oldFolder))
                {
                    _currentParameter.ValidValuesFileNameFolder = oldFolder;
                }
            }
        }

        /// <summary>
        /// The configuration view model edits the file name reference object directly; on OK its
        /// folder is copied back through ValidValuesFileNameFolder on the parameter.
        /// </summary>
        private void ConfigureOpenFileWindow(object parameter)
        {
            if (null != _currentParameter.ValidValuesFileNameReference)
            {
                ConfigureFileNameValidValuesWindow editor = new ConfigureFileNameValidValuesWindow();
                var viewModel = new ConfigureFileNameValidValuesViewModel(_currentParameter.ValidValuesFileNameReference);
                editor.DataContext = viewModel;
                if (editor.ShowDialog().GetValueOrDefault(false))
                {
                    _currentParameter.ValidValuesFileNameFolder = _currentParameter.ValidValuesFileNameReference.Folder;
                }
            }
        }

        /// <summary>
        /// Enabled only for multi-value parameters that have at least one select-from value to
        /// choose defaults from.
        /// </summary>
        private bool CanExecuteMultivalueSelection(object parameter)
        {
            return (_currentParameter != null && 
                    _currentParameter.IsMultiValue && 
                    _currentParameter.SelectFromValuesDescriptorsForDefault.Count > 0);
        }

        /// <summary>
        /// The command parameter is expected to be a tuple whose first item lists the combo's
        /// entries; each entry's selection state is applied by display value.
        /// UpdateMultiValueSelectValues runs even when the parameter is not such a tuple.
        /// </summary>
        private void OnMultiValueSelectionChanged(object parameter)
        {
            Tuple<List<MultiValueSelectItem>, object> tup = parameter as Tuple<List<MultiValueSelectItem>, object>;
            if (tup != null)
            {
                var items = tup.Item1;
            
                foreach (MultiValueSelectItem item in items)
                {
                    _currentParameter.UpdateMultiValueSelectFromItem(item.DisplayValue, item.IsSelected);
                }
            }
            _currentParameter.UpdateMultiValueSelectValues();
        }

        /// <summary>
        /// A snapshot, taken before the embedded lists are edited, of the list names and default
        /// value name a parameter refers to. After the dialog those old names are looked up in
        /// OriginalNameToListMap to reattach the parameter to the edited lists.
        /// </summary>
        private class EmbeddedListConfiguration
        {
            private readonly ParameterDefinitionModel _parameter;
            private readonly bool _validNeedsReset;
            private readonly string _validListName;
            private readonly bool _defaultNeedsReset;
            private readonly string _defaultListName;
            private readonly bool _defaultValueNeedsReset;
            private readonly string _defaultValueName;

            internal EmbeddedListConfiguration(ParameterDefinitionModel parameter)
            {
                _parameter = parameter;
                _validListName = parameter.ValidValuesEmbeddedList?.Name;
                _defaultListName = parameter.DefaultValueEmbeddedList?.Name;
                _defaultValueName = parameter.DefaultValueEmbeddedValueName;

                // A reset is needed only for references that have a non-blank name; blank names
                // leave that reference unchanged.
                _validNeedsReset = !String.IsNullOrWhiteSpace(_validListName);
                _defaultNeedsReset = !String.IsNullOrWhiteSpace(_defaultListName);
                _defaultValueNeedsReset = !String.IsNullOrWhiteSpace(_defaultValueName);
            }

            internal ParameterDefinitionModel Parameter => _parameter;

            internal bool ValidNeedsReset => _validNeedsReset;

            internal string ValidListName => _validListName;

            internal bool DefaultNeedsReset => _defaultNeedsReset;

            internal string DefaultListName => _defaultListName;

            internal bool DefaultValueNeedsReset => _defaultValueNeedsReset;

            internal string DefaultValueName => _defaultValueName;

            /// <summary>
            /// Decides which parameters get a snapshot: those with a non-blank valid values or
            /// default embedded list name.
            /// </summary>
            internal static bool NeedsReset(ParameterDefinitionModel parameter)
            {
                return !String.IsNullOrWhiteSpace(parameter.ValidValuesEmbeddedList?.Name) ||
                       !String.IsNullOrWhiteSpace(parameter.DefaultValueEmbeddedList?.Name);
            }
        }

        /// <summary>
        /// Snapshots every parameter that refers to an embedded list, then edits the lists inside
        /// one undo/redo change recorded on the owner report. The embedded list collection is
        /// registered as a memento source so the edit can be undone. Does nothing when there is no
        /// owner report.
        /// </summary>
        private void EditEmbeddedValueLists(object parameter)
        {
            if (null != _ownerReport)
            {
                List<EmbeddedListConfiguration> parameterNeedingReset = new List<EmbeddedListConfiguration>();
                foreach (ParameterDefinitionModel model in Parameters)
                {
                    if (EmbeddedListConfiguration.NeedsReset(model))
                        parameterNeedingReset.Add(new EmbeddedListConfiguration(model));
                }

                string selection = parameter as string;
                // Any command parameter other than "ValidValues", including null, targets the
                // default value list.
                bool forValidValues = null != selection && selection == "ValidValues";
                string selectedListName = forValidValues ?
                    CurrentParameter?.ValidValuesEmbeddedList?.Name :
                    CurrentParameter?.DefaultValueEmbeddedList?.Name;

                using (var undoRedoContext = _ownerReport.UndoRedo.RecordChange("UndoRedo_EditEmbeddedValueLists"))
                {
                    undoRedoContext.AddMementoChangeSource(_ownerReport, _ownerReport.EmbeddedValueLists as IDocumentMemento);

                    var wnd = new EditEmbeddedValueListsWindow();
                    var viewModel = new EditEmbeddedValueListsViewModel(_ownerReport, selectedListName);
                    wnd.Owner = WindowHelper.GetActiveWindow();
                    wnd.DataContext = viewModel;
                    // Parameter references are remapped only when the dialog returns true;
                    // otherwise the parameters keep their old list references.
                    if (wnd.ShowDialog() == true)
                    {
                        // Reset any implicit/possibly invalid references to embedded lists
                        foreach (EmbeddedListConfiguration config in parameterNeedingReset)
                        {
                            if (config.ValidNeedsReset)
                            {
                                // Snapshot names are looked up in the dialog's original-name map,
                                // so a renamed list stays attached to its parameters. A name
                                // missing from the map leaves the old reference as it is.
                                if (viewModel.OriginalNameToListMap.TryGetValue(config.ValidListName, out DesignEmbeddedValueList newValidList))
                                    config.Parameter.ValidValuesEmbeddedList = newValidList;
                            }
                            if (config.DefaultNeedsReset)
                            {
                                if (viewModel.OriginalNameToListMap.TryGetValue(config.DefaultListName, out DesignEmbeddedValueList newDefaultList))
                                {
                                    config.Parameter.DefaultValueEmbeddedList = newDefaultList;
                                    // The default value name is set again only when a label in the
                                    // new default list still equals it exactly (ordinal
                                    // comparison).
                                    if (config.DefaultValueNeedsReset)
                                    {
                                        foreach (DesignParameterValue value in newDefaultList.Values)
                                        {
                                            if (0 == String.CompareOrdinal(value.Label.Expression, config.DefaultValueName))
                                                config.Parameter.DefaultValueEmbeddedValueName = value.Label.Expression;
                                        }
                                    }
                                }
                            }
                        }
                        // Update the current list too
                        if (null != CurrentParameter && null != viewModel.CurrentValueList)
                        {
                            // The list chosen in the dialog is found by exact name among the
                            // report's embedded lists and set on the current parameter's targeted
                            // side. This overrides any remapping done above for that side, and it
                            // sets null if no list has that name.
                            DesignEmbeddedValueList currentParameterList = null;
                            foreach (DesignEmbeddedValueList newValues in EmbeddedValueLists)
                            {
                                if (0 == String.CompareOrdinal(viewModel.CurrentValueList.Name, newValues.Name))
                                {
                                    currentParameterList = newValues;
                                    break;
                                }
                            }
                            if (forValidValues)
                                CurrentParameter.ValidValuesEmbeddedList = currentParameterList;
                            else
                                CurrentParameter.DefaultValueEmbeddedList = currentParameterList;
                        }
                    }
                }
            }
        }

        #endregion Command Handlers
    }
}
