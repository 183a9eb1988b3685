namespace LormeNix.ProjectManagement.BusinessEntities.SecurityLogic
{
    /// <summary>
    /// Explicit values with gaps, since 2, 3, 25 and 26 are not used; permissions are stored by
    /// number, so never renumber and never reuse a gap for another meaning.
    /// </summary>
    public enum ProjectManagementPermission
    {
        //Assignments
        Assignments = 0,
        OtherAssignments = 1,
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
        /// 25 and 26 are skipped.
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

        /// <summary>
        /// New permissions continue from 53.
        /// </summary>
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
        // The names the projects shell (part 182) asks for the permissions above.
        Project = ManageProjects,
        CreateProject = ProjectCreate,
        OrderTransaction = ManageOrderTransactions,
        Transactions = ManageOrderTransactions,
        CreateTransaction = ManageOrderTransactions,
        Structure = ManageStructures,
        Structures = ManageStructures,
        CreateStructure = ManageStructures,
        CreateSet = ManageSets,
        ManageProductItemStructures = ManageItems,
        StructureDelivery = StructureDeliveryGroup,
        CreateProjectDeliveryGroup = ProjectDeliveryGroup,
        CreateStructureProductionGroup = StructureProductionGroup,
        CreateProjectProductionGroup = ProjectProductionGroup,
        CreateInvoiceGroup = ManageInvoiceGroups,
        CreateSupplierGroup = ManageSupplierGroups,
        Pricing = ManagePricing,
        CommonCostingFields = CostingFields,
        EditItemCost = EditCost,
        PriceLock = LockUnlockPricing,
        Email = Emails,
        DeleteAttachment = DeleteAttachments,
        EditReference = EditReferenceNumbers,
        ProjectEditReference = EditReferenceNumbers,
        SetThirdPartyReference = EditThirdPartyReference,
        ChangeTransactionStatus = ChangeJobStatus,
        StructureSetStructureDisposition = ChangeStructureDisposition,
        ArchiveOrderTransaction = ArchiveTransactions,
        RestoreOrderTransaction = RestoreTransactions,
        AuditTrackingShow = ViewAuditTracking,
        ManageWorkAssignmentsAndDiscussion = Assignments,
        ManageOtherEmployeesWorkAssignmentsAndDiscussion = OtherAssignments,
        CheckinCheckoutProject = CheckOutCheckIn,
        CheckInAllModels = ForceCheckIn,
        JobArchive = ArchiveAndPurgeJobs,
        Jobs_ArchiveJobs = ArchiveAndPurgeJobs,
        JobArchivePurgeRestore = ArchiveAndPurgeJobs,
        Jobs_PurgeDeletedJobs = PurgeJobs,
        JobRestore = RestoreJobs
    }
    
    /// <summary>
    /// Functional area grouping of the permissions.
    /// </summary>
    public enum ProjectManagementFunctionalArea
    {
        Assignments = 0,
        Projects = 1,
        // The name the system administration tab (part 135) reads.
        WorkAssignments = Assignments
    }
}
