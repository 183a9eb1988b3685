namespace LormeNix.Reporting.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string CutMemberType_DBReference {
            get {
                return ResourceManager.GetString("CutMemberType_DBReference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_DChaseRef {
            get {
                return ResourceManager.GetString("CutMemberType_DChaseRef", resourceCulture);
            }
        }
        
        internal static string CutMemberType_DReference {
            get {
                return ResourceManager.GetString("CutMemberType_DReference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_DTReference {
            get {
                return ResourceManager.GetString("CutMemberType_DTReference", resourceCulture);
            }
        }

        internal static string CutMemberType_EasyWebLeft {
            get {
                return ResourceManager.GetString("CutMemberType_EasyWebLeft", resourceCulture);
            }
        }
        
        internal static string CutMemberType_EasyWebLeftToRight {
            get {
                return ResourceManager.GetString("CutMemberType_EasyWebLeftToRight", resourceCulture);
            }
        }
        
        internal static string CutMemberType_EasyWebRight {
            get {
                return ResourceManager.GetString("CutMemberType_EasyWebRight", resourceCulture);
            }
        }
        
        internal static string CutMemberType_EasyWebRightToLeft {
            get {
                return ResourceManager.GetString("CutMemberType_EasyWebRightToLeft", resourceCulture);
            }
        }
        
        internal static string CutMemberType_EliminatorBracing {
            get {
                return ResourceManager.GetString("CutMemberType_EliminatorBracing", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FarSideJoist {
            get {
                return ResourceManager.GetString("CutMemberType_FarSideJoist", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeBottomNoggin {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeBottomNoggin", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeBottomRunner {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeBottomRunner", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeNormal {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeNormal", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeOpenBeam {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeOpenBeam", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeOpenTrimmer {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeOpenTrimmer", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypePerpPerim {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypePerpPerim", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeStrut {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeStrut", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeSupBeam {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeSupBeam", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeTopNoggin {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeTopNoggin", resourceCulture);
            }
        }
        
        internal static string CutMemberType_FloorJoistTypeTopRunner {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeTopRunner", resourceCulture);
            }
        }

        internal static string CutMemberType_FloorJoistTypeUserStrutLB {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeUserStrutLB", resourceCulture);
            }
        }

        internal static string CutMemberType_FloorJoistTypeUserStrutNonLB {
            get {
                return ResourceManager.GetString("CutMemberType_FloorJoistTypeUserStrutNonLB", resourceCulture);
            }
        }
        
        internal static string CutMemberType_GRef {
            get {
                return ResourceManager.GetString("CutMemberType_GRef", resourceCulture);
            }
        }
        
        internal static string CutMemberType_IStiffenerBracing {
            get {
                return ResourceManager.GetString("CutMemberType_IStiffenerBracing", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Lintel {
            get {
                return ResourceManager.GetString("CutMemberType_Lintel", resourceCulture);
            }
        }
        
        internal static string CutMemberType_NearsideJoist {
            get {
                return ResourceManager.GetString("CutMemberType_NearsideJoist", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Nibblock {
            get {
                return ResourceManager.GetString("CutMemberType_Nibblock", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Noggin {
            get {
                return ResourceManager.GetString("CutMemberType_Noggin", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Origin {
            get {
                return ResourceManager.GetString("CutMemberType_Origin", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Other {
            get {
                return ResourceManager.GetString("CutMemberType_Other", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Packer {
            get {
                return ResourceManager.GetString("CutMemberType_Packer", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Pad {
            get {
                return ResourceManager.GetString("CutMemberType_Pad", resourceCulture);
            }
        }
        
        internal static string CutMemberType_PBReference {
            get {
                return ResourceManager.GetString("CutMemberType_PBReference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_PosiBlock {
            get {
                return ResourceManager.GetString("CutMemberType_PosiBlock", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Post {
            get {
                return ResourceManager.GetString("CutMemberType_Post", resourceCulture);
            }
        }
        
        internal static string CutMemberType_PTReference {
            get {
                return ResourceManager.GetString("CutMemberType_PTReference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Reference {
            get {
                return ResourceManager.GetString("CutMemberType_Reference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_ReinforcementChord {
            get {
                return ResourceManager.GetString("CutMemberType_ReinforcementChord", resourceCulture);
            }
        }
        
        internal static string CutMemberType_ReinforcingWeb {
            get {
                return ResourceManager.GetString("CutMemberType_ReinforcingWeb", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Rnfrmbr {
            get {
                return ResourceManager.GetString("CutMemberType_Rnfrmbr", resourceCulture);
            }
        }
        
        internal static string CutMemberType_SAHeel {
            get {
                return ResourceManager.GetString("CutMemberType_SAHeel", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Scab {
            get {
                return ResourceManager.GetString("CutMemberType_Scab", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Sheet {
            get {
                return ResourceManager.GetString("CutMemberType_Sheet", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Sill {
            get {
                return ResourceManager.GetString("CutMemberType_Sill", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Slider {
            get {
                return ResourceManager.GetString("CutMemberType_Slider", resourceCulture);
            }
        }
        
        internal static string CutMemberType_SpliceReference {
            get {
                return ResourceManager.GetString("CutMemberType_SpliceReference", resourceCulture);
            }
        }
        
        internal static string CutMemberType_StrongBack {
            get {
                return ResourceManager.GetString("CutMemberType_StrongBack", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Stud {
            get {
                return ResourceManager.GetString("CutMemberType_Stud", resourceCulture);
            }
        }
        
        internal static string CutMemberType_SymmetricSlider {
            get {
                return ResourceManager.GetString("CutMemberType_SymmetricSlider", resourceCulture);
            }
        }

        internal static string CutMemberType_TopChord {
            get {
                return ResourceManager.GetString("CutMemberType_TopChord", resourceCulture);
            }
        }
        
        internal static string CutMemberType_TopJack {
            get {
                return ResourceManager.GetString("CutMemberType_TopJack", resourceCulture);
            }
        }
        
        internal static string CutMemberType_TopPlate {
            get {
                return ResourceManager.GetString("CutMemberType_TopPlate", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Trimit {
            get {
                return ResourceManager.GetString("CutMemberType_Trimit", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Trimmer {
            get {
                return ResourceManager.GetString("CutMemberType_Trimmer", resourceCulture);
            }
        }
        
        internal static string CutMemberType_TrimStud {
            get {
                return ResourceManager.GetString("CutMemberType_TrimStud", resourceCulture);
            }
        }
        
        internal static string CutMemberType_TStiffenerBracing {
            get {
                return ResourceManager.GetString("CutMemberType_TStiffenerBracing", resourceCulture);
            }
        }
        
        internal static string CutMemberType_UnderStud {
            get {
                return ResourceManager.GetString("CutMemberType_UnderStud", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Unknown {
            get {
                return ResourceManager.GetString("CutMemberType_Unknown", resourceCulture);
            }
        }
        
        internal static string CutMemberType_UspApexCap {
            get {
                return ResourceManager.GetString("CutMemberType_UspApexCap", resourceCulture);
            }
        }
        
        internal static string CutMemberType_UspJointer {
            get {
                return ResourceManager.GetString("CutMemberType_UspJointer", resourceCulture);
            }
        }
        
        internal static string CutMemberType_UspStiffner {
            get {
                return ResourceManager.GetString("CutMemberType_UspStiffner", resourceCulture);
            }
        }
        
        internal static string CutMemberType_VBPlate {
            get {
                return ResourceManager.GetString("CutMemberType_VBPlate", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Vertical {
            get {
                return ResourceManager.GetString("CutMemberType_Vertical", resourceCulture);
            }
        }
        
        internal static string CutMemberType_VTPlate {
            get {
                return ResourceManager.GetString("CutMemberType_VTPlate", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Wall {
            get {
                return ResourceManager.GetString("CutMemberType_Wall", resourceCulture);
            }
        }

        internal static string CutMemberType_Web {
            get {
                return ResourceManager.GetString("CutMemberType_Web", resourceCulture);
            }
        }
        
        internal static string CutMemberType_Wedge {
            get {
                return ResourceManager.GetString("CutMemberType_Wedge", resourceCulture);
            }
        }
        
        internal static string CutMemberType_WPBlock {
            get {
                return ResourceManager.GetString("CutMemberType_WPBlock", resourceCulture);
            }
        }
        
        internal static string DatabaseExportViewModel_FailureErrorFormat {
            get {
                return ResourceManager.GetString("DatabaseExportViewModel_FailureErrorFormat", resourceCulture);
            }
        }
        
        internal static string DatabaseExportViewModel_NoItemsToExport {
            get {
                return ResourceManager.GetString("DatabaseExportViewModel_NoItemsToExport", resourceCulture);
            }
        }
        
        internal static string DatabaseExportViewModel_PackageFileFilter {
            get {
                return ResourceManager.GetString("DatabaseExportViewModel_PackageFileFilter", resourceCulture);
            }
        }
        
        internal static string DatabaseExportViewModel_SuccessMessage {
            get {
                return ResourceManager.GetString("DatabaseExportViewModel_SuccessMessage", resourceCulture);
            }
        }
        
        internal static string DataLocation_BottomLeft {
            get {
                return ResourceManager.GetString("DataLocation_BottomLeft", resourceCulture);
            }
        }
        
        internal static string DataLocation_BottomMiddle {
            get {
                return ResourceManager.GetString("DataLocation_BottomMiddle", resourceCulture);
            }
        }
        
        internal static string DataLocation_BottomRight {
            get {
                return ResourceManager.GetString("DataLocation_BottomRight", resourceCulture);
            }
        }
        
        internal static string DataLocation_TopLeft {
            get {
                return ResourceManager.GetString("DataLocation_TopLeft", resourceCulture);
            }
        }
        
        internal static string DataLocation_TopMiddle {
            get {
                return ResourceManager.GetString("DataLocation_TopMiddle", resourceCulture);
            }
        }
        
        internal static string DataLocation_TopRight {
            get {
                return ResourceManager.GetString("DataLocation_TopRight", resourceCulture);
            }
        }
        
        internal static string DataMover_DisplayName_Settings_Suffix {
            get {
                return ResourceManager.GetString("DataMover_DisplayName_Settings_Suffix", resourceCulture);
            }
        }
        
        internal static string DataMover_DisplayName_Translation {
            get {
                return ResourceManager.GetString("DataMover_DisplayName_Translation", resourceCulture);
            }
        }
        
        internal static string DataProvider_ErrorMessageBoxFormat {
            get {
                return ResourceManager.GetString("DataProvider_ErrorMessageBoxFormat", resourceCulture);
            }
        }
        
        internal static string DataProvider_ErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("DataProvider_ErrorMessageBoxTitle", resourceCulture);
            }
        }
        
        internal static string DataProvider_InvalidRegionError {
            get {
                return ResourceManager.GetString("DataProvider_InvalidRegionError", resourceCulture);
            }
        }
        
        internal static string DataProviderSettings_GetDisplayRepresentationFormat {
            get {
                return ResourceManager.GetString("DataProviderSettings_GetDisplayRepresentationFormat", resourceCulture);
            }
        }
        
        internal static string DataProviderSettings_LaunchingConfigurationDialogFormat {
            get {
                return ResourceManager.GetString("DataProviderSettings_LaunchingConfigurationDialogFormat", resourceCulture);
            }
        }
        
        internal static string DataProviderSettings_LaunchingEditingDialogFormat {
            get {
                return ResourceManager.GetString("DataProviderSettings_LaunchingEditingDialogFormat", resourceCulture);
            }
        }
        
        internal static string DataSet_CommandRequired {
            get {
                return ResourceManager.GetString("DataSet_CommandRequired", resourceCulture);
            }
        }

        internal static string DataSet_FieldNameNotUnique {
            get {
                return ResourceManager.GetString("DataSet_FieldNameNotUnique", resourceCulture);
            }
        }

        internal static string DataSet_FieldNameRequired {
            get {
                return ResourceManager.GetString("DataSet_FieldNameRequired", resourceCulture);
            }
        }
        
        internal static string DataSet_FieldRequired {
            get {
                return ResourceManager.GetString("DataSet_FieldRequired", resourceCulture);
            }
        }

        internal static string DataSet_FieldsRequired {
            get {
                return ResourceManager.GetString("DataSet_FieldsRequired", resourceCulture);
            }
        }

        internal static string DataSet_FieldUnique {
            get {
                return ResourceManager.GetString("DataSet_FieldUnique", resourceCulture);
            }
        }
        
        internal static string DataSet_NewName {
            get {
                return ResourceManager.GetString("DataSet_NewName", resourceCulture);
            }
        }
        
        internal static string DataSet_QueryError {
            get {
                return ResourceManager.GetString("DataSet_QueryError", resourceCulture);
            }
        }
        
        internal static string DataSetAssistant_DuplicateItemName {
            get {
                return ResourceManager.GetString("DataSetAssistant_DuplicateItemName", resourceCulture);
            }
        }
        
        internal static string DataSetAssistant_ItemNameBlank {
            get {
                return ResourceManager.GetString("DataSetAssistant_ItemNameBlank", resourceCulture);
            }
        }
        
        internal static string DataSetReferenceSortOrder_Ascending {
            get {
                return ResourceManager.GetString("DataSetReferenceSortOrder_Ascending", resourceCulture);
            }
        }
        
        internal static string DataSetReferenceSortOrder_Default {
            get {
                return ResourceManager.GetString("DataSetReferenceSortOrder_Default", resourceCulture);
            }
        }
        
        internal static string DataSetReferenceSortOrder_Descending {
            get {
                return ResourceManager.GetString("DataSetReferenceSortOrder_Descending", resourceCulture);
            }
        }
        
        internal static string DataSortOrder_Ascending {
            get {
                return ResourceManager.GetString("DataSortOrder_Ascending", resourceCulture);
            }
        }
        
        internal static string DataSortOrder_Descending {
            get {
                return ResourceManager.GetString("DataSortOrder_Descending", resourceCulture);
            }
        }

        internal static string DataSource_FieldRequired {
            get {
                return ResourceManager.GetString("DataSource_FieldRequired", resourceCulture);
            }
        }
        
        internal static string DataSource_NameUnique {
            get {
                return ResourceManager.GetString("DataSource_NameUnique", resourceCulture);
            }
        }
        
        internal static string DataSource_NewName {
            get {
                return ResourceManager.GetString("DataSource_NewName", resourceCulture);
            }
        }
        
        internal static string DataSource_UseDefaultConnection {
            get {
                return ResourceManager.GetString("DataSource_UseDefaultConnection", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_BlockAllowedContextText {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_BlockAllowedContextText", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_BlockAllowedContextToolTip {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_BlockAllowedContextToolTip", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_BlockRequiredContextText {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_BlockRequiredContextText", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_ContextPanelTitleFormat {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_ContextPanelTitleFormat", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_EmptyContextPanelTitle {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_EmptyContextPanelTitle", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_ReportAllowedContextText {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_ReportAllowedContextText", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_ReportAllowedContextToolTip {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_ReportAllowedContextToolTip", resourceCulture);
            }
        }
        
        internal static string DataSummaryUCViewModel_ReportPrimaryContextText {
            get {
                return ResourceManager.GetString("DataSummaryUCViewModel_ReportPrimaryContextText", resourceCulture);
            }
        }
        
        internal static string DataTransfer_DisplayName_ReportFormat {
            get {
                return ResourceManager.GetString("DataTransfer_DisplayName_ReportFormat", resourceCulture);
            }
        }

        internal static string DataTransfer_Error_AppendNotAllowed {
            get {
                return ResourceManager.GetString("DataTransfer_Error_AppendNotAllowed", resourceCulture);
            }
        }
        
        internal static string DataTransfer_Error_AppendSettings {
            get {
                return ResourceManager.GetString("DataTransfer_Error_AppendSettings", resourceCulture);
            }
        }

        internal static string DataTransfer_Error_OverwritingDefaultDiagramStyle_UserCancelled {
            get {
                return ResourceManager.GetString("DataTransfer_Error_OverwritingDefaultDiagramStyle_UserCancelled", resourceCulture);
            }
        }
        
        internal static string DataTransfer_Error_ReplaceOverwrite_OwnershipViolation {
            get {
                return ResourceManager.GetString("DataTransfer_Error_ReplaceOverwrite_OwnershipViolation", resourceCulture);
            }
        }
        
        internal static string DataTransfer_Error_SettingsUnknownOwner {
            get {
                return ResourceManager.GetString("DataTransfer_Error_SettingsUnknownOwner", resourceCulture);
            }
        }
        
        internal static string DataTransfer_Error_XmlImport {
            get {
                return ResourceManager.GetString("DataTransfer_Error_XmlImport", resourceCulture);
            }
        }
        
        internal static string DataTransfer_Message_OverwritingDefaultDiagramStyle {
            get {
                return ResourceManager.GetString("DataTransfer_Message_OverwritingDefaultDiagramStyle", resourceCulture);
            }
        }
        
        internal static string DataTransfer_SaveError {
            get {
                return ResourceManager.GetString("DataTransfer_SaveError", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_BlockTranslation {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_CustomReportItemEntry {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_CustomReportItemEntry", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverColourScheme {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverColourScheme", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverDiagramStyle {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverDiagramStyle", resourceCulture);
            }
        }

        internal static string DataTransfer_TypeDisplayName_DataMoverDimensionDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverDimensionDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverMemberDiagramStyle {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverMemberDiagramStyle", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverMemberTextStyle {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverMemberTextStyle", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverNamedColour {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverNamedColour", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_DataMoverViewportDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_DataMoverViewportDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_GlobalReportingSettings {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_GlobalReportingSettings", resourceCulture);
            }
        }

        internal static string DataTransfer_TypeDisplayName_OutputLogicalPrinter {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_OutputLogicalPrinter", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_OutputLogicalProgram {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_OutputLogicalProgram", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_OutputScheme {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_OutputScheme", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_OutputTask {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_OutputTask", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportBlock {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportBlock", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportBlockCategory {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportBlockCategory", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportDefinitionCategory {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportDefinitionCategory", resourceCulture);
            }
        }

        internal static string DataTransfer_TypeDisplayName_ReportingLanguage {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportingLanguage", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportingOutputTaskGallery {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportingOutputTaskGallery", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportingRequiredPageSize {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportingRequiredPageSize", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportingSettings {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportingSettings", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportingUnitSet {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportingUnitSet", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportSettingDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportSettingDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_ReportTranslation {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_SchemeCategory {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_SchemeCategory", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_SharedImage {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_SharedImage", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_SharedImageCategory {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_SharedImageCategory", resourceCulture);
            }
        }

        internal static string DataTransfer_TypeDisplayName_SharedSettingDefinition {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_SharedSettingDefinition", resourceCulture);
            }
        }
        
        internal static string DataTransfer_TypeDisplayName_StyleInstance {
            get {
                return ResourceManager.GetString("DataTransfer_TypeDisplayName_StyleInstance", resourceCulture);
            }
        }
        
        internal static string DataTransferGroupNode_DisplayName_Suffix {
            get {
                return ResourceManager.GetString("DataTransferGroupNode_DisplayName_Suffix", resourceCulture);
            }
        }
        
        internal static string DataTransferName_SystemSettings {
            get {
                return ResourceManager.GetString("DataTransferName_SystemSettings", resourceCulture);
            }
        }

        internal static string DataTransferNode_DisplayName_Reporting {
            get {
                return ResourceManager.GetString("DataTransferNode_DisplayName_Reporting", resourceCulture);
            }
        }
        
        internal static string DataTransferNode_LormeNixOwned_Suffix {
            get {
                return ResourceManager.GetString("DataTransferNode_LormeNixOwned_Suffix", resourceCulture);
            }
        }

        internal static string DataTransferNode_RootName_FlatTree {
            get {
                return ResourceManager.GetString("DataTransferNode_RootName_FlatTree", resourceCulture);
            }
        }
        
        internal static string DataTransferNode_RootName_Tree {
            get {
                return ResourceManager.GetString("DataTransferNode_RootName_Tree", resourceCulture);
            }
        }
        
        internal static string DeletingParameterValues_Progress {
            get {
                return ResourceManager.GetString("DeletingParameterValues_Progress", resourceCulture);
            }
        }
        
        internal static string DeliverToFormat {
            get {
                return ResourceManager.GetString("DeliverToFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_AdditionalAttachments_EmptyDirectoryFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AdditionalAttachments_EmptyDirectoryFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_AdditionalAttachments_EmptyFileFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AdditionalAttachments_EmptyFileFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_AdditionalAttachments_EmptyPathError {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AdditionalAttachments_EmptyPathError", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_AdditionalAttachments_InvalidPathCharacterFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AdditionalAttachments_InvalidPathCharacterFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_AdditionalAttachments_PromptForAttachmentsWithRuntimeSymbol {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AdditionalAttachments_PromptForAttachmentsWithRuntimeSymbol", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_AttachToPrevious {
            get {
                return ResourceManager.GetString("DeliveryDefinition_AttachToPrevious", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_CsvDelimeter_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_CsvDelimeter_RequiredField", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_CsvDelimiter_Length {
            get {
                return ResourceManager.GetString("DeliveryDefinition_CsvDelimiter_Length", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_CsvDelimiter_OverMaxLength {
            get {
                return ResourceManager.GetString("DeliveryDefinition_CsvDelimiter_OverMaxLength", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_CsvDelimiter_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_CsvDelimiter_RequiredField", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_EmailCC_InvalidFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailCC_InvalidFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_EmailCC_OverMaxLength {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailCC_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_EmailReplyTo_InvalidFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailReplyTo_InvalidFormat", resourceCulture);
            }
        }
        
        internal static string DeliveryDefinition_EmailReplyTo_OverMaxLength {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailReplyTo_OverMaxLength", resourceCulture);
            }
        }
    }
}
