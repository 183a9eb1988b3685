using System;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// The building code helpers that part 086's loading choices call under the name
    /// BuildingCodeSettingsUtils: the loading file family of a code.
    /// </summary>
    public partial class BuildingCodeSettingsUtilsNA
    {
        /// <summary>
        /// The loading file family of the settings' building code; its last three letters name the family
        /// ("ibc", "fbc", "hud", "lsd" for the Canadian limit states codes, "nbc", "sbc", "ubc", else "none").
        /// </summary>
        public static string MapToLoadingIni(INABuildingCodeSettings bcs)
        {
            return MapToLoadingIni(bcs.BuildingCode);
        }

        /// <summary>
        /// As <see cref="MapToLoadingIni(INABuildingCodeSettings)"/>, for the code's properties.
        /// </summary>
        public static string MapToLoadingIniEx(BuildingCodePropertiesNA bcs)
        {
            return MapToLoadingIni(bcs.BuildingCodeEng);
        }

        private static string MapToLoadingIni(LormeNix.Defaults.BuildingCode buildingCode)
        {
            if (IsCanadianBuildingCode(buildingCode))
            {
                return "lsd";
            }

            switch (GetBuildingCodeCategory(buildingCode))
            {
                case BuildingCodeCategory.IBC: return "ibc";
                case BuildingCodeCategory.FBC: return "fbc";
                case BuildingCodeCategory.HUD: return "hud";
                case BuildingCodeCategory.NBCC: return "lsd";
                case BuildingCodeCategory.NBC: return "nbc";
                case BuildingCodeCategory.SBC: return "sbc";
                case BuildingCodeCategory.UBC: return "ubc";
                default: return "none";
            }
        }
    }
}
