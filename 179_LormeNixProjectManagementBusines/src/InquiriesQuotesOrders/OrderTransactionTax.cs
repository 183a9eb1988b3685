/*
 * Records one tax applied to an order transaction: its type, rate, amount, taxing authority and
 * effective date, plus the parent transaction's Guid and database id. RatePercent and TaxAmount
 * are stored exactly as given, and nothing here derives one from the other. Setters go through the
 * base Set helper, ParentId exposes the transaction Guid, and ResolveDependencies rewires that
 * link when the tax is copied.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]	
	public class OrderTransactionTax : BaseEntity, ITransactionTax, IParentId
	{
		#region Fields
		Guid _transactionId;
		long _transactionDbId;
		DateTime _effectiveDate;
		string _typeName;
		decimal _ratePercent;
		decimal _taxAmount;
		string _taxingAuthority;
		#endregion

		#region Constructors
		public OrderTransactionTax()
		{}

		public OrderTransactionTax(Guid id) : base(id)
		{}
		/// <summary>
		/// Chains to the id constructor, then assigns fields directly with no change notification.
		/// It sets TimeStamp and the base _databaseId last, and the database id may be null.
		/// </summary>
		public OrderTransactionTax(
			Guid id,
			long transactionDbId,
            Guid transactionId,
            DateTime effectiveDate,
            string typeName,
            decimal ratePercent,
            decimal taxAmount,
            string taxingAuthority,
			SqlBinary timeStamp,
			Nullable<long> databaseId) : this(id)
		{
			_transactionDbId = transactionDbId;
			_transactionId = transactionId;
			_effectiveDate = effectiveDate;
			_typeName = typeName;
			_ratePercent = ratePercent;
			_taxAmount = taxAmount;
			_taxingAuthority = taxingAuthority;
			TimeStamp = timeStamp;
			_databaseId = databaseId;
		}

		#endregion
		#region Properties
		public Guid TransactionId
		{
			get { return _transactionId; }
			set { Set(ref _transactionId, value, "TransactionId"); }
		}

		public long TransactionDbId
		{
			get { return _transactionDbId; }
			set { Set(ref _transactionDbId, value, "TransactionDbId"); }
		}

		public DateTime EffectiveDate
		{
			get { return _effectiveDate; }
			set { Set(ref _effectiveDate, value, "EffectiveDate"); }
		}

		public string TypeName
		{
			get { return _typeName; }
			set { Set(ref _typeName, value, "TypeName"); }
		}

		public decimal RatePercent
		{
			get { return _ratePercent; }
			set { Set(ref _ratePercent, value, "RatePercent"); }
		}

		public decimal TaxAmount
		{
			get { return _taxAmount; }
			set { Set(ref _taxAmount, value, "TaxAmount"); }
		}

		public string TaxingAuthority
		{
			get { return _taxingAuthority; }
			set { Set(ref _taxingAuthority, value, "TaxingAuthority"); }
		}

		#endregion
        #region Methods

        /// <summary>
        /// Read-only view of TransactionId for IParentId callers; it can only change through
        /// TransactionId.
        /// </summary>
        public Guid ParentId
        {
            get { return _transactionId; }
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var typedCopy = (OrderTransactionTax)copy;

            // The source transaction id must be present in the map, or the indexer throws. The
            // transaction database id is then zeroed so the copy does not keep the source's value.
            typedCopy.TransactionId = idDictionary[_transactionId];
            typedCopy.TransactionDbId = 0;
        }

        #endregion
    }
}
