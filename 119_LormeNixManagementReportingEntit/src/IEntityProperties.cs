/*
 * Declares the shared contracts and keys used by the reporting entities. Each small interface
 * exposes one string-keyed dictionary of extra fields, such as user-defined fields, tracking
 * points, pricing, part codes or addresses. The enums name query parameter objects, reporting data
 * sets, id kinds, tracking point kinds and postal address kinds. An entity takes on a group of
 * extra fields by implementing the matching interface, and a consumer reads or replaces the whole
 * dictionary through its get/set property. The using directives at the top import the Enums and
 * Interfaces namespaces declared further down in this same file. No enum member has an explicit
 * value, so every number comes from declaration order.
 */
using LormeNix.Management.Reporting.Entities.Enums;
using LormeNix.Management.Reporting.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Each dictionary interface here follows one pattern. Keys are field names and values are
    /// boxed objects, so readers must cast to the type they expect. The setter lets a caller swap
    /// in a whole new dictionary, and nothing in the interface stops that dictionary from being
    /// null.
    /// </summary>
    public interface IUserDefinedFields
    {
        Dictionary<string, object> UserDefinedFields { get; set; }
    }

    #region QLormeNix Data Object Specific Interfaces;

    /// <summary>
    /// Kept apart from IModelEntityProperties, so one type can expose structure model properties
    /// and model entity properties as two independent dictionaries.
    /// </summary>
    public interface IStructureModelProperties
    {
        Dictionary<string, object> StructureModelProperties { get; set; }
    }

    public interface IModelEntityProperties
    {
        Dictionary<string, object> ModelEntityProperties { get; set; }
    }

    /// <summary>
    /// Tracking point values are stored as boxed objects; the dictionary does not record which
    /// TrackingPointType each value belongs to.
    /// </summary>
    public interface ITrackingPointFields
    {
        Dictionary<string, object> TrackingPointFields { get; set; }
    }

    public interface IWoodWallComponentTypes
    {
        Dictionary<string, object> WoodWallComponentTypes { get; set; }
    }

    public interface IDesignProperties
    {
        Dictionary<string, object> DesignProperties { get; set; }
    }

    public interface ILaborWorkTypes
    {
        Dictionary<string, object> LaborWorkTypes { get; set; }
    }

    public interface IItemConfigurationsAndProperties
    {
        /// <summary>
        /// The property is named ConfigurationsAndProperties, without the Item prefix that the
        /// interface name carries, so implementers expose it under that shorter name.
        /// </summary>
        Dictionary<string, object> ConfigurationsAndProperties { get; set; }
    }



    #endregion
}

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Precursor to the creation of specialized queries in qLormeNix
    /// </summary>
    public enum QueryParameterObjectEnum
    {
        /// <summary>
        /// Numbering starts here at 0 and rises by one per member, so
        /// OrderTransactionTrackingPoints is 0 and StructureHistory is 59.
        /// </summary>
        OrderTransactionTrackingPoints,
        StructureTrackingPoints,
        InvoiceGroupTrackingPoints,
        DeliveryGroupTrackingPoints,
        BandingPackTrackingPoints,
        ProductionGroupTrackingPoints,
        ItemTrackingPoints,
        OrderTransactionLaborWorkTypes,
        StructureLaborWorkTypes,
        ComponentItemLaborWorkTypes,
        OrderTransactionUserDefinedFields,
        StructureUserDefinedFields,
        StructureDesignProperties,
        WoodWallComponentTypes,
        ItemConfigurationsAndProperties,
        /// <summary>
        /// ParameterOTCustomer is 15 here but 20 in ReportingDataSetsEnum, and
        /// ParameterOTSalesPerson is 16 here but 21 there. A shared name does not mean a shared
        /// number, so converting between the two enums must go through the name, not a numeric
        /// cast.
        /// </summary>
        ParameterOTCustomer,
        ParameterOTSalesPerson,
        ParameterOTStatus,
        CustomerAdditionalPhoneNumbers,
        ContactAdditionalPhoneNumbers,
        FacilityAdditionalPhoneNumbers,
        EmployeeAdditionalPhoneNumbers,
        BusinessAdditionalPhoneNumbers,
        CustomerAdditionalPostalAddresses,
        ContactAdditionalPostalAddresses,
        FacilityAdditionalPostalAddresses,
        EmployeeAdditionalPostalAddresses,
        BusinessAdditionalPostalAddresses,
        CustomerAdditionalBillingAddresses,
        CustomerAdditionalEmailAddresses,
        ContactAdditionalEmailAddresses,
        FacilityAdditionalEmailAddresses,
        EmployeeAdditionalEmailAddresses,
        BusinessAdditionalEmailAddresses,
        ItemModelEntityProperties,
        PartCode,
        PartCodeAndSpecialOrder,
        AggregateGhosts,
        StructureModelProperties,
        ParameterEmployeeSkills,
        InvoicePricingFields,
        ProjectUserDefinedFields,
        DeliveryGroupUserDefinedFields,
        ProductionGroupUserDefinedFields,
        InvoiceGroupUserDefinedFields,
        /// <summary>
        /// StructurePieceDetails is 45 here and 62 in ReportingDataSetsEnum;
        /// StructureComponentDetails is 46 here and 61 there.
        /// </summary>
        StructurePieceDetails,
        StructureComponentDetails,
        OrderTransactionComponentDetails,
        OrderTransactionPieceDetails,
        ParameterCompanyTypes,
        ComponentPieceGeometryDetails,
        OrderTransactionAdditionalNotes,
        OrderTransactionHistory,
        ItemUserDefinedFields,
        TransactionServiceUserDefinedFields,
        ConsolidationFields,
        ConsolidatePackagedItems,
        SupplierGroupTrackingPoints,
        SupplierGroupUserDefinedFields,
        StructureHistory,
        //Scheduling
        ParameterAllEmployees,
        /// <summary>
        /// AssignedEntitiesByCalendarName is 61, because ParameterAllEmployees just above takes 60.
        /// </summary>
        AssignedEntitiesByCalendarName,
        SchedulingDataSetStartDate,
        SchedulingDataSetEndDate,
        SchedulingDataSetCalendarName,
        SchedulingDataSetFacilityName,
        SchedulingDataSetWorkStationName,
        ProductionPackTrackingPoints,
        ProductionPackReference,
        StructureAdditionalNotes,
        // Read by the Management output data provider (044)
        TrackingPointDefinitions,
        LaborWorkTypes,
        AppliedWoodWallComponentTypes,
        ConfigurationsAndProperties,
        ModelEntityProperties,
        PartCodes,
        UserDefinedFields,
        PackageConsolidationFields,
        PackageFields,
        StructureDeliveryGroup,
        Phones,
        Addresses,
        Emails,
        TrackingPoints,
        ComponentTypes,
        PackageConsolidationValues,
        IncludePhoneTypes,
        IncludePostalAddressTypes,
        IncludeEmailAddressTypes,
        CustomPropertiesForItemConfigurationsAndProperties,
        CustomPropertiesForModelEntity,
        TrussPartCodes,
        ConsolidatedItemAggregatedGhostedItems,
        WoodWallComponentDetail,
        PropertiesOutput,
        PartCodeLookupMaterialItem,
        PartCodeLookupWebItem,
        ConsolidationMaterials,
        ConsolidationPieceGeometry,
        InvoicePricing,
        Design,
        ComponentDetails_structures,
        ComponentDetails_systems,
        Pieces_structures,
        Pieces_systems,
        ComponentPieceGeometry,
        Package,
        AssignedComponentPropertyCalendars,
        CompanyAdditionalPhoneNumber,
        CompanyAdditionalPostalAddress,
        CompanyAdditionalBillingAddress,
        CompanyAdditionalEmailAddress,
        IncludeOrderTypeHistoryData,
        IncludeOrderPackageTypeHistoryData,
        ParameterStartDate,
        ParameterEndDate,
        ParameterCalendarName,
        ParameterFacilityName,
        ParameterWorkStationName,
        ParameterProductionPackReference,
        IncludeLaborWorkTypes,
        IncludeLaborLocationIndicator,
        IncludeLaborCommentIndicator,
        IncludeBINDataFields,
        IncludeOTDataFields,
        IncludeModelEntityData,
        IncludeStructureModelData,
        IncludeOrderItemDataFields,
        IncludeItemStorageDataFields,
        IncludeShipUnitDataFields,
        IncludeDeliveryPackageDataFields,
        IncludeOrderPackageDataFields,
        IncludeDesignProperties,
        IncludeWoodWallComponentTypes,
        IncludeItemConfigurationsAndProperties,
        IncludeAdditionalTelephoneAndMobileFaxIndicator,
        IncludeAdditionalTelephoneIndicator,
        IncludeAdditionalMobileIndicator,
        IncludeAdditionalFaxIndicator,
        IncludeAdditionalPhoneNumberTypeIndicator,
        IncludePostalAndPhysicalParameter,
        IncludePostalParameter,
        IncludePhysicalParameter,
        IncludeShippingParameter,
        IncludeAlternateParameter,
        IncludeBillingParameter,
        IncludeEmailWorkIndicator,
        IncludeEmailWork2Indicator,
        IncludeEmailServiceIndicator,
        IncludeEmailAlternate1Indicator,
        IncludeEmailAlternate2Indicator,
        IncludeModelEntityPropertiesIndicator,
        IncludePartCodesIndicator,
        IncludePartEntitiesIndicator,
        IncludeAggregateGhostsIndicator,
        IncludeStructureModelPropertiesIndicator,
        IncludePricingIndicator,
        IncludePieceDetailsFg,
        IncludePieceDetailsForComponentPieceGeometryFg,
        IncludeComponentDetailsFg,
        IncludeComponentSupportPieceDetailsFg,
        IncludeComponentPieceGeometryDetailsFg,
        IncludeDeliveryPackageAdditionalNotesFg,
        IncludeOrderPackageAdditionalNotesFg,
        IncludeConsolidationFields,
        IncludePackageConsolidationFields,
        CompanyType,
        ProductionPackItem,
        ProductionPack,
        IncludeTrackingPoints,
        IncludeUserDefinedFields,
        IncludeAdditionalPhoneNumbers,
        IncludeAdditionalPostalAddresses,
        IncludeAdditionalEmailAddresses,
        /// <summary>
        /// TrackingPoint (174) and TrackingPoints (83) are separate members, as are
        /// UserDefinedField (181) and UserDefinedFields (76), so a lookup by name must match
        /// exactly.
        /// </summary>
        TrackingPoint,
        Pricing,
        LaborCostLaborWorkTypes,
        ProductionPartCodeDescriptions,
        PartAggregateSubComponentGhosts,
        PartComponentPieceGeometryDetailFields,
        LaborWorkType,
        UserDefinedField,
        AdditonalNotes,
        OrderTransactionParameters,
        Order,
        Customer,
        ComponentDetails,
        PieceDetails,
        GroupUserDefinedFields,
        ServiceItemTrackingPoint,
        ServiceItemPartCode,
        ServiceItemUserDefinedField,
        SetConsolidationField,
        StructureTrackingPoint,
        TrackingPointLaborWorkType,
        Structure,
        DesignProperties,
        StructureModelProperty,
        SystemHistory,
        CalendarAndWorkOrder,
        StructureAdditionalNote,
        /// <summary>
        /// eTrackingPointDefinition (201) and TrackingPointDefinitions (70) are distinct values
        /// despite their similar names.
        /// </summary>
        eTrackingPointDefinition,
        /// <summary>
        /// eUserDefinedFields is the last member, with value 202, which gives 203 members in all.
        /// </summary>
        eUserDefinedFields
    }

    public enum ReportingDataSetsEnum
    {
        /// <summary>
        /// Values run from Projects = 0 to Builder = 45, then continue below the note from
        /// ComponentItems = 46.
        /// </summary>
        Projects,
        OrderTransactions,
        Materials,
        ProductionGroups,
        ComponentItem,
        Roof,
        Floor,
        Wall,
        AncillaryItem,
        AllLineItems,
        DeliveryGroups,
        InvoiceGroups,
        Structures,
        ServiceItem,
        BandingPacks,
        Sets,
        Employees,
        Contacts,
        Customers,
        Facilities,
        ParameterOTCustomer,
        ParameterOTSalesPerson,
        ParameterOTStatus,
        ProductionSortedMembers,
        ProductionGroupIDs,
        Business,
        Taxation,
        Values,
        PurchaseOrderNumbers,
        ProductionSortedEntities,
        AuditTracking,
        LaborDetails,
        Bearing,
        ProductionGroupItem,
        RequestedProducts,
        ParameterEmployeeSkills,
        Company,
        ParameterCompanyTypes,
        OTReferenceHistory,
        SupplierGroups,
        Trip,
        Option,
        Scheduling,
        ProductionPack,
        ProductionPackItem,
        Builder,
        // Read by the Management output data provider (044)
        ComponentItems,
        ServiceItems,
        AuditTrackings,
        BearingReport,
        ContactList,
        CustomerList,
        SelectOTReferenceHistory,
        SelectScheduling,
        SelectAncillaryItems,
        Packages,
        Bundles,
        ObjectNotes,
        BundleNotes,
        PackageNotes,
        StructureReportMappings,
        StructureComponentDetails,
        StructurePieceDetails,
        ReportingInvoice,
        ReportingInvoicePricing,
        FabricationConfiguration,
        Pieces,
        ModelEntities,
        StructureComponentPieceGeometry,
        StructureConsolidatedSystems,
        StructureMaterials,
        Machine,
        FabricationComponentDetails,
        SystemCutListDeviation,
        BundleMappingStructures,
        PackageSysBreakdown,
        System,
        SystemBOM,
        JobLocationByMachine,
        Spools,
        LocationGroups,
        Locations,
        ManagementEvents,
        ConsolidatedRules,
        ConsolidatedRuleLimits,
        PlyEnumDisplay,
        ManualList,
        StructureConsolidatedSystemsConsolidatedParts,
        ModelEntitiesForMasterFraming,
        StructureComponentPieceGeometryForMasterFramingModel,
        ModelEntityProperties,
        Invoice,
        InvoiceNotes,
        ItemMaterialListDetails,
        Anobit,
        ReportingData,
        ProjectTruss,
        ProjectTrussTable,
        ProjectHipJackTable,
        EstimationItem,
        FreightQuote,
        Estimation,
        EstimationSealed,
        SalesOrderItem,
        /// <summary>
        /// Customer is 104 and Customers is 18; both exist, so picking a near-match name selects a
        /// different data set.
        /// </summary>
        Customer,
        Branch,
        CreditReturnToSupplier,
        CreditInstoreReturn,
        ComponentCompleteByEntityType,
        ComponentRoofCompleteByEntityType,
        ComponentFloorCompleteByEntityType,
        ComponentWallCompleteByEntityType,
        BundleComponentBreakdownItems,
        PartReports,
        OrderItemWithBundleManifestItemsDataSet,
        DeliveryManifestBundleManifestItems,
        Material,
        OrderTransaction,
        Structure,
        AncillaryItems,
        VTTPLine,
        Package,
        Bundle,
        Collections,
        RelatedTruss,
        Truck,
        LoadAssignment,
        VPTrussInstall,
        InstallTruckSummary,
        LoaderProduction,
        TrussTripping,
        TrussTripped,
        IdentifyAndArrange,
        TrussInstall,
        TrussInstallDetail,
        DeliverySchedule,
        TrussNailingProduced,
        Trailer,
        PrintOnceItemStrap,
        Membership,
        PrintOnceItem,
        ProductionCurrent,
        ProductionDay,
        ProductionShift,
        ProductionTime,
        LoaderLineup,
        PrintRelatedTruss,
        Shortage,
        ProducedMaterials,
        ExtendedStrap,
        Builders,
        Clients,
        MajorOptions,
        GroupList,
        PackagesItems,
        Employee,
        Facility,
        Service,
        Set,
        FloorItem,
        InvoiceGroup,
        EmployeeSalesPerson,
        Status,
        EmployeeSkills,
        CompanyTypes,
        OrderTransactionData,
        ProductionGroupIDsRowData,
        ProductionGroupRowsData,
        ProductionSortedEntityRowsData,
        Reporting_ProductionSortedMemberData,
        ProjectDataSet,
        PurchaseOrderNumberDataSet,
        RequestedProductDataSet,
        RoofDataSet,
        GenericStructure,
        PricingStructure,
        eSupplierGroup,
        eTaxation,
        eTrip,
        eValues,
        /// <summary>
        /// eWall closes the enum at 180, giving 181 members. Near pairs such as Structures (12) and
        /// Structure (118), or ComponentItem and ComponentItems, are separate values, not aliases.
        /// </summary>
        eWall
    }


}

