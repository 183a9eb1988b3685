namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Provides values for close parentheses used to specify the scope of criterion.
    /// </summary>
    public enum QueryFilterCloseParenthesis
    {
        /// <summary>
        /// The position of a member equals its parenthesis count, 0 to 5; the count is written to
        /// XML as that integer.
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
