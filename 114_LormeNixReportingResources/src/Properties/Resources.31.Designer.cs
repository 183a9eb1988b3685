namespace LormeNix.Reporting.Resources.Properties {
        /// <summary>
        ///   A strongly-typed resource class, for looking up localized strings, etc.
        /// </summary>
        internal partial class Resources {
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditCustomPalette&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditCustomPalette {
                get {
                    return ResourceManager.GetString("UndoRedo_EditCustomPalette", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditDataSet&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditDataSet {
                get {
                    return ResourceManager.GetString("UndoRedo_EditDataSet", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditDataSource&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditDataSource {
                get {
                    return ResourceManager.GetString("UndoRedo_EditDataSource", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditEmbeddedImages&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditEmbeddedImages {
                get {
                    return ResourceManager.GetString("UndoRedo_EditEmbeddedImages", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditEmbeddedValueLists&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditEmbeddedValueLists {
                get {
                    return ResourceManager.GetString("UndoRedo_EditEmbeddedValueLists", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditFilters&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditFilters {
                get {
                    return ResourceManager.GetString("UndoRedo_EditFilters", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditGlobalTableGroup&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditGlobalTableGroup {
                get {
                    return ResourceManager.GetString("UndoRedo_EditGlobalTableGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditImage&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditImage {
                get {
                    return ResourceManager.GetString("UndoRedo_EditImage", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditImagePath&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditImagePath {
                get {
                    return ResourceManager.GetString("UndoRedo_EditImagePath", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditListGrouping&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditListGrouping {
                get {
                    return ResourceManager.GetString("UndoRedo_EditListGrouping", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditLocalStyles&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditLocalStyles {
                get {
                    return ResourceManager.GetString("UndoRedo_EditLocalStyles", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditMatrixColumnGrouping&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditMatrixColumnGrouping {
                get {
                    return ResourceManager.GetString("UndoRedo_EditMatrixColumnGrouping", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditMatrixRowGrouping&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditMatrixRowGrouping {
                get {
                    return ResourceManager.GetString("UndoRedo_EditMatrixRowGrouping", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditPageSize&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditPageSize {
                get {
                    return ResourceManager.GetString("UndoRedo_EditPageSize", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditPrerequisiteCommand&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditPrerequisiteCommand {
                get {
                    return ResourceManager.GetString("UndoRedo_EditPrerequisiteCommand", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditPropertyFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditPropertyFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_EditPropertyFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditReportParameters&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditReportParameters {
                get {
                    return ResourceManager.GetString("UndoRedo_EditReportParameters", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditReportSettingDefinitions&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditReportSettingDefinitions {
                get {
                    return ResourceManager.GetString("UndoRedo_EditReportSettingDefinitions", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditRequiredBlockContextType&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditRequiredBlockContextType {
                get {
                    return ResourceManager.GetString("UndoRedo_EditRequiredBlockContextType", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditRequiredContextType&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditRequiredContextType {
                get {
                    return ResourceManager.GetString("UndoRedo_EditRequiredContextType", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditRequiredSecondaryContextType&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditRequiredSecondaryContextType {
                get {
                    return ResourceManager.GetString("UndoRedo_EditRequiredSecondaryContextType", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditSettingDefault&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditSettingDefault {
                get {
                    return ResourceManager.GetString("UndoRedo_EditSettingDefault", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditSorting&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditSorting {
                get {
                    return ResourceManager.GetString("UndoRedo_EditSorting", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditSubreportParameters&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditSubreportParameters {
                get {
                    return ResourceManager.GetString("UndoRedo_EditSubreportParameters", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditTableGroup&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditTableGroup {
                get {
                    return ResourceManager.GetString("UndoRedo_EditTableGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditText&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditText {
                get {
                    return ResourceManager.GetString("UndoRedo_EditText", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_EditTranslations&quot; resource.
            /// </summary>
            internal static string UndoRedo_EditTranslations {
                get {
                    return ResourceManager.GetString("UndoRedo_EditTranslations", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_FooterHeight&quot; resource.
            /// </summary>
            internal static string UndoRedo_FooterHeight {
                get {
                    return ResourceManager.GetString("UndoRedo_FooterHeight", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_HeaderHeight&quot; resource.
            /// </summary>
            internal static string UndoRedo_HeaderHeight {
                get {
                    return ResourceManager.GetString("UndoRedo_HeaderHeight", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_IncreaseHorizontalSpace&quot; resource.
            /// </summary>
            internal static string UndoRedo_IncreaseHorizontalSpace {
                get {
                    return ResourceManager.GetString("UndoRedo_IncreaseHorizontalSpace", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_IncreaseTextSize&quot; resource.
            /// </summary>
            internal static string UndoRedo_IncreaseTextSize {
                get {
                    return ResourceManager.GetString("UndoRedo_IncreaseTextSize", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_IncreaseVerticalSpace&quot; resource.
            /// </summary>
            internal static string UndoRedo_IncreaseVerticalSpace {
                get {
                    return ResourceManager.GetString("UndoRedo_IncreaseVerticalSpace", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_InsertItem&quot; resource.
            /// </summary>
            internal static string UndoRedo_InsertItem {
                get {
                    return ResourceManager.GetString("UndoRedo_InsertItem", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_InsertTableColumn&quot; resource.
            /// </summary>
            internal static string UndoRedo_InsertTableColumn {
                get {
                    return ResourceManager.GetString("UndoRedo_InsertTableColumn", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_InsertTableGroupFooter&quot; resource.
            /// </summary>
            internal static string UndoRedo_InsertTableGroupFooter {
                get {
                    return ResourceManager.GetString("UndoRedo_InsertTableGroupFooter", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_InsertTableGroupHeader&quot; resource.
            /// </summary>
            internal static string UndoRedo_InsertTableGroupHeader {
                get {
                    return ResourceManager.GetString("UndoRedo_InsertTableGroupHeader", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_InsertTableRow&quot; resource.
            /// </summary>
            internal static string UndoRedo_InsertTableRow {
                get {
                    return ResourceManager.GetString("UndoRedo_InsertTableRow", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Italic&quot; resource.
            /// </summary>
            internal static string UndoRedo_Italic {
                get {
                    return ResourceManager.GetString("UndoRedo_Italic", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_LeftAlign&quot; resource.
            /// </summary>
            internal static string UndoRedo_LeftAlign {
                get {
                    return ResourceManager.GetString("UndoRedo_LeftAlign", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_LeftPageMargin&quot; resource.
            /// </summary>
            internal static string UndoRedo_LeftPageMargin {
                get {
                    return ResourceManager.GetString("UndoRedo_LeftPageMargin", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MakeEqualHorizontalSpace&quot; resource.
            /// </summary>
            internal static string UndoRedo_MakeEqualHorizontalSpace {
                get {
                    return ResourceManager.GetString("UndoRedo_MakeEqualHorizontalSpace", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MakeEqualVerticalSpace&quot; resource.
            /// </summary>
            internal static string UndoRedo_MakeEqualVerticalSpace {
                get {
                    return ResourceManager.GetString("UndoRedo_MakeEqualVerticalSpace", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_DeleteItemFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_DeleteItemFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_DeleteItemFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_DeleteNamedItemFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_DeleteNamedItemFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_DeleteNamedItemFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_DeletePropertyFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_DeletePropertyFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_DeletePropertyFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_InsertItemFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_InsertItemFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_InsertItemFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_InsertNamedItemFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_InsertNamedItemFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_InsertNamedItemFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_InsertPropertyFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_InsertPropertyFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_InsertPropertyFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_OverwritePropertiesFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_OverwritePropertiesFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_OverwritePropertiesFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Merge_OverwritePropertyFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_Merge_OverwritePropertyFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_Merge_OverwritePropertyFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MergeFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_MergeFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_MergeFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MiddleAlign&quot; resource.
            /// </summary>
            internal static string UndoRedo_MiddleAlign {
                get {
                    return ResourceManager.GetString("UndoRedo_MiddleAlign", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ModulesAndClasses&quot; resource.
            /// </summary>
            internal static string UndoRedo_ModulesAndClasses {
                get {
                    return ResourceManager.GetString("UndoRedo_ModulesAndClasses", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveMultiple&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveMultiple {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveMultiple", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveSingle&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveSingle {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveSingle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveTableColumnLeft&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveTableColumnLeft {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveTableColumnLeft", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveTableColumnRight&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveTableColumnRight {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveTableColumnRight", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveTableRowDown&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveTableRowDown {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveTableRowDown", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_MoveTableRowUp&quot; resource.
            /// </summary>
            internal static string UndoRedo_MoveTableRowUp {
                get {
                    return ResourceManager.GetString("UndoRedo_MoveTableRowUp", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_PaintFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_PaintFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_PaintFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_PasteItems&quot; resource.
            /// </summary>
            internal static string UndoRedo_PasteItems {
                get {
                    return ResourceManager.GetString("UndoRedo_PasteItems", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Redo&quot; resource.
            /// </summary>
            internal static string UndoRedo_Redo {
                get {
                    return ResourceManager.GetString("UndoRedo_Redo", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RedoNothingScreenTip&quot; resource.
            /// </summary>
            internal static string UndoRedo_RedoNothingScreenTip {
                get {
                    return ResourceManager.GetString("UndoRedo_RedoNothingScreenTip", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RedoScreenTipFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_RedoScreenTipFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_RedoScreenTipFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RefreshAllDataSetsForSource&quot; resource.
            /// </summary>
            internal static string UndoRedo_RefreshAllDataSetsForSource {
                get {
                    return ResourceManager.GetString("UndoRedo_RefreshAllDataSetsForSource", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RefreshDataSet&quot; resource.
            /// </summary>
            internal static string UndoRedo_RefreshDataSet {
                get {
                    return ResourceManager.GetString("UndoRedo_RefreshDataSet", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeMultiple&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeMultiple {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeMultiple", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeSingle&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeSingle {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeSingle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToAnchorHeight&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToAnchorHeight {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToAnchorHeight", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToAnchorWidth&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToAnchorWidth {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToAnchorWidth", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToNarrowest&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToNarrowest {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToNarrowest", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToShortest&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToShortest {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToShortest", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToTallest&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToTallest {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToTallest", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ResizeToWidest&quot; resource.
            /// </summary>
            internal static string UndoRedo_ResizeToWidest {
                get {
                    return ResourceManager.GetString("UndoRedo_ResizeToWidest", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RightAlign&quot; resource.
            /// </summary>
            internal static string UndoRedo_RightAlign {
                get {
                    return ResourceManager.GetString("UndoRedo_RightAlign", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_RightPageMargin&quot; resource.
            /// </summary>
            internal static string UndoRedo_RightPageMargin {
                get {
                    return ResourceManager.GetString("UndoRedo_RightPageMargin", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_SetFontFamily&quot; resource.
            /// </summary>
            internal static string UndoRedo_SetFontFamily {
                get {
                    return ResourceManager.GetString("UndoRedo_SetFontFamily", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_SetFontSize&quot; resource.
            /// </summary>
            internal static string UndoRedo_SetFontSize {
                get {
                    return ResourceManager.GetString("UndoRedo_SetFontSize", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_SetStyle&quot; resource.
            /// </summary>
            internal static string UndoRedo_SetStyle {
                get {
                    return ResourceManager.GetString("UndoRedo_SetStyle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Strikethrough&quot; resource.
            /// </summary>
            internal static string UndoRedo_Strikethrough {
                get {
                    return ResourceManager.GetString("UndoRedo_Strikethrough", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_SwapPanels&quot; resource.
            /// </summary>
            internal static string UndoRedo_SwapPanels {
                get {
                    return ResourceManager.GetString("UndoRedo_SwapPanels", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_ToggleMatrixSubtotal&quot; resource.
            /// </summary>
            internal static string UndoRedo_ToggleMatrixSubtotal {
                get {
                    return ResourceManager.GetString("UndoRedo_ToggleMatrixSubtotal", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_TopAlign&quot; resource.
            /// </summary>
            internal static string UndoRedo_TopAlign {
                get {
                    return ResourceManager.GetString("UndoRedo_TopAlign", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_TopPageMargin&quot; resource.
            /// </summary>
            internal static string UndoRedo_TopPageMargin {
                get {
                    return ResourceManager.GetString("UndoRedo_TopPageMargin", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Underline&quot; resource.
            /// </summary>
            internal static string UndoRedo_Underline {
                get {
                    return ResourceManager.GetString("UndoRedo_Underline", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_Undo&quot; resource.
            /// </summary>
            internal static string UndoRedo_Undo {
                get {
                    return ResourceManager.GetString("UndoRedo_Undo", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_UndoNothingScreenTip&quot; resource.
            /// </summary>
            internal static string UndoRedo_UndoNothingScreenTip {
                get {
                    return ResourceManager.GetString("UndoRedo_UndoNothingScreenTip", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_UndoScreenTipFormat&quot; resource.
            /// </summary>
            internal static string UndoRedo_UndoScreenTipFormat {
                get {
                    return ResourceManager.GetString("UndoRedo_UndoScreenTipFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_WrapItems_DesignMultiColumnPanel&quot; resource.
            /// </summary>
            internal static string UndoRedo_WrapItems_DesignMultiColumnPanel {
                get {
                    return ResourceManager.GetString("UndoRedo_WrapItems_DesignMultiColumnPanel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_WrapItems_DesignRectangle&quot; resource.
            /// </summary>
            internal static string UndoRedo_WrapItems_DesignRectangle {
                get {
                    return ResourceManager.GetString("UndoRedo_WrapItems_DesignRectangle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_WrapItems_DesignScalingPanel&quot; resource.
            /// </summary>
            internal static string UndoRedo_WrapItems_DesignScalingPanel {
                get {
                    return ResourceManager.GetString("UndoRedo_WrapItems_DesignScalingPanel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedo_WrapItems_DesignStackPanel&quot; resource.
            /// </summary>
            internal static string UndoRedo_WrapItems_DesignStackPanel {
                get {
                    return ResourceManager.GetString("UndoRedo_WrapItems_DesignStackPanel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedoPopup_ActionCountPluralFormat&quot; resource.
            /// </summary>
            internal static string UndoRedoPopup_ActionCountPluralFormat {
                get {
                    return ResourceManager.GetString("UndoRedoPopup_ActionCountPluralFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedoPopup_ActionCountSingularFormat&quot; resource.
            /// </summary>
            internal static string UndoRedoPopup_ActionCountSingularFormat {
                get {
                    return ResourceManager.GetString("UndoRedoPopup_ActionCountSingularFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedoPopup_ErrorText&quot; resource.
            /// </summary>
            internal static string UndoRedoPopup_ErrorText {
                get {
                    return ResourceManager.GetString("UndoRedoPopup_ErrorText", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedoPopup_ExcessItemsPluralFormat&quot; resource.
            /// </summary>
            internal static string UndoRedoPopup_ExcessItemsPluralFormat {
                get {
                    return ResourceManager.GetString("UndoRedoPopup_ExcessItemsPluralFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;UndoRedoPopup_ExcessItemsSingularFormat&quot; resource.
            /// </summary>
            internal static string UndoRedoPopup_ExcessItemsSingularFormat {
                get {
                    return ResourceManager.GetString("UndoRedoPopup_ExcessItemsSingularFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueEditBox_InvalidValueErrorFormat&quot; resource.
            /// </summary>
            internal static string ValueEditBox_InvalidValueErrorFormat {
                get {
                    return ResourceManager.GetString("ValueEditBox_InvalidValueErrorFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueEditBox_ValueRequired&quot; resource.
            /// </summary>
            internal static string ValueEditBox_ValueRequired {
                get {
                    return ResourceManager.GetString("ValueEditBox_ValueRequired", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_DataSet&quot; resource.
            /// </summary>
            internal static string ValueSourceType_DataSet {
                get {
                    return ResourceManager.GetString("ValueSourceType_DataSet", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_EmbeddedValueList&quot; resource.
            /// </summary>
            internal static string ValueSourceType_EmbeddedValueList {
                get {
                    return ResourceManager.GetString("ValueSourceType_EmbeddedValueList", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_FileName&quot; resource.
            /// </summary>
            internal static string ValueSourceType_FileName {
                get {
                    return ResourceManager.GetString("ValueSourceType_FileName", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_Internal&quot; resource.
            /// </summary>
            internal static string ValueSourceType_Internal {
                get {
                    return ResourceManager.GetString("ValueSourceType_Internal", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_None&quot; resource.
            /// </summary>
            internal static string ValueSourceType_None {
                get {
                    return ResourceManager.GetString("ValueSourceType_None", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ValueSourceType_StandardValueList&quot; resource.
            /// </summary>
            internal static string ValueSourceType_StandardValueList {
                get {
                    return ResourceManager.GetString("ValueSourceType_StandardValueList", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerConfirmation_ManagementPreviewSwapMessageFormat&quot; resource.
            /// </summary>
            internal static string ViewerConfirmation_ManagementPreviewSwapMessageFormat {
                get {
                    return ResourceManager.GetString("ViewerConfirmation_ManagementPreviewSwapMessageFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerConfirmation_ManagementPreviewSwapTitle&quot; resource.
            /// </summary>
            internal static string ViewerConfirmation_ManagementPreviewSwapTitle {
                get {
                    return ResourceManager.GetString("ViewerConfirmation_ManagementPreviewSwapTitle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerFindViewModel_NoPagesText&quot; resource.
            /// </summary>
            internal static string ViewerFindViewModel_NoPagesText {
                get {
                    return ResourceManager.GetString("ViewerFindViewModel_NoPagesText", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerFindViewModel_NoResultsText&quot; resource.
            /// </summary>
            internal static string ViewerFindViewModel_NoResultsText {
                get {
                    return ResourceManager.GetString("ViewerFindViewModel_NoResultsText", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerFindViewModel_SearchPromptText&quot; resource.
            /// </summary>
            internal static string ViewerFindViewModel_SearchPromptText {
                get {
                    return ResourceManager.GetString("ViewerFindViewModel_SearchPromptText", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerInfoPane_SubmitButtonDesc_Report&quot; resource.
            /// </summary>
            internal static string ViewerInfoPane_SubmitButtonDesc_Report {
                get {
                    return ResourceManager.GetString("ViewerInfoPane_SubmitButtonDesc_Report", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerInfoPane_SubmitButtonDesc_Scheme&quot; resource.
            /// </summary>
            internal static string ViewerInfoPane_SubmitButtonDesc_Scheme {
                get {
                    return ResourceManager.GetString("ViewerInfoPane_SubmitButtonDesc_Scheme", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerInfoPane_SubmitButtonName_Report&quot; resource.
            /// </summary>
            internal static string ViewerInfoPane_SubmitButtonName_Report {
                get {
                    return ResourceManager.GetString("ViewerInfoPane_SubmitButtonName_Report", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerInfoPane_SubmitButtonName_Scheme&quot; resource.
            /// </summary>
            internal static string ViewerInfoPane_SubmitButtonName_Scheme {
                get {
                    return ResourceManager.GetString("ViewerInfoPane_SubmitButtonName_Scheme", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainViewModel_RequestingContextProgressFormat&quot; resource.
            /// </summary>
            internal static string ViewerMainViewModel_RequestingContextProgressFormat {
                get {
                    return ResourceManager.GetString("ViewerMainViewModel_RequestingContextProgressFormat", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_BackgroundSubmitFailed_SubmitInProcess&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_BackgroundSubmitFailed_SubmitInProcess {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_BackgroundSubmitFailed_SubmitInProcess", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_CancellationPending&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_CancellationPending {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_CancellationPending", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_CloseCommandLabel&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_CloseCommandLabel {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_CloseCommandLabel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_CloseCommandScreenTip&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_CloseCommandScreenTip {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_CloseCommandScreenTip", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_ExitCommandLabel&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_ExitCommandLabel {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_ExitCommandLabel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_ExitCommandScreenTip&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_ExitCommandScreenTip {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_ExitCommandScreenTip", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_Report_DocumentName&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_Report_DocumentName {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_Report_DocumentName", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_Scheme_DocumentName&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_Scheme_DocumentName {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_Scheme_DocumentName", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_StatusBar_DeliveryServiceStatus_Busy&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_StatusBar_DeliveryServiceStatus_Busy {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_StatusBar_DeliveryServiceStatus_Busy", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_StatusBar_DeliveryServiceStatus_Disconnected&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_StatusBar_DeliveryServiceStatus_Disconnected {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_StatusBar_DeliveryServiceStatus_Disconnected", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_StatusBar_DeliveryServiceStatus_Error&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_StatusBar_DeliveryServiceStatus_Error {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_StatusBar_DeliveryServiceStatus_Error", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_StatusBar_DeliveryServiceStatus_Idle&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_StatusBar_DeliveryServiceStatus_Idle {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_StatusBar_DeliveryServiceStatus_Idle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_StatusBar_DeliveryServiceStatus_Paused&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_StatusBar_DeliveryServiceStatus_Paused {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_StatusBar_DeliveryServiceStatus_Paused", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_WaitingForBackground&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_WaitingForBackground {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_WaitingForBackground", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewerMainWindow_WindowTitle&quot; resource.
            /// </summary>
            internal static string ViewerMainWindow_WindowTitle {
                get {
                    return ResourceManager.GetString("ViewerMainWindow_WindowTitle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewportViewModel_EditViewportTitle&quot; resource.
            /// </summary>
            internal static string ViewportViewModel_EditViewportTitle {
                get {
                    return ResourceManager.GetString("ViewportViewModel_EditViewportTitle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;ViewportViewModel_NewViewportTitle&quot; resource.
            /// </summary>
            internal static string ViewportViewModel_NewViewportTitle {
                get {
                    return ResourceManager.GetString("ViewportViewModel_NewViewportTitle", resourceCulture);
                }
            }

            /// <summary>
            ///   Returns the string for the &quot;WallEdgePoints_BothSides&quot; resource.
            /// </summary>
            internal static string WallEdgePoints_BothSides {
                get {
                    return ResourceManager.GetString("WallEdgePoints_BothSides", resourceCulture);
                }
            }

            /// <summary>
            ///   Returns the string for the &quot;WallEdgePoints_External&quot; resource.
            /// </summary>
            internal static string WallEdgePoints_External {
                get {
                    return ResourceManager.GetString("WallEdgePoints_External", resourceCulture);
                }
            }

            /// <summary>
            ///   Returns the string for the &quot;WallEdgePoints_Inside&quot; resource.
            /// </summary>
            internal static string WallEdgePoints_Inside {
                get {
                    return ResourceManager.GetString("WallEdgePoints_Inside", resourceCulture);
                }
            }

            /// <summary>
            ///   Returns the string for the &quot;WallEdgePoints_Outside&quot; resource.
            /// </summary>
            internal static string WallEdgePoints_Outside {
                get {
                    return ResourceManager.GetString("WallEdgePoints_Outside", resourceCulture);
                }
            }

            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_CommonStyles&quot; resource.
            /// </summary>
            internal static string WindowTitle_CommonStyles {
                get {
                    return ResourceManager.GetString("WindowTitle_CommonStyles", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_CreateDataSet&quot; resource.
            /// </summary>
            internal static string WindowTitle_CreateDataSet {
                get {
                    return ResourceManager.GetString("WindowTitle_CreateDataSet", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_CreateDataSource&quot; resource.
            /// </summary>
            internal static string WindowTitle_CreateDataSource {
                get {
                    return ResourceManager.GetString("WindowTitle_CreateDataSource", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_CreateListGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_CreateListGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_CreateListGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_CreateTableGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_CreateTableGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_CreateTableGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditDataSet&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditDataSet {
                get {
                    return ResourceManager.GetString("WindowTitle_EditDataSet", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditDataSource&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditDataSource {
                get {
                    return ResourceManager.GetString("WindowTitle_EditDataSource", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditListGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditListGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_EditListGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditMatrixColumnGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditMatrixColumnGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_EditMatrixColumnGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditMatrixRowGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditMatrixRowGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_EditMatrixRowGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_EditTableGroup&quot; resource.
            /// </summary>
            internal static string WindowTitle_EditTableGroup {
                get {
                    return ResourceManager.GetString("WindowTitle_EditTableGroup", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WindowTitle_LocalStyles&quot; resource.
            /// </summary>
            internal static string WindowTitle_LocalStyles {
                get {
                    return ResourceManager.GetString("WindowTitle_LocalStyles", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsHost_ManageSchemesModelessCheck&quot; resource.
            /// </summary>
            internal static string WinFormsHost_ManageSchemesModelessCheck {
                get {
                    return ResourceManager.GetString("WinFormsHost_ManageSchemesModelessCheck", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsHost_ModalWithModeless_Exception&quot; resource.
            /// </summary>
            internal static string WinFormsHost_ModalWithModeless_Exception {
                get {
                    return ResourceManager.GetString("WinFormsHost_ModalWithModeless_Exception", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_Error_MissingId&quot; resource.
            /// </summary>
            internal static string WinFormsUI_Error_MissingId {
                get {
                    return ResourceManager.GetString("WinFormsUI_Error_MissingId", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_Error_MustHaveId&quot; resource.
            /// </summary>
            internal static string WinFormsUI_Error_MustHaveId {
                get {
                    return ResourceManager.GetString("WinFormsUI_Error_MustHaveId", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_ReportCategoryLoaded&quot; resource.
            /// </summary>
            internal static string WinFormsUI_ReportCategoryLoaded {
                get {
                    return ResourceManager.GetString("WinFormsUI_ReportCategoryLoaded", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_ReportLoaded&quot; resource.
            /// </summary>
            internal static string WinFormsUI_ReportLoaded {
                get {
                    return ResourceManager.GetString("WinFormsUI_ReportLoaded", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_SchemeCategoryLoaded&quot; resource.
            /// </summary>
            internal static string WinFormsUI_SchemeCategoryLoaded {
                get {
                    return ResourceManager.GetString("WinFormsUI_SchemeCategoryLoaded", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_SchemeLoaded&quot; resource.
            /// </summary>
            internal static string WinFormsUI_SchemeLoaded {
                get {
                    return ResourceManager.GetString("WinFormsUI_SchemeLoaded", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;WinFormsUI_TaskGalleryLoaded&quot; resource.
            /// </summary>
            internal static string WinFormsUI_TaskGalleryLoaded {
                get {
                    return ResourceManager.GetString("WinFormsUI_TaskGalleryLoaded", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlDataElementName_InvalidInput&quot; resource.
            /// </summary>
            internal static string XmlDataElementName_InvalidInput {
                get {
                    return ResourceManager.GetString("XmlDataElementName_InvalidInput", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Body&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Body {
                get {
                    return ResourceManager.GetString("XmlNodeName_Body", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Chart&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Chart {
                get {
                    return ResourceManager.GetString("XmlNodeName_Chart", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Corner&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Corner {
                get {
                    return ResourceManager.GetString("XmlNodeName_Corner", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_CustomReportItem&quot; resource.
            /// </summary>
            internal static string XmlNodeName_CustomReportItem {
                get {
                    return ResourceManager.GetString("XmlNodeName_CustomReportItem", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Details&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Details {
                get {
                    return ResourceManager.GetString("XmlNodeName_Details", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_DynamicColumns&quot; resource.
            /// </summary>
            internal static string XmlNodeName_DynamicColumns {
                get {
                    return ResourceManager.GetString("XmlNodeName_DynamicColumns", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_DynamicRows&quot; resource.
            /// </summary>
            internal static string XmlNodeName_DynamicRows {
                get {
                    return ResourceManager.GetString("XmlNodeName_DynamicRows", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_FlowList&quot; resource.
            /// </summary>
            internal static string XmlNodeName_FlowList {
                get {
                    return ResourceManager.GetString("XmlNodeName_FlowList", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Footer&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Footer {
                get {
                    return ResourceManager.GetString("XmlNodeName_Footer", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Header&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Header {
                get {
                    return ResourceManager.GetString("XmlNodeName_Header", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Image&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Image {
                get {
                    return ResourceManager.GetString("XmlNodeName_Image", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Line&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Line {
                get {
                    return ResourceManager.GetString("XmlNodeName_Line", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_List&quot; resource.
            /// </summary>
            internal static string XmlNodeName_List {
                get {
                    return ResourceManager.GetString("XmlNodeName_List", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Matrix&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Matrix {
                get {
                    return ResourceManager.GetString("XmlNodeName_Matrix", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_PageFooter&quot; resource.
            /// </summary>
            internal static string XmlNodeName_PageFooter {
                get {
                    return ResourceManager.GetString("XmlNodeName_PageFooter", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_PageHeader&quot; resource.
            /// </summary>
            internal static string XmlNodeName_PageHeader {
                get {
                    return ResourceManager.GetString("XmlNodeName_PageHeader", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Rectangle&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Rectangle {
                get {
                    return ResourceManager.GetString("XmlNodeName_Rectangle", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Report&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Report {
                get {
                    return ResourceManager.GetString("XmlNodeName_Report", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_ScalingPanel&quot; resource.
            /// </summary>
            internal static string XmlNodeName_ScalingPanel {
                get {
                    return ResourceManager.GetString("XmlNodeName_ScalingPanel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_StackPanel&quot; resource.
            /// </summary>
            internal static string XmlNodeName_StackPanel {
                get {
                    return ResourceManager.GetString("XmlNodeName_StackPanel", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Subreport&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Subreport {
                get {
                    return ResourceManager.GetString("XmlNodeName_Subreport", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_Table&quot; resource.
            /// </summary>
            internal static string XmlNodeName_Table {
                get {
                    return ResourceManager.GetString("XmlNodeName_Table", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_TableCell&quot; resource.
            /// </summary>
            internal static string XmlNodeName_TableCell {
                get {
                    return ResourceManager.GetString("XmlNodeName_TableCell", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_TableCells&quot; resource.
            /// </summary>
            internal static string XmlNodeName_TableCells {
                get {
                    return ResourceManager.GetString("XmlNodeName_TableCells", resourceCulture);
                }
            }
    
            /// <summary>
            ///   Returns the string for the &quot;XmlNodeName_TableRow&quot; resource.
            /// </summary>
            internal static string XmlNodeName_TableRow {
                get {
                    return ResourceManager.GetString("XmlNodeName_TableRow", resourceCulture);
                }
            }
        }
}
