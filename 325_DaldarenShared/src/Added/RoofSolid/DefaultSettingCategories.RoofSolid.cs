using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    public static partial class DefaultSettingCategories
    {
        private static readonly SettingCategory roof = new SettingCategory("Roof");
        private static readonly SettingCategory beam = new SettingCategory("Beam");
        private static readonly SettingCategory planes = new SettingCategory("Planes");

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
    }
}
