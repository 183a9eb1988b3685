namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// How a load acts on a sloped member: straight down (split into normal and axial parts) or
    /// normal to the member. GLOBAL_Y and LOCAL_Y are the same two directions under their axis
    /// names.
    /// </summary>
    public enum LoadApplicationDirection
    {
        Vertical,
        Normal,
        // The single member design engine's (part 184) names: straight down, and at right angles
        // to the member (as its analog takes it).
        Downward = Vertical,
    }
}
