namespace LormeNix.ProjectManagement.Resources {
    public partial class Resource {

        public static string ComponentItem_LumberPieces {
            get {
                return ResourceManager.GetString("ComponentItem_LumberPieces", resourceCulture);
            }
        }
        
        public static string ComponentItem_ManualCostChange {
            get {
                return ResourceManager.GetString("ComponentItem_ManualCostChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_MaterialCost {
            get {
                return ResourceManager.GetString("ComponentItem_MaterialCost", resourceCulture);
            }
        }
        
        public static string ComponentItem_MaterialCost_Description {
            get {
                return ResourceManager.GetString("ComponentItem_MaterialCost_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_NominalVolume {
            get {
                return ResourceManager.GetString("ComponentItem_NominalVolume", resourceCulture);
            }
        }
        
        public static string ComponentItem_NominalVolume_Description {
            get {
                return ResourceManager.GetString("ComponentItem_NominalVolume_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Openings {
            get {
                return ResourceManager.GetString("ComponentItem_Openings", resourceCulture);
            }
        }
        
        public static string ComponentItem_Openings_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Openings_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Pieces {
            get {
                return ResourceManager.GetString("ComponentItem_Pieces", resourceCulture);
            }
        }
        
        public static string ComponentItem_Pieces_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Pieces_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_PiecesLumber {
            get {
                return ResourceManager.GetString("ComponentItem_PiecesLumber", resourceCulture);
            }
        }
        
        public static string ComponentItem_PiecesLumber_Description {
            get {
                return ResourceManager.GetString("ComponentItem_PiecesLumber_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_PitchDifference {
            get {
                return ResourceManager.GetString("ComponentItem_PitchDifference", resourceCulture);
            }
        }
        
        public static string ComponentItem_PitchDifference_Description {
            get {
                return ResourceManager.GetString("ComponentItem_PitchDifference_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_PlateCost {
            get {
                return ResourceManager.GetString("ComponentItem_PlateCost", resourceCulture);
            }
        }
        
        public static string ComponentItem_PlatesPerTruss {
            get {
                return ResourceManager.GetString("ComponentItem_PlatesPerTruss", resourceCulture);
            }
        }
        
        public static string ComponentItem_PriceQuantity {
            get {
                return ResourceManager.GetString("ComponentItem_PriceQuantity", resourceCulture);
            }
        }
        
        public static string ComponentItem_PriceQuantity_Description {
            get {
                return ResourceManager.GetString("ComponentItem_PriceQuantity_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Quantity {
            get {
                return ResourceManager.GetString("ComponentItem_Quantity", resourceCulture);
            }
        }
        
        public static string ComponentItem_Quantity_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Quantity_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_RotationAngle {
            get {
                return ResourceManager.GetString("ComponentItem_RotationAngle", resourceCulture);
            }
        }
        
        public static string ComponentItem_RotationAngle_Description {
            get {
                return ResourceManager.GetString("ComponentItem_RotationAngle_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ScrewPerTruss {
            get {
                return ResourceManager.GetString("ComponentItem_ScrewPerTruss", resourceCulture);
            }
        }
        
        public static string ComponentItem_ScrewsPerTruss {
            get {
                return ResourceManager.GetString("ComponentItem_ScrewsPerTruss", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingArea {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingArea", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingArea_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingArea_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingAreaBack {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingAreaBack", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingAreaBack_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingAreaBack_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingAreaFront {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingAreaFront", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingAreaFront_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingAreaFront_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingPlies {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingPlies", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingPlies_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingPlies_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingSheets {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingSheets", resourceCulture);
            }
        }
        
        public static string ComponentItem_SheathingSheets_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SheathingSheets_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ShippingVolume {
            get {
                return ResourceManager.GetString("ComponentItem_ShippingVolume", resourceCulture);
            }
        }
        
        public static string ComponentItem_ShippingVolume_Description {
            get {
                return ResourceManager.GetString("ComponentItem_ShippingVolume_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Slope {
            get {
                return ResourceManager.GetString("ComponentItem_Slope", resourceCulture);
            }
        }
        
        public static string ComponentItem_Slope_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Slope_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Span {
            get {
                return ResourceManager.GetString("ComponentItem_Span", resourceCulture);
            }
        }
        
        public static string ComponentItem_Span_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Span_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_SpanChange {
            get {
                return ResourceManager.GetString("ComponentItem_SpanChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_SpanChange_Description {
            get {
                return ResourceManager.GetString("ComponentItem_SpanChange_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Subassemblies {
            get {
                return ResourceManager.GetString("ComponentItem_Subassemblies", resourceCulture);
            }
        }
        
        public static string ComponentItem_Subassemblies_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Subassemblies_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TopChordPitch {
            get {
                return ResourceManager.GetString("ComponentItem_TopChordPitch", resourceCulture);
            }
        }
        
        public static string ComponentItem_TopChordPitch_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TopChordPitch_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TotalJointQuantity {
            get {
                return ResourceManager.GetString("ComponentItem_TotalJointQuantity", resourceCulture);
            }
        }
        
        public static string ComponentItem_TotalJointQuantity_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TotalJointQuantity_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TransportHeight {
            get {
                return ResourceManager.GetString("ComponentItem_TransportHeight", resourceCulture);
            }
        }
        
        public static string ComponentItem_TransportHeight_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TransportHeight_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TransportLength {
            get {
                return ResourceManager.GetString("ComponentItem_TransportLength", resourceCulture);
            }
        }
        
        public static string ComponentItem_TransportLength_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TransportLength_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TrussCost {
            get {
                return ResourceManager.GetString("ComponentItem_TrussCost", resourceCulture);
            }
        }
        
        public static string ComponentItem_TrussCost_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TrussCost_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TrussDesign {
            get {
                return ResourceManager.GetString("ComponentItem_TrussDesign", resourceCulture);
            }
        }
        
        public static string ComponentItem_TrussDesign_Description {
            get {
                return ResourceManager.GetString("ComponentItem_TrussDesign_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_TrussType {
            get {
                return ResourceManager.GetString("ComponentItem_TrussType", resourceCulture);
            }
        }
        
        public static string ComponentItem_TypeName {
            get {
                return ResourceManager.GetString("ComponentItem_TypeName", resourceCulture);
            }
        }
        
        public static string ComponentItem_UniquePieces {
            get {
                return ResourceManager.GetString("ComponentItem_UniquePieces", resourceCulture);
            }
        }
        
        public static string ComponentItem_UniquePieces_Description {
            get {
                return ResourceManager.GetString("ComponentItem_UniquePieces_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Units {
            get {
                return ResourceManager.GetString("ComponentItem_Units", resourceCulture);
            }
        }
        
        public static string ComponentItem_WallLength {
            get {
                return ResourceManager.GetString("ComponentItem_WallLength", resourceCulture);
            }
        }
        
        public static string ComponentItem_WallLength_Description {
            get {
                return ResourceManager.GetString("ComponentItem_WallLength_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Weight {
            get {
                return ResourceManager.GetString("ComponentItem_Weight", resourceCulture);
            }
        }
        
        public static string ComponentItem_Weight_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Weight_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_WorkUnits {
            get {
                return ResourceManager.GetString("ComponentItem_WorkUnits", resourceCulture);
            }
        }
        
        public static string ComponentItem_WorkUnits_Description {
            get {
                return ResourceManager.GetString("ComponentItem_WorkUnits_Description", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Blocks {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Blocks", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_BottomChords {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_BottomChords", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_GableStud {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_GableStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Others {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Others", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_OutsideGableStud {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_OutsideGableStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Ribbon {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Ribbon", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Scabs {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Scabs", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Slider {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Slider", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_TopChords {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_TopChords", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_TrimEnds {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_TrimEnds", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Webs {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Webs", resourceCulture);
            }
        }
        
        public static string ComponentPieceMemberType_Wedge {
            get {
                return ResourceManager.GetString("ComponentPieceMemberType_Wedge", resourceCulture);
            }
        }
        
        public static string ComponentPieceType_Members {
            get {
                return ResourceManager.GetString("ComponentPieceType_Members", resourceCulture);
            }
        }
        
        public static string ComponentPieceType_Miscellaneous {
            get {
                return ResourceManager.GetString("ComponentPieceType_Miscellaneous", resourceCulture);
            }
        }
        
        public static string ComponentPieceType_Plates {
            get {
                return ResourceManager.GetString("ComponentPieceType_Plates", resourceCulture);
            }
        }
        
        public static string ComponentPieceType_Sheathing {
            get {
                return ResourceManager.GetString("ComponentPieceType_Sheathing", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_AngledStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_AngledStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Backer {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Backer", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Beam {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Beam", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Block {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Block", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_BottomNailerSill {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_BottomNailerSill", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_BottomPlate {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_BottomPlate", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Bracing {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Bracing", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Cap {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Cap", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_CornerPost {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_CornerPost", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_CrippleSill {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_CrippleSill", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_CriticalStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_CriticalStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_EndPadding {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_EndPadding", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Filler {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Filler", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FillerBottomNailer {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FillerBottomNailer", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FillerCripple {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FillerCripple", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FillerTopNailer {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FillerTopNailer", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FireBlock {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FireBlock", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FlatBlock {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FlatBlock", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_FlatStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_FlatStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Header {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Header", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderBottomNailer {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderBottomNailer", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderCap {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderCap", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderCripple {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderCripple", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderPlate {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderPlate", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderSill {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderSill", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_HeaderTopNailer {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_HeaderTopNailer", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_JackStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_JackStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_KingStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_KingStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_NailingStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_NailingStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Nog {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Nog", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_PackingStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_PackingStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Pad {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Pad", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Post {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Post", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_RippedStud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_RippedStud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Rung {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Rung", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_SafetyRail {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_SafetyRail", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_StripBracing {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_StripBracing", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Stud {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Stud", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_TopPlate {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_TopPlate", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_VeryBottomPlate {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_VeryBottomPlate", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_VeryTopPlate {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_VeryTopPlate", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_WindowSill {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_WindowSill", resourceCulture);
            }
        }
        
        public static string ComponentPieceWallMemberType_Wood {
            get {
                return ResourceManager.GetString("ComponentPieceWallMemberType_Wood", resourceCulture);
            }
        }
        
        public static string CompositeItem_TypeName {
            get {
                return ResourceManager.GetString("CompositeItem_TypeName", resourceCulture);
            }
        }
        
        public static string ConfigureOrientation_RemoveInUseError {
            get {
                return ResourceManager.GetString("ConfigureOrientation_RemoveInUseError", resourceCulture);
            }
        }
        
        public static string Consolidation_ItemsInGroups {
            get {
                return ResourceManager.GetString("Consolidation_ItemsInGroups", resourceCulture);
            }
        }
        
        public static string ContractPriceDescriptionName {
            get {
                return ResourceManager.GetString("ContractPriceDescriptionName", resourceCulture);
            }
        }
        
        public static string CreateCopiedGroupReference {
            get {
                return ResourceManager.GetString("CreateCopiedGroupReference", resourceCulture);
            }
        }
        
        public static string CreateCopiedGroupReference_Cancel {
            get {
                return ResourceManager.GetString("CreateCopiedGroupReference_Cancel", resourceCulture);
            }
        }
        
        public static string CreateCopiedGroupReference_NotUnique {
            get {
                return ResourceManager.GetString("CreateCopiedGroupReference_NotUnique", resourceCulture);
            }
        }
        
        public static string CreateGroup_GroupCreationUnavailable {
            get {
                return ResourceManager.GetString("CreateGroup_GroupCreationUnavailable", resourceCulture);
            }
        }
        
        public static string CreateGroup_NoSelectedReferenceItems {
            get {
                return ResourceManager.GetString("CreateGroup_NoSelectedReferenceItems", resourceCulture);
            }
        }
        
        public static string CreateGroupReference_NoSelectedReferenceItems {
            get {
                return ResourceManager.GetString("CreateGroupReference_NoSelectedReferenceItems", resourceCulture);
            }
        }
        
        public static string CreateInvoiceGroup {
            get {
                return ResourceManager.GetString("CreateInvoiceGroup", resourceCulture);
            }
        }
        
        public static string CreateNewProject_CloseCallerDialogConfirmationMessage {
            get {
                return ResourceManager.GetString("CreateNewProject_CloseCallerDialogConfirmationMessage", resourceCulture);
            }
        }
        
        public static string Dashboard_Delete_Warning_Msg {
            get {
                return ResourceManager.GetString("Dashboard_Delete_Warning_Msg", resourceCulture);
            }
        }
        
        public static string Dashboard_EntityDeleted {
            get {
                return ResourceManager.GetString("Dashboard_EntityDeleted", resourceCulture);
            }
        }
        
        public static string Dashboard_MultipleEntity {
            get {
                return ResourceManager.GetString("Dashboard_MultipleEntity", resourceCulture);
            }
        }
        
        public static string DateDiffWorkDayCustomFunction_Description {
            get {
                return ResourceManager.GetString("DateDiffWorkDayCustomFunction_Description", resourceCulture);
            }
        }
        
        public static string DateMoverDialog_CancelChanges {
            get {
                return ResourceManager.GetString("DateMoverDialog_CancelChanges", resourceCulture);
            }
        }
        
        public static string DateMoverDialog_Title {
            get {
                return ResourceManager.GetString("DateMoverDialog_Title", resourceCulture);
            }
        }
        
        public static string DefaultOrientation_Reverse {
            get {
                return ResourceManager.GetString("DefaultOrientation_Reverse", resourceCulture);
            }
        }
        
        public static string DefaultOrientation_Standard {
            get {
                return ResourceManager.GetString("DefaultOrientation_Standard", resourceCulture);
            }
        }
        
        public static string Delete_From {
            get {
                return ResourceManager.GetString("Delete_From", resourceCulture);
            }
        }
        
        public static string Delete_FromFacility {
            get {
                return ResourceManager.GetString("Delete_FromFacility", resourceCulture);
            }
        }
        
        public static string DeletingStructure_ErrorDeletingFolders {
            get {
                return ResourceManager.GetString("DeletingStructure_ErrorDeletingFolders", resourceCulture);
            }
        }
        
        public static string DeliveryBandingPack_NotAvailable {
            get {
                return ResourceManager.GetString("DeliveryBandingPack_NotAvailable", resourceCulture);
            }
        }
        
        public static string DeliveryGroup_DisplayName {
            get {
                return ResourceManager.GetString("DeliveryGroup_DisplayName", resourceCulture);
            }
        }
        
        public static string DeliveryGroup_Format_ReferenceUnique {
            get {
                return ResourceManager.GetString("DeliveryGroup_Format_ReferenceUnique", resourceCulture);
            }
        }
        
        public static string DeliveryGroupItem_NotAvailable {
            get {
                return ResourceManager.GetString("DeliveryGroupItem_NotAvailable", resourceCulture);
            }
        }
        
        public static string DeliveryGroupItem_NotCurrent {
            get {
                return ResourceManager.GetString("DeliveryGroupItem_NotCurrent", resourceCulture);
            }
        }
        
        public static string DeliveryGroupItem_QuantityNotAvailable {
            get {
                return ResourceManager.GetString("DeliveryGroupItem_QuantityNotAvailable", resourceCulture);
            }
        }
        
        public static string DeliveryGroups_AssignedGroupsHeader {
            get {
                return ResourceManager.GetString("DeliveryGroups_AssignedGroupsHeader", resourceCulture);
            }
        }

        public static string DeliveryGroups_AssignedItemsHeader {
            get {
                return ResourceManager.GetString("DeliveryGroups_AssignedItemsHeader", resourceCulture);
            }
        }
        
        public static string DeliveryGroups_AvailableGroupsHeader {
            get {
                return ResourceManager.GetString("DeliveryGroups_AvailableGroupsHeader", resourceCulture);
            }
        }
        
        public static string DeliveryGroups_AvailableItemsHeader {
            get {
                return ResourceManager.GetString("DeliveryGroups_AvailableItemsHeader", resourceCulture);
            }
        }
        
        public static string DetailLocation_End {
            get {
                return ResourceManager.GetString("DetailLocation_End", resourceCulture);
            }
        }
        
        public static string DetailLocation_Internal {
            get {
                return ResourceManager.GetString("DetailLocation_Internal", resourceCulture);
            }
        }
        
        public static string DirectoryPath_TractMasters {
            get {
                return ResourceManager.GetString("DirectoryPath_TractMasters", resourceCulture);
            }
        }
        
        public static string DistanceToSiteCalculation_CalculationError {
            get {
                return ResourceManager.GetString("DistanceToSiteCalculation_CalculationError", resourceCulture);
            }
        }
        
        public static string DistanceToSiteCalculation_InvalidKey {
            get {
                return ResourceManager.GetString("DistanceToSiteCalculation_InvalidKey", resourceCulture);
            }
        }
        
        public static string DistanceToSiteCalculation_MissingAddresses {
            get {
                return ResourceManager.GetString("DistanceToSiteCalculation_MissingAddresses", resourceCulture);
            }
        }
        
        public static string DistanceToSiteCalculation_ToolTip {
            get {
                return ResourceManager.GetString("DistanceToSiteCalculation_ToolTip", resourceCulture);
            }
        }
        
        public static string DriveTimeToSiteCalculation_CalculationError {
            get {
                return ResourceManager.GetString("DriveTimeToSiteCalculation_CalculationError", resourceCulture);
            }
        }
        
        public static string DriveTimeToSiteCalculation_InvalidKey {
            get {
                return ResourceManager.GetString("DriveTimeToSiteCalculation_InvalidKey", resourceCulture);
            }
        }
        
        public static string DriveTimeToSiteCalculation_MissingAddresses {
            get {
                return ResourceManager.GetString("DriveTimeToSiteCalculation_MissingAddresses", resourceCulture);
            }
        }
        
        public static string DriveTimeToSiteCalculation_ToolTip {
            get {
                return ResourceManager.GetString("DriveTimeToSiteCalculation_ToolTip", resourceCulture);
            }
        }
        
        public static string EndVertical {
            get {
                return ResourceManager.GetString("EndVertical", resourceCulture);
            }
        }
        
        public static string Entity_CannotDelete {
            get {
                return ResourceManager.GetString("Entity_CannotDelete", resourceCulture);
            }
        }
        
        public static string Error_ModifyMaterials_ManualEntryMaterialForCompositeItem {
            get {
                return ResourceManager.GetString("Error_ModifyMaterials_ManualEntryMaterialForCompositeItem", resourceCulture);
            }
        }
        
        public static string Export_BCCXMLExportProgressBarHeader {
            get {
                return ResourceManager.GetString("Export_BCCXMLExportProgressBarHeader", resourceCulture);
            }
        }
        
        public static string Export_BCCXMLExportProgressBarMessage {
            get {
                return ResourceManager.GetString("Export_BCCXMLExportProgressBarMessage", resourceCulture);
            }
        }
        
        public static string ExportFolderName_Structure {
            get {
                return ResourceManager.GetString("ExportFolderName_Structure", resourceCulture);
            }
        }
        
        public static string ExternalTriggerError_Text {
            get {
                return ResourceManager.GetString("ExternalTriggerError_Text", resourceCulture);
            }
        }
        
        public static string ExternalTriggerError_Title {
            get {
                return ResourceManager.GetString("ExternalTriggerError_Title", resourceCulture);
            }
        }
        
        public static string FabricatedTypeEnum_FieldFramed {
            get {
                return ResourceManager.GetString("FabricatedTypeEnum_FieldFramed", resourceCulture);
            }
        }
        
        public static string FabricatedTypeEnum_Manufactured {
            get {
                return ResourceManager.GetString("FabricatedTypeEnum_Manufactured", resourceCulture);
            }
        }
        
        public static string FabricatedTypeEnum_Service {
            get {
                return ResourceManager.GetString("FabricatedTypeEnum_Service", resourceCulture);
            }
        }
        
        public static string Facility_TypeName {
            get {
                return ResourceManager.GetString("Facility_TypeName", resourceCulture);
            }
        }
        
        public static string FacilityAdditionalOutFileMessage {
            get {
                return ResourceManager.GetString("FacilityAdditionalOutFileMessage", resourceCulture);
            }
        }
        
        public static string FileFilter_ArchiveRestoreFiles {
            get {
                return ResourceManager.GetString("FileFilter_ArchiveRestoreFiles", resourceCulture);
            }
        }
        
        public static string FileFilter_CSVFiles {
            get {
                return ResourceManager.GetString("FileFilter_CSVFiles", resourceCulture);
            }
        }
        
        public static string FileFilter_ImportExportFiles {
            get {
                return ResourceManager.GetString("FileFilter_ImportExportFiles", resourceCulture);
            }
        }
        
        public static string FileFilter_ImportStructure {
            get {
                return ResourceManager.GetString("FileFilter_ImportStructure", resourceCulture);
            }
        }
        
        public static string FileFilter_ImportTractGroups {
            get {
                return ResourceManager.GetString("FileFilter_ImportTractGroups", resourceCulture);
            }
        }
    }
}
