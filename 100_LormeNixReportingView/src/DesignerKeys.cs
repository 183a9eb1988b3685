/*
 * Defines the WPF resource keys under which the report designer's property editor templates,
 * styles, glyph resources and data grid styles are stored and looked up. Each key is a
 * ComponentResourceKey built from the DesignerKeys type and a string id. A ComponentResourceKey
 * takes its Assembly from that type, and two keys are equal when both the type and the id match,
 * so an entry registered under one of these fields is also found by an equal key built elsewhere.
 * XAML can reach a key through x:Static on the field, or rebuild an equal key with the
 * ComponentResourceKey markup extension using the same type and id. The class holds no logic; its
 * only state is these readonly keys, created when the type is first touched.
 */
using System.Windows;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Static holder for keys only. Its static field initializers run in the order written when the
    /// type is first used, but no key depends on another, so the order of the fields can change
    /// freely. The fields are readonly, so the reference each one holds cannot be swapped out after
    /// initialization.
    /// </summary>
    public static class DesignerKeys
    {
        /// <summary>
        /// The id string is kept identical to the field name throughout this class. The field name
        /// and the id are separate, though: renaming the field breaks x:Static references but
        /// leaves the key value unchanged. Changing the string changes the key itself, and any
        /// resource or lookup still using the old id stops matching. When a lookup misses, a
        /// StaticResource reference fails while the XAML is loaded, and a DynamicResource reference
        /// leaves the property at its default value.
        /// </summary>
        public static readonly ComponentResourceKey DesignItemNameTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignItemNameTemplateKey");
        /// <summary>
        /// Each plain editor key and its Combo counterpart differ only in their id, so they are
        /// unequal keys. Each one needs its own resource entry, and neither falls back to the
        /// other.
        /// </summary>
        public static readonly ComponentResourceKey GeneralValueEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "GeneralValueEditorTemplateKey");
        public static readonly ComponentResourceKey GeneralValueComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "GeneralValueComboEditorTemplateKey");
        /// <summary>
        /// The Style-prefixed keys form a separate set from the General and Expression ones. They
        /// share no id with those keys, so replacing a resource under one set leaves the matching
        /// entry in the other set untouched.
        /// </summary>
        public static readonly ComponentResourceKey StyleValueEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "StyleValueEditorTemplateKey");
        public static readonly ComponentResourceKey StyleValueComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "StyleValueComboEditorTemplateKey");
        public static readonly ComponentResourceKey StyleFontFamilyValueComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "StyleFontFamilyValueComboEditorTemplateKey");
        public static readonly ComponentResourceKey StyleBorderEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "StyleBorderEditorTemplateKey");
        /// <summary>
        /// Every new key must be built with typeof(DesignerKeys), as all of these are. Passing
        /// another type would give the key that type's assembly and make it unequal to resources
        /// already registered under this class.
        /// </summary>
        public static readonly ComponentResourceKey ExpressionValueEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ExpressionValueEditorTemplateKey");
        public static readonly ComponentResourceKey ExpressionValueComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ExpressionValueComboEditorTemplateKey");
        public static readonly ComponentResourceKey FontFamilyExpressionValueComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "FontFamilyExpressionValueComboEditorTemplateKey");
        public static readonly ComponentResourceKey NamedStyleValueEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "NamedStyleValueEditorTemplateKey");
        /// <summary>
        /// The Design-prefixed editor keys follow the same pattern. The name is only part of the id
        /// string and has no effect on how the key is resolved; resolution depends only on the type
        /// and the id.
        /// </summary>
        public static readonly ComponentResourceKey DesignRSizeEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignRSizeEditorTemplateKey");
        public static readonly ComponentResourceKey BlockWidthEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BlockWidthEditorTemplateKey");
        public static readonly ComponentResourceKey DesignReportParametersEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignReportParametersEditorTemplateKey");
        public static readonly ComponentResourceKey DesignReportSettingDefinitionsEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignReportSettingDefinitionsEditorTemplateKey");
        public static readonly ComponentResourceKey DesignReportCategoriesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignReportCategoriesEditorTemplateKey");
        public static readonly ComponentResourceKey DesignGroupingSortingEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignGroupingSortingEditorTemplateKey");
        public static readonly ComponentResourceKey DesignBorderEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignBorderEditorTemplateKey");
        public static readonly ComponentResourceKey DesignStylesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignStylesEditorTemplateKey");
        public static readonly ComponentResourceKey DesignCodeEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignCodeEditorTemplateKey");
        public static readonly ComponentResourceKey DesignModulesClassesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignModulesClassesEditorTemplateKey");
        public static readonly ComponentResourceKey SharedImageEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "SharedImageEditorTemplateKey");
        public static readonly ComponentResourceKey SubreportEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "SubreportEditorTemplateKey");
        public static readonly ComponentResourceKey SubreportParametersEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "SubreportParametersEditorTemplateKey");
        public static readonly ComponentResourceKey EmbeddedImagesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "EmbeddedImagesEditorTemplateKey");
        public static readonly ComponentResourceKey EmbeddedValueListsEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "EmbeddedValueListsEditorTemplateKey");
        public static readonly ComponentResourceKey ReportSettingsEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportSettingsEditorTemplateKey");
        public static readonly ComponentResourceKey FiltersEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "FiltersEditorTemplateKey");
        public static readonly ComponentResourceKey SortingsEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "SortingsEditorTemplateKey");
        /// <summary>
        /// Two fields given the same id string would be equal keys and would resolve to the same
        /// single resource entry. Each id in this class is therefore kept distinct.
        /// </summary>
        public static readonly ComponentResourceKey ImageSourceExpressionValueEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ImageSourceExpressionValueEditorTemplateKey");
        public static readonly ComponentResourceKey GroupReferenceEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "GroupReferenceEditorTemplateKey");
        public static readonly ComponentResourceKey DataSetReferenceEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DataSetReferenceEditorTemplateKey");
        public static readonly ComponentResourceKey ColourExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ColourExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey LineStyleExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "LineStyleExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey GridLineStyleExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "GridLineStyleExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey ItemLineStyleExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ItemLineStyleExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey ReportUnitExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportUnitExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey LineWidthExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "LineWidthExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey StyleColourExpressionEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "StyleColourExpressionEditorTemplateKey");
        public static readonly ComponentResourceKey ReportPrerequisiteCommandTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportPrerequisiteCommandTemplateKey");
        public static readonly ComponentResourceKey EditChartDataTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "EditChartDataTemplateKey");
        public static readonly ComponentResourceKey EditCustomPaletteTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "EditCustomPaletteTemplateKey");
        public static readonly ComponentResourceKey PageSizeTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "PageSizeTemplateKey");
        public static readonly ComponentResourceKey ReportTranslationsTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportTranslationsTemplateKey");
        /// <summary>
        /// The id is taken verbatim from the field name, like every other key here. The name is
        /// used as it stands.
        /// </summary>
        public static readonly ComponentResourceKey CriUiDescriptorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "CriUiDescriptorTemplateKey");
        public static readonly ComponentResourceKey ComposerDialogLauncherEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ComposerDialogLauncherEditorTemplateKey");
        public static readonly ComponentResourceKey ComposerSharedImageEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ComposerSharedImageEditorTemplateKey");
        public static readonly ComponentResourceKey ComposerPrimaryDataContextEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ComposerPrimaryDataContextEditorTemplateKey");
        public static readonly ComponentResourceKey AllowedPrimaryContextTypesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "AllowedPrimaryContextTypesEditorTemplateKey");
        public static readonly ComponentResourceKey PrimaryDataContextEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "PrimaryDataContextEditorTemplateKey");
        public static readonly ComponentResourceKey DataContextEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DataContextEditorTemplateKey");
        public static readonly ComponentResourceKey ReportNameEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportNameEditorTemplateKey");
        public static readonly ComponentResourceKey ComposedReportNameEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ComposedReportNameEditorTemplateKey");
        /// <summary>
        /// AngleEditorTemplateKey and IntAngleEditorTemplateKey are distinct keys. A view that
        /// needs either editor must look it up by its own key, since one will not find the other's
        /// resource.
        /// </summary>
        public static readonly ComponentResourceKey AngleEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "AngleEditorTemplateKey");
        public static readonly ComponentResourceKey IntAngleEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "IntAngleEditorTemplateKey");
        public static readonly ComponentResourceKey RangeEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "RangeEditorTemplateKey");
        public static readonly ComponentResourceKey CanGrowOrShrinkEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "CanGrowOrShrinkEditorTemplateKey");
        public static readonly ComponentResourceKey MaximumAllowedHeightTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "MaximumAllowedHeightTemplateKey");
        public static readonly ComponentResourceKey TextSplitComboEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "TextSplitComboEditorTemplateKey");
        public static readonly ComponentResourceKey MinimumAllowedDimensionTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "MinimumAllowedDimensionTemplateKey");
        public static readonly ComponentResourceKey FontSizeLimitEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "FontSizeLimitEditorTemplateKey");
        public static readonly ComponentResourceKey ReportSecuredTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportSecuredTemplateKey");
        public static readonly ComponentResourceKey DesignPrecalcValuesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DesignPrecalcValuesEditorTemplateKey");
        public static readonly ComponentResourceKey ComposerReportSecuredTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ComposerReportSecuredTemplateKey");
        public static readonly ComponentResourceKey ReportSettingNameTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ReportSettingNameTemplateKey");
        public static readonly ComponentResourceKey ActivePreviewSaveEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ActivePreviewSaveEditorTemplateKey");
        public static readonly ComponentResourceKey ActivePreviewMultilineEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ActivePreviewMultilineEditorTemplateKey");
        public static readonly ComponentResourceKey ActivePreviewValuesEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "ActivePreviewValuesEditorTemplateKey");
        /// <summary>
        /// A ComponentResourceKey places no limit on the kind of object stored under it. The
        /// Template, Style and Glyph endings in these ids describe the intended resource only by
        /// name, as with FormatPainterCategoryStyleKey two lines below.
        /// </summary>
        public static readonly ComponentResourceKey FormatPainterPropertyTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "FormatPainterPropertyTemplateKey");
        public static readonly ComponentResourceKey FormatPainterBorderPropertyTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "FormatPainterBorderPropertyTemplateKey");
        public static readonly ComponentResourceKey FormatPainterCategoryStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "FormatPainterCategoryStyleKey");
        /// <summary>
        /// The Basic property editor keys come as a set of seven, one per value kind listed in
        /// their ids: string, bool, entity, enum, size, int and double. Adding a new kind means
        /// adding a key here and registering a resource under it.
        /// </summary>
        public static readonly ComponentResourceKey BasicStringPropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicStringPropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicBoolPropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicBoolPropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicEntityPropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicEntityPropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicEnumPropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicEnumPropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicSizePropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicSizePropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicIntPropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicIntPropertyEditorTemplateKey");
        public static readonly ComponentResourceKey BasicDoublePropertyEditorTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "BasicDoublePropertyEditorTemplateKey");
        /// <summary>
        /// Each editor button has one key for its button style and a separate key for its glyph.
        /// Because these are independent keys, the glyph resource can be replaced or looked up
        /// without touching the button style, and the reverse.
        /// </summary>
        public static readonly ComponentResourceKey EditorAddButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorAddButtonStyleKey");
        public static readonly ComponentResourceKey EditorDeleteButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorDeleteButtonStyleKey");
        public static readonly ComponentResourceKey EditorPlusGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorPlusGlyphKey");
        public static readonly ComponentResourceKey EditorCrossGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorCrossGlyphKey");
        public static readonly ComponentResourceKey EditorButtonBackgroundKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorButtonBackgroundKey");
        public static readonly ComponentResourceKey EditorEditButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorEditButtonStyleKey");
        public static readonly ComponentResourceKey EditorEditGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorEditGlyphKey");
        /// <summary>
        /// The Sum and Rearrange entries use CheckBox style keys where the other editor entries use
        /// Button style keys. Only the id text differs; the kind of key is the same.
        /// </summary>
        public static readonly ComponentResourceKey EditorSumCheckBoxStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorSumCheckBoxStyleKey");
        public static readonly ComponentResourceKey EditorSigmaGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorSigmaGlyphKey");
        public static readonly ComponentResourceKey EditorDuplicateButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorDuplicateButtonStyleKey");
        public static readonly ComponentResourceKey EditorDuplicateGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorDuplicateGlyphKey");
        /// <summary>
        /// The four move directions each have their own style and glyph key, giving eight keys in
        /// all. A template that uses one direction needs only that pair of resources.
        /// </summary>
        public static readonly ComponentResourceKey EditorMoveLeftButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveLeftButtonStyleKey");
        public static readonly ComponentResourceKey EditorMoveLeftGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveLeftGlyphKey");
        public static readonly ComponentResourceKey EditorMoveRightButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveRightButtonStyleKey");
        public static readonly ComponentResourceKey EditorMoveRightGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveRightGlyphKey");
        public static readonly ComponentResourceKey EditorMoveUpButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveUpButtonStyleKey");
        public static readonly ComponentResourceKey EditorMoveUpGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveUpGlyphKey");
        public static readonly ComponentResourceKey EditorMoveDownButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveDownButtonStyleKey");
        public static readonly ComponentResourceKey EditorMoveDownGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorMoveDownGlyphKey");
        public static readonly ComponentResourceKey EditorRearrangeCheckBoxStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorRearrangeCheckBoxStyleKey");
        public static readonly ComponentResourceKey EditorRearrangeGlyphKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorRearrangeGlyphKey");
        /// <summary>
        /// These two keys differ only in their id suffix. A resource registered under one is not
        /// found by a lookup using the other.
        /// </summary>
        public static readonly ComponentResourceKey EditorPartBorderStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorPartBorderStyleKey");
        public static readonly ComponentResourceKey EditorPartBorderBackgroundStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "EditorPartBorderBackgroundStyleKey");
        /// <summary>
        /// The final three keys serve data grid usage and are built the same way as every key
        /// above. Lookup rules therefore match the rest of the class: same type, exact id.
        /// </summary>
        public static readonly ComponentResourceKey DataGridValidationTemplateKey = new ComponentResourceKey(typeof(DesignerKeys), "DataGridValidationTemplateKey");
        public static readonly ComponentResourceKey DataGridExpressionButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "DataGridExpressionButtonStyleKey");
        public static readonly ComponentResourceKey DataGridDialogLauncherButtonStyleKey = new ComponentResourceKey(typeof(DesignerKeys), "DataGridDialogLauncherButtonStyleKey");
    }
}
