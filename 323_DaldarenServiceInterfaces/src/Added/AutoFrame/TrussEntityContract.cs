using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;

// The Daldaren truss entity's contract, which no part declares (part 185 names it Daldaren.Entity.ITruss;
// part 202's roof truss implements it): written from the fill-gap set of part 004 and part 088's callers,
// with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss placed in the model.
    /// </summary>
    public interface ITruss : IEntity, IRoofTrussBase, IExposesMemberProblemTruss
    {
        /// <summary>
        /// The truss's line in plan.
        /// </summary>
        LineSeg tLineA { get; }

        /// <summary>
        /// The truss's second line in plan, at the far face of its plies.
        /// </summary>
        LineSeg tLineB { get; }

        /// <summary>
        /// The truss's kind (roof truss, rafter, beam, joist, ...).
        /// </summary>
        LormeNix.ModeledTruss.TrussType Type { get; }

        /// <summary>
        /// The cap truss that sits on the truss in its set (when it is a piggyback in a set).
        /// </summary>
        ITruss GetPiggybackCapInSet { get; }

        /// <summary>
        /// The points of the truss's bottom chord.
        /// </summary>
        Point3DArray BCPoints { get; }

        /// <summary>
        /// The outline in plan of the bottom chord, or of the top chord (false).
        /// </summary>
        PolygonN GetChordPlanPoly(bool bottomChord);

        /// <summary>
        /// The truss's settings, as far as the framing around it reads them (part 004: the depth of
        /// its top chord).
        /// </summary>
        ITrussChordProperties Properties { get; }

        /// <summary>
        /// The truss's centre line in plan, between its two plan lines (part 088's fill-gap spacing).
        /// </summary>
        LineSeg tLineC { get; }

        /// <summary>
        /// The edge the truss is laid out from.
        /// </summary>
        LineSeg3D ReferenceEdge { get; }

        /// <summary>
        /// The truss's outline in plan.
        /// </summary>
        PolygonN PlanPolygon { get; }

        /// <summary>
        /// The points of the truss's top chord, left to right.
        /// </summary>
        Point3DArray TCPoints { get; }

        /// <summary>
        /// The bottom chord's heel points at the truss's left and right.
        /// </summary>
        Point3D BottomLeftHeel { get; }

        Point3D BottomRightHeel { get; }

        /// <summary>
        /// The top chord's and bottom chord's planes, left to right.
        /// </summary>
        ITrussPlaneCollection TopChordPlanes { get; }

        ITrussPlaneCollection BCPlanes { get; }

        /// <summary>
        /// The piggyback (or the base truss of a piggyback) that goes with the truss.
        /// </summary>
        ITruss AssociatedPiggy { get; set; }

        /// <summary>
        /// The truss's label in the plan, or null (a point truss has none).
        /// </summary>
        ILabel Label { get; set; }

        bool IsPiggybackCapTruss { get; }

        bool IsGirder { get; }

        /// <summary>
        /// Whether the truss has a bottom chord.
        /// </summary>
        bool HasBC();

        /// <summary>
        /// Builds the truss again from its planes and ends; false when it can't be built.
        /// </summary>
        bool ReBuildTruss();
    }

    /// <summary>
    /// The chord sizes of a truss's settings (part 318's truss properties).
    /// </summary>
    public interface ITrussChordProperties
    {
        float TopChordDepth { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IRoofTrussBase
    {
        /// <summary>
        /// Whether the truss carries a piggyback cap in its set.
        /// </summary>
        bool IsPiggybackInSet { get; }
    }
}
