namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    ///     Identifies how a report, which media size does not match the one or ones associated to the assigned template, should
    ///     be presented
    /// </summary>
    public enum MediaSizeAdjustmentMode
    {
        /// <summary>
        ///     The report presentation is adjusted to comply with the template media size requirements
        /// </summary>
        Automatic = 0,

        /// <summary>
        ///     The report is presented in the assigned template with no adjustments
        /// </summary>
        AsDefined = 1,

        /// <summary>
        ///     The report presentation is rotated according to the template media size requirements
        /// </summary>
        Rotate = 2
    }
}
