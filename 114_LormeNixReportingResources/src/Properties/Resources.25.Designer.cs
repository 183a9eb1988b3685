namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string PrintQueueStatus_PaperOut {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PaperOut", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_PaperProblem {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PaperProblem", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_Paused {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Paused", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_PendingDeletion {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PendingDeletion", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_PowerSave {
            get {
                return ResourceManager.GetString("PrintQueueStatus_PowerSave", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_Printing {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Printing", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_Processing {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Processing", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_ServerUnknown {
            get {
                return ResourceManager.GetString("PrintQueueStatus_ServerUnknown", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_TonerLow {
            get {
                return ResourceManager.GetString("PrintQueueStatus_TonerLow", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_UserIntervention {
            get {
                return ResourceManager.GetString("PrintQueueStatus_UserIntervention", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_Waiting {
            get {
                return ResourceManager.GetString("PrintQueueStatus_Waiting", resourceCulture);
            }
        }
        
        internal static string PrintQueueStatus_WarmingUp {
            get {
                return ResourceManager.GetString("PrintQueueStatus_WarmingUp", resourceCulture);
            }
        }
        
        internal static string Processing_ExecutingProcessCommand_ProgressFormat {
            get {
                return ResourceManager.GetString("Processing_ExecutingProcessCommand_ProgressFormat", resourceCulture);
            }
        }
        
        internal static string ProcessingCommandRunningMode_PreviewAndProcess {
            get {
                return ResourceManager.GetString("ProcessingCommandRunningMode_PreviewAndProcess", resourceCulture);
            }
        }
        
        internal static string ProcessingCommandRunningMode_ProcessOnly {
            get {
                return ResourceManager.GetString("ProcessingCommandRunningMode_ProcessOnly", resourceCulture);
            }
        }
        
        internal static string ProcessingCommandRunningMode_Unknown {
            get {
                return ResourceManager.GetString("ProcessingCommandRunningMode_Unknown", resourceCulture);
            }
        }
        
        internal static string ProcessingQueue_Title {
            get {
                return ResourceManager.GetString("ProcessingQueue_Title", resourceCulture);
            }
        }

        internal static string ProfilePoint_AllPoints {
            get {
                return ResourceManager.GetString("ProfilePoint_AllPoints", resourceCulture);
            }
        }
        
        internal static string ProfilePoint_Exterior {
            get {
                return ResourceManager.GetString("ProfilePoint_Exterior", resourceCulture);
            }
        }
        
        internal static string ProfilePoint_Interior {
            get {
                return ResourceManager.GetString("ProfilePoint_Interior", resourceCulture);
            }
        }
        
        internal static string ProfilePoint_PitchBreak {
            get {
                return ResourceManager.GetString("ProfilePoint_PitchBreak", resourceCulture);
            }
        }
        
        internal static string ProgramSelection_SchemeDescription {
            get {
                return ResourceManager.GetString("ProgramSelection_SchemeDescription", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_AccountKeyMustBeSpecified {
            get {
                return ResourceManager.GetString("PublishToAzure_AccountKeyMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_AccountNameMustBeSpecified {
            get {
                return ResourceManager.GetString("PublishToAzure_AccountNameMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_ConnectionStringMustBeSpecified {
            get {
                return ResourceManager.GetString("PublishToAzure_ConnectionStringMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_ContainerInvalidCharacters {
            get {
                return ResourceManager.GetString("PublishToAzure_ContainerInvalidCharacters", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_ContainerLengthNotBetween3And63 {
            get {
                return ResourceManager.GetString("PublishToAzure_ContainerLengthNotBetween3And63", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_ContainerMustBeSpecified {
            get {
                return ResourceManager.GetString("PublishToAzure_ContainerMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string PublishToAzure_RootFolderHasInvalidCharacters {
            get {
                return ResourceManager.GetString("PublishToAzure_RootFolderHasInvalidCharacters", resourceCulture);
            }
        }
        
        internal static string PublishToFile_FolderBrowsePrompt {
            get {
                return ResourceManager.GetString("PublishToFile_FolderBrowsePrompt", resourceCulture);
            }
        }
        
        internal static string PublishToFile_FolderDoesNotExist {
            get {
                return ResourceManager.GetString("PublishToFile_FolderDoesNotExist", resourceCulture);
            }
        }
        
        internal static string PublishToFile_FolderMustBeSpecied {
            get {
                return ResourceManager.GetString("PublishToFile_FolderMustBeSpecied", resourceCulture);
            }
        }
        
        internal static string QAT_CommandAlreadyPresent {
            get {
                return ResourceManager.GetString("QAT_CommandAlreadyPresent", resourceCulture);
            }
        }
        
        internal static string QAT_Loading_Error {
            get {
                return ResourceManager.GetString("QAT_Loading_Error", resourceCulture);
            }
        }
        
        internal static string QAT_Title {
            get {
                return ResourceManager.GetString("QAT_Title", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_BalloonTipCloseText {
            get {
                return ResourceManager.GetString("QmTrayApp_BalloonTipCloseText", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_BalloonTipJobCompleteFormat {
            get {
                return ResourceManager.GetString("QmTrayApp_BalloonTipJobCompleteFormat", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_BalloonTipJobFailedFormat {
            get {
                return ResourceManager.GetString("QmTrayApp_BalloonTipJobFailedFormat", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_BalloonTipTitle {
            get {
                return ResourceManager.GetString("QmTrayApp_BalloonTipTitle", resourceCulture);
            }
        }

        internal static string QmTrayApp_FailedJob {
            get {
                return ResourceManager.GetString("QmTrayApp_FailedJob", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_FailedJobsFormat {
            get {
                return ResourceManager.GetString("QmTrayApp_FailedJobsFormat", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_MenuExit {
            get {
                return ResourceManager.GetString("QmTrayApp_MenuExit", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_MenuOpen {
            get {
                return ResourceManager.GetString("QmTrayApp_MenuOpen", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_PausedJobsFormat {
            get {
                return ResourceManager.GetString("QmTrayApp_PausedJobsFormat", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_PausedNoJobs {
            get {
                return ResourceManager.GetString("QmTrayApp_PausedNoJobs", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_PausedOneJob {
            get {
                return ResourceManager.GetString("QmTrayApp_PausedOneJob", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_QueueBusy {
            get {
                return ResourceManager.GetString("QmTrayApp_QueueBusy", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_QueueDisconnected {
            get {
                return ResourceManager.GetString("QmTrayApp_QueueDisconnected", resourceCulture);
            }
        }
        
        internal static string QmTrayApp_Title {
            get {
                return ResourceManager.GetString("QmTrayApp_Title", resourceCulture);
            }
        }
        
        internal static string QueryParameters_NameInvalid {
            get {
                return ResourceManager.GetString("QueryParameters_NameInvalid", resourceCulture);
            }
        }
        
        internal static string QueryParameters_NameNotUnique {
            get {
                return ResourceManager.GetString("QueryParameters_NameNotUnique", resourceCulture);
            }
        }
        
        internal static string QueryParameters_NameRequired {
            get {
                return ResourceManager.GetString("QueryParameters_NameRequired", resourceCulture);
            }
        }
        
        internal static string QueryParameters_ParametersDeleted_Message {
            get {
                return ResourceManager.GetString("QueryParameters_ParametersDeleted_Message", resourceCulture);
            }
        }
        
        internal static string QueryParameters_ParametersDeleted_MessageTitle {
            get {
                return ResourceManager.GetString("QueryParameters_ParametersDeleted_MessageTitle", resourceCulture);
            }
        }
        
        internal static string QueryParameters_ValueRequired {
            get {
                return ResourceManager.GetString("QueryParameters_ValueRequired", resourceCulture);
            }
        }
        
        internal static string RdlEngineConfig_CustomReportItemUnknown {
            get {
                return ResourceManager.GetString("RdlEngineConfig_CustomReportItemUnknown", resourceCulture);
            }
        }
        
        internal static string RdlEngineConfig_CustomReportTypeException {
            get {
                return ResourceManager.GetString("RdlEngineConfig_CustomReportTypeException", resourceCulture);
            }
        }
        
        internal static string RecentDocumentMenuControl_Block {
            get {
                return ResourceManager.GetString("RecentDocumentMenuControl_Block", resourceCulture);
            }
        }
        
        internal static string RecentDocumentMenuControl_Report {
            get {
                return ResourceManager.GetString("RecentDocumentMenuControl_Report", resourceCulture);
            }
        }
        
        internal static string RecentDocumentMenuControl_Scheme {
            get {
                return ResourceManager.GetString("RecentDocumentMenuControl_Scheme", resourceCulture);
            }
        }
        
        internal static string ReductionHorizontalDimensionPosition_Bottom {
            get {
                return ResourceManager.GetString("ReductionHorizontalDimensionPosition_Bottom", resourceCulture);
            }
        }
        
        internal static string ReductionHorizontalDimensionPosition_Top {
            get {
                return ResourceManager.GetString("ReductionHorizontalDimensionPosition_Top", resourceCulture);
            }
        }
        
        internal static string ReductionHorizontalDimensionPosition_WithReduction {
            get {
                return ResourceManager.GetString("ReductionHorizontalDimensionPosition_WithReduction", resourceCulture);
            }
        }
        
        internal static string ReductionNotchDimensionMode_Edge {
            get {
                return ResourceManager.GetString("ReductionNotchDimensionMode_Edge", resourceCulture);
            }
        }
        
        internal static string ReductionNotchDimensionMode_Maximum {
            get {
                return ResourceManager.GetString("ReductionNotchDimensionMode_Maximum", resourceCulture);
            }
        }
        
        internal static string RemoveSecurityConfirmation_Message {
            get {
                return ResourceManager.GetString("RemoveSecurityConfirmation_Message", resourceCulture);
            }
        }
        
        internal static string RemoveSecurityConfirmation_Title {
            get {
                return ResourceManager.GetString("RemoveSecurityConfirmation_Title", resourceCulture);
            }
        }
        
        internal static string Report_Delete_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("Report_Delete_BrokenRulesHeading", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Categories_Empty {
            get {
                return ResourceManager.GetString("ReportBlock_Categories_Empty", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Delete_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("ReportBlock_Delete_BrokenRulesHeading", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Delete_Confirm {
            get {
                return ResourceManager.GetString("ReportBlock_Delete_Confirm", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Delete_MultipleReferenceFormat {
            get {
                return ResourceManager.GetString("ReportBlock_Delete_MultipleReferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Delete_SingleReferenceFormat {
            get {
                return ResourceManager.GetString("ReportBlock_Delete_SingleReferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Name_Empty {
            get {
                return ResourceManager.GetString("ReportBlock_Name_Empty", resourceCulture);
            }
        }
        
        internal static string ReportBlock_Name_NotUnique {
            get {
                return ResourceManager.GetString("ReportBlock_Name_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportBlock_NotInCategory_Format {
            get {
                return ResourceManager.GetString("ReportBlock_NotInCategory_Format", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategories_EditSelected_Title {
            get {
                return ResourceManager.GetString("ReportBlockCategories_EditSelected_Title", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_AddNew_Title {
            get {
                return ResourceManager.GetString("ReportBlockCategory_AddNew_Title", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Delete_Confirmation {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Delete_Confirmation", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Description_OverMaxLengthFormat {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Description_OverMaxLengthFormat", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Edit_Title {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Edit_Title", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Manage_CategoriesLabel {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Manage_CategoriesLabel", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Manage_ItemsLabel {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Manage_ItemsLabel", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Manage_RelationsLabel {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Manage_RelationsLabel", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Manage_Title {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Manage_Title", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Name_NotUniqueFormat {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Name_NotUniqueFormat", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Name_OverMaxLengthFormat {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Name_OverMaxLengthFormat", resourceCulture);
            }
        }
        
        internal static string ReportBlockCategory_Name_Required {
            get {
                return ResourceManager.GetString("ReportBlockCategory_Name_Required", resourceCulture);
            }
        }
        
        internal static string ReportBlocks_Delete_Confirm {
            get {
                return ResourceManager.GetString("ReportBlocks_Delete_Confirm", resourceCulture);
            }
        }
        
        internal static string ReportCannotBePublishedFormat {
            get {
                return ResourceManager.GetString("ReportCannotBePublishedFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_NoResultsText {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_NoResultsText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_ResultType_ItemName {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_ResultType_ItemName", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_ResultType_ItemType {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_ResultType_ItemType", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_ResultType_PropertyName {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_ResultType_PropertyName", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_ResultType_PropertyValue {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_ResultType_PropertyValue", resourceCulture);
            }
        }
        
        internal static string ReportComparisonFindViewModel_SearchPromptText {
            get {
                return ResourceManager.GetString("ReportComparisonFindViewModel_SearchPromptText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_CancellingDifferencesText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_CancellingDifferencesText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_CancellingProgressMessage {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_CancellingProgressMessage", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_ComparisonCancelledText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_ComparisonCancelledText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_CompleteFullDifferencesTextFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_CompleteFullDifferencesTextFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_FailedFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_FailedFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_FailedUnknownErrorText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_FailedUnknownErrorText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_FirstIterationText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_FirstIterationText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_FullNoDifferencesTextFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_FullNoDifferencesTextFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_IncompleteFullDifferencesTextFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_IncompleteFullDifferencesTextFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_ItemMergeFailedMessageFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_ItemMergeFailedMessageFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_IterationProgressFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_IterationProgressFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_LeftReportNameFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_LeftReportNameFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_LeftReportTitleFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_LeftReportTitleFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_MergeFailedMessageTitle {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_MergeFailedMessageTitle", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_MergeUnavailableToolTip {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_MergeUnavailableToolTip", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_MultipleItemDifferencesFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_MultipleItemDifferencesFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_MultiplePropertyDifferencesFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_MultiplePropertyDifferencesFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_NoDifferencesText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_NoDifferencesText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_PeekDifferencesTextFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_PeekDifferencesTextFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_PeekFullDifferencesTextFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_PeekFullDifferencesTextFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_PropertyMergeFailedMessageFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_PropertyMergeFailedMessageFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_RightReportNameFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_RightReportNameFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_SingleItemDifferenceFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_SingleItemDifferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_SinglePropertyDifferenceFormat {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_SinglePropertyDifferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonViewModel_WorkingText {
            get {
                return ResourceManager.GetString("ReportComparisonViewModel_WorkingText", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_DeleteItemToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_DeleteItemToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_DeletePropertyToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_DeletePropertyToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_InsertItemToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_InsertItemToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_InsertPropertyToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_InsertPropertyToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_OverwriteItemToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_OverwriteItemToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportComparisonWindow_OverwritePropertyToolTipFormat {
            get {
                return ResourceManager.GetString("ReportComparisonWindow_OverwritePropertyToolTipFormat", resourceCulture);
            }
        }
        
        internal static string ReportCompiler_AuthorFormat {
            get {
                return ResourceManager.GetString("ReportCompiler_AuthorFormat", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Composed_Categories_Empty {
            get {
                return ResourceManager.GetString("ReportDefinition_Composed_Categories_Empty", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Composed_NotInCategory_Format {
            get {
                return ResourceManager.GetString("ReportDefinition_Composed_NotInCategory_Format", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Delete_Confirm {
            get {
                return ResourceManager.GetString("ReportDefinition_Delete_Confirm", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Delete_MultipleReferenceFormat {
            get {
                return ResourceManager.GetString("ReportDefinition_Delete_MultipleReferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Delete_SingleReferenceFormat {
            get {
                return ResourceManager.GetString("ReportDefinition_Delete_SingleReferenceFormat", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("ReportDefinition_Description_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_FieldRequired {
            get {
                return ResourceManager.GetString("ReportDefinition_FieldRequired", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Name_Empty {
            get {
                return ResourceManager.GetString("ReportDefinition_Name_Empty", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Name_NotUnique {
            get {
                return ResourceManager.GetString("ReportDefinition_Name_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("ReportDefinition_Name_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_PrimaryRequiredDataContextType_Required {
            get {
                return ResourceManager.GetString("ReportDefinition_PrimaryRequiredDataContextType_Required", resourceCulture);
            }
        }
        
        internal static string ReportDefinition_SaveError {
            get {
                return ResourceManager.GetString("ReportDefinition_SaveError", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategories_EditSelected_Title {
            get {
                return ResourceManager.GetString("ReportDefinitionCategories_EditSelected_Title", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_AddNew_Title {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_AddNew_Title", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_CannotBeDeleted {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_CannotBeDeleted", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Delete_Confirmation {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Delete_Confirmation", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Description_OverMaxLength {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Description_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Edit_Title {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Edit_Title", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Manage_CategoriesLabel {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Manage_CategoriesLabel", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Manage_ItemsLabel {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Manage_ItemsLabel", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Manage_RelationsLabel {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Manage_RelationsLabel", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Manage_Title {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Manage_Title", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Name_NotUnique {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Name_NotUnique", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Name_OverMaxLength {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Name_OverMaxLength", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_Name_Required {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_Name_Required", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_ReportDefinitionAlreadyIncluded {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_ReportDefinitionAlreadyIncluded", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionCategory_ReportDefinitionNotIncluded {
            get {
                return ResourceManager.GetString("ReportDefinitionCategory_ReportDefinitionNotIncluded", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionSettings_Error_InvalidValues {
            get {
                return ResourceManager.GetString("ReportDefinitionSettings_Error_InvalidValues", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionSettings_SummaryFormat {
            get {
                return ResourceManager.GetString("ReportDefinitionSettings_SummaryFormat", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionSettings_SummaryNone {
            get {
                return ResourceManager.GetString("ReportDefinitionSettings_SummaryNone", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionSettingsViewModel_SettingLevelDefined_Format {
            get {
                return ResourceManager.GetString("ReportDefinitionSettingsViewModel_SettingLevelDefined_Format", resourceCulture);
            }
        }
        
        internal static string ReportDefinitionSettingsViewModel_SettingLevelsDefined_Format {
            get {
                return ResourceManager.GetString("ReportDefinitionSettingsViewModel_SettingLevelsDefined_Format", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Block_SaveAndCloseNoCancelOptions {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Block_SaveAndCloseNoCancelOptions", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Block_SaveAndCloseOptions {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Block_SaveAndCloseOptions", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Confirm_ImplicitSaveCorruptBlock {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Confirm_ImplicitSaveCorruptBlock", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Confirm_ImplicitSaveCorruptReport {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Confirm_ImplicitSaveCorruptReport", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Confirm_SaveCorruptBlock {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Confirm_SaveCorruptBlock", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_Confirm_SaveCorruptReport {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_Confirm_SaveCorruptReport", resourceCulture);
            }
        }
        
        internal static string ReportDesignErrorViewModel_OK {
            get {
                return ResourceManager.GetString("ReportDesignErrorViewModel_OK", resourceCulture);
            }
        }
    }
}
