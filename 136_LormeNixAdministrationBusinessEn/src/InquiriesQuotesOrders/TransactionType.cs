namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
    // Part 182's projects controller names this transaction type by alias; its tract ribbon
    // compares a project category's item type with it, so each member holds the number of its
    // ApplicationSelectionListItemType project category (ProjectCategoryTractMaster,
    // ProjectCategoryTractQuote, ProjectCategoryTractRelease).
    public enum TransactionType
    {
        TractMasterTransactionType = 242,
        TractQuoteTransactionType = 243,
        ReleaseTransactionType = 244
    }
}
