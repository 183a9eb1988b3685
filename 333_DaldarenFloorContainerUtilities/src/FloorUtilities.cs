/*
 * Plan-geometry helpers for floor containers: they pick the pair of polygon sides parallel to a
 * reference edge, derive the start and end lines joining those sides, and test whether polygons
 * nest inside structural outlines. Other helpers measure the span a line cuts across linear
 * structurals, hit-test a primitive group against a line, choose the web segment nearest a
 * blocking line, and build connection draw points. All members are static and keep no shared
 * state. GetParallelEdgeSegments calls GetStartEndSegments, which calls GetLeftRightSegments, so
 * each layer adds one step on the same parallel-side pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.LateralAnalysis;


namespace Daldaren.FloorContainer.Utilities
{
    public class FloorUtilities
    {
        /// <summary>
        /// Find out which segments of the polygon are left and right of the given reference segment.
        /// </summary>
        public static bool GetLeftRightSegments(PolygonN poly, LineSeg refSeg, out LineSeg leftSeg, out LineSeg rightSeg)
        {
            // Sides no longer than tol are skipped as degenerate, and the same value is the
            // parallel tolerance.
            float tol = Units.ToleranceDistance;

            leftSeg = null; rightSeg = null;
            List<LineSeg> foundSegments = new List<LineSeg>();

            // The polygon is put in clockwise order before its sides are read, so the caller's
            // polygon can come back with its point order reversed.
            if (!poly.IsClockwise()) poly.Reverse();

            // The first point of this segment, derived from refSeg at a one-inch tolerance
            // distance, is the probe measured against both parallel sides.
            LineSeg vectorStart = refSeg.ParallelVectorDis(Units.TolInchToInternal);

            for (int i = 0; i < poly.NumPoints; i++)
            {
                LineSeg tmpSeg = poly.Side(i);
                if (tmpSeg.Length() > tol && tmpSeg.IsParallel(refSeg, tol))
                    foundSegments.Add(tmpSeg);
            }

            // Only exactly two parallel sides count as a pair; none, one, or three or more (a side
            // split into collinear pieces, say) return false with both outputs null.
            if (foundSegments.Count == 2)
            {
                LineEq lineOne = new LineEq(foundSegments[0]);
                LineEq lineTwo = new LineEq(foundSegments[1]);

                FPoint distOne = lineOne.Project(vectorStart[0]);
                FPoint distTwo = lineTwo.Project(vectorStart[0]);

                // The side whose line lies nearer the probe point is the right side. For example,
                // with the probe 1 unit from side 0 and 9 units from side 1, side 0 becomes
                // rightSeg and side 1 leftSeg.
                if (vectorStart[0].Distance(distOne) < vectorStart[0].Distance(distTwo))
                {
                    rightSeg = new LineSeg(foundSegments[0]);
                    leftSeg = new LineSeg(foundSegments[1]);
                }
                else
                {
                    rightSeg = new LineSeg(foundSegments[1]);
                    leftSeg = new LineSeg(foundSegments[0]);
                }

                return true;
            }
            return false;
        }

        
        public static bool GetStartEndSegments(PolygonN poly, LineSeg refSeg, out LineSeg startSeg, out LineSeg endSeg)
        {
            startSeg = null; endSeg = null;
            LineSeg leftSeg, rightSeg;
            // Each side found below has its ends swapped if needed so its endpoint order gives the
            // same Sign result as refSeg. Index 0 of both sides then lies at the same end.
            int sign = refSeg[0].Sign(refSeg[1]);
            if (GetLeftRightSegments(poly, refSeg, out leftSeg, out rightSeg))
            {
                if (leftSeg[0].Sign(leftSeg[1]) != sign)
                    leftSeg.SwapEnds();
                if (rightSeg[0].Sign(rightSeg[1]) != sign)
                    rightSeg.SwapEnds();

                // With both sides aligned, startSeg joins the two first endpoints and endSeg joins
                // the two second endpoints; endSeg runs right to left, the reverse of startSeg.
                startSeg = new LineSeg(leftSeg[0], rightSeg[0]);
                endSeg = new LineSeg(rightSeg[1], leftSeg[1]);

                return true;
            }
            return false;
        }

        public static bool GetParallelEdgeSegments(PolygonN poly, LineSeg refSeg, out LineSeg belowLeftSeg, out LineSeg aboveRightSeg)
        {
            if (FloorUtilities.GetStartEndSegments(poly, refSeg, out belowLeftSeg, out aboveRightSeg))
            {
                FPoint centrePoint = poly.Centre();
                FPoint belowLeftPerpPoint = belowLeftSeg.PerpPoint(centrePoint);
                FPoint aboveRightPerpPoint = aboveRightSeg.PerpPoint(centrePoint);

                // Orders the two end lines by where the polygon centre projects onto them: smaller
                // X first, or smaller Y when the X values match within tolerance. The pair is
                // swapped unless belowLeftSeg already comes first.
                if (!(FloatingPointExtensions.IsEqual(belowLeftPerpPoint.X, aboveRightPerpPoint.X, Units.ToleranceDistance) ? belowLeftPerpPoint.Y < aboveRightPerpPoint.Y : belowLeftPerpPoint.X < aboveRightPerpPoint.X))
                    GenericUtilities.Swap(ref belowLeftSeg, ref aboveRightSeg);

                return true;
            }
            return false;
        }
        public static LineSeg GetLineSegFrom3DLineSegment(LineSeg3D lineSegment3D)
        {
            // Drops each endpoint's Z by way of Point2D; a null input gives null.
            if (lineSegment3D != null)
            {
                FPoint startPoint2D = lineSegment3D[0].Point2D();
                FPoint endPoint2D = lineSegment3D[1].Point2D();
                return new LineSeg(startPoint2D, endPoint2D);
            }
            return null;
        }

        public static LineSeg3D GetLineSeg3DFromLineSeg(LineSeg lineSegment, float height)
        {
            // Both endpoints are lifted to the same height, so the 3D segment is level; unlike the
            // 2D conversion there is no null check.
            Point3D startPoint = new Point3D(lineSegment[0].X, lineSegment[0].Y, height);
            Point3D endPoint = new Point3D(lineSegment[1].X, lineSegment[1].Y, height);
            return new LineSeg3D(startPoint, endPoint);
        }

        /// <summary>
        /// The two structural edges will be in no particular order.
        /// </summary>
        public static bool CalculateStructuralLines(IStructural structural, out LineSeg segA, out LineSeg segB)
        {
            segA = null; segB = null;
            // Only the reference edge's plan projection is used.
            LineEq referenceLine = new LineEq(structural.ReferenceEdge[0].Point2D(), structural.ReferenceEdge[1].Point2D());

            PolygonN poly = structural.PlanPolygon;

            for (int i = 0; i < poly.NumPoints; i++)
            {
                LineEq sideLine = new LineEq(poly.Side(i));

                // Sides are tested in polygon order with a fixed 0.01 tolerance. The method
                // returns as soon as a second parallel side is found; with only one, segA stays
                // set, segB is null and the result is false.
                if (sideLine.IsParallel(referenceLine, 0.01f))
                {
                    if (segA == null)
                        segA = new LineSeg(poly.Side(i));
                    else
                    {
                        segB = new LineSeg(poly.Side(i));
                        return true;
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// containingPolygon contains pointList in itself...
        /// </summary>
        public static bool DoesPolyContainComponentPoly(PolygonN containedPolygon, PolygonN containingPolygon)
        {
            // Bounding-box rejection: boxes that only touch or do not overlap fail at once. The
            // first argument is the candidate inner polygon and the second the outer one.
            if (containingPolygon.Top() <= containedPolygon.Bottom()) return false;
            if (containingPolygon.Bottom() >= containedPolygon.Top()) return false;
            if (containingPolygon.Right() <= containedPolygon.Left()) return false;
            if (containingPolygon.Left() >= containedPolygon.Right()) return false;

            // Both polygons' Tolerance is overwritten here, and the change stays on the caller's
            // objects.
            containingPolygon.Tolerance = Units.ToleranceDistance;
            containedPolygon.Tolerance = Units.ToleranceDistance;

            bool pointDontBelongOfPointList = true, pointCross = true;

            // First test: every vertex of the inner polygon must pass IsPointInside on the outer
            // polygon; one failure ends the check.
            for (int i = 0; i < containedPolygon.NumPoints; i++)
            {
                FPoint point = containedPolygon[i];
                if (!containingPolygon.IsPointInside(point, true))
                {
                    pointDontBelongOfPointList = false;
                    break;
                }
            }

            FPoint intersectPoint = new FPoint();

            if (pointDontBelongOfPointList)
            {
                // Second test, run only if every vertex passed: any inner side that meets any
                // outer side, or whose midpoint is not inside the outer polygon, counts as not
                // contained. The midpoint check catches a side that leaves and re-enters through a
                // concave notch while both ends stay inside.
                for (int i = 0; i < containingPolygon.NumPoints && pointCross; i++)
                {                    
                    LineSeg sideOne = containingPolygon.Side(i);
                    sideOne.Tolerance = Units.ToleranceDistance;
                    for (int j = 0; j < containedPolygon.NumPoints && pointCross; j++)
                    {
                        LineSeg sideTwo = containedPolygon.Side(j);
                        sideTwo.Tolerance = Units.ToleranceDistance;
                        if (sideTwo.Intersect(sideOne, out intersectPoint) || !containingPolygon.IsPointInside(sideTwo.MidPoint))
                        {
                            pointCross = false;
                            break;
                        }
                    }
                }
            }

            return pointDontBelongOfPointList && pointCross;
        }

        /// <summary>
        /// Use this method to check if the container needs to break around structurals or not
        /// </summary>
        public static bool ContainerNeedsToBreakAroundStructurals(Shared.DisplayProperties.CommonAccessoryContainerProperties props)
        {
            // True when the accessory container is neither blocking nor intermediate.
            return props.IsBlockingOrIntermediate == false;
        }

        public static bool IsPolyOutsideOfStructurals(PolygonN poly, EntityCollection structurals)
        {
            bool result = true;

            // Returns false as soon as poly lies inside one structural's plan polygon, by the
            // containment test above; an empty collection gives true.
            foreach (IStructural structural in structurals)
            {
                if (DoesPolyContainComponentPoly(poly, structural.PlanPolygon))
                    return false;
            }

            return result;
        }

        public static LineSeg GetLongestIntersectSegment(LineEq line, IEnumerable<ILinearStructural> structurals, bool checkSegmentIntersect = true)
        {
            FPointArray tmpIntersectPoints = new FPointArray();
            FPoint tmpPoint = new FPoint();

            foreach (ILinearStructural ls in structurals)
            {
                LineEq tmpLine = new LineEq(ls.LeftSide);
                // Intersections are taken against the infinite line through the left side; if it
                // is parallel to line, that structural adds no points at all, not even on its
                // right side.
                if (tmpLine.Intersect(line, out tmpPoint))
                {
                    // In segment mode a point counts only if it falls on the actual left or right
                    // side segment. Otherwise both infinite side lines are intersected, which
                    // always adds two points per structural.
                    if (checkSegmentIntersect)
                    {
                        if (ls.LeftSide.PointOn(tmpPoint))
                            tmpIntersectPoints.Add(tmpPoint);

                        if (ls.RightSide.Intersect(line, out tmpPoint))
                            tmpIntersectPoints.Add(tmpPoint);
                    }
                    else
                    {
                        tmpIntersectPoints.Add(tmpPoint);
                        tmpIntersectPoints.Add(line.Intersect(new LineEq(ls.RightSide)));
                    }
                }
            }

            // At least two points are needed. For two joists crossed by the line, the four side
            // crossings give a segment between the two most distant points, spanning from the
            // outer side of one to the outer side of the other; fewer than two points give null.
            if (tmpIntersectPoints.Count > 1)
            {
                FPoint P1, P2;
                tmpIntersectPoints.GetMostDistantPoints(out P1, out P2);
                return new LineSeg(P1, P2);
            }

            return null;
        }

        public static LineSeg GetLongestIntersectSegment(LineEq line, ILinearStructural firstStructural, ILinearStructural secondStructural, bool checkSegmentIntersect = true)
        {
            // Wraps the two members in a list so the collection overload does the work.
            List<ILinearStructural> structurals = new List<ILinearStructural>() { firstStructural, secondStructural };
            return GetLongestIntersectSegment(line, structurals, checkSegmentIntersect);
        }
        public static bool HitTestPrimitiveLine(GroupPrimitive gp, ref HitTestDetail detail, Daldaren.ServiceInterfaces.ISelectable selectable, LineSeg hitTestSegment, LineSeg endTestSegment)
        {
            // The group's primitives are flattened first so nested primitives are hit-tested one
            // by one.
            PrimitiveCollection primitives = PrimitiveBuffer.FlattenPrimitives(gp.Primitives, gp.ID, false);

            bool result = false;

            foreach (Primitive p in primitives)
            {
                // A primitive counts only if its mask is in the requested mask, it has bounds, and
                // its line hit test succeeds; that test can set the detail's closest point.
                if (detail.RequestedTypeMask.ContainsMaskBits(p.Mask) && p.HasBounds && p.LineHitTest(detail, hitTestSegment))
                {
                    if (detail.ClosestEntitySegment == null)
                    {
                        // The entity segment is created only on the first hit and is never
                        // replaced by later hits.
                        detail.ClosestEntitySegment = new EntitySegment(selectable, Types.LocalMask(detail.ClosestTypeMask), 0, detail.ViewType);
                    }

                    if (detail.ClosestSelectedPoint != null)
                    {
                        result = true;
                        FPoint selectedPoint = detail.ClosestSelectedPoint;
                        
                        // The three-inch tolerance is squared because it is compared against
                        // squared distances.
                        float tol = Units.TolThreeInchToInternal * Units.TolThreeInchToInternal;

                        // A pick within three inches of the middle of endTestSegment is marked
                        // NearestEnd; otherwise the nearer endpoint wins. Every later hit in the
                        // loop overwrites ClosestEnd.
                        if (endTestSegment.MidPoint.DistanceSq(selectedPoint) <= tol)
                            detail.ClosestEnd = HitTestDetail.End.NearestEnd;
                        else if (endTestSegment[0].DistanceSq(selectedPoint)<endTestSegment[1].DistanceSq(selectedPoint))
                            detail.ClosestEnd = HitTestDetail.End.Beginning;
                        else
                            detail.ClosestEnd = HitTestDetail.End.End;
                    }
                }
            }
            return result;
        }
        public static bool IsPolyValidForSlopedStep(PolygonN poly, EntityCollection steps)
        {
            // Only the vertex count is checked: exactly four points is valid, and steps is not
            // read.
            return poly.Points.Length == 4;
        }

        public static bool IsValidForWebBlocking(Daldaren.ServiceInterfaces.IStructural structural, Daldaren.Materials.IMaterial blockingMaterial)
        {
            // Needs a structural with cut members, plus either an EWP material or dimension lumber
            // that is not a shape material.
            return structural is IContainCutMember && (blockingMaterial.MaterialCategory == Daldaren.Materials.MaterialCategory.EWP || (blockingMaterial.MaterialCategory == Daldaren.Materials.MaterialCategory.DimensionLumber && !(blockingMaterial is Daldaren.Materials.IShapeMaterial)));
        }

        public static bool GetClosestWebSegment(Daldaren.ServiceInterfaces.IStructural structural, Daldaren.Materials.IMaterial blockingMaterial, Daldaren.Geometry.LineSeg bockingRefSegment, out Daldaren.Geometry.LineSeg closestWebSegment)
        {
            closestWebSegment = null;
            if (IsValidForWebBlocking(structural, blockingMaterial))
            {
                List<Daldaren.Geometry.LineSeg> webSegments = new List<Daldaren.Geometry.LineSeg>(((IContainCutMember)structural).GetMemberWebSegments());
                Daldaren.Geometry.FPoint blockingRefMidPoint = bockingRefSegment.MidPoint;
                if (webSegments.Count > 0)
                {
                    // Keeps the web segment nearest the blocking line's midpoint. A candidate must
                    // be less than the current minimum by the tolerance, so for near ties the
                    // earlier segment is kept.
                    float minDist = float.MaxValue;
                    Daldaren.Geometry.LineSeg tmpSegment = webSegments[0];
                    foreach (var seg in webSegments)
                    {
                        float tmpDist = seg.Distance(blockingRefMidPoint);
                        if (tmpDist.IsLessThan(minDist, Units.ToleranceDistance))
                        {
                            tmpSegment = seg;
                            minDist = tmpDist;
                        }
                    }

                    closestWebSegment = tmpSegment;
                    return true;
                }
            }
            return false;
        }

        public static void CreateRequiredConnectionDetails(ServiceInterfaces.IConnectionObject connection, List<FPoint> localPoints, IStructural primaryMember, bool useTopPointsForVolumniousConnection,
            out bool roleIsSupporting, out FPoint startPoint, out FPoint endPoint)
        {
            // Set before the empty-list check, so it is valid even when no points are given.
            roleIsSupporting = connection.Supporter == primaryMember;

            if (localPoints.Count > 0)
            {
                float minX = localPoints.Min(p => p.X), maxX = localPoints.Max(p => p.X);
                float minY = localPoints.Min(p => p.Y), maxY = localPoints.Max(p => p.Y);

                // The extents are converted to suite distance units after min and max are found,
                // so the comparisons use the raw local values.
                minX = UnitsFactory.DefaultInstance.DistanceToSuite(minX);
                minY = UnitsFactory.DefaultInstance.DistanceToSuite(minY);
                maxX = UnitsFactory.DefaultInstance.DistanceToSuite(maxX);
                maxY = UnitsFactory.DefaultInstance.DistanceToSuite(maxY);

                // A voluminous connection is drawn as a horizontal line across the full X extent,
                // at the top or bottom Y. Other connections run diagonally from the minimum corner
                // to the maximum corner, e.g. points (0,0), (4,2), (1,5) give (0,0) to (4,5)
                // before conversion.
                if (connection.IsVoluminous())
                {
                   
                    float connectorDrawHeight = useTopPointsForVolumniousConnection ? maxY : minY;

                    startPoint = new FPoint(minX, connectorDrawHeight);
                    endPoint = new FPoint(maxX, connectorDrawHeight);
                }
                else
                {
                    startPoint = new FPoint(minX, minY);
                    endPoint = new FPoint(maxX, maxY);
                }
            }
            else
            {
                // With no local points both outputs are default FPoints.
                startPoint = new FPoint();
                endPoint = new FPoint();
            }
        }

        public static bool IsFloorFramingZone(IEntity entity)
        {
            IFramingZone framingZone = entity as IFramingZone;
            return framingZone != null && framingZone.ZoneType == FramingZoneType.Floor;
        }        

        public static bool IsFloorNailingZone(IEntity entity)
        {
            // A nailing zone counts as floor nailing only when its parent entity is a floor
            // framing zone; a parent that is not an IEntity gives false.
            return entity is INailingZone && IsFloorFramingZone(entity.Parent as IEntity);            
        }
    }
}
