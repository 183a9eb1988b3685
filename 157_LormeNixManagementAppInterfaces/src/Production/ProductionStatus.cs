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
        SentToProduction,
        // The states the production bus handlers (part 031) set: groups exported to production on a
        // project or standard import response, and groups back from production on a completed
        // cancellation; appended, so the stored bytes above keep their values.
        Exported,
        Groups
    }
}