namespace LormeNix.Management.Reporting.Entities.Enums
{
    /// <summary>
    /// The type of Id passed into the ReportDataServer.
    /// Guid - using unique identifier from ID SQL tables.
    /// Int - using identity field from ID SQL tables that are integers.
    /// </summary>
    public enum ContextIdType
    {
        /// <summary>
        /// Guid is 0 and Int is 1, so a default or unset ContextIdType reads as Guid.
        /// </summary>
        Guid,
        Int
    }

    /// <summary>
    /// Enum to allow. Defines the various tracking point types
    /// that may be attached to any tracking point-enabled 
    /// entities in qLormeNix
    /// </summary>
    public enum TrackingPointType
    {
        /// <summary>
        /// Date is 0, so an unset TrackingPointType reads as Date; the values run up to Name = 6.
        /// </summary>
        Date,
        User,
        TextEntry,
        SelectionList,
        Completed,
        Time,
        Name
    }

    public enum PostalAddressType
    {
        /// <summary>
        /// ShipTo is 0, Postal 1 and Customer 2. The members under the note continue from Shipping
        /// = 3 to Ship = 8, so the first three keep 0 to 2. ShipTo, Ship and Shipping are three
        /// distinct values.
        /// </summary>
        ShipTo,
        Postal,
        Customer,
        // Read by the Management report data provider (part 044), appended.
        Shipping,
        Additional,
        Billing,
        Delivery,
        Primary,
        Ship
    }
}

