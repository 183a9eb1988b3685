namespace LormeNix.Support
{
    /// <summary>
    /// Whether a support node may be let go of when the analysis finds it pulling the member down.
    /// </summary>
    public enum SupportReleaseState
    {
        None,
        LateralReleased,
    }
}
