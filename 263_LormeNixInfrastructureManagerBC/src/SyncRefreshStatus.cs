namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Refresh Status of Local EntityObject cache
    /// </summary>
    public enum SyncRefreshStatus
    {
        /// <summary>
        /// Successfully refreshed.
        /// </summary>
        EntitySuccessfullyRefreshed,

        /// <summary>
        /// EntityObject has been deleted.
        /// </summary>
        EntityHasBeenDeleted
    }
}
