using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    public static partial class DefaultSettingCategories
    {
        private static readonly SettingCategory walls = new SettingCategory("Walls");

        /// <summary>
        /// The category of the wall settings (part 330's wall input settings).
        /// </summary>
        public static SettingCategory Walls
        {
            get { return walls; }
        }
    }
}
