namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Where a load on a member comes from.
    /// </summary>
    public enum LoadOriginType
    {
        Floor,
        // Estimated from the forces of the structure; the member design engine (part 071) does not
        // send these axial loads to the calculation.
        ForceEstimated,
    }
}
