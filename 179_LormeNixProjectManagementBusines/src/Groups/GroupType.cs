namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Undefined is -1, so ProjectDeliveryGroup is 0 and a default-initialized value is a real
    /// group type, not Undefined.
    /// </summary>
    public enum GroupType
    {
        Undefined = -1,
        ProjectDeliveryGroup,
        StructureDeliveryGroup,
        BandingPack,
        ProjectProductionGroup,
        StructureProductionGroup,
        InvoiceGroup,
        SealGroup,
        SupplierGroup,
        ProductionPack,
        // The group kinds that the group item and sort DACs (part 117) name; appended.
        ProjectGroup,
        StructureGroup,
        DownloadGroup,
        TransactionGroup,
        Delivery,
        Design,
        // The packaging and transport containers whose group items the group item controller
        // (part 180) links to each other; appended.
        PackagingGroup,
        TransportGroup,
        // The taping groups that the production sort adapter (part 154) reads; appended.
        Taping,
        // The kinds the sort screens (part 135) name that have none above, appended; then the name they read for a kind above.
        OrderChangePackage,
        Production,
        StructureBandingPack,
        Invoice = InvoiceGroup,
        // The projects shell (part 182): its name for an unset type.
        Unknown = Undefined,
        // The projects shell's kinds with none above (its switches name them beside the kinds
        // above, so each is its own value); appended.
        ProductionSeries = 21,
        StructureDelivered,
        ShipWithStructure,
        ShipWithSet,
        ProductionSubGroup,
        ProductionNone,
        Other,
        Loading,
        ItemisedShipping,
        TaxDetail,
        Structure,
        ShippingGroup,
        Shipping,
        RechargingGroup,
        QuoteDelivery,
        Quote,
        PurchaseOrderDelivery,
        NonProductGroup,
        Job,
        InvoiceDelivery,
        InvoiceDelivered,
        CustomerQuote,
        Fabrication,
        Truss,
        Task,
        Subgroup,
        Staging,
        SpecialGroup,
        Service,
        PurchaseOrder,
        Project,
        ProductionPackaging,
        Package,
        Member,
        Loose,
        LaborGroup,
        LaborAndMaterial,
        FrameFees,
        CutSheetRelease,
        CustomerJob,
        Connector,
        Building,
        Accessory,
        // The design input groups of a structure and their packing groups, which the management
        // integration (part 153) exports to production; appended.
        DesignInputGroup,
        DesignInputPackingGroup,
        // The production sequence of a delivery group, a scheduling level whose owner the
        // scheduling screens (part 183) read as a group; appended.
        DeliveryGroupProductionSequence,
        // Read by the Management report data provider (part 044), appended.
        StructureMetaData,
        OrderTransactionGroup,
        TransactionLineItemGroup
    }

    /// <summary>
    /// Invoice group fields whose values can be edited per group.
    /// </summary>
    public enum InvoiceGroupPricingFieldType
    {
        DeliveryCost,
        DepositAmount,
        BackChargeAmount,
        PaidAmount,
        AmountPaid,
        Backcharge,
        Delivery,
        Deposit
    }

    /// <summary>
    /// None is the default, meaning no seal artifact exists.
    /// </summary>
    public enum SealArtifactStatus
    {
        None,
        Available,
        Downloaded,
    }
}
