namespace LormeNix.ProjectManagement.Resources {
    public partial class Resource {
        
        public static string Component_IncludeNonStructuralJoints {
            get {
                return ResourceManager.GetString("Component_IncludeNonStructuralJoints", resourceCulture);
            }
        }
        
        public static string Component_IncludeNonStructuralJoints_Description {
            get {
                return ResourceManager.GetString("Component_IncludeNonStructuralJoints_Description", resourceCulture);
            }
        }
        
        public static string Component_IncludeSpliceJoints {
            get {
                return ResourceManager.GetString("Component_IncludeSpliceJoints", resourceCulture);
            }
        }
        
        public static string Component_IncludeSpliceJoints_Description {
            get {
                return ResourceManager.GetString("Component_IncludeSpliceJoints_Description", resourceCulture);
            }
        }
        
        public static string Component_IncludeWebJoints {
            get {
                return ResourceManager.GetString("Component_IncludeWebJoints", resourceCulture);
            }
        }
        
        public static string Component_IncludeWebJoints_Description {
            get {
                return ResourceManager.GetString("Component_IncludeWebJoints_Description", resourceCulture);
            }
        }
        
        public static string Component_JointLocationVariance {
            get {
                return ResourceManager.GetString("Component_JointLocationVariance", resourceCulture);
            }
        }
        
        public static string Component_JointLocationVariance_Description {
            get {
                return ResourceManager.GetString("Component_JointLocationVariance_Description", resourceCulture);
            }
        }
        
        public static string Component_LeftButtCut {
            get {
                return ResourceManager.GetString("Component_LeftButtCut", resourceCulture);
            }
        }
        
        public static string Component_LeftCantilever {
            get {
                return ResourceManager.GetString("Component_LeftCantilever", resourceCulture);
            }
        }
        
        public static string Component_LeftHeelHeight {
            get {
                return ResourceManager.GetString("Component_LeftHeelHeight", resourceCulture);
            }
        }
        
