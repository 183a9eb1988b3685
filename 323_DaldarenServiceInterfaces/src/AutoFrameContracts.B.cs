using System.Linq;
using Daldaren.Engineering;

// Contracts that part 088's gable, outlooker and fill-gap framing name and no part declares: written from
// those callers, with only what they use.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A work point placed in the model (a point the user snaps to): part 088's fill-gap command lists
    /// it among the kinds its picks may hit.
    /// </summary>
    public interface IWorkPoint
    {
    }

    public static class MemberProblemSupportExtensions
    {
        /// <summary>
        /// The supports the member actually bears on: a truss's own answer (those not combined into
        /// another), else the member's active supports.
        /// </summary>
        public static IMemberConnectionBase[] GetActualSupports(this IMemberProblem memberProblem)
        {
            if (memberProblem is IMemberProblemTrussEx truss)
            {
                return truss.GetActualSupports();
            }
            return memberProblem.GetSupports().Where(support => support.Active).ToArray();
        }
    }

    public partial interface IConnectionManager
    {
        /// <summary>
        /// Works out every connection of the job's model again (part 088 asks after adding outrigger
        /// blocking).
        /// </summary>
        void RecalculateAllConnections(IJobPortalEx jobPortal);
    }

    public partial class PlaneReference
    {
        /// <summary>
        /// Whether the reference was picked with the shift key held (part 088's flat roof trusses give
        /// the roof and ceiling planes such a reference as a clipping plane).
        /// </summary>
        public bool ShiftClick { get; set; }
    }

    public partial interface IAllowPlaneInput
    {
        /// <summary>
        /// The entity's line on the other side of it from the one given (part 088 puts a ceiling plane
        /// on the side opposite the roof plane's).
        /// </summary>
        System.Enum GetOppositeDetail(System.Enum detail);
    }

    public static class EntityCollectionHaloHitTests
    {
        /// <summary>
        /// The selectable entity whose drawn line is nearest the point, when within the preferences'
        /// halo of it; null when none is (part 088 picks an outlooker set's back span support so, a
        /// near miss counting as a hit).
        /// </summary>
        public static HitTestDetail HitTestForClosestWithHalo(this EntityCollection entities, IJobPortalEx jobPortal, Daldaren.Geometry.FPoint point, HitTestPreferences preferences)
        {
            Daldaren.Shared.ViewType viewType = jobPortal.CurrentView != null ? jobPortal.CurrentView.ViewType : Daldaren.Shared.ViewType.None;
            HitTestDetail closest = null;
            foreach (HitTestDetail hit in EntityCollectionHitTests.HitTest(entities, viewType, point, Daldaren.Shared.Mask.MinusOne, preferences.HaloTolerance))
            {
                if (closest == null || hit.ClosestDistance < closest.ClosestDistance)
                    closest = hit;
            }
            return closest;
        }
    }
}
