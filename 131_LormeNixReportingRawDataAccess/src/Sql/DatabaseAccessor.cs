/*
 * Wraps an IDatabaseAccessor, forwarding command creation and execution to it while adding helpers
 * that build input parameters and turn null into DBNull. It owns the wrapped accessor: Dispose
 * disposes it and clears the reference, so any forwarded call after disposal fails.
 */
using System;
using System.Data;
using System.Data.Common;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal class DatabaseAccessor : IDatabaseAccessor, IDisposable
    {
        bool _isDisposed;
        IDatabaseAccessor _database;

        #region Constructor/Factory Method

        public DatabaseAccessor(IDatabaseAccessor database)
        {
            _isDisposed = false;
            _database = database;

            if (_database == null)
            {
                throw new ArgumentNullException("database");
            }
        }

        ~DatabaseAccessor()
        {
            Dispose(false);
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// ADO.NET providers expect DBNull.Value rather than null for a missing value, so null is
        /// translated here; both overloads do the same for a parameter found by index or by name.
        /// </summary>
        public void SetParameterValue(DbCommand command, int index, object value)
        {            
            if (value == null)
            {
                command.Parameters[index].Value = DBNull.Value;
            }
            else
            {
                command.Parameters[index].Value = value;
            }
        }

        public void SetParameterValue(DbCommand command, string name, object value)
        {            
            if (value == null)
            {
                command.Parameters[name].Value = DBNull.Value;
            }
            else
            {
                command.Parameters[name].Value = value;
            }
        }

        /// <summary>
        /// Creates an input parameter with type and nullability given explicitly, adds it and sets
        /// its value in one step, returning its index in the command's parameter collection.
        /// </summary>
        public int AddInParameter(DbCommand command, string name, DbType dataType, bool isNullable, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.DbType = dataType;
            parameter.IsNullable = isNullable;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = name;

            {
                int newIndex = command.Parameters.Add(parameter);
                SetParameterValue(command, newIndex, value);
                return newIndex;
            }
        }

        /// <summary>
        /// Takes type and nullability from the column and its formatter but sets no value. Callers
        /// keep the returned index and call SetParameterValue before each execution, which lets one
        /// command be rerun with new values.
        /// </summary>
        public int AddInParameter(DbCommand command, string name, TableColumn column)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.DbType = column.Formatter.DatabaseType;
            parameter.IsNullable = column.IsNullable;
            parameter.Direction = ParameterDirection.Input;
            parameter.ParameterName = name;

            return command.Parameters.Add(parameter);            
        }

        /// <summary>
        /// The flag makes repeated disposal a no-op. The wrapped accessor is disposed only on an
        /// explicit Dispose; from the finalizer it may already have been finalized, so only the
        /// reference is dropped.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;

                if (isDisposing && _database != null)
                {
                    _database.Dispose();
                }

                _database = null;
            }
        }

        #endregion

        #region IDatabaseAccessor Members

        public int ExecuteNonQuery(DbCommand command)
        {
            return _database.ExecuteNonQuery(command);
        }

        public object ExecuteScalar(DbCommand command)
        {
            return _database.ExecuteScalar(command);
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            return _database.ExecuteReader(command);
        }

        public DbCommand CreateCommandFromSql(string sqlQuery)
        {
            return _database.CreateCommandFromSql(sqlQuery);
        }

        #endregion

        #region IDispose Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
