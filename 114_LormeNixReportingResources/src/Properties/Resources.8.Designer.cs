namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

		internal static string DesignerModel_DesignFilters_FilterOperator_NotIn {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_NotIn", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_Regex {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_Regex", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_TopN {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_TopN", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFilters_FilterOperator_TopPercent {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_TopPercent", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignFilters_FilterOperator_Unknown {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFilters_FilterOperator_Unknown", resourceCulture);
            }
        }

        internal static string DesignerModel_DesignFlowList_Decription_Direction {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFlowList_Decription_Direction", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignFlowList_Decription_RepeatHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFlowList_Decription_RepeatHeight", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignFlowList_Decription_RepeatWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFlowList_Decription_RepeatWidth", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignFlowList_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFlowList_DefaultName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignFooter_Description_RepeatFooterOnNewPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignFooter_Description_RepeatFooterOnNewPage", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignGroupFooterRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGroupFooterRow_DesignName", resourceCulture);
            }
        }

        internal static string DesignerModel_DesignGroupHeaderRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGroupHeaderRow_DesignName", resourceCulture);
            }
        }

        internal static string DesignerModel_DesignGrouping_Description_DataCollectionName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_DataCollectionName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_Description_DataElementName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_DataElementName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_Description_DataElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_DataElementOutput", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_Description_Name {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_Name", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_Description_PageBreakAtEnd {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_PageBreakAtEnd", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_Description_PageBreakAtStart {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_Description_PageBreakAtStart", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignGrouping_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignGrouping_DefaultName", resourceCulture);
            }
        }

        internal static string DesignerModel_DesignHeader_Description_RepeatHeaderOnNewPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignHeader_Description_RepeatHeaderOnNewPage", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignImage_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignImage_Description_Alignment {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_Description_Alignment", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignImage_Description_MIMEType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_Description_MIMEType", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignImage_Description_Sizing {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_Description_Sizing", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignImage_Description_Source {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_Description_Source", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignImage_Description_Value {
            get {
                return ResourceManager.GetString("DesignerModel_DesignImage_Description_Value", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignItem_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignItem_DefaultName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_Description_InsidePlotArea {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_Description_InsidePlotArea", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_Description_Layout {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_Description_Layout", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_Description_Position {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_Description_Position", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_Description_Visible {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_Description_Visible", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_DesignName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLegend_SeriesName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLegend_SeriesName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLine_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLine_DefaultName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignLine_Description_Colour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLine_Description_Colour", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLine_Description_Style {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLine_Description_Style", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLine_Description_Type {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLine_Description_Type", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLine_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLine_Description_Width", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_DefaultName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_AfterRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_AfterRowPrecalcValues", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_BeforeRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_BeforeRowPrecalcValues", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_CanShrink {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_CanShrink", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_DataInstanceElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_DataInstanceElementOutput", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_DataInstanceName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_DataInstanceName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_GroupingSorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_GroupingSorting", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_RepeatCount {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_RepeatCount", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_Description_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_Description_Sorting", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_GroupingSorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_GroupingSorting", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignList_LabelName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignList_LabelName", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLocation_Description_Left {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLocation_Description_Left", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignLocation_Description_Top {
            get {
                return ResourceManager.GetString("DesignerModel_DesignLocation_Description_Top", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMatrix_DefaultGroupHeaderName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrix_DefaultGroupHeaderName", resourceCulture);
            }
        }
        
        internal static string DesignerModel_DesignMatrix_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrix_DefaultName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMatrixCell_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrixCell_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignMatrixColumn_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrixColumn_Description_Width", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMatrixColumn_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrixColumn_DesignName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMatrixRow_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrixRow_Description_Height", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMatrixRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMatrixRow_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignModulesClasses_NoModulesClassesDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignModulesClasses_NoModulesClassesDefined", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignMultiColumnPanel_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMultiColumnPanel_DefaultName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignMultiColumnPanel_Description_Columns {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMultiColumnPanel_Description_Columns", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignMultiColumnPanel_Description_InterColumnGap {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMultiColumnPanel_Description_InterColumnGap", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignMultiColumnPanel_Description_LastColumnHoldBack {
            get {
                return ResourceManager.GetString("DesignerModel_DesignMultiColumnPanel_Description_LastColumnHoldBack", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPadding_Description_PaddingBottom {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPadding_Description_PaddingBottom", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPadding_Description_PaddingLeft {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPadding_Description_PaddingLeft", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPadding_Description_PaddingRight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPadding_Description_PaddingRight", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPadding_Description_PaddingTop {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPadding_Description_PaddingTop", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageFooter_Description_DynamicHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_Description_DynamicHeight", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageFooter_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_Description_Height", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageFooter_Description_PrintOnFirstPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_Description_PrintOnFirstPage", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageFooter_Description_PrintOnLastPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_Description_PrintOnLastPage", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageFooter_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_DesignName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignPageFooter_PropertyName_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageFooter_PropertyName_Height", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_Description_Bookmark {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_Description_Bookmark", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_Description_DynamicHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_Description_DynamicHeight", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_Description_Height", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_Description_PrintOnFirstPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_Description_PrintOnFirstPage", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_Description_PrintOnLastPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_Description_PrintOnLastPage", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPageHeader_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_DesignName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignPageHeader_PropertyName_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPageHeader_PropertyName_Height", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPanel_Description_PageBreakAtEnd {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPanel_Description_PageBreakAtEnd", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPanel_Description_PageBreakAtStart {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPanel_Description_PageBreakAtStart", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotArea_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotArea_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemBorderColour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemBorderColour", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemBorderLineStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemBorderLineStyle", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemBorderWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemBorderWidth", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemInterCategoryGap {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemInterCategoryGap", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemInterSeriesGap {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemInterSeriesGap", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemSpaceAfter {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemSpaceAfter", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_ChartItemSpaceBefore {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_ChartItemSpaceBefore", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_PieChartFixedSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_PieChartFixedSize", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_Description_PieChartZero {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_Description_PieChartZero", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignPlotStyle_EmptyLable {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPlotStyle_EmptyLable", resourceCulture);
            }
        }

        internal static string DesignerModel_DesignPrerequisiteCommand_Defined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPrerequisiteCommand_Defined", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignPrerequisiteCommand_NoneDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignPrerequisiteCommand_NoneDefined", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignRectangle_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRectangle_DefaultName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignRectangle_Description_CornerOffset {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRectangle_Description_CornerOffset", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignRectangle_Description_CornerStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRectangle_Description_CornerStyle", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Block_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Block_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_AllowedContextTypes {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_AllowedContextTypes", resourceCulture);
            }
        }
        internal static string DesignerModel_DesignReport_Description_AllowedParentContextTypes {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_AllowedParentContextTypes", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_Author {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Author", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockCategories {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockCategories", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockContextType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockContextType", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockHeight", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockImage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockImage", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockType", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BlockWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BlockWidth", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_Body {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Body", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BodyHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BodyHeight", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_BottomPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_BottomPageMargin", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_CriSettings {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_CriSettings", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_DataElementName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DataElementName", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_DataElementStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DataElementStyle", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_DataSchema {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DataSchema", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_DataTransform {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DataTransform", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_DefaultXmlFileExtension {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DefaultXmlFileExtension", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_Description {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Description", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_DesignCode {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DesignCode", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_DesignReportParameters {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DesignReportParameters", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_DiscardTextActivePreviewChanges {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DiscardTextActivePreviewChanges", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_DoNotOverwrite {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_DoNotOverwrite", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_EmbeddedImages {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_EmbeddedImages", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_EmbeddedValueLists {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_EmbeddedValueLists", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_Image {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Image", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_IsSecured {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_IsSecured", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_LeftPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_LeftPageMargin", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_LocaleTranslations {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_LocaleTranslations", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_LocalStyles {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_LocalStyles", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_ModulesClasses {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_ModulesClasses", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_Name {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Name", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_PageFooter {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PageFooter", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_PageHeader {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PageHeader", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_PageHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PageHeight", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_PageSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PageSize", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_PageWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PageWidth", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_ParentRequiredContext {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_ParentRequiredContext", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_PrerequisiteCommand {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PrerequisiteCommand", resourceCulture);
            }
        }
		internal static string DesignerModel_DesignReport_Description_PrimaryContextType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_PrimaryContextType", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_ReportCategories {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_ReportCategories", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_ReportSettingDefinitions {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_ReportSettingDefinitions", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_RightPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_RightPageMargin", resourceCulture);
            }
        }

		internal static string DesignerModel_DesignReport_Description_SecondaryContextType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_SecondaryContextType", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_SettingAndParameterMode {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_SettingAndParameterMode", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_Settings {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Settings", resourceCulture);
            }
        }
        
		internal static string DesignerModel_DesignReport_Description_SuppressReportsElement {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_SuppressReportsElement", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_TargetRegion {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_TargetRegion", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_TopPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_TopPageMargin", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_Watermark {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Watermark", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_Description_Width", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReport_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReport_DesignName", resourceCulture);
            }
        }
		
		internal static string DesignerModel_DesignReportPage_Description_DynamicBottomPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_DynamicBottomPageMargin", resourceCulture);
            }
        }
    }
}
