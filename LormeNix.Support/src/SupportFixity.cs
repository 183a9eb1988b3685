namespace LormeNix.Support
{
    /// <summary>
    /// How a node of a member analog is held. A supporting node (Pinned, NoneFree, EndFixed) stops
    /// vertical movement, and EndFixed also stops rotation; Free, Cantilever and NoneXFree nodes are
    /// held by nothing.
    /// </summary>
    public enum SupportFixity
    {
        Free,
        Cantilever,
        Pinned,
        NoneFree,
        NoneXFree,
        EndFixed,
        // A support fixed against rotation, which the member design engine (part 071) does not design.
        Fixed,
    }
}
