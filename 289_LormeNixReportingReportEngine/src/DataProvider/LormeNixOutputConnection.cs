using System;
using System.Data;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// The connection simply stores provider, region and connection string.  This allows swapping of backends, but it's less flexible than a client-server model where the connection would connect to a running backend service (in the general case on a remote system).
    /// </summary>
    public class LormeNixOutputConnection : IDbConnection
    {
        #region Constructor

        /// <summary>
        /// A new connection starts Closed; setting ConnectionString here also works out the region.
        /// </summary>
        public LormeNixOutputConnection(string connectionString)
        {
            _state = ConnectionState.Closed;
            ConnectionString = connectionString;
        }

        #endregion

        #region Properties
        public string Region
        {
            get
            {
                return _region;
            }
        }

        public IOutputDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
        }

        public IContextManager ContextManager
        {
            get
            {
                return _contextManager;
            }
        }
        #endregion

        #region IDbConnection Members

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                // The region is cleared first, so a null string leaves no stale region and Open
                // will then refuse.
                _region = null;
                if (value != null)
                {
                    // The region is derived every time the string changes, and Open needs it to be
                    // non-null.
                    _region = DataProviderHelper.GetRegionFromConnectionString(value);
                }
                _connectionString = value;
            }
        }

        /// <summary>
        /// The LormeNix output provider does not support transactions.
        /// </summary>
        public IDbTransaction BeginTransaction()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The LormeNix output provider does not support transactions.
        /// </summary>
        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The LormeNix output provider does not support database switching.
        /// </summary>
        public void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_ChangeDatabaseNotSupported"));
        }

        /// <summary>
        /// It just sets a flag on the _connection that it can be closed.
        /// </summary>
        public void Close()
        {
            // Only the state flag changes; the loaded provider and context manager are kept and
            // reused if Open is called again.
            _state = ConnectionState.Closed;
        }

        /// <summary>
        /// Creates a LormeNix output command object.
        /// </summary>
        public IDbCommand CreateCommand()
        {
            //  Return the IDbCommand directly
            return new LormeNixOutputCommand
                {
                    Connection = this
                };
        }

        public string Database
        {
            get { return string.Empty; }
        }

        //
        // The LormeNix output provider does not require a connection timeout and does not timeout the connection.
        // 
        public int ConnectionTimeout
        {
            get
            {
                return 0;
            }
            set
            {
                // Zero is the only accepted value, which matches the getter.
                if (value != 0)
                {
                    throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_ConnectionTimeOutNotSupported"));
                }
            }
        }

        /// <summary>
        /// Opens the connection.
        /// </summary>
        public void Open()
        {
            // The region check runs before anything is loaded, so a connection string with no
            // region fails fast with no side effects.
            if (_region == null)
            {
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_NoRegionSpecified"));
            }
            try
            {
                _dataProvider = DataProviderHelper.LoadDataProvider(ConnectionString);
            }
            catch (Exception ex)
            {
                // Load failures are wrapped with a provider-specific message, and the original
                // error is kept as the inner exception.
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_NotInitialized"), ex);
            }

            try
            {
                // The provider may already be loaded when this step fails; the state then stays
                // Closed, so commands still refuse to run.
                _contextManager = DataProviderHelper.LoadContextManager(ConnectionString);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_ContextManagerNotInitialized"), ex);
            }

            // The state becomes Open only after both loads succeed, and ExecuteReader relies on
            // that.
            _state = ConnectionState.Open;
        }

        public ConnectionState State
        {
            get
            {
                return _state;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);  // true means that the Dispose function is called directly
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Disposing an open connection closes it; disposing a closed one does nothing.
            if (_state == ConnectionState.Open)
            {
                Close();
            }
        }
        #endregion

        #region Private Data
        private IOutputDataProvider _dataProvider;
        private IContextManager _contextManager;
        private string _region;
        private ConnectionState _state;
        private string _connectionString;

        #endregion
    }
}
