namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string DesignerModel_ImageTextExternal {
            get {
                return ResourceManager.GetString("DesignerModel_ImageTextExternal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_ImageTextShared {
            get {
                return ResourceManager.GetString("DesignerModel_ImageTextShared", resourceCulture);
            }
        }
        
        internal static string DesignerModel_ImageTextUnknown {
            get {
                return ResourceManager.GetString("DesignerModel_ImageTextUnknown", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayouDesignItem_Description_Background {
            get {
                return ResourceManager.GetString("DesignerModel_LayouDesignItem_Description_Background", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayouDesignItem_Description_Border {
            get {
                return ResourceManager.GetString("DesignerModel_LayouDesignItem_Description_Border", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayouDesignItem_Description_Padding {
            get {
                return ResourceManager.GetString("DesignerModel_LayouDesignItem_Description_Padding", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_Bookmark {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_Bookmark", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_Border {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_Border", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_ColumnSpan {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_ColumnSpan", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_DataElementName {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_DataElementName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_DataElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_DataElementOutput", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_DesignAction {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_DesignAction", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_Location {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_Location", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_MinSpaceInColumn {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_MinSpaceInColumn", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_MinSpaceOnPage {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_MinSpaceOnPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_Name {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_Name", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_NamedStyle {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_NamedStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_ToolTip {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_ToolTip", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_Visibility {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_Visibility", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LayoutDesignItem_Description_ZIndex {
            get {
                return ResourceManager.GetString("DesignerModel_LayoutDesignItem_Description_ZIndex", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendLayoutEnum_Column {
            get {
                return ResourceManager.GetString("DesignerModel_LegendLayoutEnum_Column", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendLayoutEnum_Row {
            get {
                return ResourceManager.GetString("DesignerModel_LegendLayoutEnum_Row", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendLayoutEnum_Table {
            get {
                return ResourceManager.GetString("DesignerModel_LegendLayoutEnum_Table", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_BottomCenter {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_BottomCenter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_BottomLeft {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_BottomLeft", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_BottomRight {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_BottomRight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_LeftBottom {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_LeftBottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_LeftCenter {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_LeftCenter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_LeftTop {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_LeftTop", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_RightBottom {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_RightBottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_RightCenter {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_RightCenter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_RightTop {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_RightTop", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_TopCenter {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_TopCenter", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_TopLeft {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_TopLeft", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LegendPosition_TopRight {
            get {
                return ResourceManager.GetString("DesignerModel_LegendPosition_TopRight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineBreakBehaviour_Keep {
            get {
                return ResourceManager.GetString("DesignerModel_LineBreakBehaviour_Keep", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineBreakBehaviour_Remove {
            get {
                return ResourceManager.GetString("DesignerModel_LineBreakBehaviour_Remove", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineBreakBehaviour_Replace {
            get {
                return ResourceManager.GetString("DesignerModel_LineBreakBehaviour_Replace", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineTypeEnum_BottomToTop {
            get {
                return ResourceManager.GetString("DesignerModel_LineTypeEnum_BottomToTop", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineTypeEnum_Horizontal {
            get {
                return ResourceManager.GetString("DesignerModel_LineTypeEnum_Horizontal", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineTypeEnum_TopToBottom {
            get {
                return ResourceManager.GetString("DesignerModel_LineTypeEnum_TopToBottom", resourceCulture);
            }
        }
        
        internal static string DesignerModel_LineTypeEnum_Vertical {
            get {
                return ResourceManager.GetString("DesignerModel_LineTypeEnum_Vertical", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_CreateInsertItemError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_CreateInsertItemError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_DeleteFailedError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_DeleteFailedError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_InsertFailedError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_InsertFailedError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_MatrixRowColumnsErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_MatrixRowColumnsErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_NameInUseErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_NameInUseErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_NoMergeablePropertiesError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_NoMergeablePropertiesError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_StaticColumnGroupingDeleteError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_StaticColumnGroupingDeleteError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_StaticRowGroupingDeleteError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_StaticRowGroupingDeleteError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_TableRowColumnsErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_TableRowColumnsErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_TableRowNoTableError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_TableRowNoTableError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_TargetNotFoundError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_TargetNotFoundError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_UndoRedoError {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_UndoRedoError", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_UnknownChildDeleteErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_UnknownChildDeleteErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_UnknownChildDeleteNoParentNameErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_UnknownChildDeleteNoParentNameErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_UnknownChildInsertErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_UnknownChildInsertErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_Merge_UnknownChildInsertNoParentNameErrorFormat {
            get {
                return ResourceManager.GetString("DesignerModel_Merge_UnknownChildInsertNoParentNameErrorFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_MissingTableCells_RepairFailedMessage {
            get {
                return ResourceManager.GetString("DesignerModel_MissingTableCells_RepairFailedMessage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_MissingTableCells_RepairMessageFormat {
            get {
                return ResourceManager.GetString("DesignerModel_MissingTableCells_RepairMessageFormat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NestedRowsBehaviour_AllDataSetRows {
            get {
                return ResourceManager.GetString("DesignerModel_NestedRowsBehaviour_AllDataSetRows", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NestedRowsBehaviour_ParentDataRegionRow {
            get {
                return ResourceManager.GetString("DesignerModel_NestedRowsBehaviour_ParentDataRegionRow", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NestedRowsBehaviour_ParentDataRegionRows {
            get {
                return ResourceManager.GetString("DesignerModel_NestedRowsBehaviour_ParentDataRegionRows", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NewEmbeddedValueListName {
            get {
                return ResourceManager.GetString("DesignerModel_NewEmbeddedValueListName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NewParameterName {
            get {
                return ResourceManager.GetString("DesignerModel_NewParameterName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_NullText {
            get {
                return ResourceManager.GetString("DesignerModel_NullText", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PieChartZeroPositionEnum_NineOClock {
            get {
                return ResourceManager.GetString("DesignerModel_PieChartZeroPositionEnum_NineOClock", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PieChartZeroPositionEnum_SixOClock {
            get {
                return ResourceManager.GetString("DesignerModel_PieChartZeroPositionEnum_SixOClock", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PieChartZeroPositionEnum_ThreeOClock {
            get {
                return ResourceManager.GetString("DesignerModel_PieChartZeroPositionEnum_ThreeOClock", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PieChartZeroPositionEnum_TwelveOClock {
            get {
                return ResourceManager.GetString("DesignerModel_PieChartZeroPositionEnum_TwelveOClock", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_AfterPrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_AfterPrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_AfterRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_AfterRowPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_BeforeDetailsPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_BeforeDetailsPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_BeforePrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_BeforePrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_BeforeRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_BeforeRowPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValue_Name_PrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValue_Name_PrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValues_Many {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValues_Many", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValues_None {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValues_None", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PrecalculatedValues_One {
            get {
                return ResourceManager.GetString("DesignerModel_PrecalculatedValues_One", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ActivePreviewValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ActivePreviewValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AfterPrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AfterPrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AfterRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AfterRowPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Alignment {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Alignment", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AllowBlank {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AllowBlank", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AllowedContextTypes {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AllowedContextTypes", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AllowEdit {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AllowEdit", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AllowedParentContextTypes {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AllowedParentContextTypes", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AlwaysLoadData {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AlwaysLoadData", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Angle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Angle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Appearance {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Appearance", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Author {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Author", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AutoFitText {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AutoFitText", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisCanOmit {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisCanOmit", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisCrossAt {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisCrossAt", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisInterlaced {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisInterlaced", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisLogScale {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisLogScale", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMajorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMajorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMajorInterval {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMajorInterval", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMajorTickMarks {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMajorTickMarks", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMargin {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMargin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMax {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMax", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMin {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMinorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMinorGridLines", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMinorInterval {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMinorInterval", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMinorTickMarks {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMinorTickMarks", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisMonth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisMonth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisReverse {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisReverse", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisScalar {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisScalar", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisTitle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisTitle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_AxisTitle2 {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_AxisTitle2", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Background {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Background", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundColor {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundColor", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundColor_Comparison {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundColor_Comparison", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundGradientEndColor {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundGradientEndColor", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundGradientType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundGradientType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundImage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundImage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BackgroundRepeat {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BackgroundRepeat", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BarLength {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BarLength", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BeforeDetailsPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BeforeDetailsPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BeforePrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BeforePrecalculatedValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BeforeRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BeforeRowPrecalcValues", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockCategories {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockCategories", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockContextType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockContextType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockHeight {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockHeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockImage {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockImage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockType {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockType", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BlockWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BlockWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Body {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Body", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BodyColumns {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BodyColumns", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BodyColumnSpacing {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BodyColumnSpacing", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BodyHeight {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BodyHeight", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Bookmark {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Bookmark", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Border {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Border", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderBottomColour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderBottomColour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderBottomStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderBottomStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderBottomWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderBottomWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderColor {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderColor", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderDefaultColour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderDefaultColour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderDefaultStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderDefaultStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderDefaultWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderDefaultWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderLeftColour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderLeftColour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderLeftStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderLeftStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderLeftWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderLeftWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderRightColour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderRightColour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderRightStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderRightStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderRightWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderRightWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderTopColour {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderTopColour", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderTopStyle {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderTopStyle", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderTopWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderTopWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BorderWidth {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BorderWidth", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BottomPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BottomPageMargin", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_BubbleSize {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_BubbleSize", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_CanGrow {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_CanGrow", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_CanShrink {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_CanShrink", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Caption {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Caption", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_Category {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_Category", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_CategoryAxis {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_CategoryAxis", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ChartData {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ChartData", resourceCulture);
            }
        }
        
        internal static string DesignerModel_PropertyName_ChartElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_PropertyName_ChartElementOutput", resourceCulture);
            }
        }
    }
}