        public static string Component_LeftHeelHeight_Description {
            get {
                return ResourceManager.GetString("Component_LeftHeelHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_LeftStub {
            get {
                return ResourceManager.GetString("Component_LeftStub", resourceCulture);
            }
        }
        
        public static string Component_LeftTopChordOverhang {
            get {
                return ResourceManager.GetString("Component_LeftTopChordOverhang", resourceCulture);
            }
        }
        
        public static string Component_LeftTopChordOverhang_Description {
            get {
                return ResourceManager.GetString("Component_LeftTopChordOverhang_Description", resourceCulture);
            }
        }
        
        public static string Component_LengthChangeForChords {
            get {
                return ResourceManager.GetString("Component_LengthChangeForChords", resourceCulture);
            }
        }
        
        public static string Component_LengthChangeForChords_Description {
            get {
                return ResourceManager.GetString("Component_LengthChangeForChords_Description", resourceCulture);
            }
        }
        
        public static string Component_LengthChangeForWebs {
            get {
                return ResourceManager.GetString("Component_LengthChangeForWebs", resourceCulture);
            }
        }
        
        public static string Component_LengthChangeForWebs_Description {
            get {
                return ResourceManager.GetString("Component_LengthChangeForWebs_Description", resourceCulture);
            }
        }
        
        public static string Component_LoadBearing {
            get {
                return ResourceManager.GetString("Component_LoadBearing", resourceCulture);
            }
        }
        
        public static string Component_LoadBearing_Description {
            get {
                return ResourceManager.GetString("Component_LoadBearing_Description", resourceCulture);
            }
        }
        
        public static string Component_Location {
            get {
                return ResourceManager.GetString("Component_Location", resourceCulture);
            }
        }
        
        public static string Component_Location_Description {
            get {
                return ResourceManager.GetString("Component_Location_Description", resourceCulture);
            }
        }
        
        public static string Component_ManualMembers {
            get {
                return ResourceManager.GetString("Component_ManualMembers", resourceCulture);
            }
        }
        
        public static string Component_ManualMembers_Description {
            get {
                return ResourceManager.GetString("Component_ManualMembers_Description", resourceCulture);
            }
        }
        
        public static string Component_MiterCuts {
            get {
                return ResourceManager.GetString("Component_MiterCuts", resourceCulture);
            }
        }
        
        public static string Component_MiterCuts_Description {
            get {
                return ResourceManager.GetString("Component_MiterCuts_Description", resourceCulture);
            }
        }
        
        public static string Component_Name {
            get {
                return ResourceManager.GetString("Component_Name", resourceCulture);
            }
        }
        
        public static string Component_Name_Description {
            get {
                return ResourceManager.GetString("Component_Name_Description", resourceCulture);
            }
        }
        
        public static string Component_OpeningHeight {
            get {
                return ResourceManager.GetString("Component_OpeningHeight", resourceCulture);
            }
        }
        
        public static string Component_OpeningHeight_Description {
            get {
                return ResourceManager.GetString("Component_OpeningHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_OpeningWidth {
            get {
                return ResourceManager.GetString("Component_OpeningWidth", resourceCulture);
            }
        }
        
        public static string Component_OpeningWidth_Description {
            get {
                return ResourceManager.GetString("Component_OpeningWidth_Description", resourceCulture);
            }
        }
        
        public static string Component_OutsideGableStudPly {
            get {
                return ResourceManager.GetString("Component_OutsideGableStudPly", resourceCulture);
            }
        }
        
        public static string Component_OutsideGableStudPly_Description {
            get {
                return ResourceManager.GetString("Component_OutsideGableStudPly_Description", resourceCulture);
            }
        }
        
        public static string Component_OverallHeight {
            get {
                return ResourceManager.GetString("Component_OverallHeight", resourceCulture);
            }
        }
        
        public static string Component_OverallHeight_Description {
            get {
                return ResourceManager.GetString("Component_OverallHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_OverallWidth {
            get {
                return ResourceManager.GetString("Component_OverallWidth", resourceCulture);
            }
        }
        
        public static string Component_OverallWidth_Description {
            get {
                return ResourceManager.GetString("Component_OverallWidth_Description", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaks {
            get {
                return ResourceManager.GetString("Component_PitchBreaks", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaks_Description {
            get {
                return ResourceManager.GetString("Component_PitchBreaks_Description", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaksBottom {
            get {
                return ResourceManager.GetString("Component_PitchBreaksBottom", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaksBottom_Description {
            get {
                return ResourceManager.GetString("Component_PitchBreaksBottom_Description", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaksTop {
            get {
                return ResourceManager.GetString("Component_PitchBreaksTop", resourceCulture);
            }
        }
        
        public static string Component_PitchBreaksTop_Description {
            get {
                return ResourceManager.GetString("Component_PitchBreaksTop_Description", resourceCulture);
            }
        }
        
        public static string Component_Ply {
            get {
                return ResourceManager.GetString("Component_Ply", resourceCulture);
            }
        }
        
        public static string Component_Ply_Description {
            get {
                return ResourceManager.GetString("Component_Ply_Description", resourceCulture);
            }
        }
        
        public static string Component_Raked {
            get {
                return ResourceManager.GetString("Component_Raked", resourceCulture);
            }
        }
        
        public static string Component_Raked_Description {
            get {
                return ResourceManager.GetString("Component_Raked_Description", resourceCulture);
            }
        }
        
        public static string Component_RightBottomChordPitch {
            get {
                return ResourceManager.GetString("Component_RightBottomChordPitch", resourceCulture);
            }
        }
        
        public static string Component_RightBottomChordPitch_Description {
            get {
                return ResourceManager.GetString("Component_RightBottomChordPitch_Description", resourceCulture);
            }
        }
        
        public static string Component_RightButtCut {
            get {
                return ResourceManager.GetString("Component_RightButtCut", resourceCulture);
            }
        }
        
        public static string Component_RightCantilever {
            get {
                return ResourceManager.GetString("Component_RightCantilever", resourceCulture);
            }
        }
        
        public static string Component_RightHeelHeight {
            get {
                return ResourceManager.GetString("Component_RightHeelHeight", resourceCulture);
            }
        }
        
        public static string Component_RightHeelHeight_Description {
            get {
                return ResourceManager.GetString("Component_RightHeelHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_RightStub {
            get {
                return ResourceManager.GetString("Component_RightStub", resourceCulture);
            }
        }
        
        public static string Component_RightTopChordOverhang {
            get {
                return ResourceManager.GetString("Component_RightTopChordOverhang", resourceCulture);
            }
        }
        
        public static string Component_RightTopChordOverhang_Description {
            get {
                return ResourceManager.GetString("Component_RightTopChordOverhang_Description", resourceCulture);
            }
        }
        
        public static string Component_RightTopChordPitch {
            get {
                return ResourceManager.GetString("Component_RightTopChordPitch", resourceCulture);
            }
        }
        
        public static string Component_RightTopChordPitch_Description {
            get {
                return ResourceManager.GetString("Component_RightTopChordPitch_Description", resourceCulture);
            }
        }
        
        public static string Component_RippedBevel {
            get {
                return ResourceManager.GetString("Component_RippedBevel", resourceCulture);
            }
        }
        
        public static string Component_RippedBevel_Description {
            get {
                return ResourceManager.GetString("Component_RippedBevel_Description", resourceCulture);
            }
        }
        
        public static string Component_RoofTrussOverallHeight {
            get {
                return ResourceManager.GetString("Component_RoofTrussOverallHeight", resourceCulture);
            }
        }
        
        public static string Component_RoofTrussOverallHeight_Description {
            get {
                return ResourceManager.GetString("Component_RoofTrussOverallHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_SavedAsOpening {
            get {
                return ResourceManager.GetString("Component_SavedAsOpening", resourceCulture);
            }
        }
        
        public static string Component_SavedAsOpening_Description {
            get {
                return ResourceManager.GetString("Component_SavedAsOpening_Description", resourceCulture);
            }
        }
        
        public static string Component_SetupJoints {
            get {
                return ResourceManager.GetString("Component_SetupJoints", resourceCulture);
            }
        }
        
        public static string Component_SetupJoints_Description {
            get {
                return ResourceManager.GetString("Component_SetupJoints_Description", resourceCulture);
            }
        }
        
        public static string Component_SheathingPliesBack {
            get {
                return ResourceManager.GetString("Component_SheathingPliesBack", resourceCulture);
            }
        }
        
        public static string Component_SheathingPliesBack_Description {
            get {
                return ResourceManager.GetString("Component_SheathingPliesBack_Description", resourceCulture);
            }
        }
        
        public static string Component_SheathingPliesFront {
            get {
                return ResourceManager.GetString("Component_SheathingPliesFront", resourceCulture);
            }
        }
        
        public static string Component_SheathingPliesFront_Description {
            get {
                return ResourceManager.GetString("Component_SheathingPliesFront_Description", resourceCulture);
            }
        }
        
        public static string Component_SingleBevel {
            get {
                return ResourceManager.GetString("Component_SingleBevel", resourceCulture);
            }
        }
        
        public static string Component_SingleBevel_Description {
            get {
                return ResourceManager.GetString("Component_SingleBevel_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyCriticalStudsQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyCriticalStudsQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyCriticalStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyCriticalStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyFillerBottomNailersQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyFillerBottomNailersQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyFillerBottomNailersQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyFillerBottomNailersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyHeadersQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyHeadersQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyHeadersQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyHeadersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyKingStudsQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyKingStudsQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyKingStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyKingStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyNailingStudsQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyNailingStudsQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyNailingStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyNailingStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyTrimmersQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyTrimmersQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyTrimmersQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyTrimmersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyWindowSillsQty {
            get {
                return ResourceManager.GetString("Component_SinglePlyWindowSillsQty", resourceCulture);
            }
        }
        
        public static string Component_SinglePlyWindowSillsQty_Description {
            get {
                return ResourceManager.GetString("Component_SinglePlyWindowSillsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_SingleStripBracingQty {
            get {
                return ResourceManager.GetString("Component_SingleStripBracingQty", resourceCulture);
            }
        }
        
        public static string Component_SingleStripBracingQty_Description {
            get {
                return ResourceManager.GetString("Component_SingleStripBracingQty_Description", resourceCulture);
            }
        }
        
        public static string Component_Span {
            get {
                return ResourceManager.GetString("Component_Span", resourceCulture);
            }
        }
        
        public static string Component_Span_Description {
            get {
                return ResourceManager.GetString("Component_Span_Description", resourceCulture);
            }
        }
        
        public static string Component_SpliceBlock {
            get {
                return ResourceManager.GetString("Component_SpliceBlock", resourceCulture);
            }
        }
        
        public static string Component_SpliceBlock_Description {
            get {
                return ResourceManager.GetString("Component_SpliceBlock_Description", resourceCulture);
            }
        }
        
        public static string Component_SplicesAll {
            get {
                return ResourceManager.GetString("Component_SplicesAll", resourceCulture);
            }
        }
        
        public static string Component_SplicesAll_Description {
            get {
                return ResourceManager.GetString("Component_SplicesAll_Description", resourceCulture);
            }
        }
        
        public static string Component_SplicesBottom {
            get {
                return ResourceManager.GetString("Component_SplicesBottom", resourceCulture);
            }
        }
        
        public static string Component_SplicesBottom_Description {
            get {
                return ResourceManager.GetString("Component_SplicesBottom_Description", resourceCulture);
            }
        }
        
        public static string Component_SplicesTop {
            get {
                return ResourceManager.GetString("Component_SplicesTop", resourceCulture);
            }
        }
        
        public static string Component_SplicesTop_Description {
            get {
                return ResourceManager.GetString("Component_SplicesTop_Description", resourceCulture);
            }
        }
        
        public static string Component_StaggeredStud {
            get {
                return ResourceManager.GetString("Component_StaggeredStud", resourceCulture);
            }
        }
        
        public static string Component_StaggeredStud_Description {
            get {
                return ResourceManager.GetString("Component_StaggeredStud_Description", resourceCulture);
            }
        }
        
        public static string Component_StitchPlate {
            get {
                return ResourceManager.GetString("Component_StitchPlate", resourceCulture);
            }
        }
        
        public static string Component_StitchPlate_Description {
            get {
                return ResourceManager.GetString("Component_StitchPlate_Description", resourceCulture);
            }
        }
        
        public static string Component_TemplateLibraryItemName {
            get {
                return ResourceManager.GetString("Component_TemplateLibraryItemName", resourceCulture);
            }
        }
        
        public static string Component_TemplateLibraryItemName_Description {
            get {
                return ResourceManager.GetString("Component_TemplateLibraryItemName_Description", resourceCulture);
            }
        }
        
        public static string Component_TemplateLibraryName {
            get {
                return ResourceManager.GetString("Component_TemplateLibraryName", resourceCulture);
            }
        }
        
        public static string Component_TemplateLibraryName_Description {
            get {
                return ResourceManager.GetString("Component_TemplateLibraryName_Description", resourceCulture);
            }
        }
        
        public static string Component_TopChordMembers {
            get {
                return ResourceManager.GetString("Component_TopChordMembers", resourceCulture);
            }
        }
        
        public static string Component_TopChordMembers_Description {
            get {
                return ResourceManager.GetString("Component_TopChordMembers_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyCriticalStudsQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyCriticalStudsQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyCriticalStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyCriticalStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyFillerBottomNailersQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyFillerBottomNailersQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyFillerBottomNailersQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyFillerBottomNailersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyHeadersQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyHeadersQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyHeadersQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyHeadersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyKingStudsQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyKingStudsQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyKingStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyKingStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyNailingStudsQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyNailingStudsQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyNailingStudsQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyNailingStudsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyTrimmersQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyTrimmersQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyTrimmersQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyTrimmersQty_Description", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyWindowSillsQty {
            get {
                return ResourceManager.GetString("Component_TriplePlyWindowSillsQty", resourceCulture);
            }
        }
        
        public static string Component_TriplePlyWindowSillsQty_Description {
            get {
                return ResourceManager.GetString("Component_TriplePlyWindowSillsQty_Description", resourceCulture);
            }
        }
        
        public static string Component_UnplatedJoints {
            get {
                return ResourceManager.GetString("Component_UnplatedJoints", resourceCulture);
            }
        }
        
        public static string Component_WallFabricationType {
            get {
                return ResourceManager.GetString("Component_WallFabricationType", resourceCulture);
            }
        }
        
        public static string Component_WallFabricationType_Description {
            get {
                return ResourceManager.GetString("Component_WallFabricationType_Description", resourceCulture);
            }
        }
        
        public static string Component_WallPanelOverallHeight {
            get {
                return ResourceManager.GetString("Component_WallPanelOverallHeight", resourceCulture);
            }
        }
        
        public static string Component_WallPanelOverallHeight_Description {
            get {
                return ResourceManager.GetString("Component_WallPanelOverallHeight_Description", resourceCulture);
            }
        }
        
        public static string Component_WallStudSpacing {
            get {
                return ResourceManager.GetString("Component_WallStudSpacing", resourceCulture);
            }
        }
        
        public static string Component_WallStudSpacing_Description {
            get {
                return ResourceManager.GetString("Component_WallStudSpacing_Description", resourceCulture);
            }
        }
        
        public static string Component_WallType {
            get {
                return ResourceManager.GetString("Component_WallType", resourceCulture);
            }
        }
        
        public static string Component_WallType_Description {
            get {
                return ResourceManager.GetString("Component_WallType_Description", resourceCulture);
            }
        }
        
        public static string Component_WidthChangeForChords {
            get {
                return ResourceManager.GetString("Component_WidthChangeForChords", resourceCulture);
            }
        }
        
        public static string Component_WidthChangeForChords_Description {
            get {
                return ResourceManager.GetString("Component_WidthChangeForChords_Description", resourceCulture);
            }
        }
        
        public static string Component_WidthChangeForWebs {
            get {
                return ResourceManager.GetString("Component_WidthChangeForWebs", resourceCulture);
            }
        }
        
        public static string Component_WidthChangeForWebs_Description {
            get {
                return ResourceManager.GetString("Component_WidthChangeForWebs_Description", resourceCulture);
            }
        }
        
        public static string ComponentDataType_ComponentDetail {
            get {
                return ResourceManager.GetString("ComponentDataType_ComponentDetail", resourceCulture);
            }
        }
        
        public static string ComponentDataType_LaborCostCalculation {
            get {
                return ResourceManager.GetString("ComponentDataType_LaborCostCalculation", resourceCulture);
            }
        }
        
        public static string ComponentDataType_LaborCostCategory {
            get {
                return ResourceManager.GetString("ComponentDataType_LaborCostCategory", resourceCulture);
            }
        }
        
        public static string ComponentDetail_NumberOfJoins {
            get {
                return ResourceManager.GetString("ComponentDetail_NumberOfJoins", resourceCulture);
            }
        }
        
        public static string ComponentDetail_Span {
            get {
                return ResourceManager.GetString("ComponentDetail_Span", resourceCulture);
            }
        }
        
        public static string ComponentItem_ActualVolume {
            get {
                return ResourceManager.GetString("ComponentItem_ActualVolume", resourceCulture);
            }
        }
        
        public static string ComponentItem_ActualVolume_Description {
            get {
                return ResourceManager.GetString("ComponentItem_ActualVolume_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_AlternateHeight {
            get {
                return ResourceManager.GetString("ComponentItem_AlternateHeight", resourceCulture);
            }
        }
        
        public static string ComponentItem_AlternateHeight_Description {
            get {
                return ResourceManager.GetString("ComponentItem_AlternateHeight_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_AlternateLength {
            get {
                return ResourceManager.GetString("ComponentItem_AlternateLength", resourceCulture);
            }
        }
        
        public static string ComponentItem_AlternateLength_Description {
            get {
                return ResourceManager.GetString("ComponentItem_AlternateLength_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ApplyCostScheme {
            get {
                return ResourceManager.GetString("ComponentItem_ApplyCostScheme", resourceCulture);
            }
        }
        
        public static string ComponentItem_ApplyCostScheme_ManualCostChange {
            get {
                return ResourceManager.GetString("ComponentItem_ApplyCostScheme_ManualCostChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_Area {
            get {
                return ResourceManager.GetString("ComponentItem_Area", resourceCulture);
            }
        }
        
        public static string ComponentItem_Area_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Area_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_AssemblyWorkstation {
            get {
                return ResourceManager.GetString("ComponentItem_AssemblyWorkstation", resourceCulture);
            }
        }
        
        public static string ComponentItem_AssemblyWorkstation_Description {
            get {
                return ResourceManager.GetString("ComponentItem_AssemblyWorkstation_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_BaseSpan {
            get {
                return ResourceManager.GetString("ComponentItem_BaseSpan", resourceCulture);
            }
        }
        
        public static string ComponentItem_BaseSpan_Description {
            get {
                return ResourceManager.GetString("ComponentItem_BaseSpan_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_BeamPockets {
            get {
                return ResourceManager.GetString("ComponentItem_BeamPockets", resourceCulture);
            }
        }
        
        public static string ComponentItem_BeamPockets_Description {
            get {
                return ResourceManager.GetString("ComponentItem_BeamPockets_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_BottomChordPitch {
            get {
                return ResourceManager.GetString("ComponentItem_BottomChordPitch", resourceCulture);
            }
        }
        
        public static string ComponentItem_BottomChordPitch_Description {
            get {
                return ResourceManager.GetString("ComponentItem_BottomChordPitch_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ChangeoverValue {
            get {
                return ResourceManager.GetString("ComponentItem_ChangeoverValue", resourceCulture);
            }
        }
        
        public static string ComponentItem_ChangeoverValue_Description {
            get {
                return ResourceManager.GetString("ComponentItem_ChangeoverValue_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_CustomComponents {
            get {
                return ResourceManager.GetString("ComponentItem_CustomComponents", resourceCulture);
            }
        }
        
        public static string ComponentItem_CustomComponents_Description {
            get {
                return ResourceManager.GetString("ComponentItem_CustomComponents_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_DesignStatus {
            get {
                return ResourceManager.GetString("ComponentItem_DesignStatus", resourceCulture);
            }
        }
        
        public static string ComponentItem_DesignStatus_Description {
            get {
                return ResourceManager.GetString("ComponentItem_DesignStatus_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Details {
            get {
                return ResourceManager.GetString("ComponentItem_Details", resourceCulture);
            }
        }
        
        public static string ComponentItem_Details_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Details_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_DoubleChords {
            get {
                return ResourceManager.GetString("ComponentItem_DoubleChords", resourceCulture);
            }
        }
        
        public static string ComponentItem_DoubleChords_Description {
            get {
                return ResourceManager.GetString("ComponentItem_DoubleChords_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_EndStudsQty {
            get {
                return ResourceManager.GetString("ComponentItem_EndStudsQty", resourceCulture);
            }
        }
        
        public static string ComponentItem_EndStudsQty_Description {
            get {
                return ResourceManager.GetString("ComponentItem_EndStudsQty_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_EntityName {
            get {
                return ResourceManager.GetString("ComponentItem_EntityName", resourceCulture);
            }
        }
        
        public static string ComponentItem_EntityName_Description {
            get {
                return ResourceManager.GetString("ComponentItem_EntityName_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_FloatingDoubleChords {
            get {
                return ResourceManager.GetString("ComponentItem_FloatingDoubleChords", resourceCulture);
            }
        }
        
        public static string ComponentItem_FloatingDoubleChords_Description {
            get {
                return ResourceManager.GetString("ComponentItem_FloatingDoubleChords_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_GetIncludeEndVerticals {
            get {
                return ResourceManager.GetString("ComponentItem_GetIncludeEndVerticals", resourceCulture);
            }
        }
        
        public static string ComponentItem_GetIncludeEndVerticals_Description {
            get {
                return ResourceManager.GetString("ComponentItem_GetIncludeEndVerticals_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Header {
            get {
                return ResourceManager.GetString("ComponentItem_Header", resourceCulture);
            }
        }
        
        public static string ComponentItem_Header_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Header_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Height {
            get {
                return ResourceManager.GetString("ComponentItem_Height", resourceCulture);
            }
        }
        
        public static string ComponentItem_Height_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Height_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ItemLength {
            get {
                return ResourceManager.GetString("ComponentItem_ItemLength", resourceCulture);
            }
        }
        
        public static string ComponentItem_ItemLength_Description {
            get {
                return ResourceManager.GetString("ComponentItem_ItemLength_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_ItemPly {
            get {
                return ResourceManager.GetString("ComponentItem_ItemPly", resourceCulture);
            }
        }
        
        public static string ComponentItem_ItemPly_Description {
            get {
                return ResourceManager.GetString("ComponentItem_ItemPly_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_JointChange {
            get {
                return ResourceManager.GetString("ComponentItem_JointChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_JointChange_Description {
            get {
                return ResourceManager.GetString("ComponentItem_JointChange_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Joints {
            get {
                return ResourceManager.GetString("ComponentItem_Joints", resourceCulture);
            }
        }
        
        public static string ComponentItem_Joints_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Joints_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_JointsWithMultiplePlates {
            get {
                return ResourceManager.GetString("ComponentItem_JointsWithMultiplePlates", resourceCulture);
            }
        }
        
        public static string ComponentItem_JointsWithMultiplePlates_Description {
            get {
                return ResourceManager.GetString("ComponentItem_JointsWithMultiplePlates_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_Junctions {
            get {
                return ResourceManager.GetString("ComponentItem_Junctions", resourceCulture);
            }
        }
        
        public static string ComponentItem_Junctions_Description {
            get {
                return ResourceManager.GetString("ComponentItem_Junctions_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_LaborCost {
            get {
                return ResourceManager.GetString("ComponentItem_LaborCost", resourceCulture);
            }
        }
        
        public static string ComponentItem_LaborCost_Description {
            get {
                return ResourceManager.GetString("ComponentItem_LaborCost_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_LengthChange {
            get {
                return ResourceManager.GetString("ComponentItem_LengthChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_LengthChange_Description {
            get {
                return ResourceManager.GetString("ComponentItem_LengthChange_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_LumberChange {
            get {
                return ResourceManager.GetString("ComponentItem_LumberChange", resourceCulture);
            }
        }
        
        public static string ComponentItem_LumberChange_Description {
            get {
                return ResourceManager.GetString("ComponentItem_LumberChange_Description", resourceCulture);
            }
        }
        
        public static string ComponentItem_LumberCost {
            get {
                return ResourceManager.GetString("ComponentItem_LumberCost", resourceCulture);
            }
        }
    }
}
