/*
 * Helpers that run one SqlCommand per call against SQL Server, plus file delete and move
 * operations that act only when the server instance is local. Each Execute method checks its
 * arguments and then hands a lambda to WithCommand. WithCommand opens a fresh connection, builds
 * the command and optionally wraps it in a transaction. Afterwards it closes the connection and
 * clears its pool whether the call succeeded or failed. Failures are either rethrown or passed to
 * DataManagerBC.Instance.HandleException, with false returned; only ExecuteNonQuery lets the
 * caller pick throwing or a transaction.
 */
using LormeNix.Configuration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using System;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.DataManager
{
    internal static class DatabaseHelper
    {
        /// <summary>
        /// Returns true on success and false when an exception was handled; with throwOnFailure
        /// set, exceptions propagate instead of returning false.
        /// </summary>
        public static bool ExecuteNonQuery(CommandType commandType, string connectionString, string sqlStatement, int? timeout = null, Action<SqlCommand> customizeCommand = null, bool useTransaction = false, bool throwOnFailure = false)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                // An empty string is rejected with the same ArgumentNullException as null.
                throw new ArgumentNullException(nameof(connectionString));
            }

            if (string.IsNullOrEmpty(sqlStatement))
            {
                throw new ArgumentException("SQL Statement has to have a body", nameof(sqlStatement));
            }

            return WithCommand(commandType, connectionString, sqlStatement, useTransaction, throwOnFailure, cmd =>
            {
                CustomizeCommand(cmd, timeout, customizeCommand);

                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Runs without a transaction and never rethrows database errors, so a null result can mean
        /// either no rows or a handled failure.
        /// </summary>
        public static object ExecuteScalar(CommandType commandType, string connectionString, string sqlStatement, int? timeout = null, Action<SqlCommand> customizeCommand = null)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }

            if (string.IsNullOrEmpty(sqlStatement))
            {
                throw new ArgumentException("SQL Statement has to have a body", nameof(sqlStatement));
            }

            object result = null;

            WithCommand(commandType, connectionString, sqlStatement, false, false, cmd =>
            {
                CustomizeCommand(cmd, timeout, customizeCommand);

                result = cmd.ExecuteScalar();
            });

            return result;
        }

        public static bool ExecuteReader(CommandType commandType, string connectionString, string sqlStatement, Action<IDataReader> dataReaderMethod, int? timeout = null, Action<SqlCommand> customizeCommand = null)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }

            if (string.IsNullOrEmpty(sqlStatement))
            {
                throw new ArgumentException("SQL Statement has to have a body", nameof(sqlStatement));
            }

            if (dataReaderMethod == null)
            {
                throw new ArgumentNullException(nameof(dataReaderMethod));
            }

            return WithCommand(commandType, connectionString, sqlStatement, false, false, cmd =>
            {
                CustomizeCommand(cmd, timeout, customizeCommand);
                // The reader is disposed before WithCommand closes the connection.
                using (var reader = cmd.ExecuteReader())
                {
                    dataReaderMethod(reader);
                    // Runs after the callback returns and before the reader is disposed.
                    DACHelper.FlushReader(reader);
                }
            });
        }

        public static string GetConfiguredConnectionString(bool usePrimaryDB)
        {
            // true selects the DBDefault configuration key, false selects DBSecondary.
            string key = usePrimaryDB ? Keys.DBDefault : Keys.DBSecondary;
            return ConfigLibrary.GetCurrentConfigurationData(key);
        }

        public static void Cleanup(string connectionString)
        {
            // The connection is never opened; it only identifies the pool for this connection
            // string so ClearPool can empty it.
            using (var connection = new SqlConnection(connectionString))
            {
                SqlConnection.ClearPool(connection);
            }
        }

        private static void CustomizeCommand(SqlCommand cmd, int? timeout, Action<SqlCommand> customizeCommand)
        {
            // A null timeout leaves the SqlCommand default of 30 seconds in place.
            if (timeout != null)
            {
                cmd.CommandTimeout = timeout.Value;
            }

            // Runs after the timeout is applied, so the callback can override it or add
            // parameters.
            customizeCommand?.Invoke(cmd);
        }

        private static bool WithCommand(CommandType commandType, string connectionString, string commandString, bool useTransaction, bool throwOnFailure, Action<SqlCommand> action)
        {
            var result = true;

            SqlConnection connection = null;

            try
            {
                connection = new SqlConnection(connectionString);
                connection.Open();

                using (var cmd = new SqlCommand(commandString, connection) { CommandType = commandType })
                {
                    SqlTransaction transaction = null;
                    try
                    {
                        if (useTransaction)
                        {
                            // The transaction is given the name "DataManager".
                            transaction = connection.BeginTransaction("DataManager");
                            cmd.Transaction = transaction;
                        }

                        action(cmd);

                        if (transaction != null)
                        {
                            try
                            {
                                // If the commit fails, the transaction is rolled back and the
                                // error rethrown to the outer catch, where throwOnFailure decides
                                // its fate.
                                transaction.Commit();
                            }
                            catch
                            {
                                transaction.Rollback();
                                throw;
                            }
                        }
                    }
                    finally
                    {
                        // When the action itself throws, no commit happens and disposing the
                        // uncommitted SqlTransaction rolls it back.
                        transaction?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                if (throwOnFailure)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }

                // The exception is handed to the business component only on this non-throwing
                // path.
                result = false;
                DataManagerBC.Instance.HandleException(ex);
            }
            finally
            {
                // Connection is null only if the SqlConnection constructor threw, for example on a
                // malformed connection string.
                if (connection != null)
                {
                    connection.Close();
                    // The pool is cleared on every call, so no pooled connection outlives a helper
                    // call and each call opens a new physical connection.
                    SqlConnection.ClearPool(connection);
                }
            }

            return result;
        }

        /// <summary>
        /// Does nothing when the server is not local; any error from the delete is swallowed.
        /// </summary>
        public static void DeleteFile(SqlConnectionStringBuilder connBuilder, string filePath)
        {
            var isLocalServer = SqlHelper.IsSQLServerInstanceLocal(connBuilder.DataSource);
            if (isLocalServer)
            {
                try
                {
                    System.IO.File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Unlike DeleteFile, errors propagate; File.Move throws if the source is missing or the
        /// destination file already exists.
        /// </summary>
        public static void MoveFile(SqlConnectionStringBuilder connBuilder, string sourceFilePath, string destFilePath)
        {
            var isLocalServer = SqlHelper.IsSQLServerInstanceLocal(connBuilder.DataSource);
            if (isLocalServer)
            {
                // Get the destination directory
                string destDir = System.IO.Path.GetDirectoryName(destFilePath);

                // Check If destination directory exists, if not, create it
                if (!System.IO.Directory.Exists(destDir))
                {
                    System.IO.Directory.CreateDirectory(destDir);
                }

                System.IO.File.Move(sourceFilePath, destFilePath);
            }
        }
    }
}
