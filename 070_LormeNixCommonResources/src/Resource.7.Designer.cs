namespace LormeNix.Common.Resources {
    public partial class Resource {
        
        public static string ParentTransactionReference_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("ParentTransactionReference_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string ParentTransactionReference_Structure_bo {
            get {
                return ResourceManager.GetString("ParentTransactionReference_Structure_bo", resourceCulture);
            }
        }
        
        public static string ParentTransactionReference_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ParentTransactionReference_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ParentTransactionsDbID_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("ParentTransactionsDbID_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string ParentTransactionsDbID_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("ParentTransactionsDbID_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string ParentTransactionsDbID_Structure_bo {
            get {
                return ResourceManager.GetString("ParentTransactionsDbID_Structure_bo", resourceCulture);
            }
        }
        
        public static string ParentTransactionsDbID_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ParentTransactionsDbID_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string PaymentTerms_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("PaymentTerms_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string PaymentTerms_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("PaymentTerms_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string PaymentType_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("PaymentType_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string PaymentType_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("PaymentType_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string PercentComplete_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("PercentComplete_TrackingPoint_bo", resourceCulture);
            }
        }
        
        public static string PercentComplete_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("PercentComplete_TrackingPoint_bo_Description", resourceCulture);
            }
        }
        
        public static string PhoneNumber_AssignedContacts_bo {
            get {
                return ResourceManager.GetString("PhoneNumber_AssignedContacts_bo", resourceCulture);
            }
        }
        
        public static string PhoneNumber_AssignedContacts_bo_Description {
            get {
                return ResourceManager.GetString("PhoneNumber_AssignedContacts_bo_Description", resourceCulture);
            }
        }
        
        public static string PhoneNumber_Title {
            get {
                return ResourceManager.GetString("PhoneNumber_Title", resourceCulture);
            }
        }
        
        public static string Piece_Cuts {
            get {
                return ResourceManager.GetString("Piece_Cuts", resourceCulture);
            }
        }
        
        public static string Piece_Cuts_Description {
            get {
                return ResourceManager.GetString("Piece_Cuts_Description", resourceCulture);
            }
        }
        
        public static string Piece_ExactLength {
            get {
                return ResourceManager.GetString("Piece_ExactLength", resourceCulture);
            }
        }
        
        public static string Piece_ExactLength_Description {
            get {
                return ResourceManager.GetString("Piece_ExactLength_Description", resourceCulture);
            }
        }
        
        public static string Piece_IsManualMember {
            get {
                return ResourceManager.GetString("Piece_IsManualMember", resourceCulture);
            }
        }
        
        public static string Piece_IsManualMember_Description {
            get {
                return ResourceManager.GetString("Piece_IsManualMember_Description", resourceCulture);
            }
        }
        
        public static string Piece_IsOnFlat {
            get {
                return ResourceManager.GetString("Piece_IsOnFlat", resourceCulture);
            }
        }
        
        public static string Piece_IsOnFlat_Description {
            get {
                return ResourceManager.GetString("Piece_IsOnFlat_Description", resourceCulture);
            }
        }
        
        public static string Piece_MasterMaterialType {
            get {
                return ResourceManager.GetString("Piece_MasterMaterialType", resourceCulture);
            }
        }
        
        public static string Piece_MasterMaterialType_Description {
            get {
                return ResourceManager.GetString("Piece_MasterMaterialType_Description", resourceCulture);
            }
        }
        
        public static string Piece_Material {
            get {
                return ResourceManager.GetString("Piece_Material", resourceCulture);
            }
        }
        
        public static string Piece_Material_Description {
            get {
                return ResourceManager.GetString("Piece_Material_Description", resourceCulture);
            }
        }
        
        public static string Piece_MaterialName {
            get {
                return ResourceManager.GetString("Piece_MaterialName", resourceCulture);
            }
        }
        
        public static string Piece_MaterialName_Description {
            get {
                return ResourceManager.GetString("Piece_MaterialName_Description", resourceCulture);
            }
        }
        
        public static string Piece_MaterialType {
            get {
                return ResourceManager.GetString("Piece_MaterialType", resourceCulture);
            }
        }
        
        public static string Piece_MaterialType_Description {
            get {
                return ResourceManager.GetString("Piece_MaterialType_Description", resourceCulture);
            }
        }
        
        public static string Piece_MemberType {
            get {
                return ResourceManager.GetString("Piece_MemberType", resourceCulture);
            }
        }
        
        public static string Piece_MemberType_Description {
            get {
                return ResourceManager.GetString("Piece_MemberType_Description", resourceCulture);
            }
        }
        
        public static string Piece_NominalDepth {
            get {
                return ResourceManager.GetString("Piece_NominalDepth", resourceCulture);
            }
        }
        
        public static string Piece_NominalDepth_Description {
            get {
                return ResourceManager.GetString("Piece_NominalDepth_Description", resourceCulture);
            }
        }
        
        public static string Piece_NominalWidth {
            get {
                return ResourceManager.GetString("Piece_NominalWidth", resourceCulture);
            }
        }
        
        public static string Piece_NominalWidth_Description {
            get {
                return ResourceManager.GetString("Piece_NominalWidth_Description", resourceCulture);
            }
        }
        
        public static string Piece_StockLength {
            get {
                return ResourceManager.GetString("Piece_StockLength", resourceCulture);
            }
        }
        
        public static string Piece_StockLength_Description {
            get {
                return ResourceManager.GetString("Piece_StockLength_Description", resourceCulture);
            }
        }
        
        public static string Piece_WallMemberType {
            get {
                return ResourceManager.GetString("Piece_WallMemberType", resourceCulture);
            }
        }
        
        public static string Piece_WallMemberType_Description {
            get {
                return ResourceManager.GetString("Piece_WallMemberType_Description", resourceCulture);
            }
        }
        
        public static string PitchBreaks_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("PitchBreaks_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string PitchBreaks_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("PitchBreaks_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string PitchBreaksBottom_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("PitchBreaksBottom_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string PitchBreaksBottom_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("PitchBreaksBottom_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string PitchBreaksTop_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("PitchBreaksTop_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string PitchBreaksTop_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("PitchBreaksTop_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string PlanName_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("PlanName_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string PlanName_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("PlanName_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string PlateCost_ComponentItem_bo {
            get {
                return ResourceManager.GetString("PlateCost_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string PlateCost_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("PlateCost_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string PlatePieces_ComponentItem_bo {
            get {
                return ResourceManager.GetString("PlatePieces_ComponentItem_bo", resourceCulture);
            }
        }
        
        public static string PlatePieces_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("PlatePieces_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        public static string Ply_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("Ply_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        public static string Ply_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("Ply_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        public static string Ply_Item_bo {
            get {
                return ResourceManager.GetString("Ply_Item_bo", resourceCulture);
            }
        }
        
        public static string Ply_Item_bo_Description {
            get {
                return ResourceManager.GetString("Ply_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string PostalAddress_Facility_bo {
            get {
                return ResourceManager.GetString("PostalAddress_Facility_bo", resourceCulture);
            }
        }
        
        public static string PostalAddress_Facility_bo_Description {
            get {
                return ResourceManager.GetString("PostalAddress_Facility_bo_Description", resourceCulture);
            }
        }
        
        public static string PostalAddress_Title {
            get {
                return ResourceManager.GetString("PostalAddress_Title", resourceCulture);
            }
        }
        
        public static string PretaxSubtotal_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("PretaxSubtotal_OrderTransaction_bo", resourceCulture);
            }
        }
        
        public static string PretaxSubtotal_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("PretaxSubtotal_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        public static string PretaxSubtotal_Structure_bo {
            get {
                return ResourceManager.GetString("PretaxSubtotal_Structure_bo", resourceCulture);
            }
        }
        
        public static string PretaxSubtotal_Structure_bo_Description {
            get {
                return ResourceManager.GetString("PretaxSubtotal_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string PricingMultiplier_Structure_bo {
            get {
                return ResourceManager.GetString("PricingMultiplier_Structure_bo", resourceCulture);
            }
        }
        
        public static string PricingMultiplier_Structure_bo_Description {
            get {
                return ResourceManager.GetString("PricingMultiplier_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Priority_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("Priority_WorkAssignment_bo", resourceCulture);
            }
        }
        
        public static string Priority_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("Priority_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductCategoryEnum_FloorTruss {
            get {
                return ResourceManager.GetString("ProductCategoryEnum_FloorTruss", resourceCulture);
            }
        }
        
        public static string ProductCategoryEnum_RoofTruss {
            get {
                return ResourceManager.GetString("ProductCategoryEnum_RoofTruss", resourceCulture);
            }
        }
        
        public static string ProductCategoryEnum_WallPanel {
            get {
                return ResourceManager.GetString("ProductCategoryEnum_WallPanel", resourceCulture);
            }
        }
        
        public static string ProductionApplicationGroupType_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionApplicationGroupType_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionApplicationGroupType_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionApplicationGroupType_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionBuiltColumn_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionBuiltColumn_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionBuiltColumn_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionBuiltColumn_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionBuiltColumn_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionBuiltColumn_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionBuiltColumn_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionBuiltColumn_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionCustomTrackingOptions_Selection1 {
            get {
                return ResourceManager.GetString("ProductionCustomTrackingOptions_Selection1", resourceCulture);
            }
        }
        
        public static string ProductionCustomTrackingOptions_Selection2 {
            get {
                return ResourceManager.GetString("ProductionCustomTrackingOptions_Selection2", resourceCulture);
            }
        }
        
        public static string ProductionCustomTrackingOptions_TaskComplete1 {
            get {
                return ResourceManager.GetString("ProductionCustomTrackingOptions_TaskComplete1", resourceCulture);
            }
        }
        
        public static string ProductionCustomTrackingOptions_TaskComplete2 {
            get {
                return ResourceManager.GetString("ProductionCustomTrackingOptions_TaskComplete2", resourceCulture);
            }
        }
        
        public static string ProductionCustomTrackingOptions_TextEntry {
            get {
                return ResourceManager.GetString("ProductionCustomTrackingOptions_TextEntry", resourceCulture);
            }
        }
        
        public static string ProductionCutColumn_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionCutColumn_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionCutColumn_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionCutColumn_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionCutColumn_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionCutColumn_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionCutColumn_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionCutColumn_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupDescription_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroupDescription_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupDescription_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionGroupDescription_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionGroupFormattedNotes_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroupFormattedNotes_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupFormattedNotes_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionGroupFormattedNotes_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionGroupNotes_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroupNotes_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupNotes_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionGroupNotes_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionGroupReference_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroupReference_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupReference_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionGroupReference_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionGroupType_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionGroupType_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionGroupType_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionGroupType_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionMethod_Item_bo {
            get {
                return ResourceManager.GetString("ProductionMethod_Item_bo", resourceCulture);
            }
        }
        
        public static string ProductionMethod_Item_bo_Description {
            get {
                return ResourceManager.GetString("ProductionMethod_Item_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionNominalVolumeAssembled_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionNominalVolumeAssembled_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionNominalVolumeAssembled_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionNominalVolumeAssembled_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionNominalVolumeAssembled_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionNominalVolumeAssembled_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionNominalVolumeAssembled_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionNominalVolumeAssembled_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionPiecesCut_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionPiecesCut_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionPiecesCut_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionPiecesCut_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionPiecesCut_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionPiecesCut_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionPiecesCut_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionPiecesCut_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionStatus_Accepted {
            get {
                return ResourceManager.GetString("ProductionStatus_Accepted", resourceCulture);
            }
        }
        
        public static string ProductionStatus_Failed {
            get {
                return ResourceManager.GetString("ProductionStatus_Failed", resourceCulture);
            }
        }
        
        public static string ProductionStatus_None {
            get {
                return ResourceManager.GetString("ProductionStatus_None", resourceCulture);
            }
        }
        
        public static string ProductionStatus_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionStatus_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionStatus_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionStatus_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionStatus_RecallAccepted {
            get {
                return ResourceManager.GetString("ProductionStatus_RecallAccepted", resourceCulture);
            }
        }
        
        public static string ProductionStatus_RecallRejected {
            get {
                return ResourceManager.GetString("ProductionStatus_RecallRejected", resourceCulture);
            }
        }
        
        public static string ProductionStatus_RecallRequested {
            get {
                return ResourceManager.GetString("ProductionStatus_RecallRequested", resourceCulture);
            }
        }
        
        public static string ProductionStatus_Sent {
            get {
                return ResourceManager.GetString("ProductionStatus_Sent", resourceCulture);
            }
        }
        
        public static string ProductionTotalNominalVolume_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionTotalNominalVolume_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionTotalNominalVolume_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionTotalNominalVolume_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionTotalNominalVolume_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionTotalNominalVolume_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionTotalNominalVolume_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionTotalNominalVolume_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionTotalPieces_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProductionTotalPieces_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProductionTotalPieces_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProductionTotalPieces_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProductionTotalPieces_Structure_bo {
            get {
                return ResourceManager.GetString("ProductionTotalPieces_Structure_bo", resourceCulture);
            }
        }
        
        public static string ProductionTotalPieces_Structure_bo_Description {
            get {
                return ResourceManager.GetString("ProductionTotalPieces_Structure_bo_Description", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string Project_bo {
            get {
                return ResourceManager.GetString("Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectBuildingPermitNumber_Project_bo {
            get {
                return ResourceManager.GetString("ProjectBuildingPermitNumber_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectBuildingPermitNumber_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectBuildingPermitNumber_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectCategory_Project_bo {
            get {
                return ResourceManager.GetString("ProjectCategory_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectCategory_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectCategory_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectName_Project_bo {
            get {
                return ResourceManager.GetString("ProjectName_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectName_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectName_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectNotes_Project_bo {
            get {
                return ResourceManager.GetString("ProjectNotes_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectNotes_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectNotes_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectProductionGroupReference_ProductionGroup_bo {
            get {
                return ResourceManager.GetString("ProjectProductionGroupReference_ProductionGroup_bo", resourceCulture);
            }
        }
        
        public static string ProjectProductionGroupReference_ProductionGroup_bo_Description {
            get {
                return ResourceManager.GetString("ProjectProductionGroupReference_ProductionGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectReference_Project_bo {
            get {
                return ResourceManager.GetString("ProjectReference_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectReference_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectReference_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteAddress1_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteAddress1_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteAddress1_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteAddress1_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteAddress2_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteAddress2_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteAddress2_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteAddress2_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteCity_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteCity_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteCity_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteCity_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteFullAddress_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteFullAddress_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteFullAddress_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteFullAddress_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteName_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteName_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteName_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteName_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSitePostalCode_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSitePostalCode_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSitePostalCode_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSitePostalCode_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSiteState_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSiteState_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSiteState_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSiteState_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string ProjectSubdivision_Project_bo {
            get {
                return ResourceManager.GetString("ProjectSubdivision_Project_bo", resourceCulture);
            }
        }
        
        public static string ProjectSubdivision_Project_bo_Description {
            get {
                return ResourceManager.GetString("ProjectSubdivision_Project_bo_Description", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumber_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("PurchaseOrderNumber_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumber_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("PurchaseOrderNumber_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumber_InvoiceGroup_bo {
            get {
                return ResourceManager.GetString("PurchaseOrderNumber_InvoiceGroup_bo", resourceCulture);
            }
        }
        
        public static string PurchaseOrderNumber_InvoiceGroup_bo_Description {
            get {
                return ResourceManager.GetString("PurchaseOrderNumber_InvoiceGroup_bo_Description", resourceCulture);
            }
        }
        
        public static string Quantity_TransactionService_bo {
            get {
                return ResourceManager.GetString("Quantity_TransactionService_bo", resourceCulture);
            }
        }
        
        public static string QuantityToApply_QuantityOfOne {
            get {
                return ResourceManager.GetString("QuantityToApply_QuantityOfOne", resourceCulture);
            }
        }
        
        public static string QuantityToApply_SetupQuantity {
            get {
                return ResourceManager.GetString("QuantityToApply_SetupQuantity", resourceCulture);
            }
        }
        
        public static string QuantityToApply_TotalQuantity {
            get {
                return ResourceManager.GetString("QuantityToApply_TotalQuantity", resourceCulture);
            }
        }
        
        public static string QuantityToApply_TotalQuantityMinusOne {
            get {
                return ResourceManager.GetString("QuantityToApply_TotalQuantityMinusOne", resourceCulture);
            }
        }
        
        public static string QueryComplexity_UserInfo_NoRefresh {
            get {
                return ResourceManager.GetString("QueryComplexity_UserInfo_NoRefresh", resourceCulture);
            }
        }
        
        public static string QueryComplexity_UserInfo_Refresh {
            get {
                return ResourceManager.GetString("QueryComplexity_UserInfo_Refresh", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_Double {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_Double", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_None {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_None", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_Quadruple {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_Quadruple", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_Quintuple {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_Quintuple", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_Single {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_Single", resourceCulture);
            }
        }
        
        public static string QueryFilterCloseParenthesis_Triple {
            get {
                return ResourceManager.GetString("QueryFilterCloseParenthesis_Triple", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_Contains {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_Contains", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_Current {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_Current", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_DoesNotEqual {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_DoesNotEqual", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_End {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_End", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_Equals {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_Equals", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_GreaterThan {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_GreaterThan", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_GreaterThanOrEqual", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_In {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_In", resourceCulture);
            }
        }
        
        public static string QueryFilterCriterion_Last {
            get {
                return ResourceManager.GetString("QueryFilterCriterion_Last", resourceCulture);
            }
        }
    }
}
