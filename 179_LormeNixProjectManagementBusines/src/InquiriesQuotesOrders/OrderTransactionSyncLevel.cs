/*
 * Names each part of an order transaction that can be synchronized, with explicit values 0 to 21.
 * The hierarchy from transaction down to piece comes first, then pricing and attached records such
 * as taxes, formulas and invoicing.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public enum OrderTransactionSyncLevel
    {
        OrderTransaction = 0,
        Structure = 1,
        Set = 2,
        Item = 3,
        Piece = 4,
        Pricing = 5,
        TransactionService = 6,
        ItemCostBreakDown = 7,
        SchedulingUnit = 8,
        FramingModelReference = 9,
        ItemsAssociation = 10,
        UserDefinedValue = 11,
        JobsiteInfo = 12,
        PurchaseOrderNumber = 13,
        AssignedContact = 14,
        OrderTransactionCompany = 15,
        DeliveryCostCalculation = 16,
        OrderTransactionTax = 17,
        Formula = 18,
        CompositeItemProperty = 19,
        ProductProperty = 20,
        TransactionInvoicing = 21
    }
}
