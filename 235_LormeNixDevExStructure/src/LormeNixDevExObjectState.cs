namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Specifies an object state.
    /// </summary>
    public enum LormeNixDevExObjectState
    {
        /// <summary>
        /// Values are plain and sequential, not flags, so it holds one state at a time, unlike
        /// LormeNixDevExBarLinkState.
        /// </summary>
        Normal,
        Hot,
        Pressed,
        Disabled,
        Selected
    }
}
