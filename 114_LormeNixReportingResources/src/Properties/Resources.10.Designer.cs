namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string DesignerModel_PropertyName_ChartExpressionValue {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartExpressionValue", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartExpressionValue2 {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartExpressionValue2", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartExpressionValue3 {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartExpressionValue3", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartGridLinesColor {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartGridLinesColor", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartGridLinesLineStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartGridLinesLineStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartGridLinesWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartGridLinesWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemBorderColour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemBorderColour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemBorderLineStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemBorderLineStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemBorderWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemBorderWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemInterCategoryGap {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemInterCategoryGap", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemInterSeriesGap {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemInterSeriesGap", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemSpaceAfter {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemSpaceAfter", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartItemSpaceBefore {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartItemSpaceBefore", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartLabel {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartLabel", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ChartTitle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ChartTitle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ClassName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ClassName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CodeModule {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CodeModule", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Color {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Color", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Color_Comparison {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Color_Comparison", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Colour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Colour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ColourExpression {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ColourExpression", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ColumnFirstPageTopOffset {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ColumnFirstPageTopOffset", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ColumnHeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ColumnHeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Columns {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Columns", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ColumnSpan {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ColumnSpan", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ColumnWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ColumnWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CommandConfiguration {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CommandConfiguration", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CommandName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CommandName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CommandText {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CommandText", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ConfigurationString {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ConfigurationString", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ConnectString {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ConnectString", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ControllingSettingName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ControllingSettingName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ControllingSettingSetState {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ControllingSettingSetState", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CornerOffset {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CornerOffset", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CornerStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CornerStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CriType {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CriType", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CustomPalette {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CustomPalette", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_CustomReportItemSettings {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_CustomReportItemSettings", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataCollectionName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataCollectionName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataElementName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataElementName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataElementOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataElementOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataElementStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataElementStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataInstanceElementOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataInstanceElementOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataInstanceName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataInstanceName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataProvider {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataProvider", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataProviderName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataProviderName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataProviderSetting {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataProviderSetting", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataProviderSettingConfiguration {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataProviderSettingConfiguration", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataSchema {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataSchema", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataSetDefinitions {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataSetDefinitions", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataSetName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataSetName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataSourceDefinitions {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataSourceDefinitions", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataSourceName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataSourceName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataTransform {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataTransform", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataType {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataType", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataTypeCode {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataTypeCode", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataValue {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataValue", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataValue2 {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataValue2", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DataValue3 {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DataValue3", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DefaultValue {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DefaultValue", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DefaultXmlFileExtension {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DefaultXmlFileExtension", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Description {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Description", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignAction {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignAction", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignCode {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignCode", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignCodeModules {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignCodeModules", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignParameterValue_Label {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignParameterValue_Label", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignReportParameters {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignReportParameters", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DesignReportSettingDefinition_DisplayName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DesignReportSettingDefinition_DisplayName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DetailDataCollectionName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DetailDataCollectionName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DetailDataElementName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DetailDataElementName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DetailDataElementOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DetailDataElementOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Direction {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Direction", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DisableIfControllingSettingIsSet {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DisableIfControllingSettingIsSet", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DiscardTextActivePreviewChanges {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DiscardTextActivePreviewChanges", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DisplayName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DisplayName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DisplayTrailingSpaces {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DisplayTrailingSpaces", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DisplayWholeTiles {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DisplayWholeTiles", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DoNotOverwrite {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DoNotOverwrite", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DoughnutSliceSize {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DoughnutSliceSize", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DP {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DP", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DynamicBottomPageMargin {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DynamicBottomPageMargin", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DynamicHeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DynamicHeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DynamicLeftPageMargin {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DynamicLeftPageMargin", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DynamicRightPageMargin {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DynamicRightPageMargin", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_DynamicTopPageMargin {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_DynamicTopPageMargin", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_EmbeddedImages {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_EmbeddedImages", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_EmbeddedListName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_EmbeddedListName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_EmbeddedValueLists {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_EmbeddedValueLists", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ExcludeItemsNotOnFirstPage {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ExcludeItemsNotOnFirstPage", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Field {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Field", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FilterExpression {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FilterExpression", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FilterOperator {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FilterOperator", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Filters {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Filters", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FilterValueExpression {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FilterValueExpression", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FlowDirection {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FlowDirection", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Folder {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Folder", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FontFamily {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FontFamily", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FontSize {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FontSize", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FontStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FontStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_FontWeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_FontWeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ForExternalFiltering {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ForExternalFiltering", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Format {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Format", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Group {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Group", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_GroupExpression {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_GroupExpression", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Grouping {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Grouping", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Height {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Height", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Hidden {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Hidden", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_HideDuplicates {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_HideDuplicates", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_HideIfControllingSettingIsSet {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_HideIfControllingSettingIsSet", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Image {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Image", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ImageAlignment {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ImageAlignment", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ImageData {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ImageData", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ImagePath {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ImagePath", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ImageSourceType {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ImageSourceType", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IndentLevel {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IndentLevel", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_InputRequired {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_InputRequired", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_InsidePlotArea {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_InsidePlotArea", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_InstanceName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_InstanceName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_InterColumnGap {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_InterColumnGap", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsAllowedForEmailOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsAllowedForEmailOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsAllowedForFileOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsAllowedForFileOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsAllowedForPrinterOutput {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsAllowedForPrinterOutput", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsMultiLine {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsMultiLine", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsMultiValue {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsMultiValue", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsNullable {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsNullable", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsPublic {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsPublic", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsSecured {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsSecured", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsSubtotalVisible {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsSubtotalVisible", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_IsUsedInQuery {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_IsUsedInQuery", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_KeepTogether {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_KeepTogether", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Label {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Label", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LabelAppearance {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LabelAppearance", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LabelField {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LabelField", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LabelVisible {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LabelVisible", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LastColumnHoldBack {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LastColumnHoldBack", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Layout {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Layout", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Left {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Left", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LeftPageMargin {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LeftPageMargin", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Legend {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Legend", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineBreakBehaviour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineBreakBehaviour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineColour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineColour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineHeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineHeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineSize {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineSize", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineType {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineType", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LineWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LineWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ListGrouping {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ListGrouping", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_ListName {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_ListName", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_LocalStyles {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_LocalStyles", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_Location {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_Location", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MajorGridLineColour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MajorGridLineColour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MajorGridLineStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MajorGridLineStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MajorGridLineWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MajorGridLineWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MaximumAllowedHeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MaximumAllowedHeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MaximumFontSize {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MaximumFontSize", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MergeTransactions {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MergeTransactions", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MIMEType {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MIMEType", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinimumAllowedHeight {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinimumAllowedHeight", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinimumAllowedWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinimumAllowedWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinimumFontSize {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinimumFontSize", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinorGridLineColour {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinorGridLineColour", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinorGridLineStyle {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinorGridLineStyle", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinorGridLineWidth {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinorGridLineWidth", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinSpaceInColumn {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinSpaceInColumn", resourceCulture); }
        }

        internal static string DesignerModel_PropertyName_MinSpaceOnPage {
            get { return ResourceManager.GetString("DesignerModel_PropertyName_MinSpaceOnPage", resourceCulture); }
        }
    }
}
