namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The sign of a load's normal magnitude. The analysis takes gravity loads as negative (a
    /// -100 lb/ft load gives positive support reactions), so POSITIVE is a load acting up and
    /// NEGATIVE one acting down. Up, Downward and Upward are the callers' names for the same two
    /// values; a point load reports a positive magnitude as Downward.
    /// </summary>
    public enum LoadDirectionSign
    {
        POSITIVE,
        NEGATIVE,
        Up = POSITIVE,
        Downward = POSITIVE,
        Upward = NEGATIVE,
        Positive = POSITIVE,
    }
}
