namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Property mode for controls in the live preview
    /// </summary>
    public enum LivePreviewPropertyMode
    {
        /// <summary>
        /// The property in design mode isn't used in live preview
        /// </summary>
        NotSupported,
        /// <summary>
        /// The property in design mode is supported by live preview
        /// </summary>
        LiveUpdate,
        /// <summary>
        /// The property requires a page update in design mode
        /// </summary>
        Refresh,
        /// <summary>
        /// The property causes a data reprocess (ie a colum name) in design mode
        /// </summary>
        DataRebuild,
        /// <summary>
        /// The property is expanded and used in design mode
        /// </summary>
        ExpandedOnly
    }
}
