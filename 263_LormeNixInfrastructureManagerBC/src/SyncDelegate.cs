namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Wrapper for delegate handling a synchronization action
    /// </summary>
    public delegate void SyncDelegate();
}
