#pragma warning disable 1591

namespace LormeNix.Reporting.Resources.Properties {
    
    
    internal partial class Resources {
        
        internal static string DeliveryDefinition_EmailReplyTo_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailReplyTo_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailReplyTo_SingleAddress {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailReplyTo_SingleAddress", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailSender_InvalidFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailSender_InvalidFormat", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailSender_OverMaxLength {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailSender_OverMaxLength", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailSender_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailSender_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailSender_SingleAddress {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailSender_SingleAddress", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailTo_InvalidFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailTo_InvalidFormat", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailTo_OverMaxLength {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailTo_OverMaxLength", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_EmailTo_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_EmailTo_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileExistsAction_AppendTheNewData {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileExistsAction_AppendTheNewData", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileExistsAction_FailTheProcessingOfTheReport {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileExistsAction_FailTheProcessingOfTheReport", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileExistsAction_OverwriteTheExistingFile {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileExistsAction_OverwriteTheExistingFile", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileExtension_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileExtension_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileName_Length {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileName_Length", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileName_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileName_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileNameType_AppendDate {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileNameType_AppendDate", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileNameType_AppendDateAndTime {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileNameType_AppendDateAndTime", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileNameType_AppendSequenceNumber {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileNameType_AppendSequenceNumber", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileNameType_UseFileNameAsEntered {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileNameType_UseFileNameAsEntered", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileNameUpdate_ConfirmationFormat {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileNameUpdate_ConfirmationFormat", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileOpenWithType_AssociatedProgram {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileOpenWithType_AssociatedProgram", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileOpenWithType_LogicalProgram {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileOpenWithType_LogicalProgram", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileOpenWithType_Nothing {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileOpenWithType_Nothing", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileOpenWithType_PhysicalProgram {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileOpenWithType_PhysicalProgram", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FilePath_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FilePath_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_CSV {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_CSV", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_ETP {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_ETP", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_HTML {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_HTML", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_PDF {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_PDF", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_XLSX {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_XLSX", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_FileType_XML {
            get {
                return ResourceManager.GetString("DeliveryDefinition_FileType_XML", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_Missing_Error {
            get {
                return ResourceManager.GetString("DeliveryDefinition_Missing_Error", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PdfHorizontalMargin_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PdfHorizontalMargin_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PdfVerticalMargin_RequiredField {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PdfVerticalMargin_RequiredField", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterErrorAction_DeleteThePrintJob {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterErrorAction_DeleteThePrintJob", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterErrorAction_KeepThePrintJobInTheProcessingQueue {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterErrorAction_KeepThePrintJobInTheProcessingQueue", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_AnyPrinterThatMatches {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_AnyPrinterThatMatches", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_AnyPrinterThatSupports {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_AnyPrinterThatSupports", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_PromptUserForPrinter {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_PromptUserForPrinter", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_UseASpecificLogicalPrinter {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_UseASpecificLogicalPrinter", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_UseASpecificPrinter {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_UseASpecificPrinter", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_PrinterSelectionType_UseTheWindowsDefaultPrinter {
            get {
                return ResourceManager.GetString("DeliveryDefinition_PrinterSelectionType_UseTheWindowsDefaultPrinter", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_ProgramFileFilter {
            get {
                return ResourceManager.GetString("DeliveryDefinition_ProgramFileFilter", resourceCulture);
            }
        }

        internal static string DeliveryDefinition_ResetForSchemeConfirm {
            get {
                return ResourceManager.GetString("DeliveryDefinition_ResetForSchemeConfirm", resourceCulture);
            }
        }

        internal static string DeliveryDefn_Colour {
            get {
                return ResourceManager.GetString("DeliveryDefn_Colour", resourceCulture);
            }
        }

        internal static string DeliveryDefn_DoubleSided {
            get {
                return ResourceManager.GetString("DeliveryDefn_DoubleSided", resourceCulture);
            }
        }

        internal static string DeliveryDefn_EmailAttachment {
            get {
                return ResourceManager.GetString("DeliveryDefn_EmailAttachment", resourceCulture);
            }
        }

        internal static string DeliveryDefn_EmailCC {
            get {
                return ResourceManager.GetString("DeliveryDefn_EmailCC", resourceCulture);
            }
        }

        internal static string DeliveryDefn_EmailFrom {
            get {
                return ResourceManager.GetString("DeliveryDefn_EmailFrom", resourceCulture);
            }
        }

        internal static string DeliveryDefn_EmailSubject {
            get {
                return ResourceManager.GetString("DeliveryDefn_EmailSubject", resourceCulture);
            }
        }

        internal static string DeliveryDefn_EmailTo {
            get {
                return ResourceManager.GetString("DeliveryDefn_EmailTo", resourceCulture);
            }
        }

        internal static string DeliveryDefn_PaperSize {
            get {
                return ResourceManager.GetString("DeliveryDefn_PaperSize", resourceCulture);
            }
        }

        internal static string DeliveryDefn_Printer_Matched_Conditions {
            get {
                return ResourceManager.GetString("DeliveryDefn_Printer_Matched_Conditions", resourceCulture);
            }
        }

        internal static string DeliveryDefn_Printer_Matched_Pattern {
            get {
                return ResourceManager.GetString("DeliveryDefn_Printer_Matched_Pattern", resourceCulture);
            }
        }

        internal static string DeliveryDefn_PromptForPrinter {
            get {
                return ResourceManager.GetString("DeliveryDefn_PromptForPrinter", resourceCulture);
            }
        }

        internal static string DeliveryDefn_RuntimeLogicalPrinterFormat {
            get {
                return ResourceManager.GetString("DeliveryDefn_RuntimeLogicalPrinterFormat", resourceCulture);
            }
        }

        internal static string DeliveryDefn_RuntimePromptForPrinterFormat {
            get {
                return ResourceManager.GetString("DeliveryDefn_RuntimePromptForPrinterFormat", resourceCulture);
            }
        }

        internal static string DeliveryDefn_Windows_Default_Printer {
            get {
                return ResourceManager.GetString("DeliveryDefn_Windows_Default_Printer", resourceCulture);
            }
        }

        internal static string DeliveryJob_MissingInstructionsElementError {
            get {
                return ResourceManager.GetString("DeliveryJob_MissingInstructionsElementError", resourceCulture);
            }
        }

        internal static string DeliveryJob_MissingJobElementError {
            get {
                return ResourceManager.GetString("DeliveryJob_MissingJobElementError", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_AcrobatReaderNotInstalled {
            get {
                return ResourceManager.GetString("DeliveryProcessor_AcrobatReaderNotInstalled", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_DataProviderBegin_Progress {
            get {
                return ResourceManager.GetString("DeliveryProcessor_DataProviderBegin_Progress", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_DataProviderEnd_Progress {
            get {
                return ResourceManager.GetString("DeliveryProcessor_DataProviderEnd_Progress", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_Html_CannotAppendError {
            get {
                return ResourceManager.GetString("DeliveryProcessor_Html_CannotAppendError", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_RequiredAdditionalAttachment_MissingFileFormat {
            get {
                return ResourceManager.GetString("DeliveryProcessor_RequiredAdditionalAttachment_MissingFileFormat", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_RequiredAdditionalAttachment_NonExistantDirectoryFormat {
            get {
                return ResourceManager.GetString("DeliveryProcessor_RequiredAdditionalAttachment_NonExistantDirectoryFormat", resourceCulture);
            }
        }

        internal static string DeliveryProcessor_ResolveSymbols_ProgressFormat {
            get {
                return ResourceManager.GetString("DeliveryProcessor_ResolveSymbols_ProgressFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_CompleteJob_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_CompleteJob_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_CompleteJobs_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_CompleteJobs_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_ConfirmClose {
            get {
                return ResourceManager.GetString("DeliveryService_ConfirmClose", resourceCulture);
            }
        }

        internal static string DeliveryService_CreateEventLogFailed {
            get {
                return ResourceManager.GetString("DeliveryService_CreateEventLogFailed", resourceCulture);
            }
        }

        internal static string DeliveryService_CreateEventLogSuccessful {
            get {
                return ResourceManager.GetString("DeliveryService_CreateEventLogSuccessful", resourceCulture);
            }
        }

        internal static string DeliveryService_DeleteJob_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_DeleteJob_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_DeleteJobs_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_DeleteJobs_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_GetProcessingQueue_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_GetProcessingQueue_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_Message_BlockingShutdown {
            get {
                return ResourceManager.GetString("DeliveryService_Message_BlockingShutdown", resourceCulture);
            }
        }

        internal static string DeliveryService_PauseQueue_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_PauseQueue_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_RetryJob_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_RetryJob_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_RetryJobs_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_RetryJobs_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryService_Start_Confirm {
            get {
                return ResourceManager.GetString("DeliveryService_Start_Confirm", resourceCulture);
            }
        }

        internal static string DeliveryService_Start_Error {
            get {
                return ResourceManager.GetString("DeliveryService_Start_Error", resourceCulture);
            }
        }

        internal static string DeliveryService_StartQueue_ErrorFormat {
            get {
                return ResourceManager.GetString("DeliveryService_StartQueue_ErrorFormat", resourceCulture);
            }
        }

        internal static string DeliveryStatus_Cancelled {
            get {
                return ResourceManager.GetString("DeliveryStatus_Cancelled", resourceCulture);
            }
        }

        internal static string DeliveryStatus_Completed {
            get {
                return ResourceManager.GetString("DeliveryStatus_Completed", resourceCulture);
            }
        }

        internal static string DeliveryStatus_Failed {
            get {
                return ResourceManager.GetString("DeliveryStatus_Failed", resourceCulture);
            }
        }

        internal static string DeliveryStatus_FinalDeliveryPending {
            get {
                return ResourceManager.GetString("DeliveryStatus_FinalDeliveryPending", resourceCulture);
            }
        }

        internal static string DeliveryStatus_InProgress {
            get {
                return ResourceManager.GetString("DeliveryStatus_InProgress", resourceCulture);
            }
        }

        internal static string DeliveryStatus_NotStarted {
            get {
                return ResourceManager.GetString("DeliveryStatus_NotStarted", resourceCulture);
            }
        }

        internal static string DeliveryStatus_Waiting {
            get {
                return ResourceManager.GetString("DeliveryStatus_Waiting", resourceCulture);
            }
        }

        internal static string DeliverySymbolMapping_ContextSymbol_ProgressFormat {
            get {
                return ResourceManager.GetString("DeliverySymbolMapping_ContextSymbol_ProgressFormat", resourceCulture);
            }
        }

        internal static string DeliveryTarget_ToAndCc_Format {
            get {
                return ResourceManager.GetString("DeliveryTarget_ToAndCc_Format", resourceCulture);
            }
        }

        internal static string Design_FontStyle_Italic {
            get {
                return ResourceManager.GetString("Design_FontStyle_Italic", resourceCulture);
            }
        }

        internal static string Design_FontStyle_Normal {
            get {
                return ResourceManager.GetString("Design_FontStyle_Normal", resourceCulture);
            }
        }

        internal static string Design_FontWeight_Bold {
            get {
                return ResourceManager.GetString("Design_FontWeight_Bold", resourceCulture);
            }
        }

        internal static string Design_FontWeight_Bolder {
            get {
                return ResourceManager.GetString("Design_FontWeight_Bolder", resourceCulture);
            }
        }

        internal static string Design_FontWeight_Lighter {
            get {
                return ResourceManager.GetString("Design_FontWeight_Lighter", resourceCulture);
            }
        }

        internal static string Design_FontWeight_Normal {
            get {
                return ResourceManager.GetString("Design_FontWeight_Normal", resourceCulture);
            }
        }

        internal static string DesignActivePreviewValues_TypeText {
            get {
                return ResourceManager.GetString("DesignActivePreviewValues_TypeText", resourceCulture);
            }
        }

        internal static string DesignAxis_TypeText {
            get {
                return ResourceManager.GetString("DesignAxis_TypeText", resourceCulture);
            }
        }

        internal static string DesignBody_TypeText {
            get {
                return ResourceManager.GetString("DesignBody_TypeText", resourceCulture);
            }
        }

        internal static string DesignCategoryGrouping_TypeText {
            get {
                return ResourceManager.GetString("DesignCategoryGrouping_TypeText", resourceCulture);
            }
        }

        internal static string DesignChart_Name_RequiredField {
            get {
                return ResourceManager.GetString("DesignChart_Name_RequiredField", resourceCulture);
            }
        }

        internal static string DesignChart_TypeText {
            get {
                return ResourceManager.GetString("DesignChart_TypeText", resourceCulture);
            }
        }

        internal static string DesignChartSeries_TypeText {
            get {
                return ResourceManager.GetString("DesignChartSeries_TypeText", resourceCulture);
            }
        }

        internal static string DesignCode_TypeText {
            get {
                return ResourceManager.GetString("DesignCode_TypeText", resourceCulture);
            }
        }

        internal static string DesignCodeModule_TypeText {
            get {
                return ResourceManager.GetString("DesignCodeModule_TypeText", resourceCulture);
            }
        }

        internal static string DesignColumnGrouping_TypeText {
            get {
                return ResourceManager.GetString("DesignColumnGrouping_TypeText", resourceCulture);
            }
        }

        internal static string DesignCustomColour_TypeText {
            get {
                return ResourceManager.GetString("DesignCustomColour_TypeText", resourceCulture);
            }
        }

        internal static string DesignCustomColours_ValueExpressionErrorFormat {
            get {
                return ResourceManager.GetString("DesignCustomColours_ValueExpressionErrorFormat", resourceCulture);
            }
        }

        internal static string DesignCustomColours_ValueNotDefined {
            get {
                return ResourceManager.GetString("DesignCustomColours_ValueNotDefined", resourceCulture);
            }
        }

        internal static string DesignCustomReportItem_TypeText {
            get {
                return ResourceManager.GetString("DesignCustomReportItem_TypeText", resourceCulture);
            }
        }

        internal static string DesignDataRegion_LabelStyle_FieldDescriptionProperty {
            get {
                return ResourceManager.GetString("DesignDataRegion_LabelStyle_FieldDescriptionProperty", resourceCulture);
            }
        }

        internal static string DesignDataRegion_LabelStyle_FieldDescriptionText {
            get {
                return ResourceManager.GetString("DesignDataRegion_LabelStyle_FieldDescriptionText", resourceCulture);
            }
        }

        internal static string DesignDataRegion_LabelStyle_FieldDisplayNameProperty {
            get {
                return ResourceManager.GetString("DesignDataRegion_LabelStyle_FieldDisplayNameProperty", resourceCulture);
            }
        }

        internal static string DesignDataRegion_LabelStyle_FieldDisplayNameText {
            get {
                return ResourceManager.GetString("DesignDataRegion_LabelStyle_FieldDisplayNameText", resourceCulture);
            }
        }

        internal static string DesignDataRegion_LabelStyle_FieldName {
            get {
                return ResourceManager.GetString("DesignDataRegion_LabelStyle_FieldName", resourceCulture);
            }
        }

        internal static string DesignDataSetDefn_TypeText {
            get {
                return ResourceManager.GetString("DesignDataSetDefn_TypeText", resourceCulture);
            }
        }

        internal static string DesignDataSetReference_TypeText {
            get {
                return ResourceManager.GetString("DesignDataSetReference_TypeText", resourceCulture);
            }
        }

        internal static string DesignDataSourceDefn_TypeText {
            get {
                return ResourceManager.GetString("DesignDataSourceDefn_TypeText", resourceCulture);
            }
        }

        internal static string DesignDefaultValue_TypeText {
            get {
                return ResourceManager.GetString("DesignDefaultValue_TypeText", resourceCulture);
            }
        }

        internal static string DesignEmbeddedImage_TypeText {
            get {
                return ResourceManager.GetString("DesignEmbeddedImage_TypeText", resourceCulture);
            }
        }

        internal static string DesignEmbeddedValueList_TypeText {
            get {
                return ResourceManager.GetString("DesignEmbeddedValueList_TypeText", resourceCulture);
            }
        }

        internal static string Designer_ExecutableCodeFileFilter {
            get {
                return ResourceManager.GetString("Designer_ExecutableCodeFileFilter", resourceCulture);
            }
        }

        internal static string Designer_GlobalStylesErrorHeading {
            get {
                return ResourceManager.GetString("Designer_GlobalStylesErrorHeading", resourceCulture);
            }
        }

        internal static string Designer_SaveErrorHeading {
            get {
                return ResourceManager.GetString("Designer_SaveErrorHeading", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_ConfirmAzureReportPackageImportMessageFormat {
            get {
                return ResourceManager.GetString("DesignerConfirmation_ConfirmAzureReportPackageImportMessageFormat", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_ConfirmAzureReportPackagePublishMessageFormat {
            get {
                return ResourceManager.GetString("DesignerConfirmation_ConfirmAzureReportPackagePublishMessageFormat", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_ConfirmFileReportPackageImportMessageFormat {
            get {
                return ResourceManager.GetString("DesignerConfirmation_ConfirmFileReportPackageImportMessageFormat", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_ConfirmFileReportPackagePublishMessageFormat {
            get {
                return ResourceManager.GetString("DesignerConfirmation_ConfirmFileReportPackagePublishMessageFormat", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_PackageImportTitle {
            get {
                return ResourceManager.GetString("DesignerConfirmation_PackageImportTitle", resourceCulture);
            }
        }

        internal static string DesignerConfirmation_PackagePublishTitle {
            get {
                return ResourceManager.GetString("DesignerConfirmation_PackagePublishTitle", resourceCulture);
            }
        }

        internal static string DesignerDefaultDeliveryDefinition_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("DesignerDefaultDeliveryDefinition_BrokenRulesHeading", resourceCulture);
            }
        }

        internal static string DesignerDeleteConfirmation_ConfirmDeleteMultipleMessageFormat {
            get {
                return ResourceManager.GetString("DesignerDeleteConfirmation_ConfirmDeleteMultipleMessageFormat", resourceCulture);
            }
        }

        internal static string DesignerDeleteConfirmation_ConfirmDeleteSingleMessage {
            get {
                return ResourceManager.GetString("DesignerDeleteConfirmation_ConfirmDeleteSingleMessage", resourceCulture);
            }
        }

        internal static string DesignerDeleteConfirmation_Title {
            get {
                return ResourceManager.GetString("DesignerDeleteConfirmation_Title", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_ConvertAllDescriptionFormat {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_ConvertAllDescriptionFormat", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_ConvertChildrenDescriptionFormat {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_ConvertChildrenDescriptionFormat", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_ConvertSelectionsDescriptionFormat {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_ConvertSelectionsDescriptionFormat", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Centimetres {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Centimetres", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Inches {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Inches", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Millimetres {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Millimetres", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Percent {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Percent", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_PercentHeight {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_PercentHeight", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_PercentPage {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_PercentPage", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_PercentPageHeight {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_PercentPageHeight", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_PercentPageWidth {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_PercentPageWidth", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_PercentWidth {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_PercentWidth", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Picas {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Picas", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnit_Points {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnit_Points", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnitGroup_Advanced {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnitGroup_Advanced", resourceCulture);
            }
        }

        internal static string DesignerFormatTabViewModel_RSizeUnitGroup_Standard {
            get {
                return ResourceManager.GetString("DesignerFormatTabViewModel_RSizeUnitGroup_Standard", resourceCulture);
            }
        }

        internal static string DesignerLivePreviewDeliveryDefinition_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("DesignerLivePreviewDeliveryDefinition_BrokenRulesHeading", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_FlowList_TableCell_UnsupportedMessage {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_FlowList_TableCell_UnsupportedMessage", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_GeneratingLivePreviewPages {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_GeneratingLivePreviewPages", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_OpenReportByIdFailed {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_OpenReportByIdFailed", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_RebuildingLivePreviewData {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_RebuildingLivePreviewData", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_RefreshingLivePreviewData {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_RefreshingLivePreviewData", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_SelectionFilteredOutMessage {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_SelectionFilteredOutMessage", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_SubreportMatchesCurrentReportMessage {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_SubreportMatchesCurrentReportMessage", resourceCulture);
            }
        }

        internal static string DesignerMainViewModel_Warning_FlowListInTableCellUnsupported {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_Warning_FlowListInTableCellUnsupported", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
