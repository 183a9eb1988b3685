using System;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Bit flags; 3 means both rounding and alternate length costing.
    /// </summary>
    [Flags]
    public enum PieceCostingFactors
    {
        None = 0,
        RoundToStockLength = 1,
        AlternateLengthCosting = 2,
        // The flags that the piece DAC (part 117) reads; appended.
        IsClamp = 4,
        ShowPieceAsPartListItem = 8
    }
}
