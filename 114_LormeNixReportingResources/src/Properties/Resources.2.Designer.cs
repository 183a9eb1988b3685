namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string Actipro_PropGrid_UIExpandableCollectionConverterNoItemsText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIExpandableCollectionConverterNoItemsText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIExpandableCollectionConverterNullText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIExpandableCollectionConverterNullText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIExpandableCollectionConverterOneItemText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIExpandableCollectionConverterOneItemText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridAddChildButtonToolTip {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridAddChildButtonToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridColumnHeaderNameText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridColumnHeaderNameText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridColumnHeaderValueText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridColumnHeaderValueText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridRemoveButtonToolTip {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridRemoveButtonToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridSummaryNoDescriptionText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridSummaryNoDescriptionText", resourceCulture);
            }
        }
        
        internal static string Actipro_PropGrid_UIPropertyGridSummaryNoDisplayNameText {
            get {
                return ResourceManager.GetString("Actipro_PropGrid_UIPropertyGridSummaryNoDisplayNameText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIApplicationButtonLabelText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIApplicationButtonLabelText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIApplicationButtonScreenTipHeaderText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIApplicationButtonScreenTipHeaderText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIColorPickerGalleryItemShadeDarkerToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIColorPickerGalleryItemShadeDarkerToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIColorPickerGalleryItemShadeLighterToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIColorPickerGalleryItemShadeLighterToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemAddToQatText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemAddToQatText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemCustomizeQatText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemCustomizeQatText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemMinimizeRibbonText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemMinimizeRibbonText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemMoreCommandsText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemMoreCommandsText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemRemoveFromQatText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemRemoveFromQatText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemShowAboveRibbonText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemShowAboveRibbonText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemShowBelowRibbonText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemShowBelowRibbonText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemShowQatAboveRibbonText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemShowQatAboveRibbonText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeMenuItemShowQatBelowRibbonText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeMenuItemShowQatBelowRibbonText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeQatApplicationMenuText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeQatApplicationMenuText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeQatMenuHeaderText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeQatMenuHeaderText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeQatSeparatorText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeQatSeparatorText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UICustomizeQatTabText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UICustomizeQatTabText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIPopupGalleryFilterAllText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIPopupGalleryFilterAllText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIQuickAccessToolBarCustomizeButtonToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIQuickAccessToolBarCustomizeButtonToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIQuickAccessToolBarOverflowButtonToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIQuickAccessToolBarOverflowButtonToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRecentDocumentListHeaderText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRecentDocumentListHeaderText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRecentDocumentPinButtonPinAutomationName {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRecentDocumentPinButtonPinAutomationName", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRecentDocumentPinButtonPinToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRecentDocumentPinButtonPinToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRecentDocumentPinButtonUnpinAutomationName {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRecentDocumentPinButtonUnpinAutomationName", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRecentDocumentPinButtonUnpinToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRecentDocumentPinButtonUnpinToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRibbonWindowTitleBarButtonCloseToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRibbonWindowTitleBarButtonCloseToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRibbonWindowTitleBarButtonMaximizeToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRibbonWindowTitleBarButtonMaximizeToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRibbonWindowTitleBarButtonMinimizeToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRibbonWindowTitleBarButtonMinimizeToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIRibbonWindowTitleBarButtonRestoreToolTip {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIRibbonWindowTitleBarButtonRestoreToolTip", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIScreenTipPressF1ForMoreHelpText {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIScreenTipPressF1ForMoreHelpText", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIScreenTipToggleMinimizationDownDescription {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIScreenTipToggleMinimizationDownDescription", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIScreenTipToggleMinimizationDownHeader {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIScreenTipToggleMinimizationDownHeader", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIScreenTipToggleMinimizationUpDescription {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIScreenTipToggleMinimizationUpDescription", resourceCulture);
            }
        }
        
        internal static string Actipro_Ribbon_UIScreenTipToggleMinimizationUpHeader {
            get {
                return ResourceManager.GetString("Actipro_Ribbon_UIScreenTipToggleMinimizationUpHeader", resourceCulture);
            }
        }
        
        internal static string Admin_Security_MissingReport_Description {
            get {
                return ResourceManager.GetString("Admin_Security_MissingReport_Description", resourceCulture);
            }
        }
        
        internal static string Admin_Security_MissingReport_Name {
            get {
                return ResourceManager.GetString("Admin_Security_MissingReport_Name", resourceCulture);
            }
        }
        
        internal static string Admin_SecurityHeader_CategoryName {
            get {
                return ResourceManager.GetString("Admin_SecurityHeader_CategoryName", resourceCulture);
            }
        }
        
        internal static string Admin_SecurityHeader_ReportName {
            get {
                return ResourceManager.GetString("Admin_SecurityHeader_ReportName", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_AllBottomChord {
            get {
                return ResourceManager.GetString("AnalogPoints_AllBottomChord", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_AllTopChord {
            get {
                return ResourceManager.GetString("AnalogPoints_AllTopChord", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_AllTopChordLeftOfApex {
            get {
                return ResourceManager.GetString("AnalogPoints_AllTopChordLeftOfApex", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_AllTopChordRightOfApex {
            get {
                return ResourceManager.GetString("AnalogPoints_AllTopChordRightOfApex", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_BottomChordLeftMost {
            get {
                return ResourceManager.GetString("AnalogPoints_BottomChordLeftMost", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_BottomChordRightMost {
            get {
                return ResourceManager.GetString("AnalogPoints_BottomChordRightMost", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_LeftAndRightMostBottomChord {
            get {
                return ResourceManager.GetString("AnalogPoints_LeftAndRightMostBottomChord", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_LeftAndRightMostTopChord {
            get {
                return ResourceManager.GetString("AnalogPoints_LeftAndRightMostTopChord", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_TopChordLeftMost {
            get {
                return ResourceManager.GetString("AnalogPoints_TopChordLeftMost", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_TopChordLeftOfApex {
            get {
                return ResourceManager.GetString("AnalogPoints_TopChordLeftOfApex", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_TopChordRightMost {
            get {
                return ResourceManager.GetString("AnalogPoints_TopChordRightMost", resourceCulture);
            }
        }
        
        internal static string AnalogPoints_TopChordRightOfApex {
            get {
                return ResourceManager.GetString("AnalogPoints_TopChordRightOfApex", resourceCulture);
            }
        }
        
        internal static string AngleDimensionPosition_FurthestFromApex {
            get {
                return ResourceManager.GetString("AngleDimensionPosition_FurthestFromApex", resourceCulture);
            }
        }
        
        internal static string AngleDimensionPosition_Middle {
            get {
                return ResourceManager.GetString("AngleDimensionPosition_Middle", resourceCulture);
            }
        }
        
        internal static string AngleDimensionPosition_NearestToApex {
            get {
                return ResourceManager.GetString("AngleDimensionPosition_NearestToApex", resourceCulture);
            }
        }
        
        internal static string AngleMode_AbsoluteHorizontalClockwise {
            get {
                return ResourceManager.GetString("AngleMode_AbsoluteHorizontalClockwise", resourceCulture);
            }
        }
        
        internal static string AngleMode_AbsoluteHorizontalCounterClockwise {
            get {
                return ResourceManager.GetString("AngleMode_AbsoluteHorizontalCounterClockwise", resourceCulture);
            }
        }
        
        internal static string AngleMode_RelativeHorizontal {
            get {
                return ResourceManager.GetString("AngleMode_RelativeHorizontal", resourceCulture);
            }
        }
        
        internal static string AngleMode_RelativeHorizontalManual {
            get {
                return ResourceManager.GetString("AngleMode_RelativeHorizontalManual", resourceCulture);
            }
        }
        
        internal static string AngleMode_RelativeVertical {
            get {
                return ResourceManager.GetString("AngleMode_RelativeVertical", resourceCulture);
            }
        }
        
        internal static string AngleMode_RelativeVerticalCounterClockwise {
            get {
                return ResourceManager.GetString("AngleMode_RelativeVerticalCounterClockwise", resourceCulture);
            }
        }
        
        internal static string AngleMode_RelativeVerticalManual {
            get {
                return ResourceManager.GetString("AngleMode_RelativeVerticalManual", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadCredentials_NoPasswordValue {
            get {
                return ResourceManager.GetString("AppArgument_BadCredentials_NoPasswordValue", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadCredentials_NotBoth {
            get {
                return ResourceManager.GetString("AppArgument_BadCredentials_NotBoth", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadCredentials_NotCustomSecurity {
            get {
                return ResourceManager.GetString("AppArgument_BadCredentials_NotCustomSecurity", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadCredentials_NoUsernameValue {
            get {
                return ResourceManager.GetString("AppArgument_BadCredentials_NoUsernameValue", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadExternalTestConfiguration {
            get {
                return ResourceManager.GetString("AppArgument_BadExternalTestConfiguration", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadInstrumentationLogFile {
            get {
                return ResourceManager.GetString("AppArgument_BadInstrumentationLogFile", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadTaskFormat {
            get {
                return ResourceManager.GetString("AppArgument_BadTaskFormat", resourceCulture);
            }
        }
        
        internal static string AppArgument_BadTestConfigurationFile {
            get {
                return ResourceManager.GetString("AppArgument_BadTestConfigurationFile", resourceCulture);
            }
        }
        
        internal static string AppArgument_CategoryDoesNotExistFormat {
            get {
                return ResourceManager.GetString("AppArgument_CategoryDoesNotExistFormat", resourceCulture);
            }
        }
        
        internal static string AppArgument_CategoryMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_CategoryMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_CategoryNotExist {
            get {
                return ResourceManager.GetString("AppArgument_CategoryNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterBadBrace {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterBadBrace", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterBadlyFormed {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterBadlyFormed", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterBadlyFormed1 {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterBadlyFormed1", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterMissingName {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterMissingName", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterMissingValue {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterMissingValue", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParameterNoneSupplied {
            get {
                return ResourceManager.GetString("AppArgument_ContextParameterNoneSupplied", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextParametersMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_ContextParametersMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_ContextStringMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_ContextStringMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_DefaultCategoryNotExist {
            get {
                return ResourceManager.GetString("AppArgument_DefaultCategoryNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportBadOrMissingType {
            get {
                return ResourceManager.GetString("AppArgument_ImportBadOrMissingType", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportMissingFile {
            get {
                return ResourceManager.GetString("AppArgument_ImportMissingFile", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportNoReportsInPackage {
            get {
                return ResourceManager.GetString("AppArgument_ImportNoReportsInPackage", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportNoSchemesInPackage {
            get {
                return ResourceManager.GetString("AppArgument_ImportNoSchemesInPackage", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportOptionsCategoryInconsistent {
            get {
                return ResourceManager.GetString("AppArgument_ImportOptionsCategoryInconsistent", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportOptionsMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_ImportOptionsMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportOptionUnknwon {
            get {
                return ResourceManager.GetString("AppArgument_ImportOptionUnknwon", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportOptionValueRequired {
            get {
                return ResourceManager.GetString("AppArgument_ImportOptionValueRequired", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportSchemeWithIs {
            get {
                return ResourceManager.GetString("AppArgument_ImportSchemeWithIs", resourceCulture);
            }
        }
        
        internal static string AppArgument_ImportTooManyArguments {
            get {
                return ResourceManager.GetString("AppArgument_ImportTooManyArguments", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidContextParameters {
            get {
                return ResourceManager.GetString("AppArgument_InvalidContextParameters", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidContextString {
            get {
                return ResourceManager.GetString("AppArgument_InvalidContextString", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidExitAfterSubmitCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidExitAfterSubmitCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidExitCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidExitCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidFastWaitCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidFastWaitCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidHeadlessCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidHeadlessCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidSummaryViewCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidSummaryViewCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_InvalidSuppressParameterInputCombination {
            get {
                return ResourceManager.GetString("AppArgument_InvalidSuppressParameterInputCombination", resourceCulture);
            }
        }
        
        internal static string AppArgument_LogicalPrinterNotExist {
            get {
                return ResourceManager.GetString("AppArgument_LogicalPrinterNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_LogicalProgramNotExist {
            get {
                return ResourceManager.GetString("AppArgument_LogicalProgramNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_MultipleCommands {
            get {
                return ResourceManager.GetString("AppArgument_MultipleCommands", resourceCulture);
            }
        }
        
        internal static string AppArgument_NoCommandWithTestModeCommand {
            get {
                return ResourceManager.GetString("AppArgument_NoCommandWithTestModeCommand", resourceCulture);
            }
        }
        
        internal static string AppArgument_NoContextWithTestModeContext {
            get {
                return ResourceManager.GetString("AppArgument_NoContextWithTestModeContext", resourceCulture);
            }
        }
        
        internal static string AppArgument_NotAllowMultipleSchemeSelection {
            get {
                return ResourceManager.GetString("AppArgument_NotAllowMultipleSchemeSelection", resourceCulture);
            }
        }
        
        internal static string AppArgument_NotAValidSwitch {
            get {
                return ResourceManager.GetString("AppArgument_NotAValidSwitch", resourceCulture);
            }
        }
        
        internal static string AppArgument_ReportNameMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_ReportNameMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_ReportNotExist {
            get {
                return ResourceManager.GetString("AppArgument_ReportNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_ReportPackageMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_ReportPackageMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_SavedCategoryNotAvailable {
            get {
                return ResourceManager.GetString("AppArgument_SavedCategoryNotAvailable", resourceCulture);
            }
        }
        
        internal static string AppArgument_SchemeNameMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_SchemeNameMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_SchemeNotExist {
            get {
                return ResourceManager.GetString("AppArgument_SchemeNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_SchemePackageMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_SchemePackageMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_TaskNameMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_TaskNameMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_TaskNotExist {
            get {
                return ResourceManager.GetString("AppArgument_TaskNotExist", resourceCulture);
            }
        }
        
        internal static string AppArgument_TestConfigurationMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_TestConfigurationMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string AppArgument_TranslationImportNotImplemented {
            get {
                return ResourceManager.GetString("AppArgument_TranslationImportNotImplemented", resourceCulture);
            }
        }
        
        internal static string AppArgument_UseQueueNotTrueOrFalse {
            get {
                return ResourceManager.GetString("AppArgument_UseQueueNotTrueOrFalse", resourceCulture);
            }
        }
        
        internal static string AppArgument_UseQueueStateMustBeSpecified {
            get {
                return ResourceManager.GetString("AppArgument_UseQueueStateMustBeSpecified", resourceCulture);
            }
        }
        
        internal static string ArrowStyle_BothArrowhead {
            get {
                return ResourceManager.GetString("ArrowStyle_BothArrowhead", resourceCulture);
            }
        }
        
        internal static string ArrowStyle_LeftArrowhead {
            get {
                return ResourceManager.GetString("ArrowStyle_LeftArrowhead", resourceCulture);
            }
        }
        
        internal static string ArrowStyle_NoneArrowhead {
            get {
                return ResourceManager.GetString("ArrowStyle_NoneArrowhead", resourceCulture);
            }
        }
        
        internal static string ArrowStyle_RightArrowhead {
            get {
                return ResourceManager.GetString("ArrowStyle_RightArrowhead", resourceCulture);
            }
        }
        
        internal static string AttachmentSelection_Cancelled {
            get {
                return ResourceManager.GetString("AttachmentSelection_Cancelled", resourceCulture);
            }
        }
        
        internal static string AttachmentSelection_ExceptionMessageFormat {
            get {
                return ResourceManager.GetString("AttachmentSelection_ExceptionMessageFormat", resourceCulture);
            }
        }
        
        internal static string AttachmentSelectionViewModel_AllFilesFilter {
            get {
                return ResourceManager.GetString("AttachmentSelectionViewModel_AllFilesFilter", resourceCulture);
            }
        }
        
        internal static string AttachmentSelectionViewModel_AttachmentHasNoDirectoryFormat {
            get {
                return ResourceManager.GetString("AttachmentSelectionViewModel_AttachmentHasNoDirectoryFormat", resourceCulture);
            }
        }
        
        internal static string AttachmentSelectionViewModel_NoFileDescriptor_DisplayText {
            get {
                return ResourceManager.GetString("AttachmentSelectionViewModel_NoFileDescriptor_DisplayText", resourceCulture);
            }
        }
        
        internal static string AttachmentSelectionViewModel_PathContainsWildcardsFormat {
            get {
                return ResourceManager.GetString("AttachmentSelectionViewModel_PathContainsWildcardsFormat", resourceCulture);
            }
        }
        
        internal static string AttachmentSelectionViewModel_SelectAttachmentsTitle {
            get {
                return ResourceManager.GetString("AttachmentSelectionViewModel_SelectAttachmentsTitle", resourceCulture);
            }
        }
        
        internal static string AtticPoint_CollarHigh {
            get {
                return ResourceManager.GetString("AtticPoint_CollarHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_CollarLow {
            get {
                return ResourceManager.GetString("AtticPoint_CollarLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_CollarMid {
            get {
                return ResourceManager.GetString("AtticPoint_CollarMid", resourceCulture);
            }
        }
        
        internal static string AtticPoint_FloorHigh {
            get {
                return ResourceManager.GetString("AtticPoint_FloorHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_FloorLow {
            get {
                return ResourceManager.GetString("AtticPoint_FloorLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_FloorMid {
            get {
                return ResourceManager.GetString("AtticPoint_FloorMid", resourceCulture);
            }
        }
        
        internal static string AtticPoint_FurthestPointsAtHeight {
            get {
                return ResourceManager.GetString("AtticPoint_FurthestPointsAtHeight", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftSlopeHigh {
            get {
                return ResourceManager.GetString("AtticPoint_LeftSlopeHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftSlopeLow {
            get {
                return ResourceManager.GetString("AtticPoint_LeftSlopeLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftSlopeMid {
            get {
                return ResourceManager.GetString("AtticPoint_LeftSlopeMid", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftWallHigh {
            get {
                return ResourceManager.GetString("AtticPoint_LeftWallHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftWallLow {
            get {
                return ResourceManager.GetString("AtticPoint_LeftWallLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LeftWallMid {
            get {
                return ResourceManager.GetString("AtticPoint_LeftWallMid", resourceCulture);
            }
        }
        
        internal static string AtticPoint_LowestSlopingCeiling {
            get {
                return ResourceManager.GetString("AtticPoint_LowestSlopingCeiling", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightSlopeHigh {
            get {
                return ResourceManager.GetString("AtticPoint_RightSlopeHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightSlopeLow {
            get {
                return ResourceManager.GetString("AtticPoint_RightSlopeLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightSlopeMid {
            get {
                return ResourceManager.GetString("AtticPoint_RightSlopeMid", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightWallHigh {
            get {
                return ResourceManager.GetString("AtticPoint_RightWallHigh", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightWallLow {
            get {
                return ResourceManager.GetString("AtticPoint_RightWallLow", resourceCulture);
            }
        }
        
        internal static string AtticPoint_RightWallMid {
            get {
                return ResourceManager.GetString("AtticPoint_RightWallMid", resourceCulture);
            }
        }
        
        internal static string Backstage_LanguageAware_No {
            get {
                return ResourceManager.GetString("Backstage_LanguageAware_No", resourceCulture);
            }
        }
        
        internal static string Backstage_LanguageAware_Yes {
            get {
                return ResourceManager.GetString("Backstage_LanguageAware_Yes", resourceCulture);
            }
        }
        
        internal static string Backstage_No_Categories {
            get {
                return ResourceManager.GetString("Backstage_No_Categories", resourceCulture);
            }
        }
        
        internal static string Backstage_Not_Available {
            get {
                return ResourceManager.GetString("Backstage_Not_Available", resourceCulture);
            }
        }
    }
}
