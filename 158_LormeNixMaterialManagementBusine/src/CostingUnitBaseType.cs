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
