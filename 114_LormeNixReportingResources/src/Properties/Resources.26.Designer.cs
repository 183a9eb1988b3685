namespace LormeNix.Reporting.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string ReportDesignErrorViewModel_Report_SaveAndCloseNoCancelOptions {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Report_SaveAndCloseNoCancelOptions", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Report_SaveAndCloseOptions {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Report_SaveAndCloseOptions", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Report_SaveBeforePreviewOptions {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Report_SaveBeforePreviewOptions", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Title_Display {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Title_Display", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Title_Save {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Title_Save", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Warning_SavingCorruptBlock {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Warning_SavingCorruptBlock", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Warning_SavingCorruptReport {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Warning_SavingCorruptReport", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Yes {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Yes", resourceCulture);
            }
        }
        
        internal static string ReportingDataTransferProvider_DisplayName {
            get {
                return ResourceManager.GetString("ReportingDataTransferProvider_DisplayName", resourceCulture);
            }
        }
        
        internal static string ReportingEntity_NameError_CharacterNotAllowed {
            get {
                return ResourceManager.GetString("ReportingEntity_NameError_CharacterNotAllowed", resourceCulture);
            }
        }
        
        internal static string ReportingFunctionalArea_ReportsManagement {
            get {
                return ResourceManager.GetString("ReportingFunctionalArea_ReportsManagement", resourceCulture);
            }
        }
        
        internal static string ReportingFunctionalArea_ReportTemplatePermissions {
            get {
                return ResourceManager.GetString("ReportingFunctionalArea_ReportTemplatePermissions", resourceCulture);
            }
        }
        
        internal static string ReportingHeadlessProcessingApi_ProcessingSuccessfulFormat {
            get {
                return ResourceManager.GetString("ReportingHeadlessProcessingApi_ProcessingSuccessfulFormat", resourceCulture);
            }
        }
        
        internal static string ReportingHeadlessProcessingApi_ProcessReportError {
            get {
                return ResourceManager.GetString("ReportingHeadlessProcessingApi_ProcessReportError", resourceCulture);
            }
        }
        
        internal static string ReportingHeadlessProcessingApi_QueuePositionFormat {
            get {
                return ResourceManager.GetString("ReportingHeadlessProcessingApi_QueuePositionFormat", resourceCulture);
            }
        }
        
        internal static string ReportingHeadlessProcessingApi_SchemeQueuedMessage {
            get {
                return ResourceManager.GetString("ReportingHeadlessProcessingApi_SchemeQueuedMessage", resourceCulture);
            }
        }
        
        internal static string ReportingHeadlessProcessingApi_SchemeQueuingErrorFormat {
            get {
                return ResourceManager.GetString("ReportingHeadlessProcessingApi_SchemeQueuingErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportingItemDescriptor_ArgumentException {
            get {
                return ResourceManager.GetString("ReportingItemDescriptor_ArgumentException", resourceCulture);
            }
        }
        
        internal static string ReportingLanguage_Locale_NotUnique {
            get {
                return ResourceManager.GetString("ReportingLanguage_Locale_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportingOutputTaskGallery_Error_FieldRequired {
            get {
                return ResourceManager.GetString("ReportingOutputTaskGallery_Error_FieldRequired", resourceCulture);
            }
        }
        
        internal static string ReportingOutputTaskGallery_Error_FieldUnique {
            get {
                return ResourceManager.GetString("ReportingOutputTaskGallery_Error_FieldUnique", resourceCulture);
            }
        }
        
        internal static string ReportingPermission_ReportSpecificPermssions {
            get {
                return ResourceManager.GetString("ReportingPermission_ReportSpecificPermssions", resourceCulture);
            }
        }
        
        internal static string ReportingPermission_ReportsSchemes {
            get {
                return ResourceManager.GetString("ReportingPermission_ReportsSchemes", resourceCulture);
            }
        }
        
        internal static string ReportingPermission_ReportsTemplates {
            get {
                return ResourceManager.GetString("ReportingPermission_ReportsTemplates", resourceCulture);
            }
        }
        
        internal static string ReportingRequiredPageSize_Error_HeightRequired {
            get {
                return ResourceManager.GetString("ReportingRequiredPageSize_Error_HeightRequired", resourceCulture);
            }
        }
        
        internal static string ReportingRequiredPageSize_Error_NameNotUnique {
            get {
                return ResourceManager.GetString("ReportingRequiredPageSize_Error_NameNotUnique", resourceCulture);
            }
        }
        
        internal static string ReportingRequiredPageSize_Error_NameRequired {
            get {
                return ResourceManager.GetString("ReportingRequiredPageSize_Error_NameRequired", resourceCulture);
            }
        }
        
        internal static string ReportingRequiredPageSize_Error_ToManyCharacters {
            get {
                return ResourceManager.GetString("ReportingRequiredPageSize_Error_ToManyCharacters", resourceCulture);
            }
        }
        
        internal static string ReportingRequiredPageSize_Error_WidthRequired {
            get {
                return ResourceManager.GetString("ReportingRequiredPageSize_Error_WidthRequired", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonCompletedReportFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonCompletedReportFormat", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonCompletedSchemeFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonCompletedSchemeFormat", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonCompletedTaskFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonCompletedTaskFormat", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonGeneralCompletedMessage {
            get {
                return ResourceManager.GetString("ReportingRibbonGeneralCompletedMessage", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonGeneralProcessingMessage {
            get {
                return ResourceManager.GetString("ReportingRibbonGeneralProcessingMessage", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonProcessingReportFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonProcessingReportFormat", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonProcessingSchemeFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonProcessingSchemeFormat", resourceCulture);
            }
        }
        
        internal static string ReportingRibbonProcessingTaskFormat {
            get {
                return ResourceManager.GetString("ReportingRibbonProcessingTaskFormat", resourceCulture);
            }
        }
        
        internal static string ReportingSelectionLists_DisplayName_NotUnique {
            get {
                return ResourceManager.GetString("ReportingSelectionLists_DisplayName_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportingSettings_Error_SavingSettings {
            get {
                return ResourceManager.GetString("ReportingSettings_Error_SavingSettings", resourceCulture);
            }
        }
        
        internal static string ReportingSettings_ErrorsUpdatingTitle {
            get {
                return ResourceManager.GetString("ReportingSettings_ErrorsUpdatingTitle", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsOwnerType_Name_Facility {
            get {
                return ResourceManager.GetString("ReportingSettingsOwnerType_Name_Facility", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsOwnerType_Name_LormeNix {
            get {
                return ResourceManager.GetString("ReportingSettingsOwnerType_Name_LormeNix", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsOwnerType_Name_OperatingCompany {
            get {
                return ResourceManager.GetString("ReportingSettingsOwnerType_Name_OperatingCompany", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsOwnerType_Name_User {
            get {
                return ResourceManager.GetString("ReportingSettingsOwnerType_Name_User", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_ComposerDefaultsTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_ComposerDefaultsTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_CriConfigurationSettingsId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_CriConfigurationSettingsId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_DesignerDefaultDeliveryDefinitionTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_DesignerDefaultDeliveryDefinitionTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_DesignerDefaultsTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_DesignerDefaultsTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_DesignerLivePreviewDeliveryDefinitionTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_DesignerLivePreviewDeliveryDefinitionTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_EntityTranslationsTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_EntityTranslationsTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_FrameImageSettingsId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_FrameImageSettingsId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_ManagementRibbonSettingsId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_ManagementRibbonSettingsId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_MediaSizeAdjustmentTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_MediaSizeAdjustmentTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_MemberImageSettingsId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_MemberImageSettingsId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_ResultSetSearchOptionsTargetId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_ResultSetSearchOptionsTargetId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_Unknown {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_Unknown", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTarget_Name_UserSettingsId {
            get {
                return ResourceManager.GetString("ReportingSettingsTarget_Name_UserSettingsId", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_CriConfiguration {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_CriConfiguration", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_OutputReport {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_OutputReport", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_OutputScheme {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_OutputScheme", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_ReportDefinition {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_ReportDefinition", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_SystemConfiguration {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_SystemConfiguration", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_Unknown {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_Unknown", resourceCulture);
            }
        }
        
        internal static string ReportingSettingsTargetType_Name_UserConfiguration {
            get {
                return ResourceManager.GetString("ReportingSettingsTargetType_Name_UserConfiguration", resourceCulture);
            }
        }
        
        internal static string ReportingTab_ModelessWaitForClose_Progress {
            get {
                return ResourceManager.GetString("ReportingTab_ModelessWaitForClose_Progress", resourceCulture);
            }
        }
        
        internal static string ReportingTab_ModelessWaitForFinish_Progress {
            get {
                return ResourceManager.GetString("ReportingTab_ModelessWaitForFinish_Progress", resourceCulture);
            }
        }
        
        internal static string ReportingTabMakeDefaultGalleryFormat {
            get {
                return ResourceManager.GetString("ReportingTabMakeDefaultGalleryFormat", resourceCulture);
            }
        }
        
        internal static string ReportingTabSaveAsDefaultGalleryFormat {
            get {
                return ResourceManager.GetString("ReportingTabSaveAsDefaultGalleryFormat", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_BlockNameFormat {
            get {
                return ResourceManager.GetString("ReportItemPath_BlockNameFormat", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_ItemNameFormat {
            get {
                return ResourceManager.GetString("ReportItemPath_ItemNameFormat", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_PageBackground {
            get {
                return ResourceManager.GetString("ReportItemPath_PageBackground", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_PageFooter {
            get {
                return ResourceManager.GetString("ReportItemPath_PageFooter", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_PageHeader {
            get {
                return ResourceManager.GetString("ReportItemPath_PageHeader", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_PageWatermark {
            get {
                return ResourceManager.GetString("ReportItemPath_PageWatermark", resourceCulture);
            }
        }
        
        internal static string ReportItemPath_ReportNameFormat {
            get {
                return ResourceManager.GetString("ReportItemPath_ReportNameFormat", resourceCulture);
            }
        }
        
        internal static string ReportParamDefinition_Name_NotUnique {
            get {
                return ResourceManager.GetString("ReportParamDefinition_Name_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_AvailableForDeliveryTypes {
            get {
                return ResourceManager.GetString("ReportParameter_Error_AvailableForDeliveryTypes", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_BlockParameterType {
            get {
                return ResourceManager.GetString("ReportParameter_Error_BlockParameterType", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DataSetFieldTypeError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DataSetFieldTypeError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DataSetNoDataSetSelected {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DataSetNoDataSetSelected", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DataSetNoValueFieldSelected {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DataSetNoValueFieldSelected", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DefaultNotInListFormat {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DefaultNotInListFormat", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DefaultNoValueEntered {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DefaultNoValueEntered", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DefaultNoValueSelected {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DefaultNoValueSelected", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_DefaultValueTypeErrorFormat {
            get {
                return ResourceManager.GetString("ReportParameter_Error_DefaultValueTypeErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_EmbeddedValueListNoSelection {
            get {
                return ResourceManager.GetString("ReportParameter_Error_EmbeddedValueListNoSelection", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_EmbeddedValueListTypeError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_EmbeddedValueListTypeError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_PropertyInError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_PropertyInError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueBadValueFormat {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueBadValueFormat", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueListNoSelection {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueListNoSelection", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueListTypeError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueListTypeError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueListUnknownError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueListUnknownError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueMissingError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueMissingError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_StandardValueTypeError {
            get {
                return ResourceManager.GetString("ReportParameter_Error_StandardValueTypeError", resourceCulture);
            }
        }
        
        internal static string ReportParameter_Error_ValueType {
            get {
                return ResourceManager.GetString("ReportParameter_Error_ValueType", resourceCulture);
            }
        }
        
        internal static string ReportParameterDefinitionErrors_HeadingText {
            get {
                return ResourceManager.GetString("ReportParameterDefinitionErrors_HeadingText", resourceCulture);
            }
        }
        
        internal static string ReportParameters_BlockTitle {
            get {
                return ResourceManager.GetString("ReportParameters_BlockTitle", resourceCulture);
            }
        }
        
        internal static string ReportParameters_NoName {
            get {
                return ResourceManager.GetString("ReportParameters_NoName", resourceCulture);
            }
        }
        
        internal static string ReportParameters_NotUnique {
            get {
                return ResourceManager.GetString("ReportParameters_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportParameters_ReportTitle {
            get {
                return ResourceManager.GetString("ReportParameters_ReportTitle", resourceCulture);
            }
        }
        
        internal static string ReportParameters_SharedTitle {
            get {
                return ResourceManager.GetString("ReportParameters_SharedTitle", resourceCulture);
            }
        }
        
        internal static string ReportParametersViewModel_ConfigureListsErrorFormat {
            get {
                return ResourceManager.GetString("ReportParametersViewModel_ConfigureListsErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportParametersViewModel_DefaultStandardValueErrorFormat {
            get {
                return ResourceManager.GetString("ReportParametersViewModel_DefaultStandardValueErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportParametersViewModel_ValidStandardValuesErrorFormat {
            get {
                return ResourceManager.GetString("ReportParametersViewModel_ValidStandardValuesErrorFormat", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_BlockTitle {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_BlockTitle", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptBlock_RepairFailed {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptBlock_RepairFailed", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptBlock_RepairFailedAction {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptBlock_RepairFailedAction", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptBlock_RepairSucceeded {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptBlock_RepairSucceeded", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptBlock_RepairSucceededAction {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptBlock_RepairSucceededAction", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptReport_RepairFailed {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptReport_RepairFailed", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptReport_RepairFailedAction {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptReport_RepairFailedAction", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptReport_RepairSucceeded {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptReport_RepairSucceeded", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_CorruptReport_RepairSucceededAction {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_CorruptReport_RepairSucceededAction", resourceCulture);
            }
        }
        
        internal static string ReportRepairLogViewModel_ReportTitle {
            get {
                return ResourceManager.GetString("ReportRepairLogViewModel_ReportTitle", resourceCulture);
            }
        }
        
        internal static string ReportSetting_NewName {
            get {
                return ResourceManager.GetString("ReportSetting_NewName", resourceCulture);
            }
        }
        
        internal static string ReportSettings_DuplicatesDetected {
            get {
                return ResourceManager.GetString("ReportSettings_DuplicatesDetected", resourceCulture);
            }
        }
        
        internal static string ReportSettings_InvalidDataType {
            get {
                return ResourceManager.GetString("ReportSettings_InvalidDataType", resourceCulture);
            }
        }
        
        internal static string ReportSettings_LocalSettings_Title {
            get {
                return ResourceManager.GetString("ReportSettings_LocalSettings_Title", resourceCulture);
            }
        }
        
        internal static string ReportSettings_MainSettings {
            get {
                return ResourceManager.GetString("ReportSettings_MainSettings", resourceCulture);
            }
        }
        
        internal static string ReportSettings_NoControllingSetting {
            get {
                return ResourceManager.GetString("ReportSettings_NoControllingSetting", resourceCulture);
            }
        }
        
        internal static string ReportSettings_NoControllingSetting_Category {
            get {
                return ResourceManager.GetString("ReportSettings_NoControllingSetting_Category", resourceCulture);
            }
        }
        
        internal static string ReportSettings_ReportSettings_Category {
            get {
                return ResourceManager.GetString("ReportSettings_ReportSettings_Category", resourceCulture);
            }
        }
        
        internal static string ReportSettings_SharedSettings {
            get {
                return ResourceManager.GetString("ReportSettings_SharedSettings", resourceCulture);
            }
        }
        
        internal static string ReportSettings_SharedSettings_Title {
            get {
                return ResourceManager.GetString("ReportSettings_SharedSettings_Title", resourceCulture);
            }
        }
        
        internal static string ReportSettings_SharedSettingsDescription {
            get {
                return ResourceManager.GetString("ReportSettings_SharedSettingsDescription", resourceCulture);
            }
        }
        
        internal static string ReportSettingSelectFromValues_InvalidValues {
            get {
                return ResourceManager.GetString("ReportSettingSelectFromValues_InvalidValues", resourceCulture);
            }
        }
        
        internal static string ReportSettingSelectFromValues_NoneDefined {
            get {
                return ResourceManager.GetString("ReportSettingSelectFromValues_NoneDefined", resourceCulture);
            }
        }
        
        internal static string ReportTranslation_Locale_NotUnique {
            get {
                return ResourceManager.GetString("ReportTranslation_Locale_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportTranslation_ReportBlock_Locale_NotUnique {
            get {
                return ResourceManager.GetString("ReportTranslation_ReportBlock_Locale_NotUnique", resourceCulture);
            }
        }
        
        internal static string ResolvableDataState_NotRequired {
            get {
                return ResourceManager.GetString("ResolvableDataState_NotRequired", resourceCulture);
            }
        }
        
        internal static string ResolvableDataState_NotResolved {
            get {
                return ResourceManager.GetString("ResolvableDataState_NotResolved", resourceCulture);
            }
        }
        
        internal static string ResolvableDataState_Resolved {
            get {
                return ResourceManager.GetString("ResolvableDataState_Resolved", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_AnnotationAndHighestCollar {
            get {
                return ResourceManager.GetString("RoomHeightPoints_AnnotationAndHighestCollar", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_AnnotationAndLowestCollar {
            get {
                return ResourceManager.GetString("RoomHeightPoints_AnnotationAndLowestCollar", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_AnnotationCollarAndFloor {
            get {
                return ResourceManager.GetString("RoomHeightPoints_AnnotationCollarAndFloor", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_AnnotationLowestSlopingMidPoint {
            get {
                return ResourceManager.GetString("RoomHeightPoints_AnnotationLowestSlopingMidPoint", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_LowestPointOnHighestCollar {
            get {
                return ResourceManager.GetString("RoomHeightPoints_LowestPointOnHighestCollar", resourceCulture);
            }
        }
        
        internal static string RoomHeightPoints_LowestPointOnLowestCollar {
            get {
                return ResourceManager.GetString("RoomHeightPoints_LowestPointOnLowestCollar", resourceCulture);
            }
        }
        
        internal static string RoomWidthPoints_AnnotationUsefulHeight {
            get {
                return ResourceManager.GetString("RoomWidthPoints_AnnotationUsefulHeight", resourceCulture);
            }
        }
        
        internal static string RoomWidthPoints_AnnotationWalls {
            get {
                return ResourceManager.GetString("RoomWidthPoints_AnnotationWalls", resourceCulture);
            }
        }
        
        internal static string RoomWidthPoints_AtticAndAnnotationWalls {
            get {
                return ResourceManager.GetString("RoomWidthPoints_AtticAndAnnotationWalls", resourceCulture);
            }
        }
        
        internal static string RoomWidthPoints_AtticWalls {
            get {
                return ResourceManager.GetString("RoomWidthPoints_AtticWalls", resourceCulture);
            }
        }
        
        internal static string RotationStyle_TopChordFlat {
            get {
                return ResourceManager.GetString("RotationStyle_TopChordFlat", resourceCulture);
            }
        }
        
        internal static string RotationStyle_TopChordInvertFlat {
            get {
                return ResourceManager.GetString("RotationStyle_TopChordInvertFlat", resourceCulture);
            }
        }
        
        internal static string RotationStyle_TopChordInvertMirrorFlat {
            get {
                return ResourceManager.GetString("RotationStyle_TopChordInvertMirrorFlat", resourceCulture);
            }
        }
        
        internal static string RotationStyle_TopChordMirrorFlat {
            get {
                return ResourceManager.GetString("RotationStyle_TopChordMirrorFlat", resourceCulture);
            }
        }
        
        internal static string RotationStyle_YAxis {
            get {
                return ResourceManager.GetString("RotationStyle_YAxis", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_DisplaySetup {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_DisplaySetup", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_JigPuckDisplay {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_JigPuckDisplay", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_LayerItems {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_LayerItems", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_NotSupported {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_NotSupported", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_Options {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_Options", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_ReportDrawing {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_ReportDrawing", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Category_TrussFont {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Category_TrussFont", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_CriSettingsDescription {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_CriSettingsDescription", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_Error_DimensionNotCorrectFormat {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_Error_DimensionNotCorrectFormat", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_ErrorFormat_DimensionNotFound {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_ErrorFormat_DimensionNotFound", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_AbsCamberYOnly {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_AbsCamberYOnly", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_ActualSpan {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_ActualSpan", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_AllowNotesToOverlapDimensions {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_AllowNotesToOverlapDimensions", resourceCulture);
            }
        }
        
        internal static string RuntimeSettingsCri_SettingDescription_AlwaysShowAllHangers {
            get {
                return ResourceManager.GetString("RuntimeSettingsCri_SettingDescription_AlwaysShowAllHangers", resourceCulture);
            }
        }
    }
}
