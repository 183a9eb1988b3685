/*
 * Unit of work that exposes the tracking point repository. The Unity constructor builds it over
 * the injected context, and the internal constructor takes one supplied directly.
 */
using Unity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tracking
{
    public sealed class TrackingUnitOfWork : BaseUnitOfWork<TrackingDataContext>
    {
        [InjectionConstructor]
        public TrackingUnitOfWork(TrackingDataContext context) : base(context)
        {
            TrackingPointRepository = new TrackingPointRepository(context);
        }

        /// <summary>
        /// Used for unit tests where we need to inject a TrackingPointRepository
        /// </summary>
        internal TrackingUnitOfWork(ITrackingPointRepository trackingPointRepository) : base()
        {
            // The base is constructed without a context here, so only the injected repository
            // serves reads.
            TrackingPointRepository = trackingPointRepository;
        }

        public ITrackingPointRepository TrackingPointRepository { get; }
    }
}
