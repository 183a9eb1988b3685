using System;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The unit a material cost is given per, as the costing tables and the cost conversions of this
    /// assembly name them: each, lineal foot or metre, board foot, square foot, the per-thousand and
    /// per-hundred trade units, and the board, bundle, lineal and area bases whose external values
    /// are converted (ConstantTable, MaterialCost). It stands beside the catalogue's
    /// LormeNix.Materials.Common.CostingUnitBaseType, which names the record's unit kinds.
    /// </summary>
    [Serializable]
    public enum CostingUnitBaseType
    {
        Each,
        LF,
        M,
        SqFoot,
        M2,
        BdFt,
        M3,
        GSQ,
        MSF,
        MBF,
        SWF,
        EWP_LM,
        Board,
        Bundle,
        Lineal,
        Area,
    }
}

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The catalogue's unit kind (LormeNix.Materials.Common.CostingUnitBaseType) of a costing unit:
    /// each is a piece, the lineal units a length, the area units an area, the board units the
    /// nominal volume, cubic metres the actual volume and a bundle a box. The materials API
    /// (part 159) converts a material's default costing unit with it.
    /// </summary>
    public static class CostingUnitBaseTypeExtensions
    {
        public static LormeNix.Materials.Common.CostingUnitBaseType ToUnitBaseType(this CostingUnitBaseType unit)
        {
            switch (unit)
            {
                case CostingUnitBaseType.Each:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Piece;
                case CostingUnitBaseType.LF:
                case CostingUnitBaseType.M:
                case CostingUnitBaseType.EWP_LM:
                case CostingUnitBaseType.Lineal:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Length;
                case CostingUnitBaseType.SqFoot:
                case CostingUnitBaseType.M2:
                case CostingUnitBaseType.GSQ:
                case CostingUnitBaseType.MSF:
                case CostingUnitBaseType.SWF:
                case CostingUnitBaseType.Area:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Area;
                case CostingUnitBaseType.BdFt:
                case CostingUnitBaseType.MBF:
                case CostingUnitBaseType.Board:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Nominal_Volume;
                case CostingUnitBaseType.M3:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Actual_Volume;
                case CostingUnitBaseType.Bundle:
                    return LormeNix.Materials.Common.CostingUnitBaseType.Box;
                default:
                    return LormeNix.Materials.Common.CostingUnitBaseType.None;
            }
        }
    }
}
