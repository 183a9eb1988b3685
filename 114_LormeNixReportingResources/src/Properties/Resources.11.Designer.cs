namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string DesignerModel_PropertyName_ModulesClasses {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ModulesClasses", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_MultilineEdit {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_MultilineEdit", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Name {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Name", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_NamedStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_NamedStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_NameFilter {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_NameFilter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_NestedRowsBehaviour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_NestedRowsBehaviour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_NoMarker {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_NoMarker", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_NoRows {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_NoRows", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Offset {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Offset", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Padding {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Padding", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PaddingBottom {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PaddingBottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PaddingLeft {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PaddingLeft", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PaddingRight {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PaddingRight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PaddingTop {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PaddingTop", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageBreakAtEnd {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageBreakAtEnd", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageBreakAtStart {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageBreakAtStart", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageFooter {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageFooter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageHeader {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageHeader", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageHeight {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageHeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageMargins {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageMargins", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageSize {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PageWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PageWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Palette {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Palette", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PanelSizeMode {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PanelSizeMode", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Parameters {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Parameters", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ParameterValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ParameterValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ParentGroup {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ParentGroup", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ParentRequiredContext {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ParentRequiredContext", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PieChartFixedSize {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PieChartFixedSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PieChartZero {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PieChartZero", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PieSliceSize {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PieSliceSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PlotType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PlotType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PointWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PointWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Position {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Position", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PrerequisiteCommand {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PrerequisiteCommand", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PrimaryContextType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PrimaryContextType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PrintOnFirstPage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PrintOnFirstPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PrintOnLastPage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PrintOnLastPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Prompt {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Prompt", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_PromptWhenEmpty {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_PromptWhenEmpty", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatContentInCsv {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatContentInCsv", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatCount {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatCount", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatFooterOnNewPage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatFooterOnNewPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatHeaderOnNewPage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatHeaderOnNewPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatHeight {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatHeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RepeatWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RepeatWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ReportCategories {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ReportCategories", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ReportSettingDefinitions {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ReportSettingDefinitions", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RequeryOnUse {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RequeryOnUse", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ResultSet {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ResultSet", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ReturnDistinctValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ReturnDistinctValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RightPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RightPageMargin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Rotation {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Rotation", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RowGrouping {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RowGrouping", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_RowKey {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_RowKey", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SaveToDataSet {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SaveToDataSet", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SecondaryContextType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SecondaryContextType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SelectedStandardValueKey {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SelectedStandardValueKey", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SelectFromValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SelectFromValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Setting_ControllingSettingSetState {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Setting_ControllingSettingSetState", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Setting_IsMultivalue {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Setting_IsMultivalue", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SettingAndParameterMode {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SettingAndParameterMode", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Settings {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Settings", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SettingsDisplayName {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SettingsDisplayName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ShowGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ShowGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ShowMajorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ShowMajorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ShowMinorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ShowMinorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ShowToolTips {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ShowToolTips", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ShowToolTipsX {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ShowToolTipsX", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Size {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Size", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Sizing {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Sizing", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SortExpression {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SortExpression", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Sorting", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SortOrder {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SortOrder", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Source {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Source", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_StackingDirection {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_StackingDirection", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_StandardSelectFromValuesName {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_StandardSelectFromValuesName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_StateSource {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_StateSource", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Style {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Style", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SubReport {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SubReport", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SubType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SubType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_SuppressReportsElement {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_SuppressReportsElement", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TargetRegion {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TargetRegion", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextAlign {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextAlign", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextDecoration {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextDecoration", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextDirection {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextDirection", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextRotation {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextRotation", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextSplitBehaviour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextSplitBehaviour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TextTrimming {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TextTrimming", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Timeout {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Timeout", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Title {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Title", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ToolTip {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ToolTip", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ToolTipsXFormat {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ToolTipsXFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ToolTipsYFormat {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ToolTipsYFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Top {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Top", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TopPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TopPageMargin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Translations {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Translations", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TreatMissingFieldsAsWarnings {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TreatMissingFieldsAsWarnings", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Type {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Type", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_TypeNameText {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_TypeNameText", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_UseDefaultIfHidden {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_UseDefaultIfHidden", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_UseStandardSelectFromValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_UseStandardSelectFromValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_UseWindowsSelectMode {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_UseWindowsSelectMode", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Value {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Value", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueAxis {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueAxis", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueExpression {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueExpression", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueField {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueField", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueName {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Values {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Values", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueSourceType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueSourceType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValuesSourceType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValuesSourceType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ValueType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ValueType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_VerticalAlign {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_VerticalAlign", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Visible {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Visible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Watermark {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Watermark", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Width {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Width", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_WindowFileTypes {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_WindowFileTypes", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_WindowTitle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_WindowTitle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_WritingMode {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_WritingMode", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_XValue {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_XValue", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_YAxis {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_YAxis", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_YValue {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_YValue", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ZIndex {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ZIndex", resourceCulture);
            }
        }
        
        internal static string DesignerModel_ReportBlockTitleFormat {
            get {
                return ResourceManager.GetString("DesignerModel_ReportBlockTitleFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_ScalingPanelSizeMode_FitToContent {
            get {
                return ResourceManager.GetString("DesignerModel_ScalingPanelSizeMode_FitToContent", resourceCulture);
            }
        }
        
        internal static string DesignerModel_ScalingPanelSizeMode_ScaleContent {
            get {
                return ResourceManager.GetString("DesignerModel_ScalingPanelSizeMode_ScaleContent", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingAndParameterMode_Extended {
            get {
                return ResourceManager.GetString("DesignerModel_SettingAndParameterMode_Extended", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingAndParameterMode_Legacy {
            get {
                return ResourceManager.GetString("DesignerModel_SettingAndParameterMode_Legacy", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Boolean {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Boolean", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Color {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Color", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_DataProvider {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_DataProvider", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_DateTime {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_DateTime", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Font {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Font", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Integer {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Integer", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Length {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Length", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_Real {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_Real", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_RSize {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_RSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SettingValueType_String {
            get {
                return ResourceManager.GetString("DesignerModel_SettingValueType_String", resourceCulture);
            }
        }
        
        internal static string DesignerModel_StackPanelDirectionEnum_Horizontal {
            get {
                return ResourceManager.GetString("DesignerModel_StackPanelDirectionEnum_Horizontal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_StackPanelDirectionEnum_Unknown {
            get {
                return ResourceManager.GetString("DesignerModel_StackPanelDirectionEnum_Unknown", resourceCulture);
            }
        }
        
        internal static string DesignerModel_StackPanelDirectionEnum_Vertical {
            get {
                return ResourceManager.GetString("DesignerModel_StackPanelDirectionEnum_Vertical", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubreportParameters_Defined {
            get {
                return ResourceManager.GetString("DesignerModel_SubreportParameters_Defined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubreportParameters_None {
            get {
                return ResourceManager.GetString("DesignerModel_SubreportParameters_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubreportParameters_OneDefined {
            get {
                return ResourceManager.GetString("DesignerModel_SubreportParameters_OneDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubreportTitle {
            get {
                return ResourceManager.GetString("DesignerModel_SubreportTitle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubtotalPositionEnum_After {
            get {
                return ResourceManager.GetString("DesignerModel_SubtotalPositionEnum_After", resourceCulture);
            }
        }
        
        internal static string DesignerModel_SubtotalPositionEnum_Before {
            get {
                return ResourceManager.GetString("DesignerModel_SubtotalPositionEnum_Before", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TargetRegion_AnyRegion {
            get {
                return ResourceManager.GetString("DesignerModel_TargetRegion_AnyRegion", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TargetRegion_Body {
            get {
                return ResourceManager.GetString("DesignerModel_TargetRegion_Body", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TargetRegion_PageFooter {
            get {
                return ResourceManager.GetString("DesignerModel_TargetRegion_PageFooter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TargetRegion_PageHeader {
            get {
                return ResourceManager.GetString("DesignerModel_TargetRegion_PageHeader", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextAlign_Center {
            get {
                return ResourceManager.GetString("DesignerModel_TextAlign_Center", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextAlign_General {
            get {
                return ResourceManager.GetString("DesignerModel_TextAlign_General", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextAlign_Left {
            get {
                return ResourceManager.GetString("DesignerModel_TextAlign_Left", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextAlign_Right {
            get {
                return ResourceManager.GetString("DesignerModel_TextAlign_Right", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextDecorationEnum_LineThrough {
            get {
                return ResourceManager.GetString("DesignerModel_TextDecorationEnum_LineThrough", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextDecorationEnum_None {
            get {
                return ResourceManager.GetString("DesignerModel_TextDecorationEnum_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextDecorationEnum_Overline {
            get {
                return ResourceManager.GetString("DesignerModel_TextDecorationEnum_Overline", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextDecorationEnum_Underline {
            get {
                return ResourceManager.GetString("DesignerModel_TextDecorationEnum_Underline", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextSplitBehaviour_AtEndOfCurrentPage {
            get {
                return ResourceManager.GetString("DesignerModel_TextSplitBehaviour_AtEndOfCurrentPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextSplitBehaviour_AtEndOfFullPage {
            get {
                return ResourceManager.GetString("DesignerModel_TextSplitBehaviour_AtEndOfFullPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextSplitBehaviour_NoSplit {
            get {
                return ResourceManager.GetString("DesignerModel_TextSplitBehaviour_NoSplit", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextTrimming_ByCharacter {
            get {
                return ResourceManager.GetString("DesignerModel_TextTrimming_ByCharacter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextTrimming_ByWord {
            get {
                return ResourceManager.GetString("DesignerModel_TextTrimming_ByWord", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TextTrimming_None {
            get {
                return ResourceManager.GetString("DesignerModel_TextTrimming_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_TrueText {
            get {
                return ResourceManager.GetString("DesignerModel_TrueText", resourceCulture);
            }
        }
        
        internal static string DesignerModel_VerticalAlignEnum_Bottom {
            get {
                return ResourceManager.GetString("DesignerModel_VerticalAlignEnum_Bottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_VerticalAlignEnum_Middle {
            get {
                return ResourceManager.GetString("DesignerModel_VerticalAlignEnum_Middle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_VerticalAlignEnum_Top {
            get {
                return ResourceManager.GetString("DesignerModel_VerticalAlignEnum_Top", resourceCulture);
            }
        }
    }
}
