namespace LormeNix.Reporting.BusinessEntities.Output
{
    /// <summary>
    /// An enumeration that defines whether a WrappedItem is a wrapper for a Report or a Scheme
    /// </summary>
    public enum WrappedItemType
    {
        /// <summary>
        /// indicates the wrapped item is undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// indicates the wrapped item is a report
        /// </summary>
        Report,

        /// <summary>
        /// indicates the wrapped item is a scheme
        /// </summary>
        Scheme
    }
}
