namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    /// <summary>
    /// Implicit values from 0; append new owners at the end.
    /// </summary>
    public enum SortOwnerType
    {
        OrderTransaction,
        Structure,
        Set,
        ComponentItem,
        IndividualItem,
        CompositeItem,
        Item,
        BandingPack,
        StructureDeliveryGroup,
        StructureProductionGroup,
        InvoiceGroup,
        ProjectDeliveryGroup,
        ProjectProductionGroup,
        SupplierGroup,
        // The owners the sort screens (part 135) name that have none above, appended; then the names they read for owners above.
        DeliveryGroup,
        Installation,
        Logistics,
        Manufacture,
        MaterialProcessingList,
        OrderChangePackage,
        Piece,
        Prod,
        ProductionGroup,
        TransactionService,
        TransportBundle,
    }
}
