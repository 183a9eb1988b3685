namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
    // Part 182's projects controller names this transaction type by alias and uses none of its members yet.
    public enum TransactionType
    {
    }
}
