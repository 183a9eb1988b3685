namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string DesignerModel_DataContextType_Trip {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Trip", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataContextType_Truss {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Truss", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataContextType_Wall {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Wall", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataContextType_WoodWall {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_WoodWall", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementOutputEnum_Auto {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementOutputEnum_Auto", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementOutputEnum_ContentsOnly {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementOutputEnum_ContentsOnly", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementOutputEnum_NoOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementOutputEnum_NoOutput", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementOutputEnum_Output {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementOutputEnum_Output", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementStyleEnum_AttributeNormal {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementStyleEnum_AttributeNormal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementStyleEnum_Auto {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementStyleEnum_Auto", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementStyleEnum_ElementNormal {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementStyleEnum_ElementNormal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataElementStyleEnum_ElementValue {
            get {
                return ResourceManager.GetString("DesignerModel_DataElementStyleEnum_ElementValue", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataInstanceElementOutputEnum_NoOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DataInstanceElementOutputEnum_NoOutput", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataInstanceElementOutputEnum_Output {
            get {
                return ResourceManager.GetString("DesignerModel_DataInstanceElementOutputEnum_Output", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Auto {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Auto", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Bottom {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Bottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_BottomLeft {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_BottomLeft", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_BottomRight {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_BottomRight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Center {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Center", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Left {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Left", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Outside {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Outside", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Right {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Right", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_Top {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_Top", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_TopLeft {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_TopLeft", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DataLabelPositionEnum_TopRight {
            get {
                return ResourceManager.GetString("DesignerModel_DataLabelPositionEnum_TopRight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAction_BookmarkLink {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAction_BookmarkLink", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAction_DrillThrough {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAction_DrillThrough", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAction_Hyperlink {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAction_Hyperlink", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAction_None {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAction_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignActivePreviewValues_DataSetValuesDefinedFormat {
            get {
                return ResourceManager.GetString("DesignerModel_DesignActivePreviewValues_DataSetValuesDefinedFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignActivePreviewValues_EmbeddedValueListDefinedFormat {
            get {
                return ResourceManager.GetString("DesignerModel_DesignActivePreviewValues_EmbeddedValueListDefinedFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignActivePreviewValues_InternalDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignActivePreviewValues_InternalDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignActivePreviewValues_NoneDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignActivePreviewValues_NoneDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignActivePreviewValues_StandardValueListDefinedFormat {
            get {
                return ResourceManager.GetString("DesignerModel_DesignActivePreviewValues_StandardValueListDefinedFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_Color {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_Color", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_Direction {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_Direction", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_FontFamily {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_FontFamily", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_FontSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_FontSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_FontStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_FontStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_FontWeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_FontWeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_Format {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_Format", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_TextAlign {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_TextAlign", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_TextDecoration {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_TextDecoration", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_VerticalAlign {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_VerticalAlign", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAppearance_Description_WritingMode {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAppearance_Description_WritingMode", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_CanOmit {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_CanOmit", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_CrossAt {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_CrossAt", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Interlaced {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Interlaced", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_LogScale {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_LogScale", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MajorGridLineStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MajorGridLineStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MajorGridLineWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MajorGridLineWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MajorInterval {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MajorInterval", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MajorTickMarks {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MajorTickMarks", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Margin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Margin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Max {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Max", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Min {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Min", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MinorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MinorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MinorInterval {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MinorInterval", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_MinorTickMarks {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_MinorTickMarks", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Month {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Month", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Reverse {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Reverse", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Rotation {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Rotation", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Scalar {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Scalar", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_ShowMajorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_ShowMajorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Description_Visible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Description_Visible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_DesignName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Hidden {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Hidden", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_LabelCategories {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_LabelCategories", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_LabelValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_LabelValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignAxis_Visible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignAxis_Visible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBackground_Description_BackgroundColor {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBackground_Description_BackgroundColor", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBackground_Description_BackgroundGradientEndColor {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBackground_Description_BackgroundGradientEndColor", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBackground_Description_BackgroundGradientType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBackground_Description_BackgroundGradientType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBody_Description_BodyColumnFirstPageTopOffset {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBody_Description_BodyColumnFirstPageTopOffset", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBody_Description_BodyColumns {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBody_Description_BodyColumns", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBody_Description_BodyColumnSpacing {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBody_Description_BodyColumnSpacing", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBody_Description_BodyColumnWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBody_Description_BodyColumnWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBody_Description_BodyHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBody_Description_BodyHeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignBorder_None {
            get {
                return ResourceManager.GetString("DesignerModel_DesignBorder_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_ChartData {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_ChartData", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_ChartElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_ChartElementOutput", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_CustomPalette {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_CustomPalette", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_Palette {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_Palette", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_SubType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_SubType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChart_Description_Type {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChart_Description_Type", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartData_DataValue2ErrorMessage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartData_DataValue2ErrorMessage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartData_DataValue3ErrorMessage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartData_DataValue3ErrorMessage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_ChartLabel {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_ChartLabel", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_Colour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_Colour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_DP {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_DP", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_LineSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_LineSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_NoMarker {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_NoMarker", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_PlotType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_PlotType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_Value {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_Value", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_Value2 {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_Value2", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_Value3 {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_Value3", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartExpression_Description_YAxis {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartExpression_Description_YAxis", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_Description_Color {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_Description_Color", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_Description_LineStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_Description_LineStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_Description_ShowGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_Description_ShowGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_Description_Width", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_ShowGridLinesHidden {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_ShowGridLinesHidden", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignChartGridLines_ShowGridLinesVisible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignChartGridLines_ShowGridLinesVisible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCode_Defined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCode_Defined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCode_Description_Source {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCode_Description_Source", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCode_NoneDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCode_NoneDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignColumnGrouping_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignColumnGrouping_Description_Height", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignColumnGrouping_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignColumnGrouping_DesignName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignColumnGrouping_DesignName_Static {
            get {
                return ResourceManager.GetString("DesignerModel_DesignColumnGrouping_DesignName_Static", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCorner_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCorner_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCorner_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCorner_DesignName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignCustomReportItem_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignCustomReportItem_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataLabel_Description_Offset {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataLabel_Description_Offset", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataLabel_Description_Position {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataLabel_Description_Position", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataLabel_Description_Rotation {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataLabel_Description_Rotation", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataLabel_Description_Value {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataLabel_Description_Value", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataLabel_Description_Visible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataLabel_Description_Visible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_AfterPrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_AfterPrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_BeforePrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_BeforePrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_DataSetName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_DataSetName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_Filters {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_Filters", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_KeepTogether {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_KeepTogether", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_NestedRowsBehaviour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_NestedRowsBehaviour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_NoRows {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_NoRows", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_PageBreakAtEnd {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_PageBreakAtEnd", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_PageBreakAtStart {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_PageBreakAtStart", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_RepeatContentInCsv {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_RepeatContentInCsv", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDataRegion_Description_RequeryOnUse {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDataRegion_Description_RequeryOnUse", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDetails_Description_BeforeDetailsPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDetails_Description_BeforeDetailsPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDetails_Description_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDetails_Description_Sorting", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicCategory_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicCategory_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicColumns_Description_Grouping {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicColumns_Description_Grouping", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicColumns_Description_IsSubtotalVisible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicColumns_Description_IsSubtotalVisible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicColumns_Description_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicColumns_Description_Sorting", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicRows_Description_Grouping {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicRows_Description_Grouping", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicRows_Description_IsSubtotalVisible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicRows_Description_IsSubtotalVisible", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicRows_Description_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicRows_Description_Sorting", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignDynamicSeries_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignDynamicSeries_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignEmbeddedValueLists_ListsDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignEmbeddedValueLists_ListsDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignEmbeddedValueLists_NoListsDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignEmbeddedValueLists_NoListsDefined", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_AND {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_AND", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_Between {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_Between", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_BottomN {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_BottomN", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_BottomPercent {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_BottomPercent", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_Equal {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_Equal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_GreaterThan {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_GreaterThan", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_GreaterThanOrEqual", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_In {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_In", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_LessThan {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_LessThan", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_LessThanOrEqual {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_LessThanOrEqual", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_Like {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_Like", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_NotEqual {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_NotEqual", resourceCulture);
            }
        }
    }
}
