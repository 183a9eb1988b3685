namespace LormeNix.Reporting.Resources.Properties {
    partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to A DataRegion has been inserted into a MatrixCell.  Only Subreports and TextBoxes can be inserted into MatrixCells.
        /// </summary>
        internal static string DesignerMainViewModel_Warning_InvalidDataRegionInMatrix {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_Warning_InvalidDataRegionInMatrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A MultiColumnPanel has been inserted into a BasePanel that does not stretch to fill available width.
        /// </summary>
        internal static string DesignerMainViewModel_Warning_MultiColumnPanelBadParent {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_Warning_MultiColumnPanelBadParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We&apos;re sorry, the item you have chosen cannot be inserted here. Please check the supported insertions and try again.
        /// </summary>
        internal static string DesignerMainViewModel_Warning_UnsupportedInsertion {
            get {
                return ResourceManager.GetString("DesignerMainViewModel_Warning_UnsupportedInsertion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block.
        /// </summary>
        internal static string DesignerMainWindow_Block_DocumentName {
            get {
                return ResourceManager.GetString("DesignerMainWindow_Block_DocumentName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Block.
        /// </summary>
        internal static string DesignerMainWindow_Block_LocalizedDocumentName {
            get {
                return ResourceManager.GetString("DesignerMainWindow_Block_LocalizedDocumentName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to _Close.
        /// </summary>
        internal static string DesignerMainWindow_CloseCommandLabel {
            get {
                return ResourceManager.GetString("DesignerMainWindow_CloseCommandLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closes the current document.
        /// </summary>
        internal static string DesignerMainWindow_CloseCommandScreenTip {
            get {
                return ResourceManager.GetString("DesignerMainWindow_CloseCommandScreenTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are trying to close a LormeNix owned block titled &apos;{0}&apos;. LormeNix owned blocks are intended to ensure a specific behaviour from the block, as such modifying it in any way is not recommended by LormeNix support.
        /// </summary>
        internal static string DesignerMainWindow_CloseLormeNixOwnedBlockFormat {
            get {
                return ResourceManager.GetString("DesignerMainWindow_CloseLormeNixOwnedBlockFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are trying to close a LormeNix owned report titled &apos;{0}&apos;. LormeNix owned reports are intended to ensure a specific behaviour from the report, as such modifying it in any way is not recommended by LormeNix support.
        /// </summary>
        internal static string DesignerMainWindow_CloseLormeNixOwnedReportFormat {
            get {
                return ResourceManager.GetString("DesignerMainWindow_CloseLormeNixOwnedReportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to save?.
        /// </summary>
        internal static string DesignerMainWindow_CloseQuery {
            get {
                return ResourceManager.GetString("DesignerMainWindow_CloseQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E_xit.
        /// </summary>
        internal static string DesignerMainWindow_ExitCommandLabel {
            get {
                return ResourceManager.GetString("DesignerMainWindow_ExitCommandLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closes the current application.
        /// </summary>
        internal static string DesignerMainWindow_ExitCommandScreenTip {
            get {
                return ResourceManager.GetString("DesignerMainWindow_ExitCommandScreenTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are trying to force close a LormeNix owned {0} titled &apos;{1}&apos;. LormeNix owned {0}s are intended to ensure a specific behaviour from the {0}, as such modifying it in any way is not recommended by LormeNix support.
        /// </summary>
        internal static string DesignerMainWindow_ForceCloseLormeNixOwnedItemFormat {
            get {
                return ResourceManager.GetString("DesignerMainWindow_ForceCloseLormeNixOwnedItemFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        internal static string DesignerMainWindow_Report_DocumentName {
            get {
                return ResourceManager.GetString("DesignerMainWindow_Report_DocumentName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        internal static string DesignerMainWindow_Report_LocalizedDocumentName {
            get {
                return ResourceManager.GetString("DesignerMainWindow_Report_LocalizedDocumentName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occured while saving LormeNix owned block titled &apos;{0}&apos;. It is recommended that you reapply your latest state from the currently batch being processed. {1} LormeNix support can assist should you require further assistance.
        /// </summary>
        internal static string DesignerMainWindow_SavingLormeNixOwnedBlockErrorFormat {
            get {
                return ResourceManager.GetString("DesignerMainWindow_SavingLormeNixOwnedBlockErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occured while saving LormeNix owned report titled &apos;{0}&apos;. It is recommended that you reapply your latest state from the currently batch being processed. {1} LormeNix support can assist should you require further assistance.
        /// </summary>
        internal static string DesignerMainWindow_SavingLormeNixOwnedReportErrorFormat {
            get {
                return ResourceManager.GetString("DesignerMainWindow_SavingLormeNixOwnedReportErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designer.
        /// </summary>
        internal static string DesignerMainWindow_WindowTitle {
            get {
                return ResourceManager.GetString("DesignerMainWindow_WindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Styling and Tags Palette.
        /// </summary>
        internal static string DesignerMainWindow_WindowTitleSI {
            get {
                return ResourceManager.GetString("DesignerMainWindow_WindowTitleSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Designer.
        /// </summary>
        internal static string DesignerMode_NoCategory_Name {
            get {
                return ResourceManager.GetString("DesignerMode_NoCategory_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle must have a value between -360 and 360 degrees.
        /// </summary>
        internal static string DesignerModel_AngleProperty_CellError {
            get {
                return ResourceManager.GetString("DesignerModel_AngleProperty_CellError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cross.
        /// </summary>
        internal static string DesignerModel_AxisTickMarksEnum_Cross {
            get {
                return ResourceManager.GetString("DesignerModel_AxisTickMarksEnum_Cross", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside.
        /// </summary>
        internal static string DesignerModel_AxisTickMarksEnum_Inside {
            get {
                return ResourceManager.GetString("DesignerModel_AxisTickMarksEnum_Inside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string DesignerModel_AxisTickMarksEnum_None {
            get {
                return ResourceManager.GetString("DesignerModel_AxisTickMarksEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside.
        /// </summary>
        internal static string DesignerModel_AxisTickMarksEnum_Outside {
            get {
                return ResourceManager.GetString("DesignerModel_AxisTickMarksEnum_Outside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floating.
        /// </summary>
        internal static string DesignerModel_BlockLayoutType_Floating {
            get {
                return ResourceManager.GetString("DesignerModel_BlockLayoutType_Floating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spanning.
        /// </summary>
        internal static string DesignerModel_BlockLayoutType_Spanning {
            get {
                return ResourceManager.GetString("DesignerModel_BlockLayoutType_Spanning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Axis placement and color.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Axis {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Axis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Involves Axis Major Gridlines placement and color.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_AxisMajorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_AxisMajorGridLines", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Involves Axis font type, size, style, color and orientation.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_AxisText {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_AxisText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves visual fill styling.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Background {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves image size and source.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_BackgroundImage {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_BackgroundImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves additional settings.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Behaviour {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Behaviour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves placement and size.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Chart {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Chart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Chart font type, size, style, color and orientation.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_ChartFormat {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_ChartFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Cris related properties.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Cri_Properies {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Cri_Properies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Data Labels placement and font type, size, style, color and orientation.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_DataLabel {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_DataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves data points related properties.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_DataRegion {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_DataRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Related Properties.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Design {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Design", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Design Surface related settings.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_DesignSurface {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_DesignSurface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Image UI size and source.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Image {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration Services, or more specifically LormenixTechManagement.dll, are responsible for applying state to the CRIs that are built a part of the IntegratedConsulting configuration..
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Integration {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Integration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Common to all elements.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Layout {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves Legend fonts and placement.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Legend {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Legend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves color, thickness and line style.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Line {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///            Layout properties to configure multi-columns.
        ///        .
        /// </summary>
        internal static string DesignerModel_CategoryDescription_MultiColumn {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_MultiColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves paper and page margin settings.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_PageLayout {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_PageLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves report scope properties.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Report {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves the placement and dimensions of the item.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_SizePosition {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_SizePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves text font, content, color, orientation and alignment.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Text {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves border, background and text properties.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_Textbox {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_Textbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Involves chart title font type, size, style and color.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_TitleText {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_TitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML used in for design surface.
        /// </summary>
        internal static string DesignerModel_CategoryDescription_XML {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryDescription_XML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis.
        /// </summary>
        internal static string DesignerModel_CategoryName_Axis {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Axis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Axis.
        /// </summary>
        internal static string DesignerModel_CategoryName_AxisMajorGridLines {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_AxisMajorGridLines", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to AxisText.
        /// </summary>
        internal static string DesignerModel_CategoryName_AxisText {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_AxisText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background.
        /// </summary>
        internal static string DesignerModel_CategoryName_Background {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        internal static string DesignerModel_CategoryName_BackgroundImage {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_BackgroundImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Behaviour.
        /// </summary>
        internal static string DesignerModel_CategoryName_Behaviour {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Behaviour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body.
        /// </summary>
        internal static string DesignerModel_CategoryName_Body {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chart.
        /// </summary>
        internal static string DesignerModel_CategoryName_Chart {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Chart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string DesignerModel_CategoryName_ChartFormat {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_ChartFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Labels.
        /// </summary>
        internal static string DesignerModel_CategoryName_DataLabel {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_DataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Region.
        /// </summary>
        internal static string DesignerModel_CategoryName_DataRegion {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_DataRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design.
        /// </summary>
        internal static string DesignerModel_CategoryName_Design {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Design", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Surface.
        /// </summary>
        internal static string DesignerModel_CategoryName_DesignSurface {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_DesignSurface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        internal static string DesignerModel_CategoryName_FlowList {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_FlowList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        internal static string DesignerModel_CategoryName_Image {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        internal static string DesignerModel_CategoryName_Integration {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Integration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        internal static string DesignerModel_CategoryName_Layout {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        internal static string DesignerModel_CategoryName_Legend {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Legend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        internal static string DesignerModel_CategoryName_Line {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        internal static string DesignerModel_CategoryName_List {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin.
        /// </summary>
        internal static string DesignerModel_CategoryName_Margin {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Margin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margins.
        /// </summary>
        internal static string DesignerModel_CategoryName_Margins {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Margins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MultiColumn.
        /// </summary>
        internal static string DesignerModel_CategoryName_MultiColumn {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_MultiColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Layout.
        /// </summary>
        internal static string DesignerModel_CategoryName_PageLayout {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_PageLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        internal static string DesignerModel_CategoryName_Report {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scaling Panel.
        /// </summary>
        internal static string DesignerModel_CategoryName_ScalingPanel {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_ScalingPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size &amp; Position.
        /// </summary>
        internal static string DesignerModel_CategoryName_SizePosition {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_SizePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stack Panel.
        /// </summary>
        internal static string DesignerModel_CategoryName_StackPanel {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_StackPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style.
        /// </summary>
        internal static string DesignerModel_CategoryName_Style {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Style", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subreport.
        /// </summary>
        internal static string DesignerModel_CategoryName_Subreport {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Subreport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string DesignerModel_CategoryName_Text {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Textbox.
        /// </summary>
        internal static string DesignerModel_CategoryName_Textbox {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_Textbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title Text.
        /// </summary>
        internal static string DesignerModel_CategoryName_TitleText {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_TitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML.
        /// </summary>
        internal static string DesignerModel_CategoryName_XML {
            get {
                return ResourceManager.GetString("DesignerModel_CategoryName_XML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_Custom {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Berry.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisBerry {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisBerry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Bright.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisBright {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisBright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Bright Pastel.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisBrightPastel {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisBrightPastel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Chocolate.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisChocolate {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisChocolate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Earth Tones.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisEarthTones {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisEarthTones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Excel.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisExcel {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Fire.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisFire {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisFire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Gray Scale.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisGrayScale {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisGrayScale", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DataVis Light.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisLight {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Pastel.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisPastel {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisPastel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Sea Green.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisSeaGreen {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisSeaGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DataVis Semi Transparent.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_DataVisSemiTransparent {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_DataVisSemiTransparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_Default {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Earth Tones.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyEarthTones {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyEarthTones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Excel.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyExcel {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Gray Scale.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyGrayScale {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyGrayScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Light.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyLight {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Pastel.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyPastel {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyPastel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Patterned.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyPatterned {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyPatterned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Patterned Black.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacyPatternedBlack {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacyPatternedBlack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Semi Transparent.
        /// </summary>
        internal static string DesignerModel_ChartPaletteEnum_LegacySemiTransparent {
            get {
                return ResourceManager.GetString("DesignerModel_ChartPaletteEnum_LegacySemiTransparent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value must be between 0 and 360 Degrees.
        /// </summary>
        internal static string DesignerModel_ChartRotationProperty_Error {
            get {
                return ResourceManager.GetString("DesignerModel_ChartRotationProperty_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Candlestick.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_Candlestick {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_Candlestick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exploded.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_Exploded {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_Exploded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to High-Low-Close.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_HighLowClose {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_HighLowClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_Line {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open-High-Low-Close.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_OpenHighLowClose {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_OpenHighLowClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percent Stacked.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_PercentStacked {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_PercentStacked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plain.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_Plain {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_Plain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smooth Line.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_SmoothLine {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_SmoothLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stacked.
        /// </summary>
        internal static string DesignerModel_ChartSubTypeEnum_Stacked {
            get {
                return ResourceManager.GetString("DesignerModel_ChartSubTypeEnum_Stacked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Area {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Bar {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Bar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bubble.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Bubble {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Bubble", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Column {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Doughnut.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Doughnut {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Doughnut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Line {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pie.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Pie {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Pie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scatter.
        /// </summary>
        internal static string DesignerModel_ChartTypeEnum_Scatter {
            get {
                return ResourceManager.GetString("DesignerModel_ChartTypeEnum_Scatter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Design Items Here.
        /// </summary>
        internal static string DesignerModel_Collection_DefaultEmpty {
            get {
                return ResourceManager.GetString("DesignerModel_Collection_DefaultEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Design Items Here.
        /// </summary>
        internal static string DesignerModel_Collection_DefaultNonEmpty {
            get {
                return ResourceManager.GetString("DesignerModel_Collection_DefaultNonEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ...
        /// </summary>
        internal static string DesignerModel_Collection_DefaultSingleItem {
            get {
                return ResourceManager.GetString("DesignerModel_Collection_DefaultSingleItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chamfered.
        /// </summary>
        internal static string DesignerModel_CornerStyle_Chamfered {
            get {
                return ResourceManager.GetString("DesignerModel_CornerStyle_Chamfered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filleted.
        /// </summary>
        internal static string DesignerModel_CornerStyle_Filleted {
            get {
                return ResourceManager.GetString("DesignerModel_CornerStyle_Filleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Regular.
        /// </summary>
        internal static string DesignerModel_CornerStyle_Regular {
            get {
                return ResourceManager.GetString("DesignerModel_CornerStyle_Regular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scalloped.
        /// </summary>
        internal static string DesignerModel_CornerStyle_Scalloped {
            get {
                return ResourceManager.GetString("DesignerModel_CornerStyle_Scalloped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Cri type requested..
        /// </summary>
        internal static string DesignerModel_CustomReportItem_Description_CriType {
            get {
                return ResourceManager.GetString("DesignerModel_CustomReportItem_Description_CriType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The CRIs Settings in the State Engine..
        /// </summary>
        internal static string DesignerModel_CustomReportItem_Description_SettingsDisplayName {
            get {
                return ResourceManager.GetString("DesignerModel_CustomReportItem_Description_SettingsDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifies the source of  CRIs State..
        /// </summary>
        internal static string DesignerModel_CustomReportItem_Description_StateSource {
            get {
                return ResourceManager.GetString("DesignerModel_CustomReportItem_Description_StateSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Batch&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Batch {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Batch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Bundle&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Bundle {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Bundle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Callof&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_CallOff {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_CallOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Contact&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Contact {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Customer&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Customer {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Employee&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Employee {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Employee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        internal static string DesignerModel_DataContextType_Error {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Facility&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Facility {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Facility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Floor Container&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_FloorContainer {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_FloorContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Floor Panel&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_FloorPanel {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_FloorPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Frame Item&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_FrameItem {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_FrameItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Invoice&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Invoice {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Invoice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Item&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Item {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Level&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Level {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Level", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;MaterialCategory&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_MaterialCategory {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_MaterialCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;MaterialCategory&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_MaterialCostCategory {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_MaterialCostCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Member&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Member {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Multi Family Unit&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_MultiFamilyUnit {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_MultiFamilyUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_None {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Operating Company&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_OperatingCompany {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_OperatingCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Organization&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Organization {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Organization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Plane&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Plane {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Plane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Plan View Materials List&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_PlanViewMaterialsList {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_PlanViewMaterialsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Project&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Project {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Set&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Set {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Structure&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Structure {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Structure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Supplier&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Supplier {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Supplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Supplier Group&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_SupplierGroup {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_SupplierGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Transaction&gt;.
        /// </summary>
        internal static string DesignerModel_DataContextType_Transaction {
            get {
                return ResourceManager.GetString("DesignerModel_DataContextType_Transaction", resourceCulture);
            }
        }
    }
}
