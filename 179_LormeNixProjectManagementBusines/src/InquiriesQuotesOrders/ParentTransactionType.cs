/*
 * Kind of a transaction's parent: NoParent 0, HistoricTransaction 1 and TractQuoteTransaction 2,
 * then Estimate onward from 3 to Version at 11.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public enum ParentTransactionType
    {
        NoParent = 0,
        HistoricTransaction = 1,
        TractQuoteTransaction = 2,
        Estimate,
        Parent,
        Prequalification,
        Project,
        Quote,
        SelfEntity,
        TractQuote,
        UnitPrice,
        Version,
    }
}
