namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string MessageBox_CommandException {
            get {
                return ResourceManager.GetString("MessageBox_CommandException", resourceCulture);
            }
        }
        
        internal static string MessageBox_ConfirmCellReplace {
            get {
                return ResourceManager.GetString("MessageBox_ConfirmCellReplace", resourceCulture);
            }
        }
        
        internal static string MessageBox_ConfirmDatabaseOverwrite {
            get {
                return ResourceManager.GetString("MessageBox_ConfirmDatabaseOverwrite", resourceCulture);
            }
        }
        
        internal static string MessageBox_DesignStyle_ConfirmCancel {
            get {
                return ResourceManager.GetString("MessageBox_DesignStyle_ConfirmCancel", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_CannotOpenProcessedFile {
            get {
                return ResourceManager.GetString("MessageBox_Error_CannotOpenProcessedFile", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_CannotResolvePostProcessingCommand {
            get {
                return ResourceManager.GetString("MessageBox_Error_CannotResolvePostProcessingCommand", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_CommandLineContextResolution {
            get {
                return ResourceManager.GetString("MessageBox_Error_CommandLineContextResolution", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_CriConfigDialogError {
            get {
                return ResourceManager.GetString("MessageBox_Error_CriConfigDialogError", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_ParameterInput {
            get {
                return ResourceManager.GetString("MessageBox_Error_ParameterInput", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_PrimaryContextConversion {
            get {
                return ResourceManager.GetString("MessageBox_Error_PrimaryContextConversion", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_PrimaryContextSelection {
            get {
                return ResourceManager.GetString("MessageBox_Error_PrimaryContextSelection", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_ProcessingCollationFlow {
            get {
                return ResourceManager.GetString("MessageBox_Error_ProcessingCollationFlow", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_SecondaryContextConversion {
            get {
                return ResourceManager.GetString("MessageBox_Error_SecondaryContextConversion", resourceCulture);
            }
        }
        
        internal static string MessageBox_Error_SecondaryContextSelection {
            get {
                return ResourceManager.GetString("MessageBox_Error_SecondaryContextSelection", resourceCulture);
            }
        }
        
        internal static string MessageBox_Information_AlreadyPresentCodeModule {
            get {
                return ResourceManager.GetString("MessageBox_Information_AlreadyPresentCodeModule", resourceCulture);
            }
        }
        
        internal static string MessageBox_Information_AlreadyPresentCodeModuleTitle {
            get {
                return ResourceManager.GetString("MessageBox_Information_AlreadyPresentCodeModuleTitle", resourceCulture);
            }
        }
        
        internal static string MessageBox_Reporting_Title {
            get {
                return ResourceManager.GetString("MessageBox_Reporting_Title", resourceCulture);
            }
        }
        
        internal static string MessageBox_SyntaxValid {
            get {
                return ResourceManager.GetString("MessageBox_SyntaxValid", resourceCulture);
            }
        }
        
        internal static string MessageBox_SyntaxValidTitle {
            get {
                return ResourceManager.GetString("MessageBox_SyntaxValidTitle", resourceCulture);
            }
        }
        
        internal static string MessageBox_UnableToLoadAssembly {
            get {
                return ResourceManager.GetString("MessageBox_UnableToLoadAssembly", resourceCulture);
            }
        }
        
        internal static string MissingAttachmentAction_Continue {
            get {
                return ResourceManager.GetString("MissingAttachmentAction_Continue", resourceCulture);
            }
        }
        
        internal static string MissingAttachmentAction_Fail {
            get {
                return ResourceManager.GetString("MissingAttachmentAction_Fail", resourceCulture);
            }
        }
        
        internal static string LormeNix_BlockPackageFile_Filter {
            get {
                return ResourceManager.GetString("LormeNix_BlockPackageFile_Filter", resourceCulture);
            }
        }
        
        internal static string LormeNix_ReportPackageFile_Filter {
            get {
                return ResourceManager.GetString("LormeNix_ReportPackageFile_Filter", resourceCulture);
            }
        }
        
        internal static string LormeNix_SchemePackageFile_Filter {
            get {
                return ResourceManager.GetString("LormeNix_SchemePackageFile_Filter", resourceCulture);
            }
        }
        
        internal static string LormeNix_TranslationPackageFile_Filter {
            get {
                return ResourceManager.GetString("LormeNix_TranslationPackageFile_Filter", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_BlockTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_OutputScheme {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_OutputScheme", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_ReportBlock {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_ReportBlock", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_ReportDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_ReportDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_ReportSettingDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_ReportSettingDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDelete_ReportTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDelete_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDeleteNamed {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDeleteNamed", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDeleteNamed_BlockTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDeleteNamed_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDeleteNamed_Generic {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDeleteNamed_Generic", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDeleteNamed_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDeleteNamed_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotDeleteNamed_ReportTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotDeleteNamed_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_BlockTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_OutputScheme {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_OutputScheme", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportBlock {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportBlock", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportingSettings {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportingSettings", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportSettingDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportSettingDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdate_ReportTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdate_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdateNamed {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdateNamed", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdateNamed_BlockTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdateNamed_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdateNamed_Generic {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdateNamed_Generic", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdateNamed_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdateNamed_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_CannotUpdateNamed_ReportTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_CannotUpdateNamed_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_BlockTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_BlockTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ColourScheme {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ColourScheme", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ColourSchemeObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ColourSchemeObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_CustomReportItemEntry {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_CustomReportItemEntry", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverColourScheme {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverColourScheme", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverDiagramStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverDiagramStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverDimensionDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverDimensionDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverFrameImageEntity {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverFrameImageEntity", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverMemberDiagramStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverMemberDiagramStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverMemberTextStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverMemberTextStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverNamedColour {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverNamedColour", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DataMoverViewportDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DataMoverViewportDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DiagramStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DiagramStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DiagramStyleObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DiagramStyleObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DimensionDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DimensionDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DimensionDefinitionObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DimensionDefinitionObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DimensionInstance {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DimensionInstance", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DimensionPointStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DimensionPointStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_DimensionSet {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_DimensionSet", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_GlobalReportingSettings {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_GlobalReportingSettings", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_MemberDiagramStyleObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_MemberDiagramStyleObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_MemberTextStyle {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_MemberTextStyle", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_MemberTextStyleObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_MemberTextStyleObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_NamedColour {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_NamedColour", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_NamedColourObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_NamedColourObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_OutputLogicalPrinter {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_OutputLogicalPrinter", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_OutputLogicalProgram {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_OutputLogicalProgram", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_OutputScheme {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_OutputScheme", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_OutputTask {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_OutputTask", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportBlock {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportBlock", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportBlockCategory {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportBlockCategory", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportDefinitionCategory {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportDefinitionCategory", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportingLanguage {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportingLanguage", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportingOutputTaskGallery {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportingOutputTaskGallery", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportingRequiredPageSize {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportingRequiredPageSize", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportingSettings {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportingSettings", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportingUnitSet {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportingUnitSet", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportParameterDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportParameterDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportSettingDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportSettingDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportStyleSheet {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportStyleSheet", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ReportTranslation {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ReportTranslation", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_SchemeCategory {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_SchemeCategory", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_SharedImage {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_SharedImage", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_SharedImageCategory {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_SharedImageCategory", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_StyleInstance {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_StyleInstance", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ViewportDefinition {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ViewportDefinition", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_EntityType_ViewportDefinitionObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_EntityType_ViewportDefinitionObject", resourceCulture);
            }
        }
        
        internal static string LormeNixOwnedEntity_SingularEntityType_MemberDiagramStyleObject {
            get {
                return ResourceManager.GetString("LormeNixOwnedEntity_SingularEntityType_MemberDiagramStyleObject", resourceCulture);
            }
        }
        
        internal static string Module_DeleteConfirmation {
            get {
                return ResourceManager.GetString("Module_DeleteConfirmation", resourceCulture);
            }
        }
        
        internal static string ModulesAndClasses_ClassNameRequired {
            get {
                return ResourceManager.GetString("ModulesAndClasses_ClassNameRequired", resourceCulture);
            }
        }
        
        internal static string ModulesAndClasses_InstanceNameNotUnique {
            get {
                return ResourceManager.GetString("ModulesAndClasses_InstanceNameNotUnique", resourceCulture);
            }
        }
        
        internal static string ModulesAndClasses_InstanceNameRequired {
            get {
                return ResourceManager.GetString("ModulesAndClasses_InstanceNameRequired", resourceCulture);
            }
        }
        
        internal static string ModulesAndClasses_ModuleRequired {
            get {
                return ResourceManager.GetString("ModulesAndClasses_ModuleRequired", resourceCulture);
            }
        }
        
        internal static string MomentConnectorPoints_Columns {
            get {
                return ResourceManager.GetString("MomentConnectorPoints_Columns", resourceCulture);
            }
        }
        
        internal static string MomentConnectorPoints_Rows {
            get {
                return ResourceManager.GetString("MomentConnectorPoints_Rows", resourceCulture);
            }
        }
        
        internal static string MultiContextProgress_Status_Complete {
            get {
                return ResourceManager.GetString("MultiContextProgress_Status_Complete", resourceCulture);
            }
        }
        
        internal static string MultiContextProgress_Status_Processing {
            get {
                return ResourceManager.GetString("MultiContextProgress_Status_Processing", resourceCulture);
            }
        }
        
        internal static string MultiContextProgress_Status_Waiting {
            get {
                return ResourceManager.GetString("MultiContextProgress_Status_Waiting", resourceCulture);
            }
        }
        
        internal static string MultivalueParameter_ValidationMessage_ValueNotBlank {
            get {
                return ResourceManager.GetString("MultivalueParameter_ValidationMessage_ValueNotBlank", resourceCulture);
            }
        }
        
        internal static string MultivalueParameter_ValidationMessage_ValueNotNull {
            get {
                return ResourceManager.GetString("MultivalueParameter_ValidationMessage_ValueNotNull", resourceCulture);
            }
        }
        
        internal static string MultivalueParameter_ValidationMessage_ValueNotUnique {
            get {
                return ResourceManager.GetString("MultivalueParameter_ValidationMessage_ValueNotUnique", resourceCulture);
            }
        }
        
        internal static string MultivalueParameter_ValidationMessage_ValueNotValid {
            get {
                return ResourceManager.GetString("MultivalueParameter_ValidationMessage_ValueNotValid", resourceCulture);
            }
        }
        
        internal static string MultivalueSetting_ValidationMessage_ValueNotBlank {
            get {
                return ResourceManager.GetString("MultivalueSetting_ValidationMessage_ValueNotBlank", resourceCulture);
            }
        }
        
        internal static string MultivalueSetting_ValidationMessage_ValueNotNull {
            get {
                return ResourceManager.GetString("MultivalueSetting_ValidationMessage_ValueNotNull", resourceCulture);
            }
        }
        
        internal static string MultivalueSetting_ValidationMessage_ValueNotUnique {
            get {
                return ResourceManager.GetString("MultivalueSetting_ValidationMessage_ValueNotUnique", resourceCulture);
            }
        }
        
        internal static string MultivalueSetting_ValidationMessage_ValueNotValid {
            get {
                return ResourceManager.GetString("MultivalueSetting_ValidationMessage_ValueNotValid", resourceCulture);
            }
        }
        
        internal static string NamedStyle_NotSet {
            get {
                return ResourceManager.GetString("NamedStyle_NotSet", resourceCulture);
            }
        }
        
        internal static string NamedValue_BlankNameError {
            get {
                return ResourceManager.GetString("NamedValue_BlankNameError", resourceCulture);
            }
        }
        
        internal static string NamedValue_DuplicateNameError {
            get {
                return ResourceManager.GetString("NamedValue_DuplicateNameError", resourceCulture);
            }
        }
        
        internal static string NamedValue_DuplicateValueError {
            get {
                return ResourceManager.GetString("NamedValue_DuplicateValueError", resourceCulture);
            }
        }
        
        internal static string NamedValue_EmptyValueForTypeError {
            get {
                return ResourceManager.GetString("NamedValue_EmptyValueForTypeError", resourceCulture);
            }
        }
        
        internal static string NamedValue_InvalidValueForTypeError {
            get {
                return ResourceManager.GetString("NamedValue_InvalidValueForTypeError", resourceCulture);
            }
        }
        
        internal static string NamedValue_NameOrValueBlankError {
            get {
                return ResourceManager.GetString("NamedValue_NameOrValueBlankError", resourceCulture);
            }
        }
        
        internal static string NamespaceMapper_EmptyStackException {
            get {
                return ResourceManager.GetString("NamespaceMapper_EmptyStackException", resourceCulture);
            }
        }
        
        internal static string NamespaceMapper_MismatchedNamespacesExceptionFormat {
            get {
                return ResourceManager.GetString("NamespaceMapper_MismatchedNamespacesExceptionFormat", resourceCulture);
            }
        }
        
        internal static string NewFlowListAssistant_WindowTitle {
            get {
                return ResourceManager.GetString("NewFlowListAssistant_WindowTitle", resourceCulture);
            }
        }
        
        internal static string NewListAssistant_WindowTitle {
            get {
                return ResourceManager.GetString("NewListAssistant_WindowTitle", resourceCulture);
            }
        }
        
        internal static string No_Reference_Language_Name {
            get {
                return ResourceManager.GetString("No_Reference_Language_Name", resourceCulture);
            }
        }
        
        internal static string NoHelpYet {
            get {
                return ResourceManager.GetString("NoHelpYet", resourceCulture);
            }
        }
        
        internal static string NoPrintQueueForPrinterFormat {
            get {
                return ResourceManager.GetString("NoPrintQueueForPrinterFormat", resourceCulture);
            }
        }
        
        internal static string NotchPoint_HighestPoint {
            get {
                return ResourceManager.GetString("NotchPoint_HighestPoint", resourceCulture);
            }
        }
        
        internal static string NotchPoint_InnerPoint {
            get {
                return ResourceManager.GetString("NotchPoint_InnerPoint", resourceCulture);
            }
        }
        
        internal static string NotchPoint_LowestPoint {
            get {
                return ResourceManager.GetString("NotchPoint_LowestPoint", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_BottomEdge {
            get {
                return ResourceManager.GetString("ObjectPoint_BottomEdge", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_CentreX {
            get {
                return ResourceManager.GetString("ObjectPoint_CentreX", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_CentreY {
            get {
                return ResourceManager.GetString("ObjectPoint_CentreY", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_ExtremeX {
            get {
                return ResourceManager.GetString("ObjectPoint_ExtremeX", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_ExtremeY {
            get {
                return ResourceManager.GetString("ObjectPoint_ExtremeY", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_LeftEdge {
            get {
                return ResourceManager.GetString("ObjectPoint_LeftEdge", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_RightEdge {
            get {
                return ResourceManager.GetString("ObjectPoint_RightEdge", resourceCulture);
            }
        }
        
        internal static string ObjectPoint_TopEdge {
            get {
                return ResourceManager.GetString("ObjectPoint_TopEdge", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_CancelButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_CancelButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_CloseButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_CloseButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_ExportButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_ExportButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_InsertButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_InsertButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_OpenButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_OpenButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_OpenTitle {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_OpenTitle", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_PublishButton {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_PublishButton", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_WindowTitle_ExportBlocks {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_WindowTitle_ExportBlocks", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_WindowTitle_ExportReport {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_WindowTitle_ExportReport", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_WindowTitle_SelectReportToPublish {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_WindowTitle_SelectReportToPublish", resourceCulture);
            }
        }
        
        internal static string OpenDesignReportingItem_WindowTitle_SelectSubreport {
            get {
                return ResourceManager.GetString("OpenDesignReportingItem_WindowTitle_SelectSubreport", resourceCulture);
            }
        }
        
        internal static string OptionsWindow_AboutPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_AboutPageHeading", resourceCulture);
            }
        }
        
        internal static string OptionsWindow_AdvancedConfigurePageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_AdvancedConfigurePageHeading", resourceCulture);
            }
        }
        
        internal static string OptionsWindow_Comparison_PopularPageHeading {
            get {
                return ResourceManager.GetString("OptionsWindow_Comparison_PopularPageHeading", resourceCulture);
            }
        }
    }
}
