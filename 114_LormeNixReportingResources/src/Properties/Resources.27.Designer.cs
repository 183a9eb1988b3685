namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string RuntimeSettingsCri_SettingDescription_Analog {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Analog", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Angles {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Angles", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_AutoBigBearingWidth {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_AutoBigBearingWidth", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BackHangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BackHangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BeamPocketGapMax {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BeamPocketGapMax", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BeamPocketGapMin {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BeamPocketGapMin", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BeamPocketHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BeamPocketHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BeamPocketWidth {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BeamPocketWidth", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BearingBlockVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BearingBlockVertical", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BearingLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BearingLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Bearings {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Bearings", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BearingsCentre {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BearingsCentre", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BearingSide {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BearingSide", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BottomChordJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BottomChordJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BottomChordLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BottomChordLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_BottomChordPanel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_BottomChordPanel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Braces {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Braces", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_CamberLabel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_CamberLabel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_CamberRelApex {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_CamberRelApex", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_CamberRelOrigin {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_CamberRelOrigin", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_CircleCamber {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_CircleCamber", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_DimensionStyleOverrides {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_DimensionStyleOverrides", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_DisableMemberTextRotation {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_DisableMemberTextRotation", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_DisablePosiStrutMemberTextRotation {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_DisablePosiStrutMemberTextRotation", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_DrawingNotes {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_DrawingNotes", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_FarMember {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_FarMember", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_FarMetalMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_FarMetalMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_FloorHorizontal {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_FloorHorizontal", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Font {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Font", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_FrontHangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_FrontHangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangerDimensionPositions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangerDimensionPositions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangerLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangerLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Hangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Hangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersFittedBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersFittedBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersFittedFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersFittedFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersNailBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersNailBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersNailFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersNailFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersNonStandardBackNonFF {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersNonStandardBackNonFF", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersNonStandardFrontNonFF {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersNonStandardFrontNonFF", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersStandardBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersStandardBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HangersStandardFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HangersStandardFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HighPrecisionPitchOutput {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HighPrecisionPitchOutput", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HoldDown {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HoldDown", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HoldDownLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HoldDownLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_HorizontalOnlyTCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_HorizontalOnlyTCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_IncludeNotesInScaling {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_IncludeNotesInScaling", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckBottomLeftRevolutions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckBottomLeftRevolutions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckBottomRightRevolutions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckBottomRightRevolutions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckEjectors {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckEjectors", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckRails {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckRails", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckRevolutionLabelsLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckRevolutionLabelsLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckTopLeftRevolutions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckTopLeftRevolutions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigPuckTopRightRevolutions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigPuckTopRightRevolutions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JigReferenceMarker {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JigReferenceMarker", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JointLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JointLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JointLabelsPlates {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JointLabelsPlates", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_JointLocators {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_JointLocators", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_LeftVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_LeftVertical", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Margin {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Margin", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_MemberLabel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_MemberLabel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Members {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Members", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_MemberTextOpaque {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_MemberTextOpaque", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_MemberTextStyle {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_MemberTextStyle", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_MitreInformation {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_MitreInformation", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_NearMember {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_NearMember", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_NearMetalMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_NearMetalMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Nib {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Nib", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_NorthLightOverhang {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_NorthLightOverhang", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_NotSupported {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_NotSupported", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_OverallHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_OverallHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_OverallLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_OverallLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_OverhangRakeLeftAndRight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_OverhangRakeLeftAndRight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PitchBreakHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PitchBreakHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateDirections {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateDirections", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateLabelLayoutMode {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateLabelLayoutMode", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateLocators {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateLocators", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateOffsets {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateOffsets", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Plates {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Plates", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateSizeBC {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateSizeBC", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PlateSizeTC {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PlateSizeTC", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PosiStrutMemberTextOpaque {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PosiStrutMemberTextOpaque", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PratchRake {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PratchRake", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PratchSetback {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PratchSetback", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_PreferSingleLineLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_PreferSingleLineLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_RakedDimensionFromApex {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_RakedDimensionFromApex", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_RightVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_RightVertical", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_RoomHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_RoomHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_RoomWidth {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_RoomWidth", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Scales {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Scales", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ScaleString {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ScaleString", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowCadObjects {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowCadObjects", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowCompleteBCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowCompleteBCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowCompleteTCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowCompleteTCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowJigPuckEjectorLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowJigPuckEjectorLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowJigPuckNegativeRevolutions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowJigPuckNegativeRevolutions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowJigPuckRailLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowJigPuckRailLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowJigPuckRailMarks {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowJigPuckRailMarks", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowMitreValueAndType {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowMitreValueAndType", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowRevolutionLabelsOnSingleLine {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowRevolutionLabelsOnSingleLine", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowScale {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowScale", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ShowTurboWebOverlay {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ShowTurboWebOverlay", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_Size {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_Size", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_SpanAndJigHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_SpanAndJigHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_SpanAndOverhang {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_SpanAndOverhang", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TimberStatus {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TimberStatus", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TopChordJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TopChordJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TopChordPanel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TopChordPanel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TopChordsLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TopChordsLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TopRake {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TopRake", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_TopRakeChain {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_TopRakeChain", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_UseDefaultRevolutionLabelsLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_UseDefaultRevolutionLabelsLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_UseItemSpecificColours {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_UseItemSpecificColours", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_UseLegacyScale {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_UseLegacyScale", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_UserDimensions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_UserDimensions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_WebChainBottomChord {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_WebChainBottomChord", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_WebChainTopChord {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_WebChainTopChord", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_AbsCamberYOnly {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_AbsCamberYOnly", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ActualSpan {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ActualSpan", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Analog {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Analog", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Angles {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Angles", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BackHangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BackHangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BCWebChain {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BCWebChain", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Bearings {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Bearings", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BearingsCentre {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BearingsCentre", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BearingsSimple {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BearingsSimple", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BottomChordJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BottomChordJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BottomChordLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BottomChordLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_BottomChordPanel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_BottomChordPanel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Braces {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Braces", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_CamberLabel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_CamberLabel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_CamberRelApex {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_CamberRelApex", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_CamberRelOrigin {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_CamberRelOrigin", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_CircleCamber {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_CircleCamber", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_CollisionBlocks {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_CollisionBlocks", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_DrawingNotes {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_DrawingNotes", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_DrawjntLocators {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_DrawjntLocators", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_DrawjntOffsets {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_DrawjntOffsets", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_EngineeringJoints {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_EngineeringJoints", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FarMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FarMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FarMetalMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FarMetalMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FloorDetailsHorizontal {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FloorDetailsHorizontal", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FloorDetailsVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FloorDetailsVertical", resourceCulture);
            }
        }
    }
}
