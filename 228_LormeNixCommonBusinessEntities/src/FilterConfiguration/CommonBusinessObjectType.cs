namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Defines the common business type used for determining the correct business property metadata 
    /// resulting from resulting 'sets' of properties to the correct source 'subset'
    /// </summary>
    public enum CommonBusinessObjectType
    {
        /// <summary>
        /// Negative values are the non-table sources; zero and above follow the main object types,
        /// so a value's sign separates the two groups.
        /// </summary>
        TrackingPoint = -1,
        CalendarUnit = -2,
        DeliveryGroup = -3,
        ProductionGroup = -4,
        UserDefinedField = -5,
        InvoiceGroup = -6,
        Variable = -7,
        Methods = -8, // Interpret as ExpressionBlock for UI purposes
        Facility = -9,
        SupplierGroup = -10,
        Trip = -11,
        SupplierGroupItem = -12,
        OrderTransaction = 0,
        Structure = 1,
        ProjectDeliveryGroup = 2,
        StructureDeliveryGroup = 3,
        BandingPack = 4,
        ProjectProductionGroup = 5,
        StructureProductionGroup = 6,
        Item = 7,
        Project = 8,
        TransactionService = 9,
        Set = 10,
        ProductionPack = 11,
        ProductionPackItem = 12,
        // The object types that part 119's report data names (context helper, invoice group
        // owner); appended.
        Customer = 13,
        Business = 14,
        Component = 15,
        Group = 16,
        Document = 17,
        DeliveryAddressGroup = 18,
        GroupParts = 19,
        JobGroup = 20,
        Job = 21,
        PartsInventory = 22,
        DesignedByGroup = 23,
        WorkOrderGroup = 24,
        JobSite = 25,
        // The object types that the production sort adapter (part 154) tests; appended.
        Unknown = 26,
        Taping = 27,
        None,
        // Read by the Management report data provider (part 044), appended.
        DeliveryItemBase = 29,
        Library = 30,
        StructureGroup = 31,
        StructureMetadata = 32,
        TransactionGroup = 33,
        TransactionLineItemGroup = 34,
        InvoicingItemBase = 35,
        ProductionItemBase = 36,
        Bundle = 37,
        OrderTransactionItemBase = 38,
        Entity = 39
    }
}
