using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// 
    /// Transaction Tax is used when Complex Tax Method is applied to the Transaction and represents taxes that are applied to a Transaction.
    /// Examples of such taxes include GST / HST / PST and QST.
    /// 
    public interface ITransactionTax
    {
        /// <summary>
        /// Tax entries belong to one transaction through TransactionId and TransactionDbId.
        /// </summary>
        Guid Id { get; }
        long? DatabaseId { get; set; }
        Guid TransactionId { get; set; }
        long TransactionDbId { get; set; }
        /// <summary>
        /// Rate applies from this date onward.
        /// </summary>
        DateTime EffectiveDate { get; set; }
        string TypeName { get; set; }
        /// <summary>
        /// Percent value; TaxAmount holds the computed result.
        /// </summary>
        decimal RatePercent { get; set; }
        decimal TaxAmount { get; set; }
        string TaxingAuthority { get; set; }
    }
}
