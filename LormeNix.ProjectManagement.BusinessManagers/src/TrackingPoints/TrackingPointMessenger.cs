namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Tells of the tracking points that a change moves, for the tracking point manager; each kind
    /// (with the user's dialogs in the projects screens, none in jobs without a user) derives from it.
    /// </summary>
    public abstract class TrackingPointMessenger
    {
        protected TrackingPointMessenger(ITrackingPointManagerBC trackingPointManagerBC)
        {
            TrackingPointManagerBC = trackingPointManagerBC;
        }

        protected ITrackingPointManagerBC TrackingPointManagerBC { get; }
    }

    /// <summary>
    /// The messenger of jobs that run without a user (the multi-family job creation, the integration's
    /// job setters): nothing is shown.
    /// </summary>
    public class NonUITrackingPointMessenger : TrackingPointMessenger
    {
        public NonUITrackingPointMessenger(ITrackingPointManagerBC trackingPointManagerBC) : base(trackingPointManagerBC)
        {
        }
    }
}
