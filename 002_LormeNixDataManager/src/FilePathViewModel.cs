/*
 * Collects the settings for one database command (backup, restore, copy or lite backup) in a
 * dialog and writes them into the DatabasePropertyInfo passed to the constructor. The constructor
 * fixes the mode, sets the captions and seeds a default backup file name. After that, bound
 * properties write user edits straight into that shared object. In lite backup mode the options,
 * the user list and the default choices load lazily from a LiteBackupDAC on first read. OK appends
 * a missing .bak extension, syncs the folder, runs base validation and then the Validating event,
 * and closes the window with a true result only if nothing cancelled.
 */
using LormeNix.DataManager.LiteBackup;
using LormeNix.DataManager.Properties;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.DataManager
{
    public sealed class FilePathViewModel : ValidatableViewModel
    {
        /// <summary>
        /// Required by the constructor, which throws ArgumentNullException on null. It is only
        /// exposed through ParentViewModel.
        /// </summary>
        private readonly DatabaseProfilesViewModel _parentViewModel;
        /// <summary>
        /// Shared settings object that every property setter here writes into. The caller reads the
        /// dialog's result from it after the window closes.
        /// </summary>
        private readonly DatabasePropertyInfo _databasePropertyInfo;
        private readonly DelegateCommand<object> _okCommand;
        private readonly DelegateCommand<object> _cancelCommand;
        private readonly DatabaseCommandMode _databaseCommandMode;
        private readonly string _databaseCommandSummary;
        private readonly string _selectedDatabaseTitle;
        private readonly string _title;

        private bool _isSelectedDatabase;
        private bool _isNewDatabase;

        private readonly ICommand _browseBackupDirectoryCommand;


        /// <summary>
        /// Trimmed folder text bound to the UI, kept separate from
        /// DatabasePropertyInfo.BackupFilePath and copied into it by the setter and again in
        /// OnValidate.
        /// </summary>
        private string _destinationPath;

        private IEnumerable<LiteBackupOption> _liteBackupOptions = new List<LiteBackupOption>();
        /// <summary>
        /// Empty marks "nothing chosen yet", so the SelectedLiteBackupOption getter replaces it
        /// with the first loaded option.
        /// </summary>
        private LiteBackupOption _selectedLiteBackupOption = LiteBackupOption.Empty;
        /// <summary>
        /// Created on first use by the LiteBackupDac property, then reused for every later query.
        /// </summary>
        private LiteBackupDAC _liteBackupDac;
        /// <summary>
        /// Id of the entry the SelectedUser getter picks by default when no user has been chosen.
        /// </summary>
        private static Guid _lormeNixUser = new Guid("5601E808-C752-47C3-8E34-29EDDC82939D");
        private List<UserObjectSimple> _usersList = new List<UserObjectSimple>();
        /// <summary>
        /// Starts with Guid.Empty as its id, which the SelectedUser getter treats as "no user
        /// chosen".
        /// </summary>
        private UserObjectSimple _selectedUser = new UserObjectSimple(Guid.Empty, string.Empty);
        /// <summary>
        /// Set once the user list has been queried, so UsersList hits the database at most once per
        /// instance.
        /// </summary>
        private bool _usersRetrieved;

        /// <summary>
        /// Raised by OnValidate only after base validation finds no broken rules. A handler can
        /// still set Cancel to keep the dialog open.
        /// </summary>
        public event CancelEventHandler Validating;

        public DatabaseProfilesViewModel ParentViewModel
        {
            get
            {
                return _parentViewModel;
            }
        }

        public bool IsCopyOrRestoreMode
        {
            get
            {
                return IsCopyMode || IsRestoreMode;
            }
        }

        public bool IsRestoreMode
        {
            get
            {
                return _databaseCommandMode == DatabaseCommandMode.Restore;
            }
        }

        public bool IsCopyMode
        {
            get
            {
                return _databaseCommandMode == DatabaseCommandMode.Copy;
            }
        }

        public bool IsBackupMode
        {
            get
            {
                return _databaseCommandMode == DatabaseCommandMode.Backup;
            }
        }

        public bool IsLiteBackupMode
        {
            get
            {
                return _databaseCommandMode == DatabaseCommandMode.LiteBackup;
            }
        }

        public string NewDatabaseName
        {
            get
            {
                return _databasePropertyInfo.NewDatabaseName;
            }

            // In Copy mode the backup file name follows the new name, e.g. "Copy1" becomes
            // "Copy1_DM.bak". DatabasePropertyInfo is then re-announced so bindings through that
            // object pick up the changed file name.
            set
            {
                if (_databasePropertyInfo.NewDatabaseName != value)
                {
                    _databasePropertyInfo.NewDatabaseName = value;
                    base.OnPropertyChanged("NewDatabaseName");
                    if (IsCopyMode)
                    {
                        _databasePropertyInfo.BackupFileName = GetStandardBackupFileName(value);
                    }
                    base.OnPropertyChanged("DatabasePropertyInfo");
                }
            }
        }

        public DelegateCommand<object> OkCommand
        {
            get
            {
                return _okCommand;
            }
        }

        public DelegateCommand<object> CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand BrowseBackupDirectoryCommand
        {
            get
            {
                return _browseBackupDirectoryCommand;
            }
        }

        public string DestinationPath
        {
            get
            {
                return _destinationPath;
            }

            // Null becomes an empty string and surrounding spaces are trimmed, so "  folder  " is
            // stored as "folder". The value is then pushed into BackupFilePath and the .bak
            // listing is refreshed for the new folder.
            set
            {
                base.Set(ref _destinationPath, value?.Trim() ?? string.Empty, "DestinationPath");
                this.DatabasePropertyInfo.BackupFilePath = DestinationPath;
                base.OnPropertyChanged("BackupFilePath");
                base.OnPropertyChanged(nameof(BakFileList));
            }
        }

        public bool IsSQLServerRemote
        {
            get
            {
                return IsSQLServerLocal == false;
            }
        }

        public bool IsSQLServerLocal
        {
            // An empty or whitespace DataSource counts as not local, which makes IsSQLServerRemote
            // true.
            get
            {
                return string.IsNullOrWhiteSpace(_databasePropertyInfo.DatabaseConnectionBuilder.DataSource) == false &&
                    SqlHelper.IsSQLServerInstanceLocal(_databasePropertyInfo.DatabaseConnectionBuilder.DataSource);
            }
        }

        public DatabasePropertyInfo DatabasePropertyInfo
        {
            get
            {
                return _databasePropertyInfo;
            }
        }

        public DatabaseCommandMode DatabaseCommandMode
        {
            get
            {
                return _databaseCommandMode;
            }
        }

        public string DatabaseCommandSummary
        {
            get
            {
                return _databaseCommandSummary;
            }
        }

        public string SelectedDatabaseTitle
        {
            get
            {
                return _selectedDatabaseTitle;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public bool IsSelectedDatabase
        {
            get
            {
                return _isSelectedDatabase;
            }

            set
            {
                base.Set(ref _isSelectedDatabase, value, nameof(IsSelectedDatabase));
            }
        }

        public bool IsNewDatabase
        {
            get
            {
                return _isNewDatabase;
            }

            set
            {
                base.Set(ref _isNewDatabase, value, nameof(IsNewDatabase));
            }
        }

        public bool IsCreateConfigDatabaseProfile
        {
            get
            {
                return _databasePropertyInfo.CreateProfile;
            }

            set
            {
                if (_databasePropertyInfo.CreateProfile != value)
                {
                    _databasePropertyInfo.CreateProfile = value;
                    base.OnPropertyChanged(nameof(IsCreateConfigDatabaseProfile));
                }
            }
        }

        public IEnumerable<string> BakFileList
        {
            // Lists only when the server instance is local and the backup folder exists, since the
            // folder is read from this machine's disk. It returns bare file names, e.g. a folder
            // holding a.bak and b.txt yields only "a.bak". The enumeration runs again on each
            // read.
            get
            {
                if (SqlHelper.IsSQLServerInstanceLocal(_databasePropertyInfo.DatabaseConnectionBuilder.DataSource) &&
                    Directory.Exists(_databasePropertyInfo.BackupFilePath))
                {
                    return Directory.EnumerateFiles(_databasePropertyInfo.BackupFilePath, "*.bak").Select(name => Path.GetFileName(name));
                }
                return Enumerable.Empty<string>();
            }
        }

        public LiteBackupDAC LiteBackupDac
        {
            // The connection string is read once at creation, so later changes to the connection
            // builder do not reach the cached instance.
            get
            {
                if(_liteBackupDac == null)
                {
                    _liteBackupDac = new LiteBackupDAC(_databasePropertyInfo.DatabaseConnectionBuilder.ConnectionString);
                }

                return _liteBackupDac;
            }
        }

        public IEnumerable<LiteBackupOption> LiteBackupOptions
        {
            get
            {
                // Queries again on each read while the loaded sequence is still empty, and keeps
                // the first non-empty result.
                if(IsLiteBackupMode && _liteBackupOptions.Any() == false)
                {
                    _liteBackupOptions = LiteBackupDac.GetLiteBackupOptions();
                }
                return _liteBackupOptions;
            }
        }

        public LiteBackupOption SelectedLiteBackupOption
        {
            get
            {
                // In lite mode the first read replaces the Empty placeholder with the first
                // option. It also stores that option in DatabasePropertyInfo, so a value is set
                // even if the user never opens the list.
                if(IsLiteBackupMode && _selectedLiteBackupOption == LiteBackupOption.Empty)
                {
                    _selectedLiteBackupOption = LiteBackupOptions.FirstOrDefault();
                    _databasePropertyInfo.LiteBackupOption = _selectedLiteBackupOption;
                }

                return _selectedLiteBackupOption;
            }
            set
            {
                // A new option can change whether a user is needed, so UsersList and
                // IsLiteBackupUserNeeded are announced along with the selection.
                if(_selectedLiteBackupOption != value)
                {
                    _selectedLiteBackupOption = value;
                    _databasePropertyInfo.LiteBackupOption = _selectedLiteBackupOption;
                    base.OnPropertyChanged(nameof(SelectedLiteBackupOption));
                    base.OnPropertyChanged(nameof(UsersList));
                    base.OnPropertyChanged(nameof(IsLiteBackupUserNeeded));
                }
            }
        }

        public List<UserObjectSimple> UsersList
        {
            get
            {
                // The flag is set before the query, so bindings that re-read UsersList in response
                // to the notifications below do not start a second load.
                if(IsLiteBackupUserNeeded && _usersRetrieved == false)
                {
                    _usersRetrieved = true;
                    _usersList = LiteBackupDac.GetUsersAll();
                    base.OnPropertyChanged(nameof(UsersList));
                    base.OnPropertyChanged(nameof(SelectedUser));
                }
                return _usersList;
            }
        }
        public UserObjectSimple SelectedUser
        {
            get
            {
                if(IsLiteBackupUserNeeded && _selectedUser.UserId == Guid.Empty)
                {
                    // Only runs while no user is chosen (empty id). The default is the list entry
                    // whose id equals _lormeNixUser. First throws if the loaded list has no such
                    // entry.
                    _selectedUser = UsersList.First(ul => ul.UserId == _lormeNixUser);
                    _databasePropertyInfo.LiteBackupUser = _selectedUser;
                }

                return _selectedUser;
            }
            set
            {
                // Only a different instance replaces the selection, and it is mirrored into
                // DatabasePropertyInfo.LiteBackupUser.
                if(ReferenceEquals(_selectedUser, value) == false)
                {
                    _selectedUser = value;
                    _databasePropertyInfo.LiteBackupUser = _selectedUser;
                }

            }
        }
        /// <summary>
        /// True when the selected option's dependency flags include UserId. Reading it goes through
        /// the SelectedLiteBackupOption getter, which can load the options in lite mode.
        /// </summary>
        public bool IsLiteBackupUserNeeded => SelectedLiteBackupOption.DependencyTypes.HasFlag(LiteBackupDependencyType.UserId);

        public FilePathViewModel(DatabasePropertyInfo databasePropertyInfo, DatabaseCommandMode dbCommandMode, DatabaseProfilesViewModel parentViewModel)
        {
            _databasePropertyInfo = databasePropertyInfo ?? throw new ArgumentNullException(nameof(databasePropertyInfo));
            _parentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));
            // The field is assigned directly, bypassing the DestinationPath setter, so no
            // notifications are raised and BackupFilePath is not rewritten here.
            _destinationPath = databasePropertyInfo.BackupFilePath;
            _databaseCommandMode = dbCommandMode;
            _okCommand = new DelegateCommand<object>(OnOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
            _browseBackupDirectoryCommand = new DelegateCommand(OnBrowseBackupDirectory);
            // Profile creation defaults to on for every mode. The LiteBackup branch below turns it
            // off.
            _databasePropertyInfo.CreateProfile = true;
            
            // Each mode sets its captions and a starting file name. For example, catalog "Sales"
            // gives "Sales_DM.bak", or "Sales_DM_Lite.bak" for lite backup. Restore pre-selects
            // the existing database. Copy leaves the name empty until NewDatabaseName is set. Any
            // other enum value throws ArgumentException.
            switch (dbCommandMode)
            {
                case DatabaseCommandMode.Backup:
                    _databaseCommandSummary = Resources.DatabaseCommandSummary_Backup;
                    _selectedDatabaseTitle = Resources.SelectedDatabase + ":";
                    _databasePropertyInfo.BackupFileName = GetStandardBackupFileName(_databasePropertyInfo.DatabaseConnectionBuilder.InitialCatalog);
                    _title = Resources.DatabaseCommand_Backup;
                    break;
                case DatabaseCommandMode.Restore:
                    _databaseCommandSummary = Resources.DatabaseCommandSummary_Restore;
                    _selectedDatabaseTitle = Resources.SelectedDatabaseOverwrite + ":";
                    _isSelectedDatabase = true;
                    _databasePropertyInfo.BackupFileName = GetStandardBackupFileName(_databasePropertyInfo.DatabaseConnectionBuilder.InitialCatalog);
                    _title = Resources.DatabaseCommand_Restore;
                    break;
                case DatabaseCommandMode.Copy:
                    _databaseCommandSummary = Resources.DatabaseCommandSummary_Copy;
                    _selectedDatabaseTitle = Resources.SelectedDatabase + ":";
                    _databasePropertyInfo.BackupFileName = string.Empty;
                    _isNewDatabase = true;
                    _title = Resources.DatabaseCommand_Copy;
                    break;
                case DatabaseCommandMode.LiteBackup:
                    _databaseCommandSummary = Resources.DatabaseCommandSummary_LiteBackup;
                    _selectedDatabaseTitle = Resources.SelectedDatabase + ":";
                    _databasePropertyInfo.BackupFileName = GetStandardBackupFileName(_databasePropertyInfo.DatabaseConnectionBuilder.InitialCatalog, isLite: true);
                    _databasePropertyInfo.CreateProfile = false;
                    _title = Resources.DatabaseCommand_LiteBackup;
                    break;
                default:
                    throw new ArgumentException("Invalid database command mode: " + dbCommandMode.ToString(), nameof(dbCommandMode));
            }

            base.OnPropertyChanged(nameof(BakFileList));
        }

        private void OnBrowseBackupDirectory()
        {
            // The browse helper is given the current folder as its starting point, and its result
            // goes through the DestinationPath setter, which trims it.
            DestinationPath = DirectoryHelper.BrowseDirectory(this.DatabasePropertyInfo.BackupFilePath);
            this.DatabasePropertyInfo.BackupFilePath = DestinationPath;
            base.OnPropertyChanged("BackupFilePath");
            base.OnPropertyChanged(nameof(BakFileList));
        }

        public static string GetStandardBackupFileName(string databaseName, bool isLite = false)
        {
            // String concatenation treats a null name as empty, so null gives "_DM.bak".
            databaseName += "_DM";
            databaseName += isLite ? "_Lite" : string.Empty;
            return databaseName + ".bak";
        }

        private void OnValidate(CancelEventArgs args)
        {
            // The check ignores case, so "copy1.BAK" is kept as is and "copy1" becomes
            // "copy1.bak".
            if (_databasePropertyInfo.BackupFileName.EndsWith(".bak", StringComparison.InvariantCultureIgnoreCase) == false)
            {
                _databasePropertyInfo.BackupFileName += ".bak";
                base.OnPropertyChanged("BackupFileName");
            }

            // Makes sure the folder typed into DestinationPath is the one the command will use
            // before validation runs.
            if (this.DestinationPath != this.DatabasePropertyInfo.BackupFilePath)
            {
                this.DatabasePropertyInfo.BackupFilePath = this.DestinationPath;
                base.OnPropertyChanged("BackupFilePath");
            }

            // Any broken rule cancels the OK at once, and subscribers to Validating are not
            // called.
            var brokenRules = base.Validate();
            if (brokenRules.Any())
            {
                args.Cancel = true;
            }
            else
            {
                Validating?.Invoke(this, args);
            }
        }

        private void OnOk(object parameter)
        {
            // A fresh CancelEventArgs starts with Cancel false, so the window closes unless
            // validation or a Validating handler sets it.
            var args = new CancelEventArgs();
            OnValidate(args);
            if (args.Cancel == false)
            {
                CloseWindow(parameter, true);
            }
        }

        private void OnCancel(object parameter)
        {
            CloseWindow(parameter, false);
        }

        private void CloseWindow(object parameter, bool dialogResult)
        {
            // The command parameter must be the dialog's Window, otherwise the cast throws
            // InvalidCastException. Setting DialogResult lets the caller of ShowDialog see whether
            // OK or Cancel closed it.
            var window = (Window)parameter;
            window.DialogResult = dialogResult;
            window.Close();
        }
    }
}
