/*
 * Wraps one SubstitutionOrder with its Connection and applies changes by returning a new provider
 * for the updated values.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class SubstitutionOrderProvider : ISubstitutionOrderProvider
    {
        private readonly Connection _connection;
        private readonly SubstitutionOrder _substitutionOrder;

        public Guid Id => _substitutionOrder.Id;

        public Connection Connection => _connection;
        public SubstitutionOrder SubstitutionOrder => _substitutionOrder;

        public SubstitutionOrderProvider(Connection connection, SubstitutionOrder substitutionOrder)
        {
            _connection = connection;
            _substitutionOrder = substitutionOrder;
        }

        #region ISubstitutionOrderProvider Members

        public ISubstitutionOrderProvider Update(ITransactionProvider itransaction, SubstitutionOrder substitutionOrder)
        {
            // Input that Same reports as unchanged skips the database and returns this instance;
            // otherwise only the order and active flag are written, and a provider for the new
            // values is returned.
            if (_substitutionOrder.Same(substitutionOrder))
                return this;

            var transaction = (TransactionProvider)itransaction;

            SqlSubstitutionOrder.Update(transaction, this.Id, substitutionOrder);
            return new SubstitutionOrderProvider(transaction.Connection, substitutionOrder);
        }

        public void Delete(ITransactionProvider itransaction, ISubstitutionOrderProvider self)
        {
            SqlSubstitutionOrder.Delete((TransactionProvider)itransaction, this.Id);
        }

        #endregion
    }
}
