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
        Scheme,

        /// <summary>
        /// indicates the item is a separator between the tasks of a gallery
        /// </summary>
        Separator,

        /// <summary>
        /// indicates the wrapped item is an output task with no scheme
        /// </summary>
        Task
    }
}
