using Daldaren.Geometry;

// Contracts part 004's outlooker members implement, which no part declares; parts 204 and 006 (not
// yet in the build) name them too, and part 020's elevation view reads a truss's condition tag.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IPlane : ISelectable
    {
        /// <summary>
        /// The plane's overhang edge in plan (an outlooker plane keeps a copy of it).
        /// </summary>
        LineSeg OverhangSeg { get; }
    }

    /// <summary>
    /// An entity whose design comes to a status (no caller reads a member).
    /// </summary>
    public interface IDesignStatus
    {
    }

    /// <summary>
    /// A truss-like entity picked as a truss (no caller reads a member).
    /// </summary>
    public interface ISelectableTruss
    {
    }

    /// <summary>
    /// An entity with a condition tag, which the elevation view shows.
    /// </summary>
    public interface IConditionTag
    {
        string ConditionTag { get; set; }
    }

    /// <summary>
    /// An entity whose bearings are updated; it rebuilds its local frame of reference after a move.
    /// </summary>
    public interface IBearingUpdateEntity
    {
        void UpdateLocalFrameOfReference();
    }

    /// <summary>
    /// An entity that stores carbon in its mass (no caller reads a member).
    /// </summary>
    public interface ICarbonStoreMass
    {
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// How a valley truss's profile is cut: the kinds the truss-like members give.
    /// </summary>
    public enum ValleyProfileMethods
    {
        None,
        BUTT_CHORD
    }

    /// <summary>
    /// What deleting a heel member did (a truss-like member updates its heel details by it; no name is read).
    /// </summary>
    public enum HeelMemberDeletionStatus
    {
    }
}
