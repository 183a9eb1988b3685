using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    /// <summary>
    /// The categories of the suite's settings beside the common ones of SettingCategory.
    /// </summary>
    public static partial class DefaultSettingCategories
    {
        private static readonly SettingCategory drawingAndMarkup = new SettingCategory("Drawing and Markup");

        public static SettingCategory DrawingAndMarkup
        {
            get { return drawingAndMarkup; }
        }
    }
}
