namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Provides values for operand used to restrict or expand a query.
    /// </summary>
    public enum QueryFilterOperand
    {
        /// <summary>
        /// Joins this condition to the next; written to XML as its integer.
        /// </summary>
        None,
        And,
        Or,
        Choice0,
        Zero
    }
}
