namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Enumeration to define what should be included in the output
    /// </summary>
    internal enum DisplayMode
    {
        /// <summary>
        /// Only the value should be displayed
        /// </summary>
        ValueOnly,

        /// <summary>
        /// The value and units string
        /// </summary>
        ValueAndUnits,

        /// <summary>
        /// The default formatting (for Type) based on the output units of the scheme
        /// </summary>
        SchemeDefault
    }
}
