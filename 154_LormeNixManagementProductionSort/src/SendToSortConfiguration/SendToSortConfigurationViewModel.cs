using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Integration.Production;
using LormeNix.Foundation.Utilities.Comparers;
using Prism.Commands;

namespace LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration
{
    /// <summary>
    /// View model for the send-to-sort configuration dialog. All choices live in a private copy of
    /// the settings, and each list is exposed through a ListCollectionView kept in step with the
    /// matching selected name.
    /// </summary>
    public class SendToSortConfigurationViewModel : EmptyViewModel
    {
        private readonly IProductionSortProvider _sortProvider;
        private readonly Guid _facilityId;

        private readonly List<string> _availableSchemes = new List<string>();
        private readonly List<string> _availableMultiSchemes = new List<string>();
        private readonly List<string> _workingSchemesList = new List<string>();
        private readonly List<string> _availableCombiningGroups = new List<string>();
        private readonly List<string> _availableSortFiles = new List<string>();
        private readonly List<string> _availableOutputDeviceNames = new List<string>();

        private readonly string _configurationContextDescription;
        private readonly SendToSortCommandConfigurationSettings _currentSettings;

        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand<bool?> _includeSchemesCheckedCommand;
        private readonly DelegateCommand<bool?> _includeMultiSchemesCheckedCommand;
        private readonly DelegateCommand<bool?> _entitySortOptionCheckedCommand;
        private readonly DelegateCommand<bool?> _fileOutputOptionCheckedCommand;
        private readonly ListCollectionView _combiningGroupsView;
        private readonly ListCollectionView _schemesView;
        private readonly ListCollectionView _sortFilesView;
        private readonly ListCollectionView _outputDeviceNamesView;

        private readonly IntelligentStringComparer _intelligentStringComparer = new IntelligentStringComparer();

