namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string SuiteUnits_lbis_d {
            get {
                return ResourceManager.GetString("SuiteUnits_lbis_d", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_lbis_d_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbis_d_Description", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_lbis_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_lbis_Description", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_ncm {
            get {
                return ResourceManager.GetString("SuiteUnits_ncm", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_ncm_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_ncm_Description", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_nmm {
            get {
                return ResourceManager.GetString("SuiteUnits_nmm", resourceCulture);
            }
        }
        
        internal static string SuiteUnits_nmm_Description {
            get {
                return ResourceManager.GetString("SuiteUnits_nmm_Description", resourceCulture);
            }
        }
        
        internal static string SyncHelper_ReportBlockDeleted_MessageFormat {
            get {
                return ResourceManager.GetString("SyncHelper_ReportBlockDeleted_MessageFormat", resourceCulture);
            }
        }
        
        internal static string SyncHelper_ReportDeleted_MessageFormat {
            get {
                return ResourceManager.GetString("SyncHelper_ReportDeleted_MessageFormat", resourceCulture);
            }
        }
        
        internal static string SyncHelper_SchemeDeleted_MessageFormat {
            get {
                return ResourceManager.GetString("SyncHelper_SchemeDeleted_MessageFormat", resourceCulture);
            }
        }
        
        internal static string System_Delete_Confirmation_Msg {
            get {
                return ResourceManager.GetString("System_Delete_Confirmation_Msg", resourceCulture);
            }
        }
        
        internal static string System_FieldRequired {
            get {
                return ResourceManager.GetString("System_FieldRequired", resourceCulture);
            }
        }
        
        internal static string System_FieldRequiredWithoutParameter {
            get {
                return ResourceManager.GetString("System_FieldRequiredWithoutParameter", resourceCulture);
            }
        }
        
        internal static string System_FieldUnique {
            get {
                return ResourceManager.GetString("System_FieldUnique", resourceCulture);
            }
        }

        internal static string System_FieldUniqueWithoutParameter {
            get {
                return ResourceManager.GetString("System_FieldUniqueWithoutParameter", resourceCulture);
            }
        }
        
        internal static string System_InvalidFormat {
            get {
                return ResourceManager.GetString("System_InvalidFormat", resourceCulture);
            }
        }
        
        internal static string System_OutOfLength {
            get {
                return ResourceManager.GetString("System_OutOfLength", resourceCulture);
            }
        }
        
        internal static string System_OutOfRange {
            get {
                return ResourceManager.GetString("System_OutOfRange", resourceCulture);
            }
        }

        internal static string TaskCategory_Suffix_Favourites {
            get {
                return ResourceManager.GetString("TaskCategory_Suffix_Favourites", resourceCulture);
            }
        }
        
        internal static string TaskCategory_Suffix_Shared {
            get {
                return ResourceManager.GetString("TaskCategory_Suffix_Shared", resourceCulture);
            }
        }
        
        internal static string TaskCategory_TypeName_Private {
            get {
                return ResourceManager.GetString("TaskCategory_TypeName_Private", resourceCulture);
            }
        }
        
        internal static string TaskCategory_TypeName_Public {
            get {
                return ResourceManager.GetString("TaskCategory_TypeName_Public", resourceCulture);
            }
        }
        
        internal static string TaskGallery_NoPrivateTasksDescription {
            get {
                return ResourceManager.GetString("TaskGallery_NoPrivateTasksDescription", resourceCulture);
            }
        }
        
        internal static string TaskGallery_NoPublicTasksDescription {
            get {
                return ResourceManager.GetString("TaskGallery_NoPublicTasksDescription", resourceCulture);
            }
        }
        
        internal static string TaskGallery_NoTasks {
            get {
                return ResourceManager.GetString("TaskGallery_NoTasks", resourceCulture);
            }
        }
        
        internal static string TaskOutputType_Report {
            get {
                return ResourceManager.GetString("TaskOutputType_Report", resourceCulture);
            }
        }
        
        internal static string TaskOutputType_Scheme {
            get {
                return ResourceManager.GetString("TaskOutputType_Scheme", resourceCulture);
            }
        }
        
        internal static string TestConnection_FailedFormat {
            get {
                return ResourceManager.GetString("TestConnection_FailedFormat", resourceCulture);
            }
        }
        
        internal static string TestConnection_NoConnectionString {
            get {
                return ResourceManager.GetString("TestConnection_NoConnectionString", resourceCulture);
            }
        }
        
        internal static string TestConnection_Ok {
            get {
                return ResourceManager.GetString("TestConnection_Ok", resourceCulture);
            }
        }
        
        internal static string TestConnection_Title {
            get {
                return ResourceManager.GetString("TestConnection_Title", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_DefaultFolderBrowsePrompt {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_DefaultFolderBrowsePrompt", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_FilterDefinition {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_FilterDefinition", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_MissingFileAbortText {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_MissingFileAbortText", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_MissingFileSelectReplacementFormat {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_MissingFileSelectReplacementFormat", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_SelectDefaultFileTitle {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_SelectDefaultFileTitle", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_SelectFileToIncludeTitle {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_SelectFileToIncludeTitle", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_SelectionCancelledAbortText {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_SelectionCancelledAbortText", resourceCulture);
            }
        }
        
        internal static string TextDataProvider_PdfInclude_UnconfiguredFileError {
            get {
                return ResourceManager.GetString("TextDataProvider_PdfInclude_UnconfiguredFileError", resourceCulture);
            }
        }
        
        internal static string TextDrawCommand_ProcessDrawingException {
            get {
                return ResourceManager.GetString("TextDrawCommand_ProcessDrawingException", resourceCulture);
            }
        }
        
        internal static string TextDrawCommand_ProcessHighlightException {
            get {
                return ResourceManager.GetString("TextDrawCommand_ProcessHighlightException", resourceCulture);
            }
        }
        
        internal static string TextOrientation_Parallel {
            get {
                return ResourceManager.GetString("TextOrientation_Parallel", resourceCulture);
            }
        }
        
        internal static string TextOrientation_Perpendicular {
            get {
                return ResourceManager.GetString("TextOrientation_Perpendicular", resourceCulture);
            }
        }
        
        internal static string TextOutputDataProvider_MessageBoxTitle {
            get {
                return ResourceManager.GetString("TextOutputDataProvider_MessageBoxTitle", resourceCulture);
            }
        }
        
        internal static string TextPosition_AboveLine {
            get {
                return ResourceManager.GetString("TextPosition_AboveLine", resourceCulture);
            }
        }
        
        internal static string TextPosition_UnderneathLine {
            get {
                return ResourceManager.GetString("TextPosition_UnderneathLine", resourceCulture);
            }
        }
        
        internal static string TextStyle_Bold {
            get {
                return ResourceManager.GetString("TextStyle_Bold", resourceCulture);
            }
        }
        
        internal static string TextStyle_Italic {
            get {
                return ResourceManager.GetString("TextStyle_Italic", resourceCulture);
            }
        }
        
        internal static string TextStyle_Standard {
            get {
                return ResourceManager.GetString("TextStyle_Standard", resourceCulture);
            }
        }
        
        internal static string TextStyle_Underlined {
            get {
                return ResourceManager.GetString("TextStyle_Underlined", resourceCulture);
            }
        }
        
        internal static string TickStyle_Line {
            get {
                return ResourceManager.GetString("TickStyle_Line", resourceCulture);
            }
        }
        
        internal static string TransferTreeHelper_ParseTransferIdErrorFormat {
            get {
                return ResourceManager.GetString("TransferTreeHelper_ParseTransferIdErrorFormat", resourceCulture);
            }
        }

        internal static string TriStateBool_DontCare {
            get {
                return ResourceManager.GetString("TriStateBool_DontCare", resourceCulture);
            }
        }
        
        internal static string TriStateBool_No {
            get {
                return ResourceManager.GetString("TriStateBool_No", resourceCulture);
            }
        }
        
        internal static string TriStateBool_Yes {
            get {
                return ResourceManager.GetString("TriStateBool_Yes", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_AtticApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_AtticApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_FloorApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_FloorApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_FormworkApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_FormworkApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_NumberApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_NumberApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_RoofApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_RoofApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_WallPanelApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_WallPanelApplication", resourceCulture);
            }
        }
        
        internal static string TrussApplicationType_WindBeamApplication {
            get {
                return ResourceManager.GetString("TrussApplicationType_WindBeamApplication", resourceCulture);
            }
        }
        
        internal static string TrussPoint_AllLowestBC {
            get {
                return ResourceManager.GetString("TrussPoint_AllLowestBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomBC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomLeftHorizBC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomLeftHorizBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomLeftHorizTC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomLeftHorizTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomMostEndLeftMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomMostEndLeftMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomMostEndLeftMostMember {
            get {
                return ResourceManager.GetString("TrussPoint_BottomMostEndLeftMostMember", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomMostEndRightMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomMostEndRightMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomMostEndRightMostMember {
            get {
                return ResourceManager.GetString("TrussPoint_BottomMostEndRightMostMember", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomRightHorizBC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomRightHorizBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomRightHorizTC {
            get {
                return ResourceManager.GetString("TrussPoint_BottomRightHorizTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomTCLeftOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_BottomTCLeftOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_BottomTCRightOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_BottomTCRightOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_Highest {
            get {
                return ResourceManager.GetString("TrussPoint_Highest", resourceCulture);
            }
        }
        
        internal static string TrussPoint_HighestAndLowest {
            get {
                return ResourceManager.GetString("TrussPoint_HighestAndLowest", resourceCulture);
            }
        }
        
        internal static string TrussPoint_HighestBCUnderside {
            get {
                return ResourceManager.GetString("TrussPoint_HighestBCUnderside", resourceCulture);
            }
        }
        
        internal static string TrussPoint_HighestHorizNonBC {
            get {
                return ResourceManager.GetString("TrussPoint_HighestHorizNonBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftAndRightMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftAndRightMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftAndRightMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftAndRightMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMost {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMost", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostBCBelowLeftMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostBCBelowLeftMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostBottomEndEV {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostBottomEndEV", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostHighestBC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostHighestBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostHighestSpecialWebAboveTCLeftOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostHighestSpecialWebAboveTCLeftOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostLowestBC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostLowestBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostLowestTC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostLowestTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LeftMostTCAboveLeftMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_LeftMostTCAboveLeftMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_Lowest {
            get {
                return ResourceManager.GetString("TrussPoint_Lowest", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LowestHorizNonBC {
            get {
                return ResourceManager.GetString("TrussPoint_LowestHorizNonBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LowestLeftMostHorizWebLeftOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_LowestLeftMostHorizWebLeftOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LowestLeftMostTCOrHorzWeb {
            get {
                return ResourceManager.GetString("TrussPoint_LowestLeftMostTCOrHorzWeb", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LowestRightMostHorizWebRightOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_LowestRightMostHorizWebRightOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_LowestRightMostTCOrHorzWeb {
            get {
                return ResourceManager.GetString("TrussPoint_LowestRightMostTCOrHorzWeb", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMost {
            get {
                return ResourceManager.GetString("TrussPoint_RightMost", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostBCBelowRightMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostBCBelowRightMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostBottomEndEV {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostBottomEndEV", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostHighestBC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostHighestBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostHighestSpecialWebAboveTCRightOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostHighestSpecialWebAboveTCRightOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostLowestBC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostLowestBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostLowestTC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostLowestTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_RightMostTCAboveRightMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_RightMostTCAboveRightMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopAndBottomMostBC {
            get {
                return ResourceManager.GetString("TrussPoint_TopAndBottomMostBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopAndBottomMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_TopAndBottomMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopAndBottomTCOrBC {
            get {
                return ResourceManager.GetString("TrussPoint_TopAndBottomTCOrBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopBC {
            get {
                return ResourceManager.GetString("TrussPoint_TopBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopLeftHorizBC {
            get {
                return ResourceManager.GetString("TrussPoint_TopLeftHorizBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopLeftHorizTC {
            get {
                return ResourceManager.GetString("TrussPoint_TopLeftHorizTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopLeftMostTCEnd {
            get {
                return ResourceManager.GetString("TrussPoint_TopLeftMostTCEnd", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopMostEndOfLeftMostMember {
            get {
                return ResourceManager.GetString("TrussPoint_TopMostEndOfLeftMostMember", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopMostEndRightMostMember {
            get {
                return ResourceManager.GetString("TrussPoint_TopMostEndRightMostMember", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopMostFlatTC {
            get {
                return ResourceManager.GetString("TrussPoint_TopMostFlatTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopMostTC {
            get {
                return ResourceManager.GetString("TrussPoint_TopMostTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopRightHorizBC {
            get {
                return ResourceManager.GetString("TrussPoint_TopRightHorizBC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopRightHorizTC {
            get {
                return ResourceManager.GetString("TrussPoint_TopRightHorizTC", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopRightMostTCEnd {
            get {
                return ResourceManager.GetString("TrussPoint_TopRightMostTCEnd", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopTCEachSideOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_TopTCEachSideOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopTCLeftOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_TopTCLeftOfApex", resourceCulture);
            }
        }
        
        internal static string TrussPoint_TopTCRightOfApex {
            get {
                return ResourceManager.GetString("TrussPoint_TopTCRightOfApex", resourceCulture);
            }
        }
        
        internal static string TypeCode_Boolean {
            get {
                return ResourceManager.GetString("TypeCode_Boolean", resourceCulture);
            }
        }
        
        internal static string TypeCode_DateTime {
            get {
                return ResourceManager.GetString("TypeCode_DateTime", resourceCulture);
            }
        }
        
        internal static string TypeCode_Decimal {
            get {
                return ResourceManager.GetString("TypeCode_Decimal", resourceCulture);
            }
        }
        
        internal static string TypeCode_Double {
            get {
                return ResourceManager.GetString("TypeCode_Double", resourceCulture);
            }
        }
        
        internal static string TypeCode_Integer {
            get {
                return ResourceManager.GetString("TypeCode_Integer", resourceCulture);
            }
        }
        
        internal static string TypeCode_LongInt {
            get {
                return ResourceManager.GetString("TypeCode_LongInt", resourceCulture);
            }
        }
        
        internal static string TypeCode_String {
            get {
                return ResourceManager.GetString("TypeCode_String", resourceCulture);
            }
        }
        
        internal static string UdxProvider_LoadingDefinitionsFormat {
            get {
                return ResourceManager.GetString("UdxProvider_LoadingDefinitionsFormat", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddDataSet {
            get {
                return ResourceManager.GetString("UndoRedo_AddDataSet", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddDataSource {
            get {
                return ResourceManager.GetString("UndoRedo_AddDataSource", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddMatrixColumn {
            get {
                return ResourceManager.GetString("UndoRedo_AddMatrixColumn", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddMatrixColumnGrouping {
            get {
                return ResourceManager.GetString("UndoRedo_AddMatrixColumnGrouping", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddMatrixRow {
            get {
                return ResourceManager.GetString("UndoRedo_AddMatrixRow", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddMatrixRowGrouping {
            get {
                return ResourceManager.GetString("UndoRedo_AddMatrixRowGrouping", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddReportPage {
            get {
                return ResourceManager.GetString("UndoRedo_AddReportPage", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AddTableGroup {
            get {
                return ResourceManager.GetString("UndoRedo_AddTableGroup", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToBottom {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToBottom", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToCentre {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToCentre", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToLeft {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToLeft", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToMiddle {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToMiddle", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToRight {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToRight", resourceCulture);
            }
        }
        
        internal static string UndoRedo_AlignToTop {
            get {
                return ResourceManager.GetString("UndoRedo_AlignToTop", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ApplyBackgroundColour {
            get {
                return ResourceManager.GetString("UndoRedo_ApplyBackgroundColour", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ApplyForegroundColour {
            get {
                return ResourceManager.GetString("UndoRedo_ApplyForegroundColour", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ArrangeDataDefns {
            get {
                return ResourceManager.GetString("UndoRedo_ArrangeDataDefns", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ArrangePages {
            get {
                return ResourceManager.GetString("UndoRedo_ArrangePages", resourceCulture);
            }
        }
        
        internal static string UndoRedo_Bold {
            get {
                return ResourceManager.GetString("UndoRedo_Bold", resourceCulture);
            }
        }
        
        internal static string UndoRedo_BottomAlign {
            get {
                return ResourceManager.GetString("UndoRedo_BottomAlign", resourceCulture);
            }
        }
        
        internal static string UndoRedo_BottomPageMargin {
            get {
                return ResourceManager.GetString("UndoRedo_BottomPageMargin", resourceCulture);
            }
        }
        
        internal static string UndoRedo_CentreAlign {
            get {
                return ResourceManager.GetString("UndoRedo_CentreAlign", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ChangeSecuredState {
            get {
                return ResourceManager.GetString("UndoRedo_ChangeSecuredState", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ConvertAllSizesFormat {
            get {
                return ResourceManager.GetString("UndoRedo_ConvertAllSizesFormat", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ConvertChildrenSizesFormat {
            get {
                return ResourceManager.GetString("UndoRedo_ConvertChildrenSizesFormat", resourceCulture);
            }
        }
        
        internal static string UndoRedo_ConvertSelectionsSizesFormat {
            get {
                return ResourceManager.GetString("UndoRedo_ConvertSelectionsSizesFormat", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DecreaseHorizontalSpace {
            get {
                return ResourceManager.GetString("UndoRedo_DecreaseHorizontalSpace", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DecreaseTextSize {
            get {
                return ResourceManager.GetString("UndoRedo_DecreaseTextSize", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DecreaseVerticalSpace {
            get {
                return ResourceManager.GetString("UndoRedo_DecreaseVerticalSpace", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteDataSet {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteDataSet", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteDataSource {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteDataSource", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteItems {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteItems", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteMatrixColumn {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteMatrixColumn", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteMatrixColumnGrouping {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteMatrixColumnGrouping", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteMatrixRow {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteMatrixRow", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteMatrixRowGrouping {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteMatrixRowGrouping", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteReportPage {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteReportPage", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteTableColumn {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteTableColumn", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteTableGroup {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteTableGroup", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DeleteTableRow {
            get {
                return ResourceManager.GetString("UndoRedo_DeleteTableRow", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DuplicateTableColumn {
            get {
                return ResourceManager.GetString("UndoRedo_DuplicateTableColumn", resourceCulture);
            }
        }
        
        internal static string UndoRedo_DuplicateTableRow {
            get {
                return ResourceManager.GetString("UndoRedo_DuplicateTableRow", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditActivePreviewValues {
            get {
                return ResourceManager.GetString("UndoRedo_EditActivePreviewValues", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditAllowedContextTypes {
            get {
                return ResourceManager.GetString("UndoRedo_EditAllowedContextTypes", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditAllowedParentContextTypes {
            get {
                return ResourceManager.GetString("UndoRedo_EditAllowedParentContextTypes", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditBackgroundImage {
            get {
                return ResourceManager.GetString("UndoRedo_EditBackgroundImage", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditBlockWidth {
            get {
                return ResourceManager.GetString("UndoRedo_EditBlockWidth", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditBorder {
            get {
                return ResourceManager.GetString("UndoRedo_EditBorder", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditCalculations {
            get {
                return ResourceManager.GetString("UndoRedo_EditCalculations", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditCategories {
            get {
                return ResourceManager.GetString("UndoRedo_EditCategories", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditChartData {
            get {
                return ResourceManager.GetString("UndoRedo_EditChartData", resourceCulture);
            }
        }
        
        internal static string UndoRedo_EditCode {
            get {
                return ResourceManager.GetString("UndoRedo_EditCode", resourceCulture);
            }
        }
    }
}
