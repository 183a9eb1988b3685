namespace LormeNix.Reporting.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string GetQueryColumns_SqlErrorFormat {
            get {
                return ResourceManager.GetString("GetQueryColumns_SqlErrorFormat", resourceCulture);
            }
        }
        
        internal static string GoToWindow_CouldNotDetermine {
            get {
                return ResourceManager.GetString("GoToWindow_CouldNotDetermine", resourceCulture);
            }
        }
        
        internal static string GoToWindow_Page_NumberLabel {
            get {
                return ResourceManager.GetString("GoToWindow_Page_NumberLabel", resourceCulture);
            }
        }
        
        internal static string GoToWindow_Page_WindowTitle {
            get {
                return ResourceManager.GetString("GoToWindow_Page_WindowTitle", resourceCulture);
            }
        }
        
        internal static string GoToWindow_Scheme_NumberLabel {
            get {
                return ResourceManager.GetString("GoToWindow_Scheme_NumberLabel", resourceCulture);
            }
        }
        
        internal static string GoToWindow_Scheme_WindowTitle {
            get {
                return ResourceManager.GetString("GoToWindow_Scheme_WindowTitle", resourceCulture);
            }
        }
        
        internal static string GroupName_GlobalStyles {
            get {
                return ResourceManager.GetString("GroupName_GlobalStyles", resourceCulture);
            }
        }
        
        internal static string GroupName_LocalStyles {
            get {
                return ResourceManager.GetString("GroupName_LocalStyles", resourceCulture);
            }
        }
        
        internal static string GroupName_NoStyle {
            get {
                return ResourceManager.GetString("GroupName_NoStyle", resourceCulture);
            }
        }
        
        internal static string HangerDimensionPosition_State_Off {
            get {
                return ResourceManager.GetString("HangerDimensionPosition_State_Off", resourceCulture);
            }
        }
        
        internal static string HangerDimensionPosition_State_On {
            get {
                return ResourceManager.GetString("HangerDimensionPosition_State_On", resourceCulture);
            }
        }
        
        internal static string HangerDimensionPositionsSetting_DisplayName {
            get {
                return ResourceManager.GetString("HangerDimensionPositionsSetting_DisplayName", resourceCulture);
            }
        }
        
        internal static string HangerDimensionPositionsSetting_RequiresSettingContextAndInheritedValuesError {
            get {
                return ResourceManager.GetString("HangerDimensionPositionsSetting_RequiresSettingContextAndInheritedValuesError" +
                        "", resourceCulture);
            }
        }
        
        internal static string HangerLocation_Bottom {
            get {
                return ResourceManager.GetString("HangerLocation_Bottom", resourceCulture);
            }
        }
        
        internal static string HangerLocation_Internal {
            get {
                return ResourceManager.GetString("HangerLocation_Internal", resourceCulture);
            }
        }
        
        internal static string HangerLocation_Top {
            get {
                return ResourceManager.GetString("HangerLocation_Top", resourceCulture);
            }
        }
        
        internal static string HangerSelection_All {
            get {
                return ResourceManager.GetString("HangerSelection_All", resourceCulture);
            }
        }
        
        internal static string HangerSelection_BackFace {
            get {
                return ResourceManager.GetString("HangerSelection_BackFace", resourceCulture);
            }
        }
        
        internal static string HangerSelection_FrontFace {
            get {
                return ResourceManager.GetString("HangerSelection_FrontFace", resourceCulture);
            }
        }
        
        internal static string HangerType_All {
            get {
                return ResourceManager.GetString("HangerType_All", resourceCulture);
            }
        }
        
        internal static string HangerType_FactoryFitted {
            get {
                return ResourceManager.GetString("HangerType_FactoryFitted", resourceCulture);
            }
        }
        
        internal static string HangerType_Nail {
            get {
                return ResourceManager.GetString("HangerType_Nail", resourceCulture);
            }
        }
        
        internal static string HangerType_NoStandardNoFactoryFitted {
            get {
                return ResourceManager.GetString("HangerType_NoStandardNoFactoryFitted", resourceCulture);
            }
        }
        
        internal static string HangerType_Standard {
            get {
                return ResourceManager.GetString("HangerType_Standard", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_FileTargetsDocumentsFolderError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_FileTargetsDocumentsFolderError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_InteractiveIncludeFileError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_InteractiveIncludeFileError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_InteractiveProcessCommandError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_InteractiveProcessCommandError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_NoPrimaryContextError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_NoPrimaryContextError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_NoSchemeError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_NoSchemeError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_NoSecondaryContextError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_NoSecondaryContextError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PrimaryContextConversionError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PrimaryContextConversionError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PrimaryContextManagerUnloadedError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PrimaryContextManagerUnloadedError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptParameterInputError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptParameterInputError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptPrimaryContextError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptPrimaryContextError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptPrinterMappingsError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptPrinterMappingsError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptPrintersAndPrinterMappingsError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptPrintersAndPrinterMappingsError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptPrintersError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptPrintersError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptProgramMappingsError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptProgramMappingsError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_PromptSecondaryContextError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_PromptSecondaryContextError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_SchemeFailedErrorFormat {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_SchemeFailedErrorFormat", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_SchemeFailedExceptionFormat {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_SchemeFailedExceptionFormat", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_SchemeNotAllowedError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_SchemeNotAllowedError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_SecondaryContextConversionError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_SecondaryContextConversionError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingHelper_UnrecognisedRequestError {
            get {
                return ResourceManager.GetString("HeadlessProcessingHelper_UnrecognisedRequestError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_AssociatedProgramsWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_AssociatedProgramsWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_DynamicInclusionWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_DynamicInclusionWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_DynamicRepeatWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_DynamicRepeatWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_ErrorLoadingSelectionMessage {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_ErrorLoadingSelectionMessage", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_InteractiveIncludeFileError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_InteractiveIncludeFileError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_InteractiveProcessingCommandError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_InteractiveProcessingCommandError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_LogicalPrintersSingleFacilityWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_LogicalPrintersSingleFacilityWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_LogicalProgramsSingleFacilityWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_LogicalProgramsSingleFacilityWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_ParametersWarning {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_ParametersWarning", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_PhysicalProgramsWarningFormat {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_PhysicalProgramsWarningFormat", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_PrimaryAndSecondaryContextWarningFormat {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_PrimaryAndSecondaryContextWarningFormat", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_PrimaryContextRequiredWarningFormat {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_PrimaryContextRequiredWarningFormat", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_PromptForPrintersError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_PromptForPrintersError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_PromptsForAttachmentsError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_PromptsForAttachmentsError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_SelectedReportError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_SelectedReportError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_TargetsDocumentsFolderError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_TargetsDocumentsFolderError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_UsesLogicalPrintersError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_UsesLogicalPrintersError", resourceCulture);
            }
        }
        
        internal static string HeadlessProcessingValidation_UsesLogicalProgramsError {
            get {
                return ResourceManager.GetString("HeadlessProcessingValidation_UsesLogicalProgramsError", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_BottomCentre {
            get {
                return ResourceManager.GetString("ImageAlignment_BottomCentre", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_BottomLeft {
            get {
                return ResourceManager.GetString("ImageAlignment_BottomLeft", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_BottomRight {
            get {
                return ResourceManager.GetString("ImageAlignment_BottomRight", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_Centre {
            get {
                return ResourceManager.GetString("ImageAlignment_Centre", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_MiddleLeft {
            get {
                return ResourceManager.GetString("ImageAlignment_MiddleLeft", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_MiddleRight {
            get {
                return ResourceManager.GetString("ImageAlignment_MiddleRight", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_TopCentre {
            get {
                return ResourceManager.GetString("ImageAlignment_TopCentre", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_TopLeft {
            get {
                return ResourceManager.GetString("ImageAlignment_TopLeft", resourceCulture);
            }
        }
        
        internal static string ImageAlignment_TopRight {
            get {
                return ResourceManager.GetString("ImageAlignment_TopRight", resourceCulture);
            }
        }
        
        internal static string ImageCompression_High {
            get {
                return ResourceManager.GetString("ImageCompression_High", resourceCulture);
            }
        }
        
        internal static string ImageCompression_Low {
            get {
                return ResourceManager.GetString("ImageCompression_Low", resourceCulture);
            }
        }
        
        internal static string ImageCompression_Medium {
            get {
                return ResourceManager.GetString("ImageCompression_Medium", resourceCulture);
            }
        }
        
        internal static string ImportCancelled {
            get {
                return ResourceManager.GetString("ImportCancelled", resourceCulture);
            }
        }
        
        internal static string ImportCri_NameNotUnique {
            get {
                return ResourceManager.GetString("ImportCri_NameNotUnique", resourceCulture);
            }
        }
        
        internal static string ImportCri_NameRequired {
            get {
                return ResourceManager.GetString("ImportCri_NameRequired", resourceCulture);
            }
        }
        
        internal static string ImportedBlockCategory_Description {
            get {
                return ResourceManager.GetString("ImportedBlockCategory_Description", resourceCulture);
            }
        }
        
        internal static string ImportedBlockCategory_Name {
            get {
                return ResourceManager.GetString("ImportedBlockCategory_Name", resourceCulture);
            }
        }
        
        internal static string ImportedImageCategory_Description {
            get {
                return ResourceManager.GetString("ImportedImageCategory_Description", resourceCulture);
            }
        }
        
        internal static string ImportedImageCategory_Name {
            get {
                return ResourceManager.GetString("ImportedImageCategory_Name", resourceCulture);
            }
        }
        
        internal static string ImportedReportCategory_Description {
            get {
                return ResourceManager.GetString("ImportedReportCategory_Description", resourceCulture);
            }
        }
        
        internal static string ImportedReportCategory_Name {
            get {
                return ResourceManager.GetString("ImportedReportCategory_Name", resourceCulture);
            }
        }
        
        internal static string ImportedSchemeCategory_Description {
            get {
                return ResourceManager.GetString("ImportedSchemeCategory_Description", resourceCulture);
            }
        }
        
        internal static string ImportedSchemeCategory_Name {
            get {
                return ResourceManager.GetString("ImportedSchemeCategory_Name", resourceCulture);
            }
        }
        
        internal static string ImportFailedHeading {
            get {
                return ResourceManager.GetString("ImportFailedHeading", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_Blocked {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_Blocked", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_LormeNixOwnershipRemoved {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_LormeNixOwnershipRemoved", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_NameClashes {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_NameClashes", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_Overwrite {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_Overwrite", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_Rename {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_Rename", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_StatusMessage_Valid {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_StatusMessage_Valid", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_Title_BlocksPackage {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_Title_BlocksPackage", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_Title_ReportPackage {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_Title_ReportPackage", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_Title_SchemesPackage {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_Title_SchemesPackage", resourceCulture);
            }
        }
        
        internal static string ImportPackageDetailsViewModel_Title_TranslationsPackage {
            get {
                return ResourceManager.GetString("ImportPackageDetailsViewModel_Title_TranslationsPackage", resourceCulture);
            }
        }
        
        internal static string ImportReportPackage_ErrorFormat {
            get {
                return ResourceManager.GetString("ImportReportPackage_ErrorFormat", resourceCulture);
            }
        }
        
        internal static string ImportReportPackage_NoFilePackagesError {
            get {
                return ResourceManager.GetString("ImportReportPackage_NoFilePackagesError", resourceCulture);
            }
        }
        
        internal static string IncludeFile_ErrorOriginFormat {
            get {
                return ResourceManager.GetString("IncludeFile_ErrorOriginFormat", resourceCulture);
            }
        }
        
        internal static string InputParameter_EmailBody {
            get {
                return ResourceManager.GetString("InputParameter_EmailBody", resourceCulture);
            }
        }
        
        internal static string InputParameter_EmailSubject {
            get {
                return ResourceManager.GetString("InputParameter_EmailSubject", resourceCulture);
            }
        }
        
        internal static string InputParameter_NoContext_Description {
            get {
                return ResourceManager.GetString("InputParameter_NoContext_Description", resourceCulture);
            }
        }
        
        internal static string InputParameter_NoContext_Label {
            get {
                return ResourceManager.GetString("InputParameter_NoContext_Label", resourceCulture);
            }
        }
        
        internal static string InputParameter_SchemeGroup {
            get {
                return ResourceManager.GetString("InputParameter_SchemeGroup", resourceCulture);
            }
        }
        
        internal static string InputParameter_SharedGroup {
            get {
                return ResourceManager.GetString("InputParameter_SharedGroup", resourceCulture);
            }
        }
        
        internal static string InputParameter_ValidationFailed {
            get {
                return ResourceManager.GetString("InputParameter_ValidationFailed", resourceCulture);
            }
        }
        
        internal static string InputParameter_WaterMark {
            get {
                return ResourceManager.GetString("InputParameter_WaterMark", resourceCulture);
            }
        }
        
        internal static string InputParameterValue_BlankNotAllowed {
            get {
                return ResourceManager.GetString("InputParameterValue_BlankNotAllowed", resourceCulture);
            }
        }
        
        internal static string InputParameterValue_Is_Required {
            get {
                return ResourceManager.GetString("InputParameterValue_Is_Required", resourceCulture);
            }
        }
        
        internal static string InsertionSizeUnits_Percent {
            get {
                return ResourceManager.GetString("InsertionSizeUnits_Percent", resourceCulture);
            }
        }
        
        internal static string InsertionSizeUnits_Points {
            get {
                return ResourceManager.GetString("InsertionSizeUnits_Points", resourceCulture);
            }
        }
        
        internal static string InsertionSizeUnits_WidthInPercentHeightInPoints {
            get {
                return ResourceManager.GetString("InsertionSizeUnits_WidthInPercentHeightInPoints", resourceCulture);
            }
        }
        
        internal static string InstrumentationLogFolderBrowsePrompt {
            get {
                return ResourceManager.GetString("InstrumentationLogFolderBrowsePrompt", resourceCulture);
            }
        }
        
        internal static string InvalidChartParameters_HeadingText {
            get {
                return ResourceManager.GetString("InvalidChartParameters_HeadingText", resourceCulture);
            }
        }
        
        internal static string InvalidCriSettingValueErrorFormat {
            get {
                return ResourceManager.GetString("InvalidCriSettingValueErrorFormat", resourceCulture);
            }
        }
        
        internal static string InvalidReportSettingDefaultValue {
            get {
                return ResourceManager.GetString("InvalidReportSettingDefaultValue", resourceCulture);
            }
        }
        
        internal static string InvalidReportSettingValueErrorFormat {
            get {
                return ResourceManager.GetString("InvalidReportSettingValueErrorFormat", resourceCulture);
            }
        }
        
        internal static string JigPointSymbol_CrossedCircle {
            get {
                return ResourceManager.GetString("JigPointSymbol_CrossedCircle", resourceCulture);
            }
        }
        
        internal static string JigPointSymbol_Dot {
            get {
                return ResourceManager.GetString("JigPointSymbol_Dot", resourceCulture);
            }
        }
        
        internal static string JobPersistence_ContextContextStringErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_ContextContextStringErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_IncludeFileConnectStringErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_IncludeFileConnectStringErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_IncludeFileIdErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_IncludeFileIdErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_JobContextErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_JobContextErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_JobEnvironmentErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_JobEnvironmentErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_JobIdError {
            get {
                return ResourceManager.GetString("JobPersistence_JobIdError", resourceCulture);
            }
        }
        
        internal static string JobPersistence_JobInstructionErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_JobInstructionErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_JobSchemeErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_JobSchemeErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_OutputReportDeliveryDefErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_OutputReportDeliveryDefErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_OutputReportIdError {
            get {
                return ResourceManager.GetString("JobPersistence_OutputReportIdError", resourceCulture);
            }
        }
        
        internal static string JobPersistence_OutputReportReportDefIdErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_OutputReportReportDefIdErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_OutputReportSequenceErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_OutputReportSequenceErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_ParamValueNameErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_ParamValueNameErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_ProcessingCommandConnectStringErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_ProcessingCommandConnectStringErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_ProcessingCommandIdErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_ProcessingCommandIdErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_ReportInstructionRunIdErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_ReportInstructionRunIdErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_SchemeDefinitionChangedError {
            get {
                return ResourceManager.GetString("JobPersistence_SchemeDefinitionChangedError", resourceCulture);
            }
        }
        
        internal static string JobPersistence_SchemeDeliveryDefErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_SchemeDeliveryDefErrorFormat", resourceCulture);
            }
        }
        
        internal static string JobPersistence_SchemeIdError {
            get {
                return ResourceManager.GetString("JobPersistence_SchemeIdError", resourceCulture);
            }
        }
        
        internal static string JobPersistence_SchemeNoReportsErrorFormat {
            get {
                return ResourceManager.GetString("JobPersistence_SchemeNoReportsErrorFormat", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_BottomMostOnLeft {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_BottomMostOnLeft", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_BottomMostOnRight {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_BottomMostOnRight", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_LeftMostBearing {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_LeftMostBearing", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_LeftMostOnLeft {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_LeftMostOnLeft", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_LeftMostOnRight {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_LeftMostOnRight", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_RightMostBearing {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_RightMostBearing", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_RightMostOnLeft {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_RightMostOnLeft", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_RightMostOnRight {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_RightMostOnRight", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_TopMostOnLeft {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_TopMostOnLeft", resourceCulture);
            }
        }
        
        internal static string JoinerPlatePoint_TopMostOnRight {
            get {
                return ResourceManager.GetString("JoinerPlatePoint_TopMostOnRight", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_AllJoints {
            get {
                return ResourceManager.GetString("JointLabelFilter_AllJoints", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_BearingJoints {
            get {
                return ResourceManager.GetString("JointLabelFilter_BearingJoints", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_BracketOrHangersOnly {
            get {
                return ResourceManager.GetString("JointLabelFilter_BracketOrHangersOnly", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_NonPlatedBearingJoints {
            get {
                return ResourceManager.GetString("JointLabelFilter_NonPlatedBearingJoints", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_NonPlatedNonBearingJoints {
            get {
                return ResourceManager.GetString("JointLabelFilter_NonPlatedNonBearingJoints", resourceCulture);
            }
        }
        
        internal static string JointLabelFilter_PlatedJoints {
            get {
                return ResourceManager.GetString("JointLabelFilter_PlatedJoints", resourceCulture);
            }
        }
        
        internal static string JointPoint_AnalogJointCentre {
            get {
                return ResourceManager.GetString("JointPoint_AnalogJointCentre", resourceCulture);
            }
        }
        
        internal static string JointPoint_BottomRightOfVertMember {
            get {
                return ResourceManager.GetString("JointPoint_BottomRightOfVertMember", resourceCulture);
            }
        }
        
        internal static string JointPoint_Centre {
            get {
                return ResourceManager.GetString("JointPoint_Centre", resourceCulture);
            }
        }
        
        internal static string JointPoint_CentreOfVertWeb {
            get {
                return ResourceManager.GetString("JointPoint_CentreOfVertWeb", resourceCulture);
            }
        }
        
        internal static string JointPoint_Exterior {
            get {
                return ResourceManager.GetString("JointPoint_Exterior", resourceCulture);
            }
        }
        
        internal static string JointPoint_ExteriorConnection {
            get {
                return ResourceManager.GetString("JointPoint_ExteriorConnection", resourceCulture);
            }
        }
        
        internal static string JointPoint_HighestOfInteriorOrExterior {
            get {
                return ResourceManager.GetString("JointPoint_HighestOfInteriorOrExterior", resourceCulture);
            }
        }
        
        internal static string JointPoint_InnerEdgeOfVertWeb {
            get {
                return ResourceManager.GetString("JointPoint_InnerEdgeOfVertWeb", resourceCulture);
            }
        }
        
        internal static string JointPoint_Interior {
            get {
                return ResourceManager.GetString("JointPoint_Interior", resourceCulture);
            }
        }
        
        internal static string JointPoint_InteriorConnection {
            get {
                return ResourceManager.GetString("JointPoint_InteriorConnection", resourceCulture);
            }
        }
        
        internal static string JointPoint_LeftOfCentreVertWeb {
            get {
                return ResourceManager.GetString("JointPoint_LeftOfCentreVertWeb", resourceCulture);
            }
        }
        
        internal static string JointPoint_LowestOfInteriorAndExterior {
            get {
                return ResourceManager.GetString("JointPoint_LowestOfInteriorAndExterior", resourceCulture);
            }
        }
        
        internal static string JointPoint_OuterEdgeOfVertWeb {
            get {
                return ResourceManager.GetString("JointPoint_OuterEdgeOfVertWeb", resourceCulture);
            }
        }
        
        internal static string JointPoint_ReferencePoint {
            get {
                return ResourceManager.GetString("JointPoint_ReferencePoint", resourceCulture);
            }
        }
        
        internal static string JointPoint_RightOfCentreVertWeb {
            get {
                return ResourceManager.GetString("JointPoint_RightOfCentreVertWeb", resourceCulture);
            }
        }
        
        internal static string JointPoint_TopRightOfVertMember {
            get {
                return ResourceManager.GetString("JointPoint_TopRightOfVertMember", resourceCulture);
            }
        }
        
        internal static string LineStyle_DashedLine {
            get {
                return ResourceManager.GetString("LineStyle_DashedLine", resourceCulture);
            }
        }
        
        internal static string LineStyle_DottedLine {
            get {
                return ResourceManager.GetString("LineStyle_DottedLine", resourceCulture);
            }
        }
    }
}
