/*
 * Reads the available light-backup options and the user list from the database through stored
 * procedures, runs a chosen option's procedure, shrinks the database files afterwards, and can
 * drop the database named in the connection string along with a file. Every call goes through
 * DatabaseHelper with the single connection string fixed at construction. Both public perform
 * methods end in the private overload: one takes the option and user from a DatabasePropertyInfo,
 * the other looks up a scheduled feature by name among the current options. The private overload
 * logs progress, executes the option's procedure, reads its @ErrMessage output, and runs the
 * maintenance script only on success.
 */
using System;
using System.Linq;
using System.Data;
using LormeNix.Foundation.Core.Logging;
using System.Data.SqlClient;
using System.Collections.Generic;
using LormeNix.DataManager.Scheduling;

namespace LormeNix.DataManager.LiteBackup
{
    /// <summary>
    /// Data Access Class for performing data flushes
    /// </summary>
    public sealed class LiteBackupDAC
    {
        #region Fields

        /// <summary>
        /// The presence of this procedure is what SupportsLiteBackup tests, and the same procedure
        /// supplies the option rows.
        /// </summary>
        private static readonly string _sprocGetFlushDataOptions = "[LormeNix].[Admin_GetFlushDataOptions]";
        private static readonly string _sprocGetUsers = "[LormeNix].[Get_UsersAll]";

        /// <summary>
        /// Checked to be non-blank in the constructor; DeleteTempArtifacts derives a
        /// master-database connection from it instead of using it directly.
        /// </summary>
        private readonly string _sqlConnectionString;
        #endregion Fields

        #region constructors

        public LiteBackupDAC(string sqlConnectionString)
        {
            // Empty or whitespace-only strings are rejected too, not just null, and all are
            // reported as ArgumentNullException.
            _sqlConnectionString = !string.IsNullOrWhiteSpace(sqlConnectionString)
                                     ? sqlConnectionString
                                     : throw new ArgumentNullException(nameof(sqlConnectionString));
        }
        #endregion constructors

        #region Public Methods

        /// <summary>
        /// Whether the database provides the flush data options stored procedure
        /// </summary>
        /// <returns></returns>
        public bool SupportsLiteBackup()
        {
            return DataManagerBC.Instance.SupportsSproc(_sqlConnectionString, _sprocGetFlushDataOptions);
        }

        /// <summary>
        /// Gets all the flush data options
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LiteBackupOption> GetLiteBackupOptions()
        {
            var collection = new List<LiteBackupOption>();
            // When the procedure is absent the reader is never run, so callers get an empty list
            // instead of a database error.
            if (SupportsLiteBackup())
            {
                DatabaseHelper.ExecuteReader(CommandType.StoredProcedure, _sqlConnectionString, _sprocGetFlushDataOptions,
                                             reader

                    =>
                                             {
                                                 while (reader.Read())
                                                 {
                                                     int dependencyTypes = reader.GetInt16(reader.GetOrdinal("DependencyTypes"));
                                                     // Enum.IsDefined accepts only values that equal a
                                                     // declared member, so an undeclared number, such as
                                                     // a flag combination with no named member, becomes
                                                     // None.
                                                     LiteBackupDependencyType sqlDependencyTypes = Enum.IsDefined(typeof(LiteBackupDependencyType), dependencyTypes)
                                                                                   ? (LiteBackupDependencyType)dependencyTypes
                                                                                   : LiteBackupDependencyType.None;
                                                     collection.Add(new LiteBackupOption
                                                                    {
                                                                        Feature = reader.GetString(reader.GetOrdinal("Feature")),
                                                                        UserDescription = reader.GetString(reader.GetOrdinal("UserDescription")),
                                                                        DependencyTypes = sqlDependencyTypes,
                                                                        StoredProcedure = reader.GetString(reader.GetOrdinal("SprocName"))
                                                                    });
                                                 }
                                             });
            }

            // Empty when the procedure is unsupported or returned no rows.
            return collection;
        }

        public List<UserObjectSimple> GetUsersAll()
        {
            var collection = new List<UserObjectSimple>();

            // Unlike GetLiteBackupOptions there is no support check, so a database lacking this
            // procedure makes the helper call fail.
            DatabaseHelper.ExecuteReader(CommandType.StoredProcedure, _sqlConnectionString, _sprocGetUsers,
                                         reader

                => { while (reader.Read())
                     {
                         Guid userId = reader.GetGuid(reader.GetOrdinal("UsersId"));
                         string userName = reader.GetString(reader.GetOrdinal("UserName"));

                         collection.Add(new UserObjectSimple(userId, userName));
                     } });

            return collection;
        }

        /// <summary>
        /// Based on flush option, perform the appropriate stored procedure.
        /// </summary>
        /// <param name="dbpi">The flush data options to perform</param>
        /// <param name="errMessage">If any error occurred, the error message</param>
        /// <returns>true if performed successfuly; false for everything else.</returns>
        public bool PerformLiteBackupOption(DatabasePropertyInfo dbpi,
                                            out string errMessage)
        {
            // The null-conditional makes a null dbpi and a null option throw the same exception,
            // both named after dbpi.
            if (dbpi?.LiteBackupOption is null)
            {
                throw new ArgumentNullException(nameof(dbpi));
            }

            var flushType = dbpi.LiteBackupOption;

            // The user's name and id are forwarded, but the id is only sent to the procedure when
            // the option's dependencies include UserId.
            return PerformLiteBackupOption(flushType, dbpi.LiteBackupUser.UserName, dbpi.LiteBackupUser.UserId, out errMessage);
        }

