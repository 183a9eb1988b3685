namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Provides criterion for use with query filter.
    /// </summary>
    public enum QueryFilterCriterion
    {
        /// <summary>
        /// Values are written to XML as integers, so new criteria must be appended to keep saved
        /// filters valid.
        /// </summary>
        Equals,
        LessThan,
        GreaterThan,
        GreaterThanOrEqual,
        LessThanOrEqual,
        DoesNotEqual,
        Like,
        Contains,
        In, //in is always drawn as a list of ORs, this type is a hook for the UI explaining this is happening
        Next,
        Last,
        Start, 
        End, //Start and End are currently reserved operators for the Start and End of the given interval type
        Current,
        // Read by the admin screens (part 135) under these names.
        Choice0,
        EQ,
        EqualTo,
        LTE,
        None,
        // Read by the Management report data provider (part 044), appended.
        InclusiveList
    }
}
