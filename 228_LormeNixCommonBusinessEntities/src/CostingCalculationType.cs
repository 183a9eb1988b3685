namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Whether to include cost and work units, just cost, or just work units
    /// </summary>
    public enum CostingCalculationType
    {
        /// <summary>
        /// Implicit values from 0; reordering changes stored meaning.
        /// </summary>
        WorkUnit,
        Cost,
        CostAndWorkUnit,
        PreCalculation
    }
}
