namespace LormeNix.Common.UI.Navigation
{
    /// <summary>
    /// The level of a navigation item in the navigation tree; the top level is Tier1.
    /// </summary>
    public enum TierLevel
    {
        Tier1,
        // The materials navigation (part 067): its root node is level zero, the screens' nodes level one.
        Zero = Tier1,
        One,
    }
}
