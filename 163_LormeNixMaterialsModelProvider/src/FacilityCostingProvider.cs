/*
 * Wraps one FacilityCosting row, identified by its own Id, and lets callers update or delete that
 * row inside a transaction. Unlike the other providers here, it keeps no connection. Update writes
 * only when the new values differ by Same. It then returns a fresh provider holding them, while
 * the current instance keeps the old values.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    internal class FacilityCostingProvider : IFacilityCostingProvider
    {
        private readonly FacilityCosting _facilityCosting;

        #region IProvider Implementation

        public Guid Id
        {
            get { return _facilityCosting.Id; }
        }

        #endregion

        #region IFacilityCostingProvider Implementation

        public FacilityCosting FacilityCosting
        {
            get { return _facilityCosting; }
        }

        public FacilityCostingProvider(FacilityCosting facilityCosting)
        {
            _facilityCosting = facilityCosting;
        }

        public IFacilityCostingProvider Update(ITransactionProvider itransaction, FacilityCosting facilityCosting)
        {
            if (_facilityCosting.Same(facilityCosting))
            {
                return this;
            }

            TransactionProvider transaction = (TransactionProvider)itransaction;
            // The row is addressed by this provider's Id, not by facilityCosting.Id, so the stored
            // key stays the same whatever id the new object carries.
            SqlFacilityCosting.Update(transaction, this.Id, facilityCosting);
            return new FacilityCostingProvider(facilityCosting);
        }

        public void Delete(ITransactionProvider itransaction, IFacilityCostingProvider self)
        {
            TransactionProvider transaction = (TransactionProvider)itransaction;
            // Deletes the row whose key is this provider's Id.
            SqlFacilityCosting.Delete(transaction, this.Id);
        }

        #endregion
    }
}