        public bool PerformScheduledLiteBackup(ScheduledBackup backup,
                                               out string errMessage)
        {
            IEnumerable<LiteBackupOption> flushOptions = GetLiteBackupOptions();
            // Matching is an exact, case-sensitive string comparison on Feature, and with
            // duplicate features the first row wins.
            var flushType = flushOptions.FirstOrDefault(x => x.Feature.Equals(backup.SelectedBackupFeature));
            // A feature that no longer exists is logged and reported as success with an empty
            // message, so the scheduled run is skipped without counting as a failure.
            if (flushType is null)
            {
                string msg = $"Light backup: {backup.SelectedBackupFeature} is no longer available. Skipping this backup.";
                ConsoleUtils.WriteToLogOrConsole(msg, LogLevel.Info);
                errMessage = string.Empty;
                return true;
            }

            // Scheduled runs carry no user, so an empty name is logged and Guid.Empty is what the
            // procedure receives if the option needs a user id.
            return PerformLiteBackupOption(flushType, string.Empty, Guid.Empty, out errMessage);
        }

        private bool PerformLiteBackupOption(LiteBackupOption option,
                                             string userName,
                                             Guid userId,
                                             out string errMessage)
        {
            errMessage = string.Empty;
            // This flag controls both the extra text in the log line and whether the
            // @LormeNixUserID parameter is added.
            bool isUserIdNeeded = option.DependencyTypes.HasFlag(LiteBackupDependencyType.UserId);

            string feedback = $"Light backup: Performing {option.Feature}";
            if (isUserIdNeeded)
            {
                feedback += $" preserving user {userName}";
            }

            feedback += " ...";
            ConsoleUtils.WriteToLogOrConsole(feedback, LogLevel.Info);

            // Created outside the lambda so its Value can be read after the command finishes; 4000
            // is the largest fixed NVarChar size.
            var errMsgParam = new SqlParameter("@ErrMessage", SqlDbType.NVarChar, 4000) { Direction = ParameterDirection.Output };
            bool isCompleted = DatabaseHelper.ExecuteNonQuery(CommandType.StoredProcedure, _sqlConnectionString, option.StoredProcedure,
                                                              0,
                                                              cmd =>
                                                              {
                                                                  if (isUserIdNeeded)
                                                                  {
                                                                      cmd.Parameters.Add("@LormeNixUserID", SqlDbType.UniqueIdentifier).Value = userId;
                                                                  }

                                                                  cmd.Parameters.Add(errMsgParam);
                                                              },
                                                              true);
            // A procedure that never sets the output leaves DBNull in Value, which the as-cast
            // turns into null.
            errMessage = errMsgParam.Value as string;
            // Success needs both a successful execution and a blank message; any text in
            // @ErrMessage counts as failure even when the call itself succeeded.
            isCompleted = isCompleted && string.IsNullOrWhiteSpace(errMessage);

            if (isCompleted)
            {
                // The maintenance result replaces the overall result, so a failed shrink makes the
                // whole backup report false.
                isCompleted = RunDBMaintenance();
            }

            return isCompleted;
        }


        /// <summary>
        /// Runs set of script to reduce size of .MDF and .LDF files
        /// </summary>
        /// <returns></returns>
        private bool RunDBMaintenance()
        {
            ConsoleUtils.WriteToLogOrConsole("Light backup: Running maintenance script ...", LogLevel.Info);

            // DB_NAME() targets the database of the current connection and type 1 in
            // sys.database_files selects the log file; with several log files the variable ends up
            // holding only one of them. TRUNCATEONLY releases free space at the end of the log
            // without moving pages.
            string dbMaintenance = $@"
            DECLARE @DBName nvarchar(128), @LogName nvarchar(128);
            SELECT @DBName = DB_NAME();
            SELECT @LogName = [name] FROM [sys].[database_files] WHERE [type] = 1;
            DBCC Shrinkdatabase(@DBName);
            DBCC SHRINKFILE(@LogName, 0, TRUNCATEONLY);";

            return DatabaseHelper.ExecuteNonQuery(CommandType.Text, _sqlConnectionString, dbMaintenance, timeout: 0);
        }

        /// <summary>
        /// Removes the database created temporarily and deletes the data files created.
        /// </summary>
        /// <param name="tempFilePath">Temporary File path</param>
        public void DeleteTempArtifacts(string tempFilePath)
        {
            ConsoleUtils.WriteToLogOrConsole("Light backup: Cleaning up artifacts ...", LogLevel.Info);

            var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(_sqlConnectionString);
            // Doubling each closing bracket keeps the name inside the bracketed identifier below,
            // e.g. a]b becomes [a]]b].
            var dbName = sqlConnectionStringBuilder.InitialCatalog.Replace("]", "]]");

            // Single-user mode with rollback immediate disconnects other sessions and rolls back
            // their work, since DROP DATABASE fails while other connections are open; USE master
            // moves this session off the database before dropping it.
            var dropDB = $@"
            ALTER DATABASE [{dbName}]
            SET single_user with rollback immediate;

            USE master;
            DROP DATABASE [{dbName}];";

            // The drop runs from master because a session cannot drop the database it is using;
            // dbName was captured before this change.
            sqlConnectionStringBuilder.InitialCatalog = "master";

            DatabaseHelper.ExecuteNonQuery(CommandType.Text, sqlConnectionStringBuilder.ConnectionString, dropDB);

            // The file deletion gets the master-targeted builder, since the original database no
            // longer exists at this point.
            DatabaseHelper.DeleteFile(sqlConnectionStringBuilder, tempFilePath);
        }

        #endregion Public Methods
    }
}
