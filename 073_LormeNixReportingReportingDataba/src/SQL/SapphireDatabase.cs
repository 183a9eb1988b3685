using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.ReportingDatabaseTool.Properties;
using LormeNix.Reporting.ReportingDatabaseTool.Runtime;

namespace LormeNix.Reporting.ReportingDatabaseTool.SQL
{
    /// <summary>
    /// Provides access to the database
    /// </summary>
    class SapphireDatabase : IDatabaseAccessor, IDisposable
    {
        /// <summary>
        /// Returns a value indicating whether we have a valid connection to the database.
        /// </summary>
        public bool IsConnected
        {
            // This is true only while the connection object exists and is open.
            get
            {
                return !_isDisposed && _connection != null && _connection.State == ConnectionState.Open;
            }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="SapphireDatabase"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public SapphireDatabase(string connectionString)
        {
            _isDisposed = false;
            _connectionString = connectionString;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        ~SapphireDatabase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Connects to the database.
        /// </summary>
        /// <returns>Returns whether the connection was successful or not.</returns>
        public bool Connect()
        {
            bool success = false;

            // Once disposed, Connect does nothing and returns false.
            if (!_isDisposed)
            {
                try
                {
                    // Open our connection
                    if (_connection != null)
                    {
                        _connection.Dispose();
                    }
                    _connection = new SqlConnection(_connectionString);
                    _connection.Open();
                    success = _connection.State == System.Data.ConnectionState.Open;
                }
                catch (System.Exception e)
                {
                    TextOutput.Instance.WriteLine(Resources.SapphireDb_ConnectionError, e.Message);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Begins the database transaction.
        /// </summary>
        /// <returns>
        /// Returns a value indicating whether we are connected to the database.
        /// </returns>
        public bool BeginTransaction()
        {
            if (IsConnected)
            {
                // Nested BeginTransaction calls share one SQL transaction and only raise the
                // count; the outermost call starts it.
                if (_transaction == null)
                {
                    // Start our transaction
                    _transaction = _connection.BeginTransaction();
                    // The count starts at 1, so one matching Commit or Rollback ends the
                    // transaction.
                    _transactionLock = 1;
                }
                else
                {
                    //It would be better if we could explore the database transaction count but I can't see a way to easily do this
                    System.Threading.Interlocked.Increment(ref _transactionLock);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Commits the database transaction.
        /// </summary>
        public void CommitTransaction()
        {
            // Only the call that brings the count to zero commits. Inner commits just decrement,
            // so one rollback at the outer level still undoes nested work.
            if (_transaction != null && System.Threading.Interlocked.Decrement(ref _transactionLock) == 0)
            {
                // Commit our transaction
                _transaction.Commit();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        /// <summary>
        /// Rolls back the database transaction.
        /// </summary>
        public void RollbackTransaction()
        {
            // An inner rollback only decrements the count, and the work stays pending until the
            // outer call commits or rolls back. Rollback errors are reported rather than thrown,
            // so cleanup continues.
            if (_transaction != null && System.Threading.Interlocked.Decrement(ref _transactionLock) == 0)
            {
                // Roll back our transaction
                try
                {
                    _transaction.Rollback();
                }
                catch (System.Exception e)
                {
                    TextOutput.Instance.WriteLine(Resources.Importer_RollbackError, e.Message);
                }
                _transaction.Dispose();
                _transaction = null;
            }
        }

        #region Releasing, disposing, freeing and resetting unmanaged resources.
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="isDisposing">
        /// <student>
        /// If the user is invoking the finalizer, managed resources should not be cleared up, because they
        /// might already have been cleaned up as explained in http://stackoverflow.com/questions/151051/when-should-i-use-gc-suppressfinalize
        /// </student>
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                // From the finalizer, the connection and transaction are left alone, since they
                // may already have been finalized.
                if (isDisposing)
                {
                    // get rid of managed resources here
                    if (_transaction != null)
                    {
                        // Disposing an uncommitted SqlTransaction rolls it back, so work still
                        // pending when the database is disposed is discarded.
                        _transaction.Dispose();
                        _transaction = null;
                    }

                    if (_connection != null)
                    {
                        _connection.Dispose();
                        _connection = null;
                    }
                }

                // get rid of unmanaged resources here
                _isDisposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Creates the command from the specified SQL command text.
        /// </summary>
        /// <param name="sqlQuery">The SQL command text.</param>
        /// <returns>Returns a command object.</returns>
        public DbCommand CreateCommandFromSql(string sqlQuery)
        {
            // This needs a prior call to Connect; before that, _connection is null.
            SqlCommand command = _connection.CreateCommand();
            command.CommandText = sqlQuery;

            // Attach any transaction
            if (_transaction != null)
            {
                command.Transaction = _transaction;
            }

            return command;
        }

        /// <summary>
        /// Executes a database command which does not return data.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        /// <returns>Returns the number of rows affected by the execution of the command.</returns>
        public int ExecuteNonQuery(DbCommand command)
        {
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Executes the database query.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>Returns a reader to the result of the command model.</returns>
        public IDataReader ExecuteReader(DbCommand command)
        {
            return command.ExecuteReader();
        }

        /// <summary>
        /// Executes the scalar query.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>
        /// Returns the first column's first value of the executed query; otherwise, <c>null</c>.
        /// </returns>
        public object ExecuteScalar(DbCommand command)
        {
            return command.ExecuteScalar();
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This runs after a full dispose, so the finalizer never runs for the object.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Field indicating whether we have been disposed or not
        /// </summary>
        bool _isDisposed;

        /// <summary>
        /// Field storing the connection string.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Field for the database connetion
        /// </summary>
        SqlConnection _connection;

        /// <summary>
        /// Field for the current database transaction
        /// </summary>
        SqlTransaction _transaction;

        /// <summary>
        /// Recursive lock count for transaction current holders
        /// </summary>
        private int _transactionLock;
    }
}
