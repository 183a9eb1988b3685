namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string RuntimeSettingsCri_SettingName_Font {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Font", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FontStyle {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FontStyle", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_FrontHangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_FrontHangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_GeometryCpe {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_GeometryCpe", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangerLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangerLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Hangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Hangers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersFittedBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersFittedBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersFittedFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersFittedFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersNailBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersNailBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersNailFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersNailFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersNoStdBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersNoStdBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersNoStdFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersNoStdFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersStandardBack {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersStandardBack", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HangersStandardFront {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HangersStandardFront", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HolddownLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HolddownLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HoldDowns {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HoldDowns", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_HorizontalOnlyTCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_HorizontalOnlyTCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_IncludeChordBrakeJoints {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_IncludeChordBrakeJoints", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckBottomLeft {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckBottomLeft", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckBottomRight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckBottomRight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckRevolutionsEjectors {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckRevolutionsEjectors", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckRevolutionsRails {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckRevolutionsRails", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckTopLeft {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckTopLeft", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigPuckTopRight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigPuckTopRight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JigReferenceMarker {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JigReferenceMarker", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JointLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JointLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_JointLabelsPlates {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_JointLabelsPlates", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_LeftToRightRakeOverhang {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_LeftToRightRakeOverhang", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_LeftVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_LeftVertical", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Margin {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Margin", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_MemberLabel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_MemberLabel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_MemberReferenceLines {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_MemberReferenceLines", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Members {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Members", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_MitreInfo {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_MitreInfo", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_NearMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_NearMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_NearMetalMembers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_NearMetalMembers", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Nib {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Nib", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_NortlightOverhang {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_NortlightOverhang", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Notes {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Notes", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_OverallHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_OverallHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_OverallLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_OverallLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_OverhangRakeLeftAndRight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_OverhangRakeLeftAndRight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PitchBreakHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PitchBreakHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PlateDirections {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PlateDirections", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PlateLocators {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PlateLocators", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PlateOffsets {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PlateOffsets", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Plates {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Plates", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PlateSizeBC {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PlateSizeBC", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PlateSizeTC {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PlateSizeTC", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PratchRake {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PratchRake", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_PratchSetback {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_PratchSetback", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_RightVertical {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_RightVertical", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_RoomHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_RoomHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_RoomWidth {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_RoomWidth", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Scales {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Scales", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ScaleString {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ScaleString", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ShowCompleteBCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ShowCompleteBCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ShowCompleteTCJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ShowCompleteTCJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ShowMitreValueAndType {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ShowMitreValueAndType", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ShowScale {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ShowScale", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_ShowStockLengthLabels {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_ShowStockLengthLabels", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_Size {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_Size", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_SpanAndJigHeight {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_SpanAndJigHeight", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_SpanAndOverhang {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_SpanAndOverhang", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TCWebChain {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TCWebChain", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TimberStatus {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TimberStatus", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TopChordJig {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TopChordJig", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TopChordPanel {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TopChordPanel", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TopChordsLength {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TopChordsLength", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TopRake {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TopRake", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_TopRakeChain {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_TopRakeChain", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingName_UserDimensions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingName_UserDimensions", resourceCulture);
            }
        }
        
        internal static string SaveUserDefaults_SaveError {
            get {
                return ResourceManager.GetString("SaveUserDefaults_SaveError", resourceCulture);
            }
        }
        
        internal static string SaveUserDefaults_ValidationError {
            get {
                return ResourceManager.GetString("SaveUserDefaults_ValidationError", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_AddNew_Title {
            get {
                return ResourceManager.GetString("SchemeCategory_AddNew_Title", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_CannotBeDeleted {
            get {
                return ResourceManager.GetString("SchemeCategory_CannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Delete_Confirmation {
            get {
                return ResourceManager.GetString("SchemeCategory_Delete_Confirmation", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("SchemeCategory_Description_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Edit_Title {
            get {
                return ResourceManager.GetString("SchemeCategory_Edit_Title", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Name_NotUnique {
            get {
                return ResourceManager.GetString("SchemeCategory_Name_NotUnique", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("SchemeCategory_Name_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_Name_Required {
            get {
                return ResourceManager.GetString("SchemeCategory_Name_Required", resourceCulture);
            }
        }
        
        internal static string SchemeCategory_SchemeAlreadyIncluded {
            get {
                return ResourceManager.GetString("SchemeCategory_SchemeAlreadyIncluded", resourceCulture);
            }
        }
        
        internal static string SchemeDeliveryTargetDefault_Name {
            get {
                return ResourceManager.GetString("SchemeDeliveryTargetDefault_Name", resourceCulture);
            }
        }
        
        internal static string SearchResult_CollectionPropertyNameFormat {
            get {
                return ResourceManager.GetString("SearchResult_CollectionPropertyNameFormat", resourceCulture);
            }
        }
        
        internal static string SearchResult_NameAndPropertyNameFormat {
            get {
                return ResourceManager.GetString("SearchResult_NameAndPropertyNameFormat", resourceCulture);
            }
        }
        
        internal static string SearchResult_PropertyNameToolTipFormat {
            get {
                return ResourceManager.GetString("SearchResult_PropertyNameToolTipFormat", resourceCulture);
            }
        }
        
        internal static string SecuredReport_InUseByScheme {
            get {
                return ResourceManager.GetString("SecuredReport_InUseByScheme", resourceCulture);
            }
        }
        
        internal static string SecuredReport_InUseBySchemes_Format {
            get {
                return ResourceManager.GetString("SecuredReport_InUseBySchemes_Format", resourceCulture);
            }
        }
        
        internal static string Security_AppAccessDenied {
            get {
                return ResourceManager.GetString("Security_AppAccessDenied", resourceCulture);
            }
        }
        
        internal static string Security_CannotEditReports {
            get {
                return ResourceManager.GetString("Security_CannotEditReports", resourceCulture);
            }
        }
        
        internal static string Security_CannotEditSchemes {
            get {
                return ResourceManager.GetString("Security_CannotEditSchemes", resourceCulture);
            }
        }
        
        internal static string SecurityMessage_NoAccesToReport {
            get {
                return ResourceManager.GetString("SecurityMessage_NoAccesToReport", resourceCulture);
            }
        }
        
        internal static string SecurityMessage_NoAccesToScheme {
            get {
                return ResourceManager.GetString("SecurityMessage_NoAccesToScheme", resourceCulture);
            }
        }
        
        internal static string SelecionLists_English {
            get {
                return ResourceManager.GetString("SelecionLists_English", resourceCulture);
            }
        }
        
        internal static string SelectedItemsCount_Format {
            get {
                return ResourceManager.GetString("SelectedItemsCount_Format", resourceCulture);
            }
        }
        
        internal static string SelectFromValue_EditTitle {
            get {
                return ResourceManager.GetString("SelectFromValue_EditTitle", resourceCulture);
            }
        }
        
        internal static string SelectionItemType_Block {
            get {
                return ResourceManager.GetString("SelectionItemType_Block", resourceCulture);
            }
        }
        
        internal static string SelectionItemType_Report {
            get {
                return ResourceManager.GetString("SelectionItemType_Report", resourceCulture);
            }
        }
        
        internal static string SelectionItemType_Scheme {
            get {
                return ResourceManager.GetString("SelectionItemType_Scheme", resourceCulture);
            }
        }
        
        internal static string SelectionLists_A3 {
            get {
                return ResourceManager.GetString("SelectionLists_A3", resourceCulture);
            }
        }
        
        internal static string SelectionLists_A4 {
            get {
                return ResourceManager.GetString("SelectionLists_A4", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Administration {
            get {
                return ResourceManager.GetString("SelectionLists_Administration", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Any {
            get {
                return ResourceManager.GetString("SelectionLists_Any", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Context {
            get {
                return ResourceManager.GetString("SelectionLists_Context", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Czech {
            get {
                return ResourceManager.GetString("SelectionLists_Czech", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Default {
            get {
                return ResourceManager.GetString("SelectionLists_Default", resourceCulture);
            }
        }
        
        internal static string SelectionLists_French {
            get {
                return ResourceManager.GetString("SelectionLists_French", resourceCulture);
            }
        }
        
        internal static string SelectionLists_German {
            get {
                return ResourceManager.GetString("SelectionLists_German", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Imperial {
            get {
                return ResourceManager.GetString("SelectionLists_Imperial", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Inherit {
            get {
                return ResourceManager.GetString("SelectionLists_Inherit", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_FID {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_FID", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_FIE {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_FIE", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_FIF {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_FIF", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_FIS {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_FIS", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_IF {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_IF", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_IS {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_IS", resourceCulture);
            }
        }
        
        internal static string SelectionLists_IUnit_TFID {
            get {
                return ResourceManager.GetString("SelectionLists_IUnit_TFID", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Letter {
            get {
                return ResourceManager.GetString("SelectionLists_Letter", resourceCulture);
            }
        }
        
        internal static string SelectionLists_MUnit_M {
            get {
                return ResourceManager.GetString("SelectionLists_MUnit_M", resourceCulture);
            }
        }
        
        internal static string SelectionLists_MUnit_MM {
            get {
                return ResourceManager.GetString("SelectionLists_MUnit_MM", resourceCulture);
            }
        }
        
        internal static string SelectionLists_MUnit_MM_N {
            get {
                return ResourceManager.GetString("SelectionLists_MUnit_MM_N", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Production {
            get {
                return ResourceManager.GetString("SelectionLists_Production", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Projects {
            get {
                return ResourceManager.GetString("SelectionLists_Projects", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Russian {
            get {
                return ResourceManager.GetString("SelectionLists_Russian", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Spanish {
            get {
                return ResourceManager.GetString("SelectionLists_Spanish", resourceCulture);
            }
        }
        
        internal static string SelectionLists_TestLocale {
            get {
                return ResourceManager.GetString("SelectionLists_TestLocale", resourceCulture);
            }
        }
        
        internal static string SelectionLists_TrussFramer {
            get {
                return ResourceManager.GetString("SelectionLists_TrussFramer", resourceCulture);
            }
        }
        
        internal static string SelectionLists_Unit_Suite {
            get {
                return ResourceManager.GetString("SelectionLists_Unit_Suite", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_TestLocale {
            get {
                return ResourceManager.GetString("SelectionListsDescription_TestLocale", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Context {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Context", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Default {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Default", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_FID {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_FID", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_FIE {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_FIE", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_FIF {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_FIF", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_FIS {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_FIS", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_IF {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_IF", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_IS {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_IS", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Imperial_TickedFID {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Imperial_TickedFID", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Inherit {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Inherit", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Metric {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Metric", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Metric_MM {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Metric_MM", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_MM_Newtons {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_MM_Newtons", resourceCulture);
            }
        }
        
        internal static string SelectionListsDescription_UnitsConverter_Suite {
            get {
                return ResourceManager.GetString("SelectionListsDescription_UnitsConverter_Suite", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_Error_MissingId {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_Error_MissingId", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_Error_MustHaveId {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_Error_MustHaveId", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_ReportLoaded {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_ReportLoaded", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_SchemeLoaded {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_SchemeLoaded", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_Type_Report {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_Type_Report", resourceCulture);
            }
        }
        
        internal static string SelectionRuntimeData_Type_Scheme {
            get {
                return ResourceManager.GetString("SelectionRuntimeData_Type_Scheme", resourceCulture);
            }
        }
        
        internal static string SelectReport_NoSettingsToEdit {
            get {
                return ResourceManager.GetString("SelectReport_NoSettingsToEdit", resourceCulture);
            }
        }
        
        internal static string SelectReport_NoTranslatableFieldsToEdit {
            get {
                return ResourceManager.GetString("SelectReport_NoTranslatableFieldsToEdit", resourceCulture);
            }
        }
        
        internal static string SelectReport_OpenButtonText_Export {
            get {
                return ResourceManager.GetString("SelectReport_OpenButtonText_Export", resourceCulture);
            }
        }
        
        internal static string SelectReportOrScheme_Title_Report {
            get {
                return ResourceManager.GetString("SelectReportOrScheme_Title_Report", resourceCulture);
            }
        }
        
        internal static string SelectReportOrScheme_Title_ReportOrScheme {
            get {
                return ResourceManager.GetString("SelectReportOrScheme_Title_ReportOrScheme", resourceCulture);
            }
        }
        
        internal static string SelectReportOrScheme_Title_Scheme {
            get {
                return ResourceManager.GetString("SelectReportOrScheme_Title_Scheme", resourceCulture);
            }
        }
        
        internal static string SelectReportPackageViewModel_AzureTitle {
            get {
                return ResourceManager.GetString("SelectReportPackageViewModel_AzureTitle", resourceCulture);
            }
        }
        
        internal static string SelectReportPackageViewModel_FileTitle {
            get {
                return ResourceManager.GetString("SelectReportPackageViewModel_FileTitle", resourceCulture);
            }
        }
        
        internal static string SelectSortWindow_Descending {
            get {
                return ResourceManager.GetString("SelectSortWindow_Descending", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_100 {
            get {
                return ResourceManager.GetString("SetZoomOption_100", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_200 {
            get {
                return ResourceManager.GetString("SetZoomOption_200", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_400 {
            get {
                return ResourceManager.GetString("SetZoomOption_400", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_75 {
            get {
                return ResourceManager.GetString("SetZoomOption_75", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_FitPage {
            get {
                return ResourceManager.GetString("SetZoomOption_FitPage", resourceCulture);
            }
        }
        
        internal static string SetZoomOption_FitWidth {
            get {
                return ResourceManager.GetString("SetZoomOption_FitWidth", resourceCulture);
            }
        }
        
        internal static string ShapeStyle_Detail_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_Detail_DisplayName", resourceCulture);
            }
        }
        
        internal static string ShapeStyle_Dimensions_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_Dimensions_DisplayName", resourceCulture);
            }
        }
        
        internal static string ShapeStyle_EndBlowups_DisplayName {
            get {
                return ResourceManager.GetString("ShapeStyle_EndBlowups_DisplayName", resourceCulture);
            }
        }
        
        internal static string ShapeStyle_MaterialLengthToDisplay_Description {
            get {
                return ResourceManager.GetString("ShapeStyle_MaterialLengthToDisplay_Description", resourceCulture);
            }
        }
    }
}
