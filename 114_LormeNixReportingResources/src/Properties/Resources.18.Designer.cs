namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string DimPointProp_WallEdgePoints_DisplayName {
            get {
                return ResourceManager.GetString("DimPointProp_WallEdgePoints_DisplayName", resourceCulture);
            }
        }

        internal static string DistanceLocation_BetweenTick {
            get {
                return ResourceManager.GetString("DistanceLocation_BetweenTick", resourceCulture);
            }
        }

        internal static string DistanceLocation_LeftOrBelowTick {
            get {
                return ResourceManager.GetString("DistanceLocation_LeftOrBelowTick", resourceCulture);
            }
        }

        internal static string DistanceLocation_OnTick {
            get {
                return ResourceManager.GetString("DistanceLocation_OnTick", resourceCulture);
            }
        }

        internal static string DistanceLocation_RightOrAboveTick {
            get {
                return ResourceManager.GetString("DistanceLocation_RightOrAboveTick", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceAwayFromApex {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceAwayFromApex", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceAwayFromLowerApex {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceAwayFromLowerApex", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromApex {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromApex", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromBottom {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromBottom", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromJigRef {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromJigRef", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromLeftmostPoint {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromLeftmostPoint", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromOrigin {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromOrigin", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromPreviousPoint {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromPreviousPoint", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromRightmostPoint {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromRightmostPoint", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceFromTop {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceFromTop", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceTowardsApex {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceTowardsApex", resourceCulture);
            }
        }

        internal static string DistanceStyle_DistanceTowardsLowerApex {
            get {
                return ResourceManager.GetString("DistanceStyle_DistanceTowardsLowerApex", resourceCulture);
            }
        }

        internal static string DistanceStyle_PerPointStyle {
            get {
                return ResourceManager.GetString("DistanceStyle_PerPointStyle", resourceCulture);
            }
        }

        internal static string DistanceValue_DistanceRaked {
            get {
                return ResourceManager.GetString("DistanceValue_DistanceRaked", resourceCulture);
            }
        }

        internal static string DistanceValue_DistanceX {
            get {
                return ResourceManager.GetString("DistanceValue_DistanceX", resourceCulture);
            }
        }

        internal static string DistanceValue_DistanceY {
            get {
                return ResourceManager.GetString("DistanceValue_DistanceY", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_DisplayNameRequired {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_DisplayNameRequired", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_HeaderRequired {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_HeaderRequired", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_InvalidTypeFormat {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_InvalidTypeFormat", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_TypeRequired {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_TypeRequired", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_WidthInvalidFormat {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_WidthInvalidFormat", resourceCulture);
            }
        }

        internal static string DynamicColumn_Error_WidthRequired {
            get {
                return ResourceManager.GetString("DynamicColumn_Error_WidthRequired", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_ColumnLimitExceededFormat {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_ColumnLimitExceededFormat", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_DuplicateColumnTypeFormat {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_DuplicateColumnTypeFormat", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_InvalidColumnLimit {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_InvalidColumnLimit", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_NoColumnTypes {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_NoColumnTypes", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_NoConfiguredColumns {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_NoConfiguredColumns", resourceCulture);
            }
        }

        internal static string DynamicColumns_Error_NoDataSetSelected {
            get {
                return ResourceManager.GetString("DynamicColumns_Error_NoDataSetSelected", resourceCulture);
            }
        }

        internal static string DynamicColumnsSetting_NoConfigurationErrorMessage {
            get {
                return ResourceManager.GetString("DynamicColumnsSetting_NoConfigurationErrorMessage", resourceCulture);
            }
        }

        internal static string DynamicColumnsSetting_NoDataSetsErrorMessage {
            get {
                return ResourceManager.GetString("DynamicColumnsSetting_NoDataSetsErrorMessage", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_BottomName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_BottomName", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_LeftName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_LeftName", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_NoneName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_NoneName", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_RightName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_RightName", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDescription_BottomMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDescription_BottomMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDescription_LeftMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDescription_LeftMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDescription_RightMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDescription_RightMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDescription_TopMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDescription_TopMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDisplayName_BottomMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDisplayName_BottomMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDisplayName_LeftMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDisplayName_LeftMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDisplayName_RightMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDisplayName_RightMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingDisplayName_TopMargin {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingDisplayName_TopMargin", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_SettingGroupName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_SettingGroupName", resourceCulture);
            }
        }

        internal static string DynamicMarginsController_TopName {
            get {
                return ResourceManager.GetString("DynamicMarginsController_TopName", resourceCulture);
            }
        }

        internal static string DynamicStreams_PromptsForAttachmentFormat {
            get {
                return ResourceManager.GetString("DynamicStreams_PromptsForAttachmentFormat", resourceCulture);
            }
        }

        internal static string DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_DisplayName", resourceCulture);
            }
        }

        internal static string DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_PluralCommentFormat {
            get {
                return ResourceManager.GetString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_PluralCommentFormat", resourceCulture);
            }
        }

        internal static string DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_SingularComment {
            get {
                return ResourceManager.GetString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_SingularComment", resourceCulture);
            }
        }

        internal static string DynamicStreamsUCViewModel_OmittedIncludeFileNodeWarning {
            get {
                return ResourceManager.GetString("DynamicStreamsUCViewModel_OmittedIncludeFileNodeWarning", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_InvalidSourceTypeErrorFormat {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_InvalidSourceTypeErrorFormat", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoDataSetNameError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoDataSetNameError", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoDisplayFieldError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoDisplayFieldError", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoEmbeddedValueListError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoEmbeddedValueListError", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoInternalValuesError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoInternalValuesError", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoStandardValueListError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoStandardValueListError", resourceCulture);
            }
        }

        internal static string EditActivePreviewValuesViewModel_NoValueFieldError {
            get {
                return ResourceManager.GetString("EditActivePreviewValuesViewModel_NoValueFieldError", resourceCulture);
            }
        }

        internal static string EditBorderWindow_DefaultHintText {
            get {
                return ResourceManager.GetString("EditBorderWindow_DefaultHintText", resourceCulture);
            }
        }

        internal static string EditBorderWindow_InheritedHintText {
            get {
                return ResourceManager.GetString("EditBorderWindow_InheritedHintText", resourceCulture);
            }
        }

        internal static string EditBorderWindow_MultipleValuesHintText {
            get {
                return ResourceManager.GetString("EditBorderWindow_MultipleValuesHintText", resourceCulture);
            }
        }

        internal static string EditChartData_AreaColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_AreaColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_AreaGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_AreaGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_BarColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_BarColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_BarGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_BarGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_BarLengthsLabel {
            get {
                return ResourceManager.GetString("EditChartData_BarLengthsLabel", resourceCulture);
            }
        }

        internal static string EditChartData_BubbleExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_BubbleExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_BubbleGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_BubbleGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_BubbleSeriesColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_BubbleSeriesColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_CategoryOrSeriesExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_CategoryOrSeriesExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_ColumnColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_ColumnColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_ColumnGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_ColumnGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_ColumnHeightsLabel {
            get {
                return ResourceManager.GetString("EditChartData_ColumnHeightsLabel", resourceCulture);
            }
        }

        internal static string EditChartData_DataSeriesGroupLabel {
            get {
                return ResourceManager.GetString("EditChartData_DataSeriesGroupLabel", resourceCulture);
            }
        }

        internal static string EditChartData_DoughnutChartGrouping {
            get {
                return ResourceManager.GetString("EditChartData_DoughnutChartGrouping", resourceCulture);
            }
        }

        internal static string EditChartData_DoughnutSliceColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_DoughnutSliceColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_DoughnutSliceGrouping {
            get {
                return ResourceManager.GetString("EditChartData_DoughnutSliceGrouping", resourceCulture);
            }
        }

        internal static string EditChartData_DoughnutSliceSizeLabel {
            get {
                return ResourceManager.GetString("EditChartData_DoughnutSliceSizeLabel", resourceCulture);
            }
        }

        internal static string EditChartData_ExpressionError_NoAggregateFunction {
            get {
                return ResourceManager.GetString("EditChartData_ExpressionError_NoAggregateFunction", resourceCulture);
            }
        }

        internal static string EditChartData_GroupExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_GroupExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_LabelExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_LabelExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_LineColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_LineColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_LineGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_LineGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_PieChartGrouping {
            get {
                return ResourceManager.GetString("EditChartData_PieChartGrouping", resourceCulture);
            }
        }

        internal static string EditChartData_PieSliceColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_PieSliceColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_PieSliceGrouping {
            get {
                return ResourceManager.GetString("EditChartData_PieSliceGrouping", resourceCulture);
            }
        }

        internal static string EditChartData_PieSliceSizeLabel {
            get {
                return ResourceManager.GetString("EditChartData_PieSliceSizeLabel", resourceCulture);
            }
        }

        internal static string EditChartData_PointGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_PointGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_PointSeriesColourLabel {
            get {
                return ResourceManager.GetString("EditChartData_PointSeriesColourLabel", resourceCulture);
            }
        }

        internal static string EditChartData_ScopeCannotBeEmpty {
            get {
                return ResourceManager.GetString("EditChartData_ScopeCannotBeEmpty", resourceCulture);
            }
        }

        internal static string EditChartData_ScopeMustBeUnique {
            get {
                return ResourceManager.GetString("EditChartData_ScopeMustBeUnique", resourceCulture);
            }
        }

        internal static string EditChartData_ValueExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_ValueExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_XGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_XGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_XValueExprMustBeSet {
            get {
                return ResourceManager.GetString("EditChartData_XValueExprMustBeSet", resourceCulture);
            }
        }

        internal static string EditChartData_XValueLabel {
            get {
                return ResourceManager.GetString("EditChartData_XValueLabel", resourceCulture);
            }
        }

        internal static string EditChartData_YGroupingTabLabel {
            get {
                return ResourceManager.GetString("EditChartData_YGroupingTabLabel", resourceCulture);
            }
        }

        internal static string EditChartData_YValueLabel {
            get {
                return ResourceManager.GetString("EditChartData_YValueLabel", resourceCulture);
            }
        }

        internal static string EditDataSetViewModel_Error_ConfigureCategoryFormat {
            get {
                return ResourceManager.GetString("EditDataSetViewModel_Error_ConfigureCategoryFormat", resourceCulture);
            }
        }

        internal static string EditDataSetViewModel_RowKey_NoFields {
            get {
                return ResourceManager.GetString("EditDataSetViewModel_RowKey_NoFields", resourceCulture);
            }
        }

        internal static string EditEmbeddedValueListsViewModel_DuplicateListNameErrorFormat {
            get {
                return ResourceManager.GetString("EditEmbeddedValueListsViewModel_DuplicateListNameErrorFormat", resourceCulture);
            }
        }

        internal static string EditEmbeddedValueListsViewModel_NoListNameError {
            get {
                return ResourceManager.GetString("EditEmbeddedValueListsViewModel_NoListNameError", resourceCulture);
            }
        }

        internal static string EditEmbeddedValueListsViewModel_NoValuesDefinedError {
            get {
                return ResourceManager.GetString("EditEmbeddedValueListsViewModel_NoValuesDefinedError", resourceCulture);
            }
        }

        internal static string EditMultiValueListWindow_ConfigureColumnTypesTitle {
            get {
                return ResourceManager.GetString("EditMultiValueListWindow_ConfigureColumnTypesTitle", resourceCulture);
            }
        }

        internal static string EditMultiValueListWindow_DefaultTitle {
            get {
                return ResourceManager.GetString("EditMultiValueListWindow_DefaultTitle", resourceCulture);
            }
        }

        internal static string EditOutputTaskWindow_Title_EditTask {
            get {
                return ResourceManager.GetString("EditOutputTaskWindow_Title_EditTask", resourceCulture);
            }
        }

        internal static string EditOutputTaskWindow_Title_NewTask {
            get {
                return ResourceManager.GetString("EditOutputTaskWindow_Title_NewTask", resourceCulture);
            }
        }

        internal static string EditScheme_ConfirmAutoCollationUpdateFormat {
            get {
                return ResourceManager.GetString("EditScheme_ConfirmAutoCollationUpdateFormat", resourceCulture);
            }
        }

        internal static string EditScheme_ConfirmAutoSchemeUpdateMessage {
            get {
                return ResourceManager.GetString("EditScheme_ConfirmAutoSchemeUpdateMessage", resourceCulture);
            }
        }

        internal static string EditSubreportParameter_Error_ValueType {
            get {
                return ResourceManager.GetString("EditSubreportParameter_Error_ValueType", resourceCulture);
            }
        }

        internal static string EditSubreportParametersWindow_DataSetValueListUnsupportedMessage {
            get {
                return ResourceManager.GetString("EditSubreportParametersWindow_DataSetValueListUnsupportedMessage", resourceCulture);
            }
        }

        internal static string EditTaskGallery_Title_EditGallery {
            get {
                return ResourceManager.GetString("EditTaskGallery_Title_EditGallery", resourceCulture);
            }
        }

        internal static string EditTaskGallery_Title_NewGallery {
            get {
                return ResourceManager.GetString("EditTaskGallery_Title_NewGallery", resourceCulture);
            }
        }

        internal static string EndStyle_ArrowAwayFromApex {
            get {
                return ResourceManager.GetString("EndStyle_ArrowAwayFromApex", resourceCulture);
            }
        }

        internal static string EndStyle_ArrowTowardsApex {
            get {
                return ResourceManager.GetString("EndStyle_ArrowTowardsApex", resourceCulture);
            }
        }

        internal static string EndStyle_BothArrow {
            get {
                return ResourceManager.GetString("EndStyle_BothArrow", resourceCulture);
            }
        }

        internal static string EndStyle_BothCircle {
            get {
                return ResourceManager.GetString("EndStyle_BothCircle", resourceCulture);
            }
        }

        internal static string EndStyle_BothSolidCircle {
            get {
                return ResourceManager.GetString("EndStyle_BothSolidCircle", resourceCulture);
            }
        }

        internal static string EndStyle_BothT {
            get {
                return ResourceManager.GetString("EndStyle_BothT", resourceCulture);
            }
        }

        internal static string EndStyle_Default {
            get {
                return ResourceManager.GetString("EndStyle_Default", resourceCulture);
            }
        }

        internal static string EndStyle_LeftArrow {
            get {
                return ResourceManager.GetString("EndStyle_LeftArrow", resourceCulture);
            }
        }

        internal static string EndStyle_LeftCircle {
            get {
                return ResourceManager.GetString("EndStyle_LeftCircle", resourceCulture);
            }
        }

        internal static string EndStyle_LeftSolidCircle {
            get {
                return ResourceManager.GetString("EndStyle_LeftSolidCircle", resourceCulture);
            }
        }

        internal static string EndStyle_NoEndSymbol {
            get {
                return ResourceManager.GetString("EndStyle_NoEndSymbol", resourceCulture);
            }
        }

        internal static string EndStyle_RightArrow {
            get {
                return ResourceManager.GetString("EndStyle_RightArrow", resourceCulture);
            }
        }

        internal static string EndStyle_RightCircle {
            get {
                return ResourceManager.GetString("EndStyle_RightCircle", resourceCulture);
            }
        }

        internal static string EndStyle_RightSolidCircle {
            get {
                return ResourceManager.GetString("EndStyle_RightSolidCircle", resourceCulture);
            }
        }

        internal static string EntityTranslationsViewModel_BrokenRulesHeading {
            get {
                return ResourceManager.GetString("EntityTranslationsViewModel_BrokenRulesHeading", resourceCulture);
            }
        }

        internal static string EntityTranslationsViewModel_ConflictingNamesError {
            get {
                return ResourceManager.GetString("EntityTranslationsViewModel_ConflictingNamesError", resourceCulture);
            }
        }

        internal static string EntityTranslationsViewModel_EntityTypeNameConflictsToolTip {
            get {
                return ResourceManager.GetString("EntityTranslationsViewModel_EntityTypeNameConflictsToolTip", resourceCulture);
            }
        }

        internal static string EntityTranslationsViewModel_LanguageNameConflictsToolTip {
            get {
                return ResourceManager.GetString("EntityTranslationsViewModel_LanguageNameConflictsToolTip", resourceCulture);
            }
        }

        internal static string EntityVisibility_BrokenRulesTitle {
            get {
                return ResourceManager.GetString("EntityVisibility_BrokenRulesTitle", resourceCulture);
            }
        }

        internal static string ErrorMessageHelper_InnerExceptionLine {
            get {
                return ResourceManager.GetString("ErrorMessageHelper_InnerExceptionLine", resourceCulture);
            }
        }

        internal static string ErrorsFrame_SummaryTextMultipleFormat {
            get {
                return ResourceManager.GetString("ErrorsFrame_SummaryTextMultipleFormat", resourceCulture);
            }
        }

        internal static string ErrorsFrame_SummaryTextSingle {
            get {
                return ResourceManager.GetString("ErrorsFrame_SummaryTextSingle", resourceCulture);
            }
        }

        internal static string Export_Include_OwnerSpecificSettings {
            get {
                return ResourceManager.GetString("Export_Include_OwnerSpecificSettings", resourceCulture);
            }
        }

        internal static string ExportHelper_ExportConfirmationTitle {
            get {
                return ResourceManager.GetString("ExportHelper_ExportConfirmationTitle", resourceCulture);
            }
        }

        internal static string ExportHelper_SuccessMessage {
            get {
                return ResourceManager.GetString("ExportHelper_SuccessMessage", resourceCulture);
            }
        }

        internal static string ExportTranslation_MustSelectLanguage {
            get {
                return ResourceManager.GetString("ExportTranslation_MustSelectLanguage", resourceCulture);
            }
        }

        internal static string ExpressionEditor_AggregateFunctionsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_AggregateFunctionsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_AggregateFunctionsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_AggregateFunctionsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_AllStaticClasses_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_AllStaticClasses_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_AllStaticClasses_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_AllStaticClasses_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ClassInstancesNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ClassInstancesNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ClassInstancesNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ClassInstancesNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_CodeNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_CodeNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_CodeNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_CodeNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ConstantsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_ConstantsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_ConstantsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_ConstantsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FavouriteClasses_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_FavouriteClasses_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FavouriteClasses_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_FavouriteClasses_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FieldNotFunction {
            get {
                return ResourceManager.GetString("ExpressionEditor_FieldNotFunction", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FieldRequired {
            get {
                return ResourceManager.GetString("ExpressionEditor_FieldRequired", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FieldsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_FieldsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FieldsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_FieldsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FlowDocument_ErrorMesssagesTitle {
            get {
                return ResourceManager.GetString("ExpressionEditor_FlowDocument_ErrorMesssagesTitle", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FlowDocument_HasUiContainers {
            get {
                return ResourceManager.GetString("ExpressionEditor_FlowDocument_HasUiContainers", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FlowDocument_HasUnsupported {
            get {
                return ResourceManager.GetString("ExpressionEditor_FlowDocument_HasUnsupported", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FlowDocument_InvalidXaml {
            get {
                return ResourceManager.GetString("ExpressionEditor_FlowDocument_InvalidXaml", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FunctionsNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_FunctionsNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_FunctionsNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_FunctionsNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_GlobalNode_Description {
            get {
                return ResourceManager.GetString("ExpressionEditor_GlobalNode_Description", resourceCulture);
            }
        }

        internal static string ExpressionEditor_GlobalNode_DisplayName {
            get {
                return ResourceManager.GetString("ExpressionEditor_GlobalNode_DisplayName", resourceCulture);
            }
        }

        internal static string ExpressionEditor_MaskedSharedParameterTooltipFormat {
            get {
                return ResourceManager.GetString("ExpressionEditor_MaskedSharedParameterTooltipFormat", resourceCulture);
            }
        }

        internal static string ExpressionEditor_MethodDescriptionFormat {
            get {
                return ResourceManager.GetString("ExpressionEditor_MethodDescriptionFormat", resourceCulture);
            }
        }

        internal static string ExpressionEditor_MethodParameters {
            get {
                return ResourceManager.GetString("ExpressionEditor_MethodParameters", resourceCulture);
            }
        }
    }
}
