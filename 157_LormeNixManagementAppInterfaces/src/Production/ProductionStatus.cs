namespace LormeNix.ManagementApp.Interfaces.Production
{
    /// <summary>
    /// Stored as a byte. None = 0 is the default value.
    /// </summary>
    public enum ProductionStatus : byte
    {
        None,
        Accepted,
        Sent,
        Failed,
        RecallAccepted,
        RecallRejected,
        RecallRequested,
        QueuedForProduction,
        InProduction,
        CancellationFailed,
        NotSentToProduction,
        Pending,
        RecallFromProduction,
        Rejected,
        SentToProduction
    }
}
