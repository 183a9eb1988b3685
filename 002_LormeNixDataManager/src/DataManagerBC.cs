using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using LormeNix.DataManager.LiteBackup;
using LormeNix.DataManager.Properties;
using LormeNix.DataManager.Scheduling;
using LormeNix.DatabaseBuilderAPI;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ProductInfo;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace LormeNix.DataManager
{
    /// <summary>
    /// The Data Manager's database work: reading a database's properties and version, checking and
    /// running upgrades and installs through the database builder, backups, restores and copies
    /// through SQL Server Management Objects, scheduled backups with their clean-up, and defrags.
    /// </summary>
    internal sealed class DataManagerBC
    {
        /// <summary>The procedure that reports a database's schema version and installed dataset.</summary>
        private const string GetDBVersionSproc = "[LormeNix].[Get_DBVersion]";

        private const string DatabasePropertiesQuery =
            "SELECT (SELECT COUNT(*) FROM sys.tables) AS TableCount, " +
            "(SELECT SUM(CAST(size AS float)) * 8 / 1024 FROM sys.database_files) AS SizeMB, " +
            "(SELECT create_date FROM sys.databases WHERE database_id = DB_ID()) AS CreatedDate, " +
            "(SELECT COUNT(*) FROM sys.sysprocesses WHERE dbid = DB_ID()) AS ActiveConnections, " +
            "(SELECT MAX(backup_finish_date) FROM msdb.dbo.backupset WHERE database_name = DB_NAME()) AS LastBackup, " +
            "CAST(SERVERPROPERTY('ProductVersion') AS nvarchar(128)) AS SqlVersion, " +
            "IS_SRVROLEMEMBER('sysadmin') AS IsSysAdmin, IS_MEMBER('db_owner') AS IsDbOwner";

        private DataManagerBC()
        {
        }

        public static DataManagerBC Instance { get; } = new DataManagerBC();

        public DatabaseBuilderAPI.DatabaseBuilderAPI DatabaseBuilderAPI { get; } = new DatabaseBuilderAPI.DatabaseBuilderAPI();

        /// <summary>
        /// The schema version the database reports (empty when it reports none or cannot be read).
        /// </summary>
        public string GetDBVersion(string connectionString)
        {
            string version = string.Empty;
            DatabaseHelper.ExecuteReader(CommandType.StoredProcedure, connectionString, GetDBVersionSproc, reader =>
            {
                if (reader.Read())
                {
                    version = Convert.ToString(reader["DBVersion"], CultureInfo.InvariantCulture);
                }
            });
            return version;
        }

        public bool SupportsSproc(string connectionString, string sprocName)
        {
            return DatabaseHelper.ExecuteScalar(CommandType.Text, connectionString, "SELECT OBJECT_ID(@name, 'P')",
                                                customizeCommand: cmd => cmd.Parameters.AddWithValue("@name", sprocName)) is int;
        }

        /// <summary>
        /// Reads the database's version, dataset, size, tables, dates, connections and the login's
        /// permissions into the info.
        /// </summary>
        public void FillDatabaseProperties(DatabasePropertyInfo info)
        {
            string connectionString = info.DatabaseConnectionBuilder.ConnectionString;
            info.Version = GetDBVersion(connectionString);
            if (string.IsNullOrEmpty(info.Version))
            {
                return;
            }
            info.Dataset = DatabaseBuilderAPI.GetInstalledDataset(connectionString);
            DatabaseHelper.ExecuteReader(CommandType.Text, connectionString, DatabasePropertiesQuery, reader =>
            {
                if (reader.Read())
                {
                    info.TableCount = Convert.ToInt32(reader["TableCount"], CultureInfo.InvariantCulture);
                    info.Size = Convert.ToDouble(reader["SizeMB"], CultureInfo.InvariantCulture);
                    info.CreatedDate = Convert.ToDateTime(reader["CreatedDate"], CultureInfo.InvariantCulture);
                    info.ActiveConnections = Convert.ToInt32(reader["ActiveConnections"], CultureInfo.InvariantCulture);
                    info.LastBackup = reader["LastBackup"] as DateTime?;
                    info.SqlVersion = Convert.ToString(reader["SqlVersion"], CultureInfo.InvariantCulture);
                    info.DatabasePermissions = Convert.ToInt32(reader["IsSysAdmin"], CultureInfo.InvariantCulture) == 1 ? DatabasePermissions.SysAdmin
                        : Convert.ToInt32(reader["IsDbOwner"], CultureInfo.InvariantCulture) == 1 ? DatabasePermissions.DbOwner : DatabasePermissions.None;
                }
            });
            info.SupportsLiteBackup = new LiteBackupDAC(connectionString).SupportsLiteBackup();
        }

        /// <summary>
        /// Whether the database can be upgraded to the program's database version: the message is
        /// empty when it can, and otherwise says why not (it could not be read, it is current, or it
        /// is newer than or incompatible with the program). upgradeVersion is the database's own.
        /// </summary>
        public bool CheckUpgradeability(DatabaseBuilderAPI.DatabaseBuilderAPI dbBuilderAPI, DatabasePropertyInfo dbPropInfo, out string message, out SchemaVersion upgradeVersion)
        {
            message = null;
            upgradeVersion = SchemaVersion.Empty;
            SqlConnectionStringBuilder builder = dbPropInfo.DatabaseConnectionBuilder;
            string version = GetDBVersion(builder.ConnectionString);
            if (string.IsNullOrEmpty(version))
            {
                message = string.Format(Resources.UpgradeDatabase_UpgradeUnsupported, builder.InitialCatalog, builder.DataSource);
                return false;
            }
            upgradeVersion = new SchemaVersion(version);
            SchemaVersion programVersion = LormeNixProductInformation.Instance.DatabaseVersion;
            int? comparison = upgradeVersion.CompareTo(programVersion);
            if (comparison == 0)
            {
                message = string.Format(Resources.UpgradeDatabase_DatabaseUpToDate, builder.InitialCatalog, upgradeVersion);
            }
            else if (comparison == null || comparison > 0 || upgradeVersion.CompareTo(LormeNixProductInformation.Instance.MinSupportedDatabaseVersion) < 0)
            {
                message = string.Format(Resources.UpgradeDatabase_UpgradeIncompatible, builder.InitialCatalog, upgradeVersion, programVersion);
            }
            return message == null;
        }

        public Task<bool> UpgradeDatabase(DatabaseBuilderAPI.DatabaseBuilderAPI dbBuilderAPI, DatabasePropertyInfo dbPropInfo)
        {
            string connectionString = dbPropInfo.DatabaseConnectionBuilder.ConnectionString;
            return dbBuilderAPI.UpgradeDatabase(connectionString, new SchemaVersion(GetDBVersion(connectionString)));
        }

        public Task<bool> InstallNewDatabase(DatabaseBuilderAPI.DatabaseBuilderAPI dbBuilderAPI, SqlConnectionStringBuilder connectionBuilder, DatabaseBuilderContext context)
        {
            return dbBuilderAPI.InstallDatabase(connectionBuilder.ConnectionString, context);
        }

        /// <summary>Runs the suite's data upgraders on the database, as a program's start-up does.</summary>
        public void RunDataUpgraders(SqlConnectionStringBuilder connectionBuilder)
        {
            SystemInitializer.UpgradeData(DataContextBuilder.Create(connectionBuilder.ConnectionString));
        }

        /// <summary>
        /// The server of the connection, signed in as the connection says; connectToDatabase false
        /// connects to master, so that the database itself is free for a restore.
        /// </summary>
        public Server GetServer(SqlConnectionStringBuilder connectionBuilder, bool connectToDatabase)
        {
            var connection = new ServerConnection(connectionBuilder.DataSource)
            {
                LoginSecure = connectionBuilder.IntegratedSecurity,
                DatabaseName = connectToDatabase ? connectionBuilder.InitialCatalog : "master",
                EncryptConnection = false,
            };
            if (!connectionBuilder.IntegratedSecurity)
            {
                connection.Login = connectionBuilder.UserID;
                connection.Password = connectionBuilder.Password;
            }
            return new Server(connection);
        }

        /// <summary>Backs up the database of the info to its backup file.</summary>
        public void BackupDatabase(DatabasePropertyInfo info, PercentCompleteEventHandler percentComplete)
        {
            var backup = new Backup
            {
                Action = BackupActionType.Database,
                Database = info.DatabaseConnectionBuilder.InitialCatalog,
                Initialize = true,
            };
            backup.Devices.AddDevice(info.FullBackupFileName, DeviceType.File);
            backup.PercentComplete += percentComplete;
            backup.SqlBackup(GetServer(info.DatabaseConnectionBuilder, false));
        }

        /// <summary>
        /// Restores the backup file over the database named by NewDatabaseName, or else by the
        /// connection; a new name gets data and log files of its own beside the server's.
        /// </summary>
        public void RestoreDatabase(DatabasePropertyInfo info, PercentCompleteEventHandler percentComplete)
        {
            Server server = GetServer(info.DatabaseConnectionBuilder, false);
            string database = string.IsNullOrEmpty(info.NewDatabaseName) ? info.DatabaseConnectionBuilder.InitialCatalog : info.NewDatabaseName;
            var restore = new Restore { Action = RestoreActionType.Database, Database = database, ReplaceDatabase = true };
            restore.Devices.AddDevice(info.FullBackupFileName, DeviceType.File);
            if (database != info.DatabaseConnectionBuilder.InitialCatalog)
            {
                foreach (DataRow file in restore.ReadFileList(server).Rows)
                {
                    string folder = (string)file["Type"] == "L" ? server.DefaultLog : server.DefaultFile;
                    string extension = (string)file["Type"] == "L" ? "_log.ldf" : ".mdf";
                    restore.RelocateFiles.Add(new RelocateFile((string)file["LogicalName"], Path.Combine(folder, database + extension)));
                }
            }
            server.KillAllProcesses(database);
            restore.PercentComplete += percentComplete;
            restore.SqlRestore(server);
        }

        /// <summary>Copies the database to NewDatabaseName: a backup to the backup file, then its restore.</summary>
        public void CopyDatabase(DatabasePropertyInfo info, PercentCompleteEventHandler percentComplete)
        {
            BackupDatabase(info, percentComplete);
            RestoreDatabase(info, percentComplete);
        }

        public static SqlConnectionStringBuilder BuildConnection(string databaseServer, DatabaseLoginInfo info)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = databaseServer,
                InitialCatalog = info.Database,
                IntegratedSecurity = info.UseWindowsAuthentication,
            };
            if (!info.UseWindowsAuthentication)
            {
                builder.UserID = info.UserName;
                builder.Password = Encoding.Unicode.GetString(info.Password);
            }
            return builder;
        }

        /// <summary>
        /// Backs up one database of a scheduled backup (a lite backup flushes a copy of it first)
        /// to a file named after it and the time in the task's destination folder.
        /// </summary>
        public void RunScheduledDatabaseBackup(ScheduledBackup backup, DatabaseLoginInfo loginInfo, StringBuilder log)
        {
            var info = new DatabasePropertyInfo
            {
                DatabaseConnectionBuilder = BuildConnection(backup.DatabaseServer, loginInfo),
                BackupFilePath = backup.DestinationPath,
                BackupFileName = loginInfo.Database + (backup.Overwrite ? string.Empty : DateTime.Now.ToString("_yyyyMMdd_HHmmss", CultureInfo.InvariantCulture)) + ".bak",
            };
            if (backup.IsLiteBackup)
            {
                var worker = new LiteBackupDatabaseProgressWorker { ScheduledBackup = backup };
                worker.Run(info);
                if (worker.Exception != null)
                {
                    throw worker.Exception;
                }
            }
            else
            {
                BackupDatabase(info, null);
            }
        }

        /// <summary>Deletes the old backup files of a scheduled backup and logs each.</summary>
        public void CleanUpBackups(FileInfo[] files, StringBuilder log)
        {
            ConsoleUtils.AppendStringToStringBuilder(log, string.Format(Resources.CommandLine_DiscoveredBackupsToDelete, files.Length));
            foreach (FileInfo file in files)
            {
                ConsoleUtils.AppendStringToStringBuilder(log, string.Format(Resources.CommandLine_DeletingBackup, file.FullName));
                file.Delete();
            }
            ConsoleUtils.AppendStringToStringBuilder(log, Resources.CommandLine_CleaningUpOldBackupsComplete);
        }

        /// <summary>
        /// Reorganizes the indexes of the database's tables: all of them, or those of the sync
        /// manager's schema only.
        /// </summary>
        public void DefragDatabase(ScheduledDefrag defrag, DatabaseLoginInfo loginInfo)
        {
            Server server = GetServer(BuildConnection(defrag.DatabaseServer, loginInfo), false);
            foreach (Table table in server.Databases[loginInfo.Database].Tables.Cast<Table>()
                         .Where(t => defrag.DefragType == DefragTypes.Full || t.Schema == "SyncManager"))
            {
                foreach (Index index in table.Indexes)
                {
                    index.Reorganize();
                }
            }
        }

        /// <summary>
        /// Logs the error and, where the program may show windows, shows it (with the message given
        /// before it).
        /// </summary>
        public void HandleException(Exception exception, string message = null, bool showMessageBox = true)
        {
            ExceptionHelper.Instance.ProcessException(exception);
            string text = message == null ? exception.Message : message + Environment.NewLine + exception.Message;
            if (showMessageBox)
            {
                App.ShowMessage(text, LogLevel.Error, MessageBoxButton.OK, MessageBoxResult.OK);
            }
            else
            {
                ConsoleUtils.WriteToLogOrConsole(text, LogLevel.Error);
            }
        }
    }
}