        public SendToSortConfigurationViewModel(IProductionSortProvider sortProvider, Guid facilityId, SendToSortCommandConfigurationSettings defaultSettings,
                                                IEnumerable<string> contextInfo)
        {
            _sortProvider = sortProvider;
            _facilityId = facilityId;
            _okCommand = new DelegateCommand(OnOK);
            _includeSchemesCheckedCommand = new DelegateCommand<bool?>(IncludeSchemesChecked);
            _includeMultiSchemesCheckedCommand = new DelegateCommand<bool?>(IncludeMultiSchemesChecked);
            _entitySortOptionCheckedCommand = new DelegateCommand<bool?>(EntitySortOptionChecked);
            _fileOutputOptionCheckedCommand = new DelegateCommand<bool?>(FileOutputOptionChecked);

            // An empty context list is treated like null. Otherwise each entry becomes its own
            // line, so two entries give two lines.
            if (contextInfo == null || !contextInfo.Any())
            {
                _configurationContextDescription = Properties.Resources.SendToSortCommandConfigDialogTitle_UnknownContextType;
            }
            else
            {
                _configurationContextDescription = String.Join(Environment.NewLine, contextInfo);
            }

            if (defaultSettings == null)
            {
                _currentSettings = new SendToSortCommandConfigurationSettings();
            }
            else
            {
                // The dialog edits a copy, so the caller's default settings never change unless
                // the caller takes CurrentSettings.
                _currentSettings = (SendToSortCommandConfigurationSettings)defaultSettings.Clone();
            }

            // With no provider every list stays empty apart from the blank entries. The scheme is
            // then cleared, so AreSelectionsValid stays false.
            if (_sortProvider != null)
            {
                if (_sortProvider.SupportsSortSchemes)
                {
                    // Fetched once here. Later toggling of the include options only filters these
                    // cached lists.
                    var schemes = _sortProvider.GetSortSchemes(facilityId, true, false);
                    _availableSchemes.AddRange(schemes.Select(scheme => scheme.Value));
                }
                if (_sortProvider.SupportsSortMultiSchemes)
                {
                    var multiSchemes = _sortProvider.GetSortSchemes(facilityId, false, true);
                    _availableMultiSchemes.AddRange(multiSchemes.Select(scheme => scheme.Value));
                }
            }

            // Both views must exist before RefreshSchemesList runs, since it refreshes SchemesView
            // and a changed scheme name reloads the file list through SortFilesView.
            _schemesView = new ListCollectionView(_workingSchemesList);
            _sortFilesView = new ListCollectionView(_availableSortFiles);
            RefreshSchemesList(_currentSettings.IncludeSchemesOption, _currentSettings.IncludeMultiSchemesOption);

            // A blank first entry lets the user pick no combining group. Only the provider names
            // are sorted, so it stays at the top.
            _availableCombiningGroups.Add(String.Empty);
            if (_sortProvider != null)
            {
                if (_sortProvider.SupportsCombiningGroups)
                {
                    var combiningGroups = _sortProvider.GetCombiningGroups(facilityId);
                    _availableCombiningGroups.AddRange(combiningGroups.Select(group => group.Value).OrderBy(s => s, _intelligentStringComparer));
                }
            }

            _combiningGroupsView = new ListCollectionView(_availableCombiningGroups);
            // A saved group that is not offered, or a null name, is replaced by "" so the
            // selection always matches a list item.
            if (_availableCombiningGroups.Contains(SelectedCombiningGroup))
            {
                CombiningGroupsView.MoveCurrentTo(SelectedCombiningGroup);
            }
            else
            {
                CombiningGroupsView.MoveCurrentTo(null);
                SelectedCombiningGroup = "";
            }

            // Needed even when the saved scheme survived the refresh above, because assigning an
            // unchanged name to SelectedSortScheme does nothing and so never fills the sort file
            // list.
            RefreshSingleSortFilesList();

            _availableOutputDeviceNames.Add(String.Empty);
            if (_sortProvider != null)
            {
                if (_sortProvider.SupportsOutputToDevice)
                {
                    var outputDevices = _sortProvider.GetProductionWorkstations(facilityId);
                    _availableOutputDeviceNames.AddRange(outputDevices.Select(device => device.Value).OrderBy(s => s, _intelligentStringComparer));
                }
            }

            _outputDeviceNamesView = new ListCollectionView(_availableOutputDeviceNames);
            // Same normalisation as for combining groups: an unknown or null device name becomes
            // "".
            if (_availableOutputDeviceNames.Contains(SelectedOutputDeviceName))
            {
                OutputDeviceNamesView.MoveCurrentTo(SelectedOutputDeviceName);
            }
            else
            {
                OutputDeviceNamesView.MoveCurrentTo(null);
                SelectedOutputDeviceName = "";
            }
        }

        #region Show Control Visibility

        /// <summary>
        /// Closes the dialog, accepting the current settings.
        /// </summary>
        public ICommand OKCommand
        {
            get { return _okCommand; }
        }
        /// <summary>
        /// Handles the Include Sort Schemes checkbox.
        /// Refreshes the list of sort schemes.
        /// </summary>
        public ICommand IncludeSchemesCheckedCommand
        {
            get { return _includeSchemesCheckedCommand; }
        }

        /// <summary>
        /// Handles the Include Multi Sort Schemes checkbox.
        /// Refreshes the list of sort schemes.
        /// </summary>
        public ICommand IncludeMultiSchemesCheckedCommand
        {
            get { return _includeMultiSchemesCheckedCommand; }
        }

        /// <summary>
        /// Controls the Entity Sort checkbox.
        /// Parameters changes on this control notify {@link CreateProductionGroups} and {@link SeparateTrussRuns}
        /// </summary>
        public ICommand EntitySortOptionCheckedCommand
        {
            get { return _entitySortOptionCheckedCommand; }
        }

        /// <summary>
        /// Controls the File Output checkbox.
        /// Parameters changes on this control notify {@link UseSingleSort} and {@link OutputToDevice}
        /// </summary>
        public ICommand FileOutputOptionCheckedCommand
        {
            get { return _fileOutputOptionCheckedCommand; }
        }

