namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Lists values that determine when a group footer (if present) is displayed.
    /// </summary>
    public enum LormeNixDevExGroupFooterShowMode
    {
        /// <summary>
        /// Hidden is 0, so a default value selects Hidden.
        /// </summary>
        Hidden,
        VisibleIfExpanded,
        VisibleAlways
    }
}
