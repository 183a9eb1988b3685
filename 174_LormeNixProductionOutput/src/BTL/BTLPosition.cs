/*
 * Turns members and nailing lines into BTL placement records: an origin plus the X and Y axis
 * direction components of a rotated local frame, each written as text by the helper. The public
 * entry points choose X, Y and Z rotation angles for each kind of member or line and pass them to
 * a GetTransformMatrix overload. That overload finds a rotation origin from the member's polygons,
 * composes the rotations about it, then moves the origin so the rotated member box's chosen corner
 * is placed correctly. Each result is a list of nine BTLPosition entries in origin, X-axis, Y-axis
 * order, after the caller's minX/minY/minZ are subtracted from the origin. All logic is static and
 * keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.XML;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.BTL
{
    /// <summary>
    /// One entry of a placement: a direction-vector key paired with its coordinate text; nine of
    /// these in a fixed order describe one placement.
    /// </summary>
    public class BTLPosition
    {
        #region public constructors

        /// <summary>
        /// Leaves both properties at their defaults.
        /// </summary>
        public BTLPosition()
        {
        }

        public BTLPosition(BTLDirectionVector directionVector, string coordinate)
        {
            DirectionVector = directionVector;
            Coordinate = coordinate;
        }

        #endregion

        #region public properties

        public BTLDirectionVector DirectionVector { get; set; }

        /// <summary>
        /// In the lists built here this text always comes from helper.ScaleNumber or
        /// helper.ScaleDirection, or is the default string in GetDefaultPositions.
        /// </summary>
        public string Coordinate { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// The same nine keys, in the same order as the transform lists, all holding one identical
        /// coordinate string; used when no transformation applies.
        /// </summary>
        public static List<BTLPosition> GetDefaultPositions()
        {
            return new List<BTLPosition>
            {
                new BTLPosition(BTLDirectionVector.OX, "00000000"),   // origin
                new BTLPosition(BTLDirectionVector.OY, "00000000"),
                new BTLPosition(BTLDirectionVector.OZ, "00000000"),
                new BTLPosition(BTLDirectionVector.XX, "00000000"),   // x axis
                new BTLPosition(BTLDirectionVector.XY, "00000000"),
                new BTLPosition(BTLDirectionVector.XZ, "00000000"),
                new BTLPosition(BTLDirectionVector.YX, "00000000"),   // y axis
                new BTLPosition(BTLDirectionVector.YY, "00000000"),
                new BTLPosition(BTLDirectionVector.YZ, "00000000")
            };
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: NoTransformations, bottom views,
        /// sheathing, layout-line members, flat members, then everything else. minX/minY/minZ are
        /// subtracted from the computed origin before scaling, so callers can shift results
        /// relative to a shared minimum.
        /// </summary>
        public static List<BTLPosition> GetMemberPositions(IOutputMemberRecord memberRecord, OutputAssemblyType assemblyType, BTLHelpers helper, BTLJob btlJob, double minX = 0, double minY = 0, double minZ = 0)
        {
            if (helper.Scheme.NoTransformations)
            {
                return GetDefaultPositions();
            }

            if (assemblyType == OutputAssemblyType.Bottom3DView || assemblyType == OutputAssemblyType.Bottom2DView)
            {
                // Bottom views get no X or Y tilt, only a Z rotation by the negative of
                // AssemblyPositionAngle.
                return GetTransformMatrix(memberRecord, assemblyType, 0, 0, -memberRecord.AssemblyPositionAngle, helper, btlJob, minX, minY, minZ);
            }

            if (BTLHelpers.IsSheathing(memberRecord) || memberRecord.MemberType == OutputMemberType.HangerSheathing)
            {
                // sheathing is stored differently, we transform it to require a similar method to a wall transformation
                return GetTransformMatrix(memberRecord, assemblyType, 0, 0, -memberRecord.AssemblyPositionAngle, helper, btlJob, minX, minY, minZ);
            }

            // flat assemblies use the bottom view to generate a transformation matrix
            if (memberRecord.MemberType == OutputMemberType.LayoutLineAssemblyMember)
            {
                var elevPoly = CommonUtils.GetMemberPolygon(memberRecord, true);  // needed for width of floor
                var botPoly = CommonUtils.GetMemberPolygon(memberRecord, false);
                var longestSide = botPoly.Side(botPoly.iIndexStartOfLongestSide());
                var botPolyOrigin = GetMemberOrigin(botPoly);
                // This picks the side that passes through the bottom-view origin and runs parallel
                // to the longest side, else the longest side moved through the origin. It is then
                // oriented so that it starts at the origin's end.
                var parallelSides = botPoly.Sides.Where(s => s.PointOn(botPolyOrigin, Tolerance.Distance)).FirstOrDefault(s => s.IsParallel(longestSide, Tolerance.Distance))
                                    ?? longestSide.ParallelPoint(botPolyOrigin);
                // Orients the side to start at the end nearer the origin; the X comparisons below
                // read the side's direction, so reversing it would flip which branch runs.
                if (parallelSides.EndPoint.Distance(botPolyOrigin) < parallelSides.StartPoint.Distance(botPolyOrigin))
                {
                    parallelSides.SwapEnds();
                }

                // If start and end X are equal within tolerance (a vertical side), neither branch
                // runs and the angle stays 0.
                var oppositeAngle = 0.0f;
                // A side running toward smaller X gets the negated angle to the origin ray; one
                // running toward larger X gets 2π minus that angle.
                if (NumericComparisonHelper.IsGreaterThan(parallelSides.StartPoint.X, parallelSides.EndPoint.X, Tolerance.Distance))
                {
                    oppositeAngle = -parallelSides.AngleBetweenSegments(new LineSeg(new FPoint(0, 0), botPolyOrigin));
                }
                else if (NumericComparisonHelper.IsLessThan(parallelSides.StartPoint.X, parallelSides.EndPoint.X, Tolerance.Distance))
                {
                    oppositeAngle = ((float)(2 * Math.PI)) - parallelSides.AngleBetweenSegments(new LineSeg(new FPoint(0, 0), botPolyOrigin));
                }

                // Top-face rips take the largest offset and bottom-face rips the smallest, each 0
                // when absent; e.g. top offsets 5 and 8 give topRip 8, bottom offsets 2 and 4 with
                // Width 140 give plateWidth 138.
                var rips = memberRecord.PieceFeatures.OfType<IOutputRipCut>().ToList();
                var topRip = rips.Any(c => c.Face == PieceFace.Top) ? rips.Where(c => c.Face == PieceFace.Top).Max(c => c.CutOffset) : 0;
                var bottomRip = rips.Any(c => c.Face == PieceFace.Bottom) ? rips.Where(c => c.Face == PieceFace.Bottom).Min(c => c.CutOffset) : 0;
                var plateWidth = memberRecord.Width - bottomRip;

                // The footprint is lengthened by plateWidth at the start end of its longest side
                // and by topRip at the far end (see ExpandPolygonBaseOnRef).
                var basePolygon = ExpandPolygonBaseOnRef(botPoly, oppositeAngle, plateWidth, topRip);
                // oppositeAngle becomes the X rotation, and the origin comes from the elevation
                // and expanded bottom polygons, not from the member record.
                return GetTransformMatrix(memberRecord, elevPoly, basePolygon, oppositeAngle, 0, -memberRecord.AssemblyPositionAngle, helper, btlJob, minX, minY, minZ);
            }

            if (memberRecord.IsFlat || helper.IsFlat(memberRecord))
            {
                // The offset is added to minX, which is subtracted from the origin, so the
                // reported X moves back by it; e.g. origin 50, minX 10, offset 3 gives 37 before
                // scaling.
                var offset = helper.GetRipBevelOffset(memberRecord, PieceFace.Top);
                return GetTransformMatrix(memberRecord, assemblyType, 0, 0, -memberRecord.AssemblyPositionAngle, helper, btlJob, minX + offset, minY, minZ);
            }

            // Members that match no earlier case get a quarter turn about X before the Z rotation.
            return GetTransformMatrix(memberRecord, assemblyType, Math.PI / 2, 0, -memberRecord.AssemblyPositionAngle, helper, btlJob, minX, minY, minZ);
        }

        /// <summary>
        /// Only PlateOnSingleMemberAssemblies members use the caller's rotations and offsets; every
        /// other member type gets the default positions and the other arguments are ignored.
        /// </summary>
        public static List<BTLPosition> GetMemberCustomPositions(
            IOutputMemberRecord memberRecord, 
            OutputAssemblyType assemblyType,
            BTLHelpers helper, 
            BTLJob btlJob, 
            double rotateX = 0, 
            double rotateY = 0, 
            double rotateZ = 0, 
            double minX = 0, 
            double minY = 0, 
            double minZ = 0)
        {
            if (memberRecord.MemberType == OutputMemberType.PlateOnSingleMemberAssemblies)
            {
                return GetTransformMatrix(memberRecord, assemblyType, rotateX, rotateY, rotateZ, helper, btlJob, minX, minY, minZ);
            }
            
            return GetDefaultPositions();
        }

        public static List<BTLPosition> GetNailingLinePositions(LineSeg lineSeg, BTLHelpers helper, BTLJob btlJob, double minX = 0, double minY = 0, double minZ = 0)
        {
            // A free line is flipped by π about X and turned about Z by minus its angle to
            // horizontal, with origin Z of 0.
            return GetTransformMatrix(lineSeg, 0, Math.PI, 0, -lineSeg.FindAngleToHorizontal(), helper, btlJob, minX, minY, minZ);
        }

        public static List<BTLPosition> GetNailingLinePositions(LineSeg lineSeg, IOutputMemberRecord memberRecord, BTLHelpers helper, BTLJob btlJob)
        {
            // Only the X and Y of the member's elevation origin are used; the line is expressed
            // relative to them.
            CalculateMemberOrigin(memberRecord, OutputAssemblyType.Elevation, helper, out var originX, out var originY, out _);

            LineSeg adjustedLineSeg;
            // The % remainder is zero within tolerance for angles that are multiples of π, e.g. 0,
            // π or −π; in that case the X/Y roles are kept, otherwise X and Y are swapped while
            // shifting.
            if (NumericComparisonHelper.IsZero(memberRecord.AssemblyPositionAngle % Math.PI, Tolerance.Distance))
            {
                var adjustedStart = new FPoint((float)(lineSeg.StartPoint.X - originX), (float)(lineSeg.StartPoint.Y - originY));
                var adjustedEnd = new FPoint((float)(lineSeg.EndPoint.X - originX), (float)(lineSeg.EndPoint.Y - originY));
                adjustedLineSeg = new LineSeg(adjustedStart, adjustedEnd);
            }
            else
            {
                var adjustedStart = new FPoint((float)(lineSeg.StartPoint.Y - originY), (float)(lineSeg.StartPoint.X - originX));
                var adjustedEnd = new FPoint((float)(lineSeg.EndPoint.Y - originY), (float)(lineSeg.EndPoint.X - originX));
                adjustedLineSeg = new LineSeg(adjustedStart, adjustedEnd);
            }

            // For other assembly angles the line's own angle is measured relative to the assembly
            // angle; for multiples of π it is just negated.
            var rotationAngle  = lineSeg.FindAngleToHorizontal() - memberRecord.AssemblyPositionAngle;
            if (NumericComparisonHelper.IsZero(memberRecord.AssemblyPositionAngle % Math.PI, Tolerance.Distance))
            {
                rotationAngle = -lineSeg.FindAngleToHorizontal();
            }

            // Unlike the free-line overload, the X rotation here is the assembly angle rather than
            // π, and no minimum offsets are applied.
            return GetTransformMatrix(adjustedLineSeg, 0, memberRecord.AssemblyPositionAngle, 0, rotationAngle, helper, btlJob, 0, 0, 0);
        }
        
        public static List<BTLPosition> GetNailingLinePositions(LineSeg lineSeg, IOutputMemberRecord parent, BTLHelpers helper, BTLJob btlJob, double baseAngle)
        {
            var parentTransform = new Transform();
            var parentOrigin = new FPoint(0, 0);
            // The line is first turned about (0,0) by its angle to horizontal minus baseAngle, and
            // that same angle is then used as the Z rotation.
            var rotationAngle = lineSeg.FindAngleToHorizontal() - baseAngle;
            parentTransform.Rotate(parentOrigin, (float)rotationAngle);

            var transformed = parentTransform.TransformLineSeg(lineSeg);
            return GetTransformMatrix(transformed, 0, Math.PI, 0, rotationAngle, helper, btlJob, 0, 0, 0);
        }

        #endregion

        #region private methods

        /// <summary>
        /// The member-record overload applies the same composition to these two polygons instead of
        /// polygons derived from the record.
        /// </summary>
        private static List<BTLPosition> GetTransformMatrix(IOutputMemberRecord memberRecord, PolygonN elevPoly, PolygonN botPoly, double rotateX, double rotateY, double rotateZ, BTLHelpers helper, BTLJob btlJob, double minX = 0, double minY = 0, double minZ = 0)
        {
            CalculateMemberOrigin(elevPoly, botPoly, memberRecord.AssemblyPositionAngle, helper, out var originX, out var originY, out var originZ);
            
            var matrix = new Matrix4D();
            var transformMatrix = new double[4, 4];

            // Rotations are applied X, then Y, then Z, each about the same origin; rotations do
            // not commute, so changing this order changes the resulting axes.
            matrix.InitializeMat(transformMatrix);
            matrix.RotateX(transformMatrix, rotateX, originX, originY, originZ);
            matrix.RotateY(transformMatrix, rotateY, originX, originY, originZ);
            matrix.RotateZ(transformMatrix, rotateZ, originX, originY, originZ);

            // The origin correction always uses the Elevation footprint here, a length-by-width
            // rectangle, whatever the caller's assembly type.
            CalculateMemberOrigin(memberRecord, OutputAssemblyType.Elevation, transformMatrix, helper, originX, originY, originZ, out var memberOriginX, out var memberOriginY, out var memberOriginZ);

            // TransformedPoint multiplies points as row vectors, so matrix rows 0 and 1 are the
            // images of the local X and Y axes written out below.
            return new List<BTLPosition>
            {
                new BTLPosition(BTLDirectionVector.OX, helper.ScaleNumber(memberOriginX - minX, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OY, helper.ScaleNumber(memberOriginY - minY, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OZ, helper.ScaleNumber(memberOriginZ - minZ, btlJob.ScaleUnit)),   // origin
                new BTLPosition(BTLDirectionVector.XX, helper.ScaleDirection(transformMatrix[0, 0])),
                new BTLPosition(BTLDirectionVector.XY, helper.ScaleDirection(transformMatrix[0, 1])),
                new BTLPosition(BTLDirectionVector.XZ, helper.ScaleDirection(transformMatrix[0, 2])),   // x axis
                new BTLPosition(BTLDirectionVector.YX, helper.ScaleDirection(transformMatrix[1, 0])),
                new BTLPosition(BTLDirectionVector.YY, helper.ScaleDirection(transformMatrix[1, 1])),
                new BTLPosition(BTLDirectionVector.YZ, helper.ScaleDirection(transformMatrix[1, 2]))    // y axis
            };
        }

        private static List<BTLPosition> GetTransformMatrix(IOutputMemberRecord memberRecord, OutputAssemblyType assemblyType, double rotateX, double rotateY, double rotateZ, BTLHelpers helper, BTLJob btlJob, double minX = 0, double minY = 0, double minZ = 0)
        {
            // The origin depends on the member type and its polygons; see the three-output
            // CalculateMemberOrigin.
            CalculateMemberOrigin(memberRecord, assemblyType, helper, out var originX, out var originY, out var originZ);

            var matrix = new Matrix4D();
            var transformMatrix = new double[4, 4];

            matrix.InitializeMat(transformMatrix);
            matrix.RotateX(transformMatrix, rotateX, originX, originY, originZ);
            matrix.RotateY(transformMatrix, rotateY, originX, originY, originZ);
            matrix.RotateZ(transformMatrix, rotateZ, originX, originY, originZ);

            // Passing assemblyType lets bottom views correct against their rotated bounding box
            // instead of the length-by-width rectangle.
            CalculateMemberOrigin(memberRecord, assemblyType, transformMatrix, helper, originX, originY, originZ, out var memberOriginX, out var memberOriginY, out var memberOriginZ);

            return new List<BTLPosition>
            {
                new BTLPosition(BTLDirectionVector.OX, helper.ScaleNumber(memberOriginX - minX, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OY, helper.ScaleNumber(memberOriginY - minY, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OZ, helper.ScaleNumber(memberOriginZ - minZ, btlJob.ScaleUnit)),   // origin
                new BTLPosition(BTLDirectionVector.XX, helper.ScaleDirection(transformMatrix[0, 0])),
                new BTLPosition(BTLDirectionVector.XY, helper.ScaleDirection(transformMatrix[0, 1])),
                new BTLPosition(BTLDirectionVector.XZ, helper.ScaleDirection(transformMatrix[0, 2])),   // x axis
                new BTLPosition(BTLDirectionVector.YX, helper.ScaleDirection(transformMatrix[1, 0])),
                new BTLPosition(BTLDirectionVector.YY, helper.ScaleDirection(transformMatrix[1, 1])),
                new BTLPosition(BTLDirectionVector.YZ, helper.ScaleDirection(transformMatrix[1, 2]))    // y axis
            };
        }

        /// <summary>
        /// Places a line segment: its start point is the rotation origin and the segment is treated
        /// as lying along local X from (0,0) to (Length, 0).
        /// </summary>
        private static List<BTLPosition> GetTransformMatrix(LineSeg lineSeg, double originZ, double rotateX, double rotateY, double rotateZ, BTLHelpers helper, BTLJob btlJob, double minX = 0, double minY = 0, double minZ = 0)
        {
            // Normalises direction first so the origin is always the left/lower end, whatever
            // order the caller gave the points in.
            lineSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove, Tolerance.Distance);

            var originX = lineSeg.StartPoint.X;
            var originY = lineSeg.StartPoint.Y;

            var matrix = new Matrix4D();
            var transformMatrix = new double[4, 4];

            matrix.InitializeMat(transformMatrix);
            matrix.RotateX(transformMatrix, rotateX, originX, originY, originZ);
            matrix.RotateY(transformMatrix, rotateY, originX, originY, originZ);
            matrix.RotateZ(transformMatrix, rotateZ, originX, originY, originZ);

            // Only the rotation part is applied, so these are the rotated ends of a segment
            // starting at local (0,0), not world positions.
            var transformedOrigin = TransformedPoint(0, 0, originZ, transformMatrix);
            var transformedEnd = TransformedPoint(lineSeg.Length(), 0, originZ, transformMatrix);
            var transformedLineSeg = new LineSeg(new FPoint((float)transformedOrigin.X, (float)transformedOrigin.Y), new FPoint((float)transformedEnd.X, (float)transformedEnd.Y));
            transformedLineSeg.SetDirection(LineSeg.Direction.LeftBelowToRightAbove, Tolerance.Distance);

            // Shifts the origin by the rotated segment's left/lower end, so that end lands on the
            // original start point.
            var newOriginX = originX - transformedLineSeg.StartPoint.X;
            var newOriginY = originY - transformedLineSeg.StartPoint.Y;

            return new List<BTLPosition>
            {
                new BTLPosition(BTLDirectionVector.OX, helper.ScaleNumber(newOriginX - minX, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OY, helper.ScaleNumber(newOriginY - minY, btlJob.ScaleUnit)),
                new BTLPosition(BTLDirectionVector.OZ, helper.ScaleNumber(originZ, btlJob.ScaleUnit)),   // origin
                new BTLPosition(BTLDirectionVector.XX, helper.ScaleDirection(transformMatrix[0, 0])),
                new BTLPosition(BTLDirectionVector.XY, helper.ScaleDirection(transformMatrix[0, 1])),
                new BTLPosition(BTLDirectionVector.XZ, helper.ScaleDirection(transformMatrix[0, 2])),   // x axis
                new BTLPosition(BTLDirectionVector.YX, helper.ScaleDirection(transformMatrix[1, 0])),
                new BTLPosition(BTLDirectionVector.YY, helper.ScaleDirection(transformMatrix[1, 1])),
                new BTLPosition(BTLDirectionVector.YZ, helper.ScaleDirection(transformMatrix[1, 2]))    // y axis
            };
        }

        /// <summary>
        /// Origin from two polygons: X and Z come from the bottom view, whose Y serves as height,
        /// and Y from the display elevation. E.g. bottom points (2,1),(5,1),(5,4),(2,4) give
        /// originZ 1 and originX 2, the leftmost point on that lowest row.
        /// </summary>
        private static void CalculateMemberOrigin(PolygonN elevPoly, PolygonN botPoly, double angle, BTLHelpers helper, out double originX, out double originY, out double originZ)
        {
            // Despite the name this holds the whole display rectangle, and only its lowest Y is
            // read.
            var longestSide = GetMemberDisplayElevPolygon(elevPoly, angle, helper);
            var minZ = botPoly.Points.Min(p => p.Y);
            originX = botPoly.Points.Where(p => NumericComparisonHelper.IsEqual(p.Y, minZ, Tolerance.Distance)).Min(p => p.X);
            originY = longestSide.Points.Min(p => p.Y);
            originZ = minZ;
        }

        /// <summary>
        /// Origin from a member record; Z is always the lowest Y of the bottom-view polygon.
        /// </summary>
        private static void CalculateMemberOrigin(IOutputMemberRecord member, OutputAssemblyType assemblyType, BTLHelpers helper, out double originX, out double originY, out double originZ)
        {
            var elevPoly = GetMemberDisplayElevPolygon(member, helper);
            var botPoly = MemberUtils.GetMemberPolygon(member, false);

            // Plates on single-member assemblies use the lower-left corner of their elevation
            // bounding box.
            if (member.MemberType == OutputMemberType.PlateOnSingleMemberAssemblies)
            {
                originX = elevPoly.Points.Min(p => p.X);
                originY = elevPoly.Points.Min(p => p.Y);
                originZ = botPoly.Points.Min(p => p.Y);
                return;
            }

            if (assemblyType == OutputAssemblyType.Elevation)
            {
                // For every non-plate type the origin is the corner chosen by GetMemberOrigin on
                // the display elevation.
                var elevationOrigin = GetMemberOrigin(elevPoly);
                originX = elevationOrigin.X;
                originY = elevationOrigin.Y;
                originZ = botPoly.Points.Min(p => p.Y);
                return;
            }

            var origin = GetMemberOrigin(elevPoly);
            originX = origin.X;
            originY = origin.Y;
            originZ = botPoly.Points.Min(p => p.Y);
        }

        /// <summary>
        /// Finds where the member's box corner lands after rotation and subtracts it from the
        /// rotation origin. The footprint is extruded from 0 to Thickness, each of its points is
        /// rotated, and the chosen 3D corner becomes the correction.
        /// </summary>
        private static void CalculateMemberOrigin(IOutputMemberRecord member, OutputAssemblyType assemblyType, double[,] transform, BTLHelpers helper, double oldOriginX, double oldOriginY, double oldOriginZ, out double originX, out double originY, out double originZ)
        {
            var polygon = new PolygonN();
            if (assemblyType == OutputAssemblyType.Bottom3DView || assemblyType == OutputAssemblyType.Bottom2DView)
            {
                // Bottom views use the member's own points turned by minus the assembly angle,
                // boxed, and moved so the box's lower-left corner sits at (0,0).
                var workingPoly = new PolygonN(member.Points.Select(p => new FPoint((float)p.X, (float)p.Y)).ToArray());

                var t = new Transform();
                t.Rotate((float)-member.AssemblyPositionAngle);
                polygon = t.TransformPolygon(workingPoly);
                polygon = polygon.BoundingBox();
                var left = polygon.Left();
                var boxBottom = polygon.Bottom();
                polygon = polygon.Translation(-left, -boxBottom);
            }
            else
            {
                // Other views use a length-by-width rectangle; e.g. length 100, width 10 gives
                // corners (0,0),(0,10),(100,10),(100,0), which become eight points after
                // extrusion.
                polygon.AddPoint(new FPoint(0, 0));    // origin
                polygon.AddPoint(new FPoint(0, (float)member.Width));
                polygon.AddPoint(new FPoint((float)member.OverallLength, (float)member.Width));
                polygon.AddPoint(new FPoint((float)member.OverallLength, 0));
            }

            const double bottom = 0;
            var top = bottom + member.Thickness;
            var polyPoints = new List<Point3D>();
            foreach (var p in polygon.Points)
            {
                polyPoints.Add(TransformedPoint(p.X, p.Y, bottom, transform));
                polyPoints.Add(TransformedPoint(p.X, p.Y, top, transform));
            }

            var memberOrigin = GetMemberOrigin(polyPoints);

            // Subtracting the rotated corner moves the origin so that corner sits where the
            // unrotated origin was.
            originX = oldOriginX - memberOrigin.X;
            originY = oldOriginY - memberOrigin.Y;
            originZ = oldOriginZ - memberOrigin.Z;
        }
        
        /// <summary>
        /// Chooses the lower-left corner of a polygon. E.g. for (0,2),(3,0),(10,0),(10,5),(0,5) the
        /// bounding corner is (0,0); candidates on the left or bottom edge are at distances
        /// 2,3,10,5, so (0,2) is returned.
        /// </summary>
        private static FPoint GetMemberOrigin(PolygonN elevPoly)
        {
            var newPoly = new PolygonN(elevPoly);

            // the origin is in the bottom left of the elevation, therefore it will be the minimum X and minimum Y (lefthandmost lower point)
            // the minimum X and minimum Y of the polygon will work based who you index the points (origin isn't known) so we index the start
            // for each geometry

            // if there is more than one point that fits into the min X then evaluate which on is lower.
            // if there are multiple (two) points that are at the same height then evaluate which one is further left
            var minPoint = new FPoint(newPoly.Left(), newPoly.Bottom());
            // Candidates are points on the bounding box's left edge or its bottom edge, within
            // tolerance.
            var minPoints = newPoly.Points.Where(p => NumericComparisonHelper.IsEqual(p.X, minPoint.X, Tolerance.Distance) ||
                                                      NumericComparisonHelper.IsEqual(p.Y, minPoint.Y,  Tolerance.Distance));

            var newMinDistance = minPoints.Min(p => p.Distance(minPoint));

            // Every candidate tied for the nearest distance is kept, e.g. both (0,3) and (3,0)
            // when each is 3 from the corner.
            var newMinPoints = minPoints.Where(p => NumericComparisonHelper.IsEqual(p.Distance(minPoint), newMinDistance, Tolerance.Distance));

            // set the orientation to be clockwise
            newPoly.MakeClockwiseOrAntiClockwise(true);
            var startPoint = newPoly.Points.First();
            if (newMinPoints.Any(p => p.Equal(startPoint, Tolerance.Distance)))
            {
                return startPoint;
            }

            return newMinPoints.OrderBy(p => p.Y).First();

        }

        // clone of code in LormeNix.BTLTransforms to account for the 3DPoint type that is sent
        public static Point3D GetMemberOrigin(IEnumerable<Point3D> points)
        {
            // Throws from Min if points is empty. E.g. for (0,2,0),(1,0,0),(3,3,0) the corner is
            // (0,0,0); the first candidate (0,2,0) at distance 2 is replaced by (1,0,0) at
            // distance 1.
            var minPoint = new Point3D(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            // At least the point with the smallest X always matches, so First does not throw for a
            // non-empty input.
            var originPoint = points.First(p => NumericComparisonHelper.IsEqual(p.X, minPoint.X, Tolerance.Distance) ||
                                                         NumericComparisonHelper.IsEqual(p.Y, minPoint.Y, Tolerance.Distance));

            var originDistance = originPoint.Distance(minPoint);
            foreach (var p in points)
            {
                // A point on the minimum-X plane is checked first, else one on the minimum-Y
                // plane; only a strictly shorter distance (beyond tolerance) replaces the current
                // choice, so the earliest point wins ties.
                if (NumericComparisonHelper.IsEqual(p.X, minPoint.X, Tolerance.Distance))
                {
                    var distance = p.Distance(minPoint);
                    if (NumericComparisonHelper.IsLessThan(distance, originDistance, Tolerance.Distance))
                    {
                        originPoint = p;
                        originDistance = distance;
                    }
                }
                else if (NumericComparisonHelper.IsEqual(p.Y, minPoint.Y, Tolerance.Distance))
                {
                    var distance = p.Distance(minPoint);
                    if (NumericComparisonHelper.IsLessThan(distance, originDistance, Tolerance.Distance))
                    {
                        originPoint = p;
                        originDistance = distance;
                    }
                }
            }
            return originPoint;
        }
        
        /// <summary>
        /// Row-vector product with the upper-left 3×3 block only, so no translation from the
        /// array's last row or column is applied; results are narrowed to float.
        /// </summary>
        public static Point3D TransformedPoint(double x, double y, double z, double[,] tranform)
        {
            var newX = x * tranform[0, 0] + y * tranform[1, 0] + z * tranform[2, 0];
            var newY = x * tranform[0, 1] + y * tranform[1, 1] + z * tranform[2, 1];
            var newZ = x * tranform[0, 2] + y * tranform[1, 2] + z * tranform[2, 2];
            return new Point3D((float)newX, (float)newY, (float)newZ);
        }
        
        public static PolygonN GetMemberDisplayElevPolygon(IOutputMemberRecord memberRecord, BTLHelpers helper)
        {
            var elevPoly = MemberUtils.GetMemberPolygon(memberRecord, true);

            // Plates on single-member assemblies use a plain bounding box; others get a rectangle
            // aligned to their longest side.
            if (memberRecord.MemberType == OutputMemberType.PlateOnSingleMemberAssemblies)
            {
                return elevPoly.BoundingBox();
            }

            return GetMemberDisplayElevPolygon(elevPoly, memberRecord.AssemblyPositionAngle, helper);
        }

        /// <summary>
        /// Builds a rectangle aligned to the longest side (as the helper picks it for this angle)
        /// that spans the polygon along that side and reaches its farthest point. The points go
        /// start, end, parallel end, parallel start, forming one loop.
        /// </summary>
        public static PolygonN GetMemberDisplayElevPolygon(PolygonN elevPoly, double angle, BTLHelpers helper)
        {
            var longestSide = helper.GetPolygonLongestSide(elevPoly, angle);
            longestSide.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);

            var perpPoints = new List<FPoint>();
            foreach (var p in elevPoly.Points)
            {
                perpPoints.Add(longestSide.PerpPoint(p));
            }
            // Projections beyond each end, not on the side itself, set how far that end must be
            // lengthened; e.g. side (0,0)-(10,0) with points (12,3) and (-1,4) extends the end by
            // 2 to (12,0) and the start by 1 to (-1,0).
            var perpPointsStart = perpPoints.Where(p => NumericComparisonHelper.IsLessThan(p.Distance(longestSide.StartPoint), p.Distance(longestSide.EndPoint), Tolerance.Distance)).Where(p => !longestSide.PointOn(p, Tolerance.Distance));
            // With no projection beyond an end, that end is not extended.
            var maxStartDistance = perpPointsStart.Any() ? perpPointsStart.Max(p => p.Distance(longestSide.StartPoint)) : 0;
            var perpPointsEnd = perpPoints.Where(p => NumericComparisonHelper.IsLessThan(p.Distance(longestSide.EndPoint), p.Distance(longestSide.StartPoint), Tolerance.Distance)).Where(p => !longestSide.PointOn(p, Tolerance.Distance));
            var maxEndDistance = perpPointsEnd.Any() ? perpPointsEnd.Max(p => p.Distance(longestSide.EndPoint)) : 0;

            longestSide = longestSide.ExtendStartByLength((float)maxStartDistance);
            longestSide = longestSide.ExtendEndByLength((float)maxEndDistance);

            // The farthest point sets the rectangle's height, e.g. 4 for (-1,4) in the example
            // above.
            var maxDistance = elevPoly.Points.Max(p => longestSide.Distance(p));
            var maxPoint = elevPoly.Points.First(p => NumericComparisonHelper.IsEqual(longestSide.Distance(p), maxDistance, Tolerance.Distance)); // the farthest point away from our bottom line

            var parallelLine = longestSide.ParallelPoint(maxPoint); // parallel line to our bottom line through our max point (above)
            parallelLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);

            var displayPolygon = new PolygonN();
            displayPolygon.AddPoint(longestSide.StartPoint);
            displayPolygon.AddPoint(longestSide.EndPoint);
            displayPolygon.AddPoint(parallelLine.EndPoint);
            displayPolygon.AddPoint(parallelLine.StartPoint);
            return displayPolygon;
        }
        
        /// <summary>
        /// For angles whose remainder modulo π/2 is at least π/4 the segment is made to rise in Y,
        /// otherwise to run rightward in X. E.g. π/3 is oriented by Y and π/6 by X; Abs handles
        /// negative remainders.
        /// </summary>
        private static LineSeg SetAngleStudBottomViewDirection(LineSeg lineSeg, double angle)
        {
            if (NumericComparisonHelper.IsGreaterThanOrEqual(Math.Abs(Math.Abs(angle % (Math.PI / 2))), Math.PI / 4, Tolerance.Angle))
            {
                if (NumericComparisonHelper.IsGreaterThan(lineSeg.StartPoint.Y, lineSeg.EndPoint.Y, Tolerance.Distance))
                {
                    lineSeg.SwapEnds();
                }
            }
            else
            {
                if (NumericComparisonHelper.IsGreaterThan(lineSeg.StartPoint.X, lineSeg.EndPoint.X, Tolerance.Distance))
                {
                    lineSeg.SwapEnds();
                }
            }
            return lineSeg;
        }

        /// <summary>
        /// Pushes each point away from the longest side's midpoint along that side, by start for
        /// points on the start half and by end for the rest. E.g. side (0,0)-(10,0), start 2, end
        /// 1: (0,3) moves to (-2,3) and (10,3) to (11,3).
        /// </summary>
        private static PolygonN ExpandPolygonBaseOnRef(PolygonN polygon, double angle, double start, double end)
        {
            var longestSide = polygon.Side(polygon.iIndexStartOfLongestSide());
            longestSide = SetAngleStudBottomViewDirection(longestSide, angle);

            var origin = longestSide.MidPoint;

            var points = new List<FPoint>();
            foreach (var p in polygon.Points)
            {
                var perpPoint = longestSide.PerpPoint(p);
                var parallelLine = longestSide.ParallelPoint(p);

                // A projection equally far from both ends goes to the end branch.
                if (NumericComparisonHelper.IsLessThan(Math.Abs(perpPoint.Distance(longestSide.StartPoint)), Math.Abs(perpPoint.Distance(longestSide.EndPoint)), Tolerance.Distance))
                {
                    var line = new LineSeg(perpPoint, origin);
                    line = line.ExtendStartByLength((float)start);
                    points.Add(parallelLine.PerpPoint(line.StartPoint));
                }
                else
                {
                    var line = new LineSeg(origin, perpPoint);
                    line = line.ExtendEndByLength((float)end);
                    points.Add(parallelLine.PerpPoint(line.EndPoint));
                }
            }

            // Points keep the input order, so the result has the same shape order as the input
            // polygon.
            return new PolygonN(points);
        }
        
        /// <summary>
        /// Returns the offset of the first rip cut on the given face, or 0 when that face has none.
        /// </summary>
        private static double GetRipBevelOffset(IOutputMemberRecord memberRecord, PieceFace face)
        {
            var cut = memberRecord.PieceFeatures.OfType<IOutputRipCut>().FirstOrDefault(c => c.Face == face);
            return cut?.CutOffset ?? 0;
        }
        #endregion
    }
}
