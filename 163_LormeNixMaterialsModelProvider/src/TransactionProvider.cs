namespace LormeNix.Materials.ModelProvider
{
    using Materials.Model;
    using System;
    using System.Data.SqlClient;

    /// <summary>
    /// Provides an abstraction between the Materials application and the
    /// <see cref="System.Data.SqlClient.SqlTransaction"/> used by the application.
    /// </summary>
    /// <remarks>
    /// Use this object when you wish to perform several actions in a single transaction.
    /// Developers need only construct/initialize the object, perform all actions and then
    /// immediately call <see cref="IDisposable.Dispose"/> -- if the changes should be committed
    /// then call <see cref="Commit"/> prior to disposing.
    /// </remarks>
    internal sealed class TransactionProvider : ITransactionProvider, IDisposable
    {
        #region Fields

        private readonly Connection _connection;
        private readonly SqlConnection _sqlConnection;
        private readonly SqlTransaction _sqlTransaction;

        /// <summary>
        /// Stays false until Commit succeeds. If Commit throws, Dispose still tries to roll back.
        /// </summary>
        private bool _changesHaveBeenCommitted;

        #endregion

        #region Properties

        internal Connection Connection
        {
            get { return _connection; }
        }

        internal SqlConnection SqlConnection
        {
            get { return _sqlConnection; }
        }

        internal SqlTransaction SqlTransaction
        {
            get { return _sqlTransaction; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connection">The active <see cref="Connection"/>.</param>
        /// <remarks>Begins the underlying <see cref="System.Data.SqlClient.SqlTransaction"/> object.</remarks>
        internal TransactionProvider(Connection connection)
        {
            _connection = connection ?? throw new ArgumentNullException("connection");

            // Opens a dedicated connection. The transaction owns it until Dispose, and every
            // handle made from this transaction reuses it.
            _sqlConnection = connection.CreateSqlConn();
            _sqlTransaction = _sqlConnection.BeginTransaction();
        }

        #endregion

        #region Operations

        public Connection.Handle CreateHandle()
        {
            // The handle shares this transaction's connection, so disposing the handle leaves the
            // connection open.
            return _connection.CreateHandle(this);
        }

        /// <summary>
        /// Commits the pending database changes.
        /// </summary>
        public void Commit()
        {
            _sqlTransaction.Commit();
            // Set only after Commit returns, so a failed commit is still rolled back on Dispose.
            _changesHaveBeenCommitted = true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the reciever and associated resources.  If the reciever
        /// changes have not been committed, then all pending changes will
        /// be rolled-back.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // If changes have not be committed, then toss them.
                if (!_changesHaveBeenCommitted)
                    _sqlTransaction.Rollback();
            }
            finally
            {
                // And even though these were conditionally opened, closing when not
                // opened doesn't cause a runtime error.
                _sqlTransaction.Dispose();
                // Disposed after the transaction, because the transaction depends on this connection.
                _sqlConnection.Dispose();
            }
        }

        #endregion
    }
}
