using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;

// The Daldaren truss entity's contract, which no part declares (part 185 names it Daldaren.Entity.ITruss;
// this part's roof truss implements it): written from the fill-gap set of part 004 and part 088's callers,
// with only the members called. It stands here, with the chord ends, planes and properties it hands out
// (part 323, below, holds the roof truss base it extends).
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss placed in the model: a structural (its reference edge, plan outline and bottom height
    /// are the structural's).
    /// </summary>
    public partial interface ITruss : IEntity, IStructural, IRoofTrussBase, IExposesMemberProblemTruss, ISelectable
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
        /// The truss's settings (chord sizes, end cuts, shape and gable status, materials, set-back).
        /// </summary>
        TrussProperties Properties { get; }

        /// <summary>
        /// The truss's centre line in plan, between its two plan lines (part 088's fill-gap spacing).
        /// </summary>
        LineSeg tLineC { get; }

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

        /// <summary>
        /// The ends that cut the truss's chords, top and bottom, left and right.
        /// </summary>
        TrussEndGroup Ends { get; }

        /// <summary>
        /// The top chord's planes, left to right.
        /// </summary>
        TrussPlaneCollection TCPlanes { get; }

        /// <summary>
        /// The top chord's line at the left (right) end as it was before a fascia there reshaped it,
        /// or null; a truss framed from another takes it over where the same fascia ends both.
        /// </summary>
        LineSeg3D OriginalLeftTopChord { get; set; }

        LineSeg3D OriginalRightTopChord { get; set; }

        /// <summary>
        /// The truss's gable (none, outriggers at an end, structural), as its properties hold it.
        /// </summary>
        GableType GableStatus { get; set; }

        /// <summary>
        /// Whether the top chord is one slope (a mono truss): only its left end meets a plane.
        /// </summary>
        bool IsMonoPitched { get; }

        /// <summary>
        /// Sets the ends (and end cuts) of the top and bottom chords at one end.
        /// </summary>
        void EndsAdjust(TrussEnd topEnd, TrussEnd secondTopEnd, TrussEnd bottomEnd, TrussEnd secondBottomEnd,
            TrussProperties.TrussEndCut topCut, TrussProperties.TrussEndCut bottomCut, e_End whichEnd);

        /// <summary>
        /// Turns the truss end for end: its plan lines run the other way, its left ends, end settings and
        /// planes become its right ones (rebuild it after).
        /// </summary>
        void SwapEnds();

        /// <summary>
        /// Whether the truss runs parallel to the other in plan.
        /// </summary>
        bool IsParallel(ITruss truss);

        /// <summary>
        /// Whether the truss is a jack: of the jack kind, or with a top chord end cut along another truss
        /// (a hip or girder it frames into).
        /// </summary>
        bool HasJackCharacteristics();

        /// <summary>
        /// A copy of the truss, built from copies of its settings, planes and ends, held by no level.
        /// </summary>
        ITruss CreateCopy();

        /// <summary>
        /// Takes the truss out of the model.
        /// </summary>
        void Delete();
    }
}
