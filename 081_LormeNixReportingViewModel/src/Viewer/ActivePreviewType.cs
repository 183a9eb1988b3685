namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Describes the currently active type of view for the Report Document Preview.
    /// </summary>
    public enum ActivePreviewType
    {
        /// <summary>
        /// The default value, meaning no preview view is active.
        /// </summary>
        None,
        Text,
        Images,
        Page,
        Design
    }
}
