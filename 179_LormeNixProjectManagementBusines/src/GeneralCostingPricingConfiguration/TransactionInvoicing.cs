using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Class representing an Invoicing directly associated with an OrderTransaction.
    /// </summary>
    [Serializable]
    public sealed class TransactionInvoicing : Invoicing
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionInvoicing"/> class.
        /// </summary>
        public TransactionInvoicing() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionInvoicing"/> class.
        /// </summary>
        /// <param name="transactionId">The transaction id.</param>
        public TransactionInvoicing(Guid transactionId) : base(transactionId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionInvoicing"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="transactionId">The transaction id.</param>
        /// <param name="transactionDatabaseId">The transaction database id.</param>
        /// <param name="paidAmount">The paid amount.</param>
        /// <param name="depositAmount">The deposit amount.</param>
        /// <param name="backChargeAmount">The back charge amount.</param>
        /// <param name="netDueAmount">The net due amount.</param>
        /// <param name="taxAmount">The tax amount.</param>
        /// <param name="timestamp">The timestamp.</param>
        public TransactionInvoicing(Guid id, long databaseId, Guid transactionId, long transactionDatabaseId,
            decimal paidAmount, decimal depositAmount, decimal backChargeAmount,
            decimal netDueAmount, decimal taxAmount, SqlBinary timestamp)
            : base(id, databaseId, transactionId, transactionDatabaseId, paidAmount, depositAmount, backChargeAmount, netDueAmount, taxAmount, timestamp)
        {
        }
        #endregion
    }
}
