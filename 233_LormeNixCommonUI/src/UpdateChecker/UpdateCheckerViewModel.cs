/*
 * Holds the state behind the update dialog and the actions taken when it is confirmed.
 * QueryForUpdatesAsync asks the web API for candidates and keeps at most two: the newest update of
 * the installed schema and the newest other one. Assigning SelectedUpdate then cascades into the
 * readme address, the zip file name, NeedsUpdate with its title and description, IsDownloadable,
 * and UpdateDialogChoice. OkCommand acts on that choice. It either downloads behind a progress
 * window or schedules the next reminder or ignore, then persists the user settings. Dispose
 * releases the web API, after which querying throws.
 */
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.Properties;
using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ProductInfo;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UpdateInformationDto = LormeNix.Common.UI.UpdateChecker.UpdateInformation;
using UpdateNotificationUserSettingsDto = LormeNix.Common.UI.UpdateChecker.UpdateNotificationUserSettings;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Common.UI.UpdateChecker
{
  public sealed class UpdateCheckerViewModel : EmptyViewModel, IDisposable
  {
    private string _title = string.Empty;
    private string _description = string.Empty;
    private string _zipFileName = string.Empty;
    private bool _isEnabled = true;
    private TimeSpan _reminderInterval;
    private bool _utilizeUserSettings;
    private bool _isDownloadable;
    private UpdateCheckerWebApi _updateAPI;
    private UpdateInformationDto[] _availableUpdates;
    private UpdateInformationDto _selectedUpdate;
    private bool _needsUpdate;
    private string _readmeFilePath;
    private string _latestVersionAddress;
    private UpdateDialogOption _updateDialogChoice;
    private UpdateNotificationUserSettingsDto _userSettings;

    /// <summary>
    /// Choices for the reminder interval: zero means every launch, followed by 1, 2, 4 and 7 days.
    /// </summary>
    private readonly TimeSpanDisplay[] _reminderIntervalOptions = { new TimeSpanDisplay(TimeSpan.Zero, Properties.Resources.ReminderInterval_EachLaunch), new TimeSpanDisplay(TimeSpan.FromDays(1), Properties.Resources.ReminderInterval_1Day), new TimeSpanDisplay(TimeSpan.FromDays(2), Properties.Resources.ReminderInterval_2Days), new TimeSpanDisplay(TimeSpan.FromDays(4), Properties.Resources.ReminderInterval_4Days), new TimeSpanDisplay(TimeSpan.FromDays(7), Properties.Resources.ReminderInterval_1Week), };
    private readonly DelegateCommand _notNowCommand;
    private readonly DelegateCommand<Window> _okCommand;
    private readonly DelegateCommand _browseDownloadPathCommand;

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out string pszPath);

    /// <summary>
    /// A null or empty product throws. Assigning fresh settings through the UserSettings setter
    /// fills in the default download directory, and setting NeedsUpdate to false puts the
    /// up-to-date title and description in place.
    /// </summary>
    public UpdateCheckerViewModel(string product)
    {
      if (string.IsNullOrEmpty(product))
      {
        throw new ArgumentNullException(nameof(product));
      }

      _updateAPI = new UpdateCheckerWebApi(product);
      NeedsUpdate = false;
      UserSettings = new UpdateNotificationUserSettingsDto();
      _notNowCommand = new DelegateCommand(OnNotNow);
      _okCommand = new DelegateCommand<Window>(OnOk);
      _browseDownloadPathCommand = new DelegateCommand(OnBrowseDownloadPath);
    }

    public SuiteVersion InstalledVersion => LormeNixProductInformation.Instance.SuiteVersion;

    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }

      set
      {
        Set(ref _isEnabled, value);
      }
    }

    public bool NeedsUpdate
    {
      get { return _needsUpdate; }
      // Title and Description are refreshed on every assignment, even when Set reports no change.
      private set
      {
        Set(ref _needsUpdate, value);
        Title = _needsUpdate ?
            Properties.Resources.UpdateChecker_UpdateAvailable_Title :
            Properties.Resources.UpdateChecker_UpToDate_Title;
        Description = _needsUpdate ?
            Properties.Resources.UpdateChecker_UpdateAvailable_Description :
            Properties.Resources.UpdateChecker_UpToDate_Description;
      }
    }

    public string Title
    {
      get { return _title; }
      private set
      {
        Set(ref _title, value?.Trim() ?? string.Empty);
      }
    }

    public string Description
    {
      get { return _description; }
      private set
      {
        Set(ref _description, value?.Trim() ?? string.Empty);
      }
    }

    public UpdateInformationDto[] AvailableUpdates
    {
      get { return _availableUpdates; }
      set
      {
        // Set returning true means the value changed. NeedsUpdate then becomes true only for a
        // non-empty array, and null or empty gives false.
        if (Set(ref _availableUpdates, value))
        {
          NeedsUpdate = _availableUpdates?.Any() == true;
        }
      }
    }

    public UpdateInformationDto SelectedUpdate
    {
      get { return _selectedUpdate; }
      set
      {
        if (Set(ref _selectedUpdate, value))
        {
          // The readme address comes from the API for the selected version and dataset type; with
          // no selection it is empty.
          ReadmeFilePath = _selectedUpdate != null ? _updateAPI.GetDownloadAddress(_selectedUpdate.Version, _selectedUpdate.DatasetType, true) : string.Empty;
          _zipFileName = _selectedUpdate?.ZipFileName ?? string.Empty;
          OnPropertyChanged("ZipFilePath");

          // With a null selection, the comparison yields null and null > 0 is false, so
          // NeedsUpdate becomes false.
          NeedsUpdate = _selectedUpdate?.Version.CompareTo(InstalledVersion) > 0;
          IsDownloadable = IsUpdateOfCurrentVersion(_selectedUpdate);
        }
      }
    }

    public string ReadmeFilePath
    {
      get { return _readmeFilePath; }
      private set
      {
        Set(ref _readmeFilePath, value);
      }
    }

    public string LatestVersionAddress
    {
      get { return _latestVersionAddress; }
      set
      {
        Set(ref _latestVersionAddress, value);
      }
    }

    public IEnumerable<TimeSpanDisplay> ReminderIntervalOptions { get { return _reminderIntervalOptions; } }

    public TimeSpan ReminderInterval
    {
      get { return _reminderInterval; }
      set
      {
        Set(ref _reminderInterval, value);
      }
    }

    public UpdateDialogOption UpdateDialogChoice
    {
      get { return _updateDialogChoice; }
      set
      {
        Set(ref _updateDialogChoice, value);
      }
    }

    public UpdateNotificationUserSettingsDto UserSettings
    {
      get { return _userSettings; }
      set
      {
        // The download directory is filled only when the settings object changed and its directory
        // is null or empty.
        if (Set(ref _userSettings, value) && _userSettings != null && string.IsNullOrEmpty(_userSettings.DownloadDirectory))
        {
          _userSettings.DownloadDirectory = GetDownloadsFolder();
        }
      }
    }

    public string ZipFilePath
    {
      get
      {
        // The directory lives in UserSettings, so a browsed location is persisted whenever OnOk
        // saves the settings.
        return Path.Combine(UserSettings.DownloadDirectory, _zipFileName);
      }
      set
      {
        // The path is split into directory and name. For example, C:\d\x.zip sets
        // DownloadDirectory to C:\d and the name to x.zip.
        var fileInfo = new FileInfo(value);
        UserSettings.DownloadDirectory = fileInfo.DirectoryName;
        _zipFileName = fileInfo.Name;
        OnPropertyChanged("ZipFilePath");
      }
    }

    public bool UtilizeUserSettings
    {
      get { return _utilizeUserSettings; }
      set
      {
        _utilizeUserSettings = value;
        OnPropertyChanged();
      }
    }

    public bool IsDownloadable
    {
      get { return _isDownloadable; }
      set
      {
        _isDownloadable = value;
        OnPropertyChanged();

        // Keeps the choice consistent. A non-downloadable update cannot stay on Download and falls
        // back to Remind, while a downloadable one is switched to Download.
        if (!_isDownloadable && UpdateDialogChoice == UpdateDialogOption.Download)
        {
          UpdateDialogChoice = UpdateDialogOption.Remind;
        }
        else if (_isDownloadable && UpdateDialogChoice != UpdateDialogOption.Download)
        {
          UpdateDialogChoice = UpdateDialogOption.Download;
        }
      }
    }

    public ICommand NotNowCommand { get { return _notNowCommand; } }

    public ICommand OkCommand { get { return _okCommand; } }

    public ICommand BrowseDownloadPathCommand { get { return _browseDownloadPathCommand; } }

    /// <summary>
    /// After Dispose, _updateAPI is null, so querying throws ObjectDisposedException instead of a
    /// null reference.
    /// </summary>
    public async Task QueryForUpdatesAsync()
    {
      if (_updateAPI == null)
      {
        throw new ObjectDisposedException(GetType().Name);
      }

      var availableUpdates = await _updateAPI.GetAvailableUpdatesAsync(InstalledVersion, LormeNixProductInformation.Instance.Dataset);

      // Picks the highest Update among newer updates of the installed schema. The second query
      // takes every other candidate and keeps the one with the highest schema, then the highest
      // Update.
      var lastDatasetUpdate = availableUpdates.Where(x => IsUpdateOfCurrentVersion(x))
          .OrderBy(x => x.Version.Update)
          .LastOrDefault();

      var latestSchemaUpdate = availableUpdates.Where(x => !IsUpdateOfCurrentVersion(x))
          .OrderBy(x => x.Version.SchemaVersion.Major)
          .ThenBy(x => x.Version.SchemaVersion.Minor)
          .ThenBy(x => x.Version.SchemaVersion.Build)
          .ThenBy(x => x.Version.Update)
          .LastOrDefault();

      // This writes the field directly, bypassing the AvailableUpdates setter. The order is
      // dataset first, then schema, so LastOrDefault prefers the schema update. For example,
      // installed schema 2.1.0 update 3 with candidates 2.1.0/5, 2.1.0/4 and 3.0.0/1 keeps 2.1.0/5
      // and 3.0.0/1, then selects 3.0.0/1. That update is not downloadable, so the choice becomes
      // Remind. With no candidates the array is empty and the selection is null.
      _availableUpdates = new UpdateInformationDto[] { lastDatasetUpdate, latestSchemaUpdate }.Where(x => x != null).ToArray();

      SelectedUpdate = _availableUpdates.LastOrDefault();
    }

    public void Dispose()
    {
      // The null-conditional call lets Dispose run more than once without error.
      _updateAPI?.Dispose();
      _updateAPI = null;
    }

    private void OnNotNow()
    {
      OnRequestClose(false);
    }

    private void OnOk(Window parentWindow)
    {
      bool closeWindow = true;

      // When no update is needed, nothing is scheduled or saved and the window simply closes.
      if (NeedsUpdate)
      {
        switch (_updateDialogChoice)
        {
          case UpdateDialogOption.Download:
            IsEnabled = false;

            _userSettings.NextScheduledCheck = DateTime.Now + UserSettings.CheckerFrequency;

            var tpvm = new TaskProgressDialogWindowViewModel(new TaskProgressDialogWindow());

            // The continuation runs on the UI thread after the download ends. It re-enables the
            // dialog and only then closes it, which is why closeWindow is cleared below.
            var task = DownloadManually().ContinueWith(t =>
            {
              IsEnabled = true;
              OnRequestClose(NeedsUpdate);
            }, TaskScheduler.FromCurrentSynchronizationContext());

            var view = ((Window)tpvm.View);
            view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            view.Owner = parentWindow;
            view.Show();

            tpvm.Initialize(task, Properties.Resources.UpdateChecker_DownloadingUpdate, string.Empty, 500);

            closeWindow = false;
            break;
          case UpdateDialogOption.Remind:
            // Remind pushes the next check out by the interval picked from
            // ReminderIntervalOptions. Download and Ignore push it out by the settings'
            // CheckerFrequency instead.
            _userSettings.NextScheduledCheck = DateTime.Now + _reminderInterval;
            break;
          case UpdateDialogOption.Ignore:
            _userSettings.NextScheduledCheck = DateTime.Now + UserSettings.CheckerFrequency;
            _userSettings.IgnoredUpdate = SelectedUpdate.Version;
            break;
          default:
            throw new NotImplementedException(string.Format("Unexpected {0} value '{1}'", nameof(UpdateDialogOption), _updateDialogChoice));
        }

        if (_utilizeUserSettings)
        {
          // The settings are saved right after the choice is applied. For Download this happens
          // before the transfer finishes and includes the chosen directory.
          UserSettingsManagerBC.Update(UpdateNotificationUserSettingsDto.SettingsId, _userSettings,
              new System.Xml.Serialization.XmlSerializer(typeof(UpdateNotificationUserSettingsDto)));
        }
      }

      if (closeWindow)
      {
        OnRequestClose(NeedsUpdate);
      }
    }

    private void OnBrowseDownloadPath()
    {
      var dialog = new Microsoft.Win32.SaveFileDialog();
      dialog.InitialDirectory = _userSettings.DownloadDirectory;
      dialog.Filter = "Zip file (*.zip)|*.zip";
      dialog.DefaultExt = ".zip";
      // ShowDialog returns a nullable bool, so only an explicit true accepts the path, and the
      // path goes through the ZipFilePath setter.
      dialog.FileName = SelectedUpdate.ZipFileName;

      if (dialog.ShowDialog() == true)
      {
        ZipFilePath = dialog.FileName;
      }
    }

    private bool IsUpdateOfCurrentVersion(UpdateInformationDto update)
    {
      // An update matches only with an equal Major.Minor.Build schema and a strictly greater
      // Update number. For example, installed 2.1.0/3 matches 2.1.0/5 but not 2.1.0/3 or 2.2.0/1.
      return update.Version.SchemaVersion.Major == InstalledVersion.SchemaVersion.Major && update.Version.SchemaVersion.Minor == InstalledVersion.SchemaVersion.Minor && update.Version.SchemaVersion.Build == InstalledVersion.SchemaVersion.Build && update.Version.Update > InstalledVersion.Update;
    }

    private async Task DownloadManually()
    {
      if (SelectedUpdate != null)
      {
        try
        {
          await _updateAPI.DownloadUpdateAsync(SelectedUpdate.Version, LormeNixProductInformation.Instance.Dataset, false, ZipFilePath);
        }
        catch (Exception ex)
        {
          LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowErrorMessage(Properties.Resources.Error_ProblemDownloadingFile + Environment.NewLine + ex.Message);
        }
      }
    }

    /// <summary>
    /// The UserSettings setter uses this when the stored download directory is empty.
    /// </summary>
    private static string GetDownloadsFolder()
    {
      SHGetKnownFolderPath(new Guid("374DE290-123F-4565-9164-39C4925E467B"), 0, IntPtr.Zero, out string downloadFolderPath);
      return downloadFolderPath;
    }
  }
}
