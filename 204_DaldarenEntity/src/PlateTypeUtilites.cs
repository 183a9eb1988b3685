using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The names plate rows go by (a plate row's entity name): by the row's place in the wall's
    /// top or bottom plates. Written from its callers (the plate row).
    /// </summary>
    public static class PlateTypeUtilites
    {
        /// <summary>
        /// The name of a row of the kind in the top plates (isTop) or the bottom plates: the outer
        /// row is the very top or very bottom plate, the first row the top or bottom plate, the
        /// next ones the second to fourth; a capping row the capping plate, a header's rows the
        /// header plate; a field row (fixed on site) is named as the first row.
        /// </summary>
        public static string Nametag(PlateType type, bool isTop)
        {
            switch (type)
            {
                case PlateType.Outer:
                    return Strings.Text(isTop ? Strings.ID.MaterialType_VeryTopPlate : Strings.ID.MaterialType_VeryBottomPlate);
                case PlateType.PlateC2:
                    return Strings.Text(isTop ? Strings.ID.PlatePickerProps_SecondTopPlate : Strings.ID.PlatePickerProps_SecondBottomPlate);
                case PlateType.PlateC3:
                    return Strings.Text(isTop ? Strings.ID.PlatePickerProps_ThirdTopPlate : Strings.ID.PlatePickerProps_ThirdBottomPlate);
                case PlateType.PlateC4:
                    return Strings.Text(isTop ? Strings.ID.PlatePickerProps_FourthTopPlate : Strings.ID.PlatePickerProps_FourthBottomPlate);
                case PlateType.CappingPlate:
                    return Strings.Text(Strings.ID.MaterialType_CappingPlate);
                case PlateType.HeaderPlateC1U:
                case PlateType.HeaderPlateC1:
                case PlateType.HeaderPlateC2:
                case PlateType.HeaderPlateC3:
                case PlateType.HeaderPlateC4:
                    return Strings.Text(Strings.ID.MemberType_HeaderPlate);
                default:
                    // PlateC1U, PlateC1, Field: the first row.
                    return Strings.Text(isTop ? Strings.ID.MaterialType_TopPlate : Strings.ID.MaterialType_BottomPlate);
            }
        }
    }
}
