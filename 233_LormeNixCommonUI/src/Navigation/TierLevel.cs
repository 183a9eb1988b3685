namespace LormeNix.Common.UI.Navigation
{
    /// <summary>
    /// The level of a navigation item in the navigation tree; the top level is Tier1.
    /// </summary>
    public enum TierLevel
    {
        Tier1,
        // The level of the materials screens' nodes under the materials node (part 067).
        One,
        // The levels the admin navigation (part 135) names that have none above, appended; then the name it reads for the first tier.
        ParentLevel,
        ChildLevel,
    }
}
