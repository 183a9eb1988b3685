/*
 * Edits report setting definitions in one of two modes. With no settings collection it loads the
 * shared settings from the ReportParameterDefinition manager; otherwise it edits clones of one
 * report's local settings. SelectedReportSetting follows the list, while CurrentReportSetting is
 * the setting whose details are bound, and it only moves after validation passes in
 * SelectedReportSettingChanged, which then calls UpdateValues to resync the cached flags, the
 * default-value lookup and the controlling-setting choices. Property setters write straight into
 * the current working copy and then re-derive dependent state such as editor visibility and the
 * list of keys for the default. Nothing is stored until ProcessOk validates and CommitChanges
 * either sends one batch of shared-definition changes or refills the report's own collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Controls;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Reporting.View.Designer;
using static LormeNix.Reporting.View.MultiValueSelectionListUC;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// All edits go to working copies, so they are dropped unless CommitChanges runs. Most detail
    /// properties return neutral values (false, empty text, String, None) while
    /// CurrentReportSetting is null.
    /// </summary>
    public class ReportSettingsExViewModel : BaseViewModel<ReportDefinition>
    {
        private readonly string _title;
        private readonly DesignReport _ownerReport;
        /// <summary>
        /// Ids of stored shared definitions this dialog takes responsibility for in shared mode:
        /// every active, non-empty one plus every later entry whose name repeats. CommitChanges
        /// removes any of them that no kept setting matches back. The set stays empty in local
        /// mode.
        /// </summary>
        private readonly HashSet<Guid> _originalSharedSettingsIds;

        /// <summary>
        /// The report's own settings collection in local mode and null in shared mode;
        /// IsSharedSettings is defined by that null. CommitChanges clears and refills it.
        /// </summary>
        private readonly DesignReportSettingDefinitions _originalReportSettings;
        private ObservableCollection<DesignReportSettingDefinition> _reportSettings;
        /// <summary>
        /// _selectedReportSetting tracks the list selection and _currentReportSetting the setting
        /// being edited. They differ between a list click and SelectedReportSettingChanged, and
        /// AddSetting, DeleteSetting and the failed-validation path change only the selection.
        /// </summary>
        private DesignReportSettingDefinition _selectedReportSetting;
        private DesignReportSettingDefinition _currentReportSetting;

        /// <summary>
        /// Hold the names "Visible" or "Collapsed" for the single-choice and multi-choice default
        /// editors; CheckVisibilityListSelectionDefault sets them.
        /// </summary>
        private string _visibilityListSelectionDefault;
        private string _visibilityListMultiSelectionDefault;
        private string _multivalueRepresentation;

        private bool _isControllingSettingsEnabled;

        private bool _isSettingSectionEnabled;
        private bool _isStateSectionEnabled;
        /// <summary>
        /// Cached copies of the current setting's standard-list and embedded-list flags.
        /// UpdateValues loads them when the current setting changes, and the setters compare
        /// against these caches before touching the setting.
        /// </summary>
        private bool _useStandardSettings;
        private bool _useEmbeddedValueList;
        private bool _showGroups;

        /// <summary>
        /// Candidate controllers for the current setting, rebuilt by DefineControllingSettings each
        /// time the current setting changes.
        /// </summary>
        private List<ControllingSettingDescriptor> _controllingSettingDescriptors;
        /// <summary>
        /// The two resource texts offered as choices for the controlling state.
        /// </summary>
        private readonly List<string> _controllingSettingSetStates;

        /// <summary>
        /// Built lazily on first read of ValueSourceTypes and reused afterwards.
        /// </summary>
        private ListCollectionView _valueSourceTypes;
        private List<string> _standardSelectFromValuesNames;
        /// <summary>
        /// An empty entry followed by every key of _currentSettingsForDefault; stays empty when no
        /// value source was found.
        /// </summary>
        private List<string> _selectFromValuesForDefaultKeys;
        private ObservableCollection<DesignEmbeddedValueList> _embeddedValueLists;

        /// <summary>
        /// Maps each display name of the active value source to a descriptor holding its stored
        /// value and a multi-select flag; DefineSelectFromValuesForDefault rebuilds it.
        /// </summary>
        private Dictionary<string, SettingValidValueDescriptor> _currentSettingsForDefault;
        private string _defaultValueKey;

        private string _standardSettingName;
        private string _embeddedValueListName;

        /// <summary>
        /// The owner report's data provider settings keyed by id; null when there is no report.
        /// </summary>
        private Dictionary<Guid, IDataProviderReportSetting> _dataProviderSettingTypes;
        /// <summary>
        /// Display text of each setting's data provider default, keyed by setting name. An entry
        /// set to empty text marks a provider change, so the text is not recomputed from the old
        /// default.
        /// </summary>
        private readonly Dictionary<string, string> _defaultDPSettingDisplayMap;

        private readonly ICollection _settingValueTypes;
        /// <summary>
        /// Active, uniquely named shared definitions offered as extra controllers in local mode;
        /// stays null in shared mode.
        /// </summary>
        private readonly List<DesignReportSettingDefinition> _sharedSettingDefinitions;
        private ControllingSettingDescriptor _selectedControllingSettingDescriptor;
        /// <summary>
        /// The "no controlling setting" entry placed first in the descriptor list; choosing it
        /// writes an empty controlling name to the current setting.
        /// </summary>
        private ControllingSettingDescriptor _noControllingSettingDescriptor;
        /// <summary>
        /// Legacy in shared mode, copied from the owner report in local mode.
        /// </summary>
        private readonly SettingAndParameterMode _settingAndParameterMode;

        #region Constructors

        /// <summary>
        /// Starts in shared mode with no report, so every report-dependent part (standard list
        /// names, data provider settings, embedded lists) stays null.
        /// </summary>
        public ReportSettingsExViewModel()
            : this(null, null)
        {
        }

        /// <summary>
        /// Passing a settings collection selects local mode, which reads
        /// report.SettingAndParameterMode and so needs a non-null report. Passing null for the
        /// collection selects shared mode, whatever the report is.
        /// </summary>
        public ReportSettingsExViewModel(DesignReport report, DesignReportSettingDefinitions designReportSettingDefinition)
            : base(report == null ? new ReportDefinition() : report.ReportEntity, EditMode.Edit)
        {
            _defaultDPSettingDisplayMap = new Dictionary<string, string>();
            var converter = new SettingValueTypeConverter();
            _controllingSettingSetStates = new List<string> { ReportingResourceHelper.GetResourceString("ControllingSettingSetState_True"), ReportingResourceHelper.GetResourceString("ControllingSettingSetState_False") };
            _showGroups = ReportDesignerSettings.Instance.ShowReportSettingGroups;

            _ownerReport = report;
            _originalReportSettings = designReportSettingDefinition;

            // Shared definitions are fetched in both modes: in shared mode they are edited
            // directly, in local mode they only supply extra controlling settings.
            IList<ReportParameterDefinition> sharedReportDefinitions = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetAllSettingDefinitions();
            if (designReportSettingDefinition == null)
            {
                _title = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings_Title");
                _originalSharedSettingsIds = new HashSet<Guid>();

                List<DesignReportSettingDefinition> settings = new List<DesignReportSettingDefinition>(sharedReportDefinitions.Count);
                var uniqueNames = new HashSet<string>();
                var activeNames = new HashSet<string>();
                bool hasDuplicates = false;
                // Only the first active entry for each name is kept for editing. Entries whose name
                // repeats are still tracked by id, even when inactive, so that saving deletes
                // them. Inactive entries with unique names are neither shown nor touched.
                foreach (var sharedDefinition in sharedReportDefinitions)
                {
                    // Order matters here. For stored entries X (inactive), X (active), Y (active),
                    // Y (active), the first X is skipped, the second X is tracked and kept without
                    // a warning, the first Y is kept, and the second Y is tracked but hidden and
                    // sets hasDuplicates, so it is removed on save.
                    bool nameIsUnique = uniqueNames.Add(sharedDefinition.Name);

                    if (sharedDefinition.IsActive && !string.IsNullOrWhiteSpace(sharedDefinition.Definition))
                    {
                        _originalSharedSettingsIds.Add(sharedDefinition.Id);

                        if (activeNames.Add(sharedDefinition.Name))
                        {
                            var definition = new DesignReportSettingDefinition(sharedDefinition);
                            settings.Add(definition);
                        }
                        else
                        {
                            hasDuplicates = true;
                        }
                    }
                    else if (!nameIsUnique)
                    {
                        _originalSharedSettingsIds.Add(sharedDefinition.Id);
                        hasDuplicates = true;
                    }
                }

                if (hasDuplicates)
                {
                    // The notice is informational only; loading goes on with the first active
                    // entry for each name.
                    MessageBoxEx.ShowInformationMessage(ReportingResourceHelper.GetResourceString("ReportSettings_DuplicatesDetected"));
                }

                // Sorted by stored sort order. UpdateSharedSettingsSortOrder below then renumbers
                // the list from zero to close any gaps, so stored orders 3, 7, 9 become 0, 1, 2.
                settings.Sort(DesignReportSettingDefinition.CompareBySortOrder);
                _reportSettings = new ObservableCollection<DesignReportSettingDefinition>(settings);
                var valueTypes = new List<NamedSelectFromValue>();
                // Shared settings are not offered the DataProvider value type, so it is filtered
                // out of the choices; local mode offers every standard value.
                foreach (NamedSelectFromValue namedValue in converter.GetStandardValues())
                {
                    if ((SettingValueType)namedValue.Value != SettingValueType.DataProvider)
                    {
                        valueTypes.Add(namedValue);
                    }
                }
                _settingValueTypes = valueTypes;
                _settingAndParameterMode = SettingAndParameterMode.Legacy;
            }
            else
            {
                _title = ReportingResourceHelper.GetResourceString("ReportSettings_LocalSettings_Title");
                _reportSettings = new ObservableCollection<DesignReportSettingDefinition>();
                // Each report setting is cloned in stored sort order and the edits go to the
                // clones. The report's collection itself is replaced only in CommitChanges.
                foreach (DesignReportSettingDefinition sharedDefinition in _originalReportSettings.GetSortedSettings())
                {
                    DesignReportSettingDefinition definition = sharedDefinition.Clone() as DesignReportSettingDefinition;
                    _reportSettings.Add(definition);
                }

                _settingValueTypes = converter.GetStandardValues();

                _sharedSettingDefinitions = new List<DesignReportSettingDefinition>(sharedReportDefinitions.Count);
                var uniqueNames = new HashSet<string>();
                foreach (var sharedDefinition in sharedReportDefinitions)
                {
                    // Unlike shared mode, later entries with a repeated name are skipped without
                    // notice, and inactive or empty entries are ignored. Only the first active
                    // definition per name can become a controller.
                    if (sharedDefinition.IsActive && !string.IsNullOrWhiteSpace(sharedDefinition.Definition) && uniqueNames.Add(sharedDefinition.Name))
                    {
                        _sharedSettingDefinitions.Add(new DesignReportSettingDefinition(sharedDefinition));
                    }
                }

                _sharedSettingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);

                _settingAndParameterMode = _ownerReport.SettingAndParameterMode;
            }

            // Gives the working list contiguous sort orders before anything is shown.
            UpdateSharedSettingsSortOrder();

            // Both must exist before the first setting is selected, because UpdateValues and
            // UpdateCurrentValue read them.
            _selectFromValuesForDefaultKeys = new List<string>();
            _currentSettingsForDefault = new Dictionary<string, SettingValidValueDescriptor>();

            // The first setting starts as both selected and current. With an empty list the detail
            // section stays disabled until a setting is added and selected.
            if (_reportSettings.Count > 0)
            {
                SelectedReportSetting = _reportSettings[0];
                CurrentReportSetting = _reportSettings[0];
            }

            // Data provider objects are resolved onto the working copies first.
            // DefineStandardValuesNames fills the names that ValueSourceTypes checks when it is
            // first read.
            DefineDataProviderSettingTypes();
            UpdateValues();
            DefineStandardValuesNames();

            // Null in shared mode; in local mode it is the report's own collection reference.
            _embeddedValueLists = _ownerReport?.EmbeddedValueLists;

            // Commands that take a second delegate are enabled only while that predicate returns
            // true.
            OkCommand = new DelegateCommand(ProcessOk);
            DeleteSettingCommand = new DelegateCommand(DeleteSetting, CanDeleteSetting);
            AddSettingCommand = new DelegateCommand(AddSetting);
            MoveSettingUpCommand = new DelegateCommand(MoveSettingUp, CanMoveSettingUp);
            MoveSettingDownCommand = new DelegateCommand(MoveSettingDown, CanMoveSettingDown);
            EditSelectFromValuesCommand = new DelegateCommand(EditSelectFromValues, CanEditSelectFromValues);
            SelectedReportSettingChangedCommand = new DelegateCommand(SelectedReportSettingChanged);
            PreviewSettingsCommand = new DelegateCommand(OnPreviewSettings, CanExecutePreviewSettings);
            EditDPSettingConfigurationCommand = new DelegateCommand(EditDPSettingConfiguration, CanEditDPSettingConfiguration);
            EditDefaultDPSettingValueCommand = new DelegateCommand(OnEditDefaultDPSettingValue, CanExecuteEditDefaultDPSettingValue);
            MultiValueComboSelectionChangedCommand = new DelegateCommand(OnMultiValueSelectionChanged, CanExecuteMultivalueSelection);
            EditDefaultMultivalueCommand = new DelegateCommand(OnEditDefaultMultivalue, CanEditDefaultMultivalue);
            EditEmbeddedValueListsCommand = new DelegateCommand(EditEmbeddedValueLists);
        }

        #endregion Constructors

        #region Properties

        public string Title
        {
            get { return _title; }
        }

        public DesignReportSettingDefinitions OriginalReportSettings
        {
            get { return _originalReportSettings; }
        }

        /// <summary>
        /// The working list; its order becomes each setting's SortOrder when previewing, deleting
        /// or committing.
        /// </summary>
        public ObservableCollection<DesignReportSettingDefinition> ReportSettings
        {
            get { return _reportSettings; }
            set
            {
                if (!ReferenceEquals(_reportSettings, value))
                {
                    _reportSettings = value;
                    OnPropertyChanged("ReportSettings");
                }
            }
        }

        public DesignReportSettingDefinition SelectedReportSetting
        {
            get { return _selectedReportSetting; }
            set
            {
                if (!ReferenceEquals(_selectedReportSetting, value))
                {
                    _selectedReportSetting = value;
                    OnPropertyChanged("SelectedReportSetting");
                }
            }
        }

        /// <summary>
        /// Most detail properties read straight from the current setting, so one change here raises
        /// notifications for all of them. Cached state such as flags, the default lookup and
        /// controlling choices is refreshed separately by UpdateValues.
        /// </summary>
        public DesignReportSettingDefinition CurrentReportSetting
        {
            get { return _currentReportSetting; }
            set
            {
                if (!ReferenceEquals(_currentReportSetting, value))
                {
                    _currentReportSetting = value;
                    if (_currentReportSetting == null)
                    {
                        IsSettingSectionEnabled = false;
                    }
                    else
                    {
                        IsSettingSectionEnabled = true;
                    }

                    OnPropertyChanged("CurrentReportSetting");
                    OnPropertyChanged("SelectedControllingSettingDescriptor");
                    OnPropertyChanged("SelectedControllingSettingSetState");
                    OnPropertyChanged("Name");
                    OnPropertyChanged("SelectedValueType");
                    OnPropertyChanged("IsDataProviderSettings");
                    OnPropertyChanged("IsDPSettingSectionEnabled");
                    OnPropertyChanged("IsSettingSectionEnabled");
                    OnPropertyChanged("SelectedDataProviderSetting");
                    OnPropertyChanged("IsMultivalueAvailable");
                    OnPropertyChanged("IsMultivalue");
                    OnPropertyChanged("MultivalueRepresentation");
                    OnPropertyChanged("UseStandardValues");
                    OnPropertyChanged("SelectFromValuesType");
                    OnPropertyChanged("UseEmbeddedValueList");

                    // Computes the display text of a data provider default the first time this
                    // setting becomes current.
                    UpdateDPSettingRepresentation();
                }
            }
        }

        public bool EnableMoveSettingUp
        {
            // False with no selection or when the selection is already first.
            get { return _selectedReportSetting != null && _reportSettings.IndexOf(_selectedReportSetting) > 0; }
        }

        public bool EnableMoveSettingDown
        {
            get
            {
                bool isMoveSettingDown = false;
                if (_selectedReportSetting != null)
                {
                    // True unless the selection is last: with three settings, index 2 is not below
                    // 2.
                    isMoveSettingDown = _reportSettings.IndexOf(_selectedReportSetting) < (_reportSettings.Count - 1);
                }
                return isMoveSettingDown;
            }
        }

        public ICollection SettingValueTypes
        {
            get { return _settingValueTypes; }
        }

        public string VisibilityListSelectionDefault
        {
            get { return _visibilityListSelectionDefault; }
            set
            {
                if (_visibilityListSelectionDefault != value)
                {
                    _visibilityListSelectionDefault = value;
                    OnPropertyChanged("VisibilityListSelectionDefault");
                }
            }
        }

        public string VisibilityListMultiSelectionDefault
        {
            get { return _visibilityListMultiSelectionDefault; }
            set
            {
                if (_visibilityListMultiSelectionDefault != value)
                {
                    _visibilityListMultiSelectionDefault = value;
                    OnPropertyChanged("VisibilityListMultiSelectionDefault");
                }
            }
        }

        public string MultivalueRepresentation
        {
            get { return _multivalueRepresentation; }
            set
            {
                if (_multivalueRepresentation != value)
                {
                    _multivalueRepresentation = value;
                    OnPropertyChanged("MultivalueRepresentation");
                }
            }
        }


        /// <summary>
        /// Builds a new view on each read, grouped by SettingCategory and positioned on the chosen
        /// descriptor. DefineControllingSettings raises the notification that makes bindings read
        /// it again.
        /// </summary>
        public ListCollectionView ControllingSettingsDescriptors
        {
            get
            {
                if (_controllingSettingDescriptors != null)
                {
                    var view = new ListCollectionView(_controllingSettingDescriptors);
                    view.GroupDescriptions.Add(new PropertyGroupDescription("SettingCategory"));
                    view.MoveCurrentTo(SelectedControllingSettingDescriptor);
                    return view;
                }
                return null;
            }
        }

        public bool IsControllingSettingsEnabled
        {
            get { return _isControllingSettingsEnabled; }
            set
            {
                if (_isControllingSettingsEnabled != value)
                {
                    _isControllingSettingsEnabled = value;
                    OnPropertyChanged("IsControllingSettingsEnabled");
                }
            }
        }

        public List<string> ControllingSettingSetStates
        {
            get { return _controllingSettingSetStates; }
        }

        /// <summary>
        /// Exposes the flag as bool.ToString text, so the getter returns "True" or "False" (empty
        /// with no current setting). The setter parses with bool.Parse and needs text that it
        /// accepts.
        /// </summary>
        public string SelectedControllingSettingSetState
        {
            get
            {
                if (CurrentReportSetting != null)
                {
                    return CurrentReportSetting.ControllingSettingSetState.ToString();
                }
                return string.Empty;
            }
            set
            {
                if (CurrentReportSetting != null)
                {
                    if (CurrentReportSetting.ControllingSettingSetState.ToString() != value)
                    {
                        CurrentReportSetting.ControllingSettingSetState = bool.Parse(value);
                        OnPropertyChanged("SelectedControllingSettingSetState");
                    }
                }
            }
        }

        /// <summary>
        /// None is always offered; the standard list only in local mode when the report has at
        /// least one standard list name; the embedded list only in local mode. Any other mapping
        /// entries are dropped, so shared mode offers only None.
        /// </summary>
        public ListCollectionView ValueSourceTypes
        {
            get
            {
                if (_valueSourceTypes == null)
                {
                    Dictionary<ValueSourceType, string> valueSourceTypeTextMapping = View.ResourceKeys.GetValueSourceTypeTextMapping();
                    var filteredTypes = new List<KeyValuePair<ValueSourceType, string>>();
                    foreach(var kvp in valueSourceTypeTextMapping)
                    {
                        switch (kvp.Key)
                        {
                            case ValueSourceType.None:
                                // no condition
                                filteredTypes.Add(kvp);
                                break;
                            case ValueSourceType.StandardValueList:
                                if(!IsSharedSettings && !CollectionHelper.IsNullOrEmpty(_standardSelectFromValuesNames))
                                {
                                    filteredTypes.Add(kvp);
                                }
                                break;
                            case ValueSourceType.EmbeddedValueList:
                                if (!IsSharedSettings)
                                {
                                    filteredTypes.Add(kvp);
                                }
                                break;
                        }
                    }
                    _valueSourceTypes = new ListCollectionView(filteredTypes);
                }
                return _valueSourceTypes;
            }
        }

        public List<string> StandardSettingFromValuesNames
        {
            get { return _standardSelectFromValuesNames; }
        }

        public ObservableCollection<DesignEmbeddedValueList> EmbeddedValueLists
        {
            get { return _embeddedValueLists; }
        }

        /// <summary>
        /// Master switch for select-from values. Turning it off also clears both source flags on
        /// the setting and in the caches, so SelectFromValuesType reads None afterwards. Either way
        /// visibility, the default lookup and the default editor are refreshed.
        /// </summary>
        public bool UseStandardValues
        {
            get { return _currentReportSetting != null && _currentReportSetting.UseSelectFromValues; }
            set
            {
                if (_currentReportSetting != null)
                {
                    _currentReportSetting.UseSelectFromValues = value;
                    if (!value)
                    {
                        _useStandardSettings = false;
                        _useEmbeddedValueList = false;
                        _currentReportSetting.UseStandardSelectFromValues = false;
                        _currentReportSetting.UseEmbeddedSelectFromValues = false;
                        OnPropertyChanged("UseDPStandardSettings");
                        OnPropertyChanged("UseEmbeddedValueList");
                    }
                    CheckVisibilityListSelectionDefault();
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("UseStandardValues");
                    OnPropertyChanged("SelectFromValuesType");
                    RefreshDefaultDataTemplate();
                }
            }
        }

        /// <summary>
        /// The standard list takes precedence over the embedded list when both flags are set on the
        /// setting.
        /// </summary>
        public ValueSourceType SelectFromValuesType
        {
            get
            {
                if (_currentReportSetting != null)
                {
                    if (_currentReportSetting.UseStandardSelectFromValues)
                    {
                        return ValueSourceType.StandardValueList;
                    }
                    else if (_currentReportSetting.UseEmbeddedSelectFromValues)
                    {
                        return ValueSourceType.EmbeddedValueList;
                    }
                    else
                    {
                        return ValueSourceType.None;
                    }
                }
                else
                {
                    return ValueSourceType.None;
                }
            }
            // Routes through the two flag setters, which clear the default only when a flag really
            // changes on the setting. An unknown value changes nothing but still raises the
            // notification.
            set
            {
                switch (value)
                {
                    case ValueSourceType.None:
                        UseDPStandardSettings = false;
                        UseEmbeddedValueList = false;
                        break;
                    case ValueSourceType.StandardValueList:
                        UseDPStandardSettings = true;
                        UseEmbeddedValueList = false;
                        break;
                    case ValueSourceType.EmbeddedValueList:
                        UseDPStandardSettings = false;
                        UseEmbeddedValueList = true;
                        break;
                }
                OnPropertyChanged("SelectFromValuesType");
            }
        }

        public bool UseDPStandardSettings
        {
            get { return _useStandardSettings; }
            set
            {
                // Needs a current setting and compares against the cache first, so assigning the
                // cached value does nothing.
                if (_useStandardSettings != value && _currentReportSetting != null)
                {
                    _useStandardSettings = value;
                    // Only a real change on the setting clears its default, which would be stale
                    // for a new source. When UpdateValues merely syncs the cache from the setting,
                    // the default survives.
                    if (_currentReportSetting.UseStandardSelectFromValues != value)
                    {
                        _currentReportSetting.UseStandardSelectFromValues = _useStandardSettings;
                        _currentReportSetting.DefaultValue = null;
                    }
                    CheckVisibilityListSelectionDefault();
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("UseDPStandardSettings");
                    RefreshDefaultDataTemplate();
                }
            }
        }

        public bool UseEmbeddedValueList
        {
            get { return _useEmbeddedValueList; }
            set
            {
                if (_useEmbeddedValueList != value && _currentReportSetting != null)
                {
                    _useEmbeddedValueList = value;
                    // Same rule as for the standard list: the default is cleared only when the
                    // setting's own flag changes.
                    if (_currentReportSetting.UseEmbeddedSelectFromValues != value)
                    {
                        _currentReportSetting.UseEmbeddedSelectFromValues = _useEmbeddedValueList;
                        _currentReportSetting.DefaultValue = null;
                    }
                    CheckVisibilityListSelectionDefault();
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("UseEmbeddedValueList");
                    RefreshDefaultDataTemplate();
                }
            }
        }

        /// <summary>
        /// With no current setting this reads as String and assignments are ignored.
        /// </summary>
        public SettingValueType SelectedValueType
        {
            get
            {
                if (CurrentReportSetting != null)
                {
                    return CurrentReportSetting.ValueType;
                }
                return SettingValueType.String;
            }

            set
            {
                if (CurrentReportSetting != null && CurrentReportSetting.ValueType != value)
                {
                    CurrentReportSetting.ValueType = value;

                    OnPropertyChanged("IsDataProviderSettings");
                    OnPropertyChanged("IsDPSettingSectionEnabled");
                    OnPropertyChanged("IsSettingSectionEnabled");
                    OnPropertyChanged("SelectedDataProviderSetting");
                    OnPropertyChanged("DPSettingDefaultValueRepresentation");
                    OnPropertyChanged("IsMultivalueAvailable");
                    OnPropertyChanged("SelectedValueType");
                    // Multivalue and list-based defaults are re-derived through their own paths,
                    // so only a plain single free-form default is reset here.
                    if (!IsMultivalue && !UseDPStandardSettings && !UseEmbeddedValueList)
                    {
                        // when we do nothing, we produce inconsistent data unless default is null.                    
                        CurrentReportSetting.DefaultValue = null;
                        RefreshDefaultDataTemplate();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the chosen list name on the setting and rebuilds the default lookup from that
        /// list. It also clears Errors, so messages about the previous list disappear until the
        /// next Validate.
        /// </summary>
        public string StandardSettingName
        {
            get { return _standardSettingName; }
            set
            {
                if (CurrentReportSetting != null && _standardSettingName != value)
                {
                    _standardSettingName = value;
                    CurrentReportSetting.StandardSelectFromValuesName = _standardSettingName;
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("StandardSettingName");
                    this.Errors.Clear();
                }
            }
        }

        public string EmbeddedValueListName
        {
            get { return _embeddedValueListName; }
            set
            {
                // Stores the chosen embedded list name on the setting, rebuilds the default lookup
                // from it and clears Errors.
                if (CurrentReportSetting != null && _embeddedValueListName != value)
                {
                    _embeddedValueListName = value;
                    CurrentReportSetting.EmbeddedSelectFromValuesName = _embeddedValueListName;
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("EmbeddedValueListName");
                    this.Errors.Clear();
                }
            }
        }

        public List<string> SelectFromValuesForDefaultKeys
        {
            get { return _selectFromValuesForDefaultKeys; }
            set
            {
                if (!ReferenceEquals(_selectFromValuesForDefaultKeys, value))
                {
                    _selectFromValuesForDefaultKeys = value;
                    OnPropertyChanged("SelectFromValuesForDefaultKeys");
                }
            }
        }

        /// <summary>
        /// Null only if the lookup dictionary is null; otherwise the dictionary's live Values
        /// collection, in dictionary order.
        /// </summary>
        public ICollection<SettingValidValueDescriptor> SelectFromValuesDescriptorsForDefault
        {
            get
            {
                if (this._currentSettingsForDefault != null)
                {
                    return this._currentSettingsForDefault.Values;
                }
                return null;
            }
        }

        /// <summary>
        /// The setter writes the chosen name back to the current setting, where the sentinel or
        /// null gives an empty name. Choosing a real controller enables the controlling-state
        /// section.
        /// </summary>
        public ControllingSettingDescriptor SelectedControllingSettingDescriptor
        {
            get { return _selectedControllingSettingDescriptor; }
            set
            {
                if (!ReferenceEquals(_selectedControllingSettingDescriptor, value))
                {
                    _selectedControllingSettingDescriptor = value;
                    if (_currentReportSetting != null)
                    {
                        string settingName = string.Empty;
                        if (_selectedControllingSettingDescriptor != null && !ReferenceEquals(_selectedControllingSettingDescriptor, _noControllingSettingDescriptor))
                        {
                            settingName = _selectedControllingSettingDescriptor.SettingName;
                        }
                        _currentReportSetting.ControllingSettingName = settingName;
                    }
                    UpdateControllingSettingsState();
                    OnPropertyChanged("SelectedControllingSettingDescriptor");
                }
            }
        }

        public string Name
        {
            get
            {
                if (_currentReportSetting != null)
                {
                    return _currentReportSetting.Name;
                }
                return string.Empty;
            }
            set
            {
                if (_currentReportSetting != null && _currentReportSetting.Name != value)
                {
                    _currentReportSetting.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// One of the keys in SelectFromValuesForDefaultKeys. Setting it copies the mapped value
        /// into the setting's default through UpdateDefaultValueByKey, and UpdateCurrentValue sets
        /// it back from a stored default.
        /// </summary>
        public string DefaultValueKey
        {
            get { return _defaultValueKey; }
            set
            {
                if (_defaultValueKey != value)
                {
                    _defaultValueKey = value;
                    UpdateDefaultValueByKey();
                    OnPropertyChanged("DefaultValueKey");
                }
            }
        }

        public bool IsSettingSectionEnabled
        {
            get { return _isSettingSectionEnabled; }
            set
            {
                if (_isSettingSectionEnabled != value)
                {
                    _isSettingSectionEnabled = value;
                    OnPropertyChanged("IsSettingSectionEnabled");
                }
            }
        }

        public bool IsStateSectionEnabled
        {
            get { return _isStateSectionEnabled; }
            set
            {
                if (_isStateSectionEnabled != value)
                {
                    _isStateSectionEnabled = value;
                    OnPropertyChanged("IsStateSectionEnabled");
                }
            }
        }

        public ICollection<IDataProviderReportSetting> DataProviderSettingTypes
        {
            get { return _dataProviderSettingTypes == null ? null : _dataProviderSettingTypes.Values; }
        }

        /// <summary>
        /// Multiple values are not offered for the data provider or Boolean types.
        /// </summary>
        public bool IsMultivalueAvailable
        {
            get { return CurrentReportSetting != null && CurrentReportSetting.ValueType != SettingValueType.DataProvider && CurrentReportSetting.ValueType != SettingValueType.Boolean; }
         }

        /// <summary>
        /// Changing it refreshes visibility and re-derives the display from the stored default,
        /// which is left as it is.
        /// </summary>
        public bool IsMultivalue
        {
            get { return CurrentReportSetting != null && CurrentReportSetting.IsMultivalue; }
            set
            {
                if (CurrentReportSetting != null && CurrentReportSetting.IsMultivalue != value)
                {
                    CurrentReportSetting.IsMultivalue = value;
                    CheckVisibilityListSelectionDefault();
                    UpdateCurrentValue(CurrentReportSetting.DefaultValue);
                    OnPropertyChanged("IsMultivalue");
                    RefreshDefaultDataTemplate();
                }
            }
        }

        /// <summary>
        /// False without a current setting, since IsSettingSectionEnabled follows
        /// CurrentReportSetting. The data provider command predicates rely on this before they use
        /// the current setting.
        /// </summary>
        public bool IsDPSettingSectionEnabled
        {
            get { return IsSettingSectionEnabled && _dataProviderSettingTypes != null && _dataProviderSettingTypes.Count > 0; }
        }

        public IDataProviderReportSetting SelectedDataProviderSetting
        {
            get
            {
                if (_currentReportSetting != null)
                {
                    return _currentReportSetting.DataProviderSetting;
                }
                return null;
            }
            set
            {
                if (_currentReportSetting != null && _currentReportSetting.DataProviderSetting != value)
                {
                    _currentReportSetting.DataProviderSetting = value;
                    // Marks the display text as empty under this setting's name, so
                    // UpdateDPSettingRepresentation does not recompute it from the old default,
                    // and turns off the standard-list source.
                    _defaultDPSettingDisplayMap[_currentReportSetting.Name] = string.Empty;
                    UseDPStandardSettings = false;
                    OnPropertyChanged("DPSettingDefaultValueRepresentation");
                    OnPropertyChanged("SelectedDataProviderSetting");
                }
            }
        }

        /// <summary>
        /// Reads the cached text for the selected setting by name, not for the current one.
        /// </summary>
        public string DPSettingDefaultValueRepresentation
        {
            get
            {
                string value;
                if (_selectedReportSetting != null && _defaultDPSettingDisplayMap.TryGetValue(_selectedReportSetting.Name, out value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public bool IsSharedSettings
        {
            get { return _originalReportSettings == null; }
        }


        public bool IsDataProviderSettings
        {
            get { return _currentReportSetting != null && _currentReportSetting.ValueType == SettingValueType.DataProvider; }
        }

        /// <summary>
        /// Saved to the designer settings when the dialog closes.
        /// </summary>
        public bool ShowGroups
        {
            get { return _showGroups; }
            set
            {
                if (_showGroups != value)
                {
                    _showGroups = value;
                    OnNonEntityPropertyChanged("ShowGroups");
                }
            }
        }

        #endregion Properties

        #region Public methods

        public ICommand OkCommand { get; private set; }
        public ICommand DeleteSettingCommand { get; private set; }
        public ICommand AddSettingCommand { get; private set; }
        public ICommand MoveSettingUpCommand { get; private set; }
        public ICommand MoveSettingDownCommand { get; private set; }
        public ICommand EditSelectFromValuesCommand { get; private set; }
        public ICommand SelectedReportSettingChangedCommand { get; private set; }
        public ICommand PreviewSettingsCommand { get; private set; }
        public ICommand EditDPSettingConfigurationCommand { get; private set; }
        public ICommand EditDefaultDPSettingValueCommand { get; private set; }
        public ICommand MultiValueComboSelectionChangedCommand { get; private set; }
        public ICommand EditDefaultMultivalueCommand { get; private set; }
        public ICommand EditEmbeddedValueListsCommand { get; private set; }

        /// <summary>
        /// Errors from base.Validate are cleared, so Errors ends up holding only the results of the
        /// three checks below. Each check looks only at the current setting and returns null when
        /// it passes.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Errors.Clear();

            var errors = NameValidation();
            if (errors != null && errors.Count > 0)
            {
                Errors.AddRange(errors.ToArray());
            }

            errors = SelectFromValidation();
            if (errors != null && errors.Count > 0)
            {
                Errors.AddRange(errors.ToArray());
            }

            errors = DefaultValidation();
            if (errors != null && errors.Count > 0)
            {
                Errors.AddRange(errors.ToArray());
            }
        }

        /// <summary>
        /// Closing is not blocked; uncommitted edits are dropped with the working copies.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        /// <summary>
        /// Saves the grouping preference whether or not the dialog was confirmed.
        /// </summary>
        public override void Close(bool closeResult)
        {
            ReportDesignerSettings.Instance.ShowReportSettingGroups = _showGroups;
            base.Close(closeResult);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Raised after each change that alters how the default is edited: value source,
        /// multivalue, value type.
        /// </summary>
        private void RefreshDefaultDataTemplate()
        {
            OnNonEntityPropertyChanged("RefreshDefaultDataTemplate");
        }

        /// <summary>
        /// Called after CurrentReportSetting changes. It first recomputes visibility and the
        /// default lookup, then syncs the cached flag and name fields from the setting; their
        /// setters leave the default alone because the setting already holds those values, and each
        /// may rebuild the lookup again. Controlling choices are rebuilt last, for the new current
        /// name.
        /// </summary>
        private void UpdateValues()
        {
            CheckVisibilityListSelectionDefault();
            DefineSelectFromValuesForDefault();
            if (this.CurrentReportSetting != null)
            {
                UseDPStandardSettings = CurrentReportSetting.UseStandardSelectFromValues;
                StandardSettingName = CurrentReportSetting.StandardSelectFromValuesName;
                UseEmbeddedValueList = CurrentReportSetting.UseEmbeddedSelectFromValues;
                EmbeddedValueListName = CurrentReportSetting.EmbeddedSelectFromValuesName;
            }
            else
            {
                UseDPStandardSettings = false;
                StandardSettingName = null;
            }
            DefineControllingSettings();
        }

        /// <summary>
        /// Fills the display map only for a data provider setting with a resolved provider and no
        /// entry yet, so the text is computed once per name. Later edits overwrite it in
        /// OnEditDefaultDPSettingValue.
        /// </summary>
        private void UpdateDPSettingRepresentation()
        {
            IDataProviderReportSetting currentSetting = SelectedDataProviderSetting;
            string currentDisplayValue;
            if (_currentReportSetting != null && _currentReportSetting.ValueType == SettingValueType.DataProvider && currentSetting != null && !_defaultDPSettingDisplayMap.TryGetValue(_currentReportSetting.Name, out currentDisplayValue))
            {
                string displayValue = DesignReportSettingDefinition.GetDPSettingValueRepresentation(currentSetting, _currentReportSetting.DefaultValue);
                _defaultDPSettingDisplayMap[_currentReportSetting.Name] = displayValue;
            }

            OnNonEntityPropertyChanged("DPSettingDefaultValueRepresentation");
        }


        /// <summary>
        /// Acts only for single-value settings that have a non-empty key list. A key found in the
        /// lookup stores its value; any other key, including the leading empty entry, sets the
        /// default to null. Example: with lookup {"Low":"1"}, choosing "Low" stores "1".
        /// </summary>
        private void UpdateDefaultValueByKey()
        {
            if (this.CurrentReportSetting != null && this.SelectFromValuesForDefaultKeys.Count > 0 && !this.IsMultivalue)
            {
                SettingValidValueDescriptor currentDescriptor;
                if (_defaultValueKey != null && _currentSettingsForDefault.TryGetValue(_defaultValueKey, out currentDescriptor))
                {
                    this.CurrentReportSetting.DefaultValue = currentDescriptor.Value;
                }
                else
                {
                    this.CurrentReportSetting.DefaultValue = null;
                }
            }
        }

        /// <summary>
        /// Makes SortOrder equal to each item's list position, from zero upward. Moves do not
        /// renumber, so this runs before preview and commit and after a delete.
        /// </summary>
        private void UpdateSharedSettingsSortOrder()
        {
            for (int indx = 0; indx < _reportSettings.Count; indx++)
            {
                _reportSettings[indx].SortOrder = indx;
            }
        }

        /// <summary>
        /// Without a current setting the visibility values stay as they were.
        /// </summary>
        private void CheckVisibilityListSelectionDefault()
        {
            if (this.CurrentReportSetting != null)
            {
                // no select from values, no selecting from list marketing UI
                if (!_currentReportSetting.UseSelectFromValues)
                {
                    VisibilityListSelectionDefault = "Collapsed";
                    VisibilityListMultiSelectionDefault = "Collapsed";
                    return;
                }

                // dealing with multivalue type setting?
                if (_currentReportSetting.IsMultivalue)
                {
                    VisibilityListSelectionDefault = "Collapsed";
                    VisibilityListMultiSelectionDefault = "Visible";
                }
                else   // single select
                {
                    VisibilityListSelectionDefault = "Visible";
                    VisibilityListMultiSelectionDefault = "Collapsed";
                }
            }
        }

        /// <summary>
        /// Returns the descriptor whose SettingName equals the current setting's controlling name.
        /// A blank or unmatched name yields the sentinel field, which is null until
        /// DefineControllingSettings has created one.
        /// </summary>
        private ControllingSettingDescriptor FindControllingSettingDescriptor()
        {
            if (CurrentReportSetting != null && _controllingSettingDescriptors != null)
            {
                string controllingSettingName = CurrentReportSetting.ControllingSettingName;
                if (!string.IsNullOrWhiteSpace(controllingSettingName))
                {
                    foreach (var descriptor in _controllingSettingDescriptors)
                    {
                        if (descriptor.SettingName == controllingSettingName)
                        {
                            return descriptor;
                        }
                    }
                }
            }
            return _noControllingSettingDescriptor;
        }

        /// <summary>
        /// Rebuilds the candidate controllers for the current setting: each other Boolean setting
        /// in the list, in the report or shared group, then in local mode each Boolean shared
        /// setting whose name is not yet used. The current name is reserved first, so a setting
        /// cannot control itself. Example: list A(Boolean), B(String), current C(Boolean), plus
        /// shared D(Boolean) and A(Boolean), gives the sentinel, A and D.
        /// </summary>
        private void DefineControllingSettings()
        {
            _controllingSettingDescriptors = new List<ControllingSettingDescriptor>();
            var uniqueNames = new HashSet<string>();
            var reportSettingGroup = IsSharedSettings ? ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings") : ReportingResourceHelper.GetResourceString("ReportSettings_ReportSettings_Category");
            if (CurrentReportSetting != null)
            {
                uniqueNames.Add(CurrentReportSetting.Name);
                for (int index = 0; index < _reportSettings.Count; index++)
                {
                    string settingName = _reportSettings[index].Name;
                    if (_reportSettings[index].ValueType == SettingValueType.Boolean && settingName != CurrentReportSetting.Name && uniqueNames.Add(settingName))
                    {
                        _controllingSettingDescriptors.Add(new ControllingSettingDescriptor(settingName, reportSettingGroup));
                    }
                }
            }

            if(!IsSharedSettings && _sharedSettingDefinitions != null && _sharedSettingDefinitions.Count > 0)
            {
                var sharedSettingsGroup = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings");
                foreach(var sharedDefinition in _sharedSettingDefinitions)
                {
                    if(uniqueNames.Add(sharedDefinition.Name) && sharedDefinition.ValueType == SettingValueType.Boolean)
                    {
                        _controllingSettingDescriptors.Add(new ControllingSettingDescriptor(sharedDefinition.Name, sharedSettingsGroup));
                    }
                }
            }

            // The sentinel is added only when there is a real candidate, so an empty list keeps
            // the state section disabled.
            if (_controllingSettingDescriptors.Count > 0)
            {
                _noControllingSettingDescriptor = new ControllingSettingDescriptor(ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting"), ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting_Category"));
                _controllingSettingDescriptors.Insert(0, _noControllingSettingDescriptor);
            }

            // Because the setter writes the name back, a controlling name that matches no
            // candidate becomes empty on the current setting whenever the returned descriptor
            // differs by reference from the previous one.
            SelectedControllingSettingDescriptor = FindControllingSettingDescriptor();
            IsStateSectionEnabled = _controllingSettingDescriptors != null && _controllingSettingDescriptors.Count > 0;
            OnPropertyChanged("ControllingSettingsDescriptors");
        }

        /// <summary>
        /// Replaces the dictionary with a fresh one each time, so the multi-select flags start
        /// cleared. Null or empty input leaves it empty; otherwise each name becomes a key for a
        /// descriptor wrapping its value.
        /// </summary>
        private void UpdateCurrentValidValues(SettingSelectFromValuesDictionary validValues)
        {
            _currentSettingsForDefault = new Dictionary<string, SettingValidValueDescriptor>();
            if (validValues != null && validValues.Count > 0)
            {
                foreach (string key in validValues.Names)
                {
                    _currentSettingsForDefault[key] = new SettingValidValueDescriptor(key, validValues[key]);
                }
            }
        }

        /// <summary>
        /// Picks the value source for the current setting: a named standard list from the report,
        /// the first embedded list on the report with a matching name, or the setting's own values.
        /// isValid is true only when a source was found, and the lookup is left untouched when
        /// select-from values are off.
        /// </summary>
        private void DefineSelectFromValuesForDefault()
        {
            List<string> currentSelectionKeys = new List<string>();

            bool isValid = false;
            string currentDefaultValue = string.Empty;
            if (this.CurrentReportSetting != null)
            {
                if (UseStandardValues)
                {
                    if (this.CurrentReportSetting.UseStandardSelectFromValues)
                    {
                        if (_ownerReport != null && !String.IsNullOrEmpty(CurrentReportSetting.StandardSelectFromValuesName))
                        {
                            UpdateCurrentValidValues(_ownerReport.GetStandardSelectFromValues(CurrentReportSetting.StandardSelectFromValuesName));
                            isValid = true;
                        }
                    }
                    else if (this.CurrentReportSetting.UseEmbeddedSelectFromValues)
                    {
                        if (_ownerReport != null && _ownerReport.EmbeddedValueLists != null && !String.IsNullOrEmpty(CurrentReportSetting.EmbeddedSelectFromValuesName))
                        {
                            DesignEmbeddedValueList valueList = null;
                            foreach (DesignEmbeddedValueList designList in _ownerReport.EmbeddedValueLists)
                            {
                                if (designList.Name == CurrentReportSetting.EmbeddedSelectFromValuesName)
                                {
                                    valueList = designList;
                                    break;
                                }
                            }
                            if (valueList != null)
                            {
                                UpdateCurrentValidValues(valueList.GetSettingSelectFromValues());
                                isValid = true;
                            }
                        }
                    }
                    else
                    {
                        UpdateCurrentValidValues(this.CurrentReportSetting.SelectFromValues);
                        isValid = true;
                    }

                    // A missing name or list empties the lookup, so values from a previous source
                    // are not offered.
                    if (!isValid)
                    {
                        UpdateCurrentValidValues(null);
                    }
                }

                // The leading empty key lets the dropdown choose no default.
                if (isValid)
                {
                    // add a key with a null value 
                    currentSelectionKeys.Add(String.Empty);
                    currentSelectionKeys.AddRange(_currentSettingsForDefault.Keys);
                }

                currentDefaultValue = this.CurrentReportSetting.DefaultValue;
            }

            // The key list is replaced before DefaultValueKey is touched, and
            // UpdateDefaultValueByKey does nothing while the list is empty, so resetting the key
            // below leaves a free-form default in place.
            this.SelectFromValuesForDefaultKeys = currentSelectionKeys;

            if (isValid)
            {
                // Maps the stored default onto the editors. A multivalue setting that uses a list
                // also needs its descriptor collection re-read, since the multi-select flags may
                // have changed.
                UpdateCurrentValue(currentDefaultValue);
                if (IsMultivalue && UseStandardValues)
                {
                    OnPropertyChanged("SelectFromValuesDescriptorsForDefault");
                }
            }
            else
            {
                this.DefaultValueKey = string.Empty;
            }
        }

        /// <summary>
        /// Maps a stored default back to the editors: a multi-value display text and flags, or a
        /// dropdown key. It needs a non-null current setting, which its callers check.
        /// </summary>
        private void UpdateCurrentValue(string currentDefaultValue)
        {
            this.MultivalueRepresentation = string.Empty;
            bool changed = false;
            if (_currentReportSetting.IsMultivalue)
            {
                // Each stored part is matched to the first descriptor with an equal value, flagged
                // as used, and its key added to the display; parts with no match are left out.
                // Example: with lookup {"Low":"1","High":"2"} and a default that splits into "2",
                // the display is built from "High".
                if (this.UseStandardValues)
                {
                    var splitValues = ValuePersistenceHelper.SplitMultiValueString(currentDefaultValue);
                    if (splitValues != null && splitValues.Count() > 0)
                    {
                        var displayList = new List<string>();
                        foreach (string currentValueString in splitValues)
                        {
                            foreach (string key in _currentSettingsForDefault.Keys)
                            {
                                SettingValidValueDescriptor currentDescriptor = _currentSettingsForDefault[key];
                                if (currentValueString == currentDescriptor.Value)
                                {
                                    currentDescriptor.IsValueUsed = true;
                                    changed = true;
                                    displayList.Add(key);
                                    break;
                                }
                            }
                        }
                        this.MultivalueRepresentation = ValuePersistenceHelper.MakeMultiValueUserDisplayString(displayList);
                    }
                }
                else
                {
                    // Free-form multivalue shows the stored string as it is.
                    this.MultivalueRepresentation = currentDefaultValue;
                    changed = true;
                }
            }
            else
            {
                if (_currentSettingsForDefault != null)
                {
                    // Single value: every multi-select flag is cleared, then the first key whose
                    // value equals the default is chosen. Example: default "2" picks "High", whose
                    // setter writes "2" back unchanged.
                    foreach (string key in _currentSettingsForDefault.Keys)
                    {
                        _currentSettingsForDefault[key].IsValueUsed = false;
                    }
                }

                // compare against the original values. Setting selection follows "legacy" selection policies. It works as a "dropdown" control.
                foreach (string key in _currentSettingsForDefault.Keys)
                {
                    SettingValidValueDescriptor cDescriptor = _currentSettingsForDefault[key];
                    if (currentDefaultValue == cDescriptor.Value)
                    {
                        changed = true;
                        this.DefaultValueKey = key;
                        break;
                    }
                }
            }
           
            // No match, no parts or an empty lookup leaves the key empty.
            if (!changed)
            {
                this.DefaultValueKey = string.Empty;
            }
        }


        private void UpdateControllingSettingsState()
        {
            // Enabled only with a current setting and a real controller, not the sentinel.
            bool isEnabled = false;
            if (CurrentReportSetting != null)
            {
                if (_selectedControllingSettingDescriptor != null && !ReferenceEquals(_selectedControllingSettingDescriptor, _noControllingSettingDescriptor))
                {
                    isEnabled = true;
                }
            }
            IsControllingSettingsEnabled = isEnabled;
        }


        /// <summary>
        /// Digests the list of report settings to find a suitable name for a new report setting
        /// </summary>
        /// <returns>a non-conflicting name for a new setting</returns>
        private string DefineNameNewSetting()
        {
            string baseSettingName = ReportingResourceHelper.GetResourceString("ReportSetting_NewName");

            // Collects the numeric suffixes of names made of the base name plus an integer, sorts
            // them and walks upward from 1, so the result is the base plus the first unused
            // number. Example: suffixes 1, 2, 4 give 3; 1, 1, 2 give 3; none gives 1.
            int indx = 1;
            List<int> existingIndexes = new List<int>();
            foreach (DesignReportSettingDefinition setting in this.ReportSettings)
            {
                int currentIndx;
                if (setting.Name.StartsWith(baseSettingName) && Int32.TryParse(setting.Name.Replace(baseSettingName, String.Empty), out currentIndx))
                {
                    existingIndexes.Add(currentIndx);
                }
            }
            existingIndexes.Sort();
            foreach (int currentIndxValue in existingIndexes)
            {
                if (currentIndxValue == indx)
                {
                    ++indx;
                }
            }

            string finalSettingName = baseSettingName + indx.ToString();
            return finalSettingName;
        }

        /// <summary>
        /// Normalises every working setting, then saves. Only the shared path can fail: it returns
        /// false when the batch reports errors, and those are added to Errors.
        /// </summary>
        private bool CommitChanges()
        {
            UpdateSharedSettingsSortOrder();

            // Without a controller, the state, hide, disable and use-default options are reset, so
            // no controlling behaviour is saved for it.
            foreach(var setting in _reportSettings)
            {
                if (string.IsNullOrWhiteSpace(setting.ControllingSettingName))
                {
                    setting.ControllingSettingSetState = false;
                    setting.DisableIfControllingSettingIsSet = false;
                    setting.HideIfControllingSettingIsSet = false;
                    setting.UseDefaultIfHidden = false;
                }
            }

            // Settings without select-from values drop both list sources and their own values.
            foreach (var currentSetting in this._reportSettings)
            {
                if (!currentSetting.UseSelectFromValues)
                {
                    currentSetting.UseStandardSelectFromValues = false;
                    currentSetting.UseEmbeddedSelectFromValues = false;
                    currentSetting.SelectFromValues = null;
                }
            }

            if (IsSharedSettings)
            {
                var changedEntities = new List<ChangedEntity>();
                ReportParameterDefinitionManagerBC overallManager = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                // Loads the stored original of each tracked id; ids no longer found are skipped.
                Dictionary<Guid, ReportParameterDefinition> cachedOldDefinitions = new Dictionary<Guid, ReportParameterDefinition>();
                foreach (Guid wasThere in _originalSharedSettingsIds)
                {
                    ReportParameterDefinition oldDefinition = overallManager.Get(wasThere);
                    if (oldDefinition != null)
                    {
                        cachedOldDefinitions.Add(oldDefinition.Id, oldDefinition);
                    }
                }
                
                var cache = EntityCacheFactory.Instance.GetCache<ReportParameterDefinition>();
                foreach (DesignReportSettingDefinition setting in _reportSettings)
                {
                    string settingDefinitionXml = RdlPersistenceHelper.SerializeNode(setting);
                    ReportParameterDefinition originalDefinition = null;
                    ReportParameterDefinition changedDefinition = null;
                    // A setting is matched to its stored original by SharedSettingDefinitionId. A
                    // match is cloned and taken out of the cache; no match, whether a new setting
                    // or an unknown id, creates a new entity.
                    if (setting.SharedSettingDefinitionId.HasValue)
                    {
                        cachedOldDefinitions.TryGetValue(setting.SharedSettingDefinitionId.Value, out originalDefinition);
                    }

                    if (originalDefinition == null)
                    {
                        changedDefinition = new ReportParameterDefinition();
                    }
                    else
                    {
                        changedDefinition = originalDefinition.Clone() as ReportParameterDefinition;
                        cachedOldDefinitions.Remove(originalDefinition.Id);
                    }

                    // modify entities
                    changedDefinition.Name = setting.Name;
                    // The whole setting is serialized into Definition; GetChanges turns the
                    // original and the changed copy into change entries.
                    changedDefinition.Definition = settingDefinitionXml;

                    // must let items pile up for batch operation
                    changedEntities.AddRange(ManagerBCHelper.GetChanges(originalDefinition, changedDefinition, cache));
                }

                // Originals still in the cache matched no kept setting, having been deleted in the
                // dialog or dropped as duplicates. Each is paired with null so the same batch
                // removes it.
                foreach (ReportParameterDefinition designDefinition in cachedOldDefinitions.Values)
                {
                    changedEntities.AddRange(ManagerBCHelper.GetChanges(designDefinition, null, cache));
                }

                // All inserts, updates and removals go to UpdateChanges in a single call.
                ChangedEntity[] cArray = changedEntities.ToArray();
                var errors = overallManager.UpdateChanges(cArray);
                if (errors != null && errors.Count >= 1)
                {
                    this.Errors.AddRange(errors.ToArray());
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Local mode: the report's collection is emptied and refilled in list order, each
                // working copy added under its name. Only the source selected by the setting's
                // flags keeps its list name or its values.
                _originalReportSettings.Clear();
                foreach (var rts in _reportSettings)
                {
                    if (rts.UseStandardSelectFromValues)
                    {
                        rts.SelectFromValues?.Clear();
                        rts.EmbeddedSelectFromValuesName = string.Empty;
                    }
                    else if (rts.UseEmbeddedSelectFromValues)
                    {
                        rts.SelectFromValues?.Clear();
                        rts.StandardSelectFromValuesName = string.Empty;
                    }
                    else
                    {
                        rts.StandardSelectFromValuesName = string.Empty;
                        rts.EmbeddedSelectFromValuesName = string.Empty;
                    }
                    _originalReportSettings.Add(rts.Name, rts);
                }
                // Brings the refilled collection's items up to date once all of them have been
                // added.
                _originalReportSettings.UpdateItemsReportSettingDefinitions();
                return true;
            }
        }

        // Check a proposed setting name for uniqueness and non-empty value
        private bool IsProposedNameValid(string proposedName)
        {
            if (String.IsNullOrWhiteSpace(proposedName))
            {
                return false;
            }
            if (!DesignerValidationHelper.IsValidIdentifierName(proposedName))
            {
                return false;
            }
            // Any existing setting with the same name fails, including the setting being renamed.
            for (int index = 0; index < ReportSettings.Count; index++)
            {
                if (proposedName == ReportSettings[index].Name)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks only the current setting: blank, not a valid identifier, or equal to another
        /// entry's name, with its own index skipped. SelectedReportSettingChanged refuses to leave
        /// a setting that fails, so each setting is checked while it is edited.
        /// </summary>
        private List<BrokenRule> NameValidation()
        {
            List<BrokenRule> errors = null;
            if (CurrentReportSetting != null)
            {
                if (String.IsNullOrWhiteSpace(CurrentReportSetting.Name))
                {
                    errors = new List<BrokenRule>() { new BrokenRule(Entity, "Name", "DesignReportingSettings_NameRequired") };
                }
                else
                {
                    if (!DesignerValidationHelper.IsValidIdentifierName(CurrentReportSetting.Name))
                    {
                        errors = new List<BrokenRule>() { new BrokenRule(Entity, "Name", "ReportingEntity_NameError_CharacterNotAllowed") };
                    }
                    else
                    {
                        int currentSettingIndex = ReportSettings.IndexOf(CurrentReportSetting);
                        for (int indx = 0; indx < ReportSettings.Count; indx++)
                        {
                            if (indx != currentSettingIndex && CurrentReportSetting.Name == ReportSettings[indx].Name)
                            {
                                errors = new List<BrokenRule>() { new BrokenRule(Entity, "Name", "DesignReportingSettings_NameUnique") };
                                break;
                            }
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// When any select-from flag is set, the lookup built by DefineSelectFromValuesForDefault
        /// must hold at least one entry and every stored value must be valid for the value type.
        /// </summary>
        private List<BrokenRule> SelectFromValidation()
        {
            List<BrokenRule> errors = null;
            if (CurrentReportSetting != null)
            {
                if (CurrentReportSetting.UseSelectFromValues || CurrentReportSetting.UseStandardSelectFromValues || CurrentReportSetting.UseEmbeddedSelectFromValues)
                {
                    if (_currentSettingsForDefault.Values.Count < 1)
                    {
                        errors = new List<BrokenRule>() { new BrokenRule(Entity, "SelectFromValues", "ReportSettingSelectFromValues_NoneDefined") };
                    }
                    else
                    {
                        foreach (SettingValidValueDescriptor currentValue in _currentSettingsForDefault.Values)
                        {
                            if (!ValuePersistenceHelper.IsValidDataForType(currentValue.Value, this.CurrentReportSetting.ValueType, true))
                            {
                                errors = new List<BrokenRule>() { new BrokenRule(Entity, "SelectFromValues", "ReportSettingSelectFromValues_InvalidValues") };
                                break;
                            }
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// A non-empty default is split into parts when multivalue and otherwise checked whole. The
        /// first part that is invalid for the type adds a single error.
        /// </summary>
        private List<BrokenRule> DefaultValidation()
        {
            List<BrokenRule> errors = null;
            if (CurrentReportSetting != null && !String.IsNullOrEmpty(CurrentReportSetting.DefaultValue))
            {
                IList<string> defaultSettingToCheck;
                if (this.IsMultivalue)
                {
                    defaultSettingToCheck = StringMultivalueHelper.StringToMultivalue(CurrentReportSetting.DefaultValue);
                }
                else
                {
                    defaultSettingToCheck = new List<string>() { CurrentReportSetting.DefaultValue };
                }

                if (defaultSettingToCheck != null)
                {
                    foreach (string currentValue in defaultSettingToCheck)
                    {
                        if (!ValuePersistenceHelper.IsValidDataForType(currentValue, this.CurrentReportSetting.ValueType, true))
                        {
                            errors = new List<BrokenRule>() { new BrokenRule(Entity, "DefaultValue", "InvalidReportSettingDefaultValue") };
                            break;
                        }
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Null without a report, so ValueSourceTypes then omits the standard list.
        /// </summary>
        private void DefineStandardValuesNames()
        {
            if (_ownerReport == null)
            {
                _standardSelectFromValuesNames = null;
                return;
            }
            _standardSelectFromValuesNames = _ownerReport.GetStandardSelectFromValuesNames();
        }

        /// <summary>
        /// Resolves each DataProvider-typed working setting to its provider object by id. Ids that
        /// are not found leave the setting's existing provider as it is. The data provider section
        /// and display text are refreshed afterwards.
        /// </summary>
        private void DefineDataProviderSettingTypes()
        {
            if (_ownerReport == null)
            {
                _dataProviderSettingTypes = null;
            }
            else
            {
                _dataProviderSettingTypes = _ownerReport.GetDataProviderSettings();
            }

            if (_dataProviderSettingTypes != null)
            {
                foreach (var setting in _reportSettings)
                {
                    if (setting.ValueType == SettingValueType.DataProvider)
                    {
                        if (setting.DataProviderSettingId.HasValue)
                        {
                            IDataProviderReportSetting dpSetting;
                            if (_dataProviderSettingTypes.TryGetValue(setting.DataProviderSettingId.Value, out dpSetting))
                            {
                                setting.DataProviderSetting = dpSetting;
                            }
                        }
                    }
                }
            }

            OnNonEntityPropertyChanged("IsDPSettingSectionEnabled");
            OnNonEntityPropertyChanged("SelectedDataProviderSetting");
            UpdateDPSettingRepresentation();
        }

        private bool CanExecutePreviewSettings(object parameter)
        {
            // Preview needs at least one setting.
            return _reportSettings.Count  > 0;
        }

        /// <summary>
        /// Executes the PreviewSettingsCommand.
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void OnPreviewSettings(object parameter)
        {
            // Preview runs only when the current setting validates. The working copies' Link
            // objects, in list order with fresh sort orders, go to GetSimulatedSettings together
            // with the report definition (null in shared mode) and appear in a modal preview
            // window; nothing is committed.
            this.Validate();
            if (this.Errors.Count == 0)
            {
                this.UpdateSharedSettingsSortOrder();
                var designDefinitions = new List<ReportSettingDefinition>(_reportSettings.Count);
                foreach (DesignReportSettingDefinition currentDesignDefinition in _reportSettings)
                {
                    designDefinitions.Add((ReportSettingDefinition)currentDesignDefinition.Link);
                }
                var reportDefn = _ownerReport?.GetReportDefinition();

                ReportDefinitionSettingsViewModel viewModel = new ReportDefinitionSettingsViewModel(ReportDefinitionSettingsHelper.GetSimulatedSettings(reportDefn, designDefinitions), reportDefn, false);
                viewModel.IsPreviewMode = true;
                ReportDefinitionSettingsWindow window = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.DesignerDefaults);
                window.DataContext = viewModel;
                window.ShowDialog();
            }
        }

        private bool CanEditDPSettingConfiguration(object parameter)
        {
            // IsDPSettingSectionEnabled implies a current setting, so the later checks run only
            // when one exists. An unset id counts as Guid.Empty.
            return this.IsDPSettingSectionEnabled && this._currentReportSetting.DataProviderSettingId.GetValueOrDefault() != Guid.Empty && (this._currentReportSetting.DataProviderSetting is IDataProviderReportSettingConfigurable);
        }

        /// <summary>
        /// Launches the dialog to configure configuration data for data provider settings.
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void EditDPSettingConfiguration(object parameter)
        {
            // Configuration data is supplied before the editor opens and cleared after it closes,
            // inside a progress task and a help topic override. Whatever the editor returns
            // replaces the stored configuration.
            IDataProviderReportSettingConfigurable configurable = this._currentReportSetting.DataProviderSetting as IDataProviderReportSettingConfigurable;
            if (configurable != null)
            {
                string newConfiguration = string.Empty;
                using (new TopicOverride("Shared\\ExternalWindows\\EditDataProviderReportSettingConfigurationWindow.htm"))
                {
                    using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_LaunchingConfigurationDialogFormat"), configurable.DisplayName))
                    {
                        DesignerUtility.SupplySettingConfigurationData(this._currentReportSetting.GetDesignReport(), configurable);
                        newConfiguration = configurable.EditConfiguration(WindowHelper.GetActiveWindow(), this._currentReportSetting.DataProviderSettingConfiguration);
                        DesignerUtility.ClearSettingConfigurationData(configurable);
                    }
                }

                this._currentReportSetting.DataProviderSettingConfiguration = newConfiguration;
            }
        }

        private bool CanExecuteEditDefaultDPSettingValue(object parameter)
        {
            // Needs a current setting with a data provider id; this is not a configurable-only
            // action.
            return this.IsDPSettingSectionEnabled && this._currentReportSetting.DataProviderSettingId.GetValueOrDefault() != Guid.Empty;
        }

        /// <summary>
        /// Launches the dialog to enter value for the DP setting.
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void OnEditDefaultDPSettingValue(object parameter)
        {
            // The interface checks run from the most to the least specific capability, so a
            // provider that implements several uses the first branch that matches. Contextual and
            // mergeable variants receive empty dictionaries and lists.
            IDataProviderReportSetting designSetting = this._currentReportSetting.DataProviderSetting;
            string result = string.Empty;
            using (new TopicOverride("Shared\\ExternalWindows\\ConfigureDataProviderReportSettingWindow.htm"))
            {
                using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_LaunchingEditingDialogFormat"), designSetting.DisplayName))
                {
                    Window activeWindow = WindowHelper.GetActiveWindow();
                    if (designSetting is IDataProviderReportSettingConfigurable)
                    {
                        result = ((IDataProviderReportSettingConfigurable)designSetting).EditSetting(activeWindow, this._selectedReportSetting.DataProviderSettingConfiguration, this._selectedReportSetting.DefaultValue);
                    }
                    else if (designSetting is IDataProviderReportSettingContextualMergeable)
                    {
                        result = ((IDataProviderReportSettingContextualMergeable)designSetting).EditSetting(activeWindow, new Dictionary<string, object>(0), new List<string>(0), this._selectedReportSetting.DefaultValue);
                    }
                    else if (designSetting is IDataProviderReportSettingContextual)
                    {
                        result = ((IDataProviderReportSettingContextual)designSetting).EditSetting(activeWindow, new Dictionary<string, object>(0), this._selectedReportSetting.DefaultValue);
                    }
                    else if (designSetting is IDataProviderReportSettingMergeable)
                    {
                        result = ((IDataProviderReportSettingMergeable)designSetting).EditSetting(activeWindow, new List<string>(0), this._selectedReportSetting.DefaultValue);
                    }
                    else
                    {
                        result = designSetting.EditSetting(activeWindow, this._selectedReportSetting.DefaultValue);
                    }
                }
            }
            // The result becomes the selected setting's default, and its display text replaces the
            // cached entry under that setting's name.
            string displayValue = DesignReportSettingDefinition.GetDPSettingValueRepresentation(designSetting, result);
            _defaultDPSettingDisplayMap[this._selectedReportSetting.Name] = displayValue;
            this._selectedReportSetting.DefaultValue = result;
            OnNonEntityPropertyChanged("DPSettingDefaultValueRepresentation");
        }


        private bool CanExecuteMultivalueSelection(object parameter)
        {
            // Offered only for a multivalue current setting whose lookup has entries.
            return CurrentReportSetting != null && CurrentReportSetting.IsMultivalue && _currentSettingsForDefault.Count > 0;
        }

        /// <summary>
        /// Handles entry multiple selection for the Standard Select extract default
        /// </summary>
        /// <param name="parameter">A Tuple of two values, entry list and processing args. Second value is unused</param>
        private void OnMultiValueSelectionChanged(object parameter)
        {
            // The parameter is a tuple whose first item lists the dropdown items, matched to
            // lookup entries by display text. A parameter of another type skips that step, but the
            // default is still rebuilt from the current flags.
            Tuple<List<MultiValueSelectItem>, object> originalParams = parameter as Tuple<List<MultiValueSelectItem>, object>;
            if (originalParams != null)
            {
                foreach (MultiValueSelectItem item in originalParams.Item1)
                {
                    if (_currentSettingsForDefault.ContainsKey(item.DisplayValue))
                    {
                        _currentSettingsForDefault[item.DisplayValue].IsValueUsed = item.IsSelected;
                    }
                }
            }

            // iterate the dictionary of valid values, take into account the is used toggle
            List<string> currentDisplayList = new List<string>();
            List<string> currentValueList = new List<string>();
            // The stored value and its display text are rebuilt from every flagged descriptor in
            // dictionary order; with none flagged, the default becomes null.
            foreach (var setting in this.SelectFromValuesDescriptorsForDefault)
            {
                if (setting.IsValueUsed)
                {
                    currentValueList.Add(setting.Value);
                    currentDisplayList.Add(setting.DisplayValue);
                }
            }

            if (currentValueList.Count > 0)
            {
                MultivalueRepresentation = ValuePersistenceHelper.MakeMultiValueUserDisplayString(currentDisplayList);
                CurrentReportSetting.DefaultValue = ValuePersistenceHelper.MakeMultiValueString(currentValueList);
            }
            else
            {
                MultivalueRepresentation = string.Empty;
                CurrentReportSetting.DefaultValue = null;
            }
        }

        private bool CanEditDefaultMultivalue(object parameter)
        {
            // Free-form multivalue editing needs a current multivalue setting.
            return _currentReportSetting != null && _currentReportSetting.IsMultivalue;
        }

        /// <summary>
        /// Handles user multiple entry for the Free Form extract default
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void OnEditDefaultMultivalue(object parameter)
        {
            // Stored parts are converted to UI objects for the list editor. On OK each entry,
            // parsed from text when it is a string, is serialized for the value type and joined
            // into the new default; cancelling changes nothing.
            if (_currentReportSetting != null)
            {
                var definedStrings = ValuePersistenceHelper.SplitMultiValueString(_currentReportSetting.DefaultValue);
                IEnumerable<object> definedObjects = definedStrings == null ? null : (IEnumerable<object>)ValuePersistenceHelper.StringsToUiObjects(definedStrings, _currentReportSetting.ValueType);
                EditMultiValueListExViewModel viewModel = new EditMultiValueListExViewModel(_currentReportSetting.ValueType, definedObjects);
                EditMultiValueListExWindow win = new EditMultiValueListExWindow();
                win.DataContext = viewModel;
                if (win.ShowDialog().GetValueOrDefault(false))
                {
                    List<string> stringList = new List<string>();
                    foreach (object valueObject in viewModel.DefinedValues)
                    {
                        object actualValueObject;
                        string stringVal = valueObject as string;
                        if (stringVal != null)
                        {
                            actualValueObject = ValuePersistenceHelper.UserStringToObject(stringVal, _currentReportSetting.ValueType);
                        }
                        else
                        {
                            actualValueObject = valueObject;
                        }
                        stringList.Add(ValuePersistenceHelper.ObjectToString(actualValueObject, _currentReportSetting.ValueType));
                    }
                    CurrentReportSetting.DefaultValue = ValuePersistenceHelper.MakeMultiValueString(stringList);
                }
            }
        }
        #endregion Private Methods

        #region Command Callbacks

        /// <summary>
        /// Closes with success only when validation of the current setting passes and the commit
        /// succeeds; commit errors stay in Errors and keep the dialog open.
        /// </summary>
        private void ProcessOk(object parameter)
        {
            this.Validate();
            if (!HasErrors && CommitChanges())
            {
                Close(true);
            }
        }

        private bool CanDeleteSetting(object parameter)
        {
            return CurrentReportSetting != null;
        }

        /// <summary>
        /// Removes the current setting rather than the selection, renumbers, and selects the entry
        /// now at the same position, clamped to the new end. Example: deleting index 2 of three
        /// leaves two, so index 1 is selected; deleting the only setting selects null.
        /// </summary>
        private void DeleteSetting(object parameter)
        {
            int oldIndex = ReportSettings.IndexOf(CurrentReportSetting);
            ReportSettings.Remove(CurrentReportSetting);
            UpdateSharedSettingsSortOrder();
            oldIndex = Math.Min(Math.Max(0, oldIndex), ReportSettings.Count - 1);
            if (ReportSettings.Count > 0)
            {
                SelectedReportSetting = ReportSettings[oldIndex];
            }
            else
            {
                SelectedReportSetting = null;
            }
        }

        /// <summary>
        /// Shared mode builds a standalone definition; local mode asks the report's collection to
        /// create one. The new setting is appended and selected, but becomes current only when the
        /// selection command passes validation.
        /// </summary>
        private void AddSetting(object parameter)
        {
            string settingName = DefineNameNewSetting();
            DesignReportSettingDefinition _setting;
            if (IsSharedSettings)
            {
                _setting = new DesignReportSettingDefinition(settingName);
            }
            else
            {
                _setting = OriginalReportSettings.CreateDesignReportSettingDefinition(settingName);
            }
            ReportSettings.Add(_setting);
            SelectedReportSetting = _setting;
        }

        private bool CanMoveSettingUp(object parameter)
        {
            return EnableMoveSettingUp && SelectedReportSetting != null;
        }

        private void MoveSettingUp(object parameter)
        {
            // Moves change position only; SortOrder is renumbered before preview, delete or
            // commit.
            if (SelectedReportSetting != null)
            {
                int oldIndex = ReportSettings.IndexOf(SelectedReportSetting);
                ReportSettings.Move(oldIndex, oldIndex - 1);
                OnNonEntityPropertyChanged("EnableMoveSettingUp");
                OnNonEntityPropertyChanged("EnableMoveSettingDown");
            }
        }

        private bool CanMoveSettingDown(object parameter)
        {
            return EnableMoveSettingDown && SelectedReportSetting != null;
        }

        private void MoveSettingDown(object parameter)
        {
            if (SelectedReportSetting != null)
            {
                int oldIndex = ReportSettings.IndexOf(SelectedReportSetting);
                ReportSettings.Move(oldIndex, oldIndex + 1);
                OnNonEntityPropertyChanged("EnableMoveSettingUp");
                OnNonEntityPropertyChanged("EnableMoveSettingDown");
            }
        }

        private bool CanEditSelectFromValues(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Shows the dialog for editing SelectFromValues
        /// </summary>
        /// <param name="parameter"></param>
        private void EditSelectFromValues(object parameter)
        {
            if (CurrentReportSetting != null)
            {
                // Stored strings are converted to UI objects for the editor. On OK the dictionary,
                // created if missing and cleared otherwise, is refilled with string input parsed
                // for the type and every value serialized back. The default lookup and visibility
                // are refreshed after OK even when no values came back.
                SettingValueType valueType = CurrentReportSetting.ValueType;
                var currentValues = new List<NamedSelectFromValue>();
                if(CurrentReportSetting.SelectFromValues != null)
                {
                    foreach (string currentKey in CurrentReportSetting.SelectFromValues.Keys)
                    {
                        object currentValue = ValuePersistenceHelper.StringToUiObject(CurrentReportSetting.SelectFromValues[currentKey], valueType);
                        currentValues.Add(new NamedSelectFromValue(currentKey, currentValue));
                    }
                }
                NamedValueListExWindow win = new NamedValueListExWindow(valueType, currentValues, ReportingResourceHelper.GetResourceString("SelectFromValue_EditTitle"), NamedValueListExWindow.HelpContextKey.Settings);
                if (win.ShowDialog().GetValueOrDefault(false))
                {
                    ICollection<NamedSelectFromValue> displayObjects = win.GetNamedValues();
                    if (displayObjects != null)
                    {
                        if (CurrentReportSetting.SelectFromValues == null)
                        {
                            CurrentReportSetting.SelectFromValues = new SettingSelectFromValuesDictionary();
                        }
                        else
                        {
                            CurrentReportSetting.SelectFromValues.Clear();
                        }
                        foreach (NamedSelectFromValue item in displayObjects)
                        {
                            object newValue;
                            string stringVal = item.Value as string;
                            if (stringVal != null)
                            {
                                newValue = ValuePersistenceHelper.UserStringToObject(stringVal, valueType);
                            }
                            else
                            {
                                newValue = item.Value;
                            }
                            CurrentReportSetting.SelectFromValues.Add(item.Name, ValuePersistenceHelper.ObjectToString(newValue, valueType));
                        }
                    }
                    DefineSelectFromValuesForDefault();
                    CheckVisibilityListSelectionDefault();
                }
            }
        }

        /// <summary>
        /// Edits the report's embedded value lists and keeps each setting's list reference in step
        /// with the renames made in the dialog.
        /// </summary>
        private void EditEmbeddedValueLists(object parameter)
        {
            if (this._ownerReport != null)
            {
                // Editing embedded value lists can change their names
                Dictionary<DesignReportSettingDefinition, string> settingsWithValueListsMap = new Dictionary<DesignReportSettingDefinition,string>();
                // The names are captured before the dialog opens, since editing can rename or
                // remove lists.
                foreach (var entry in this.ReportSettings)
                {
                    if (!string.IsNullOrWhiteSpace(entry.EmbeddedSelectFromValuesName))
                    {
                        settingsWithValueListsMap.Add(entry, entry.EmbeddedSelectFromValuesName);
                    }
                }

                // The edit is recorded as one undo step with a memento of the report's embedded
                // lists, and the change context is disposed whether or not the dialog was
                // confirmed.
                using (IDocumentChangeContext changeContext = this._ownerReport.UndoRedo.RecordChange("UndoRedo_EditEmbeddedValueLists", null, false))
                {
                    changeContext.AddMementoChangeSource(this._ownerReport, this._ownerReport.EmbeddedValueLists as IDocumentMemento);
                    var win = new EditEmbeddedValueListsWindow();
                    var vm = new Designer.EditEmbeddedValueListsViewModel(this._ownerReport, CurrentReportSetting?.EmbeddedSelectFromValuesName);

                    win.Owner = WindowHelper.GetActiveWindow();
                    win.DataContext = vm;
                    if (win.ShowDialog().GetValueOrDefault())
                    {
                        // update the value lists' names
                        foreach (var entry in settingsWithValueListsMap)
                        {
                            // A list still known by its original name passes on its new name; a
                            // list missing from the map clears the setting's reference.
                            if (vm.OriginalNameToListMap.TryGetValue(entry.Value, out var list))
                            {
                                entry.Key.EmbeddedSelectFromValuesName = list.Name;
                            }
                            else
                            {
                                entry.Key.EmbeddedSelectFromValuesName = string.Empty;
                            }
                        }

                        if (CurrentReportSetting != null && vm.CurrentValueList != null)
                        {
                            // Assigned through the property so that the default lookup is rebuilt
                            // for the chosen list.
                            this.EmbeddedValueListName = vm.CurrentValueList.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaving a setting requires it to pass validation. On success the selection becomes
        /// current and UpdateValues resyncs the cached state; on failure the selection snaps back
        /// to the current setting.
        /// </summary>
        private void SelectedReportSettingChanged(object parameter)
        {
            Validate();
            if (!HasErrors)
            {
                CurrentReportSetting = SelectedReportSetting;
                UpdateValues();
            }
            else
            {
                this.SelectedReportSetting = CurrentReportSetting;
            }
        }
        #endregion Command Callbacks
    }
}
