using Daldaren.Geometry;
using Daldaren.Shared;

// The auto-frame managers' contracts that no part declares: written from their callers (part 088's
// auto-frame, gable framing and outlooker framing managers), with only the members they call or
// implement by name.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A roof member that is adjusted to the planes and supports it stands on when they change.
    /// </summary>
    public interface IAdjustRoofMember : IEntity
    {
        bool MemberNeedsRebuild { get; set; }

        bool AutoAdjust { get; }

        /// <summary>
        /// Set by a framing set before it hands its member to the member's manager, so that the member
        /// is adjusted even with its own auto adjust off.
        /// </summary>
        bool OverrideAutoAdjust { get; set; }

        /// <summary>
        /// Adjusts the member; true when it changed.
        /// </summary>
        bool Adjust();
    }

    /// <summary>
    /// A manager that adjusts the roof members it owns.
    /// </summary>
    public interface IManageAdjustRoofMember
    {
        bool Adjust(IAdjustRoofMember roofMember);
    }

    /// <summary>
    /// A manager whose linear entities take the linear edits (the outlooker framing manager implements it;
    /// part 134's manager names it too).
    /// </summary>
    public interface IManageLinearModify
    {
        bool ExtendByLength(ILinearModify myEntity, HitTestDetail detail, float distance);

        bool ExtendToLine(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo);

        bool ExtendToTwoLines(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2);

        bool FlipSecondaryEdge(ILinearModify myEntity);

        bool MovePoint(ILinearModify myEntity, HitTestDetail detail, ITransform transform);

        bool Split(ILinearModify myEntity, HitTestDetail detail, float distance);

        bool SplitEqually(ILinearModify myEntity, int numSegs);

        bool SwitchEdges(ILinearModify myEntity);
    }

    /// <summary>
    /// The auto-frame manager, as the other managers find it.
    /// </summary>
    public interface IAutoFrameManager
    {
    }

    /// <summary>
    /// A manager that recognizes roofscapes in the job's roof lines.
    /// </summary>
    public interface IManageRecognizeRoofscapes
    {
    }

    /// <summary>
    /// A pair of valley lines the roofscape recognition found sharing a plane (one plane, or two that
    /// coincide), and those planes.
    /// </summary>
    public class SharedValleysRoofscapeInfo
    {
        public SharedValleysRoofscapeInfo(Daldaren.Entity.TrussSetGeometricLine valleyLine1, Daldaren.Entity.TrussSetGeometricLine valleyLine2, System.Collections.Generic.List<IPlane> sharedPlanes)
        {
            ValleyLine1 = valleyLine1;
            ValleyLine2 = valleyLine2;
            SharedPlanes = sharedPlanes;
        }

        public Daldaren.Entity.TrussSetGeometricLine ValleyLine1 { get; }

        public Daldaren.Entity.TrussSetGeometricLine ValleyLine2 { get; }

        public System.Collections.Generic.List<IPlane> SharedPlanes { get; }
    }

    /// <summary>
    /// A manager that gives its own library favourites.
    /// </summary>
    public interface IOverrideLibraryFavorites
    {
    }

    /// <summary>
    /// A manager told when a level's height changes.
    /// </summary>
    public interface IManageLevelHeightChanges
    {
    }

    /// <summary>
    /// The outlooker framing manager, as the other managers find it.
    /// </summary>
    public interface IOutlookerManager
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The truss manager, as the other managers find it (part 088 finds it so and casts it to
    /// ManagerTruss.dll's TrussManager).
    /// </summary>
    public interface ITrussManager : IEntityManager
    {
    }
}
