namespace LormeNix.Materials.ModelProvider
{
    using System;
    using System.Data.SqlClient;

    /// <summary>
    /// Provides connections to, and <see cref="T:System.Data.SqlClient.SqlCommand"/>s
    /// for, a <see cref="DataProvider"/> objects.
    /// </summary>
    /// <remarks>
    /// This object serves in lieu of shuffling around two variables together.  Additionally, it
    /// provides a nice clean interface for returning <see cref="Handle"/>s to use for stored
    /// procedure calls.
    /// </remarks>
    internal sealed class Connection
    {
        /// <summary>
        /// Kept for the lifetime of this object; every SqlConnection made here uses this string.
        /// </summary>
        private readonly string _connectString;
        /// <summary>
        /// Copied onto every SqlCommand made by a Handle, so one value governs all stored procedure
        /// calls through this connection.
        /// </summary>
        private readonly int _commandTimeout;

        #region Properties

        internal string ConnectString
        {
            get { return _connectString; }
        }

        /// <summary>
        /// Private because only Handle, a nested class, reads it when it builds commands.
        /// </summary>
        private int CommandTimeout
        {
            get { return _commandTimeout; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an object.
        /// </summary>
        /// <param name="connectString">The active connection string.</param>
        /// <param name="commandTimeout"></param>
        internal Connection(string connectString, int commandTimeout)
        {
            // Neither argument is checked here; a bad connection string fails only when
            // CreateSqlConn opens a connection.
            _connectString = connectString;
            _commandTimeout = commandTimeout;
        }

        #endregion

        #region Operations

        /// <summary>
        /// Create an opened <see cref="System.Data.SqlClient.SqlConnection"/> for the
        /// active <see cref="ConnectString"/> member.
        /// </summary>
        /// <returns></returns>
        /// <remarks>This method is used internally and not normally used directly.</remarks>
        internal SqlConnection CreateSqlConn()
        {
            // The connection is opened before it is returned, so callers own an open connection
            // and must dispose it. If Open throws, the connection is not returned to anyone.
            var sqlConn = new SqlConnection(_connectString);
            sqlConn.Open();
            return sqlConn;
        }

        /// <summary>
        /// Creates a <see cref="Handle"/> that can be used to create a variety of
        /// objects related to a <see cref="SqlConnection"/> and an optional
        /// <see cref="TransactionProvider"/>.
        /// </summary>
        /// <param name="transaction">
        /// Pass null to create a <see cref="SqlConnection"/> that will be disposed
        /// when the handle is disposed.  Passing non-null will create a handle that
        /// will use the same <see cref="System.Data.SqlClient.SqlConnection"/> that
        /// was used to create the <paramref name="transaction"/> object; the connection
        /// will remain open after the handle is disposed.
        /// </param>
        /// <returns>
        /// </returns>
        internal Handle CreateHandle(TransactionProvider transaction = null)
        {
            // A null transaction makes the handle open and own a new connection. A non-null one
            // makes it share the transaction's connection.
            return new Handle(this, transaction);
        }

        /// <summary>
        /// Returns a new <see cref="TransactionProvider"/> object using the active connection
        /// information associated with the receiver.
        /// </summary>
        /// <returns></returns>
        internal TransactionProvider BeginTransaction()
        {
            // Each call opens a new SqlConnection and begins a transaction on it, so two
            // transactions never share a connection.
            return new TransactionProvider(this);
        }
        #endregion

        #region Nested Classes

        /// <summary>
        /// Provides access to a <see cref="Connection"/> object to create a
        /// <see cref="SqlConnection"/> and <see cref="SqlCommand"/>.
        /// </summary>
        /// <remarks>
        /// Each object that accesses the database will have an object of this type to provide
        /// (and in some cases host) access to the database.  This consolidates the logic
        /// used to create the necessary objects in case there is an implementation change.
        /// </remarks>
        internal sealed class Handle : IDisposable
        {
            #region Fields

            /// <summary>
            /// Null when the handle owns its own connection; commands are then built with no
            /// transaction.
            /// </summary>
            private readonly TransactionProvider _transaction;
            private readonly Connection _connection;
            private readonly SqlConnection _sqlConnection;
            /// <summary>
            /// True only when this handle opened _sqlConnection itself. Dispose closes the
            /// connection only in that case, so a transaction's connection stays open for later
            /// handles.
            /// </summary>
            private readonly bool _isConnectionOwner;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the value of the member variable _connection.
            /// </summary>
            internal Connection Connection
            {
                get { return _connection; }
            }

            #endregion

            #region Construction

            internal Handle(Connection connection, TransactionProvider transaction)
            {
                _connection = connection ?? throw new ArgumentNullException("connection");

                _transaction = transaction;

                // A handle made for a transaction must reuse that transaction's connection.
                // SqlClient rejects a command whose transaction belongs to another connection.
                if (transaction == null)
                {
                    // Even though SqlCommand can open a connection, we need to control the
                    // connection objects, so we create it and toss it.
                    _sqlConnection = connection.CreateSqlConn();
                    // Marks the connection opened just above for disposal when the handle is
                    // disposed.
                    _isConnectionOwner = true;
                }
                else
                    _sqlConnection = transaction.SqlConnection;
            }
            #endregion

            #region Operations

            /// <summary>
            /// Uses the receiver's member variables to create a <see cref="SqlCommand"/>
            /// object that can be used to call <paramref name="sprocName"/>.
            /// </summary>
            /// <param name="sprocName">The name of the stored procedure to call.</param>
            /// <returns>
            /// An open <see cref="SqlConnection"/> object and an initialized <see cref="SqlCommand"/>
            /// object using the supplied <paramref name="sprocName"/> as its name.
            /// </returns>
            internal SqlCommand CreateCommand(string sprocName)
            {
                // The transaction is passed as null when there is none. When there is one it must
                // be set, because a command on a connection with a pending transaction must be
                // enlisted in that transaction.
                return new SqlCommand(sprocName, _sqlConnection, _transaction?.SqlTransaction)
                {
                    CommandType = System.Data.CommandType.StoredProcedure,
                    CommandTimeout = _connection.CommandTimeout
                };
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Disposes the handle and associated resources; will optionally close the 
            /// SqlConnection that is conditionally managed by this handle.
            /// </summary>
            void IDisposable.Dispose()
            {
                // A shared connection is left for TransactionProvider.Dispose to close, because
                // closing it here would end the transaction early.
                if (_isConnectionOwner)
                    _sqlConnection.Dispose();
            }

            #endregion
        }

        #endregion
    }
}
