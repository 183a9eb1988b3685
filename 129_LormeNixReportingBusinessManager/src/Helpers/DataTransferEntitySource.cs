namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    ///     Identifies the source of the transfer items
    /// </summary>
    public enum DataTransferEntitySource
    {
        /// <summary>
        ///     Items are read from the database
        /// </summary>
        Database = 0,

        /// <summary>
        ///     Items are read from a file
        /// </summary>
        File = 1
    }
}
