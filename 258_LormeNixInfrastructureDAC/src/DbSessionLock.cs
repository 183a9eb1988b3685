using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// <para>Wraps the SqlServer session lock API. While a connection is open to acquire and release the lock, the session lock
    /// remains enforced on the connection. If the connection is closed before releasing the lock, the lock no longer applies.</para>
    /// <remarks>For more see
    /// <see href="https://docs.microsoft.com/en-us/sql/relational-databases/system-stored-procedures/sp-getapplock-transact-sql"/>.
    /// </remarks>
    /// </summary>
    public sealed class DbSessionLock
    {
        /// <param name="resource">A descriptive name for the locked entity that defines the resource locking scope.</param>
        /// <param name="lockMode">Indicates the lock mode, normally exclusive.</param>
        public DbSessionLock(string resource, DbLockMode lockMode, int timeout = -1)
        {
            if (string.IsNullOrWhiteSpace(resource)) { throw new ArgumentNullException(nameof(resource)); }

            _resource = resource;
            _mode = lockMode;
            _timeout = timeout;
        }

        /// <summary>A descriptive name for the locked entity that defines the resource locking scope.</summary>
        public string Resource => _resource;
        /// <summary>Indicates the lock mode, normally exclusive.</summary>
        public DbLockMode Mode => _mode;
        /// <summary>If non-negative, overrides the default lock timeout for session locks.</summary>
        public int Timeout => _timeout;

        /// <summary>
        /// Issues the sql command to place a lock associated with the given session object.
        /// </summary>
        /// <param name="connection"><see cref="SqlConnection"><see cref="SqlConnection.InfoMessage"/></see> can be used to trap any message issued by SqlServer.
        /// </param>
        /// <param name="result">The sql server lock result.</param>
        public bool TryLock(DbConnection connection, out DbLockResult result)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "sp_getapplock";
                // Zero means wait indefinitely, leaving the wait limit to the @LockTimeout
                // parameter instead of the client command timeout.
                command.CommandTimeout = 0; // Applock commands do not time out.

                DACHelper.AddCommandParameter(command, "@Resource", DbType.String, _resource);
                DACHelper.AddCommandParameter(command, "@LockMode", DbType.String, _mode.ToString());
                // Session ownership ties the lock to the connection rather than a transaction, so
                // it outlives individual commands.
                DACHelper.AddCommandParameter(command, "@LockOwner", DbType.String, "Session");

                // A negative timeout omits the parameter so the server default applies; 0 makes
                // the request fail at once if the lock is held.
                if (_timeout >= 0)
                {
                    DACHelper.AddCommandParameter(command, "@LockTimeout", DbType.Int32, _timeout);
                }

                var returnValue = new SqlParameter // For the return value of the stored procedure.
                {
                    ParameterName = "ReturnValue",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.ReturnValue,
                };
                command.Parameters.Add(returnValue);

                command.ExecuteNonQuery();

                // The return code maps straight onto DbLockResult, so the enum values must match
                // the procedure's codes.
                result = (DbLockResult)returnValue.Value;

                // 0 and 1 are success; -1, -2, -3 and -999 are failures.
                return (int)result >= 0;
            }
        }

        /// <summary>
        /// Issues the sql command to release a lock associated with the given session object.
        /// </summary>
        public bool TryUnlock(DbConnection connection)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "sp_releaseapplock";

                DACHelper.AddCommandParameter(command, "@Resource", DbType.String, _resource);
                DACHelper.AddCommandParameter(command, "@LockOwner", DbType.String, "Session");

                var returnValue = new SqlParameter // For the return value of the stored procedure.
                {
                    ParameterName = "ReturnValue",
                    SqlDbType = SqlDbType.Int,
                    Direction = ParameterDirection.ReturnValue,
                };
                command.Parameters.Add(returnValue);

                command.ExecuteNonQuery();

                // A negative code, for example when the lock is not held, yields false instead of
                // throwing.
                return (int)returnValue.Value >= 0;
            }
        }

        /// <summary>The resource to lock in compliance with interprocess locking conventions.</summary>
        private readonly string _resource;
        /// <summary>Lock mode.</summary>
        private readonly DbLockMode _mode;
        /// <summary>Lock timeout, if non-negative, overrides the session lock timeout.</summary>
        private readonly int _timeout;
    }
}
