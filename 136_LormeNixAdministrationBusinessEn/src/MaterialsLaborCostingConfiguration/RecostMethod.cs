namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// RecostMethod
    /// </summary>
    public enum RecostMethod
    {
        /// <summary>
        /// Recalculate only the cost
        /// </summary>
        RecalculateCostOnly,

        /// <summary>
        /// Recalculate both the cost and the selling price.
        /// </summary>
        RecalculateCostAndSellingPrice,
        Manual,
        None,
        RecostLocked,
        RecostUnlocked,
        RecostWithUpdatingPrice,
        RecostWithoutUpdatingPrice
    }
}
