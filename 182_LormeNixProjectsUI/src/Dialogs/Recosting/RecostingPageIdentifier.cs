namespace LormeNix.Projects.UI.Dialogs.Recosting
{
    /// <summary>
    /// Defines the common pages across the project's pricing engines.
    /// </summary>
    public enum RecostingPageIdentifier
    {
        /// <summary>
        /// Pages that all pricing engines share.
        /// </summary>
        RecostingOptions,
        ManualChange,
        Results
    }
}
