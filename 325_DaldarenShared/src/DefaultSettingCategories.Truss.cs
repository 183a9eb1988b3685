using LormeNix.DisplayProperties;

namespace Daldaren.Shared
{
    // The categories of part 318's truss settings: the roof's trusses and their details, the
    // strut trusses' details under them (made on first use, after the roof's).
    public static partial class DefaultSettingCategories
    {
        private static SettingCategory roofTruss, roofTrussDetail, posiStrutDetail, posiStrutHighEndDetail, posiStrutIntermediateDetail, posiStrutLowEndDetail;

        public static SettingCategory Roof_Truss => roofTruss ??= new SettingCategory("Truss", Roof);

        public static SettingCategory RoofTrussDetail => roofTrussDetail ??= new SettingCategory("Truss Details", Roof_Truss);

        public static SettingCategory PosiStrutDetail => posiStrutDetail ??= new SettingCategory("Strut Truss Details", RoofTrussDetail);

        public static SettingCategory PosiStrutHighEndDetail => posiStrutHighEndDetail ??= new SettingCategory("High End", PosiStrutDetail);

        public static SettingCategory PosiStrutIntermediateDetail => posiStrutIntermediateDetail ??= new SettingCategory("Intermediate", PosiStrutDetail);

        public static SettingCategory PosiStrutLowEndDetail => posiStrutLowEndDetail ??= new SettingCategory("Low End", PosiStrutDetail);
    }
}
