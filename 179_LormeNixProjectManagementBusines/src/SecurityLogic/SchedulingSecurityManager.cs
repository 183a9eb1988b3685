/*
 * Numbers the project management permissions and the two functional areas beside them. Explicit
 * values run up to ProjectCreate at 56, with 2, 3, 25 and 26 naming no member. Every later
 * permission follows implicitly from 57, so its number depends on its place in the list.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.SecurityLogic
{
    public enum ProjectManagementPermission
    {
        //Assignments
        Assignments = 0,
        OtherAssignments = 1,
        /// <summary>
        /// Values jump from OtherAssignments at 1 to 4 here, so a stored 2 or 3 matches no member.
        /// </summary>
        ManageProjects = 4,
        ManageOrderTransactions = 5,
        ManageStructures = 6,
        ManageSets = 7,
        ManageItems = 8,
        ChangeCustomer = 9,
        ChangeJobStatus = 10,
        CostingSettings = 11,
        CostingFields = 12,
        ManagePricing = 13,
        DeliverySite = 14,
        DeliveryCost = 15,
        ManageTrackingPoints = 16,
        StructureDeliveryGroup = 17,
        ProjectDeliveryGroup = 18,
        ReCostCostSale = 19,
        ReCostCost = 20,
        StructureProductionGroup = 21,
        ProjectProductionGroup = 22,
        EditReferenceNumbers = 23,
        ManageInvoiceGroups = 24,
        /// <summary>
        /// 25 and 26 are skipped, the second gap after 2 and 3.
        /// </summary>
        EditCost = 27,
        ManageSupplierGroups = 28,

        PricingGridCustomization = 29,
        TractQuotesGrid = 30,
        ForceCheckIn = 31,
        CheckOutCheckIn = 32,

        ProjectAttachments = 33,
        OrderTransactionAttachments = 34,
        StructureAttachments = 35,
        DeleteAttachments = 36,
        OpenAttachmentsFolder = 37,
        Emails = 38,
        LockUnlockPricing = 39,
        MoveAttachments = 40,
        ChangeStructureDisposition = 41,
        ArchiveTransactions = 42,
        RestoreTransactions = 43,
        ViewAuditTracking = 44,
        ManageUserDefinedFields = 45,
        ReleaseRestrictedJobs = 46,

        ChangeEstimator = 47,
        ChangeDesigner = 48,
        ChangeSalesPerson = 49,
        ChangeFacilityDesignations = 50,
        EditThirdPartyReference = 51,
        EditTrackingPointUser = 52,
        ArchiveAndPurgeJobs = 53,
        PurgeJobs = 54,
        RestoreJobs = 55,
        // The permission the dashboard's home tab (part 028) asks for its new project button; appended.
        ProjectCreate = 56,
        /// <summary>
        /// From here values are implicit: AddAttachment is 57 and ViewPrices 115. Inserting or
        /// reordering a member anywhere below therefore shifts every later value.
        /// </summary>
        AddAttachment,
        Administration,
        CanCreateQuote,
        CanPriceQuote,
        ChooseCost,
        ChoosePrice,
        Configuration_Edit,
        Costing,
        CreateBandingPack,
        DefaultCostPick,
        DeleteTractQuote,
        Delivery,
        EditItemPrice,
        EditMaterialCostCategory,
        ExecuteItemModify,
        Financials,
        GeneralCostingPricing,
        ManageCostingProperties,
        ManageEnterpriseAndFacilityConfigurations,
        ManageFinancialProperties,
        ManageOrderTransactionVariables,
        ManageStructureVariables,
        MaterialsOrders,
        MemberAccess,
        Order,
        OrderTransactionEditPrices,
        OverridePackagePricing,
        PricingAndCostingInformation,
        PricingInformation,
        Pricing_Costing,
        ProjectJob_Cost_View,
        ProjectJob_Price_View,
        ProjectManagementDefaultPricePick,
        ProjectManagementFeatures,
        ProjectManagementStructureFunctionArea,
        ProjectManagement_Item_View_CostColumn,
        ProjectManagement_Item_View_PriceColumn,
        ProjectTree,
        Project_PricingFieldAccess,
        ProjectsGroupsInvoicingPricingFields,
        ProjectsItemsOverview,
        QuoteOrderDetails,
        ReadAttachment,
        Releases,
        SaveTractQuote,
        SecureBaseLocations,
        StructurePricing,
        TransactionPricing,
        TransactionPricingFormulaSwitch,
        TransactionService_CostEditPermission,
        TransactionService_CostViewPermission,
        TransactionService_PriceViewPermission,
        UpdateCompanyPriceSettings,
        UpdateCostCentreSettings,
        UpdateGovernmentTaxSettings,
        ViewCosts,
        ViewDetailsAndPricingDetailsOfTransaction,
        ViewMultiFamilyOrders,
        ViewPrices,
        // The read permission on a production group's attachments, which the simple projects shell (part 156)
        // asks before it shows the attachments window; appended.
        ProductionGroupAttachments,
        // The note edits the dashboard's grid gadgets (part 144) check; no declared value means them. Appended.
        OrderTransactionDeliveryNote,
        /// <summary>
        /// Numbering continues past ViewPrices: ProductionGroupAttachments is 116,
        /// OrderTransactionDeliveryNote 117 and this one 118, with StructureSummaryNote 119 and
        /// StructureDeliveryNote 120.
        /// </summary>
        OrderTransactionSummaryNote,
        StructureSummaryNote,
        StructureDeliveryNote
    }
    
    /// <summary>
    /// Two functional areas, Assignments 0 and Projects 1; this is a separate type from the
    /// permission enum, though both start with Assignments at 0.
    /// </summary>
    public enum ProjectManagementFunctionalArea
    {
        Assignments = 0,
        Projects = 1,
    }
}
