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

        /// <summary>
        /// The event aggregator through which the screens hear of the changes the messenger tells
        /// of (the production groups of part 156 publish on it); null for a messenger without one.
        /// </summary>
        public Prism.Events.IEventAggregator EventAggregator => GetEventAggregator();

        /// <summary>
        /// The event aggregator a kind of messenger holds; none by default.
        /// </summary>
        protected virtual Prism.Events.IEventAggregator GetEventAggregator()
        {
            return null;
        }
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
