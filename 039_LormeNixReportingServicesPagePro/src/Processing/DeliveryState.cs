namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// An enumeration structure indicating the state of the current
    /// delivery process.
    /// </summary>
    public enum DeliveryState
    {
        /// <summary>
        /// NotStarted and Processing come before one of the three end states.
        /// </summary>
        NotStarted,
        Processing,
        Cancelled,
        Failed,
        Complete
    }
}
