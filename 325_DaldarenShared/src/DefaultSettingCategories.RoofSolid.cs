using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    public static partial class DefaultSettingCategories
    {
        private static readonly SettingCategory roof = new SettingCategory("Roof");
        private static readonly SettingCategory beam = new SettingCategory("Beam");
        private static readonly SettingCategory planes = new SettingCategory("Planes");
        // The floors' settings (part 331's step floors).
        private static readonly SettingCategory floor = new SettingCategory("Floor");

        public static SettingCategory Roof
        {
            get { return roof; }
        }

        public static SettingCategory Beam
        {
            get { return beam; }
        }

        public static SettingCategory Planes
        {
            get { return planes; }
        }

        public static SettingCategory Floor
        {
            get { return floor; }
        }
    }
}
