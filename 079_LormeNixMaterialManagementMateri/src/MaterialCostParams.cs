using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Parameters for calculating cost of a piece of stock material.
    /// </summary>
    public sealed class MaterialCostParams
    {
        /// <summary>
        /// Use alternet cost scheme.
        /// </summary>
        public bool UseAlternateCost { get; set; }

        /// <summary>
        /// Use partial cost.  This is partial price calculation based on the given length instead of the whole 8' or 12'
        /// piece length.
        /// </summary>
        public bool UsePartialCost { get; set; }

        /// <summary>
        /// Gets or sets the actual length of the stock in decimal foot.
        /// </summary>
        public float ActualLength { get; set; }

        /// <summary>
        /// Gets or sets the length costing useage.
        /// </summary>
        public Usage CostUsage { get; set; }

        /// <summary>
        /// Gets or sets the length rounding wastage rule used to determine the length of stock to use.
        /// </summary>
        public ILengthRoundingWastageRule LengthRoundingWastageRule { get; set; }

        /// <summary>
        /// Gets or sets the length of stock material in decimal foot.
        /// </summary>
        public float StockLength { get; set; }

        /// <summary>
        /// Gets or sets the wastage length in decimal foot per the rounding and wastage rule.
        /// </summary>
        public float WastageLength { get; set; }

        /// <summary>
        /// Gets or sets the costing length in decimal foot.
        /// </summary>
        public float CostingLength { get; set; }

        /// <summary>
        /// Gets or sets the cost rounding wastage percent.
        /// </summary>
        public float PercentCost { get; set; }

        /// <summary>
        /// By default, costing is partial over the given length rather than the whole stock piece,
        /// and the length usage is Bty; callers that want whole-piece cost must clear
        /// UsePartialCost.
        /// </summary>
        public MaterialCostParams()
        {
            UsePartialCost = true;
            CostUsage = Usage.None;
        }
    }
}
