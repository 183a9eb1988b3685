namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Whether the property should be shown or not, and whether expanded if shown
    /// </summary>
    public enum ExpansionMode
    {
        /// <summary>
        /// Not visible
        /// </summary>
        NotVisible,
        /// <summary>
        /// Visible, not expanded
        /// </summary>
        VisibleOnly,
        /// <summary>
        /// Not visible, but expanded when visible
        /// </summary>
        ExpandedOnly,
        /// <summary>
        /// Visible and expanded
        /// </summary>
        VisibleAndExpanded
    }
}
