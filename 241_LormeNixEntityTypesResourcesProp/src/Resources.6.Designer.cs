namespace LormeNix.EntityTypes.Resources.Properties {
    
    
    public partial class Resources {
        public static global::System.Drawing.Bitmap HalfValley_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("HalfValley_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Header {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Header", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap HorizChord {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("HorizChord", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap InvertedTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("InvertedTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap InvertedTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("InvertedTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap LayinGable_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LayinGable_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap LayinGable_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LayinGable_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Ledger {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Ledger", resourceCulture)));
            }
        }
        public static string MCC_Condition {
            get {
                return ResourceManager.GetString("MCC_Condition", resourceCulture);
            }
        }
        public static string MCC_Grade {
            get {
                return ResourceManager.GetString("MCC_Grade", resourceCulture);
            }
        }
        public static string MCC_None {
            get {
                return ResourceManager.GetString("MCC_None", resourceCulture);
            }
        }
        public static string MCC_SameMaterialType {
            get {
                return ResourceManager.GetString("MCC_SameMaterialType", resourceCulture);
            }
        }
        public static string MCC_SameParentMaterial {
            get {
                return ResourceManager.GetString("MCC_SameParentMaterial", resourceCulture);
            }
        }
        public static string MCC_Species {
            get {
                return ResourceManager.GetString("MCC_Species", resourceCulture);
            }
        }
        public static string MCC_Treatment {
            get {
                return ResourceManager.GetString("MCC_Treatment", resourceCulture);
            }
        }
        public static string MCC_Width {
            get {
                return ResourceManager.GetString("MCC_Width", resourceCulture);
            }
        }
        public static global::System.Drawing.Bitmap MetalWeb {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("MetalWeb", resourceCulture)));
            }
        }
        public static string MTI_Block {
            get {
                return ResourceManager.GetString("MTI_Block", resourceCulture);
            }
        }
        public static string MTI_Chord {
            get {
                return ResourceManager.GetString("MTI_Chord", resourceCulture);
            }
        }
        public static string MTI_CriticalStud {
            get {
                return ResourceManager.GetString("MTI_CriticalStud", resourceCulture);
            }
        }
        public static string MTI_FlatStud {
            get {
                return ResourceManager.GetString("MTI_FlatStud", resourceCulture);
            }
        }
        public static string MTI_GirderChord {
            get {
                return ResourceManager.GetString("MTI_GirderChord", resourceCulture);
            }
        }
        public static string MTI_GirderHorizChord {
            get {
                return ResourceManager.GetString("MTI_GirderHorizChord", resourceCulture);
            }
        }
        public static string MTI_GirderVertWeb {
            get {
                return ResourceManager.GetString("MTI_GirderVertWeb", resourceCulture);
            }
        }
        public static string MTI_GirderWeb {
            get {
                return ResourceManager.GetString("MTI_GirderWeb", resourceCulture);
            }
        }
        public static string MTI_Header {
            get {
                return ResourceManager.GetString("MTI_Header", resourceCulture);
            }
        }
        public static string MTI_HorizChord {
            get {
                return ResourceManager.GetString("MTI_HorizChord", resourceCulture);
            }
        }
        public static string MTI_Ledger {
            get {
                return ResourceManager.GetString("MTI_Ledger", resourceCulture);
            }
        }
        public static string MTI_MetalWeb {
            get {
                return ResourceManager.GetString("MTI_MetalWeb", resourceCulture);
            }
        }
        public static string MTI_Nog {
            get {
                return ResourceManager.GetString("MTI_Nog", resourceCulture);
            }
        }
        public static string MTI_Parapet {
            get {
                return ResourceManager.GetString("MTI_Parapet", resourceCulture);
            }
        }
        public static string MTI_Scab {
            get {
                return ResourceManager.GetString("MTI_Scab", resourceCulture);
            }
        }
        public static string MTI_StrongbackBracing {
            get {
                return ResourceManager.GetString("MTI_StrongbackBracing", resourceCulture);
            }
        }
        public static string MTI_Stud {
            get {
                return ResourceManager.GetString("MTI_Stud", resourceCulture);
            }
        }
        public static string MTI_TrimmableEnd {
            get {
                return ResourceManager.GetString("MTI_TrimmableEnd", resourceCulture);
            }
        }
        public static string MTI_TurboWeb {
            get {
                return ResourceManager.GetString("MTI_TurboWeb", resourceCulture);
            }
        }
        public static string MTI_VertWeb {
            get {
                return ResourceManager.GetString("MTI_VertWeb", resourceCulture);
            }
        }
        public static string MTI_WallPlate {
            get {
                return ResourceManager.GetString("MTI_WallPlate", resourceCulture);
            }
        }
        public static string MTI_Web {
            get {
                return ResourceManager.GetString("MTI_Web", resourceCulture);
            }
        }
        public static string MTI_Wedge {
            get {
                return ResourceManager.GetString("MTI_Wedge", resourceCulture);
            }
        }
        public static string NewEntityTypeGroupNameFormat {
            get {
                return ResourceManager.GetString("NewEntityTypeGroupNameFormat", resourceCulture);
            }
        }
        public static string NewEntityTypeNameFormat {
            get {
                return ResourceManager.GetString("NewEntityTypeNameFormat", resourceCulture);
            }
        }
        public static string NewEntityTypeSubGroupNameFormat {
            get {
                return ResourceManager.GetString("NewEntityTypeSubGroupNameFormat", resourceCulture);
            }
        }
        public static global::System.Drawing.Bitmap Nog {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Nog", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap OpenJack_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("OpenJack_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap OpenJack_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("OpenJack_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Outlooker_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Outlooker_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Outlooker_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Outlooker_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParallelChordScissorTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParallelChordScissorTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParallelChordScissorTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParallelChordScissorTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParallelChordTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParallelChordTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParallelChordTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParallelChordTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Parapet {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Parapet", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParapetTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParapetTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ParapetTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ParapetTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PartialJack_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PartialJack_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PartialJack_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PartialJack_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PitchedParallelChordTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PitchedParallelChordTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PitchedParallelChordTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PitchedParallelChordTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PolynesianTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PolynesianTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PolynesianTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PolynesianTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PorchTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PorchTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PorchTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PorchTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PosiStrutFloor_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PosiStrutFloor_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PosiStrutFloor_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PosiStrutFloor_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PosiStrutRafter_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PosiStrutRafter_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap PosiStrutRafter_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PosiStrutRafter_24x24", resourceCulture)));
            }
        }
        public static string PT_Ceiling {
            get {
                return ResourceManager.GetString("PT_Ceiling", resourceCulture);
            }
        }
        public static string PT_Piggy {
            get {
                return ResourceManager.GetString("PT_Piggy", resourceCulture);
            }
        }
        public static string PT_Roof {
            get {
                return ResourceManager.GetString("PT_Roof", resourceCulture);
            }
        }
        public static global::System.Drawing.Bitmap RoofRafter_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RoofRafter_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap RoofRafter_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RoofRafter_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap RoofUsage {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RoofUsage", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap RoofUsageSubGroup {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RoofUsageSubGroup", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Scab {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Scab", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ScissorTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ScissorTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap ScissorTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ScissorTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap SlopingFlatTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SlopingFlatTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap SlopingFlatTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SlopingFlatTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap SlopingParapetTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SlopingParapetTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap SlopingParapetTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("SlopingParapetTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardAttic_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardAttic_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardAttic_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardAttic_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardCapTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardCapTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardCapTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardCapTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardSolidWall_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardSolidWall_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardSolidWall_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardSolidWall_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardWoodWall_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardWoodWall_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StandardWoodWall_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StandardWoodWall_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap StrongbackBracing {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("StrongbackBracing", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap Stud {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Stud", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TailBearingCathedralTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TailBearingCathedralTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TailBearingCathedralTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TailBearingCathedralTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TailBearingTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TailBearingTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TailBearingTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TailBearingTruss_24x24", resourceCulture)));
            }
        }
        public static string TBL_LeftBottomChord {
            get {
                return ResourceManager.GetString("TBL_LeftBottomChord", resourceCulture);
            }
        }
        public static string TBL_LeftTopChord {
            get {
                return ResourceManager.GetString("TBL_LeftTopChord", resourceCulture);
            }
        }
        public static string TBL_None {
            get {
                return ResourceManager.GetString("TBL_None", resourceCulture);
            }
        }
        public static string TBL_RightBottomChord {
            get {
                return ResourceManager.GetString("TBL_RightBottomChord", resourceCulture);
            }
        }
        public static string TBL_RightTopChord {
            get {
                return ResourceManager.GetString("TBL_RightTopChord", resourceCulture);
            }
        }
        public static global::System.Drawing.Bitmap TrayTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TrayTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TrayTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TrayTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TrimmableEnd {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TrimmableEnd", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedAttic_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedAttic_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedAttic_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedAttic_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedCathedralTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedCathedralTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedCathedralTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedCathedralTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedScissorTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedScissorTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedScissorTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedScissorTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedTrayTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedTrayTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedTrayTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedTrayTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedTruss_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedTruss_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedTruss_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedTruss_24x24", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedValley_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedValley_16x16", resourceCulture)));
            }
        }
        public static global::System.Drawing.Bitmap TruncatedValley_24x24 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TruncatedValley_24x24", resourceCulture)));
            }
        }
        public static string TTD_AngleToConnectedEntity {
            get {
                return ResourceManager.GetString("TTD_AngleToConnectedEntity", resourceCulture);
            }
        }
        public static string TTD_BasicTrussTypeData {
            get {
                return ResourceManager.GetString("TTD_BasicTrussTypeData", resourceCulture);
            }
        }
        public static string TTD_BearingLocation {
            get {
                return ResourceManager.GetString("TTD_BearingLocation", resourceCulture);
            }
        }
        public static string TTD_BearingOnTC {
            get {
                return ResourceManager.GetString("TTD_BearingOnTC", resourceCulture);
            }
        }
        public static string TTD_BearingType {
            get {
                return ResourceManager.GetString("TTD_BearingType", resourceCulture);
            }
        }
        public static string TTD_BearingWidth {
            get {
                return ResourceManager.GetString("TTD_BearingWidth", resourceCulture);
            }
        }
        public static string TTD_BottomChordData {
            get {
                return ResourceManager.GetString("TTD_BottomChordData", resourceCulture);
            }
        }
        public static string TTD_BottomChordPlaneData {
            get {
                return ResourceManager.GetString("TTD_BottomChordPlaneData", resourceCulture);
            }
        }
        public static string TTD_ConnectedEntity {
            get {
                return ResourceManager.GetString("TTD_ConnectedEntity", resourceCulture);
            }
        }
        public static string TTD_ContainsRoom {
            get {
                return ResourceManager.GetString("TTD_ContainsRoom", resourceCulture);
            }
        }
        public static string TTD_ContainsVerticalWebs {
            get {
                return ResourceManager.GetString("TTD_ContainsVerticalWebs", resourceCulture);
            }
        }
        public static string TTD_DesignSpacing {
            get {
                return ResourceManager.GetString("TTD_DesignSpacing", resourceCulture);
            }
        }
        public static string TTD_DistanceToNextSupportOnConnectedEntity {
            get {
                return ResourceManager.GetString("TTD_DistanceToNextSupportOnConnectedEntity", resourceCulture);
            }
        }
        public static string TTD_DynamicJackSpanRange {
            get {
                return ResourceManager.GetString("TTD_DynamicJackSpanRange", resourceCulture);
            }
        }
        public static string TTD_EndPoint {
            get {
                return ResourceManager.GetString("TTD_EndPoint", resourceCulture);
            }
        }
        public static string TTD_EntitySetNumber {
            get {
                return ResourceManager.GetString("TTD_EntitySetNumber", resourceCulture);
            }
        }
        public static string TTD_EntitySetType {
            get {
                return ResourceManager.GetString("TTD_EntitySetType", resourceCulture);
            }
        }
        public static string TTD_ExtraTrussTypeData {
            get {
                return ResourceManager.GetString("TTD_ExtraTrussTypeData", resourceCulture);
            }
        }
        public static string TTD_GableType {
            get {
                return ResourceManager.GetString("TTD_GableType", resourceCulture);
            }
        }
        public static string TTD_IsAttic {
            get {
                return ResourceManager.GetString("TTD_IsAttic", resourceCulture);
            }
        }
        public static string TTD_IsBeam {
            get {
                return ResourceManager.GetString("TTD_IsBeam", resourceCulture);
            }
        }
        public static string TTD_IsBlocking {
            get {
                return ResourceManager.GetString("TTD_IsBlocking", resourceCulture);
            }
        }
        public static string TTD_IsClosure {
            get {
                return ResourceManager.GetString("TTD_IsClosure", resourceCulture);
            }
        }
        public static string TTD_IsDetailOnly {
            get {
                return ResourceManager.GetString("TTD_IsDetailOnly", resourceCulture);
            }
        }
        public static string TTD_IsDetailTruss {
            get {
                return ResourceManager.GetString("TTD_IsDetailTruss", resourceCulture);
            }
        }
        public static string TTD_IsFascia {
            get {
                return ResourceManager.GetString("TTD_IsFascia", resourceCulture);
            }
        }
        public static string TTD_IsGable {
            get {
                return ResourceManager.GetString("TTD_IsGable", resourceCulture);
            }
        }
        public static string TTD_IsHangingBeam {
            get {
                return ResourceManager.GetString("TTD_IsHangingBeam", resourceCulture);
            }
        }
        public static string TTD_IsHeader {
            get {
                return ResourceManager.GetString("TTD_IsHeader", resourceCulture);
            }
        }
        public static string TTD_IsHingedPiggyBackTruss {
            get {
                return ResourceManager.GetString("TTD_IsHingedPiggyBackTruss", resourceCulture);
            }
        }
        public static string TTD_IsJackTruss {
            get {
                return ResourceManager.GetString("TTD_IsJackTruss", resourceCulture);
            }
        }
        public static string TTD_IsLayinGable {
            get {
                return ResourceManager.GetString("TTD_IsLayinGable", resourceCulture);
            }
        }
        public static string TTD_IsLedger {
            get {
                return ResourceManager.GetString("TTD_IsLedger", resourceCulture);
            }
        }
        public static string TTD_IsParapetAttachment {
            get {
                return ResourceManager.GetString("TTD_IsParapetAttachment", resourceCulture);
            }
        }
        public static string TTD_IsPartOfFloor {
            get {
                return ResourceManager.GetString("TTD_IsPartOfFloor", resourceCulture);
            }
        }
        public static string TTD_IsPartOfRoof {
            get {
                return ResourceManager.GetString("TTD_IsPartOfRoof", resourceCulture);
            }
        }
        public static string TTD_IsPost {
            get {
                return ResourceManager.GetString("TTD_IsPost", resourceCulture);
            }
        }
        public static string TTD_IsRibbon {
            get {
                return ResourceManager.GetString("TTD_IsRibbon", resourceCulture);
            }
        }
        public static string TTD_IsSingleMember {
            get {
                return ResourceManager.GetString("TTD_IsSingleMember", resourceCulture);
            }
        }
        public static string TTD_IsSkirtTruss {
            get {
                return ResourceManager.GetString("TTD_IsSkirtTruss", resourceCulture);
            }
        }
        public static string TTD_IsStructuralComponent {
            get {
                return ResourceManager.GetString("TTD_IsStructuralComponent", resourceCulture);
            }
        }
        public static string TTD_IsSupportEntity {
            get {
                return ResourceManager.GetString("TTD_IsSupportEntity", resourceCulture);
            }
        }
        public static string TTD_IsTruss {
            get {
                return ResourceManager.GetString("TTD_IsTruss", resourceCulture);
            }
        }
        public static string TTD_IsUnderpurlin {
            get {
                return ResourceManager.GetString("TTD_IsUnderpurlin", resourceCulture);
            }
        }
        public static string TTD_IsValley {
            get {
                return ResourceManager.GetString("TTD_IsValley", resourceCulture);
            }
        }
        public static string TTD_IsVergeSprocket {
            get {
                return ResourceManager.GetString("TTD_IsVergeSprocket", resourceCulture);
            }
        }
        public static string TTD_MemberTypes {
            get {
                return ResourceManager.GetString("TTD_MemberTypes", resourceCulture);
            }
        }
        public static string TTD_Pitch {
            get {
                return ResourceManager.GetString("TTD_Pitch", resourceCulture);
            }
        }
        public static string TTD_PlanePitch {
            get {
                return ResourceManager.GetString("TTD_PlanePitch", resourceCulture);
            }
        }
        public static string TTD_PlaneType {
            get {
                return ResourceManager.GetString("TTD_PlaneType", resourceCulture);
            }
        }
        public static string TTD_Region {
            get {
                return ResourceManager.GetString("TTD_Region", resourceCulture);
            }
        }
        public static string TTD_Span {
            get {
                return ResourceManager.GetString("TTD_Span", resourceCulture);
            }
        }
        public static string TTD_StartPoint {
            get {
                return ResourceManager.GetString("TTD_StartPoint", resourceCulture);
            }
        }
        public static string TTD_SupportedEntityData {
            get {
                return ResourceManager.GetString("TTD_SupportedEntityData", resourceCulture);
            }
        }
        public static string TTD_SupportedGablePercentage {
            get {
                return ResourceManager.GetString("TTD_SupportedGablePercentage", resourceCulture);
            }
        }
        public static string TTD_SupportingEntityData {
            get {
                return ResourceManager.GetString("TTD_SupportingEntityData", resourceCulture);
            }
        }
        public static string TTD_SupportsCeilingMaterial {
            get {
                return ResourceManager.GetString("TTD_SupportsCeilingMaterial", resourceCulture);
            }
        }
        public static string TTD_SupportsFloorMaterial {
            get {
                return ResourceManager.GetString("TTD_SupportsFloorMaterial", resourceCulture);
            }
        }
        public static string TTD_SupportsRoofMaterial {
            get {
                return ResourceManager.GetString("TTD_SupportsRoofMaterial", resourceCulture);
            }
        }
        public static string TTD_TailBearingLocations {
            get {
                return ResourceManager.GetString("TTD_TailBearingLocations", resourceCulture);
            }
        }
        public static string TTD_TCSlopeNotEqualToRoofSlope {
            get {
                return ResourceManager.GetString("TTD_TCSlopeNotEqualToRoofSlope", resourceCulture);
            }
        }
        public static string TTD_TopChordData {
            get {
                return ResourceManager.GetString("TTD_TopChordData", resourceCulture);
            }
        }
        public static string TTD_TopChordPlaneData {
            get {
                return ResourceManager.GetString("TTD_TopChordPlaneData", resourceCulture);
            }
        }
        public static string TTD_TrussClass {
            get {
                return ResourceManager.GetString("TTD_TrussClass", resourceCulture);
            }
        }
        public static string TTD_UsageCat {
            get {
                return ResourceManager.GetString("TTD_UsageCat", resourceCulture);
            }
        }
        public static global::System.Drawing.Bitmap TurboWeb {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TurboWeb", resourceCulture)));
            }
        }
        public static string UC_Attic {
            get {
                return ResourceManager.GetString("UC_Attic", resourceCulture);
            }
        }
        public static string UC_Floor {
            get {
                return ResourceManager.GetString("UC_Floor", resourceCulture);
            }
        }
        public static string UC_Roof {
            get {
                return ResourceManager.GetString("UC_Roof", resourceCulture);
            }
        }
        public static string UC_TypeCollectionName {
            get {
                return ResourceManager.GetString("UC_TypeCollectionName", resourceCulture);
            }
        }
    }
}