namespace LormeNix.Management.Reporting.Entities.Interfaces
{
    /// <summary>
    /// Each interface in this namespace follows the same single settable string-to-object
    /// dictionary pattern. They live in Entities.Interfaces, which is why the top of the file
    /// imports that namespace.
    /// </summary>
    public interface IComponentDetails
    {
        Dictionary<string, object> ComponentDetailsFields { get; set; }
    }

    /// <summary>
    /// Interface for supporting the addition of pricing fields to reporting entities
    /// </summary>
    public interface IPricingFields
    {
        Dictionary<string, object> PricingFields { get; set; }
    }

    /// <summary>
    /// Extends IPartCodes, so every implementer must also expose PartCodeFields. Besides that
    /// inherited dictionary, ConsolidationFields is the only settable member; the rest are
    /// get-only.
    /// </summary>
    public interface IMaterialAndAncillaryItemCommonData : IPartCodes
    {
        float StockLength { get;}
        string Usage { get;}
        Guid MaterialId { get;}
        /// <summary>
        /// Nullable, unlike MaterialId, so an implementer may report no facility; AggregateSetsID
        /// below is nullable for the same reason.
        /// </summary>
        Guid? FacilitiesId { get;}

        Dictionary<string, object> ConsolidationFields { get; set; }
        long? AggregateSetsID { get;}
        /// <summary>
        /// ItemId is a long while MaterialId is a Guid, so the two identify records with different
        /// kinds of id.
        /// </summary>
        long ItemId { get; }
    }

