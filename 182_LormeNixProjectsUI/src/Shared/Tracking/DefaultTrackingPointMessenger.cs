using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Prism.Events;

namespace LormeNix.Projects.UI.Shared.Tracking
{
    /// <summary>
    /// The tracking point messenger of the projects screens: it tells the user, through the common
    /// dialogs, of the tracking points that a change moves, and the screens of the changes through
    /// the event aggregator where one is given.
    /// </summary>
    public class DefaultTrackingPointMessenger : TrackingPointMessenger
    {
        public DefaultTrackingPointMessenger(ICommonDialogService dialogService, ITrackingPointManagerBC trackingPointManagerBC, IEventAggregator eventAggregator = null)
            : base(trackingPointManagerBC)
        {
            DialogService = dialogService;
            EventAggregator = eventAggregator;
        }

        protected ICommonDialogService DialogService { get; }

        protected new IEventAggregator EventAggregator { get; }

        /// <summary>
        /// The event aggregator given, which the base messenger hands on to its callers.
        /// </summary>
        protected override IEventAggregator GetEventAggregator()
        {
            return EventAggregator;
        }
    }
}
