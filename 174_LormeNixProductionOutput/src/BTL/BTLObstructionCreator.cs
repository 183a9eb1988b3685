/*
 * Turns wall holes and floor-assembly obstructions into lists of BTL processings: drill holes, lap
 * joints, or free-contour chains made of one start point followed by straight lines and arcs. The
 * scheme's WallHoleCutting string chooses between "Drilling" and "Free Contour", and floors also
 * honour "None". Floor obstructions are first cut against the member's elevation polygon; each
 * piece gets a position along a polygon side, a depth and an angle, and is then routed by shape to
 * a builder. Builders take a process id by ref, give each chained segment the next id in its P09
 * field, close every chain with 0, and hand back the advanced id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.d2mBTL.DataObjects;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.ProductionShared.CommonUtilities;

namespace LormeNix.Production.Output.BTL
{
    /// <summary>
    /// Holds no per-call state beyond the scheme and helper passed in, so one instance can serve
    /// many members; every builder reads the cutting mode, tool id and reference side from the
    /// scheme at call time.
    /// </summary>
    public class BTLObstructionCreator
    {
        /// <summary>
        /// Floor members of any of these five types get no obstruction processings at all;
        /// CreateFloorObstructionProcessings checks membership before doing any geometry.
        /// </summary>
        private readonly List<OutputMemberType> SheathingTypes = new List<OutputMemberType>
        {
            OutputMemberType.PlywoodFloorSheathing,
            OutputMemberType.FingerDeckFloorSheathing,
            OutputMemberType.FingerDeckFloorCoverSheathing,
            OutputMemberType.PlywoodWebSheathing,
            OutputMemberType.FingerDeckWebSheathing
        };

        /// <summary>
        /// Supplies the cutting mode string, the tool id, the hole reference side and the saw
        /// orientation that the builders branch on.
        /// </summary>
        private BTLScheme _scheme = null;

        /// <summary>
        /// Supplies member angle measurement, angle normalisation, reference-side lookup and the
        /// unit scaling applied to every parameter value.
        /// </summary>
        private BTLHelpers _helper = null;

        /// <summary>
        /// Both collaborators are stored as given and are dereferenced by almost every method, so
        /// they must be non-null before any processing is created.
        /// </summary>
        public BTLObstructionCreator(BTLScheme scheme, BTLHelpers helper)
        {
            _scheme = scheme;
            _helper = helper;
        }

		/// <summary>
		/// Handles a prepared BTLHole, whose positions, depth and angle are already relative to the
		/// member. Round holes give one drill hole or a circle contour; rectangles give one lap
		/// joint or a rectangle contour; any other shape yields an empty list. processId is taken
		/// by value, so the ids used inside the contour are not reported back to the caller.
		/// </summary>
		public List<BTLProcessing> CreateObstructionProcessings(BTLHole hole, BTLJob btlJob, int processId)
        {
            var processingList = new List<BTLProcessing>();

            switch (hole.Shape)
            {
                case ObstructionShape.Round:
                    // The comparison is an exact, case-sensitive string match; any other value,
                    // including "None", falls to the free-contour branch.
                    if (_scheme.WallHoleCutting == "Drilling")
                    {
                        var processing = CreateDrillHoleProcessing(btlJob, hole, _scheme.WallHoleCuttingToolID);

                        if (processing != null)
                        {
                            processingList.Add(processing);
                        }
                    }
                    else
                    {
                        // CreateCircleFreeContour may itself switch to a rectangle contour when
                        // the hole's angle is not a multiple of 90 degrees.
                        processingList.AddRange(CreateCircleFreeContour(btlJob, hole, _scheme.WallHoleCuttingToolID, processId));
                    }
                    break;
                case ObstructionShape.Rectangle:
                    // In drilling mode a rectangular hole is cut as a lap joint pocket instead of
                    // a drill hole.
                    if (_scheme.WallHoleCutting == "Drilling")
                    {
                        var processing = CreateLapJointProcessing(btlJob, hole, _scheme.WallHoleCuttingToolID);

                        if (processing != null)
                        {
                            processingList.Add(processing);
                        }
                    }
                    else
                    {
                        // Any mode other than "Drilling" produces the four-sided free contour,
                        // with the same id numbering as the circle contour.
                        processingList.AddRange(CreateRectangleFreeContour(btlJob, hole, _scheme.WallHoleCuttingToolID, processId));
                    }
                    break;
                default:
                    break;
            }

            return processingList;
        }

        /// <summary>
        /// Entry point for floor members: returns nothing when hole cutting is switched off or the
        /// member is sheathing, and otherwise collects processings for every remaining obstruction
        /// against the member's polygon. Ids advance across obstructions through a local copy, so
        /// the caller's processId is never changed.
        /// </summary>
        public List<BTLProcessing> CreateFloorObstructionProcessings(IOutputMemberRecord memberRecord, IEnumerable<IOutputAssemblyObstructionRecord> assemblyObstructionList, BTLJob btlJob, int processId)
        {
            // Checked before the polygon is fetched, so switched-off or sheathing cases cost no
            // geometry work.
            if (_scheme.WallHoleCutting == "None"
                || memberRecord.MemberIsOfType(SheathingTypes))
            {
                return new List<BTLProcessing>();
            }

            // A local copy is needed because the builders take the id by ref; each obstruction
            // continues numbering where the previous one stopped.
            int processIdTmp = processId;
            // The same polygon instance is passed to every obstruction, and each call re-directs
            // its longest side, so the orientation steps are repeated per obstruction.
            PolygonN memberPolygon = memberRecord.GetMemberPolygon(true);
            var processingList = new List<BTLProcessing>();

            foreach (var assemblyObstruction in assemblyObstructionList)
            {
                // Lifting points and slots are skipped here, so on floors
                // CalculateObstructionShape only ever reaches its non-wall branch for the
                // remaining shapes.
                if (assemblyObstruction.IsLiftingPoint || assemblyObstruction.ObstructionType == ObstructionType.Slot)
                {
                    continue;
                }

                // wallThickness is left at its default of 0, which does not matter for floors
                // because the floor branch uses CenterPoint.Z directly as the distance from the
                // reference edge.
                processingList.AddRange(CreateObstructionProcessings(assemblyObstruction, memberPolygon, OutputAssemblyType.Floor, btlJob, ref processIdTmp));
            }

            return processingList;
        }

        /// <summary>
        /// Finds the first polygon side that the cut line touches and returns the distance from
        /// that side's start point to the crossing point; memberSide reports the side used. If no
        /// side is touched the result is 0 and memberSide stays the longest side, which the
        /// Hundegger reference-side lookup then uses.
        /// </summary>
        public double GetRelativeDistance(PolygonN memberElevPoly, LineSeg intersectLine, OutputAssemblyType assemblyType, out LineSeg memberSide)
        {
            // Default side, kept only when no side intersects the extended line.
            memberSide = memberElevPoly.Side(memberElevPoly.iIndexStartOfLongestSide());
            foreach (var side in memberElevPoly.Sides)
            {
                if (assemblyType == OutputAssemblyType.Wall)
                {
                    // For walls every side is given the same direction before measuring, so
                    // distances are always taken from a consistent end of each side.
                    side.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
                }

                // The line is lengthened by Tolerance.Distance at both ends so that a segment
                // ending exactly on, or a hair short of, a side still counts as crossing it.
                var extentIntersectLine = intersectLine.ExtendStartByLength(Tolerance.Distance).ExtendEndByLength(Tolerance.Distance);

                // Sides are tested in polygon order and the first hit wins; a line crossing two
                // sides is measured against the earlier one only.
                if (side.Intersect(extentIntersectLine, out var intersectionPoint, false))
                {
                    memberSide = side;
                    // Distance is measured from the side's start point, which is why the direction
                    // set above matters for walls.
                    return side.StartPoint.Distance(intersectionPoint);
                }
            }

            // Returning 0 places the feature at the start of the side rather than failing.
            return 0;
        }

        /// <summary>
        /// Converts a half-width across the hole into the half-width along the member side when the
        /// cut crosses the side at an angle given in degrees. hypotenuse cancels algebraically, so
        /// the result is haftWidth divided by the sine of the angle.
        /// </summary>
        private double GetRelativeWidth(double hypotenuse, double angle, double haftWidth)
        {
            var angle2 = RadianAngle.FromDegrees(DegreeAngle.FromDouble(angle));
            // cos(pi/2 - a) equals sin(a), so the expression reduces to haftWidth / sin(a). For
            // example, a half-width of 50 at 90 degrees stays 50, while at 30 degrees it becomes
            // 100. Near 0 or 180 degrees the sine approaches zero and the width grows very large.
            return (Math.Cos((Math.PI / 2d) - angle2.Value) * hypotenuse + haftWidth) / Math.Cos((Math.PI / 2) - angle2.Value) - hypotenuse;
        }

        /// <summary>
        /// Builds processings for a wall lifting point from its own centre line segment rather than
        /// from polygon intersections, so exactly one segment is processed. Only round and obround
        /// lifting points produce output, and any non-wall assembly yields an empty list.
        /// </summary>
        private List<BTLProcessing> CreateLiftingPointProcessings(IOutputAssemblyObstructionRecord liftingPoint, IOutputMemberRecord memberRecord, PolygonN memberPolygon, OutputAssemblyType assemblyType, BTLJob btlJob, ref int processId, double wallThickness = 0)
        {
            // Every non-wall call skips straight to the empty list at the end.
            if (assemblyType == OutputAssemblyType.Wall)
            {
                // The longest side is directed before the angle is measured, matching the
                // orientation that CreateObstructionProcessings uses.
                memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide()).SetDirection(LineSeg.Direction.RightAboveToLeftBelow);

                var memberAngleToHorizontal = _helper.GetMemberAngleToHorizontal(memberPolygon);
                var liftingPointSide = liftingPoint.GetLiftingPointCenterLineSeg(assemblyType, memberRecord);

                // A lifting point without a computable centre line gives no processings, and the
                // process id is left untouched.
                if (liftingPointSide == null)
                {
                    return new List<BTLProcessing>();
                }

                var liftingPointLineSegList = new List<LineSeg>
                {
                    liftingPointSide
                };

                // Z is measured from the opposite face, so it is subtracted from the wall
                // thickness; with the default thickness of 0 this yields -Z.
                var distanceFromRefEdge = wallThickness - liftingPoint.CenterPoint.Z;

                // Round uses the record's Radius directly; obround needs the wall-specific width
                // and height from CalculateObstructionShape.
                switch (liftingPoint.Shape)
                {
                    case ObstructionShape.Round:
                        return CreateCircleObstructionProcessings(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, liftingPointLineSegList, liftingPoint.Radius, btlJob, ref processId);
                    case ObstructionShape.Obround:
                        // Shape dimensions are computed only for the obround case, because the
                        // round case needs nothing but the radius.
                        CalculateObstructionShape(liftingPoint, assemblyType, out var shapeWidth, out var shapeHeight);
                        return CreateObroundObstructionProcessing(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, liftingPointLineSegList, shapeWidth, shapeHeight, btlJob, ref processId);
                    default:
                        return new List<BTLProcessing>();
                }
            }

            // Reached only for non-wall assemblies.
            return new List<BTLProcessing>();
        }

        /// <summary>
        /// Returns a segment through centerPoint whose ends are offset by half the width times the
        /// sine and half the height times the cosine of the angle, in radians. At angle 0 it is a
        /// vertical segment of length height; at pi/2 a horizontal segment of length width.
        /// </summary>
        private LineSeg GetLiftingPointCenterLineSeg(Point3 centerPoint, double width, double height, float memberAngleToHorizontal)
        {
            // Both ends are reduced to float for FPoint, so coordinates lose double precision
            // here.
            var p1 = new FPoint((float)(centerPoint.X - (width / 2d) * Math.Sin(memberAngleToHorizontal)), (float)(centerPoint.Y - (height / 2d) * Math.Cos(memberAngleToHorizontal)));
            var p2 = new FPoint((float)(centerPoint.X + (width / 2d) * Math.Sin(memberAngleToHorizontal)), (float)(centerPoint.Y + (height / 2d) * Math.Cos(memberAngleToHorizontal)));
            return new LineSeg(p1, p2);
        }

        /// <summary>
        /// Shared path for floor obstructions and for any wall caller that passes a thickness:
        /// orient the member polygon, measure its angle, cut the obstruction's centre line against
        /// the polygon, then pick a shape builder. The returned list is empty when the centre line
        /// misses the member or the shape is not handled.
        /// </summary>
        private List<BTLProcessing> CreateObstructionProcessings(IOutputAssemblyObstructionRecord obstructionRecord, PolygonN memberPolygon, OutputAssemblyType assemblyType, BTLJob btlJob, ref int processId, double wallThickness = 0)
        {
            // Fixes the direction of the longest side, which GetMemberAngleToHorizontal and the
            // later per-segment angle differences depend on.
            memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide()).SetDirection(LineSeg.Direction.RightAboveToLeftBelow);

            var memberAngleToHorizontal = _helper.GetMemberAngleToHorizontal(memberPolygon);
            var obstructionSide = obstructionRecord.GetObstructionCenterLineSeg(assemblyType);
            // One segment is produced per stretch of the obstruction centre line inside the
            // member; each segment becomes one processing group, so a line crossing the polygon
            // twice yields two holes.
            var elevationIntersectingLineList = memberPolygon.GetIntersectLineSegments(obstructionSide);

            // No overlap with the member means no processings, and the process id is not changed.
            if (elevationIntersectingLineList.Count == 0)
            {
                return new List<BTLProcessing>();
            }

            // Floors use Z as the distance from the reference edge as it is.
            var distanceFromRefEdge = obstructionRecord.CenterPoint.Z;

            // Walls measure from the other face, so Z is subtracted from the thickness.
            if (assemblyType == OutputAssemblyType.Wall)
            {
                distanceFromRefEdge = wallThickness - obstructionRecord.CenterPoint.Z;
            }

            // Computed for every shape, although the round builder ignores it and uses Radius.
            CalculateObstructionShape(obstructionRecord, assemblyType, out var obstructionWidth, out var obstructionHeight);

            // Ellipse, obround and rectangle use the computed width and height; rounded rectangle
            // uses them plus Radius as the corner radius; round uses Radius alone.
            switch (obstructionRecord.Shape)
            {
                case ObstructionShape.Round:
                    return CreateCircleObstructionProcessings(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, elevationIntersectingLineList, obstructionRecord.Radius, btlJob, ref processId);
                case ObstructionShape.Ellipse:
                    return CreateEllipseObstructionProcessing(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, elevationIntersectingLineList, obstructionWidth, obstructionHeight, btlJob, ref processId);
                case ObstructionShape.Obround:
                    return CreateObroundObstructionProcessing(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, elevationIntersectingLineList, obstructionWidth, obstructionHeight, btlJob, ref processId);
                case ObstructionShape.RoundedRectangle:
                    // Radius here is the corner radius of the rectangle, not half its size.
                    return CreateRoundedRectangleObstructionProcessing(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, elevationIntersectingLineList, obstructionRecord.Radius, obstructionWidth, obstructionHeight, btlJob, ref processId);
                case ObstructionShape.Rectangle:
                    return CreateRectangleObstructionProcessing(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, elevationIntersectingLineList, obstructionWidth, obstructionHeight, btlJob, ref processId);
                default:
                    return new List<BTLProcessing>();
            }
        }

        /// <summary>
        /// Maps the record's three dimensions onto the 2D width and height used by the builders. On
        /// walls, slots take thickness by width and other shapes take height by thickness; all
        /// other assemblies take width by thickness.
        /// </summary>
        private void CalculateObstructionShape(IOutputAssemblyObstructionRecord obstructionRecord, OutputAssemblyType assemblyType, out float shapeWidth, out float shapeHeight)
        {
            if (assemblyType == OutputAssemblyType.Wall)
            {
                // A wall slot lies the other way round, so its thickness runs along the member and
                // its width across it.
                if (obstructionRecord.ObstructionType == ObstructionType.Slot)
                {
                    shapeWidth = obstructionRecord.ShapeThickness;
                    shapeHeight = obstructionRecord.ShapeWidth;
                }
                else
                {
                    // For ordinary wall obstructions the record's height runs along the member.
                    shapeWidth = obstructionRecord.ShapeHeight;
                    shapeHeight = obstructionRecord.ShapeThickness;
                }
            }
            else
            {
                // On floors the record's width runs along the member and its thickness across it.
                shapeWidth = obstructionRecord.ShapeWidth;
                shapeHeight = obstructionRecord.ShapeThickness;
            }
        }

        /// <summary>
        /// Creates one drill hole or one circular contour per intersecting segment. Depth is the
        /// segment length, the angle is the segment's deviation from the member angle, and the
        /// position along the side comes from GetRelativeDistance. Each contour uses two chained
        /// ids, and processId is returned advanced by two per contour.
        /// </summary>
        private List<BTLProcessing> CreateCircleObstructionProcessings(double distanceFromRefEdge, PolygonN memberPolygon, OutputAssemblyType assemblyType, float memberAngleToHorizontal, List<LineSeg> intersectingLineList, float obstructionRadius, BTLJob btlJob, ref int processId)
        {
            // Passed as the drill hole's P06 angle, so these holes always get 0 there.
            const double boardAngle = 0.0;
            var radius = obstructionRadius;
            var holeDiameter = radius * 2d;
            // processIdTmp is kept one ahead, and every segment increments it before use; the
            // method writes back processIdTmp - 1. With processId 10 and one contour, the segments
            // chain to 12 and 13, then 0, and the caller receives 13.
            var processIdTmp = processId + 1;

            var processingList = new List<BTLProcessing>();

            foreach (var intersectLine in intersectingLineList)
            {
                // memberSide is needed only for the Hundegger reference-side lookup below.
                var distanceFromEdge = GetRelativeDistance(memberPolygon, intersectLine, assemblyType, out var memberSide);
                // The drill or contour depth equals the length of the centre line inside the
                // member.
                var depth = intersectLine.Length();
                // The absolute difference in radians between the segment and the member is
                // converted to degrees and passed to the helper with a limit of 180.
                var angleRad = RadianAngle.FromDouble(Math.Abs(intersectLine.FindAngleToHorizontal() - memberAngleToHorizontal));
                var angle = _helper.SetDegreeAngleToMax(angleRad.InDegrees.Value, 180);

                BTLReferenceSide referenceSide;

                // Only this builder picks the reference side from the measured member side when
                // the saw orientation is Hundegger; the other shape builders always use the
                // scheme's HolesRefSide.
                if (_scheme.SawOrientation == Enums.BTLSawOrientation.Hundegger)
                {
                    referenceSide = BTLHelpers.GetReferenceSide(memberPolygon, memberSide);
                }
                else
                {
                    referenceSide = _scheme.HolesRefSide;
                }

                // A value matching neither mode adds nothing for this segment, and the id counter
                // is not advanced.
                if (_scheme.WallHoleCutting == "Drilling")
                {
                    processingList.Add(CreateDrillHoleProcessing(btlJob, referenceSide, distanceFromEdge,
                                                          distanceFromRefEdge, boardAngle, angle, depth, holeDiameter, _scheme.WallHoleCuttingToolID));
                }
                else if (_scheme.WallHoleCutting == "Free Contour")
                {
                    // The horizontal half-width is stretched for angled cuts; the vertical radius
                    // below is not, so the contour becomes wider than it is tall when the angle is
                    // not 90 degrees.
                    var width = GetRelativeWidth(distanceFromEdge, angle, radius);
                    // startPoint and endPoint are the left and right extremes on the middle line,
                    // and leftMiddlePointX is actually the centre x used as the arcs' pass-through
                    // x.
                    var startPointX = distanceFromEdge - width;
                    var leftMiddlePointX = distanceFromEdge;
                    var endPointX = distanceFromEdge + width;
                    var topPointY = distanceFromRefEdge - radius;
                    var middlePointY = distanceFromRefEdge;
                    var bottomPointY = distanceFromRefEdge + radius;
                    var zOfToolIntersectionPlane = 0.0;
                    processIdTmp++;
                    // Trace for distance 500, radius 50 at 90 degrees and ref distance 60: start
                    // (450, 60), arc to (550, 60) through (500, 10), arc back to (450, 60) through
                    // (500, 110).
                    processingList.Add(CreateFreeContourStartPoint(btlJob, referenceSide, startPointX, middlePointY, zOfToolIntersectionPlane,
                                                                    depth, processIdTmp, _scheme.WallHoleCuttingToolID));
                    processIdTmp++;
                    // The upper half arc goes from the left extreme to the right extreme through
                    // the top point, and links on to the next id.
                    processingList.Add(CreateFreeContourArc(btlJob, referenceSide, endPointX, middlePointY,
                                                            zOfToolIntersectionPlane, depth, processIdTmp,
                                                            leftMiddlePointX, topPointY, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                    processIdTmp++;
                    // The lower half arc returns to the start point through the bottom point; its
                    // next-segment value 0 ends the chain.
                    processingList.Add(CreateFreeContourArc(btlJob, referenceSide, startPointX, middlePointY,
                                                            zOfToolIntersectionPlane, depth, 0,
                                                            leftMiddlePointX, bottomPointY, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                }
            }

            // Gives back the last id used as a link, so the next builder continues after it.
            processId = processIdTmp - 1;
            return processingList;
        }

        /// <summary>
        /// Builds one drill hole or one elliptical contour per intersecting segment. Width and
        /// height equal within tolerance are handed to the circle builder with radius width/2;
        /// otherwise the ellipse is traced as four arcs through its four latus-rectum end points.
        /// Ellipse positions are not stretched for angled cuts.
        /// </summary>
        private List<BTLProcessing> CreateEllipseObstructionProcessing(double distanceFromRefEdge, PolygonN memberPolygon, OutputAssemblyType assemblyType, float memberAngleToHorizontal, List<LineSeg> intersectingLineList, float obstructionWidth, float obstructionHeight, BTLJob btlJob, ref int processId)
        {
            // Delegating keeps equal-axis ellipses consistent with round holes, including the
            // Hundegger reference-side choice.
            if (obstructionWidth.IsEqual(obstructionHeight, Tolerance.Distance))
            {
                return CreateCircleObstructionProcessings(distanceFromRefEdge, memberPolygon, assemblyType, memberAngleToHorizontal, intersectingLineList, obstructionWidth / 2f, btlJob, ref processId);
            }

            const double boardAngle = 0.0;
            var processIdTmp = processId + 1;

            var processingList = new List<BTLProcessing>();

            foreach (var intersectLine in intersectingLineList)
            {
                var distanceFromEdge = GetRelativeDistance(memberPolygon, intersectLine, assemblyType, out var memberSide);
                var depth = intersectLine.Length();
                var angleRad = RadianAngle.FromDouble(Math.Abs(intersectLine.FindAngleToHorizontal() - memberAngleToHorizontal));
                var angle = _helper.SetDegreeAngleToMax(angleRad.InDegrees.Value, 180);

                if (_scheme.WallHoleCutting == "Drilling")
                {
                    // A single drill can only cut a round hole, so the smaller axis is used to
                    // stay inside the ellipse.
                    var holeDiameter = obstructionWidth.IsLessThan(obstructionHeight, Tolerance.Distance) ? obstructionWidth : obstructionHeight;
                    processingList.Add(CreateDrillHoleProcessing(btlJob, _scheme.HolesRefSide, distanceFromEdge, distanceFromRefEdge, boardAngle, angle, depth, holeDiameter, _scheme.WallHoleCuttingToolID));
                }
                else if (_scheme.WallHoleCutting == "Free Contour")
                {
                    // Wide case: the major axis runs along the member. The high branch below also
                    // covers width less than height, since equal axes were returned early.
                    if (obstructionWidth.IsGreaterThan(obstructionHeight, Tolerance.Distance))//long
                    {
                        double a = obstructionWidth / 2;
                        double b = obstructionHeight / 2;
                        // c is the focal distance from the centre; with width 100 and height 60, a
                        // is 50, b is 30 and c is 40.
                        double c = Math.Sqrt(Math.Pow(a, 2) - Math.Pow(b, 2));
                        double focusXLeft = -c;
                        double focusXRight = c;
                        // 1 - c^2/a^2 equals b^2/a^2, so this gives b^2/a, the half-height of the
                        // ellipse above a focus: 18 in the example above. Left and right values
                        // are equal because c is squared.
                        double focusYLeft = Math.Sqrt((1 - Math.Pow(focusXLeft, 2) / Math.Pow(a, 2)) * Math.Pow(b, 2));
                        double focusYRight = Math.Sqrt((1 - Math.Pow(focusXRight, 2) / Math.Pow(a, 2)) * Math.Pow(b, 2));
                        var zOfToolIntersectionPlane = 0.0;
                        processIdTmp++;
                        // With distance d and ref distance r, the chain in the example starts at
                        // (d-40, r+18) and visits (d-40, r-18), (d+40, r-18) and (d+40, r+18)
                        // before returning.
                        processingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusXLeft,
                                                                distanceFromRefEdge + focusYLeft, zOfToolIntersectionPlane,
                                                                depth, processIdTmp, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Left arc, through the left vertex (d - a, r).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusXLeft,
                                                        distanceFromRefEdge - focusYLeft, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge - (obstructionWidth / 2),
                                                        distanceFromRefEdge, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Top arc, through the top vertex (d, r - b).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusXRight,
                                                        distanceFromRefEdge - focusYRight, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge,
                                                        distanceFromRefEdge - (obstructionHeight / 2),
                                                        zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Right arc, through the right vertex (d + a, r).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusXRight,
                                                        distanceFromRefEdge + focusYRight, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge + (obstructionWidth / 2),
                                                        distanceFromRefEdge, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Bottom arc closes the loop back to the start point through (d, r + b);
                        // next-segment 0 ends the chain.
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusXLeft,
                                                        distanceFromRefEdge + focusYLeft, zOfToolIntersectionPlane,
                                                        depth, 0, distanceFromEdge,
                                                        distanceFromRefEdge + (obstructionHeight / 2),
                                                        zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                    }
                    else //high
                    {
                        // High case: the major axis runs across the member, so the roles of a and
                        // b are swapped and the focus offsets are applied to y rather than to x.
                        double b = obstructionHeight / 2;
                        double a = obstructionWidth / 2;
                        // With width 60 and height 100, b is 50, a is 30 and c is 40.
                        double c = Math.Sqrt(Math.Pow(b, 2) - Math.Pow(a, 2));
                        double focusXLeft = -c;
                        double focusXRight = c;
                        // Reduces to a^2/b, the half-width beside a focus: 18 in that example.
                        double focusYLeft = Math.Sqrt((1 - Math.Pow(focusXLeft, 2) / Math.Pow(b, 2)) * Math.Pow(a, 2));
                        double focusYRight = Math.Sqrt((1 - Math.Pow(focusXRight, 2) / Math.Pow(b, 2)) * Math.Pow(a, 2));
                        var zOfToolIntersectionPlane = 0.0;
                        processIdTmp++;
                        // focusYLeft is an x offset here and focusXRight a y offset; in the
                        // example the start point is (d-18, r+40).
                        processingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, distanceFromEdge - focusYLeft,
                                                                distanceFromRefEdge + focusXRight, zOfToolIntersectionPlane,
                                                                depth, processIdTmp, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Left arc to (d-18, r-40) through the left vertex (d - a, r).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge - focusYLeft,
                                                        distanceFromRefEdge + focusXLeft, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge - (obstructionWidth / 2),
                                                        distanceFromRefEdge, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Top arc to (d+18, r-40) through the top vertex (d, r - b).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusYRight,
                                                        distanceFromRefEdge + focusXLeft, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge,
                                                        distanceFromRefEdge - (obstructionHeight / 2),
                                                        zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Right arc to (d+18, r+40) through the right vertex (d + a, r).
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + focusYRight,
                                                        distanceFromRefEdge + focusXRight, zOfToolIntersectionPlane,
                                                        depth, processIdTmp, distanceFromEdge + (obstructionWidth / 2),
                                                        distanceFromRefEdge, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                        processIdTmp++;
                        // Bottom arc returns to the start point through (d, r + b); 0 ends the
                        // chain.
                        processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge - focusYLeft,
                                                        distanceFromRefEdge + focusXRight, zOfToolIntersectionPlane,
                                                        depth, 0, distanceFromEdge,
                                                        distanceFromRefEdge + (obstructionHeight / 2),
                                                        zOfToolIntersectionPlane,
                                                        _scheme.WallHoleCuttingToolID));
                    }

                }
            }

            // Four arcs plus a start point consume five increments per contour, giving the caller
            // an id advanced by four.
            processId = processIdTmp - 1;
            return processingList;
        }

        /// <summary>
        /// Builds one lap joint or one stadium-shaped contour per segment: straight top and bottom
        /// edges with semicircular ends whose radius is half the height. Width is used as given,
        /// without the angle stretch that the round and rectangle builders apply.
        /// </summary>
        private List<BTLProcessing> CreateObroundObstructionProcessing(double distanceFromRefEdge, PolygonN memberPolygon, OutputAssemblyType assemblyType, float memberAngleToHorizontal, List<LineSeg> intersectingLineList, float obstructionWidth, float obstructionHeight, BTLJob btlJob, ref int processId)
        {
            // Sent as the lap joint's P06 angle.
            const double obroundAngle = 90.0;
            var processIdTmp = processId + 1;

            var processingList = new List<BTLProcessing>();

            foreach (var intersectLine in intersectingLineList)
            {
                var distanceFromEdge = GetRelativeDistance(memberPolygon, intersectLine, assemblyType, out var memberSide);
                var depth = intersectLine.Length();
                var angleRad = RadianAngle.FromDouble(Math.Abs(intersectLine.FindAngleToHorizontal() - memberAngleToHorizontal));
                var angle = _helper.SetDegreeAngleToMax(angleRad.InDegrees.Value, 180);

                if (_scheme.WallHoleCutting == "Drilling")
                {
                    // The lap joint is located by its corner, so the centre is shifted by half the
                    // width and half the height; centre 500, 60 with size 200 by 80 gives a corner
                    // at 400, 20.
                    double newDistanceFromEdge = distanceFromEdge - obstructionWidth / 2;
                    double newDistanceFromRefEdge = distanceFromRefEdge - obstructionHeight / 2;
                    processingList.Add(CreateLapJointProcessing(btlJob, newDistanceFromEdge,
                                                         newDistanceFromRefEdge, obroundAngle, angle, depth,
                                                         obstructionWidth, obstructionHeight, _scheme.WallHoleCuttingToolID));
                }
                else if (_scheme.WallHoleCutting == "Free Contour")
                {
                    // Half the height is used as the end radius, so the shape is expected to be
                    // wider than it is tall.
                    var radius = obstructionHeight / 2;
                    var zOfToolIntersectionPlane = 0.0;
                    processIdTmp++;
                    // Trace for d 500, r 60, width 200, height 80, radius 40: start (440, 20),
                    // line to (560, 20), arc to (560, 100) through (600, 60), line to (440, 100),
                    // arc back to (440, 20) through (400, 60).
                    processingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, distanceFromEdge - (obstructionWidth / 2) + radius,
                                                            distanceFromRefEdge - (obstructionHeight / 2),
                                                            zOfToolIntersectionPlane, depth, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Top straight edge; slope 0 is passed as P06.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, distanceFromEdge + (obstructionWidth / 2) - radius,
                                                              distanceFromRefEdge - (obstructionHeight / 2), zOfToolIntersectionPlane,
                                                              depth, 0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Right semicircle, passing through the rightmost point on the centre line.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge + (obstructionWidth / 2) - radius,
                                                     distanceFromRefEdge + (obstructionHeight / 2), zOfToolIntersectionPlane,
                                                     depth, processIdTmp, distanceFromEdge + (obstructionWidth / 2), distanceFromRefEdge,
                                                     zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Bottom straight edge, running back toward the left.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, distanceFromEdge - (obstructionWidth / 2) + radius,
                                                              distanceFromRefEdge + (obstructionHeight / 2), zOfToolIntersectionPlane,
                                                              depth, 0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Left semicircle returns to the start point; 0 ends the chain.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, distanceFromEdge - (obstructionWidth / 2) + radius,
                                                     distanceFromRefEdge - (obstructionHeight / 2), zOfToolIntersectionPlane, depth, 0,
                                                     distanceFromEdge - (obstructionWidth / 2), distanceFromRefEdge,
                                                     zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                }
            }

            // Five chained segments advance the caller's id by four.
            processId = processIdTmp - 1;
            return processingList;
        }

        /// <summary>
        /// Builds one lap joint or a contour of four straight edges joined by quarter-circle
        /// corners of radius roundRadius. In drilling mode the corners are ignored and a plain lap
        /// joint of full width and height is cut.
        /// </summary>
        private List<BTLProcessing> CreateRoundedRectangleObstructionProcessing(double distanceFromRefEdge, PolygonN memberPolygon, OutputAssemblyType assemblyType, float memberAngleToHorizontal, List<LineSeg> intersectingLineList, float roundRadius, float obstructionWidth, float obstructionHeight, BTLJob btlJob, ref int processId)
        {
            const double obroundAngle = 90.0;
            var processIdTmp = processId + 1;

            var processingList = new List<BTLProcessing>();

            foreach (var intersectLine in intersectingLineList)
            {
                var distanceFromEdge = GetRelativeDistance(memberPolygon, intersectLine, assemblyType, out var memberSide);
                var depth = intersectLine.Length();
                var angleRad = RadianAngle.FromDouble(Math.Abs(intersectLine.FindAngleToHorizontal() - memberAngleToHorizontal));
                var angle = _helper.SetDegreeAngleToMax(angleRad.InDegrees.Value, 180);

                if (_scheme.WallHoleCutting == "Drilling")
                {
                    // Same corner shift as the obround and rectangle lap joints.
                    double newDistanceFromEdge = distanceFromEdge - obstructionWidth / 2;
                    double newDistanceFromRefEdge = distanceFromRefEdge - obstructionHeight / 2;
                    processingList.Add(CreateLapJointProcessing(btlJob, newDistanceFromEdge,
                                                                newDistanceFromRefEdge, obroundAngle, angle, depth,
                                                         obstructionWidth, obstructionHeight, _scheme.WallHoleCuttingToolID));
                }
                else if (_scheme.WallHoleCutting == "Free Contour")
                {
                    var zOfToolIntersectionPlane = 0.0;
                    // Bounding box edges of the hole relative to the member; the straight edges
                    // stop roundRadius short of each corner.
                    var leftPointOFobstruction = distanceFromEdge - obstructionWidth / 2;
                    var rightPointOFobstruction = distanceFromEdge + obstructionWidth / 2;
                    var topPointOfobstruction = distanceFromRefEdge - obstructionHeight / 2;
                    var bottomPointOfobstruction = distanceFromRefEdge + obstructionHeight / 2;
                    // Equals R(1 - 1/sqrt 2), about 0.293R, the inset from the box corner to the
                    // 45-degree point of a corner arc; for R 20 it is about 5.86. Each arc passes
                    // through that point.
                    var radianOfobstruction = (roundRadius - Math.Sqrt((Math.Pow(roundRadius, 2)) / 2));
                    processIdTmp++;
                    // The chain starts on the top edge just past the top-left corner and runs
                    // right, down, left and up.
                    processingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, leftPointOFobstruction + roundRadius,
                                                                        topPointOfobstruction,
                                                                        zOfToolIntersectionPlane, depth, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Top edge to where the top-right corner arc begins.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, rightPointOFobstruction - roundRadius,
                                                                      topPointOfobstruction, zOfToolIntersectionPlane, depth,
                                                                      0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Top-right corner arc ending on the right edge at top + R.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, rightPointOFobstruction,
                                                             topPointOfobstruction + roundRadius, zOfToolIntersectionPlane, depth,
                                                             processIdTmp, rightPointOFobstruction - radianOfobstruction, topPointOfobstruction + radianOfobstruction,
                                                             zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Right edge down to where the bottom-right arc begins.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, rightPointOFobstruction,
                                                                     bottomPointOfobstruction - roundRadius, zOfToolIntersectionPlane, depth,
                                                                     0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Bottom-right corner arc ending on the bottom edge at right - R.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, rightPointOFobstruction - roundRadius,
                                                                bottomPointOfobstruction, zOfToolIntersectionPlane, depth,
                                                                processIdTmp, rightPointOFobstruction - radianOfobstruction, bottomPointOfobstruction - radianOfobstruction,
                                                                zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Bottom edge to where the bottom-left arc begins.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, leftPointOFobstruction + roundRadius,
                                                                      bottomPointOfobstruction, zOfToolIntersectionPlane, depth,
                                                                      0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Bottom-left corner arc ending on the left edge at bottom - R.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, leftPointOFobstruction,
                                                             bottomPointOfobstruction - roundRadius, zOfToolIntersectionPlane, depth, processIdTmp, leftPointOFobstruction + radianOfobstruction,
                                                             bottomPointOfobstruction - radianOfobstruction, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Left edge up to where the top-left arc begins.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, leftPointOFobstruction, topPointOfobstruction + roundRadius,
                                                              zOfToolIntersectionPlane, depth, 0.0, processIdTmp, _scheme.WallHoleCuttingToolID));

                    processIdTmp++;
                    // Top-left corner arc back to the start point; 0 ends the chain.
                    processingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, leftPointOFobstruction + roundRadius,
                                                     topPointOfobstruction, zOfToolIntersectionPlane, depth, 0, leftPointOFobstruction + radianOfobstruction,
                                                     topPointOfobstruction + radianOfobstruction, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));
                }
            }

            processId = processIdTmp - 1;
            return processingList;
        }

        /// <summary>
        /// Builds one lap joint or a four-edge straight contour per segment. The contour's
        /// half-width along the side is stretched by GetRelativeWidth for angled cuts, while the
        /// height across the member stays as given.
        /// </summary>
        private List<BTLProcessing> CreateRectangleObstructionProcessing(double distanceFromRefEdge, PolygonN memberPolygon, OutputAssemblyType assemblyType, float memberAngleToHorizontal, List<LineSeg> intersectingLineList, float obstructionWidth, float obstructionHeight, BTLJob btlJob, ref int processId)
        {
            const double rectangleAngle = 90.0;
            var processIdTmp = processId + 1;

            var processingList = new List<BTLProcessing>();

            foreach (var intersectLine in intersectingLineList)
            {
                var distanceFromEdge = GetRelativeDistance(memberPolygon, intersectLine, assemblyType, out var memberSide);
                var depth = intersectLine.Length();
                var angleRad = RadianAngle.FromDouble(Math.Abs(intersectLine.FindAngleToHorizontal() - memberAngleToHorizontal));
                var angle = _helper.SetDegreeAngleToMax(angleRad.InDegrees.Value, 180);

                if (_scheme.WallHoleCutting == "Drilling")
                {
                    // Centre converted to the lap joint's corner; the lap joint itself keeps the
                    // unstretched width.
                    var newDistanceFromEdge = distanceFromEdge - obstructionWidth / 2;
                    var newDistanceFromRefEdge = distanceFromRefEdge - obstructionHeight / 2;
                    processingList.Add(CreateLapJointProcessing(btlJob, newDistanceFromEdge, newDistanceFromRefEdge, rectangleAngle,
                                                                angle, depth, obstructionWidth, obstructionHeight, _scheme.WallHoleCuttingToolID));
                }
                else if (_scheme.WallHoleCutting == "Free Contour")
                {
                    // For a half-width of 50 at 30 degrees the returned half-width is 100, so
                    // corners sit at d - 100 and d + 100.
                    var width = GetRelativeWidth(distanceFromEdge, angle, obstructionWidth / 2);
                    // Corner order is top-left, top-right, bottom-right, bottom-left; the loop
                    // below relies on this order to walk the outline.
                    var contourPolygon = new PolygonN();
                    contourPolygon.AddPoint(new FPoint((float)(distanceFromEdge - width), (float)(distanceFromRefEdge - obstructionHeight / 2)));
                    contourPolygon.AddPoint(new FPoint((float)(distanceFromEdge + width), (float)(distanceFromRefEdge - obstructionHeight / 2)));
                    contourPolygon.AddPoint(new FPoint((float)(distanceFromEdge + width), (float)(distanceFromRefEdge + obstructionHeight / 2)));
                    contourPolygon.AddPoint(new FPoint((float)(distanceFromEdge - width), (float)(distanceFromRefEdge + obstructionHeight / 2)));
                    var zOfToolIntersectionPlane = 0.0;
                    // The first corner doubles as the start point and the closing target.
                    var startPoint = contourPolygon.Points.First();
                    processIdTmp++;
                    processingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, startPoint.X, startPoint.Y, zOfToolIntersectionPlane,
                                                                    depth, processIdTmp, _scheme.WallHoleCuttingToolID));
                    // Emits edges to the three remaining corners, each linked to the next id.
                    for (int i = 1; i < contourPolygon.Points.Count(); i++)
                    {
                        processIdTmp++;
                        var targetPoint = contourPolygon.Points[i];
                        processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, targetPoint.X, targetPoint.Y, zOfToolIntersectionPlane,
                                                                          depth, 0.0, processIdTmp, _scheme.WallHoleCuttingToolID));
                    }

                    processIdTmp++;
                    // Closing edge back to the first corner; 0 ends the chain after five segments.
                    processingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, startPoint.X, startPoint.Y,
                                                                     zOfToolIntersectionPlane, depth, 0.0, 0, _scheme.WallHoleCuttingToolID));
                }
            }

            processId = processIdTmp - 1;
            return processingList;
        }

        /// <summary>
        /// Builds a drill hole from a prepared BTLHole, always on the scheme's HolesRefSide, with
        /// P06 fixed at 0 and the hole's own side angle in P07.
        /// </summary>
        private BTLProcessing CreateDrillHoleProcessing(BTLJob btlJob, BTLHole hole, int toolID)
        {
            // Each numeric parameter below is stored twice: as the raw value and as its scaled
            // form for the job's unit.
            var processing = new BTLProcessing((byte)BTLToolType.Drilling, BTLKey.DrillHole, _scheme.HolesRefSide, "");
            processing.AddDoubleProcessParameter("P01", hole.DistanceFromEdge, _helper.ScaleNumber(hole.DistanceFromEdge, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", hole.DistanceFromRefEdge, _helper.ScaleNumber(hole.DistanceFromRefEdge, btlJob.ScaleUnit));
            processing.AddProcessParameter("P03", "00000000");
            processing.AddDoubleProcessParameter("P06", 0.0, _helper.ScaleAngle(0, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P07", hole.AngleBetweenSide, _helper.ScaleAngle(hole.AngleBetweenSide, btlJob.ScaleUnit));
            // Half of each extra depth is added; depth 100 with extra bigger 10 and extra smaller
            // 6 gives 108.
            double depth = hole.Depth + (hole.ExtraBiggerDepth / 2) + (hole.ExtraSmallerDepth / 2);
            processing.AddDoubleProcessParameter("P11", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P12", hole.Diameter, _helper.ScaleNumber(hole.Diameter, btlJob.ScaleUnit));
            // The tool id goes through the same number scaling as the measurements.
            processing.AddProcessParameter("P14", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// Explicit-value overload used by the circle and ellipse builders; unlike the BTLHole
        /// overload, it takes the reference side and the P06 angle from the caller.
        /// </summary>
        private BTLProcessing CreateDrillHoleProcessing(BTLJob btlJob, BTLReferenceSide referenceSide, double distanceFromEdge, double distanceFromRefEdge, double angle,
                                                          double angleBetweenSide, double depth, double diameter, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.Drilling, BTLKey.DrillHole, referenceSide, "");
            processing.AddDoubleProcessParameter("P01", distanceFromEdge, _helper.ScaleNumber(distanceFromEdge, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", distanceFromRefEdge, _helper.ScaleNumber(distanceFromRefEdge, btlJob.ScaleUnit));
            processing.AddProcessParameter("P03", "00000000");
            processing.AddDoubleProcessParameter("P06", angle, _helper.ScaleAngle(angle, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P07", angleBetweenSide, _helper.ScaleAngle(angleBetweenSide, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P11", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P12", diameter, _helper.ScaleNumber(diameter, btlJob.ScaleUnit));
            processing.AddProcessParameter("P14", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// Builds a lap joint pocket from a prepared BTLHole. It is positioned by its corner, using
        /// IntersectWidth for the shift along the member but ShapeWidth as the pocket width in P12.
        /// </summary>
        private BTLProcessing CreateLapJointProcessing(BTLJob btlJob, BTLHole hole, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.Drilling, BTLKey.LapJoint, _scheme.HolesRefSide, "");
            // Centre to corner; a distance of 300 with an intersect width of 120 gives 240.
            var distanceFromEdge = hole.DistanceFromEdge - (hole.IntersectWidth / 2);
            processing.AddDoubleProcessParameter("P01", distanceFromEdge, _helper.ScaleNumber(distanceFromEdge, btlJob.ScaleUnit));
            // Shifted up by half the shape height so that P02 is the pocket's top edge.
            double distanceFromRefEdge = hole.DistanceFromRefEdge - (hole.ShapeHeight / 2);
            processing.AddDoubleProcessParameter("P02", distanceFromRefEdge, _helper.ScaleNumber(distanceFromRefEdge, btlJob.ScaleUnit));
            processing.AddProcessParameter("P03", "00000000");
            processing.AddDoubleProcessParameter("P06", 90.0, _helper.ScaleAngle(90.0, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P07", hole.AngleBetweenSide, _helper.ScaleAngle(hole.AngleBetweenSide, btlJob.ScaleUnit));
            processing.AddProcessParameter("P08", "00000000");
            // Here the whole extra bigger depth is added, unlike the halved extras in the drill
            // hole.
            double depth = hole.Depth + hole.ExtraBiggerDepth;
            processing.AddDoubleProcessParameter("P11", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P12", hole.ShapeWidth, _helper.ScaleNumber(hole.ShapeWidth, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P14", hole.ShapeHeight, _helper.ScaleNumber(hole.ShapeHeight, btlJob.ScaleUnit));
            processing.AddProcessParameter("P15", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// Explicit-value overload; callers pass corner coordinates already shifted from the
        /// centre, and the reference side always comes from the scheme.
        /// </summary>
        private BTLProcessing CreateLapJointProcessing(BTLJob btlJob, double distanceFromEdge, double distanceFromRefEdge, double angle, double angleBetweenSide,
                                                         double depth, double width, double height, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.Drilling, BTLKey.LapJoint, _scheme.HolesRefSide, "");
            processing.AddDoubleProcessParameter("P01", distanceFromEdge, _helper.ScaleNumber(distanceFromEdge, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", distanceFromRefEdge, _helper.ScaleNumber(distanceFromRefEdge, btlJob.ScaleUnit));
            processing.AddProcessParameter("P03", "00000000");
            processing.AddDoubleProcessParameter("P06", angle, _helper.ScaleAngle(angle, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P07", angleBetweenSide, _helper.ScaleAngle(angleBetweenSide, btlJob.ScaleUnit));
            processing.AddProcessParameter("P08", "00000000");
            processing.AddDoubleProcessParameter("P11", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P12", width, _helper.ScaleNumber(width, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P14", height, _helper.ScaleNumber(height, btlJob.ScaleUnit));
            processing.AddProcessParameter("P15", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// Traces a round BTLHole as a start point plus two half arcs, the same layout as the
        /// circle builder but without angle stretching. Holes whose side angle is not a multiple of
        /// 90 degrees use the rectangle contour instead.
        /// </summary>
        private List<BTLProcessing> CreateCircleFreeContour(BTLJob btlJob, BTLHole hole, int toolID, int processId)
        {
            // 45 % 90 is 45, so a 45-degree hole takes the rectangle path; 90 and 180 both leave 0
            // and stay circular.
            if ((hole.AngleBetweenSide % 90d).IsNotZero(Tolerance.Distance))
            {
                return CreateRectangleFreeContour(btlJob, hole, toolID, processId);
            }

            // Left and right extremes lie on the horizontal centre line, and the arcs pass through
            // the top and bottom points.
            var leftPointX = hole.DistanceFromEdge - hole.Radius;
            var middlePointX = hole.DistanceFromEdge;
            var rightPointX = hole.DistanceFromEdge + hole.Radius;
            var topPointY = hole.DistanceFromRefEdge - hole.Radius;
            var middlePointY = hole.DistanceFromRefEdge;
            var bottomPointY = hole.DistanceFromRefEdge + hole.Radius;
            var zOfToolIntersectionPlane = 0.0;
            var numProcessingList = new List<BTLProcessing>();
            // Ids start two above the caller's value, so the start point links to processId + 2
            // and the first arc to processId + 3.
            var processIdTmp = processId + 1 + 1;

            numProcessingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, leftPointX, middlePointY, zOfToolIntersectionPlane, hole.Depth, processIdTmp, _scheme.WallHoleCuttingToolID));

            processIdTmp++;
            numProcessingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, rightPointX, middlePointY,
                                                        zOfToolIntersectionPlane, hole.Depth, processIdTmp, middlePointX, topPointY, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

            processIdTmp++;
            // Lower arc back to the start point; 0 ends the chain.
            numProcessingList.Add(CreateFreeContourArc(btlJob, _scheme.HolesRefSide, leftPointX, middlePointY,
                                                        zOfToolIntersectionPlane, hole.Depth, 0, middlePointX, bottomPointY, zOfToolIntersectionPlane, _scheme.WallHoleCuttingToolID));

            return numProcessingList;
        }

        /// <summary>
        /// Traces a BTLHole as four straight edges using IntersectWidth along the member and
        /// ShapeHeight across it. A slope derived from the hole's side angle is applied to the
        /// right edge and the closing edge.
        /// </summary>
        private List<BTLProcessing> CreateRectangleFreeContour(BTLJob btlJob, BTLHole hole, int toolID, int processId)
        {
            // IntersectWidth is the width where the hole meets the member, not ShapeWidth.
            var halfWidth = hole.IntersectWidth / 2d;
            var rectanglePolygon = new PolygonN();
            rectanglePolygon.AddPoint(new FPoint((float)(hole.DistanceFromEdge - halfWidth), (float)(hole.DistanceFromRefEdge - hole.ShapeHeight / 2d)));
            rectanglePolygon.AddPoint(new FPoint((float)(hole.DistanceFromEdge + halfWidth), (float)(hole.DistanceFromRefEdge - hole.ShapeHeight / 2d)));
            rectanglePolygon.AddPoint(new FPoint((float)(hole.DistanceFromEdge + halfWidth), (float)(hole.DistanceFromRefEdge + hole.ShapeHeight / 2d)));
            rectanglePolygon.AddPoint(new FPoint((float)(hole.DistanceFromEdge - halfWidth), (float)(hole.DistanceFromRefEdge + hole.ShapeHeight / 2d)));
            double zOfToolIntersectionPlane = 0.0;
            var startPoint = rectanglePolygon.Points.First();
            var numProcessingList = new List<BTLProcessing>();
            int processIdTmp = processId + 1 + 1;
            numProcessingList.Add(CreateFreeContourStartPoint(btlJob, _scheme.HolesRefSide, startPoint.X, startPoint.Y, zOfToolIntersectionPlane, hole.Depth, processIdTmp, _scheme.WallHoleCuttingToolID));
            // A side angle of 90 gives 0 here, so both sloped edges become plain.
            var relativeAngle = 90.0 - hole.AngleBetweenSide;

            for (int i = 1; i < rectanglePolygon.Points.Count(); i++)
            {
                processIdTmp++;
                var targetPoint = rectanglePolygon.Points[i];
                // i == 2 is the edge from the top-right to the bottom-right corner; for a side
                // angle of 60, the relative angle is 30 and this edge gets slope 30.
                double angle = i == 2 ? relativeAngle : 0.0;
                numProcessingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, targetPoint.X, targetPoint.Y,
                    zOfToolIntersectionPlane, hole.Depth, angle, processIdTmp, _scheme.WallHoleCuttingToolID));
            }
            processIdTmp++;

            // The closing edge runs from the bottom-left corner back to the top-left; in the same
            // example it gets 180 - 30 = 150, and 0 when the relative angle is zero within
            // tolerance.
            var closingLineAngle = relativeAngle.IsZero(Tolerance.Angle) ? 0.0 : 180.0 - relativeAngle;
            numProcessingList.Add(CreateFreeContourStraightLine(btlJob, _scheme.HolesRefSide, startPoint.X, startPoint.Y,
                                                                zOfToolIntersectionPlane, hole.Depth, closingLineAngle, 0, _scheme.WallHoleCuttingToolID));
            return numProcessingList;
        }

        /// <summary>
        /// First element of every free-contour chain: it fixes the target point, depth and tool,
        /// and P09 names the id of the segment that follows.
        /// </summary>
        private BTLProcessing CreateFreeContourStartPoint(BTLJob btlJob, BTLReferenceSide referenceSide,
                                double targetX, double tartgetY, double targetZ, double depth, int nextSegment, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.FreeContour, BTLKey.FreeContour, referenceSide, "");
            processing.AddDoubleProcessParameter("P01", targetX, _helper.ScaleNumber(targetX, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", tartgetY, _helper.ScaleNumber(tartgetY, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P03", targetZ, _helper.ScaleNumber(targetZ, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P05", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddProcessParameter("P06", "00000000");
            processing.AddProcessParameter("P07", "00000000");
            processing.AddProcessParameter("P08", "00000000");
            // The next-segment id is passed through number scaling like the coordinates.
            processing.AddProcessParameter("P09", _helper.ScaleNumber(nextSegment, btlJob.ScaleUnit));
            processing.AddProcessParameter("P13", "00000000");
            processing.AddProcessParameter("P14", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// A straight free-contour segment to the target point. slope goes to P06 via ScaleNumber
        /// rather than ScaleAngle, and P08 carries a literal that differs from those of the start
        /// point and the arc.
        /// </summary>
        private BTLProcessing CreateFreeContourStraightLine(BTLJob btlJob, BTLReferenceSide referenceSide,
                                double targetX, double tartgetY, double targetZ, double depth, double slope, int nextSegment, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.FreeContour, BTLKey.FreeContour, referenceSide, "");
            processing.AddDoubleProcessParameter("P01", targetX, _helper.ScaleNumber(targetX, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", tartgetY, _helper.ScaleNumber(tartgetY, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P03", targetZ, _helper.ScaleNumber(targetZ, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P05", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            // Most callers pass 0.0; only CreateRectangleFreeContour passes a nonzero slope.
            processing.AddDoubleProcessParameter("P06", slope, _helper.ScaleNumber(slope, btlJob.ScaleUnit));
            processing.AddProcessParameter("P07", "00000000");
            processing.AddProcessParameter("P08", "00000010");
            processing.AddProcessParameter("P09", _helper.ScaleNumber(nextSegment, btlJob.ScaleUnit));
            processing.AddProcessParameter("P14", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }

        /// <summary>
        /// An arc segment defined by its end point and one point it passes through, in P10 to P12;
        /// three points (the previous end, the passage point and the target) fix the arc.
        /// </summary>
        private BTLProcessing CreateFreeContourArc(BTLJob btlJob, BTLReferenceSide referenceSide,
                                double targetX, double tartgetY, double targetZ, double depth, int nextSegment, double passagePointX, double passagePointY,
                                double passagePointZ, int toolID)
        {
            var processing = new BTLProcessing((byte)BTLToolType.FreeContour, BTLKey.FreeContour, referenceSide, "");
            processing.AddDoubleProcessParameter("P01", targetX, _helper.ScaleNumber(targetX, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P02", tartgetY, _helper.ScaleNumber(tartgetY, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P03", targetZ, _helper.ScaleNumber(targetZ, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P05", depth, _helper.ScaleNumber(depth, btlJob.ScaleUnit));
            processing.AddProcessParameter("P06", "00000000");
            processing.AddProcessParameter("P07", "00000000");
            processing.AddProcessParameter("P08", "00000020");
            processing.AddProcessParameter("P09", _helper.ScaleNumber(nextSegment, btlJob.ScaleUnit));
            // The passage point must lie between the arc's ends on the intended side; the shape
            // builders choose extreme or 45-degree points for this.
            processing.AddDoubleProcessParameter("P10", passagePointX, _helper.ScaleNumber(passagePointX, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P11", passagePointY, _helper.ScaleNumber(passagePointY, btlJob.ScaleUnit));
            processing.AddDoubleProcessParameter("P12", passagePointZ, _helper.ScaleNumber(passagePointZ, btlJob.ScaleUnit));
            processing.AddProcessParameter("P14", _helper.ScaleNumber(toolID, btlJob.ScaleUnit));
            return processing;
        }
    }
}
