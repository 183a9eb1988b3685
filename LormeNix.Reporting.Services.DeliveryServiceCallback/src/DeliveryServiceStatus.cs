namespace LormeNix.Reporting.Services.DeliveryServiceCallback
{
    /// <summary>
    /// The state of the delivery service as its clients see it.
    /// </summary>
    public enum DeliveryServiceStatus
    {
        Offline,
        Idle,
        InProgress,
        Paused,
        Stopped,
        Completed,
        WithFailedJobs,
        OutOfProcess
    }
}