    public interface IAdditionalPhoneNumbers
    {
        /// <summary>
        /// Property which provides support for the attachment of additional phone numbers to Facility, Project, Order
        /// Transaction, Production Group, Invoice Group, and Delivery Group objects.
        /// </summary>
        Dictionary<string, object> AdditionalPhoneNumbers { get; set; }
    }

    public interface IAdditionalPostalAddresses
    {
        /// <summary>
        /// Dictionary for the additional addresses attached to objects including
        /// Facility
        /// Project
        /// Order Transaction
        /// Production Group,
        /// Invoice Group,
        /// Delivery Group objects
        /// </summary>
        Dictionary<string, object> AdditionalPostalAddresses { get; set; }
    }

    /// <summary>
    /// Billing addresses get their own interface, separate from IAdditionalPostalAddresses, so a
    /// type can carry one without the other.
    /// </summary>
    public interface IAdditionalBillingAddresses
    {
        Dictionary<string, object> AdditionalBillingAddresses { get; set; }
    }

    public interface IAdditionalEmailAddresses
    {
        Dictionary<string, object> AdditionalEmailAddresses { get; set; }
    }

    public interface IAdditionalNotes
    {
        Dictionary<string, object> AdditionalNotes { get; set; }
    }

    /// <summary>
    /// IPartCodes is the base of IMaterialAndAncillaryItemCommonData, so any change here reaches
    /// every implementer of both interfaces.
    /// </summary>
    public interface IPartCodes
    {
        Dictionary<string, object> PartCodeFields { get; set; }
    }

    /// <summary>
    /// Same single-dictionary contract, keyed by piece detail field names.
    /// </summary>
    public interface IPieceDetails
    {
        Dictionary<string, object> PieceDetailsFields { get; set; }
    }
}
