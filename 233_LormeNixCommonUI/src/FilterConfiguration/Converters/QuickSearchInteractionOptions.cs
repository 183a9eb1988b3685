namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    /// <summary>
    /// The quick search window's buttons whose enabled state <see cref="QuickSearchControlsEnabledConverter"/> decides.
    /// </summary>
    public enum QuickSearchInteractionOptions
    {
        New,
        Save,
        SaveAs,
        Delete
    }
}
