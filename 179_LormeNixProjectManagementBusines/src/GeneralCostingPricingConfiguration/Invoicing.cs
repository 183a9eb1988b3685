using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Class representing an Invoicing.
    /// </summary>
    [Serializable]
    public abstract class Invoicing : BaseEntity, IParentId, IInvoicing
    {
        #region Private Member Variables

        private long? _ownerDbId;
        private Guid _ownerId;
        private decimal _netDueAmount;
        private decimal _backChargeAmount;
        private decimal _paidAmount;
        private decimal _depositAmount;
        private decimal _taxAmount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Invoicing"/> class.
        /// </summary>
        protected Invoicing() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Invoicing"/> class.
        /// </summary>
        /// <param name="ownerId">The owner id.</param>
        protected Invoicing(Guid ownerId)
        {
            _ownerId = ownerId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Invoicing"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <param name="ownderDbId">The ownder db id.</param>
        /// <param name="paidAmount">The paid amount.</param>
        /// <param name="depositAmount">The deposit amount.</param>
        /// <param name="backChargeAmount">The back charge amount.</param>
        /// <param name="netDueAmount">The net due amount.</param>
        /// <param name="taxAmount">The tax amount.</param>
        /// <param name="timestamp">The timestamp.</param>
        protected Invoicing(Guid id, long databaseId, Guid ownerId, long ownderDbId, decimal paidAmount, decimal depositAmount, 
            decimal backChargeAmount, decimal netDueAmount, decimal taxAmount, SqlBinary timestamp) : base(id, databaseId)
        {
            // Owner ids come from the caller; ownderDbId is the owner's database id, not this
            // invoice's.
            _databaseId = databaseId;
            _ownerDbId = ownderDbId;
            _ownerId = ownerId;
            TimeStamp = timestamp;
            _netDueAmount = netDueAmount;
            _backChargeAmount = backChargeAmount;
            _paidAmount = paidAmount;
            _depositAmount = depositAmount;
            _taxAmount = taxAmount;
        }

        #endregion

        #region Public Properties / Methods

        /// <summary>
        /// Gets or sets the owner database id.
        /// </summary>
        /// <value>The owner database id.</value>
        public long? OwnerDbId
        {
            get { return _ownerDbId; }
            set { Set(ref _ownerDbId, value, nameof(OwnerDbId)); }
        }
        /// <summary>
        /// Gets or sets the net due amount, after all previous payments, deposits and back charges have been applied.
        /// </summary>
        public decimal NetDueAmount
        {
            get { return _netDueAmount; }
            set { Set(ref _netDueAmount, value, nameof(NetDueAmount)); }
        }

        /// <summary>
        /// Gets or sets the amount of the back charge
        /// </summary>
        public decimal BackChargeAmount
        {
            get { return _backChargeAmount; }
            set { Set(ref _backChargeAmount, value, nameof(BackChargeAmount)); }
        }

        /// <summary>
        /// Gets or sets the amount already paid against the invoice
        /// </summary>
        public decimal PaidAmount
        {
            get { return _paidAmount; }
            set { Set(ref _paidAmount, value, nameof(PaidAmount)); }
        }

        /// <summary>
        /// Gets or sets the amount paid as a deposit against the invoice.
        /// </summary>
        public decimal DepositAmount
        {
            get { return _depositAmount; }
            set { Set(ref _depositAmount, value, nameof(DepositAmount)); }
        }

        /// <summary>
        /// Gets or sets the amount of tax applied to the invoice.
        /// </summary>
        public decimal TaxAmount
        {
            get { return _taxAmount; }
            set { Set(ref _taxAmount, value, nameof(TaxAmount)); }
        }

        /// <summary>
        /// Gets the Parent ID.
        /// </summary>
        /// <value>The Parent Id.</value>
        public Guid ParentId
        {
            // The owner is either a group or an order transaction, depending on the subclass.
            get { return _ownerId; }
        }

        /// <summary>
        /// Updates the net due.
        /// </summary>
        /// <param name="totalContractPriceWithDelivery">Total contract price with delivery.</param>
        public void UpdateNetDueAmount(decimal totalContractPriceWithDelivery)
        {
            // Example: a price of 1000 with tax 80, paid 300, deposit 200 and back charge 50 gives
            // a net due of 1000 + 80 - 300 - 200 - 50 = 530. The result can be negative when
            // payments exceed the total.
            NetDueAmount = totalContractPriceWithDelivery + TaxAmount - PaidAmount - DepositAmount - BackChargeAmount;
        }

        #endregion
    }
}
