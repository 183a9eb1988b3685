/*
 * Exposes the designer model's localized texts as static read-only properties. Each getter passes
 * one key literal, plus the class's resourceCulture field, to ResourceManager.GetString and
 * returns the result. Nothing is cached, so every read repeats the lookup, and the culture held in
 * resourceCulture at the moment of the read decides which translation comes back. The getters
 * share only those two class-level members and need no call order among themselves. The text
 * reaches the caller exactly as the lookup returns it, with no trimming, formatting or null check
 * here.
 */
namespace LormeNix.Reporting.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        /// <summary>
        /// The first of three dynamic page-margin descriptions (left, right, top). Each margin has
        /// its own entry, so the three can be worded or translated independently. No bottom-margin
        /// counterpart appears in this part of the class.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_Description_DynamicLeftPageMargin {
            get {
                // Only the key literal ties this getter to its resource entry; the property name
                // plays no part in the lookup. Renaming the property is therefore harmless to the
                // lookup. Editing the literal must be matched by the same change to the resource
                // entry's name, or the lookup no longer finds it.
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_DynamicLeftPageMargin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The right-margin counterpart of the left-margin text above, looked up by its own
        /// separate key.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_Description_DynamicRightPageMargin {
            get {
                // resourceCulture is read on every call rather than captured once. Changing it
                // between two reads makes the second read return text for the new culture.
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_DynamicRightPageMargin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The top-margin description, completing the trio of dynamic margin texts for the report
        /// page.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_Description_DynamicTopPageMargin {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_DynamicTopPageMargin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The description text for a report page's Name property. It is a separate entry from the
        /// page's DesignName text below, so changing one leaves the other untouched.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_Description_Name {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Visibility description for the report page. Like every member here, it is static, so
        /// callers read it without creating an instance of the class.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_Description_Visibility {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportPage_Description_Visibility", resourceCulture);
            }
        }
        
        /// <summary>
        /// DesignName entries are kept apart from Description entries under the same prefix, so
        /// each has its own translation.
        /// </summary>
        internal static string DesignerModel_DesignReportPage_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportPage_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry and ParametersDefined below are two separate entries. This class never
        /// chooses between them, so the caller must pick the one that fits the current parameter
        /// list.
        /// </summary>
        internal static string DesignerModel_DesignReportParameters_NoParametersDefined {
            get {
                // Reading this property does not read, load or check its ParametersDefined
                // partner; each getter performs exactly one lookup.
                return ResourceManager.GetString("DesignerModel_DesignReportParameters_NoParametersDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The counterpart of NoParametersDefined. Any placeholder content it may carry is not
        /// filled in here, because the getter returns the looked-up text unchanged.
        /// </summary>
        internal static string DesignerModel_DesignReportParameters_ParametersDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportParameters_ParametersDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The report-settings version of the defined/not-defined split seen for parameters. The
        /// choice between this entry and SettingsDefined likewise rests with the caller.
        /// </summary>
        internal static string DesignerModel_DesignReportSettingDefinitions_NoSettingsDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportSettingDefinitions_NoSettingsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as stored for the active culture. Nothing in this getter inspects how many
        /// settings exist.
        /// </summary>
        internal static string DesignerModel_DesignReportSettingDefinitions_SettingsDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignReportSettingDefinitions_SettingsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The width description for a row grouping, one of three row-grouping entries that differ
        /// only in their key suffix.
        /// </summary>
        internal static string DesignerModel_DesignRowGrouping_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRowGrouping_Description_Width", resourceCulture);
            }
        }
        
        /// <summary>
        /// The plain DesignName for a row grouping. The entry that follows adds a _Static suffix
        /// and is looked up as a different key.
        /// </summary>
        internal static string DesignerModel_DesignRowGrouping_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRowGrouping_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// A second display name for row groupings, distinguished from the previous entry only by
        /// the _Static suffix in its key literal. The two are independent entries, and which one
        /// applies is decided outside this class.
        /// </summary>
        internal static string DesignerModel_DesignRowGrouping_DesignName_Static {
            get {
                return ResourceManager.GetString("DesignerModel_DesignRowGrouping_DesignName_Static", resourceCulture);
            }
        }
        
        /// <summary>
        /// A DefaultName entry, as opposed to a DesignName or Description. DefaultName keys appear
        /// under several element prefixes in this class, each with its own entry.
        /// </summary>
        internal static string DesignerModel_DesignScalingPanel_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignScalingPanel_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The description for the scaling panel's ExcludeItemNotOnFirstPage option. The key
        /// literal is long and must stay in step with the resource entry character for character.
        /// </summary>
        internal static string DesignerModel_DesignScalingPanel_Description_ExcludeItemNotOnFirstPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignScalingPanel_Description_ExcludeItemNotOnFirstPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PanelSizeMode description for the scaling panel, looked up with the same key on
        /// every read.
        /// </summary>
        internal static string DesignerModel_DesignScalingPanel_Description_PanelSizeMode {
            get {
                return ResourceManager.GetString("DesignerModel_DesignScalingPanel_Description_PanelSizeMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Height and Width descriptions for DesignSize are a pair of separate entries. Each
        /// getter fetches only its own text.
        /// </summary>
        internal static string DesignerModel_DesignSize_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSize_Description_Height", resourceCulture);
            }
        }
        
        /// <summary>
        /// The width half of the DesignSize pair. The DesignRowGrouping and DesignTableColumn
        /// prefixes carry other Width descriptions under different keys, so these texts do not
        /// share an entry.
        /// </summary>
        internal static string DesignerModel_DesignSize_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSize_Description_Width", resourceCulture);
            }
        }
        
        /// <summary>
        /// The stack panel's default name, kept apart from its Direction description just below.
        /// </summary>
        internal static string DesignerModel_DesignStackPanel_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStackPanel_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The description for the stack panel's Direction property. The direction option texts
        /// themselves come from the DirectionEnum and FlowListDirectionEnum entries further down.
        /// </summary>
        internal static string DesignerModel_DesignStackPanel_Description_Direction {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStackPanel_Description_Direction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LineHeight description for styles, the only DesignStyle entry in this part of the
        /// class. The background-image entries that follow use a separate
        /// DesignStyleBackgroundImage prefix.
        /// </summary>
        internal static string DesignerModel_DesignStyle_Description_LineHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyle_Description_LineHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The first of six background-image description entries (BackgroundRepeat,
        /// DisplayWholeTiles, ImageAlignment, MIMEType, Source, Value). Each property performs one
        /// independent lookup.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_BackgroundRepeat {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_BackgroundRepeat", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DisplayWholeTiles description, read fresh from the resource set on every access.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_DisplayWholeTiles {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_DisplayWholeTiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ImageAlignment description for style background images.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_ImageAlignment {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_ImageAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps MIMEType in upper case. The literal must match the resource entry exactly
        /// as written, casing included.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_MIMEType {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_MIMEType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Source description. The selectable source options are separate ImageSourceEnum
        /// entries further down, not part of this text.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_Source {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_Source", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Value description for a style background image. The DesignTextbox prefix has a Value
        /// description under a different key.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_Description_Value {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_Description_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// The background-image None text sits under the DesignStyleBackgroundImage prefix and is a
        /// different entry from the GradientTypeEnum_None and ImageSourceEnum_None texts below.
        /// </summary>
        internal static string DesignerModel_DesignStyleBackgroundImage_None {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyleBackgroundImage_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another defined/not-defined pair, here for local styles. This entry and
        /// NoLocalStylesDefined are independent, and the caller decides which applies.
        /// </summary>
        internal static string DesignerModel_DesignStyles_LocalStylesDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyles_LocalStylesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The empty-case partner of LocalStylesDefined. Its key keeps the No prefix, like the
        /// parameter and setting pairs above.
        /// </summary>
        internal static string DesignerModel_DesignStyles_NoLocalStylesDefined {
            get {
                return ResourceManager.GetString("DesignerModel_DesignStyles_NoLocalStylesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// The subreport's default name, the first of the DesignSubreport entries.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Before and after pre-calculated-values descriptions for subreports are two separate
        /// entries. This one covers the After case and is declared ahead of AlwaysLoadData.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_AfterPrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_AfterPrecalculatedValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AlwaysLoadData description for subreports.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_AlwaysLoadData {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_AlwaysLoadData", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Before counterpart of AfterPrecalculatedValues. Its key spells Precalculated in
        /// full, while the table-row entries below use the shorter Precalc, so the two families
        /// must not be confused when editing keys.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_BeforePrecalculatedValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_BeforePrecalculatedValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MergeTransactions description for subreports.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_MergeTransactions {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_MergeTransactions", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Parameters description for subreports. It is a different entry from the
        /// DesignReportParameters texts above.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_Parameters {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_Parameters", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SettingsDisplayName description under the subreport prefix. The text is returned
        /// exactly as the lookup yields it.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_SettingsDisplayName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_SettingsDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key writes SubReport with a capital R, unlike the DesignSubreport prefix itself.
        /// Both spellings must be kept exactly as they are for the lookup to find this entry.
        /// </summary>
        internal static string DesignerModel_DesignSubreport_Description_SubReport {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubreport_Description_SubReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// The subtotal's default name, distinct from its DesignName entry three properties below.
        /// </summary>
        internal static string DesignerModel_DesignSubtotal_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubtotal_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DataElementOutput description for subtotals. DesignTable has a separate
        /// DetailDataElementOutput entry.
        /// </summary>
        internal static string DesignerModel_DesignSubtotal_Description_DataElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubtotal_Description_DataElementOutput", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Position description for subtotals.
        /// </summary>
        internal static string DesignerModel_DesignSubtotal_Description_Position {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubtotal_Description_Position", resourceCulture);
            }
        }
        
        /// <summary>
        /// The subtotal DesignName, fetched with a fresh lookup on each read like every other
        /// getter here.
        /// </summary>
        internal static string DesignerModel_DesignSubtotal_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignSubtotal_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The start of the DesignTable entries: a default name, three Detail data descriptions,
        /// RepeatCount and a header name.
        /// </summary>
        internal static string DesignerModel_DesignTable_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DetailDataCollectionName description. It and DetailDataElementName differ only in
        /// the word Collection versus Element in the key.
        /// </summary>
        internal static string DesignerModel_DesignTable_Description_DetailDataCollectionName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_Description_DetailDataCollectionName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DetailDataElementName description for tables.
        /// </summary>
        internal static string DesignerModel_DesignTable_Description_DetailDataElementName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_Description_DetailDataElementName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DetailDataElementOutput description for tables.
        /// </summary>
        internal static string DesignerModel_DesignTable_Description_DetailDataElementOutput {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_Description_DetailDataElementOutput", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RepeatCount description for tables.
        /// </summary>
        internal static string DesignerModel_DesignTable_Description_RepeatCount {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_Description_RepeatCount", resourceCulture);
            }
        }
        
        /// <summary>
        /// HeaderName is a table-level entry. The DesignTableHeaderRow prefix further down has its
        /// own DesignName entry under a different key.
        /// </summary>
        internal static string DesignerModel_DesignTable_HeaderName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTable_HeaderName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The design name for a single table cell.
        /// </summary>
        internal static string DesignerModel_DesignTableCell_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableCell_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Table columns have two kinds of entries for the same properties: Description texts (here
        /// DynamicWidth and Width) and PropertyName texts just below. Each kind has its own key, so
        /// the two can differ.
        /// </summary>
        internal static string DesignerModel_DesignTableColumn_Description_DynamicWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableColumn_Description_DynamicWidth", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Width description for table columns.
        /// </summary>
        internal static string DesignerModel_DesignTableColumn_Description_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableColumn_Description_Width", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DesignName for table columns, between the Description and PropertyName entries.
        /// </summary>
        internal static string DesignerModel_DesignTableColumn_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableColumn_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PropertyName counterpart of the DynamicWidth description. Changing one key does not
        /// affect the other.
        /// </summary>
        internal static string DesignerModel_DesignTableColumn_PropertyName_DynamicWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableColumn_PropertyName_DynamicWidth", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Width property name for columns. This entry is separate from the Width description
        /// above.
        /// </summary>
        internal static string DesignerModel_DesignTableColumn_PropertyName_Width {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableColumn_PropertyName_Width", resourceCulture);
            }
        }
        
        /// <summary>
        /// The design name for a table footer row. Header and plain rows have their own DesignName
        /// entries below.
        /// </summary>
        internal static string DesignerModel_DesignTableFooterRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableFooterRow_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// A table group's default name. Grouping and Sorting descriptions follow under the same
        /// prefix.
        /// </summary>
        internal static string DesignerModel_DesignTableGroup_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableGroup_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Grouping description for table groups.
        /// </summary>
        internal static string DesignerModel_DesignTableGroup_Description_Grouping {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableGroup_Description_Grouping", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Sorting description for table groups.
        /// </summary>
        internal static string DesignerModel_DesignTableGroup_Description_Sorting {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableGroup_Description_Sorting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The header-row design name.
        /// </summary>
        internal static string DesignerModel_DesignTableHeaderRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableHeaderRow_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The table-row key uses the abbreviation Precalc, unlike the subreport entries. It must
        /// be written exactly this way in the resource entry.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_AfterRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_AfterRowPrecalcValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Before counterpart of AfterRowPrecalcValues, looked up independently.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_BeforeRowPrecalcValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_BeforeRowPrecalcValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Height description for table rows.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_Height {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_Height", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Hidden description for table rows.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_Hidden {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_Hidden", resourceCulture);
            }
        }
        
        /// <summary>
        /// MinSpaceInColumn and MinSpaceOnPage are separate descriptions. The Hint_MinSpaceOnPage
        /// entry further down is yet another key.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_MinSpaceInColumn {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_MinSpaceInColumn", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MinSpaceOnPage description for table rows.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_Description_MinSpaceOnPage {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_Description_MinSpaceOnPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DesignName for a plain table row.
        /// </summary>
        internal static string DesignerModel_DesignTableRow_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTableRow_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the first DesignTextbox entry, with a lower-case b. DefaultName and RecoveryName
        /// further down use DesignTextBox with a capital B, and each key literal must keep its own
        /// casing to match its entry.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_ActivePreviewValues {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_ActivePreviewValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AllowEdit description for text boxes.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_AllowEdit {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_AllowEdit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Angle description for text boxes.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_Angle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AutoFitText description. The MaximumFontSize and MinimumFontSize descriptions below
        /// are separate entries under the same prefix.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_AutoFitText {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_AutoFitText", resourceCulture);
            }
        }
        
        /// <summary>
        /// CanGrow and CanShrink each have their own entry, so their wording can be changed
        /// independently.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_CanGrow {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_CanGrow", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CanShrink description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_CanShrink {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_CanShrink", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DataElementStyle description for text boxes.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_DataElementStyle {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_DataElementStyle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DisplayTrailingSpaces description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_DisplayTrailingSpaces {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_DisplayTrailingSpaces", resourceCulture);
            }
        }
        
        /// <summary>
        /// The HideDuplicates description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_HideDuplicates {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_HideDuplicates", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key spells Behaviour with a u, as does TextSplitBehaviour below. The literal must
        /// match the resource entry spelling exactly.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_LineBreakBehaviour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_LineBreakBehaviour", resourceCulture);
            }
        }
        
        /// <summary>
        /// Maximum and minimum allowed-height descriptions are separate entries, as are the
        /// minimum-width and font-size bounds. Nothing here relates or checks their values.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MaximumAllowedHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MaximumAllowedHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MaximumFontSize description, read separately from MinimumFontSize.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MaximumFontSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MaximumFontSize", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MinimumAllowedHeight description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MinimumAllowedHeight {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MinimumAllowedHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MinimumAllowedWidth description. No maximum-width counterpart appears in this part
        /// of the class.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MinimumAllowedWidth {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MinimumAllowedWidth", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MinimumFontSize description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MinimumFontSize {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MinimumFontSize", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MultilineEdit description, separate from AllowEdit above.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_MultilineEdit {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_MultilineEdit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SaveToDataSet description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_SaveToDataSet {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_SaveToDataSet", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TextSplitBehaviour description, with the same Behaviour spelling as
        /// LineBreakBehaviour.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_TextSplitBehaviour {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_TextSplitBehaviour", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TextTrimming description.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_TextTrimming {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_TextTrimming", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text-box Value description, distinct from the background-image Value description
        /// above.
        /// </summary>
        internal static string DesignerModel_DesignTextbox_Description_Value {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextbox_Description_Value", resourceCulture);
            }
        }
        
        /// <summary>
        /// Note the capital B in DesignTextBox. This entry and RecoveryName are looked up under
        /// that casing, while the Description entries above use DesignTextbox.
        /// </summary>
        internal static string DesignerModel_DesignTextBox_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextBox_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// A second naming entry for text boxes, kept separate from DefaultName.
        /// </summary>
        internal static string DesignerModel_DesignTextBox_RecoveryName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTextBox_RecoveryName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Caption description for titles.
        /// </summary>
        internal static string DesignerModel_DesignTitle_Description_Caption {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTitle_Description_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Rotation description for titles. It is a separate entry from the text-box Angle
        /// description.
        /// </summary>
        internal static string DesignerModel_DesignTitle_Description_Rotation {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTitle_Description_Rotation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The title's DesignName.
        /// </summary>
        internal static string DesignerModel_DesignTitle_DesignName {
            get {
                return ResourceManager.GetString("DesignerModel_DesignTitle_DesignName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The first of the option-text entries whose keys carry an Enum segment. Each option has
        /// its own key; this class maps no enum values, so any such mapping happens in the calling
        /// code.
        /// </summary>
        internal static string DesignerModel_DirectionEnum_LTR {
            get {
                return ResourceManager.GetString("DesignerModel_DirectionEnum_LTR", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RTL option text, paired with LTR above.
        /// </summary>
        internal static string DesignerModel_DirectionEnum_RTL {
            get {
                return ResourceManager.GetString("DesignerModel_DirectionEnum_RTL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The embedded image's default name. The EmbeddedImages entries below, in the plural, form
        /// a separate None/One/Many set.
        /// </summary>
        internal static string DesignerModel_EmbeddedImage_DefaultName {
            get {
                return ResourceManager.GetString("DesignerModel_EmbeddedImage_DefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FileFilter text for embedded images. It is returned as stored, and this class does
        /// not check its format.
        /// </summary>
        internal static string DesignerModel_EmbeddedImage_FileFilter {
            get {
                return ResourceManager.GetString("DesignerModel_EmbeddedImage_FileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The plural embedded-image entries are three independent keys (Many, None, One). The
        /// class provides no count-based selection, so callers pick the entry themselves.
        /// </summary>
        internal static string DesignerModel_EmbeddedImages_Many {
            get {
                return ResourceManager.GetString("DesignerModel_EmbeddedImages_Many", resourceCulture);
            }
        }
        
        /// <summary>
        /// The None member of the embedded-images set.
        /// </summary>
        internal static string DesignerModel_EmbeddedImages_None {
            get {
                return ResourceManager.GetString("DesignerModel_EmbeddedImages_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// The One member of the embedded-images set.
        /// </summary>
        internal static string DesignerModel_EmbeddedImages_One {
            get {
                return ResourceManager.GetString("DesignerModel_EmbeddedImages_One", resourceCulture);
            }
        }
        
        /// <summary>
        /// The first of five error-message entries. Each error text is a separate key, and getters
        /// only look them up; none of them raises or reports anything.
        /// </summary>
        internal static string DesignerModel_Error_DuplicateEmbeddedImageName {
            get {
                return ResourceManager.GetString("DesignerModel_Error_DuplicateEmbeddedImageName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The duplicate-parameter error text, separate from the duplicate embedded-image name
        /// error above.
        /// </summary>
        internal static string DesignerModel_Error_DuplicateParameter {
            get {
                return ResourceManager.GetString("DesignerModel_Error_DuplicateParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The error text for an embedded image without a MIME type.
        /// </summary>
        internal static string DesignerModel_Error_EmbeddedImageNoMimeType {
            get {
                return ResourceManager.GetString("DesignerModel_Error_EmbeddedImageNoMimeType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The invalid embedded-image name error.
        /// </summary>
        internal static string DesignerModel_Error_InvalidEmbeddedImageName {
            get {
                return ResourceManager.GetString("DesignerModel_Error_InvalidEmbeddedImageName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The invalid parameter name error, the last of the Error entries.
        /// </summary>
        internal static string DesignerModel_Error_InvalidParameterName {
            get {
                return ResourceManager.GetString("DesignerModel_Error_InvalidParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FalseText entry. No TrueText counterpart appears in this part of the class.
        /// </summary>
        internal static string DesignerModel_FalseText {
            get {
                return ResourceManager.GetString("DesignerModel_FalseText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The flow-list direction options: LeftRight, TopDown, TopDownFill and Unknown, each under
        /// its own key.
        /// </summary>
        internal static string DesignerModel_FlowListDirectionEnum_LeftRight {
            get {
                return ResourceManager.GetString("DesignerModel_FlowListDirectionEnum_LeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TopDown option text.
        /// </summary>
        internal static string DesignerModel_FlowListDirectionEnum_TopDown {
            get {
                return ResourceManager.GetString("DesignerModel_FlowListDirectionEnum_TopDown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TopDownFill option text. Its key shares the TopDown prefix, so the full literal must
        /// be kept intact to reach the right entry.
        /// </summary>
        internal static string DesignerModel_FlowListDirectionEnum_TopDownFill {
            get {
                return ResourceManager.GetString("DesignerModel_FlowListDirectionEnum_TopDownFill", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Unknown option text for flow-list direction.
        /// </summary>
        internal static string DesignerModel_FlowListDirectionEnum_Unknown {
            get {
                return ResourceManager.GetString("DesignerModel_FlowListDirectionEnum_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The font-style options, Italic and Normal.
        /// </summary>
        internal static string DesignerModel_FontStyleEnum_Italic {
            get {
                return ResourceManager.GetString("DesignerModel_FontStyleEnum_Italic", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Normal font-style text. It is a different key from the FontWeightEnum_Normal entry
        /// below, even though the option name is the same.
        /// </summary>
        internal static string DesignerModel_FontStyleEnum_Normal {
            get {
                return ResourceManager.GetString("DesignerModel_FontStyleEnum_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        /// The font-weight option texts start here: Bold, Bolder, Lighter, Normal, then W100
        /// through W900. That makes thirteen entries, each with its own key.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_Bold {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_Bold", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bolder option text.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_Bolder {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_Bolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Lighter option text.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_Lighter {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_Lighter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Normal font-weight text, separate from the font-style Normal entry above.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_Normal {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        /// The first of the W-numbered font-weight entries. Each one is an independent lookup with
        /// no numeric handling in the getter.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W100 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W100", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W200 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W200 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W200", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W300 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W300 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W300", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W400 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W400 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W400", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W500 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W500 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W500", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W600 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W600 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W600", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W700 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W700 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W700", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W800 font-weight entry.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W800 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W800", resourceCulture);
            }
        }
        
        /// <summary>
        /// The W900 font-weight entry, the last of the font-weight set.
        /// </summary>
        internal static string DesignerModel_FontWeightEnum_W900 {
            get {
                return ResourceManager.GetString("DesignerModel_FontWeightEnum_W900", resourceCulture);
            }
        }
        
        /// <summary>
        /// The gradient-type options: Center, DiagonalLeft, DiagonalRight, HorizontalCenter,
        /// LeftRight, None, TopBottom and VerticalCenter. They are declared in alphabetical key
        /// order, not grouped by meaning.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_Center {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_Center", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DiagonalLeft gradient text.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_DiagonalLeft {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_DiagonalLeft", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DiagonalRight gradient text.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_DiagonalRight {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_DiagonalRight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The HorizontalCenter gradient text, a separate entry from the plain Center option.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_HorizontalCenter {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_HorizontalCenter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LeftRight gradient text. It is a different key from FlowListDirectionEnum_LeftRight.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_LeftRight {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_LeftRight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The None gradient option.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_None {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TopBottom gradient text.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_TopBottom {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_TopBottom", resourceCulture);
            }
        }
        
        /// <summary>
        /// The VerticalCenter gradient text, the last gradient option.
        /// </summary>
        internal static string DesignerModel_GradientTypeEnum_VerticalCenter {
            get {
                return ResourceManager.GetString("DesignerModel_GradientTypeEnum_VerticalCenter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Hint entries begin here: AllowedDimension, FromStyle, Inherit, MinSpaceOnPage,
        /// MultipleValues, ReportingRequiredPageSize and ReportTranslation. Like every getter here,
        /// they return text and apply no logic.
        /// </summary>
        internal static string DesignerModel_Hint_AllowedDimension {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_AllowedDimension", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FromStyle hint.
        /// </summary>
        internal static string DesignerModel_Hint_FromStyle {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_FromStyle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Inherit hint. The ImageSourceEnum_Inherited option below is a separate entry.
        /// </summary>
        internal static string DesignerModel_Hint_Inherit {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_Inherit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MinSpaceOnPage hint, distinct from the table-row MinSpaceOnPage description.
        /// </summary>
        internal static string DesignerModel_Hint_MinSpaceOnPage {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_MinSpaceOnPage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MultipleValues hint.
        /// </summary>
        internal static string DesignerModel_Hint_MultipleValues {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_MultipleValues", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ReportingRequiredPageSize hint.
        /// </summary>
        internal static string DesignerModel_Hint_ReportingRequiredPageSize {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_ReportingRequiredPageSize", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ReportTranslation hint, the last Hint entry.
        /// </summary>
        internal static string DesignerModel_Hint_ReportTranslation {
            get {
                return ResourceManager.GetString("DesignerModel_Hint_ReportTranslation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The image-repeat options (NoRepeat, Repeat, RepeatX, RepeatY) each have their own key.
        /// The DesignStyleBackgroundImage BackgroundRepeat description above is a different entry.
        /// </summary>
        internal static string DesignerModel_ImageRepeat_NoRepeat {
            get {
                return ResourceManager.GetString("DesignerModel_ImageRepeat_NoRepeat", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Repeat option text.
        /// </summary>
        internal static string DesignerModel_ImageRepeat_Repeat {
            get {
                return ResourceManager.GetString("DesignerModel_ImageRepeat_Repeat", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RepeatX option text.
        /// </summary>
        internal static string DesignerModel_ImageRepeat_RepeatX {
            get {
                return ResourceManager.GetString("DesignerModel_ImageRepeat_RepeatX", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RepeatY option text.
        /// </summary>
        internal static string DesignerModel_ImageRepeat_RepeatY {
            get {
                return ResourceManager.GetString("DesignerModel_ImageRepeat_RepeatY", resourceCulture);
            }
        }
        
        /// <summary>
        /// The image-sizing options: AutoSize, Clip, Fit, FitProportional, ShrinkOnly and
        /// ShrinkProportional. Each is a separate lookup.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_AutoSize {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_AutoSize", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Clip sizing option.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_Clip {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_Clip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Fit sizing option. FitProportional below is a different key even though it shares
        /// this prefix.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_Fit {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_Fit", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FitProportional sizing option.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_FitProportional {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_FitProportional", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ShrinkOnly sizing option.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_ShrinkOnly {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_ShrinkOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ShrinkProportional sizing option.
        /// </summary>
        internal static string DesignerModel_ImageSizingEnum_ShrinkProportional {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSizingEnum_ShrinkProportional", resourceCulture);
            }
        }
        
        /// <summary>
        /// The image-source options: Database, Embedded, External, Inherited, None and Shared.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_Database {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_Database", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Embedded source option. DesignerModel_ImageTextEmbedded at the end of the class is a
        /// different key.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_Embedded {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_Embedded", resourceCulture);
            }
        }
        
        /// <summary>
        /// The External source option.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_External {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_External", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Inherited source option.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_Inherited {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_Inherited", resourceCulture);
            }
        }
        
        /// <summary>
        /// The None source option, separate from the background-image and gradient None entries.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_None {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Shared source option.
        /// </summary>
        internal static string DesignerModel_ImageSourceEnum_Shared {
            get {
                return ResourceManager.GetString("DesignerModel_ImageSourceEnum_Shared", resourceCulture);
            }
        }
        
        /// <summary>
        /// ImageTextDatabase has no Enum segment in its key and is looked up separately from
        /// ImageSourceEnum_Database.
        /// </summary>
        internal static string DesignerModel_ImageTextDatabase {
            get {
                return ResourceManager.GetString("DesignerModel_ImageTextDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last entry in this part of the class. It is independent of ImageSourceEnum_Embedded
        /// and fetched with the same per-read lookup as every other property.
        /// </summary>
        internal static string DesignerModel_ImageTextEmbedded {
            get {
                return ResourceManager.GetString("DesignerModel_ImageTextEmbedded", resourceCulture);
            }
        }
    }
}
