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
        SupplierGroup
    }
}
