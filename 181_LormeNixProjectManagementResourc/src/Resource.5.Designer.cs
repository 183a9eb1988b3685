namespace LormeNix.ProjectManagement.Resources {
    public partial class Resource {
        
        public static string ProductionGroupAlreadySent {
            get {
                return ResourceManager.GetString("ProductionGroupAlreadySent", resourceCulture);
            }
        }
        
        public static string ProductionGroupsNotRecalledMessage {
            get {
                return ResourceManager.GetString("ProductionGroupsNotRecalledMessage", resourceCulture);
            }
        }
        
        public static string ProductionGroupsRecalledMessage {
            get {
                return ResourceManager.GetString("ProductionGroupsRecalledMessage", resourceCulture);
            }
        }
        
        public static string ProductionMethod_ConfirmationMessage {
            get {
                return ResourceManager.GetString("ProductionMethod_ConfirmationMessage", resourceCulture);
            }
        }
        
        public static string ProductionPack_ConfirmDeleteQuestion {
            get {
                return ResourceManager.GetString("ProductionPack_ConfirmDeleteQuestion", resourceCulture);
            }
        }
        
        public static string ProductionPack_ConfirmDeleteText {
            get {
                return ResourceManager.GetString("ProductionPack_ConfirmDeleteText", resourceCulture);
            }
        }
        
        public static string ProductPropertyCalculationType_Actual {
            get {
                return ResourceManager.GetString("ProductPropertyCalculationType_Actual", resourceCulture);
            }
        }
        
        public static string ProductPropertyCalculationType_Formula {
            get {
                return ResourceManager.GetString("ProductPropertyCalculationType_Formula", resourceCulture);
            }
        }
        
        public static string ProductPropertyCalculationType_Manual {
            get {
                return ResourceManager.GetString("ProductPropertyCalculationType_Manual", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_Area {
            get {
                return ResourceManager.GetString("ProductPropertyType_Area", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_LinealLength {
            get {
                return ResourceManager.GetString("ProductPropertyType_LinealLength", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_MaximumComponentAlternateShippingHeight {
            get {
                return ResourceManager.GetString("ProductPropertyType_MaximumComponentAlternateShippingHeight", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_MaximumComponentAlternateShippingLength {
            get {
                return ResourceManager.GetString("ProductPropertyType_MaximumComponentAlternateShippingLength", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_MaximumComponentShippingHeight {
            get {
                return ResourceManager.GetString("ProductPropertyType_MaximumComponentShippingHeight", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_MaximumComponentShippingLength {
            get {
                return ResourceManager.GetString("ProductPropertyType_MaximumComponentShippingLength", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_NominalVolume {
            get {
                return ResourceManager.GetString("ProductPropertyType_NominalVolume", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentLaborCost {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentLaborCost", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentLumberCost {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentLumberCost", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentLumberPieces {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentLumberPieces", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentPlateCost {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentPlateCost", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentPlateWeight {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentPlateWeight", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalComponentQuantity {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalComponentQuantity", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalEWPLength {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalEWPLength", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalLooseItemCost {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalLooseItemCost", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalNumberOfUniqueDesigns {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalNumberOfUniqueDesigns", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalSpecialOrderItemQuantity {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalSpecialOrderItemQuantity", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalWeight {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalWeight", resourceCulture);
            }
        }
        
        public static string ProductPropertyType_TotalWorkUnits {
            get {
                return ResourceManager.GetString("ProductPropertyType_TotalWorkUnits", resourceCulture);
            }
        }
        
        public static string Project_AddMaterialsPropertyName {
            get {
                return ResourceManager.GetString("Project_AddMaterialsPropertyName", resourceCulture);
            }
        }
        
        public static string Project_AddServicesPropertyName {
            get {
                return ResourceManager.GetString("Project_AddServicesPropertyName", resourceCulture);
            }
        }
        
        public static string Project_AggregatePropertyName {
            get {
                return ResourceManager.GetString("Project_AggregatePropertyName", resourceCulture);
            }
        }
        
        public static string Project_AuditContextInfoReferenceForStructure {
            get {
                return ResourceManager.GetString("Project_AuditContextInfoReferenceForStructure", resourceCulture);
            }
        }
        
        public static string Project_CheckInPropertyName {
            get {
                return ResourceManager.GetString("Project_CheckInPropertyName", resourceCulture);
            }
        }
        
        public static string Project_CheckOutPropertyName {
            get {
                return ResourceManager.GetString("Project_CheckOutPropertyName", resourceCulture);
            }
        }
        
        public static string Project_CopiedFromAuditDescription {
            get {
                return ResourceManager.GetString("Project_CopiedFromAuditDescription", resourceCulture);
            }
        }
        
        public static string Project_CopiedFromPropertyName {
            get {
                return ResourceManager.GetString("Project_CopiedFromPropertyName", resourceCulture);
            }
        }
        
        public static string Project_CopiedToAuditDescription {
            get {
                return ResourceManager.GetString("Project_CopiedToAuditDescription", resourceCulture);
            }
        }
        
        public static string Project_CopiedToPropertyName {
            get {
                return ResourceManager.GetString("Project_CopiedToPropertyName", resourceCulture);
            }
        }
        
        public static string Project_DeletePropertyName {
            get {
                return ResourceManager.GetString("Project_DeletePropertyName", resourceCulture);
            }
        }
        
        public static string Project_DeliveryGroup_DisplayName {
            get {
                return ResourceManager.GetString("Project_DeliveryGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string Project_ForceCheckInPropertyName {
            get {
                return ResourceManager.GetString("Project_ForceCheckInPropertyName", resourceCulture);
            }
        }
        
        public static string Project_ImportComponentsPropertyName {
            get {
                return ResourceManager.GetString("Project_ImportComponentsPropertyName", resourceCulture);
            }
        }
        
        public static string Project_ImportModelPropertyName {
            get {
                return ResourceManager.GetString("Project_ImportModelPropertyName", resourceCulture);
            }
        }
        
        public static string Project_ImportTMDLPropertyName {
            get {
                return ResourceManager.GetString("Project_ImportTMDLPropertyName", resourceCulture);
            }
        }
        
        public static string Project_ProductionGroup_DisplayName {
            get {
                return ResourceManager.GetString("Project_ProductionGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string Project_RecostPropertyName {
            get {
                return ResourceManager.GetString("Project_RecostPropertyName", resourceCulture);
            }
        }
        
        public static string Project_RemoveModelPropertyName {
            get {
                return ResourceManager.GetString("Project_RemoveModelPropertyName", resourceCulture);
            }
        }
        
        public static string Project_ReportsPropertyName {
            get {
                return ResourceManager.GetString("Project_ReportsPropertyName", resourceCulture);
            }
        }
        
        public static string Project_SyncModelPropertyName {
            get {
                return ResourceManager.GetString("Project_SyncModelPropertyName", resourceCulture);
            }
        }
        
        public static string Project_TypeName {
            get {
                return ResourceManager.GetString("Project_TypeName", resourceCulture);
            }
        }
        
        public static string ProjectCategory_SwitchToTractWarning {
            get {
                return ResourceManager.GetString("ProjectCategory_SwitchToTractWarning", resourceCulture);
            }
        }
        
        public static string ProjectGroup_DisplayName {
            get {
                return ResourceManager.GetString("ProjectGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string ProjectManagementFunctionalArea_Assignments {
            get {
                return ResourceManager.GetString("ProjectManagementFunctionalArea_Assignments", resourceCulture);
            }
        }
        
        public static string ProjectManagementFunctionalArea_Projects {
            get {
                return ResourceManager.GetString("ProjectManagementFunctionalArea_Projects", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ArchiveTransactions {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ArchiveTransactions", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ArchiveTransactions_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ArchiveTransactions_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_Assignments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_Assignments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_Assignments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_Assignments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeCustomer {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeCustomer", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeCustomer_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeCustomer_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeDesigner {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeDesigner", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeDesigner_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeDesigner_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeEstimator {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeEstimator", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeEstimator_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeEstimator_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeFacilityDesignations {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeFacilityDesignations", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeFacilityDesignations_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeFacilityDesignations_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeJobStatus {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeJobStatus", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeJobStatus_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeJobStatus_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeSalesPerson {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeSalesPerson", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeSalesPerson_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeSalesPerson_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeStructureDisposition {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeStructureDisposition", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ChangeStructureDisposition_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ChangeStructureDisposition_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CheckOutCheckIn {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CheckOutCheckIn", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CheckOutCheckIn_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CheckOutCheckIn_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CostingFields {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CostingFields", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CostingFields_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CostingFields_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CostingSettings {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CostingSettings", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_CostingSettings_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_CostingSettings_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeleteAttachments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeleteAttachments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeleteAttachments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeleteAttachments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeliveryCost {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeliveryCost", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeliveryCost_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeliveryCost_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeliverySite {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeliverySite", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_DeliverySite_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_DeliverySite_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditCost {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditCost", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditCost_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditCost_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditReferenceNumbers {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditReferenceNumbers", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditReferenceNumbers_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditReferenceNumbers_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditThirdPartyReference {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditThirdPartyReference", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditThirdPartyReference_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditThirdPartyReference_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditTrackingPointUser {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditTrackingPointUser", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_EditTrackingPointUser_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_EditTrackingPointUser_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_Emails {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_Emails", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_Emails_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_Emails_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ForceCheckIn {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ForceCheckIn", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ForceCheckIn_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ForceCheckIn_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_LockUnlockPricing {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_LockUnlockPricing", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_LockUnlockPricing_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_LockUnlockPricing_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageInvoiceGroups {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageInvoiceGroups", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageInvoiceGroups_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageInvoiceGroups_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageItems {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageItems", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageItems_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageItems_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageOrderTransactions {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageOrderTransactions", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageOrderTransactions_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageOrderTransactions_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManagePricing {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManagePricing", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManagePricing_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManagePricing_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageProjects {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageProjects", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageProjects_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageProjects_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageSets {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageSets", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageSets_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageSets_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageStructures {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageStructures", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageStructures_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageStructures_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageSupplierGroups {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageSupplierGroups", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageSupplierGroups_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageSupplierGroups_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageTrackingPoints {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageTrackingPoints", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageTrackingPoints_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageTrackingPoints_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageUserDefinedFields {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageUserDefinedFields", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ManageUserDefinedFields_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ManageUserDefinedFields_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_MoveAttachments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_MoveAttachments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_MoveAttachments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_MoveAttachments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OpenAttachmentsFolder {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OpenAttachmentsFolder", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OpenAttachmentsFolder_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OpenAttachmentsFolder_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OrderTransactionAttachments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OrderTransactionAttachments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OrderTransactionAttachments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OrderTransactionAttachments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OtherAssignments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OtherAssignments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_OtherAssignments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_OtherAssignments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_PricingGridCustomization {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_PricingGridCustomization", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_PricingGridCustomization_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_PricingGridCustomization_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ProjectAttachments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ProjectAttachments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ProjectAttachments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ProjectAttachments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ProjectDeliveryGroup {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ProjectDeliveryGroup", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ProjectProductionGroup {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ProjectProductionGroup", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_PurgeTransactions {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_PurgeTransactions", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_PurgeTransactions_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_PurgeTransactions_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReCostCost {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReCostCost", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReCostCost_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReCostCost_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReCostCostSale {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReCostCostSale", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReCostCostSale_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReCostCostSale_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReleaseRestrictedJobs {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReleaseRestrictedJobs", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ReleaseRestrictedJobs_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ReleaseRestrictedJobs_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_RestoreTransactions {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_RestoreTransactions", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_RestoreTransactions_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_RestoreTransactions_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureAttachments {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureAttachments", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureAttachments_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureAttachments_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureDeliveryGroup {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureDeliveryGroup", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureDeliveryGroup_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureDeliveryGroup_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureProductionGroup {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureProductionGroup", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_StructureProductionGroup_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_StructureProductionGroup_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_TractQuotesGrid {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_TractQuotesGrid", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_TractQuotesGrid_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_TractQuotesGrid_Description", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ViewAuditTracking {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ViewAuditTracking", resourceCulture);
            }
        }
        
        public static string ProjectManagementPermission_ViewAuditTracking_Description {
            get {
                return ResourceManager.GetString("ProjectManagementPermission_ViewAuditTracking_Description", resourceCulture);
            }
        }
        
        public static string ProjectPlanner_Name {
            get {
                return ResourceManager.GetString("ProjectPlanner_Name", resourceCulture);
            }
        }
        
        public static string ProjectPlanner_OTReference {
            get {
                return ResourceManager.GetString("ProjectPlanner_OTReference", resourceCulture);
            }
        }
        
        public static string ProjectPlanner_ReleaseRequired {
            get {
                return ResourceManager.GetString("ProjectPlanner_ReleaseRequired", resourceCulture);
            }
        }
        
        public static string ProjectPlanner_Saving {
            get {
                return ResourceManager.GetString("ProjectPlanner_Saving", resourceCulture);
            }
        }
        
        public static string ProjectPlanner_StructureCategory {
            get {
                return ResourceManager.GetString("ProjectPlanner_StructureCategory", resourceCulture);
            }
        }
        
        public static string ProjectReferenceChange_GroupLockedMessage {
            get {
                return ResourceManager.GetString("ProjectReferenceChange_GroupLockedMessage", resourceCulture);
            }
        }
        
        public static string Projects_Module_Open_Command {
            get {
                return ResourceManager.GetString("Projects_Module_Open_Command", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumberType_Manual {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberType_Manual", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumberType_OrderTransaction {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberType_OrderTransaction", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumberType_Structure {
            get {
                return ResourceManager.GetString("PurchaseOrderNumberType_Structure", resourceCulture);
            }
        }
        
        public static string PurgedIndicator {
            get {
                return ResourceManager.GetString("PurgedIndicator", resourceCulture);
            }
        }
        
        public static string PurgeJobs_ArchivePurgeSettingsTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_ArchivePurgeSettingsTitle", resourceCulture);
            }
        }
        
        public static string PurgeJobs_ArchivePurgeTitle {
            get {
                return ResourceManager.GetString("PurgeJobs_ArchivePurgeTitle", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_AlreadyPurged {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_AlreadyPurged", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_AuditFailed {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_AuditFailed", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_Error {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_Error", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_Locked {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_Locked", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_NoArchiveOrPurgePermissions {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_NoArchiveOrPurgePermissions", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_NoPurgePermission {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_NoPurgePermission", resourceCulture);
            }
        }
        
        public static string PurgeJobs_CannotPurge_NotAValidEntity {
            get {
                return ResourceManager.GetString("PurgeJobs_CannotPurge_NotAValidEntity", resourceCulture);
            }
        }
    }
}
