namespace LormeNix.Reporting.UI.SelectionAPI
{
    /// <summary>
    /// The outcome of validating an output package for headless processing.
    /// </summary>
    public enum HeadlessValidationResult
    {
        /// <summary>
        /// Valid and Warnings both allow processing; Invalid does not.
        /// </summary>
        Valid = 0,
        Warnings = 1,
        Invalid = 2,
    }
}
