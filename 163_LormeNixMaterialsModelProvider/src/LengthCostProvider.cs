/*
 * Wraps one length-cost value with the connection it was loaded on, and turns update and delete
 * requests into SqlLengthCost calls inside a transaction the caller passes in. This class never
 * reassigns its fields; Update hands back a fresh wrapper instead.
 */
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelProvider
{
    internal class LengthCostProvider : ILengthCostProvider
    {
        private Connection _connection;
        private LengthCost _materialCost;

        public Guid Id => _materialCost.Id;

        public Connection Connection => _connection;

        public LengthCost LengthCost => _materialCost;

        public LengthCostProvider(Connection connection, LengthCost materialCost)
        {
            _connection = connection;
            _materialCost = materialCost;
        }

        /// <summary>
        /// If the values match, this skips the write and returns the same wrapper. Otherwise the
        /// row is written under the current Id, and the returned wrapper reads its Id from the
        /// passed value.
        /// </summary>
        public ILengthCostProvider Update(ITransactionProvider itransaction, LengthCost materialCost)
        {
            if (_materialCost.Same(materialCost)) // Ids do not matter when testing sameness
                return this;

            var transaction = (TransactionProvider)itransaction;
            
            SqlLengthCost.Update(transaction, Id, materialCost);

            return new LengthCostProvider(transaction.Connection, materialCost);
        }

        public void Delete(ITransactionProvider itransaction, ILengthCostProvider self)
        {
            SqlLengthCost.Delete((TransactionProvider)itransaction, Id);
        }
    }
}
