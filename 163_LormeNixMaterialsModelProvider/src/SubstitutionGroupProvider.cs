/*
 * Pairs one SubstitutionGroup with the Connection it was loaded through and exposes edits as new
 * providers instead of changing this one. Update writes only when the incoming group differs and
 * returns a provider for the new state. GetSubstitutionOrders loads the group's rules by its Id.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class SubstitutionGroupProvider : ISubstitutionGroupProvider
    {
        private readonly Connection _connection;
        private readonly SubstitutionGroup _substitutionGroup;

        public Guid Id => _substitutionGroup.Id;

        public Connection Connection => _connection;
        public SubstitutionGroup SubstitutionGroup => _substitutionGroup;

        public SubstitutionGroupProvider(Connection connection, SubstitutionGroup substitutionGroup)
        {
            _connection = connection;
            _substitutionGroup = substitutionGroup;
        }

        #region ISubstitutionGroupProvider Members

        public ISubstitutionGroupProvider Update(
            ITransactionProvider itransaction, SubstitutionGroup substitutionGroup)
        {
            // When Same reports no difference, no database call is made and this instance is
            // returned, so callers should keep whichever provider comes back.
            if (_substitutionGroup.Same(substitutionGroup))
                return this;

            var transaction = (TransactionProvider)itransaction;
            SqlSubstitutionGroup.Update(transaction, this.Id, substitutionGroup);
            // The new provider takes the transaction's Connection, while this one keeps the
            // previous group values.
            return new SubstitutionGroupProvider((transaction).Connection, substitutionGroup);
        }

        public List<ISubstitutionOrderProvider> GetSubstitutionOrders(
            ITransactionProvider transaction)
        {
            // A null transaction is passed through, letting the order query open its own
            // connection.
            return SqlSubstitutionOrder.SelectAll((TransactionProvider)transaction,
                _connection, _substitutionGroup.Id);
        }

        public ISubstitutionOrderProvider GetSubstitutionOrder(Guid idSubstitutionOrder)
        {
            throw new System.Data.DataException("NotImplementedException(TODO)");
        }

        public ISubstitutionOrderProvider Insert(ITransactionProvider itransaction, SubstitutionOrder substitutionOrder)
        {
            var transaction = (TransactionProvider)itransaction;
            SqlSubstitutionOrder.Insert(transaction, substitutionOrder);
            return new SubstitutionOrderProvider(transaction.Connection, substitutionOrder);
        }

        public void DeleteSubstitutionOrders(ITransactionProvider itransaction)
        {
            SqlSubstitutionOrder.DeleteAll((TransactionProvider)itransaction, this.Id);
        }

        #endregion
    }
}
