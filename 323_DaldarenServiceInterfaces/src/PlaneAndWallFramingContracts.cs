using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared;

// The roof plane's and the common wall's members that part 088's framers (outlookers, gable framing,
// northlight gables, flat roof trusses, framing set input) read, which no part declares: written from
// those callers, with only the members called. No part holds a class that implements them yet.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IPlane
    {
        /// <summary>
        /// The plane's tag base line in plan (the line its label and decking direction are set from).
        /// </summary>
        LineSeg TagBaseLineSeg { get; }

        /// <summary>
        /// The plane's vertical cut line in plan (a northlight plane's vertical face).
        /// </summary>
        LineSeg PlanVerticalCutSeg { get; }

        /// <summary>
        /// The height of the entity that defines the plane (a wall's or beam's top).
        /// </summary>
        float DefiningEntityHeight { get; }

        /// <summary>
        /// The plane's tag segments in 3D as the view shows them.
        /// </summary>
        LineSeg3DCollection GetTagSegments(ViewType viewType);

        /// <summary>
        /// The planes about a northlight plane: the overhang planes at its two sides, and the planes
        /// above and below its vertical face; false when the plane is not a northlight plane or they
        /// can't be found.
        /// </summary>
        bool DetermineNorthlightAssociatePlanes(out IPlane overhangPlane1, out IPlane overhangPlane2, out IPlane upperPlane, out IPlane lowerPlane);
    }

    public partial interface IComplexPlane
    {
        /// <summary>
        /// The entity lines of the plane's overhang and its cantilever edge.
        /// </summary>
        EntitySegment OverhangItem { get; }

        EntitySegment CantileverItem { get; }

        /// <summary>
        /// Whether the plane is flat (no pitch).
        /// </summary>
        bool IsHorizontal { get; }

        /// <summary>
        /// The line the plane shares with the other in 3D, as far as both cut outlines reach; null
        /// when they share none.
        /// </summary>
        LineSeg3D GetPlaneCommonCutSeg3D(IPlane otherPlane);

        /// <summary>
        /// A child plane's cut outline and roof lines worked out for a framing set put in along the
        /// line (they stand until cleared); false when they can't be worked out.
        /// </summary>
        bool SetupTemporaryCutPolyAndLinesForFramingSetInput(TrussSetGeometricLine line);

        /// <summary>
        /// Drops the cut outline and roof lines set up for a framing set's input.
        /// </summary>
        void ClearTemporaryCutPolyAndLinesForFramingSetInput();
    }

    public partial interface ICommonWallStructural
    {
        /// <summary>
        /// The wall's left and right faces and its centre line, in plan.
        /// </summary>
        LineSeg LeftSegment { get; }

        LineSeg RightSegment { get; }

        LineSeg CenterSegment { get; }

        /// <summary>
        /// The faces of the wall's bearing (its top plate) on its left and right, in plan.
        /// </summary>
        LineSeg BearingLeftLine { get; }

        LineSeg BearingRightLine { get; }
    }
}
