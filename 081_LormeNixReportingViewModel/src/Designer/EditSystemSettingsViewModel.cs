using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Edits a working copy of the system-wide settings and the SMTP settings. Nothing is written
    /// back until OK, and the settings are written only when validation and the SMTP save both
    /// succeed.
    /// </summary>
    public class EditSystemSettingsViewModel : BaseViewModel
    {
        private string _backgroundServiceAddress;
        private bool _useNonDefaultPorts;
        private int _backgroundServicePort;
        private int _queueManagerPort;
        private string _stagingAreaPath;
        private SMTPSettingsViewModel _smtpSettings;
        private bool _useCdoSmtpSupport;
        private bool _useBackgroundInProcess;
        private bool _displayAccurateReportSelectionContextMenus;
        private bool _turnOffHardwareGraphicsAcceleration;
        private bool _enableHpPrinterCompatibility;
        private bool _doNotReusePreviewArtefacts;
        private bool _enableInstrumentationLogging;
        private bool _enableLowLevelInstrumentation;
        private string _instrumentationLogPath;
        private MediaSizeAdjustmentMode _defaultMediaSizeAdjustmentMode;
        private Dictionary<string, MediaSizeAdjustmentMode> _printerMediaSizeAdjustmentModes;

        public EditSystemSettingsViewModel()
        {
           	SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
           	// SMTP settings come from the system security settings and are saved through those,
           	// not through SystemSettings.
           	_smtpSettings = securitySettings.GetSMTPSettings();

           	SystemSettings systemSettings = SystemSettings.Instance;
           	_useCdoSmtpSupport = systemSettings.UseCdoSmtpSupport;
           	_backgroundServiceAddress = systemSettings.BackgroundServiceAddress;
           	_useNonDefaultPorts = systemSettings.UseNonDefaultPorts;
           	_backgroundServicePort = systemSettings.BackgroundServicePort;
           	_queueManagerPort = systemSettings.QueueManagerPort;
           	_stagingAreaPath = systemSettings.StagingAreaPath;

           	_useBackgroundInProcess = systemSettings.UseBackgroundInProcess;
           	_displayAccurateReportSelectionContextMenus = systemSettings.DisplayAccurateReportSelectionContextMenus;
           	_turnOffHardwareGraphicsAcceleration = systemSettings.TurnOffHardwareGraphicsAcceleration;
           	_enableHpPrinterCompatibility = systemSettings.EnableHpPrinterCompatibility;
           	_doNotReusePreviewArtefacts = systemSettings.DoNotReusePreviewArtefacts;
           	_enableInstrumentationLogging = systemSettings.EnableInstrumentationLogging;
           	_enableLowLevelInstrumentation = systemSettings.IncludeLowLevelInstrumentation;
           	_instrumentationLogPath = systemSettings.InstrumentationLogPath;

           	_defaultMediaSizeAdjustmentMode = systemSettings.DefaultMediaSizeAdjustmentMode;
           	// The per-printer modes are copied so that edits in the sub-dialog do not touch
           	// SystemSettings until the save.
           	_printerMediaSizeAdjustmentModes = new Dictionary<string, MediaSizeAdjustmentMode>(systemSettings.PrinterMediaSizeAdjustmentModes);

           	PrinterMediaSizeModesCommand = new DelegateCommand(ConfigurePrinterMediaSizeAdjustmentModes);

           	BrowseForStagingAreaFolderCommand = new DelegateCommand(BrowseForStagingAreaFolder);
           	BrowseForLogFolderCommand = new DelegateCommand(BrowseForDefaultLogFolder);
           	ClearLogFolderCommand = new DelegateCommand(ClearDefaultLogFolder);
           	OkCommand = new DelegateCommand(SaveAndClose);
        }

        /// <summary>
        /// Web service address 
        /// </summary>
        public string BackgroundServiceAddress
        {
           	get { return _backgroundServiceAddress; }
           	set
           	{
           		// Change notification is raised only when the value actually differs.
           		if (_backgroundServiceAddress != value)
           		{
           			_backgroundServiceAddress = value;
           			OnPropertyChanged("BackgroundServiceAddress");
           		}
           	}
        }

        /// <summary>
        /// Flag to indicate whether non-default ports are to be used for services
        /// </summary>
        public bool UseNonDefaultPorts
        {
           	get { return _useNonDefaultPorts; }
           	set { UpdateProperty("UseNonDefaultPorts", ref _useNonDefaultPorts, value); }
        }

        /// <summary>
        /// Port number for the WCF background service 
        /// </summary>
        public int BackgroundServicePort
        {
           	get { return _backgroundServicePort; }
           	set { UpdateProperty("BackgroundServicePort", ref _backgroundServicePort, value); }
        }

        /// <summary>
        /// Port number for the WCF queue manager service 
        /// </summary>
        public int QueueManagerPort
        {
           	get { return _queueManagerPort; }
           	set { UpdateProperty("QueueManagerPort", ref _queueManagerPort, value); }
        }

        /// <summary>
        /// Path to the process File System staging area
        /// </summary>
        public string StagingAreaPath
        {
           	get { return _stagingAreaPath; }
           	set { UpdateProperty("StagingAreaPath", ref _stagingAreaPath, value); }
        }

        /// <summary>
        /// SMTP Settings
        /// </summary>
        public SMTPSettingsViewModel SMTPSettings
        {
           	get { return _smtpSettings; }
        }

        /// <summary>
        /// Flag to indicate whether to use CDO SMTP services or .NET SMTP services
        /// </summary>
        public bool UseCdoSmtpSupport
        {
           	get { return _useCdoSmtpSupport; }
           	set { UpdateProperty("UseCdoSmtpSupport", ref _useCdoSmtpSupport, value); }
        }

        /// <summary>
        /// Flag to indicate that background export processing should be performed
        /// in the same process as the Designer
        /// </summary>
        public bool UseBackgroundInProcess
        {
           	get { return _useBackgroundInProcess; }
           	set
           	{
           		if (_useBackgroundInProcess != value)
           		{
           			_useBackgroundInProcess = value;
           			OnPropertyChanged("UseBackgroundInProcess");
           		}
           	}
        }

        /// <summary>
        /// Normally report preview selection context menu optimizes when 
        /// determining what options to show on the menu. Setting this one to
        /// true will not use the optimization and displays an acurate measure of what
        /// context menu options are available. 
        /// </summary>
        public bool DisplayAccurateReportSelectionContextMenus
        {
           	get { return _displayAccurateReportSelectionContextMenus; }
           	set
           	{
           		if (_displayAccurateReportSelectionContextMenus != value)
           		{
           			_displayAccurateReportSelectionContextMenus = value;
           			OnPropertyChanged("DisplayAccurateReportSelectionContextMenus");
           		}
           	}
        }

        /// <summary>
        /// Flag to indicate whether hardware graphics acceleration is enabled
        /// </summary>
        public bool TurnOffHardwareGraphicsAcceleration
        {
           	get { return _turnOffHardwareGraphicsAcceleration; }
           	set
           	{
           		if (_turnOffHardwareGraphicsAcceleration != value)
           		{
           			_turnOffHardwareGraphicsAcceleration = value;
           			OnPropertyChanged("TurnOffHardwareGraphicsAcceleration");
           		}
           	}
        }

        /// <summary>
        /// Flag to indicate whether provide HP printer complianc support is enabled
        /// </summary>
        public bool EnableHpPrinterCompatibility
        {
           	get { return _enableHpPrinterCompatibility; }
           	set { UpdateProperty("EnableHpPrinterCompatibility", ref _enableHpPrinterCompatibility, value); }
        }

        /// <summary>
        /// Flag to indicate whether do not reuse preview artefacts is enabled
        /// </summary>
        public bool DoNotReusePreviewArtefacts
        {
           	get { return _doNotReusePreviewArtefacts; }
           	set
           	{
           		if (_doNotReusePreviewArtefacts != value)
           		{
           			_doNotReusePreviewArtefacts = value;
           			OnPropertyChanged("DoNotReusePreviewArtefacts");
           		}
           	}
        }

        /// <summary>
        /// Flag to indicate whether instrumentation logging is enabled
        /// </summary>
        public bool EnableInstrumentationLogging
        {
           	get { return _enableInstrumentationLogging; }
           	set { UpdateProperty("EnableInstrumentationLogging", ref _enableInstrumentationLogging, value); }
        }

        /// <summary>
        /// Flag to indicate whether low level instrumentation is enabled
        /// </summary>
        public bool EnableLowLevelInstrumentation
        {
           	get { return _enableLowLevelInstrumentation; }
           	set { UpdateProperty("EnableLowLevelInstrumentation", ref _enableLowLevelInstrumentation, value); }
        }

        /// <summary>
        /// Path to the receive log file location
        /// </summary>
        public string InstrumentationLogPath
        {
           	get { return _instrumentationLogPath; }
           	set { UpdateProperty("InstrumentationLogPath", ref _instrumentationLogPath, value); }
        }

        /// <summary>
        /// The default Media size adjustment mode
        /// </summary>
        public MediaSizeAdjustmentMode DefaultMediaSizeAdjustmentMode
        {
           	get { return _defaultMediaSizeAdjustmentMode; }
           	set { UpdateProperty("DefaultMediaSizeAdjustmentMode", ref _defaultMediaSizeAdjustmentMode, value); }
        }

        /// <summary>
        /// List of all available Media Size Adjustment Mode settings.
        /// </summary>
        public List<MediaSizeAdjustmentModeDescriptor> AvailableMediaSizeAdjustmentModes
        {
           	// A shared list of every mode, used for the picker.
           	get { return MediaSizeAdjustmentModeDescriptor.AvailableModes; }
        }

        /// <summary>
        /// Command bound to the Printer Media Size Modes button.  Displays the dialog for
        /// printer default media size adjustment modes.
        /// </summary>
        public ICommand PrinterMediaSizeModesCommand { get; private set; }

        /// <summary>
        /// Command bound to the Browse button for the staging area
        /// </summary>
        public ICommand BrowseForStagingAreaFolderCommand { get; private set; }

        /// <summary>
        /// Command bound to the Browse button for the log file
        /// </summary>
        public ICommand BrowseForLogFolderCommand { get; private set; }

        /// <summary>
        /// Command bound to the Clear button for the log file
        /// </summary>
        public ICommand ClearLogFolderCommand { get; private set; }

        /// <summary>
        /// Command bound to the Ok (Save) button
        /// </summary>
        public ICommand OkCommand { get; private set; }

        #region Command Handlers
        /// <summary>
        /// Handler bound to the Printer Media Size Modes button.  Displays the dialog for
        /// printer default media size adjustment modes.
        /// </summary>
        private void ConfigurePrinterMediaSizeAdjustmentModes(object parameter)
        {
           	// The sub-dialog is given the working dictionary. The result is adopted only when the
           	// dialog returns true; otherwise the current dictionary stays.
           	ConfigurePrinterMediaSizeModesWindow window = new ConfigurePrinterMediaSizeModesWindow(ConfigurePrinterMediaSizeModesWindow.HelpContextKey.SystemOverridesTopic);
           	ConfigurePrinterMediaSizeModesViewModel viewModel = new ConfigurePrinterMediaSizeModesViewModel(_printerMediaSizeAdjustmentModes);

           	window.DataContext = viewModel;

           	bool? result = window.ShowDialog();
           	if (result == true)
           	{
           		// The field is replaced with the dictionary the sub-dialog returns. No change
           		// notification is raised because no property exposes the dictionary.
           		_printerMediaSizeAdjustmentModes = viewModel.PrinterMediaSizeAdjustmentModes;
           	}
        }
        /// <summary>
        /// Handler bound to the Browse button for the staging area.  Shows the file browse
        /// dialog so the user can select a folder for the staging area.
        /// </summary>
        /// <param name="parameter">Not used</param>
        private void BrowseForStagingAreaFolder(object parameter)
        {
           	FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
           	folderBrowser.Description = ReportingResourceHelper.GetResourceString("StagingAreaFolderBrowserPrompt");
           	// The browser opens at the current path.
           	folderBrowser.SelectedPath = _stagingAreaPath;

           	if (folderBrowser.ShowDialog() == DialogResult.OK)
           	{
           		// Assigned through the property so the view is notified.
           		StagingAreaPath = folderBrowser.SelectedPath;
           	}
           	folderBrowser.Dispose();
        }

        /// <summary>
        /// Handler bound to the Browse button for the system log folder.  Shows the file browse
        /// dialog so the user can select a folder for the log file.
        /// </summary>
        /// <param name="parameter">Not used</param>
        private void BrowseForDefaultLogFolder(object parameter)
        {
           	FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
           	folderBrowser.Description = ReportingResourceHelper.GetResourceString("InstrumentationLogFolderBrowsePrompt");
           	folderBrowser.SelectedPath = _instrumentationLogPath;

           	if (folderBrowser.ShowDialog() == DialogResult.OK)
           	{
           		InstrumentationLogPath = folderBrowser.SelectedPath;
           	}
           	folderBrowser.Dispose();
        }

        /// <summary>
        /// Handler bound to the Clear button for the system log folder.
        /// </summary>
        /// <param name="parameter">Not used</param>
        private void ClearDefaultLogFolder(object parameter)
        {
           	// An empty string clears the log path. It is not null.
           	InstrumentationLogPath = string.Empty;
        }
        #endregion // Command Handlers

        /// <summary>
        /// Save our attributes
        /// </summary>
        /// <returns>List of BrokenRules which reports why any save validation failed</returns>
        private IList<BrokenRule> Save()
        {
           	List<BrokenRule> brokenRules = new List<BrokenRule>();

           	// With no SMTP settings, the SMTP step is skipped and only the system settings are
           	// saved.
           	if (_smtpSettings != null)
           	{
           		// Have the smtpSettings validated
           		brokenRules.AddRange(_smtpSettings.Validate());

           		if (brokenRules.Count == 0)
           		{
           			BaseEntity securitySettingsEntity = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();
           			// The SMTP values are applied to a clone and then compared with the cached
           			// entity, so only the real differences go to the transaction.
           			SecuritySettings clonedSecuritySettings = (SecuritySettings)securitySettingsEntity.Clone();
           			clonedSecuritySettings.SetSMTPSettings(_smtpSettings);

           			ChangedEntity[] changedEntities = ManagerBCHelper.GetChanges(securitySettingsEntity, clonedSecuritySettings, EntityCacheFactory.Instance.GetCache<SecuritySettings>());
           			brokenRules.AddRange(TransactionManager.DefaultInstance.Save(changedEntities));
           		}
           	}

           	// No point updating SystemSettings if we are going to fail for other reasons above
           	if (brokenRules.Count == 0)
           	{
           		SystemSettings systemSettings = SystemSettings.Instance;
           		systemSettings.UseCdoSmtpSupport = UseCdoSmtpSupport;
           		systemSettings.BackgroundServiceAddress = _backgroundServiceAddress;
           		systemSettings.UseNonDefaultPorts = _useNonDefaultPorts;
           		systemSettings.BackgroundServicePort = _backgroundServicePort;
           		systemSettings.QueueManagerPort = _queueManagerPort;
           		systemSettings.StagingAreaPath = _stagingAreaPath;
           		systemSettings.UseBackgroundInProcess = _useBackgroundInProcess;
           		systemSettings.DisplayAccurateReportSelectionContextMenus = _displayAccurateReportSelectionContextMenus;
           		systemSettings.TurnOffHardwareGraphicsAcceleration = _turnOffHardwareGraphicsAcceleration;
           		systemSettings.EnableHpPrinterCompatibility = _enableHpPrinterCompatibility;
           		systemSettings.DoNotReusePreviewArtefacts = _doNotReusePreviewArtefacts;
           		systemSettings.EnableInstrumentationLogging = _enableInstrumentationLogging;
           		systemSettings.IncludeLowLevelInstrumentation = _enableLowLevelInstrumentation;
           		systemSettings.InstrumentationLogPath = _instrumentationLogPath;
           		systemSettings.DefaultMediaSizeAdjustmentMode = _defaultMediaSizeAdjustmentMode;
           		// The dictionary is handed over itself, not a copy of it.
           		systemSettings.PrinterMediaSizeAdjustmentModes = _printerMediaSizeAdjustmentModes;

           		// Rules from the settings save are added to the list, so a failure keeps the
           		// dialog open.
           		brokenRules.AddRange(systemSettings.SaveSettings());
           	}

           	return brokenRules;
        }

        /// <summary>
        /// Save our attributes, and then close the Dialog
        /// </summary>
        /// <param name="parameter">Not used</param>
        private void SaveAndClose(object parameter)
        {
           	IList<BrokenRule> brokenRules = Save();
           	if (brokenRules != null && brokenRules.Count > 0)
           	{
           		// On any broken rule the dialog stays open so the user can correct the input.
           		MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
           	}
           	else
           	{
           		Close(true);
           	}
        }
    }
}
