using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.Controls
{
    /*
     * RESOURCES : Keys in Code Behind
     * Creating Keys referencing resources embedded in the assemblies.
     * Using a resource dictionary instead of storing the keys
     * being stored in the application resources dictionary.
     * Code behind used Key not to be removed when refactoring
     * Cannot use `{ }' characters, such string leads to a parse exception.
     */
    public static class ResourceKeys
    {
        # region >> Drag Image Pan
        /// <summary>
        /// Each key pairs this type with a string id, so a resource dictionary can define it by
        /// x:Static and code can look it up without depending on application resources.
        /// </summary>
        public static readonly ComponentResourceKey DragPanAnchorAllImageKey = new ComponentResourceKey(typeof(ResourceKeys), "DragPanAnchorAllImageKey");
        public static readonly ComponentResourceKey DragPanAnchorNSImageKey = new ComponentResourceKey(typeof(ResourceKeys), "DragPanAnchorNSImageKey");
        public static readonly ComponentResourceKey DragPanAnchorWEImageKey = new ComponentResourceKey(typeof(ResourceKeys), "DragPanAnchorWEImageKey");
        public static readonly ComponentResourceKey InfoTipImageKey = new ComponentResourceKey(typeof(ResourceKeys), "InfoTipImageKey");
        public static readonly ComponentResourceKey InfoTipHelpImageKey = new ComponentResourceKey(typeof(ResourceKeys), "InfoTipHelpImageKey");
        # endregion

        # region >>  ReportViewControl

        /// <summary>
        /// A fixed colour rather than a key, so it can be used directly from code without a
        /// resource lookup.
        /// </summary>
        public static readonly Color SystemColorsHighlightBrushColour = Color.FromRgb(194, 228, 246);

        public static readonly ComponentResourceKey DateEditBoxStyleKey = new ComponentResourceKey(typeof(ResourceKeys), "DateEditBoxStyleKey");
        public static readonly ComponentResourceKey IntValueEditBoxStyleKey = new ComponentResourceKey(typeof(ResourceKeys), "IntValueEditBoxStyleKey");
        public static readonly ComponentResourceKey DoubleValueEditBoxStyleKey = new ComponentResourceKey(typeof(ResourceKeys), "DoubleValueEditBoxStyleKey");

        # endregion
    }
}
