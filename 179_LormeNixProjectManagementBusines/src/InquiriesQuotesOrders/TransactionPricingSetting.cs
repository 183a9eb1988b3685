/*
 * Stores a transaction set's pricing defaults: a margin threshold percent, the margin calculation
 * method, what the threshold includes, a default markup percent and a default markup work unit
 * rate. The record is linked to its parent by a Guid and a database id. Setters raise changes
 * through the base Set helper. When the entity is copied, ResolveDependencies points the copy at
 * the remapped parent id and clears its parent database id.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;


namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Implements IParentId by reporting the owning transactions' Guid as its parent.
    /// </summary>
    [Serializable]
    public class TransactionPricingSetting : BaseEntity, IParentId, ITransactionPricingSetting
    {
        private decimal _marginThresholdPercent;

        private CalculateMarginPercentMethod _calculateMarginPercentMethod;

        private MarginThresholdPercentInclude _marginThresholdInclude;

        private decimal _defaultMarkupPercent;

        private decimal _defaultMarkupWorkUnitRate;

        /// <summary>
        /// Parent link; ParentId returns this value, and copying remaps it.
        /// </summary>
        private Guid _transactionsId;

        /// <summary>
        /// Parent's database id, reset to 0 on copies.
        /// </summary>
        private long _transactionsDbId;

        public TransactionPricingSetting()
        {
        }
        
        /// <summary>
        /// Loading constructor. It passes no database id to the base and then assigns _databaseId
        /// from transactionSettingDbId at the end, so the stored value is what remains.
        /// </summary>
        public TransactionPricingSetting(Guid id, Guid transactionsId, long transactionsDbId, decimal marginThresholdPercent, CalculateMarginPercentMethod calculateMarginPercentMethod,
        MarginThresholdPercentInclude marginThresholdInclude, decimal defaultMarkupPercent, decimal defaultMarkupWorkUnitRate, SqlBinary timeStamp, long transactionSettingDbId) : base(id, default(long?))
        {
            TimeStamp = timeStamp;
            _id = id;
            _transactionsId = transactionsId;
            _transactionsDbId = transactionsDbId;
            _marginThresholdPercent = marginThresholdPercent;
            _calculateMarginPercentMethod = calculateMarginPercentMethod;
            _marginThresholdInclude = marginThresholdInclude;
            _defaultMarkupPercent = defaultMarkupPercent;
            _defaultMarkupWorkUnitRate = defaultMarkupWorkUnitRate;
            _databaseId = transactionSettingDbId; 
        }

        public CalculateMarginPercentMethod CalculateMarginPercentMethod
        {
            get { return _calculateMarginPercentMethod; }
            set { Set(ref _calculateMarginPercentMethod, value, "CalculateMarginPercentMethod"); }
        }

        public MarginThresholdPercentInclude MarginThresholdInclude
        {
            get { return _marginThresholdInclude; }
            set { Set(ref _marginThresholdInclude, value, "MarginThresholdInclude"); }
        }

        public decimal MarginThresholdPercent
        {
            get { return _marginThresholdPercent; }
            set { Set(ref _marginThresholdPercent, value, "MarginThresholdPercent"); }
        }

        public Guid TransactionsId
        {
            get { return _transactionsId; }
            set { Set(ref _transactionsId, value, "TransactionsId"); }
        }

        public long TransactionsDbId
        {
            get { return _transactionsDbId; }
            set { Set(ref _transactionsDbId, value, "TransactionsDbId"); }
        }

        public decimal DefaultMarkupPercent
        {
            get { return _defaultMarkupPercent; }
            set { Set(ref _defaultMarkupPercent, value, "DefaultMarkupPercent"); }
        }

        public decimal DefaultMarkupWorkUnitRate
        {
            get { return _defaultMarkupWorkUnitRate; }
            set { Set(ref _defaultMarkupWorkUnitRate, value, "DefaultMarkupWorkUnitRate"); }
        }

        /// <summary>
        /// Returns ManualClone's result cast with as, so the result is null if ManualClone yields a
        /// different type.
        /// </summary>
        public override object Clone()
        {
            return ManualClone() as TransactionPricingSetting;
        }

        public Guid ParentId => _transactionsId;
        
        /// <summary>
        /// Runs the base resolution first and then relinks the copy. The parent Guid is looked up
        /// in idDictionary, so a parent missing from the dictionary makes the indexer throw. For
        /// example, if the parent A was copied as B, the copy's TransactionsId becomes B.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, System.Collections.Generic.IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            var ptCopy = (TransactionPricingSetting)copy;
            ptCopy._transactionsId = idDictionary[_transactionsId];
            // Cleared through the property setter, not the field, so the copy goes through Set
            // like any other edit.
            ptCopy.TransactionsDbId = 0;
        }
    }
}
