/*
 * Wraps one Business record together with the connection it came from, so callers can move down
 * the hierarchy. GetBlock builds a provider for the business's block without querying, and
 * GetFacilities loads facility providers through SqlFacility, keyed by the business id.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal sealed class BusinessProvider : IBusinessProvider
    {
        private readonly Connection _connection;
        private readonly Business _business;

        #region IProvider Implementation

        public Guid Id
        {
            get { return _business.Id; }
        }

        #endregion

        #region IBusinessProvider Implementation

        public Connection Connection
        {
            get { return _connection; }
        }

        public Business Business
        {
            get { return _business; }
        }

        public BusinessProvider(Connection connection, Business business)
        {
            _connection = connection;
            _business = business;
        }

        public IBlockProvider GetBlock()
        {
            //-- Serve-up a block if we have one, else serve-up null

            if (_business.BlockId == Guid.Empty)
            {
                return null;
            }
            // The Block is built from the id alone and no row is read, so an id with no matching
            // row still yields a provider.
            return new BlockProvider(_connection, new Block(_business.BlockId));
        }

        public List<IFacilityProvider> GetFacilities(ITransactionProvider transaction)
        {
            // Passes the business id field directly, the same value Id returns.
            return SqlFacility.SelectAll((TransactionProvider)transaction, _connection, this._business.Id);
        }

        #endregion
    }
}
