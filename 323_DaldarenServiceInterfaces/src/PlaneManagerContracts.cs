using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The plane manager (ManagerPlane.dll, not in any part) as part 088's flat roof truss input reaches
// it: found among the job's managers by its contract, asked to make a plane from an entity's line and
// to finish cutting a plane by the planes around it. Written from that caller.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The manager of the job's roof and ceiling planes.
    /// </summary>
    public interface IPlaneManager : IEntityManager
    {
        /// <summary>
        /// Makes a plane on the entity's line (the segment), placed at the point, with the settings;
        /// added to the job when asked, in the container given (null: the current level). Null when no
        /// plane can be made there.
        /// </summary>
        IPlane CreatePlane(IAllowPlaneInput inputEntity, EntitySegment segment, FPoint placementPoint, PropertiesPlane properties, bool addToJob, IEntityContainer container);

        /// <summary>
        /// Cuts the plane by the planes it meets and updates it.
        /// </summary>
        void CompletePlaneCutting(IPlane plane);
    }

    public partial class EntityManagers
    {
        /// <summary>
        /// The plane manager among the registered ones, or null.
        /// </summary>
        public IPlaneManager ManagerPlane
        {
            get { return FindManager(typeof(IPlaneManager)) as IPlaneManager; }
        }
    }

    /// <summary>
    /// What the plane input commands share (part 088's flat roof truss input).
    /// </summary>
    public static class PlaneManagerUtilities
    {
        /// <summary>
        /// The line nearest the point of an entity of the current level that a plane can be put in
        /// from; false, with a detail that holds no segment, when there is none.
        /// </summary>
        public static bool FindClosestIAllowPlaneInput(FPoint point, IJobPortalEx jobPortal, out HitTestDetail hitDetail)
        {
            hitDetail = null;
            if (jobPortal != null && jobPortal.Job != null && jobPortal.Job.CurrentLevel != null)
            {
                EntityCollection candidates = new EntityCollection(
                    jobPortal.Job.CurrentLevel.Entities.Filter<IAllowPlaneInput>(true).OfType<IEntity>());
                hitDetail = candidates.HitTestForClosest(jobPortal, point, Mask.All);
            }
            bool found = hitDetail != null && hitDetail.ClosestEntitySegment != null;
            if (hitDetail == null)
            {
                hitDetail = new HitTestDetail();
            }
            return found;
        }

        /// <summary>
        /// Has the job's plane manager cut the plane by the planes it meets; nothing without a plane
        /// or a plane manager.
        /// </summary>
        public static void CompletePlaneCutting(IJobPortalEx jobPortal, IPlane plane)
        {
            if (plane == null || jobPortal == null || jobPortal.Managers == null)
            {
                return;
            }
            IPlaneManager planeManager = jobPortal.Managers.ManagerPlane;
            if (planeManager != null)
            {
                planeManager.CompletePlaneCutting(plane);
            }
        }
    }
}
