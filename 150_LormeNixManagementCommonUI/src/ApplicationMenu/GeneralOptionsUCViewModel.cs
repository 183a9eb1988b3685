/*
 * Backs the general options page: the constructor reads each preference from the management user
 * settings and system configuration into bindable properties, and SaveChanges writes back only
 * those the user changed. The unit scheme and design program lists both start with the
 * System_Default resource entry, which stands for falling back to a system-level value. Design
 * program choices are held as alias strings in the UI and translated to and from a byte preference
 * value on load and save. Initialize must be called with the shell view before SaveChanges,
 * because the project window mode handler passes that view to the shell service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.ControlSettings;
using LormeNix.Common.Resources;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI.Helpers;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Prism.Commands;
using LicenseManager = LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Foundation.Units;

namespace LormeNix.Management.Common.UI.ApplicationMenu
{
    /// <summary>
    /// Implements IOptionsUC so the options window can Initialize it and call SaveChanges on OK;
    /// until then, edits live only in this view model's fields.
    /// </summary>
    public class GeneralOptionsUCViewModel : EmptyViewModel, IOptionsUC
    {
        private readonly ShellService _shellService;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly List<string> _unitSchemes;
        private readonly List<string> _designPrograms;
        private readonly IEnumerable<ProjectShellVersion> _projectShellVersions;
        private readonly bool _isSimpleProjectShellEnabled;
        private ProjectShellVersion _selectedProjectShellVersion;
        private IShellView _shellView;
        private ColorScheme _selectedColorScheme;
        private string _selectedUnitScheme;
        private bool _isSingleProjectWindowMode;
        private bool _isAutoPopulateDgAlertEnabled;
        private bool _hasAltProgramsPath;
        private string _selectedDesignProgram;
        /// <summary>
        /// Keeps the alias shown at load so SaveChanges can tell whether the user changed the
        /// design program; it and the selection stay null when no alternate design path exists.
        /// </summary>
        private string _initialDesignProgram;
        private string _primaryDesignProgramAlias;
        private string _secondaryDesignProgramAlias;
        private string _unitSchemeExample;
        private bool _isReportingSyncAlertEnabled;

        public GeneralOptionsUCViewModel(ShellService shellService, ManagementUserSettings managementUserSettings)
        {
            _unitSchemes = new List<string>();
            _designPrograms = new List<string>();
            _shellService = shellService;
            _managementUserSettings = managementUserSettings;

            // The System_Default entry comes first, so the list is the localized default label
            // followed by every unit scheme name UnitsAPI reports.
            _unitSchemes.Add(Resource.System_Default);
            _unitSchemes.AddRange(UnitsAPI.Instance.UnitSchemes.Select(scheme => scheme.Name));

            // Every ProjectShellVersion member is offered, in the enum's declared order.
            _projectShellVersions = Enum.GetValues(typeof(ProjectShellVersion)).Cast<ProjectShellVersion>();
            _selectedProjectShellVersion = managementUserSettings.ProjectShellVersion;

            OpenChangePasswordWindowCommand = new DelegateCommand<object>(OnOpenChangePasswordWindow);
            OpenLicenseDetailsWindowCommand = new DelegateCommand<object>(OnOpenLicenseDetailsWindow);
            ResetUserUiToDefaultsCommand = new DelegateCommand<object>(OnResetUserUiToDefaults);

            // An empty stored theme name, or one the theme manager can't convert, falls back to
            // the ColorScheme default value.
            SelectedColorScheme = managementUserSettings.ThemeName.IsNotNullOrEmpty() ? ThemeManager.Instance.ConvertThemeStringToColorScheme(managementUserSettings.ThemeName) ?? default(ColorScheme) : default(ColorScheme);
            // Assigning through the property rather than the field lets the setter compute
            // UnitSchemeExample right away; an empty stored scheme shows as System_Default.
            SelectedUnitScheme = managementUserSettings.UnitScheme.IsNullOrEmpty() ? Resource.System_Default : managementUserSettings.UnitScheme;
            IsSingleProjectWindowMode = managementUserSettings.SingleProjectWindow;
            IsAutoPopulateDgAlertEnabled = _managementUserSettings.AutoPopulateDgAlert;
            IsReportingSyncAlertEnabled = _managementUserSettings.ReportingSyncAlert;

            // Design program choices exist only when an alternate design path is configured;
            // otherwise DesignPrograms stays empty and both aliases stay null, so SaveChanges
            // finds no design program change unless a selection is made.
            _hasAltProgramsPath = !PluginProvider.AlternateDesignPath.IsNullOrEmptyOrWhiteSpace();
            if (_hasAltProgramsPath)
            {
                // A blank configured alias is replaced by the predefined resource label, e.g. a
                // whitespace-only primary alias becomes the DesignProgramPath_Primary text.
                _primaryDesignProgramAlias = GetDesignProgramAlias(ApplicationModel.SystemSetting.PrimaryDesignProgramAlias, Resource.DesignProgramPath_Primary);
                _secondaryDesignProgramAlias = GetDesignProgramAlias(ApplicationModel.SystemSetting.SecondaryDesignProgramAlias, Resource.DesignProgramPath_Secondary);
                // The stored byte preference is mapped back to the alias the selector shows; any
                // value other than Primary or Secondary shows as System_Default.
                _initialDesignProgram = GetSelectedDesignProgramAlias(_primaryDesignProgramAlias, _secondaryDesignProgramAlias, _managementUserSettings.DesignProgramPreference);
                _selectedDesignProgram = _initialDesignProgram;
                
                _designPrograms.Add(Resource.System_Default);
                _designPrograms.Add(_primaryDesignProgramAlias);
                _designPrograms.Add(_secondaryDesignProgramAlias);
            }

            // Any non-blank value of the mgmt:SimpleProjectShell configuration entry enables the
            // flag; it is read only once, here.
            _isSimpleProjectShellEnabled = Configuration.ConfigLibrary.GetCurrentConfigurationData("mgmt:SimpleProjectShell").IsNotNullOrEmptyOrWhiteSpace();            
        }

        public ColorScheme SelectedColorScheme
        {
            get { return _selectedColorScheme; }
            set { Set(ref _selectedColorScheme, value); }
        }

        public string SelectedUnitScheme
        {
            get { return _selectedUnitScheme; }
            set
            {
                // The example is recomputed only when Set reports an actual change, so reassigning
                // the same scheme does no work.
                if (Set(ref _selectedUnitScheme, value))
                    SetUnitSchemeExample();
            }
        }

        public string UnitSchemeExample
        {
            get { 
                // Lazily builds the example on first read if no setter has produced one yet.
                if (_unitSchemeExample == null && SelectedUnitScheme != null)
                {
                    SetUnitSchemeExample();
                }
                return _unitSchemeExample; 
            }
            set
            {
                Set(ref _unitSchemeExample, value);
                // UnitSchemeLabelVisibility depends on this value, so its binding is notified too,
                // even when Set found no change.
                OnPropertyChanged("UnitSchemeLabelVisibility");
            }
        }

        public bool IsSingleProjectWindowMode
        {
            get { return _isSingleProjectWindowMode; }
            set { Set(ref _isSingleProjectWindowMode, value); }
        }

        public bool IsAutoPopulateDgAlertEnabled
        {
            get { return _isAutoPopulateDgAlertEnabled; }
            set { Set(ref _isAutoPopulateDgAlertEnabled, value); }
        }       

        public string SelectedDesignProgram
        {
            get { return _selectedDesignProgram; }
            set { Set(ref _selectedDesignProgram, value); }
        }

        public IEnumerable<string> DesignPrograms
        {
            get { return _designPrograms; }
        }

        public IEnumerable<string> UnitSchemes
        {
            get { return _unitSchemes; }
        }

        public bool IsChangePasswordEnabled
        {
            // Evaluated on every read, querying the system security settings each time; only the
            // UserDefined security mode allows changing the password here.
            get { return SecuritySettingsManagerBC.GetSecuritySettingsForSystem().SecurityMode == SecurityMode.UserDefined; }
        }

        public ICommand OpenChangePasswordWindowCommand { get; private set; }

        public ICommand OpenLicenseDetailsWindowCommand { get; private set; }

        public ICommand ResetUserUiToDefaultsCommand { get; private set; }

        public bool HasAltProgramsPath
        {
            get { return _hasAltProgramsPath; }
        }

        public bool UnitSchemeLabelVisibility
        {
            // False while the example is null or empty, which hides the label.
            get { return !_unitSchemeExample.IsNullOrEmpty(); }
        }

		public IEnumerable<ProjectShellVersion> ProjectShellVersions 
        { 
            get { return _projectShellVersions; }
        }

		public ProjectShellVersion SelectedProjectShellVersion
        {
            get { return _selectedProjectShellVersion; }
            set
            {
                Set(ref _selectedProjectShellVersion, value);
            }
        }

        public bool IsReportingSyncAlertEnabled
        {
            get { return _isReportingSyncAlertEnabled; }
            set { Set(ref _isReportingSyncAlertEnabled, value); }
        }

        public bool IsSimpleProjectShellEnabled
        {
            get { return _isSimpleProjectShellEnabled; }
        }

        public void Initialize(IShellView shellView)
        {
            _shellView = shellView;
        }

        /// <summary>
        /// Each step compares the edited value with the stored one and writes only on a difference;
        /// the theme, unit scheme and window mode steps also apply the change to the running
        /// application.
        /// </summary>
        public void SaveChanges()
        {
            CheckForAndHandleColorSchemeChange(_managementUserSettings);
            CheckForAndHandleUnitSchemeChange(_managementUserSettings);
            CheckForAndHandleProjectWindowModeChange(_managementUserSettings);
            CheckForAndHandleProjectShellVersionChange(_managementUserSettings);
            CheckForAndHandleDesignProgramChange();
            CheckForAndHandleAutoPopulateDgAlertChange();
            CheckForAndHandleReportingSyncAlertChange();
        }

        private void OnOpenChangePasswordWindow(object param)
        {
            _shellService.ShowPasswordResetDialog(ApplicationModel.CurrentUser);
        }

        private void OnOpenLicenseDetailsWindow(object param)
        {
            LicenseManager.ManagementLicenseManager.Instance.ShowRenewalDialog();
        }

        private void OnResetUserUiToDefaults(object param)
        {
            // Deletes every customization control attribute stored for the current user, removing
            // that user's saved UI customizations.
            ManagerBCMapper.Instance.GetManagerBC<CustomizationControlManagerBC, CustomizationControl>().DeleteControlAttributesByUserId(ApplicationModel.CurrentUser.UserId);
        }

        private void CheckForAndHandleColorSchemeChange(ApplicationUserSettings userSettings)
        {
            var themeName = ThemeManager.Instance.ConvertColorSchemeToThemeString(SelectedColorScheme);
            // Skips when the color scheme has no theme string or already is the current theme;
            // after Load, the name stored is the current theme's name rather than the converted
            // string.
            if (themeName.IsNotNullOrEmpty() && ThemeManager.Instance.CurrentTheme.Name != themeName)
            {
                ThemeManager.Instance.Load(SelectedColorScheme);
                userSettings.ThemeName = ThemeManager.Instance.CurrentTheme.Name;
            }
        }

        private void CheckForAndHandleUnitSchemeChange(ApplicationUserSettings userSettings)
        {
            // A stored empty scheme never equals the displayed System_Default, so the first save
            // after loading an empty value takes this branch even without an edit.
            if (userSettings.UnitScheme != SelectedUnitScheme)
            {
                var schemeName = SelectedUnitScheme;
                if (schemeName == Resource.System_Default)
                {
                    // System_Default is resolved to the system's default unit scheme name only for
                    // the lookup; the label itself is what gets stored below.
                    schemeName = ApplicationModel.SystemSetting.DefaultUnitScheme;
                }
                var scheme = UnitsAPI.Instance.UnitSchemes.FirstOrDefault(s => s.Name == schemeName);
                // If no scheme with the resolved name exists, neither the stored setting nor the
                // current unit scheme changes.
                if (scheme != null)
                {
                    userSettings.UnitScheme = SelectedUnitScheme;
                    UnitsAPI.Instance.CurrentUnitScheme = scheme;
                }
            }
        }

        private void CheckForAndHandleProjectWindowModeChange(ApplicationUserSettings userSettings)
        {
            if (userSettings.SingleProjectWindow != IsSingleProjectWindowMode)
            {
                userSettings.SingleProjectWindow = IsSingleProjectWindowMode;
                // The setting is updated before the shell service, which receives it, is notified;
                // the as cast yields null when no view was given to Initialize or the view is not
                // a DependencyObject.
                _shellService.ProjectWindowModeChanged(_shellView as DependencyObject, userSettings);
            }
        }

        private void CheckForAndHandleProjectShellVersionChange(ApplicationUserSettings userSettings)
        {
            if (userSettings.ProjectShellVersion != SelectedProjectShellVersion)
            {
                userSettings.ProjectShellVersion = SelectedProjectShellVersion;
            }
        }

        private void CheckForAndHandleAutoPopulateDgAlertChange()
        {
            if (_managementUserSettings.AutoPopulateDgAlert != IsAutoPopulateDgAlertEnabled)
            {
                _managementUserSettings.AutoPopulateDgAlert = IsAutoPopulateDgAlertEnabled;
            }
        }

        private void CheckForAndHandleDesignProgramChange()
        {
            if (_initialDesignProgram != SelectedDesignProgram)
            {
                // The alias string is converted back to the byte preference, with System_Default
                // mapping to Auto; Primary is checked first, so if both aliases are the same text,
                // that text saves as Primary.
                _managementUserSettings.DesignProgramPreference = (byte)GetSelectedDesignProgramOption(_primaryDesignProgramAlias, _secondaryDesignProgramAlias, SelectedDesignProgram);
            }
        }

        private string GetDesignProgramAlias(string alias, string preDefined)
        {
            var aliasToReturn = alias;
            if (aliasToReturn.IsNullOrEmptyOrWhiteSpace())
            {
                aliasToReturn = preDefined;
            }

            return aliasToReturn;
        }

        /// <summary>
        /// Maps a stored preference byte to its alias, e.g. the Secondary value gives the secondary
        /// alias; every other value yields System_Default.
        /// </summary>
        private string GetSelectedDesignProgramAlias(string primary, string secondary, byte option)
        {
            var selectedAlias = Resource.System_Default;
            if (option == (byte)UserDesignProgramPreference.Primary)
            {
                selectedAlias = primary;
            }
            else if (option == (byte)UserDesignProgramPreference.Secondary)
            {
                selectedAlias = secondary;
            }

            return selectedAlias;
        }

        /// <summary>
        /// Inverse of GetSelectedDesignProgramAlias, comparing by exact string; a selection
        /// matching neither alias becomes Auto.
        /// </summary>
        private UserDesignProgramPreference GetSelectedDesignProgramOption(string primary, string secondary, string selectedDesignProgram)
        {
            var selectedOption = UserDesignProgramPreference.Auto;
            if (selectedDesignProgram == primary)
            {
                selectedOption = UserDesignProgramPreference.Primary;
            }
            else if (selectedDesignProgram == secondary)
            {
                selectedOption = UserDesignProgramPreference.Secondary;
            }

            return selectedOption;
        }

        private void SetUnitSchemeExample()
        {
            // Assigns through the UnitSchemeExample property so both its change and the label
            // visibility change are raised.
            UnitSchemeExample = UnitConversionHelper.GetUnitLengthExample(SelectedUnitScheme);
        }

        private void CheckForAndHandleReportingSyncAlertChange()
        {
            if (_managementUserSettings.ReportingSyncAlert != IsReportingSyncAlertEnabled)
            {
                _managementUserSettings.ReportingSyncAlert = IsReportingSyncAlertEnabled;
            }
        }
    }
}
