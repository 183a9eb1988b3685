/*
 * Runs the dialog that edits a list of report setting definitions. It works in one of two modes.
 * If no local collection is passed, it edits the shared settings stored as parameter definition
 * records. Otherwise it edits clones of one report's local settings. The detail fields are bound
 * to CurrentReportSetting, and several side dictionaries keyed by setting name hold per-setting UI
 * state. SelectedReportSettingChangedCmd validates the current setting before it moves
 * CurrentReportSetting and calls UpdateValues, which rebuilds visibility, default-value keys and
 * controlling-setting candidates. OkCmd validates and then calls CommitChanges, which writes the
 * working list back either as an entity change set or by refilling the original collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Collections.Specialized;
using LormeNix.Foundation.Validation;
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
using LormeNix.Reporting.DesignerModel.Validation;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using static LormeNix.Reporting.View.MultiValueSelectionListUC;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// ViewModel of the configuration window for report setting(s).
    /// </summary>
    public class ReportSettingsViewModel : BaseViewModel<ReportDefinition>
    {
        #region declare fields

        /// <summary>
        /// These seven commands are created lazily by their property getters. The other five
        /// commands are auto-properties assigned in the constructor.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _deleteSettingCommand;
        private ICommand _addSettingCommand;
        private ICommand _moveSettingUpCommand;
        private ICommand _moveSettingDownCommand;
        private ICommand _editSelectFromValuesCommand;
        private ICommand _selectedReportSettingChangedCommand;

        private string _title;
        /// <summary>
        /// This is null when the parameterless constructor is used. In that case there are no
        /// standard value lists, no data provider setting types and no report definition for
        /// preview.
        /// </summary>
        private DesignReport _ownerReport;
        /// <summary>
        /// Holds the ids of the parameter definition records loaded in shared mode. CommitChanges
        /// reloads these records and either updates them or passes them to GetChanges with a null
        /// new entity. It includes ids of hidden same-name duplicates, so those records are part of
        /// the commit too.
        /// </summary>
        private HashSet<Guid> _originalSharedSettings;
        /// <summary>
        /// A null value means shared mode; IsSharedSettings tests exactly this. In local mode
        /// CommitChanges clears and refills this collection.
        /// </summary>
        private DesignReportSettingDefinitions _originalReportSettings;

        /// <summary>
        /// These are the working copies shown in the list. All edits go here, and nothing reaches
        /// the stored settings before CommitChanges.
        /// </summary>
        private ObservableCollection<DesignReportSettingDefinition> _reportSettings;
        /// <summary>
        /// This follows the list selection in the UI.
        /// </summary>
        private DesignReportSettingDefinition _selectedReportSetting;
        /// <summary>
        /// This is the setting whose details are bound and edited. It only follows
        /// SelectedReportSetting after the selection-changed command validates successfully, so the
        /// two can differ for a moment.
        /// </summary>
        private DesignReportSettingDefinition _currentReportSetting;

        /// <summary>
        /// These two hold "Visible" or "Collapsed", as set by CheckVisibilityListSelectionDefault.
        /// At most one of them is "Visible" at a time.
        /// </summary>
        private string _visibilitiListSelectionDefault;
        private string _visibilitiListMultiSelectionDefault;
        /// <summary>
        /// Holds the display text of a multivalue default. It is rebuilt by UpdateCurrentValue and
        /// OnMultiValueSelectionChanged.
        /// </summary>
        private string _multivalueRepresentation;

        private bool _isControllingSettingsEnabled;
        private bool _isUseStandardSelectFromValuesEnabled;
        private bool _isSettingSectionEnabled;
        private bool _isStateSectionEnabled;
        private bool _useStandardSettings;
        private bool _showGroups;

        /// <summary>
        /// Rebuilt by DefineControllingSettings whenever UpdateValues runs for the current setting.
        /// </summary>
        private List<ControllingSettingDescriptor> _controllingSettingDescriptors;
        private List<string> _controllingSettingSetStates;
        private List<string> _standardSettingFromValuesNames;
        private List<string> _selectFromValuesForDefaultKeys;

        /// <summary>
        /// Maps the display name of each allowed value of the current setting to its descriptor. It
        /// is rebuilt by UpdateCurrentValidValues, and both the single-value key list and the
        /// multivalue checklist read from it.
        /// </summary>
        private Dictionary<string, SettingValidValueDescriptor> _currentSettingsForDefault;
        /// <summary>
        /// Stores the use-standard-values flag per setting name. It is not stored on the setting
        /// itself, so the Name setter must move the entry on rename, and CommitChanges reads it to
        /// drop unused value lists.
        /// </summary>
        private Dictionary<string, bool> _useStandardValuesMap;

        /// <summary>
        /// A key into _currentSettingsForDefault. An empty string stands for no chosen default.
        /// </summary>
        private string _defaultValueKey;
        private string _standardSettingName;

        /// <summary>
        /// Data provider setting types of the owner report, keyed by the id that a setting's
        /// DataProviderSettingId refers to.
        /// </summary>
        private Dictionary<Guid, IDataProviderReportSetting> _dataProviderSettingTypes;
        /// <summary>
        /// Caches the display text of a data provider setting's default value, keyed by setting
        /// name. This avoids recomputing it on each selection.
        /// </summary>
        private Dictionary<string, string> _defaultDPSettingDisplayMap;

        private ICollection _settingValueTypes;
        private List<DesignReportSettingDefinition> _sharedSettingDefinitions;
        private ControllingSettingDescriptor _selectedControllingSettingDescriptor;
        /// <summary>
        /// The first entry of the controlling-setting list, meaning no controlling setting. It is
        /// compared by reference, and selecting it stores an empty controlling name.
        /// </summary>
        private ControllingSettingDescriptor _noControllingSettingDescriptor;

        #endregion declare fields

        /// <summary>
        /// This uses shared mode with no owner report, so the base gets a fresh ReportDefinition.
        /// </summary>
        public ReportSettingsViewModel() : this(null, null) { }

        /// <summary>
        /// Passing a null designReportSettingDefinition selects shared mode. A non-null one selects
        /// local mode on a cloned copy of its settings.
        /// </summary>
        public ReportSettingsViewModel(DesignReport report, DesignReportSettingDefinitions designReportSettingDefinition)
            : base(report == null ? new ReportDefinition() : report.ReportEntity, EditMode.Edit)
        {
            _defaultDPSettingDisplayMap = new Dictionary<string, string>();

            SettingValueTypeConverter settingValueTypeConverter = new SettingValueTypeConverter();
            
            // These are the two display strings for the controlling set state, in the order true
            // then false. The SelectedControllingSettingSetState setter parses the chosen value
            // with Boolean.Parse.
            _controllingSettingSetStates = new List<string>();
            _controllingSettingSetStates.Add(ReportingResourceHelper.GetResourceString("ControllingSettingSetState_True"));
            _controllingSettingSetStates.Add(ReportingResourceHelper.GetResourceString("ControllingSettingSetState_False"));
            
            // This is the initial grouping preference. Close writes it back to the designer
            // settings.
            _showGroups = ReportDesignerSettings.Instance.ShowReportSettingGroups;
            
            _ownerReport = report;
            _originalReportSettings = designReportSettingDefinition;
        
            // All parameter definitions are loaded in both modes. In shared mode they become the
            // editable list; in local mode they only supply shared controlling-setting candidates.
            var existingParameterDefinitions = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>().GetAllSettingDefinitions();
           
            if (designReportSettingDefinition == null)
            {
                _title = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings_Title");
                _originalSharedSettings = new HashSet<Guid>();

                List<DesignReportSettingDefinition> settingDefinitions = new List<DesignReportSettingDefinition>(existingParameterDefinitions.Count);


                HashSet<string> existingParamNames = new HashSet<string>();
                bool foundDuplicates = false;

                // Only the first definition with a given name counts as unique, whether or not it
                // is active. For example, if an inactive "A" comes before an active "A", the
                // active one is hidden from the list and treated as a duplicate, but its id is
                // still recorded.
                foreach (ReportParameterDefinition existingParameter in existingParameterDefinitions)
                {
                    bool isUniqueName = existingParamNames.Add(existingParameter.Name);
                    if (existingParameter.IsActive && !string.IsNullOrWhiteSpace(existingParameter.Definition))
                    {
                        // The id is recorded even when the entry is hidden as a duplicate, so that
                        // CommitChanges includes that record in the change set.
                        _originalSharedSettings.Add(existingParameter.Id);

                        if (isUniqueName)
                        {
                            //NOTE: the identity relation of the DesignReportSettingDefinition with the Parameter Definition is broken here.
                            DesignReportSettingDefinition settingDefinition = new DesignReportSettingDefinition(existingParameter);
                            settingDefinitions.Add(settingDefinition);
                        }
                        else
                        {
                            //NOTE: We found a duplicate parameter definition. We will show the user a warning message.
                            foundDuplicates = true;
                        }
                    }
                    else if (!isUniqueName)
                    {
                        _originalSharedSettings.Add(existingParameter.Id);

                        // This is an inactive or empty parameter definition with the same name as a previously defined parameter definition.
                        foundDuplicates = true;
                    }
                }

                // A single information message covers all duplicates found. Loading then continues
                // with the first-of-name entries.
                if (foundDuplicates == true)
                {
                    //NOTE: warn the user!
                    MessageBoxEx.ShowInformationMessage(ReportingResourceHelper.GetResourceString("ReportSettings_DuplicatesDetected"));
                }

                // The list is sorted by stored sort order here. UpdateSharedSettingsSortOrder
                // later renumbers the entries 0..n-1 in this order.
                settingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);
                _reportSettings = new ObservableCollection<DesignReportSettingDefinition>(settingDefinitions);

                var settingValueTypes = new List<NamedSelectFromValue>();

                // The type list is built from the converter's standard values minus DataProvider.
                // This is why no shared setting can pick the data provider type.
                foreach (NamedSelectFromValue settingValueType in settingValueTypeConverter.GetStandardValues())
                {
                    // Data provider value type is only available for local report settings, not shared.
                    if ((SettingValueType)settingValueType.Value != SettingValueType.DataProvider)
                    {
                        settingValueTypes.Add(settingValueType);
                    }
                }
                _settingValueTypes = settingValueTypes;
            }
            else
            {
                _title = ReportingResourceHelper.GetResourceString("ReportSettings_LocalSettings_Title");
                _reportSettings = new ObservableCollection<DesignReportSettingDefinition>();

                // Each setting is cloned in sorted order, so edits stay off the report's settings
                // until CommitChanges replaces them.
                foreach (DesignReportSettingDefinition sourceSetting in _originalReportSettings.GetSortedSettings())
                {
                    DesignReportSettingDefinition clonedSetting = sourceSetting.Clone() as DesignReportSettingDefinition;
                    _reportSettings.Add(clonedSetting);
                }

                // Local mode offers every standard value type, DataProvider included.
                _settingValueTypes = settingValueTypeConverter.GetStandardValues();

                _sharedSettingDefinitions = new List<DesignReportSettingDefinition>(existingParameterDefinitions.Count);
                HashSet<string> existingSharedParamNames = new HashSet<string>();
                // The first definition of each name decides, and it is added only if it is active
                // and has a non-blank definition. A later active definition with the same name is
                // never used.
                foreach (ReportParameterDefinition existingParameter in existingParameterDefinitions)
                {
                    if (existingSharedParamNames.Add(existingParameter.Name))
                    {
                        if (existingParameter.IsActive && !string.IsNullOrWhiteSpace(existingParameter.Definition))
                        {
                            _sharedSettingDefinitions.Add(new DesignReportSettingDefinition(existingParameter));
                        }
                    }
                }
                _sharedSettingDefinitions.Sort(DesignReportSettingDefinition.CompareBySortOrder);
            }

            // Renumbers SortOrder to list positions. For example, stored orders 5, 9, 12 become 0,
            // 1, 2.
            UpdateSharedSettingsSortOrder();
            _selectFromValuesForDefaultKeys = new List<string>();
            _currentSettingsForDefault = new Dictionary<string, SettingValidValueDescriptor>();

            // An empty list leaves both selections null. IsSettingSectionEnabled then stays false.
            if (_reportSettings.Count > 0)
            {
                SelectedReportSetting = _reportSettings[0];
                CurrentReportSetting = _reportSettings[0];
            }
            // The map must exist before UpdateValues, because UseStandardValues and
            // CheckVisibilityListSelectionDefault read it. Data provider types are resolved before
            // UpdateValues so that the current setting already has its DataProviderSetting.
            InitialiseUseStandardValuesMap();
            DefineDataProviderSettingTypes();
            UpdateValues();
            DefineStandardValuesNames();
            
            // These commands get their delegates at construction, and their can-execute checks
            // read the current state each time they are queried.
            PreviewSettingsCommand = new DelegateCommand(OnPreviewSettings, CanExecutePreviewSettings);
            EditDPSettingConfigurationCommand = new DelegateCommand(EditDPSettingConfiguration, CanEditDPSettingConfiguration);
            EditDefaultDPSettingValueCommand = new DelegateCommand(OnEditDefaultDPSettingValue, CanExecuteEditDefaultDPSettingValue);
            MultiValueComboSelectionChangedCommand = new DelegateCommand(OnMultiValueSelectionChanged, CanExecuteMultivalueSelection);
            EditDefaultMultivalueCommand = new DelegateCommand(OnEditDefaultMultivalue, CanEditDefaultMultivalue);
        }

        #region properties

        public string Title { get { return _title; } }

        public DesignReportSettingDefinitions OriginalReportSettings { get { return _originalReportSettings; } }

        #region Settings

        /// <summary>
        /// Collection of this settings in the report
        /// </summary>
        public ObservableCollection<DesignReportSettingDefinition> ReportSettings
        {
            // This holds the working list. Replacing it does not rebuild the side dictionaries or
            // the selection.
            get { return _reportSettings; }
            set
            {
                if (_reportSettings != value)
                {
                    _reportSettings = value;
                    OnPropertyChanged("ReportSettings");
                }
            }
        }

        /// <summary>
        /// The currently selected report setting.
        /// </summary>
        public DesignReportSettingDefinition SelectedReportSetting
        {
            get { return _selectedReportSetting; }
            set
            {
                if (_selectedReportSetting != value)
                {
                    _selectedReportSetting = value;
                    OnPropertyChanged("SelectedReportSetting");
                }
            }
        }

        /// <summary>
        /// The setter does not call UpdateValues. The caller is responsible for that, as
        /// SelectedReportSettingChangedCmd does after assigning it.
        /// </summary>
        public DesignReportSettingDefinition CurrentReportSetting
        {
            get { return _currentReportSetting; }
            set
            {
                if (_currentReportSetting != value)
                {
                    _currentReportSetting = value;
                    // The setting section is enabled exactly when there is a current setting.
                    if (_currentReportSetting == null)
                    {
                        IsSettingSectionEnabled = false;
                    }
                    else
                    {
                        IsSettingSectionEnabled = true;
                    }
                    OnPropertyChanged("CurrentReportSetting");

                    // Every property that reads through the current setting is re-announced, so
                    // the bound detail fields refresh for the new setting.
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
                    // Fills the data provider display cache for the new setting if it has no entry
                    // yet.
                    UpdateDPSettingRepresentation();
                }
            }
        }
        #endregion
        /// <summary>
        /// Returns true when the selected setting is not first in the list. For example, at index 0
        /// the result is false and at index 2 it is true.
        /// </summary>
        public bool EnableMoveSettingUp
        {
            get
            {
                bool ret = false;
                if (_selectedReportSetting != null)
                {
                    ret = _reportSettings.IndexOf(_selectedReportSetting) > 0;
                }
                return ret;
            }
        }
        /// <summary>
        /// Compares the selected index with the last index. With three settings, index 2 gives 2
        /// &lt; 2, which is false.
        /// </summary>
        public bool EnableMoveSettingDown
        {
            get
            {
                bool ret = false;
                if (_selectedReportSetting != null)
                {
                    ret = _reportSettings.IndexOf(_selectedReportSetting) < _reportSettings.Count - 1;
                }
                return ret;
            }
        }

        /// <summary>
        /// Collection of allowed setting types.
        /// </summary>
        public ICollection SettingValueTypes { get { return _settingValueTypes; } }

        /// <summary>
        /// Visibility for the list control used for visibileList item visibility.
        /// </summary>
        public string VisibilityListSelectionDefault
        {
            get { return _visibilitiListSelectionDefault; }
            set
            {
                if (_visibilitiListSelectionDefault != value)
                {
                    _visibilitiListSelectionDefault = value;
                    OnPropertyChanged("VisibilityListSelectionDefault");
                }
            }
        }

        /// <summary>
        /// Visibility for the combo control used for visibleList item visibility.
        /// </summary>
        public string VisibilityListMultiSelectionDefault
        {
            get { return _visibilitiListMultiSelectionDefault; }
            set
            {
                if (_visibilitiListMultiSelectionDefault != value)
                {
                    _visibilitiListMultiSelectionDefault = value;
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
        /// A new grouped view is built on each read. It groups by SettingCategory and its current
        /// item is set to the selected descriptor. DefineControllingSettings raises this property
        /// after rebuilding the list.
        /// </summary>
        public ListCollectionView ControllingSettingsDescriptors
        {
            get
            {
                if (_controllingSettingDescriptors != null)
                {
                    ListCollectionView view = new ListCollectionView(_controllingSettingDescriptors);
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

        public List<string> ControllingSettingSetStates { get { return _controllingSettingSetStates; } }

        /// <summary>
        /// The bool state is shown as its ToString text and parsed back with Boolean.Parse in the
        /// setter. Without a current setting it reads as empty, and writes are ignored.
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
                        CurrentReportSetting.ControllingSettingSetState = Boolean.Parse(value);
                        OnPropertyChanged("SelectedControllingSettingSetState");
                    }
                }
            }
        }

        public List<string> StandardSettingFromValuesNames { get { return _standardSettingFromValuesNames; } }

        public bool IsUseStandardSelectFromValuesEnabled
        {
            get { return _isUseStandardSelectFromValuesEnabled; }
            set
            {
                if (_isUseStandardSelectFromValuesEnabled != value)
                {
                    _isUseStandardSelectFromValuesEnabled = value;
                    OnPropertyChanged("IsUseStandardSelectFromValuesEnabled");
                }
            }
        }

        /// <summary>
        /// The getter stores false for a name it has not seen yet, so settings added later get an
        /// entry on first read. The setter only changes the map and the visibility; the setting's
        /// own values stay until CommitChanges.
        /// </summary>
        public bool UseStandardValues
        {
            get
            {
                if (_currentReportSetting != null)
                {
                    bool ret;
                    if (!_useStandardValuesMap.TryGetValue(_currentReportSetting.Name, out ret))
                    {
                        ret = false;
                        _useStandardValuesMap[_currentReportSetting.Name] = ret;
                    }
                    return ret;
                }
                return false;
            }
            set
            {
                if (_currentReportSetting != null)
                {
                    _useStandardValuesMap[_currentReportSetting.Name] = value;
                    CheckVisibilityListSelectionDefault();
                    OnPropertyChanged("UseStandardValues");
                }
            }
        }
        /// <summary>
        /// The guard compares with the field, not the setting. When the setting's flag actually
        /// changes, the default value is cleared, because the valid values now come from a
        /// different list. The key list is then rebuilt.
        /// </summary>
        public bool UseDPStandardSettings
        {
            get { return _useStandardSettings; }
            set
            {
                if (_useStandardSettings != value && _currentReportSetting != null)
                {
                    _useStandardSettings = value;

                    if (_currentReportSetting.UseStandardSelectFromValues != value)
                    {
                        _currentReportSetting.UseStandardSelectFromValues = _useStandardSettings;
                        _currentReportSetting.DefaultValue = null;
                    }
                    CheckVisibilityListSelectionDefault();
                    DefineSelectFromValuesForDefault();
                    OnPropertyChanged("UseDPStandardSettings");
                }
            }
        }

        /// <summary>
        /// A type change re-announces every property that depends on the type, such as multivalue
        /// availability and the data provider section. Existing default values are not converted.
        /// </summary>
        public SettingValueType SelectedValueType
        {
            get
            {
                if (_currentReportSetting != null)
                {
                    return _currentReportSetting.ValueType;
                }
                return default(SettingValueType);
            }
            set
            {
                if (_currentReportSetting != null && _currentReportSetting.ValueType != value)
                {
                    _currentReportSetting.ValueType = value;

                    OnPropertyChanged("IsDataProviderSettings");
                    OnPropertyChanged("IsDPSettingSectionEnabled");
                    OnPropertyChanged("IsSettingSectionEnabled");
                    OnPropertyChanged("SelectedDataProviderSetting");
                    OnPropertyChanged("DPSettingDefaultValueRepresentation");
                    OnPropertyChanged("IsMultivalueAvailable");
                    OnPropertyChanged("SelectedValueType");
                }
            }
        }

        /// <summary>
        /// Writes the chosen standard list name into the setting, then rebuilds the default-value
        /// keys from that list.
        /// </summary>
        public string StandardSettingName
        {
            get { return _standardSettingName; }
            set
            {
                if (_currentReportSetting != null && _standardSettingName != value)
                {
                    _standardSettingName = value;

                    _currentReportSetting.StandardSelectFromValuesName = _standardSettingName;
                    DefineSelectFromValuesForDefault();

                    OnPropertyChanged("StandardSettingName");
                }
            }
        }
        /// <summary>
        /// The first entry is always the empty no-default key whenever the list has any entries, as
        /// built by DefineSelectFromValuesForDefault.
        /// </summary>
        public List<string> SelectFromValuesForDefaultKeys
        {
            get { return _selectFromValuesForDefaultKeys; }
            set
            {
                if (_selectFromValuesForDefaultKeys != value)
                {
                    _selectFromValuesForDefaultKeys = value;
                    OnPropertyChanged("SelectFromValuesForDefaultKeys");
                }
            }
        }

        /// <summary>
        /// Returns the live Values of the dictionary. Replacing the dictionary requires a new
        /// notification, which DefineSelectFromValuesForDefault raises in the multivalue case.
        /// </summary>
        public ICollection<SettingValidValueDescriptor> SelectFromValuesDescriptorsForDefault
        {
            get
            {
                if (_currentSettingsForDefault != null)
                {
                    return _currentSettingsForDefault.Values;
                }
                return null;
            }
        }

        /// <summary>
        /// Choosing the sentinel or null stores an empty controlling name on the setting. Any other
        /// choice stores the descriptor's SettingName. The state section's enabled flag then
        /// follows.
        /// </summary>
        public ControllingSettingDescriptor SelectedControllingSettingDescriptor
        {
            get { return _selectedControllingSettingDescriptor; }
            set
            {
                if (_selectedControllingSettingDescriptor != value)
                {
                    _selectedControllingSettingDescriptor = value;
                    if (_currentReportSetting != null)
                    {
                        string controllingName = string.Empty;
                        if (_selectedControllingSettingDescriptor != null && _selectedControllingSettingDescriptor != _noControllingSettingDescriptor)
                        {
                            controllingName = _selectedControllingSettingDescriptor.SettingName;
                        }
                        _currentReportSetting.ControllingSettingName = controllingName;
                    }
                    CheckControllingSettingsState();
                    OnPropertyChanged("SelectedControllingSettingDescriptor");
                }
            }
        }

        /// <summary>
        /// The name of the current setting.
        /// </summary>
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
                    bool tmpUseStandardValue;
                    if (_useStandardValuesMap.TryGetValue(_currentReportSetting.Name, out tmpUseStandardValue))
                    {
                        _useStandardValuesMap.Remove(_currentReportSetting.Name);
                        _useStandardValuesMap[value] = tmpUseStandardValue;
                    }
                    else
                    {
                        _useStandardValuesMap[value] = false;
                    }
                    _currentReportSetting.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The string reference to the select value used when using a list control for the default.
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
        /// <summary>
        /// Enables the setting definition section
        /// </summary>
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
        /// <summary>
        /// Enables the state definition section
        /// </summary>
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
            get
            {
                if (_dataProviderSettingTypes == null)
                {
                    return null;
                }
                return _dataProviderSettingTypes.Values;
            }
        }

        /// <summary>
        /// Multivalue is offered for every value type except DateTime, Boolean and DataProvider.
        /// </summary>
        public bool IsMultivalueAvailable
        {
            get { return (_currentReportSetting != null) && (_currentReportSetting.ValueType != SettingValueType.DateTime) && (_currentReportSetting.ValueType != SettingValueType.Boolean) && (_currentReportSetting.ValueType != SettingValueType.DataProvider); }
        }
        /// <summary>
        /// Is the currently select setting to support multiple values.
        /// </summary>
        public bool IsMultivalue
        {
            get { return _currentReportSetting != null && _currentReportSetting.IsMultivalue; }
            set
            {
                if (_currentReportSetting != null && _currentReportSetting.IsMultivalue != value)
                {
                    _currentReportSetting.IsMultivalue = value;
                    CheckVisibilityListSelectionDefault();
                    UpdateCurrentValue(_currentReportSetting.DefaultValue);
            
                    OnPropertyChanged("IsMultivalue");
                }
            }
        }

        /// <summary>
        /// Requires an enabled setting section and at least one data provider setting type from the
        /// owner report. It is always false without an owner report.
        /// </summary>
        public bool IsDPSettingSectionEnabled
        {
            get { return IsSettingSectionEnabled && _dataProviderSettingTypes != null && _dataProviderSettingTypes.Count > 0; }
        }

        /// <summary>
        /// Picking another provider setting clears its cached display text and turns standard
        /// settings off. That turn-off can clear the default value through UseDPStandardSettings.
        /// </summary>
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
                    _defaultDPSettingDisplayMap[_currentReportSetting.Name] = string.Empty;

                    UseDPStandardSettings = false;
                    
                    OnPropertyChanged("DPSettingDefaultValueRepresentation");
                    OnPropertyChanged("SelectedDataProviderSetting");
                }
            }
        }

        /// <summary>
        /// Looks up the cache by the selected setting's name. It returns empty when there is no
        /// selection or no cached entry.
        /// </summary>
        public string DPSettingDefaultValueRepresentation
        {
            get
            {
                string ret;
                if (_selectedReportSetting != null && _defaultDPSettingDisplayMap.TryGetValue(_selectedReportSetting.Name, out ret))
                {
                    return ret;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Shared mode is identified only by the absence of an original local collection.
        /// </summary>
        public bool IsSharedSettings { get { return _originalReportSettings == null; } }

        public bool IsDataProviderSettings { get { return _currentReportSetting != null && _currentReportSetting.ValueType == SettingValueType.DataProvider; } }

        /// <summary>
        /// A change is kept only in this view model until Close stores it in the designer settings.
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
        #endregion properties

        #region commands

        /// <summary>
        /// OK validates, commits, and closes only on success.
        /// </summary>
        public ICommand OkCommand { get { return _okCommand ?? (_okCommand = new OkCmd(this)); } }

        public ICommand DeleteSettingCommand { get { return _deleteSettingCommand ?? (_deleteSettingCommand = new DeleteSettingCmd(this)); } }

        public ICommand AddSettingCommand { get { return _addSettingCommand ?? (_addSettingCommand = new AddSettingCmd(this)); } }

        public ICommand MoveSettingUpCommand { get { return _moveSettingUpCommand ?? (_moveSettingUpCommand = new MoveSettingUpCmd(this)); } }

        public ICommand MoveSettingDownCommand { get { return _moveSettingDownCommand ?? (_moveSettingDownCommand = new MoveSettingDownCmd(this)); } }

        public ICommand EditSelectFromValuesCommand { get { return _editSelectFromValuesCommand ?? (_editSelectFromValuesCommand = new EditSelectFromValuesCmd(this)); } }

        public ICommand SelectedReportSettingChangedCommand { get { return _selectedReportSettingChangedCommand ?? (_selectedReportSettingChangedCommand = new SelectedReportSettingChangedCmd(this)); } }

        public ICommand PreviewSettingsCommand { get; private set; }

        public ICommand EditDPSettingConfigurationCommand { get; private set; }

        public ICommand EditDefaultDPSettingValueCommand { get; private set; }

        public ICommand MultiValueComboSelectionChangedCommand { get; private set; }

        public ICommand EditDefaultMultivalueCommand { get; private set; }
        
        #endregion commands

        #region Protected methods
        /// <summary>
        /// Errors is cleared after the base validation, so only the rule results computed here
        /// remain. Only the current setting is checked; other settings in the list are not
        /// validated.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            Errors.Clear();

            List<BrokenRule> brokenRules = NameValidation();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                Errors.AddRange(brokenRules.ToArray());
            }

            brokenRules = DefaultValidation();
            if (brokenRules != null && brokenRules.Count > 0)
            {
                Errors.AddRange(brokenRules.ToArray());
            }
        }

        /// <summary>
        /// Closing is never refused here. Unsaved edits are simply discarded unless OkCmd committed
        /// them.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// A setting starts with the flag true if it uses a named standard list or has its own
        /// non-empty value list. For example, a setting with two own values gets true.
        /// </summary>
        private void InitialiseUseStandardValuesMap()
        {
            _useStandardValuesMap = new Dictionary<string, bool>();

            foreach (DesignReportSettingDefinition setting in _reportSettings)
            {
                _useStandardValuesMap[setting.Name] = setting.UseStandardSelectFromValues || (setting.SelectFromValues != null && setting.SelectFromValues.Count > 0);
            }
        }

        /// <summary>
        /// The order matters. Visibility and keys are computed first from the map, then the
        /// standard flags and list name are pushed from the new current setting, and controlling
        /// candidates are rebuilt last.
        /// </summary>
        private void UpdateValues()
        {
            CheckVisibilityListSelectionDefault();
        
            DefineSelectFromValuesForDefault();
            
            if (_currentReportSetting != null)
            {
                UseDPStandardSettings = _currentReportSetting.UseStandardSelectFromValues;
                StandardSettingName = _currentReportSetting.StandardSelectFromValuesName;
            }
            else
            {
                UseDPStandardSettings = false;
                StandardSettingName = null;
            }
            
            DefineControllingSettings();
        }

        /// <summary>
        /// The representation is computed only when no cache entry exists for the name. An existing
        /// entry, even an empty one, is kept. The notification is raised in every case.
        /// </summary>
        private void UpdateDPSettingRepresentation()
        {
            IDataProviderReportSetting dpSetting = SelectedDataProviderSetting;

            string dpSettingDisplayString;
            if (_currentReportSetting != null && _currentReportSetting.ValueType == SettingValueType.DataProvider && dpSetting != null && !_defaultDPSettingDisplayMap.TryGetValue(_selectedReportSetting.Name, out dpSettingDisplayString))
            {
                dpSettingDisplayString = DesignReportSettingDefinition.GetDPSettingValueRepresentation(dpSetting, _currentReportSetting.DefaultValue);
                _defaultDPSettingDisplayMap[_selectedReportSetting.Name] = dpSettingDisplayString;
            }
            OnNonEntityPropertyChanged("DPSettingDefaultValueRepresentation");
        }

        /// <summary>
        /// Applies only to single-value settings that have selectable keys. A key that is null or
        /// not found, such as the empty no-default key, sets the default to null.
        /// </summary>
        private void UpdateDefaultValueByKey()
        {
            if (_currentReportSetting != null && SelectFromValuesForDefaultKeys.Count > 0 && !IsMultivalue)
            {
                SettingValidValueDescriptor currentDescriptor;
                if (_defaultValueKey != null && _currentSettingsForDefault.TryGetValue(_defaultValueKey, out currentDescriptor))
                {
                    _currentReportSetting.DefaultValue = currentDescriptor.Value;
                }
                else
                {
                    _currentReportSetting.DefaultValue = null;
                }
            }
        }

        /// <summary>
        /// Sort order follows list position. Preview, delete and commit call this method, so Move
        /// commands only affect SortOrder once one of these runs.
        /// </summary>
        private void UpdateSharedSettingsSortOrder()
        {            
            for (int i = 0; i < _reportSettings.Count; ++i)
            {
                _reportSettings[i].SortOrder = i;
            }
        }

        /// <summary>
        /// When a setting uses no value list, both list controls are collapsed. Otherwise the
        /// multi-select control is shown for multivalue settings and the single-select control for
        /// the rest. Without a current setting, nothing changes.
        /// </summary>
        private void CheckVisibilityListSelectionDefault()
        {
            if (_currentReportSetting != null)
            {
                bool isUseStandard = true;
                if (!_useStandardValuesMap.TryGetValue(_currentReportSetting.Name, out isUseStandard))
                {
                    isUseStandard = false;
                }

                if (!isUseStandard)
                {
                    VisibilityListSelectionDefault = "Collapsed";
                    VisibilityListMultiSelectionDefault = "Collapsed";
                    return;
                }

                if (_currentReportSetting.IsMultivalue)
                {
                    VisibilityListMultiSelectionDefault = "Visible";
                    VisibilityListSelectionDefault = "Collapsed";
                    return;
                }

                VisibilityListSelectionDefault = "Visible";
                VisibilityListMultiSelectionDefault = "Collapsed";
            }
        }

        /// <summary>
        /// Finds the descriptor whose SettingName equals the setting's controlling name. It falls
        /// back to the sentinel field as it currently stands when the name is blank or not found.
        /// </summary>
        private ControllingSettingDescriptor FindControllingSettingDescriptor()
        {
            if (_currentReportSetting != null && _controllingSettingDescriptors != null)
            {
                string controllingSettingName = _currentReportSetting.ControllingSettingName;
                if (!string.IsNullOrWhiteSpace(controllingSettingName))
                {
                    foreach (ControllingSettingDescriptor descriptor in _controllingSettingDescriptors)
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
        /// Candidates are Boolean settings other than the current one: local entries first, then
        /// shared entries whose names are not already used. For example, with current A and Boolean
        /// B locally, plus shared Booleans B and D, the list becomes [none, B, D]. Here B is in the
        /// report category and D in the shared category.
        /// </summary>
        private void DefineControllingSettings()
        {
            _controllingSettingDescriptors = new List<ControllingSettingDescriptor>();

            HashSet<string> existingSettingNames = new HashSet<string>();

            string settingCategory = IsSharedSettings ? ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings") : ReportingResourceHelper.GetResourceString("ReportSettings_ReportSettings_Category");

            // Initial setting in list is the current report setting name, to ensure it is not included as a controlling setting.
            if (_currentReportSetting != null)
            {
                existingSettingNames.Add(_currentReportSetting.Name);

                for (int i = 0; i < _reportSettings.Count; ++i)
                {
                    string name = _reportSettings[i].Name;

                    if (_reportSettings[i].ValueType == SettingValueType.Boolean && name != _currentReportSetting.Name && existingSettingNames.Add(name))
                    {
                        _controllingSettingDescriptors.Add(new ControllingSettingDescriptor(name, settingCategory));
                    }
                }
            }

            if (!IsSharedSettings && _sharedSettingDefinitions != null && _sharedSettingDefinitions.Count > 0)
            {
                string sharedSettingCategory = ReportingResourceHelper.GetResourceString("ReportSettings_SharedSettings");
                foreach (DesignReportSettingDefinition reportSettingDefn in _sharedSettingDefinitions)
                {
                    if (existingSettingNames.Add(reportSettingDefn.Name) && reportSettingDefn.ValueType == SettingValueType.Boolean)
                    {
                        _controllingSettingDescriptors.Add(new ControllingSettingDescriptor(reportSettingDefn.Name, sharedSettingCategory));
                    }
                }
            }

            // The sentinel is inserted at position 0 only when at least one candidate exists, so
            // an empty list stays empty.
            if (_controllingSettingDescriptors.Count > 0)
            {
                string header = ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting");
                string category = ReportingResourceHelper.GetResourceString("ReportSettings_NoControllingSetting_Category");
                
                _noControllingSettingDescriptor = new ControllingSettingDescriptor(header, category);
                _controllingSettingDescriptors.Insert(0, _noControllingSettingDescriptor);                
            }

            // Re-selecting through the property writes the controlling name back to the setting
            // and refreshes IsControllingSettingsEnabled.
            SelectedControllingSettingDescriptor = FindControllingSettingDescriptor();
            IsStateSectionEnabled = _controllingSettingDescriptors != null && _controllingSettingDescriptors.Count > 0;
            OnPropertyChanged("ControllingSettingsDescriptors");
        }

        /// <summary>
        /// Always builds a new dictionary, leaving it empty for null or empty input. Descriptors
        /// are created fresh, so IsValueUsed flags start in their initial state.
        /// </summary>
        private void UpdateCurrentValidValues(SettingSelectFromValuesDictionary validValues)
        {
            _currentSettingsForDefault = new Dictionary<string, SettingValidValueDescriptor>();
            if (validValues != null && validValues.Count > 0)
            {
                foreach (var name in validValues.Names)
                {
                    _currentSettingsForDefault[name] = new SettingValidValueDescriptor(name, validValues[name]);
                }
            }
        }

        /// <summary>
        /// Chooses where allowed values come from: the setting's own list, the owner report's named
        /// standard list, or none. For example, own values Low=1, High=2 with default "2" give keys
        /// ["", Low, High], and UpdateCurrentValue then selects "High".
        /// </summary>
        private void DefineSelectFromValuesForDefault()
        {
            List<string> internalKeys = new List<string>();
            bool usingableKeys = false;
            string currentDefaultValue = string.Empty;

            if (_currentReportSetting != null)
            {
                // Build the join set of valid values for the selection.

                if (UseStandardValues)
                {
                    // Own values are used whenever the setting does not use a standard list. A
                    // standard list also needs an owner report and a non-empty name.
                    if (!_currentReportSetting.UseStandardSelectFromValues)
                    {
                        UpdateCurrentValidValues(_currentReportSetting.SelectFromValues);
                        usingableKeys = true;
                    }
                    else if (_ownerReport != null && !string.IsNullOrEmpty(_currentReportSetting.StandardSelectFromValuesName))
                    {
                        UpdateCurrentValidValues(_ownerReport.GetStandardSelectFromValues(_currentReportSetting.StandardSelectFromValuesName));
                        usingableKeys = true;
                    }
                    else
                    {
                        UpdateCurrentValidValues(null);
                    }
                }
                
                // The empty key is added first so that the key list offers a no-default choice.
                if (usingableKeys)
                {
                    internalKeys.Add(string.Empty);
                    internalKeys.AddRange(_currentSettingsForDefault.Keys);
                }

                currentDefaultValue = _currentReportSetting.DefaultValue;
            }
            SelectFromValuesForDefaultKeys = internalKeys;
        
            // Without usable keys the default key is reset. This clears the default only for
            // single-value settings that have keys, so here it leaves DefaultValue as is.
            if (usingableKeys)
            {
                // transition the value into the keys
                UpdateCurrentValue(currentDefaultValue);

                // notify for update in the case of a multivalue selection
                if (IsMultivalue && UseStandardValues)
                {
                    OnPropertyChanged("SelectFromValuesDescriptorsForDefault");
                }
            }
            else
            {
                DefaultValueKey = string.Empty;
            }
        }

        /// <summary>
        /// Maps the stored default string onto the current allowed values. Multivalue settings with
        /// a value list mark each matching descriptor as used and show the matching names. Free
        /// multivalue defaults are shown as typed. Single values select the first key whose value
        /// equals the default.
        /// </summary>
        private void UpdateCurrentValue(string currentDefaultValue)
        {
            MultivalueRepresentation = string.Empty;

            bool isCurrentValueValid = false;
            if (_currentReportSetting.IsMultivalue)
            {
                if (UseStandardValues)
                {
                    // For example, parsed values ["1","2"] with Low=1 and High=2 mark both
                    // descriptors as used and build the representation from the keys [Low, High].
                    // Values with no match are left out of the representation.
                    IList<string> values = StringMultivalueHelper.StringToMultivalue(currentDefaultValue);
                    if (values != null && values.Count > 0)
                    {
                        List<string> keys = new List<string>();
                        foreach (string value in values)
                        {
                            foreach (string key in _currentSettingsForDefault.Keys)
                            {
                                SettingValidValueDescriptor descriptor = _currentSettingsForDefault[key];
                                if (value == descriptor.Value)
                                {
                                    descriptor.IsValueUsed = true;
                                    isCurrentValueValid = true;
                                    keys.Add(key);
                                    break;
                                }
                            }
                        }

                        MultivalueRepresentation = StringMultivalueHelper.MultivalueToString(keys);
                    }
                }
                else
                {
                    MultivalueRepresentation = currentDefaultValue;
                    isCurrentValueValid = true;
                }
            }
            else
            {
                // Single-value mode clears every used flag, so a later switch to multivalue does
                // not start with stale selections.
                if (_currentSettingsForDefault != null)
                {
                    // reset current usage
                    foreach (string key in _currentSettingsForDefault.Keys)
                    {
                        _currentSettingsForDefault[key].IsValueUsed = false;
                    }
                }

                foreach (string key in _currentSettingsForDefault.Keys)
                {
                    SettingValidValueDescriptor descriptor = _currentSettingsForDefault[key];
                    if (currentDefaultValue == descriptor.Value)
                    {
                        isCurrentValueValid = true;
                        // This goes through the property, which writes the same value back into
                        // the default through UpdateDefaultValueByKey.
                        DefaultValueKey = key;
                        break;
                    }
                }
            }

            // Reset the current default if it is set
            if (!isCurrentValueValid)
            {
                DefaultValueKey = string.Empty;
            }            
        }

        /// <summary>
        /// The controlling-state fields are enabled only when a real controlling setting, not the
        /// sentinel, is chosen for a current setting.
        /// </summary>
        private void CheckControllingSettingsState()
        {
            bool isEnabled = false;
            if (_currentReportSetting != null && _selectedControllingSettingDescriptor != null && _selectedControllingSettingDescriptor != _noControllingSettingDescriptor)
            {
                isEnabled = true;
            }
            IsControllingSettingsEnabled = isEnabled;
        }

        /// <summary>
        /// Picks the lowest free number after the base name by walking the sorted numbers found.
        /// For example, existing numbers 1, 2, 4 give 3, and 1, 1, 2 also give 3. Names where the
        /// text after removing the base name is not an integer are ignored.
        /// </summary>
        private string DefineNameNewSetting()
        {
            string baseName = ReportingResourceHelper.GetResourceString("ReportSetting_NewName");
            int newNumber = 1;
            List<int> foundNumbers = new List<int>();
            foreach(DesignReportSettingDefinition setting in ReportSettings)
            {
                int foundNumber;
                if(setting.Name.StartsWith(baseName) && int.TryParse(setting.Name.Replace(baseName, string.Empty), out foundNumber))
                {
                    foundNumbers.Add(foundNumber);
                }
            }
            foundNumbers.Sort();
            foreach (int foundNumber in foundNumbers)
            {
                if (foundNumber == newNumber)
                {
                    ++newNumber;
                }
            }
            return baseName + newNumber.ToString();
        }

        /// <summary>
        /// Normalizes every working setting, then writes them back. Shared mode writes an entity
        /// change set through the manager and returns false on rule errors. Local mode refills the
        /// original collection and always returns true.
        /// </summary>
        private bool CommitChanges()
        {
            UpdateSharedSettingsSortOrder();
            
            // ensure when siehting contorolling setting states, the controlling name is set like the rest of the system does it, with empty name.
            foreach (DesignReportSettingDefinition reportSetting in _reportSettings)
            {
                // A setting without a controlling name has all its controlling-state flags reset
                // to false.
                if (string.IsNullOrWhiteSpace(reportSetting.ControllingSettingName))
                {
                    reportSetting.ControllingSettingSetState = false;
                    reportSetting.DisableIfControllingSettingIsSet = false;
                    reportSetting.HideIfControllingSettingIsSet = false;
                    reportSetting.UseDefaultIfHidden = false;
                }
            }

            // ensure ether the values list or the standard values are used only depending on the useStandardValue flag.
            foreach (DesignReportSettingDefinition reportSetting in _reportSettings)
            {
                bool isUseStandardValue;
                if (_useStandardValuesMap.TryGetValue(reportSetting.Name, out isUseStandardValue) && !isUseStandardValue)
                {
                    reportSetting.UseStandardSelectFromValues = false;
                    reportSetting.SelectFromValues = null;
                }
            }

            if (IsSharedSettings)
            {
                List<ChangedEntity> changedEntities = new List<ChangedEntity>();

                ReportParameterDefinitionManagerBC reportParameterDefinitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<ReportParameterDefinitionManagerBC, ReportParameterDefinition>();
                Dictionary<Guid, ReportParameterDefinition> existingParameterDefinitions = new Dictionary<Guid, ReportParameterDefinition>();
                // Ids whose records no longer exist are skipped. Each remaining record is matched
                // by id below.
                foreach (Guid originalParamId in _originalSharedSettings)
                {                    
                    ReportParameterDefinition existingParameterDefinition = reportParameterDefinitionManagerBC.Get(originalParamId);
                    if (existingParameterDefinition != null)
                    {
                        existingParameterDefinitions.Add(existingParameterDefinition.Id, existingParameterDefinition);
                    }
                }
                
                EntityCache<ReportParameterDefinition> entityCache = EntityCacheFactory.Instance.GetCache<ReportParameterDefinition>();
                foreach (DesignReportSettingDefinition reportSettingDefinition in _reportSettings)
                {
                    // The whole working setting is serialized and stored as the record's
                    // Definition text, with Name copied alongside.
                    string serializedSetting = RdlPersistenceHelper.SerializeNode(reportSettingDefinition);

                    ReportParameterDefinition originalParameterDefinition = null;
                    ReportParameterDefinition parameterDefinition = null;
                    // A match consumes the original record, so it is removed from the pending
                    // dictionary and is not passed as removed afterwards. Settings without a match
                    // become new records.
                    if (reportSettingDefinition.SharedSettingDefinitionId.HasValue == true)
                    {
                        existingParameterDefinitions.TryGetValue(reportSettingDefinition.SharedSettingDefinitionId.Value, out originalParameterDefinition);
                    }
                    if (originalParameterDefinition == null)
                    {
                        parameterDefinition = new ReportParameterDefinition();
                    }
                    else
                    {
                        parameterDefinition = originalParameterDefinition.Clone() as ReportParameterDefinition;
                        existingParameterDefinitions.Remove(originalParameterDefinition.Id);
                    }

                    parameterDefinition.Name = reportSettingDefinition.Name;
                    parameterDefinition.Definition = serializedSetting;

                    changedEntities.AddRange(ManagerBCHelper.GetChanges(originalParameterDefinition, parameterDefinition, entityCache));
                }
                // Original records that no working setting claimed are passed to GetChanges with a
                // null new entity.
                foreach (ReportParameterDefinition oldParameterDefinition in existingParameterDefinitions.Values)
                {
                    changedEntities.AddRange(ManagerBCHelper.GetChanges(oldParameterDefinition, null, entityCache));
                }

                // Check for any changes
                ChangedEntity[] changedEntitiesArray = changedEntities.ToArray();

                // If there are no differences, then return, otherwise gather error if they exist.
                List<BrokenRule> errors = reportParameterDefinitionManagerBC.UpdateChanges(changedEntitiesArray);
                // The manager's rule errors are appended to Errors, and returning false keeps the
                // dialog open.
                if(errors == null || errors.Count < 1)
                {
                    return true;
                }
                else
                {
                    Errors.AddRange(errors.ToArray());
                    return false;
                }
            }
            // In local mode the original collection is emptied and refilled with the working
            // objects in list order, keyed by name.
            _originalReportSettings.Clear();
            
            // ensure ether the values list or the standard values are used only depending on the useStandardValue flag.
            foreach (DesignReportSettingDefinition reportSettingDefinition in _reportSettings)
            {
                // Only one value source is kept per setting. A standard list clears any own
                // values, and own values clear the standard list name.
                if (reportSettingDefinition.UseStandardSelectFromValues)
                {
                    if (reportSettingDefinition.SelectFromValues != null)
                    {
                        reportSettingDefinition.SelectFromValues.Clear();
                    }
                }
                else
                {
                    reportSettingDefinition.StandardSelectFromValuesName = string.Empty;
                }
                _originalReportSettings.Add(reportSettingDefinition.Name, reportSettingDefinition);
            }
            _originalReportSettings.UpdateItemsReportSettingDefinitions();
            return true;
        }

        #region validation methods
        /// <summary>
        /// Returns null when the name is fine. Otherwise it returns a single rule: name required,
        /// invalid characters, or not unique. Uniqueness is an exact string comparison against
        /// every other entry in the list.
        /// </summary>
        private List<BrokenRule> NameValidation()
        {
            List<BrokenRule> brokenRules = null;
            if (_currentReportSetting != null)
            {
                if (string.IsNullOrWhiteSpace(_currentReportSetting.Name))
                {

                    brokenRules = new List<BrokenRule>();
                    brokenRules.Add(new BrokenRule(Entity, "Name", "DesignReportingSettings_NameRequired"));
                }
                else if (!DesignerValidationHelper.IsValidIdentifierName(_currentReportSetting.Name))
                {
                    brokenRules = new List<BrokenRule>();
                    brokenRules.Add(new BrokenRule(Entity, "Name", "ReportingEntity_NameError_CharacterNotAllowed"));                    
                }
                else
                {
                    int currentIndex = ReportSettings.IndexOf(_currentReportSetting);
                    for (int i = 0; i < ReportSettings.Count; ++i)
                    {
                        if (i != currentIndex && _currentReportSetting.Name == ReportSettings[i].Name)
                        {
                            brokenRules = new List<BrokenRule>();
                            brokenRules.Add(new BrokenRule(Entity, "Name", "DesignReportingSettings_NameUnique"));
                            break;
                        }
                    }
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Checks each part of the default against the setting's value type. Multivalue defaults
        /// are split first, and the first invalid part produces one rule. An empty default is never
        /// checked.
        /// </summary>
        private List<BrokenRule> DefaultValidation()
        {
            List<BrokenRule> brokenRules = null;
            if (_currentReportSetting != null && !string.IsNullOrEmpty(_currentReportSetting.DefaultValue))
            {
                IList<string> values;
                if (IsMultivalue)
                {
                    values = StringMultivalueHelper.StringToMultivalue(_currentReportSetting.DefaultValue);
                }
                else
                {
                    values = new List<string>();
                    values.Add(_currentReportSetting.DefaultValue);
                }

                if (values != null)
                {
                    foreach (string value in values)
                    {
                        if (!CriSettingsHelper.IsValidDataForType(value, _currentReportSetting.ValueType))
                        {
                            brokenRules = new List<BrokenRule>();
                            brokenRules.Add(new BrokenRule(Entity, "DefaultValue", "InvalidReportSettingDefaultValue"));
                            break;
                        }
                    }
                }
            }
            return brokenRules;
        }
        #endregion validation methods

        #region load and define methods

        /// <summary>
        /// Without an owner report there are no named standard lists. The enabling flag is only
        /// ever set to true here, never reset.
        /// </summary>
        private void DefineStandardValuesNames()
        {
            if (_ownerReport == null)
            {
                _standardSettingFromValuesNames = null;
            }
            else
            {
                _standardSettingFromValuesNames = _ownerReport.GetStandardSelectFromValuesNames();
            }


            if (_standardSettingFromValuesNames != null && _standardSettingFromValuesNames.Count > 0)
            {
                IsUseStandardSelectFromValuesEnabled = true;
            }
        }

        /// <summary>
        /// Links each data provider setting to its provider type object by DataProviderSettingId.
        /// Ids with no matching type leave the setting's DataProviderSetting unchanged.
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
                foreach (DesignReportSettingDefinition setting in _reportSettings)
                {
                    if (setting.ValueType == SettingValueType.DataProvider)
                    {
                        if (setting.DataProviderSettingId != null)
                        {
                            IDataProviderReportSetting dps;
                            if (_dataProviderSettingTypes.TryGetValue(setting.DataProviderSettingId.Value, out dps))
                            {
                                setting.DataProviderSetting = dps;
                            }
                        }
                    }
                }
            }

            OnNonEntityPropertyChanged("IsDPSettingSectionEnabled");
            OnNonEntityPropertyChanged("SelectedDataProviderSetting");
            UpdateDPSettingRepresentation();
        }

        #endregion load and define methods

        #endregion Private methods

        #region Event handling

        #region can executes

        /// <summary>
        /// Preview is allowed whenever the list is not empty, even if nothing is selected.
        /// </summary>
        private bool CanExecutePreviewSettings(object parameter) { return _reportSettings.Count > 0; }

        #endregion can executes

        #region on executes

        /// <summary>
        /// Runs only if the current setting validates. The working settings are renumbered, and
        /// their linked definitions are passed, in list order, to a simulated settings dialog in
        /// preview mode. Nothing from the dialog is written back.
        /// </summary>
        private void OnPreviewSettings(object parameter)
        {
            Validate();
            if (Errors.Count < 1)
            {
                UpdateSharedSettingsSortOrder();
                List<ReportSettingDefinition> reportSettingDefinitions = new List<ReportSettingDefinition>(_reportSettings.Count);

                foreach (DesignReportSettingDefinition reportSettingDefinition in _reportSettings)
                {
                    reportSettingDefinitions.Add(reportSettingDefinition.Link as ReportSettingDefinition);
                }

                ReportDefn reportDefinition = _ownerReport == null ? null : _ownerReport.GetReportDefinition();                
                ReportDefinitionSettingsViewModel viewModel = new ReportDefinitionSettingsViewModel(ReportDefinitionSettingsHelper.GetSimulatedSettings(reportDefinition, reportSettingDefinitions), reportDefinition, false);
                viewModel.IsPreviewMode = true;
                
                ReportDefinitionSettingsWindow window = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.PreviewSettings);
                window.DataContext = viewModel;

                window.ShowDialog();
            }
        }
        /// <summary>
        /// Requires the data provider section, a non-empty provider setting id, and a provider
        /// setting that supports configuration.
        /// </summary>
        private bool CanEditDPSettingConfiguration(object parameter)
        {
            if (IsDPSettingSectionEnabled && _currentReportSetting.DataProviderSettingId.GetValueOrDefault() != Guid.Empty && _currentReportSetting.DataProviderSetting is IDataProviderReportSettingConfigurable)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Supplies design report data to the provider before editing and clears it afterward,
        /// inside a help-topic override and a monitored UI task. The returned configuration text
        /// replaces the setting's stored configuration.
        /// </summary>
        private void EditDPSettingConfiguration(object parameter)
        {
            IDataProviderReportSettingConfigurable settingsConfig = _currentReportSetting.DataProviderSetting as IDataProviderReportSettingConfigurable;
            if (settingsConfig != null)
            {
                string updatedConfigData = string.Empty;
                using (new TopicOverride("Shared\\ExternalWindows\\EditDataProviderReportSettingConfigurationWindow.htm"))
                {
                    using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_LaunchingConfigurationDialogFormat"), settingsConfig.DisplayName))
                    {
                        DesignerUtility.SupplySettingConfigurationData(_selectedReportSetting.GetDesignReport(), settingsConfig);
                        updatedConfigData = settingsConfig.EditConfiguration(WindowHelper.GetActiveWindow(), _selectedReportSetting.DataProviderSettingConfiguration);
                        DesignerUtility.ClearSettingConfigurationData(settingsConfig);
                    }
                }
                _selectedReportSetting.DataProviderSettingConfiguration = updatedConfigData;
            }
        }

        private bool CanExecuteEditDefaultDPSettingValue(object parameter)
        {
            if (IsDPSettingSectionEnabled)
            {
                return _currentReportSetting.DataProviderSettingId.GetValueOrDefault() != Guid.Empty;
            }
            return false;
        }

        /// <summary>
        /// The first matching interface in this order decides how the provider edits the default:
        /// configurable, contextual mergeable, contextual, mergeable, then the plain interface.
        /// Contextual and mergeable editors get an empty context dictionary and an empty list.
        /// </summary>
        private void OnEditDefaultDPSettingValue(object parameter)
        {
            IDataProviderReportSetting settingDefn = _currentReportSetting.DataProviderSetting;

            string newValue = string.Empty;
            using (new TopicOverride("Shared\\ExternalWindows\\ConfigureDataProviderReportSettingWindow.htm"))
            {
                using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_LaunchingEditingDialogFormat"), settingDefn.DisplayName))
                {
                    Window owner = WindowHelper.GetActiveWindow();

                    if (settingDefn is IDataProviderReportSettingConfigurable)
                    {
                        newValue = (settingDefn as IDataProviderReportSettingConfigurable).EditSetting(owner, _selectedReportSetting.DataProviderSettingConfiguration, _selectedReportSetting.DefaultValue);
                    }
                    else if (settingDefn is IDataProviderReportSettingContextualMergeable)
                    {
                        newValue = (settingDefn as IDataProviderReportSettingContextualMergeable).EditSetting(owner, new Dictionary<string, object>(0), new List<string>(0), _selectedReportSetting.DefaultValue);
                    }
                    else if (settingDefn is IDataProviderReportSettingContextual)
                    {
                        newValue = (settingDefn as IDataProviderReportSettingContextual).EditSetting(owner, new Dictionary<string, object>(0), _selectedReportSetting.DefaultValue);
                    }
                    else if (settingDefn is IDataProviderReportSettingMergeable)
                    {
                        newValue = (settingDefn as IDataProviderReportSettingMergeable).EditSetting(owner, new List<string>(0), _selectedReportSetting.DefaultValue);
                    }
                    else
                    {
                        newValue = settingDefn.EditSetting(owner, _selectedReportSetting.DefaultValue);
                    }
                }
            }

            // The cached display text and the default are both replaced by the editor's result.
            string newRepresnetation = DesignReportSettingDefinition.GetDPSettingValueRepresentation(settingDefn, newValue);

            _defaultDPSettingDisplayMap[_selectedReportSetting.Name] = newRepresnetation;
            _selectedReportSetting.DefaultValue = newValue;

            OnNonEntityPropertyChanged("DPSettingDefaultValueRepresentation");
        }

        /// <summary>
        /// Needs a multivalue current setting with at least one allowed value.
        /// </summary>
        private bool CanExecuteMultivalueSelection(object parameter)
        {
            return _currentReportSetting != null && _currentReportSetting.IsMultivalue && _currentSettingsForDefault.Count > 0;
        }

        /// <summary>
        /// Copies the checked state from each UI item onto the descriptor with the same display
        /// value, then rebuilds the default from all used descriptors in dictionary order. For
        /// example, with Low=1 and High=2 both used, the result is representation "Low;High" and
        /// default "1;2". When nothing is used, the default is null.
        /// </summary>
        private void OnMultiValueSelectionChanged(object parameter)
        {
            Tuple<List<MultiValueSelectItem>, object> paramContainer = parameter as Tuple<List<MultiValueSelectItem>, object>;
            if (paramContainer != null)
            {
                foreach (MultiValueSelectItem item in paramContainer.Item1)
                {                    
                    if (_currentSettingsForDefault.ContainsKey(item.DisplayValue))
                    {
                        _currentSettingsForDefault[item.DisplayValue].IsValueUsed = item.IsSelected;
                    }

                }
            }
            StringBuilder sb = new StringBuilder();
            StringBuilder sbKeys = new StringBuilder();

            foreach (SettingValidValueDescriptor descriptor in SelectFromValuesDescriptorsForDefault)
            {
                if (descriptor.IsValueUsed)
                {
                    if (sbKeys.Length > 0)
                    {
                        sb.Append(";");
                        sbKeys.Append(";");
                    }
                    sbKeys.Append(descriptor.Value);
                    sb.Append(descriptor.DisplayValue);
                }
            }

            if (sbKeys.Length > 0)
            {
                MultivalueRepresentation = sb.ToString();
                CurrentReportSetting.DefaultValue = sbKeys.ToString();
            }
            else
            {
                MultivalueRepresentation = string.Empty;
                CurrentReportSetting.DefaultValue = null;
            }
        }

        /// <summary>
        /// Free multivalue editing only needs a multivalue current setting.
        /// </summary>
        private bool CanEditDefaultMultivalue(object parameter)
        {
            return _currentReportSetting != null && _currentReportSetting.IsMultivalue;
        }

        /// <summary>
        /// The default is split into values and edited in a modal list typed by the setting's value
        /// type. Only on OK are the values converted to strings and joined back into the default.
        /// </summary>
        private void OnEditDefaultMultivalue(object parameter)
        {
            if (_currentReportSetting != null)
            {
                IList<string> valueList = StringMultivalueHelper.StringToMultivalue(CurrentReportSetting.DefaultValue);

                EditMultiValueListViewModel editMultiValueListViewModel = new EditMultiValueListViewModel(_currentReportSetting.ValueType, valueList);
                EditMultiValueListWindow editMultiValueListWindow = new EditMultiValueListWindow();
                editMultiValueListWindow.DataContext = editMultiValueListViewModel;
                if (editMultiValueListWindow.ShowDialog() == true)
                {
                    List<string> convertedValueList = new List<string>();
                    foreach (object value in editMultiValueListViewModel.DefinedValues)
                    {
                        convertedValueList.Add(value.ToString());
                    }
                    CurrentReportSetting.DefaultValue = StringMultivalueHelper.MultivalueToString(convertedValueList);
                }
            }
        }

        #endregion on executes

        #endregion Event handling

        /// <summary>
        /// The grouping preference is saved whatever the close result is.
        /// </summary>
        public override void Close(bool closeResult)
        {
            ReportDesignerSettings.Instance.ShowReportSettingGroups = _showGroups;
            base.Close(closeResult);
        }
        #region Inner classes

		/// <summary>
		/// Validates the current setting and commits. The dialog closes only when there are no
		/// errors and the commit succeeded, so manager errors keep it open.
		/// </summary>
		internal class OkCmd : BaseCommand<ReportSettingsViewModel>
        {
            public OkCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                this.ViewModel.Validate();
                if (!this.ViewModel.HasErrors && this.ViewModel.CommitChanges())
                {
                    this.ViewModel.Close(true);
                }
            }
        }

		/// <summary>
		/// Can run whenever there is a current setting. Its index is taken before removal so that a
		/// neighbour can be selected afterwards.
		/// </summary>
		internal class DeleteSettingCmd : BaseCommand<ReportSettingsViewModel>
        {
            public DeleteSettingCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                if (ViewModel.CurrentReportSetting != null)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // So we know what element to select after the current item is removed
                int index = ViewModel.ReportSettings.IndexOf(ViewModel.CurrentReportSetting);

                ViewModel.ReportSettings.Remove(ViewModel.CurrentReportSetting);
                ViewModel.UpdateSharedSettingsSortOrder();

                // The index is clamped into the shortened list. For example, deleting index 2 of
                // three leaves two settings and selects index 1. Only SelectedReportSetting is set
                // here; CurrentReportSetting moves when SelectedReportSettingChangedCmd runs.
                index = Math.Min(Math.Max(0, index), ViewModel.ReportSettings.Count - 1);
                if(ViewModel.ReportSettings.Count > 0)
                {
                    ViewModel.SelectedReportSetting = ViewModel.ReportSettings[index];
                }
                else
                {
                    ViewModel.SelectedReportSetting = null;
                }
            }
        }

		/// <summary>
		/// A new setting gets the next free default name. Shared settings are built stand-alone,
		/// while local ones are created through the original collection. The new setting is added
		/// at the end and selected.
		/// </summary>
		internal class AddSettingCmd : BaseCommand<ReportSettingsViewModel>
        {
            public AddSettingCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                string name = ViewModel.DefineNameNewSetting();

                DesignReportSettingDefinition reportSettingDefn;
                if (this.ViewModel.IsSharedSettings)
                {
                    reportSettingDefn = new DesignReportSettingDefinition(name);
                }
                else
                {
                    reportSettingDefn = ViewModel.OriginalReportSettings.CreateDesignReportSettingDefinition(name);                    
                }
                ViewModel.ReportSettings.Add(reportSettingDefn);
                ViewModel.SelectedReportSetting = reportSettingDefn;
            }
        }

		/// <summary>
		/// Moves the selected setting one place up and refreshes both move flags. SortOrder is
		/// renumbered later.
		/// </summary>
		internal class MoveSettingUpCmd : BaseCommand<ReportSettingsViewModel>
        {
            public MoveSettingUpCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedReportSetting != null && ViewModel.EnableMoveSettingUp)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedReportSetting != null)
                {
                    int index = ViewModel.ReportSettings.IndexOf(ViewModel.SelectedReportSetting);
                    ViewModel.ReportSettings.Move(index, index - 1);

                    ViewModel.OnNonEntityPropertyChanged("EnableMoveSettingUp");
                    ViewModel.OnNonEntityPropertyChanged("EnableMoveSettingDown");
                }
            }
        }

		/// <summary>
		/// Mirrors the move-up command, moving the selected setting one place down.
		/// </summary>
		internal class MoveSettingDownCmd : BaseCommand<ReportSettingsViewModel>
        {
            public MoveSettingDownCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedReportSetting != null && ViewModel.EnableMoveSettingDown)
                {
                    return true;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel.SelectedReportSetting != null)
                {
                    int index = ViewModel.ReportSettings.IndexOf(ViewModel.SelectedReportSetting);
                    ViewModel.ReportSettings.Move(index, index + 1);

                    ViewModel.OnNonEntityPropertyChanged("EnableMoveSettingUp");
                    ViewModel.OnNonEntityPropertyChanged("EnableMoveSettingDown");
                }
            }
        }

		/// <summary>
		/// Shows the current setting's own values in a name/value dialog. On OK the contents are
		/// replaced with the dialog's entries, creating the dictionary if it is null. Keys and
		/// visibility are then rebuilt, and the default is cleared last.
		/// </summary>
		internal class EditSelectFromValuesCmd : BaseCommand<ReportSettingsViewModel>
        {
            public EditSelectFromValuesCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                if (this.ViewModel.CurrentReportSetting != null)
                {
                    List<NamedSelectFromValue> valueList = new List<NamedSelectFromValue>();
                    if (this.ViewModel.CurrentReportSetting.SelectFromValues != null)
                    {

                        foreach (string key in this.ViewModel.CurrentReportSetting.SelectFromValues.Keys)
                        {
                            valueList.Add(new NamedSelectFromValue(key, this.ViewModel.CurrentReportSetting.SelectFromValues[key]));
                        }
                    }
                    string title = ReportingResourceHelper.GetResourceString("SelectFromValue_EditTitle");
                    NamedValueListWindow window = new NamedValueListWindow(valueList, title, NamedValueListWindow.HelpContextKey.Settings);

                    if (window.ShowDialog() == true)
                    {
                        if (this.ViewModel.CurrentReportSetting.SelectFromValues == null)
                        {
                            this.ViewModel.CurrentReportSetting.SelectFromValues = new SettingSelectFromValuesDictionary();
                        }
                        this.ViewModel.CurrentReportSetting.SelectFromValues.Clear();
                        foreach (NamedSelectFromValue entry in window.GetNamedValues())
                        {
                            this.ViewModel.CurrentReportSetting.SelectFromValues.Add(entry.Name, entry.Value.ToString());
                        }
                        
                        this.ViewModel.DefineSelectFromValuesForDefault();
                        this.ViewModel.CheckVisibilityListSelectionDefault();
                        this.ViewModel.CurrentReportSetting.DefaultValue = null;
                    }
                }
            }
        }

		/// <summary>
		/// Validates the current setting before switching. On errors the list selection is set back
		/// to the current setting, so the invalid setting stays in the editor until it is fixed.
		/// </summary>
		internal class SelectedReportSettingChangedCmd : BaseCommand<ReportSettingsViewModel>
        {
            public SelectedReportSettingChangedCmd(ReportSettingsViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                this.ViewModel.Validate();
                if (!this.ViewModel.HasErrors)
                {
                    this.ViewModel.CurrentReportSetting = this.ViewModel.SelectedReportSetting;
                    this.ViewModel.UpdateValues();
                }
                else
                {
                    this.ViewModel.SelectedReportSetting = this.ViewModel.CurrentReportSetting;
                }
            }
        }
        #endregion
    }
}
