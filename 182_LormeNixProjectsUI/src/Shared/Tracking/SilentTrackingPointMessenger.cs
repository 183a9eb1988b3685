using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    /// <summary>
    /// The tracking point messenger of the projects' jobs that run without the screens (the
    /// integration APIs of part 153 register it for their containers): nothing is shown, as with
    /// the manager's <see cref="NonUITrackingPointMessenger"/>.
    /// </summary>
    public class SilentTrackingPointMessenger : NonUITrackingPointMessenger
    {
        public SilentTrackingPointMessenger(ITrackingPointManagerBC trackingPointManagerBC)
            : base(trackingPointManagerBC)
        {
        }
    }
}