        /// <summary>
        /// Description of the context in which this configuration UI is being shown
        /// </summary>
        public string ConfigurationContextDescription
        {
            get { return _configurationContextDescription; }
        }

        /// <summary>
        /// Description of the configuration
        /// </summary>
        public string ConfigurationDescription
        {
            get { return _currentSettings.Description; }
        }

        /// <summary>
        /// Gets the settings currently selected or entered in the view model
        /// </summary>
        public SendToSortCommandConfigurationSettings CurrentSettings
        {
            get { return _currentSettings; }
        }

        /// <summary>
        /// List of Sort Schemes
        /// </summary>
        public ListCollectionView SchemesView
        {
            get { return _schemesView; }
        }

        /// <summary>
        /// Name of the selected sort scheme
        /// </summary>
        public string SelectedSortScheme
        {
            get { return _currentSettings.SelectedSortSchemeName; }
            set
            {
                if (_currentSettings.SelectedSortSchemeName != value)
                {
                    _currentSettings.SelectedSortSchemeName = value;
                    // The file list depends on the scheme, so it is reloaded first. A file that is
                    // not in the new scheme is cleared before listeners hear of the change.
                    RefreshSingleSortFilesList();
                    OnPropertyChanged(() => SelectedSortScheme);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the current inputs in the window are valid,  If this flag is false the OK button
        /// should be disabled.
        /// </summary>
        public bool AreSelectionsValid
        {
            get
            {
                // Valid only when a scheme is chosen, at least one of entity, member or file
                // output is on, and, under file output, each checked target has a name.
                if (String.IsNullOrWhiteSpace(_currentSettings.SelectedSortSchemeName))
                {
                    return false;
                }
                //If neither the Entity or Member option is selected, then the File Output
                //option needs to be selected and a Single Sort File and/or Output Device is needed
                if (((!DoEntitySort) && (!DoMemberSort) && (!DoFileOutput)))
                {
                    return false;
                }
                // A single sort name or device name is required only while its own option is
                // checked.
                if (DoFileOutput)
                {
                    if ((UseSingleSort) && String.IsNullOrWhiteSpace(_currentSettings.SelectedSingleSortName))
                    {
                        return false;
                    }
                    if ((OutputToDevice) && String.IsNullOrWhiteSpace(_currentSettings.SelectedOutputDeviceName))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Flag indicating if the Sort Scheme selection part of the dialog should be displayed
        /// </summary>
        public bool DisplaySortSchemeSelection
        {
            get { return _currentSettings.DisplaySortSchemeSelection; }
        }

        /// <summary>
        /// Flag indicating if the Include Sort Schemes option should be displayed
        /// </summary>
        public bool DisplayIncludeSchemesOption
        {
            get { return _currentSettings.DisplayIncludeSchemesOption; }
        }

        /// <summary>
        /// Flag indicating if Include Schemes is selected
        /// </summary>
        public bool IncludeSchemes
        {
            get { return _currentSettings.IncludeSchemesOption; }
            set
            {
                if (_currentSettings.IncludeSchemesOption != value)
                {
                    _currentSettings.IncludeSchemesOption = value;
                    // Changing the flag does not rebuild the scheme list. That happens in
                    // IncludeSchemesCheckedCommand.
                    OnPropertyChanged(() => IncludeSchemes);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the Include MultiSort Schemes option should be displayed
        /// </summary>
        public bool DisplayIncludeMultiSchemesOption
        {
            get { return _currentSettings.DisplayIncludeMultiSchemesOption; }
        }

        /// <summary>
        /// Flag indicating if Include MultiScheme is selected
        /// </summary>
        public bool IncludeMultiSchemes
        {
            get { return _currentSettings.IncludeMultiSchemesOption; }
            set
            {
                if (_currentSettings.IncludeMultiSchemesOption != value)
                {
                    _currentSettings.IncludeMultiSchemesOption = value;
                    OnPropertyChanged(() => IncludeMultiSchemes);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the Entity Sort option should be displayed
        /// </summary>
        public bool DisplayEntitySortOption
        {
            get { return _currentSettings.DisplayEntitySortOption; }
        }

        /// <summary>
        /// Flag indicating if Entity Sort is selected
        /// </summary>
        public bool DoEntitySort
        {
            get { return _currentSettings.EntitySortOption; }
            set
            {
                if (_currentSettings.EntitySortOption != value)
                {
                    _currentSettings.EntitySortOption = value;
                    OnPropertyChanged(() => DoEntitySort);
                    OnPropertyChanged(() => IsProductionGroupCreationAllowed);
                    OnPropertyChanged(() => IsSeparateTrussRunsAllowed);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }
        /// <summary>
        /// Flag indicating if the Member Sort option should be displayed
        /// </summary>
        public bool DisplayMemberSortOption
        {
            get { return _currentSettings.DisplayMemberSortOption; }
        }

        /// <summary>
        /// Flag indicating if Member Sort is selected
        /// </summary>
        public bool DoMemberSort
        {
            get { return _currentSettings.MemberSortOption; }
            set
            {
                if (_currentSettings.MemberSortOption != value)
                {
                    _currentSettings.MemberSortOption = value;
                    OnPropertyChanged(() => DoMemberSort);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the File Output option should be displayed
        /// </summary>
        public bool DisplayFileOutputOption
        {
            get { return _currentSettings.DisplayFileOutputOption; }
        }

        /// <summary>
        /// Flag indicating if File Output is selected
        /// </summary>
        public bool DoFileOutput
        {
            get { return _currentSettings.FileOutputOption; }
            set
            {
                if (_currentSettings.FileOutputOption != value)
                {
                    _currentSettings.FileOutputOption = value;
                    OnPropertyChanged(() => DoFileOutput);
                    OnPropertyChanged(() => IsSingleSortOutputAllowed);
                    OnPropertyChanged(() => IsOutputToDeviceAllowed);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }

        /// <summary>
        /// Flag indicating if File Output is allowed
        /// </summary>
        public bool IsFileOutputAllowed
        {
            get { return _currentSettings.IsFileOutputAllowed; }
        }

        /// <summary>
        /// Flag indicating if the Create Production Groups option should be displayed
        /// </summary>
        public bool DisplayCreateProductionGroupsOption
        {
            get { return _currentSettings.DisplayCreateProductionGroupsOption; }
        }

        /// <summary>
        /// Flag indicating if the Create Production Groups option is selected
        /// </summary>
        public bool CreateProductionGroups
        {
            get { return _currentSettings.CreateProductionGroupsOption; }
            set
            {
                if (_currentSettings.CreateProductionGroupsOption != value)
                {
                    _currentSettings.CreateProductionGroupsOption = value;
                    OnPropertyChanged(() => CreateProductionGroups);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the Create Production Groups option is allowed
        /// </summary>
        public bool IsProductionGroupCreationAllowed
        {
            // Allowed only while entity sort is on. The DoEntitySort setter raises this property
            // for that reason.
            get { return _currentSettings.IsProductionGroupCreationAllowed && DoEntitySort; }
        }

        /// <summary>
        /// Flag indicating if the Separate Truss Run option is allowed
        /// </summary>
        public bool IsSeparateTrussRunsAllowed
        {
            get { return _currentSettings.IsSeparateTrussRunsAllowed && DoEntitySort; }
        }

        /// <summary>
        /// Flag indicating if the Separate Truss Run option should be displayed
        /// </summary>
        public bool DisplaySeparateTrussRunsOption
        {
            get { return _currentSettings.DisplaySeparateTrussRunsOption; }
        }

        /// <summary>
        /// Flag indicating if the Separate Truss Run option is selected
        /// </summary>
        public bool SeparateTrussRuns
        {
            get { return _currentSettings.SeparateTrussRunsOption; }
            set
            {
                if (_currentSettings.SeparateTrussRunsOption != value)
                {
                    _currentSettings.SeparateTrussRunsOption = value;
                    OnPropertyChanged(() => SeparateTrussRuns);
                }
            }
        }

        /// <summary>
        /// Flag indicating if at least one of the three Sort Option choices is available.
        /// </summary>
        public bool AreAnySortOptionsAvailable
        {
            get { return (DisplayEntitySortOption ||
                          DisplayMemberSortOption ||
                          DisplayFileOutputOption); }
        }

        /// <summary>
        /// List of Combining Groups
        /// </summary>
        public ListCollectionView CombiningGroupsView
        {
            get { return _combiningGroupsView; }
        }

        /// <summary>
        /// Name of the selected Combining Group
        /// </summary>
        public string SelectedCombiningGroup
        {
            get { return _currentSettings.SelectedCombiningGroupName; }
            set
            {
                if (_currentSettings.SelectedCombiningGroupName != value)
                {
                    _currentSettings.SelectedCombiningGroupName = value;
                    OnPropertyChanged(() => SelectedCombiningGroup);
                    OnPropertyChanged(() => DisplayCombiningGroupOptions);
                }
            }
        }

        /// <summary>
        /// Flag indicating if any combining group options should be displayed
        /// </summary>
        public bool DisplayCombiningGroupOptions
        {
            // Shown when selection display is enabled, or when a group is already chosen, so a
            // preset group stays visible even with the selection hidden.
            get { return (_currentSettings.DisplayCombiningGroupSelection || !string.IsNullOrWhiteSpace(_currentSettings.SelectedCombiningGroupName)); }
        }

        /// <summary>
        /// Flag indicating if the Combining Group selection should be displayed
        /// </summary>
        public bool DisplayCombiningGroupSelection
        {
            // Since DisplayCombiningGroupOptions is true whenever the settings flag is, this
            // equals the settings flag alone.
            get { return (DisplayCombiningGroupOptions && _currentSettings.DisplayCombiningGroupSelection); }
        }

        /// <summary>
        /// Flag indicating if the Use Single Sort option should be displayed
        /// </summary>
        public bool DisplayUseSingleSortOption
        {
            get { return _currentSettings.DisplayUseSingleSortOption; }
        }

        /// <summary>
        /// Flag indicating if Use Single Sort is selected
        /// </summary>
        public bool UseSingleSort
        {
            get { return _currentSettings.UseSingleSortOption; }
            set
            {
                if (_currentSettings.UseSingleSortOption != value)
                {
                    _currentSettings.UseSingleSortOption = value;
                    OnPropertyChanged(() => UseSingleSort);
                    OnPropertyChanged(() => AreSelectionsValid);
                    // Single sort and output to device are mutually exclusive. The other flag is
                    // written on the settings directly so the OutputToDevice setter and its own
                    // exclusion branch are not re-entered.
                    if (_currentSettings.UseSingleSortOption)
                    {
                        _currentSettings.OutputToDeviceOption = false;
                        OnPropertyChanged(() => OutputToDevice);
                        OnPropertyChanged(() => AreSelectionsValid);
                    }
                }
            }
        }

        /// <summary>
        /// Flag indicating if Single Sort File output is allowed
        /// </summary>
        public bool IsSingleSortOutputAllowed
        {
            // Allowed only while file output is on. DoFileOutput raises this property when it
            // changes.
            get { return (_currentSettings.IsSingleSortFileOutputAllowed) && DoFileOutput; }
        }

        /// <summary>
        /// List of available Sort Files
        /// </summary>
        public ListCollectionView SortFilesView
        {
            get { return _sortFilesView; }
        }

        /// <summary>
        /// Name of the selected Sort File
        /// </summary>
        public string SelectedSingleSortFile
        {
            get { return _currentSettings.SelectedSingleSortName; }
            set
            {
                if (_currentSettings.SelectedSingleSortName != value)
                {
                    _currentSettings.SelectedSingleSortName = value;
                    OnPropertyChanged(() => SelectedSingleSortFile);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }

        /// <summary>
        /// Flag indicating if the Output to Device option should be displayed
        /// </summary>
        public bool DisplayOutputToDeviceOption
        {
            get { return _currentSettings.DisplayOutputToDeviceOption; }
        }

        /// <summary>
        /// Flag indicating if Output To Device is selected
        /// </summary>
        public bool OutputToDevice
        {
            get { return _currentSettings.OutputToDeviceOption; }
            set
            {
                if (_currentSettings.OutputToDeviceOption != value)
                {
                    _currentSettings.OutputToDeviceOption = value;
                    OnPropertyChanged(() => OutputToDevice);
                    OnPropertyChanged(() => AreSelectionsValid);
                    if (_currentSettings.OutputToDeviceOption)
                    {
                        // Mirror of the exclusion in UseSingleSort; the field is written directly
                        // so that setter does not run in turn.
                        _currentSettings.UseSingleSortOption = false;
                        OnPropertyChanged(() => UseSingleSort);
                        OnPropertyChanged(() => AreSelectionsValid);
                    }
                }
            }
        }

        /// <summary>
        /// Flag indicating if Output To Device is allowed
        /// </summary>
        public bool IsOutputToDeviceAllowed
        {
            get { return (_currentSettings.IsOutputToDeviceAllowed) && DoFileOutput; }
        }

        /// <summary>
        /// List of available Sort Devices
        /// </summary>
        public ListCollectionView OutputDeviceNamesView
        {
            get { return _outputDeviceNamesView; }
        }

        /// <summary>
        /// Name of the selected Sort Device
        /// </summary>
        public string SelectedOutputDeviceName
        {
            get { return _currentSettings.SelectedOutputDeviceName; }
            set
            {
                if (_currentSettings.SelectedOutputDeviceName != value)
                {
                    _currentSettings.SelectedOutputDeviceName = value;
                    OnPropertyChanged(() => SelectedOutputDeviceName);
                    OnPropertyChanged(() => AreSelectionsValid);
                }
            }
        }
        /// <summary>
        /// Flag indicating if at least one of the Dataset options is available.
        /// </summary>
        public bool AreAnyDatasetOptionsAvailable
        {
            // Clear previous sort results is currently the only dataset option, so this simply
            // mirrors its display flag.
            get { return (DisplayClearPreviousSortResultsOption); }
        }

        /// <summary>
        /// Flag indicating if the Clear Previous Sort Results option should be displayed
        /// </summary>
        public bool DisplayClearPreviousSortResultsOption
        {
            get { return _currentSettings.DisplayClearPreviousSortResultsOption; }
        }

        /// <summary>
        /// Flag indicating if Clear Previous Sort Results is selected
        /// </summary>
        public bool DoClearPreviousSortResults
        {
            get { return _currentSettings.ClearPreviousSortResultsOption; }
            set
            {
                if (_currentSettings.ClearPreviousSortResultsOption != value)
                {
                    _currentSettings.ClearPreviousSortResultsOption = value;
                    OnPropertyChanged(() => DoClearPreviousSortResults);
                }
            }
        }

        #endregion

        /// <summary>
        /// The command is built without a CanExecute, so it is always enabled. Blocking OK when
        /// AreSelectionsValid is false is left to the view.
        /// </summary>
        private void OnOK()
        {
            OnRequestClose(true);
        }

        private void IncludeSchemesChecked(bool? isIncludeSchemesChecked)
        {
            // An indeterminate (null) checkbox state leaves the list unchanged.
            if (!isIncludeSchemesChecked.HasValue)
            {
                return;
            }
            var isChecked = isIncludeSchemesChecked.Value;
            // The toggled box comes from the command parameter and the other from the stored flag,
            // because RefreshSchemesList does not read either property itself.
            RefreshSchemesList(isChecked, IncludeMultiSchemes);
        }
        private void IncludeMultiSchemesChecked(bool? isIncludeMultiSchemesChecked)
        {
            if(!isIncludeMultiSchemesChecked.HasValue)
            {
                return;
            }
            var isChecked = isIncludeMultiSchemesChecked.Value;
            RefreshSchemesList(IncludeSchemes, isChecked);
        }
        /// <summary>
        /// Only unchecking clears the dependent options, and it goes through their setters so the
        /// bindings are notified. Checking leaves them as they are.
        /// </summary>
        private void EntitySortOptionChecked(bool? isEntitySortOptionChecked)
        {
            //If Entity Sort was unchecked, then uncheck the entity sort options
            if(isEntitySortOptionChecked.HasValue && !isEntitySortOptionChecked.Value)
            {
                CreateProductionGroups = false;
                SeparateTrussRuns = false;
            }
        }

        /// <summary>
        /// Clearing goes through the setters. Setting either flag to false skips their exclusion
        /// branches.
        /// </summary>
        private void FileOutputOptionChecked(bool? isFileOutputOptionChecked)
        {
            //If File Output Sort was unchecked, then uncheck the options
            if (isFileOutputOptionChecked.HasValue && !isFileOutputOptionChecked.Value)
            {
                UseSingleSort = false;
                OutputToDevice = false;
            }
        }

        /// <summary>
        /// Rebuilds the visible scheme list from the lists cached in the constructor, so toggling a
        /// checkbox never queries the provider again. The saved scheme is kept only if it is still
        /// listed.
        /// </summary>
        private void RefreshSchemesList(bool includeSchemes, bool includeMultiSchemes)
        {
            // Read from the settings, not the view, so the name survives clearing the list.
            var originalSchemeName = SelectedSortScheme;

            _workingSchemesList.Clear();
            var schemesList = new List<string>();

            if (includeSchemes)
            {
                schemesList.AddRange(_availableSchemes);
            }
            if (includeMultiSchemes)
            {
                schemesList.AddRange(_availableMultiSchemes);
            }

            // Schemes and multi-schemes are sorted as one list, so they interleave. A name present
            // in both lists appears twice.
            _workingSchemesList.AddRange(schemesList.OrderBy(s => s, _intelligentStringComparer));
            // A ListCollectionView over a plain List does not see Clear or AddRange, so it has to
            // be refreshed after every change to the list.
            SchemesView.Refresh();

            // Reassigning an unchanged name is a no-op in the setter. Clearing to "" goes through
            // the setter, which reloads the file list and re-raises AreSelectionsValid.
            if (_workingSchemesList.Contains(originalSchemeName)) 
            {
                SchemesView.MoveCurrentTo(originalSchemeName);
                SelectedSortScheme = originalSchemeName;
            }
            else
            {
                SchemesView.MoveCurrentTo(null);
                SelectedSortScheme = "";
            }
        }

        /// <summary>
        /// Always starts with a blank entry. Files are listed only when the provider supports
        /// single sort output and a scheme is chosen; otherwise the blank entry is the only item.
        /// </summary>
        private void RefreshSingleSortFilesList()
        {
            var originalFileName = SelectedSingleSortFile;

            _availableSortFiles.Clear();
            _availableSortFiles.Add(string.Empty);
            if (_sortProvider != null)
            {
                if (_sortProvider.SupportsSingleSortFileOutput && !string.IsNullOrWhiteSpace(SelectedSortScheme))
                {
                    var files = _sortProvider.GetSortFilesInScheme(_facilityId, SelectedSortScheme);
                    _availableSortFiles.AddRange(files.Select(file => file.Value).OrderBy(s => s, _intelligentStringComparer));
                }
            }
            // Needed because the list was rebuilt in place without change notifications.
            SortFilesView.Refresh();

            // A null or vanished file name is not contained, so the selection becomes "".
            if (_availableSortFiles.Contains(originalFileName))
            {
                SortFilesView.MoveCurrentTo(originalFileName);
                SelectedSingleSortFile = originalFileName;
            }
            else
            {
                SortFilesView.MoveCurrentTo(null);
                SelectedSingleSortFile = "";
            }
        }
    }
}
