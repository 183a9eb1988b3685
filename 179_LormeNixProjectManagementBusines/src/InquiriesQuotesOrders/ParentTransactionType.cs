namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Zero marks a transaction with no parent.
    /// </summary>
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
        // The name the projects controller (part 182) reads for a version of a transaction.
        VersionTransaction = Version
    }
}
