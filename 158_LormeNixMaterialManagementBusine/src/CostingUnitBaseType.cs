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

        /// <summary>
        /// The costing unit of a unit kind, as the older materials API (part 079) stores a cost:
        /// a piece (or the cost's own unit) each, a length per lineal foot, an area per square
        /// foot, the board and imperial kinds per board foot, the actual volume per cubic metre.
        /// </summary>
        public static CostingUnitBaseType ToCostingUnit(this LormeNix.Materials.Common.CostingUnitBaseType unit)
        {
            switch (unit)
            {
                case LormeNix.Materials.Common.CostingUnitBaseType.Length:
                case LormeNix.Materials.Common.CostingUnitBaseType.Foot:
                    return CostingUnitBaseType.LF;
                case LormeNix.Materials.Common.CostingUnitBaseType.Area:
                    return CostingUnitBaseType.SqFoot;
                case LormeNix.Materials.Common.CostingUnitBaseType.Nominal_Volume:
                case LormeNix.Materials.Common.CostingUnitBaseType.Imperial:
                case LormeNix.Materials.Common.CostingUnitBaseType.ImperialModified:
                    return CostingUnitBaseType.BdFt;
                case LormeNix.Materials.Common.CostingUnitBaseType.Actual_Volume:
                    return CostingUnitBaseType.M3;
                case LormeNix.Materials.Common.CostingUnitBaseType.Box:
                    return CostingUnitBaseType.Bundle;
                default:
                    return CostingUnitBaseType.Each;
            }
        }
    }
}
