using LormeNix.Infrastructure.Entity;
using System;
using System.Data.Common;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// A synchronous connection used as a lock container for a <see cref="DbSessionLock"/>.
    /// <para>Once locked this connection cannot be used elsewhere until unlocked.</para>
    /// </summary>
    public sealed class DbLockableConnection : IDisposable
    {
        #region Properties
        /// <summary>The established and open connection.</summary>
        public DbConnection Connection => _connection;

        /// <summary>Indicates the lockable connection is in a locked state.</summary>
        public bool IsLocked => _isLocked;

        /// <inheritdoc cref="DbSessionLock.Resource"/>
        public string Resource => _sessionLock.Resource;

        /// <inheritdoc cref="DbSessionLock.Timeout"/>
        public int Timeout => _sessionLock.Timeout;

        #endregion /* Properties */

        #region Methods
        /// <summary>
        /// Factory method for creating locks.
        /// </summary>
        public static DbLockableConnection Create(IDataContext context, string resource, int timeout = -1)
        {
            if (context == null) { throw new ArgumentNullException(nameof(context)); }
            if (string.IsNullOrWhiteSpace(resource)) { throw new ArgumentNullException(nameof(resource)); }

            // Returns null when the factory yields no database or no connection, so callers must
            // check before use.
            DbLockableConnection result = null;

            var db = DatabaseFactoryWrapper.CreateDatabase(context);
            if (db != null)
            {
                var connection = db.CreateConnection();
                if (connection != null)
                {
                    // The connection is opened here because the session lock lives only as long as
                    // this open connection.
                    try
                    {
                        connection.Open();

                        result = new DbLockableConnection(connection, resource, timeout);
                    }
                    catch
                    {
                        connection.Dispose();
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Attempt to lock the resource.
        /// </summary>
        public bool TryLock(out DbLockResult result)
        {
            if (_connection != null)
            {
                // Re-locking an already held lock reports ImmediateSuccess without issuing a
                // second sp_getapplock, so the lock is not taken twice.
                if (_isLocked) // No deadlock if called multiple times.
                {
                    result = DbLockResult.ImmediateSuccess;
                }
                else
                {
                    _isLocked = _sessionLock.TryLock(_connection, out result);
                }
            }
            else
            {
                // Reached only after Dispose has cleared the connection; the lock state stays
                // false.
                result = DbLockResult.ParameterViolation;
            }

            return _isLocked;
        }

        /// <summary>
        /// Attempt to unlock the resource.
        /// <para>If successful the <see cref="Connection"/> is again usable for any purpose.</para>
        /// </summary>
        public bool TryUnlock()
        {
            if (_isLocked)
            {
                // If the release fails the state stays locked, so a later TryUnlock or Dispose can
                // retry.
                _isLocked = !_sessionLock.TryUnlock(_connection);
            }
            return !_isLocked;
        }

        /// <summary>
        /// Destroys the connection, including releasing it from its locked state if applicable.
        /// </summary>
        public void Dispose()
        {
            if (_connection != null)
            {
                // Releases the lock before closing; closing alone also drops a session lock, but
                // releasing first keeps the state consistent.
                TryUnlock();
                // Forced false even if the release failed, since the connection is about to be
                // destroyed.
                _isLocked = false;
                _connection.Dispose();
                _connection = null;
            }
        }
        #endregion /* Methods */

        #region Private
        /// <summary>
        /// Private constructor to hide the default public constructor.
        /// </summary>
        private DbLockableConnection(DbConnection connection, string resource, int timeout = -1)
        {
            // Always exclusive; a shared mode needs a DbSessionLock used directly.
            _sessionLock = new DbSessionLock(resource, DbLockMode.Exclusive, timeout);
            _connection = connection;
        }

        /// <summary>The connection.</summary>
        private DbConnection _connection;
        /// <summary>The session lock.</summary>
        private readonly DbSessionLock _sessionLock;
        /// <summary>The lock state.</summary>
        private bool _isLocked;
        #endregion /* Private */
    }
}
