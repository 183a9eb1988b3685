/*
 * Holds a database's properties (backup location, dates, version, size, connection settings and
 * create or upgrade options) and raises change notifications for them. Each setter goes through
 * Set. When Set reports a change to the backup path, backup name or version, the setter also
 * raises a notification for FullBackupFileName or IsCurrentVersion, because those are computed and
 * have no fields. Copy builds a new instance from the current values. CreateContext turns the
 * dataset and the sysadmin and defrag options into a DatabaseBuilderContext for the database
 * builder.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.DataManager.LiteBackup;
using LormeNix.DatabaseBuilderAPI;

namespace LormeNix.DataManager
{
    public sealed class DatabasePropertyInfo : ObservableObject
    {
        public string BackupFilePath 
        {
            get => _backupFilePath;
            set
            {
                // A null value is stored as an empty string. When Set reports a change, listeners
                // are told that FullBackupFileName changed too, since it is computed from this
                // field.
                if (Set(ref _backupFilePath, value ?? string.Empty))
                {
                    OnPropertyChanged("FullBackupFileName");
                }
            }
        }
        public string BackupFileName 
        {
            get => _backupFileName;
            set
            {
                // A null value is stored as an empty string. A change also notifies
                // FullBackupFileName, which is built from this name.
                if (Set(ref _backupFileName, value ?? string.Empty))
                {
                    OnPropertyChanged("FullBackupFileName");
                }
            }
        }
        /// <summary>
        /// Combines path and name, and treats whitespace-only parts as missing. Path "C:\Backups"
        /// with name "db.bak" gives "C:\Backups\db.bak" on Windows. A blank path gives just the
        /// name. A blank name gives "C:\Backups\", ending in the separator. If both are blank, the
        /// raw name is returned.
        /// </summary>
        public string FullBackupFileName 
        {
            get
            {
                string result;

                if (string.IsNullOrWhiteSpace(_backupFilePath))
                {
                    result = _backupFileName;
                }
                else if (string.IsNullOrWhiteSpace(_backupFileName))
                {
                    result = _backupFilePath + Path.DirectorySeparatorChar;
                }
                else
                {
                    result = Path.Combine(_backupFilePath, _backupFileName);
                }

                return result;
            }
        }
        public DateTime? LastBackup 
        {
            get => _lastBackup;
            set => Set(ref _lastBackup, value);
        }
        public DateTime CreatedDate 
        {
            get => _createdDate;
            set => Set(ref _createdDate, value);
        }
        public int ActiveConnections 
        {
            get => _activeConnections;
            set => Set(ref _activeConnections, value);
        }
        /// <summary>
        /// Compares case-insensitively against the text form of the product's DatabaseVersion. Only
        /// an exact text match counts as current, so an empty Version is not current unless that
        /// text is also empty.
        /// </summary>
        public bool IsCurrentVersion => string.Compare(_version, LormeNixProductInformation.Instance.DatabaseVersion.ToString(), true) == 0;
        public string Version 
        {
            get => _version;
            set
            {
                // A changed version also notifies IsCurrentVersion, whose result depends on this
                // field.
                if (Set(ref _version, value ?? string.Empty))
                {
                    OnPropertyChanged("IsCurrentVersion");
                }
            }
        }
        public string SqlVersion 
        {
            get => _sqlVersion;
            // Surrounding whitespace is trimmed before storing, and null becomes an empty string.
            set => Set(ref _sqlVersion, value?.Trim() ?? string.Empty);
        }
        public int TableCount 
        {
            get => _tableCount;
            set => Set(ref _tableCount, value);
        }
        public double Size 
        {
            get => _size;
            set => Set(ref _size, value);
        }
        public SqlConnectionStringBuilder DatabaseConnectionBuilder 
        {
            get => _databaseConnectionBuilder;
            // Null is replaced with a new empty builder, so this property never returns null.
            set => Set(ref _databaseConnectionBuilder, value ?? new SqlConnectionStringBuilder());
        }
        public string DatabaseProfile 
        {
            get => _databaseProfile;
            set => Set(ref _databaseProfile, value ?? string.Empty);
        }
        public DatabasePermissions DatabasePermissions 
        {
            get => _databasePermissions;
            set => Set(ref _databasePermissions, value);
        }
        public DatasetInfo Dataset 
        {
            get => _dataset;
            set => Set(ref _dataset, value);
        }
        public string NewDatabaseName 
        {
            get => _newDatabaseName;
            set => Set(ref _newDatabaseName, value ?? string.Empty);
        }
        public bool CreateProfile 
        {
            get => _createProfile;
            set => Set(ref _createProfile, value);
        }
        public bool CreateUserAsSysAdmin 
        {
            get => _createUserAsSysAdmin;
            set => Set(ref _createUserAsSysAdmin, value);
        }
        /// <summary>
        /// The null state is kept as a third value and is passed unchanged into the builder
        /// context's property bag.
        /// </summary>
        public bool? SkipDefrag 
        {
            get => _skipDefrag;
            set => Set(ref _skipDefrag, value);
        }
        public bool RunDataUpgradersOnly 
        {
            get => _runDataUpgradersOnly;
            set => Set(ref _runDataUpgradersOnly, value);
        }
        public bool SupportsLiteBackup 
        {
            get => _supportsLiteBackup;
            set => Set(ref _supportsLiteBackup, value);
        }
        public LiteBackupOption LiteBackupOption 
        {
            get => _liteBackupOption;
            set => Set(ref _liteBackupOption, value);
        }
        public UserObjectSimple LiteBackupUser 
        {
            get => _liteBackupUser;
            set => Set(ref _liteBackupUser, value);
        }

        /// <summary>
        /// Produces a separate instance with the same values. Reference-type values such as
        /// DatabaseConnectionBuilder are assigned, not cloned, so the original and the copy share
        /// the same builder object.
        /// </summary>
        public DatabasePropertyInfo Copy()
        {
            return new DatabasePropertyInfo
            {
                ActiveConnections = ActiveConnections,
                BackupFileName = BackupFileName,
                BackupFilePath = BackupFilePath,
                CreatedDate = CreatedDate,
                CreateProfile = CreateProfile,
                CreateUserAsSysAdmin = CreateUserAsSysAdmin,
                DatabaseConnectionBuilder = DatabaseConnectionBuilder,
                DatabaseProfile = DatabaseProfile,
                Dataset = Dataset,
                DatabasePermissions = DatabasePermissions,
                LastBackup = LastBackup,
                LiteBackupOption = LiteBackupOption,
                LiteBackupUser = LiteBackupUser,
                NewDatabaseName = NewDatabaseName,
                RunDataUpgradersOnly = RunDataUpgradersOnly,
                Size = Size,
                SkipDefrag = SkipDefrag,
                SupportsLiteBackup = SupportsLiteBackup,
                TableCount = TableCount,
                Version = Version
            };
        }

        /// <summary>
        /// Only the dataset, the overwrite flag, CreateUserAsSysAdmin and SkipDefrag are passed on.
        /// The remaining properties do not reach the returned context.
        /// </summary>
        internal DatabaseBuilderContext CreateContext(bool overwriteDb = false)
        {
            var databaseBuilderContext = new DatabaseBuilderContext
            {
                DatasetInfo = Dataset,
                OverwriteIfExist = overwriteDb
            };

            // These string keys must match the keys the database builder reads from PropertyBag. A
            // mismatched key would silently leave an option unset.
            databaseBuilderContext.PropertyBag["SysAdmin"] = CreateUserAsSysAdmin;
            databaseBuilderContext.PropertyBag["SkipDefrag"] = SkipDefrag;

            return databaseBuilderContext;
        }

        private double _size;
        private int _tableCount;
        private int _activeConnections;
        private DateTime _createdDate;
        private DateTime? _lastBackup;
        private DatabasePermissions _databasePermissions;
        private bool _createProfile;
        private bool _createUserAsSysAdmin;
        private bool? _skipDefrag;
        private bool _runDataUpgradersOnly;
        private bool _supportsLiteBackup;
        /// <summary>
        /// The string fields start empty, and their setters turn null into empty, so the string
        /// properties never return null.
        /// </summary>
        private string _databaseProfile = string.Empty;
        private SqlConnectionStringBuilder _databaseConnectionBuilder = new SqlConnectionStringBuilder();
        private string _version = string.Empty;
        private string _sqlVersion = string.Empty;
        private string _backupFilePath = string.Empty;
        private string _backupFileName = string.Empty;
        /// <summary>
        /// By default the dataset is the info for DatasetType.Truss. Its setter does not guard
        /// against null.
        /// </summary>
        private DatasetInfo _dataset = DatasetTypeHelper.GetDatasetInfo(DatasetType.Truss);
        private string _newDatabaseName = string.Empty;
        private LiteBackupOption _liteBackupOption = LiteBackupOption.Empty;
        /// <summary>
        /// The default lite backup user has Guid.Empty and an empty name.
        /// </summary>
        private UserObjectSimple _liteBackupUser = new UserObjectSimple(Guid.Empty, string.Empty);
    }
}
