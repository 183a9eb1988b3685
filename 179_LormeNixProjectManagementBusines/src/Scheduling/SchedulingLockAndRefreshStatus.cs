namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    /// <summary>
    /// The outcome of a scheduling change (schedule, reschedule, unschedule, split, work station
    /// assignment) or of refreshing a scheduled entry, as the scheduling screens (part 183) read it:
    /// done, partly done, failed, refused because another user holds the lock, nothing to do, the
    /// entry changed in the store meanwhile (the view must refresh), refreshed from the store, or
    /// already current.
    /// </summary>
    public enum SchedulingLockAndRefreshStatus
    {
        Success,
        Partial,
        Failure,
        Locked,
        NoActionRequired,
        ConcurrencyRefreshRequired,
        EntityRefreshed,
        EntityUpToDate
    }
}
