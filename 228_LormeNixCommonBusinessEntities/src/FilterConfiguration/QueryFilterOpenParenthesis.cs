namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Provides values for open parentheses used to specify the scope of criterion.
    /// </summary>
    public enum QueryFilterOpenParenthesis
    {
        /// <summary>
        /// Same scheme as QueryFilterCloseParenthesis: the member's integer equals the count.
        /// </summary>
        None,
        Single,
        Double,
        Triple,
        Quadruple,
        Quintuple,
        Choice0,
        No,
        Not,
        One,
        Yes,
        Zero
    }
}
