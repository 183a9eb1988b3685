/*
 * Lists the display modes of the pricing details table and the user contexts the UI can be in. The
 * contexts are mostly container and group pairs at structure, transaction and project level.
 */
namespace LormeNix.Projects.UI.Shared
{
    public enum PricingDetailsTableMode
    {
        Undefined,
        GroupingLevelOT,
        GroupingLevelStructure,
        GroupingLevelSet,
        Item,
        TractQuote
    }

    /// <summary>
    /// Members are numbered by position from zero, for example EmptyProjectContext is 0 and
    /// ProjectContext is 1. Inserting or reordering members therefore changes every stored or
    /// compared numeric value after that point.
    /// </summary>
    public enum UserContextEnum
    {
        EmptyProjectContext,
        ProjectContext,
        OrderTransactionContext,
        StructureContext,
        SetContext,
        ItemContext,
        StructureDeliveryContainer,
        StructureDeliveryGroupContext,
        BandingPackContainerContext,
        BandingPackContext,
        StructureProductionContainer,
        StructureProductionGroupContext,
        TransactionInvoiceGroupsContainer,
        TransactionInvoiceGroupContext,
        TransactionSupplierGroupsContainer,
        TransactionSupplierGroupContext,
        ProjectDeliveryContainer,
        ProjectDeliveryGroupContext,
        ProjectProductionContainer,
        ProjectProductionGroupContext
    }
}
