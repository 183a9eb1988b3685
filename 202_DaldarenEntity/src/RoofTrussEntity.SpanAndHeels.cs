/*
 * Works out a roof truss's span, overhangs, heel heights and overall height, and answers which
 * kind of truss it is. To get a span, FindLeftRightConnectionsFromBearings picks a left and a
 * right connection from the bearings. FindIntersectingSegmentFromSupporter and its helpers then
 * find the edge of each supporter that crosses the truss lines tLineA, tLineB or tLineC. Points
 * are projected onto tLineC's line before distances are measured, so spans and overhangs are
 * lengths along that line. The type predicates near the end decide which chords may exist; the
 * heel and web-load checks depend on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using LormeNix.BuildingCode;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Interface;
using Daldaren.AutoDimension.BusinessLogic;
using Daldaren.AutoDimension.ServiceInterfaces;
using Daldaren.BusinessEntityBase;
using Daldaren.BusinessEntityBase.DependencyTracking;
using Daldaren.BusinessInterfaces;
using Daldaren.CRA.ServiceInterfaces;
using Daldaren.Engineering;
using Daldaren.Entity.VerticalBlocking;
using Daldaren.Estimation;
using Daldaren.ESTransferObjects;
using Daldaren.Extensions;
using Daldaren.Framework.Stream;
using Daldaren.Framework.Stream.Building;
using Daldaren.Geometry;
using Daldaren.Helper.Display;
using Daldaren.Helper.Display.Building;
using Daldaren.Interfaces;
using Daldaren.Layers;
using Daldaren.Materials;
using Daldaren.ModelEntity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Accessory;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.DWG;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Building;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Shared.LabelUtilities;
using Daldaren.Shared.TrussMembers;
using Daldaren.Utilities;
using Daldaren.Utilities.Logging;
using Daldaren.Utilities.StrongTypes;
using Daldaren.Widgets;
using Rectangle = System.Drawing.Rectangle;
using Daldaren.Shared.DisplayProperties.DisplaySettings;
using Daldaren.Shared.DisplayProperties.DisplaySettings.MaterialPerspective;
using Daldaren.Shared.Interfaces;
using Daldaren.TruCAD.ModelDataProvider.Entity;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    public partial class RoofTrussEntity : TrussEntity, IRoofTruss, ISupportRoofAccessories, ISupportFieldBlocks, ISupportVerticalBlocks, ISupportExtensionBlocks, IPersist, ISerializable, ITrussProfile
    {
        /// <summary>
        ///     Calculates the span and the left and right overhang lengths from the connections passed in
        /// </summary>
        private void CalculateSpanInfoFromConnectionsForParallelSupporters(IConnection leftConnection, IConnection rightConnection, out float span, out float leftOverhangLength, out float rightOverhangLength)
        {
            // All three outputs start at zero, so a missing connection yields a zero span and zero
            // overhangs instead of undefined values.
            span = 0.0f;
            leftOverhangLength = 0.0f;
            rightOverhangLength = 0.0f;
            if ((leftConnection == null) || (rightConnection == null))
            {
                return;
            }
            // Each corner of both connection polygons is flattened to 2D and projected onto
            // tLineC's line, so the span becomes a length along the top-chord line whatever the
            // supporter's shape.
            LineEq tcLineEq = new LineEq(tLineC);
            FPointArray pointsToCalc = new FPointArray();
            foreach (Point3D p in leftConnection.PolyThing)
            {
                pointsToCalc.Add(tcLineEq.Project(p.Point2D()));
            }
            foreach (Point3D p in rightConnection.PolyThing)
            {
                pointsToCalc.Add(tcLineEq.Project(p.Point2D()));
            }
            FPoint point1 = null;
            FPoint point2 = null;
            // The two projected points farthest apart bound the span. For example, corners
            // projected to 1, 3, 18 and 20 along the line give a span of 19.
            pointsToCalc.GetMostDistantPoints(out point1, out point2);
            if ((point1 != null) && (point2 != null))
            {
                span = point1.Distance(point2);
            }
            // This runs even when no pair was found; CalculateOverhangsFromLines then leaves both
            // overhangs at zero for null points.
            CalculateOverhangsFromLines(point1, point2, out leftOverhangLength, out rightOverhangLength);
        }

        /// <summary>
        /// Intersects segLeft and segRight with each of tLineA, tLineB and tLineC and projects
        /// every hit onto tLineC's line. The span counts only when both sides hit at least one
        /// line, and the method returns true only for a span above the distance tolerance.
        /// </summary>
        private bool FindSpanInfoFromSegment(LineSeg segLeft, LineSeg segRight, out float fSpan, out FPoint point1, out FPoint point2)
        {
            // point1 and point2 are reused as the Intersect outputs inside the loops. They are
            // replaced by the farthest projected pair only when both sides intersected.
            point1 = point2 = null;
            fSpan = 0.0f;
            LineSegArray SupportingLineSegs = new LineSegArray { tLineA, tLineB, tLineC };
            LineEq tcLineEq = new LineEq(tLineC);
            FPointArray pointsToCalc = new FPointArray();

            bool bRightSegInt = false;
            bool bLeftSegInt = false;
            foreach (LineSeg seg in SupportingLineSegs)
            {
                if (seg.Intersect(segLeft, out point1, false))
                {
                    pointsToCalc.Add(tcLineEq.Project(point1));
                    bLeftSegInt = true;
                }				
            }
            foreach (LineSeg seg in SupportingLineSegs)
            {
                if (seg.Intersect(segRight, out point2, false))
                {
                    pointsToCalc.Add(tcLineEq.Project(point2));
                    bRightSegInt = true;
                }
            }
            if (bRightSegInt && bLeftSegInt)
            {
                pointsToCalc.GetMostDistantPoints(out point1, out point2);
                fSpan = point1.Distance(point2);
            }
            return (fSpan.IsGreaterThan(0.0f, Units.ToleranceDistance));
        }

        /// <summary>
        /// The left overhang is the distance from the projected first top-chord point to whichever
        /// span point is nearer to it, and the right overhang uses the last top-chord point. For
        /// example, span points at 2 and 20 with chord ends projected at 0 and 24 give overhangs of
        /// 2 and 4.
        /// </summary>
        private void CalculateOverhangsFromLines(FPoint point1, FPoint point2, out float leftOverhangLength, out float rightOverhangLength)
        {
            leftOverhangLength = 0.0f;
            rightOverhangLength = 0.0f;
            LineEq tcLineEq = new LineEq(tLineC);
            // Both chord ends are projected onto tLineC's line, so they sit on the same line as
            // the span points and the distances measure only along the chord.
            FPoint projPt0 = tcLineEq.Project(TCPoints[0].Point2D());
            FPoint projPt1 = tcLineEq.Project(TCPoints[TCPoints.Count - 1].Point2D());
            if ((point1 != null) && (point2 != null))
            {
                leftOverhangLength = Math.Min(point1.Distance(projPt0), point2.Distance(projPt0));
                rightOverhangLength = Math.Min(point1.Distance(projPt1), point2.Distance(projPt1));
            }
        }

        /// <summary>
        /// Finds the edge of a supporter that the truss lines cross. It first tries the edge
        /// nearest a truss line. If no edge is hit, it redraws each side so that it runs to where
        /// it meets tLineC and tries again against tLineC alone. It returns false when the
        /// supporter has no usable side segments.
        /// </summary>
        private bool FindIntersectingSegmentFromSupporter(IStructural supporter, out LineSeg segOut)
        {
            LineSeg segLeftSide = null;
            LineSeg segRightSide = null;
            segOut = null;
            bool bSegmentFound = false;

            if (!FindSideSegments(supporter, out segLeftSide, out segRightSide))
            {
                return false;
            }

            // When the supporter's sides run parallel to tLineC, they cannot cross it. The
            // segments are rebuilt across the supporter, one joining the two start points and one
            // joining the two end points, so they can cross the truss.
            if (tLineC.IsParallel(segLeftSide))
            {
                LineSeg tempSeg = new LineSeg(segLeftSide[1], segRightSide[1]);   // Right Down
                segLeftSide = new LineSeg(segLeftSide[0], segRightSide[0]);
                segRightSide = tempSeg;
            }

            bSegmentFound = FindClosestSegmentIntersectingTrussLines(segLeftSide, segRightSide, out segOut);
            if (!bSegmentFound)
            {
                // Fallback when no side segment crosses a truss line: each side is replaced by a
                // segment from its far endpoint to where it meets tLineC. That extends or trims it
                // to touch the chord.
                FPoint intersectPoint;
                bool bLeftIntersect = tLineC.Intersect(new LineEq(segLeftSide), out intersectPoint);
                if (bLeftIntersect)
                {
                    float left2leftintsect = segLeftSide.StartPoint.Distance(intersectPoint);
                    float right2leftintsect = segLeftSide.EndPoint.Distance(intersectPoint);
                    // The endpoint farther from the intersection is kept. For example, with the
                    // start 10 away and the end 2 away, the new segment runs from the start to the
                    // intersection. MakeSegmentsTheSameDir is called on the new segment so that it
                    // keeps the old segment's direction.
                    if (left2leftintsect.IsGreaterThan(right2leftintsect, Units.ToleranceDistance))
                    {
                        LineSeg newSegLeftSide = new LineSeg(segLeftSide.StartPoint, intersectPoint);
                        segLeftSide.MakeSegmentsTheSameDir(ref newSegLeftSide);
                        segLeftSide = newSegLeftSide;
                    }
                    else
                    {
                        LineSeg newSegLeftSide = new LineSeg(segLeftSide.EndPoint, intersectPoint);
                        segLeftSide.MakeSegmentsTheSameDir(ref newSegLeftSide);
                        segLeftSide = newSegLeftSide;
                    }
                }
                FPoint rintersectPoint;
                bool bRightIntersect = tLineC.Intersect(new LineEq(segRightSide), out rintersectPoint);
                if (bRightIntersect)
                {
                    float left2rightintsect = segRightSide.StartPoint.Distance(rintersectPoint);
                    float right2rightintsect = segRightSide.EndPoint.Distance(rintersectPoint);
                    if (left2rightintsect.IsGreaterThan(right2rightintsect, Units.ToleranceDistance))
                    {
                        LineSeg newSegRightSide = new LineSeg(segRightSide.StartPoint, rintersectPoint);
                        segRightSide.MakeSegmentsTheSameDir(ref newSegRightSide);
                        segRightSide = newSegRightSide;
                    }
                    else
                    {
                        LineSeg newSegRightSide = new LineSeg(segRightSide.EndPoint, rintersectPoint);
                        segRightSide.MakeSegmentsTheSameDir(ref newSegRightSide);
                        segRightSide = newSegRightSide;
                    }
                }

                // A retry is only worth making if at least one side actually met tLineC. Otherwise
                // the result stays false.
                if (bLeftIntersect || bRightIntersect)
                {
                    float fDistToEdge;
                    bSegmentFound = FindSegmentIntersectingLine(segLeftSide, segRightSide, tLineC, out segOut, out fDistToEdge);
                }
            }
            return bSegmentFound;
        }

        /// <summary>
        /// Tests the two segments against tLineC, tLineA and tLineB in that order and keeps the hit
        /// whose distance from that line's start point is smallest. Because the test is strict, a
        /// tie keeps the line checked earlier.
        /// </summary>
        private bool FindClosestSegmentIntersectingTrussLines(LineSeg segA, LineSeg segB, out LineSeg closestSegFound)
        {
            List<LineSeg> SegmentsToCheck = new List<LineSeg>();
            SegmentsToCheck.Add(tLineC);
            SegmentsToCheck.Add(tLineA);
            SegmentsToCheck.Add(tLineB);
            closestSegFound = null;
            float fMinDist = float.MaxValue;
            bool bSegmentFound = false;
            foreach (LineSeg lineToIntersectAgainst in SegmentsToCheck)
            {
                LineSeg segOut;
                float fDistToEdge;
                if (FindSegmentIntersectingLine(segA, segB, lineToIntersectAgainst, out segOut, out fDistToEdge))
                {
                    if (fDistToEdge < fMinDist)
                    {
                        fMinDist = fDistToEdge;
                        closestSegFound = segOut;
                        bSegmentFound = true;
                    }
                }
            }
            return bSegmentFound;
        }

        /// <summary>
        /// Intersects both segments with one line and returns the one whose hit lies nearer the
        /// line's start point. If only one intersects, it is returned. distToEdge stays at
        /// float.MaxValue when neither does.
        /// </summary>
        private static bool FindSegmentIntersectingLine(LineSeg segA, LineSeg segB, LineSeg lineToIntersectAgainst, out LineSeg segOut, out float distToEdge)
        {
            segOut = null;
            distToEdge = float.MaxValue;
            bool bSegmentFound = false;

            FPoint leftPoint;
            FPoint rightPoint;
            bool bLeftIntersect = lineToIntersectAgainst.Intersect(segA, out leftPoint, false);
            bool bRightIntersect = lineToIntersectAgainst.Intersect(segB, out rightPoint, false);

            distToEdge = float.MaxValue;
            // Both distances are measured before the intersection results are checked. Only the
            // distance for a side that actually intersected is ever returned.
            float lDistA = lineToIntersectAgainst.StartPoint.Distance(leftPoint);
            float lDistB = lineToIntersectAgainst.StartPoint.Distance(rightPoint);
            if (bLeftIntersect && bRightIntersect)
            {
                // On equal distances, segA wins because of the <= test.
                if (lDistA <= lDistB)
                {
                    segOut = segA;
                    distToEdge = lDistA;
                }
                else
                {
                    segOut = segB;
                    distToEdge = lDistB;
                }
                bSegmentFound = true;
            }
            else if (bLeftIntersect)
            {
                segOut = segA;
                distToEdge = lDistA;
                bSegmentFound = true;
            }
            else if (bRightIntersect)
            {
                segOut = segB;
                distToEdge = lDistB;
                bSegmentFound = true;
            }
            return bSegmentFound;
        }

        /// <summary>
        /// Expects al to hold IBearing entries. For methods other than CtrToCtr, the first and last
        /// bearings give the left and right connections.
        /// </summary>
        private void FindLeftRightConnectionsFromBearings(SpanMethod spanMethod, ArrayList al, out IConnection leftConnection, out IConnection rightConnection)
        {
            if (spanMethod == SpanMethod.CtrToCtr)
            {
                // For centre-to-centre spans, the right connection is the first later bearing
                // whose supporter crosses tLineC more than 150 mm from where the left supporter
                // crosses it. This skips bearings that sit almost on top of the left one.
                rightConnection = null;
                leftConnection = ((IBearing)al[0]).Connection;
                LineSeg tempSeg;
                if (FindIntersectingSegmentFromSupporter(leftConnection.Supporter, out tempSeg))
                {
                    FPoint tempPoint;
                    tLineC.Intersect(tempSeg, out tempPoint, false);
                    // For example, bearings crossing at 0, 100 mm and 3000 mm pick the 3000 mm
                    // one, because 100 mm is within the 150 mm tolerance.
                    float distTolerance = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(150, Units.LengthUnits.MM);

                    for (int index = 1; index < al.Count; index++)
                    {
                        IConnection testConnection = ((IBearing)al[index]).Connection;
                        if (FindIntersectingSegmentFromSupporter(testConnection.Supporter, out tempSeg))
                        {
                            FPoint tempPointForRight;
                            tLineC.Intersect(tempSeg, out tempPointForRight, false);
                            float dist = tempPoint.Distance(tempPointForRight);
                            if (dist > distTolerance)
                            {
                                rightConnection = testConnection;
                                break;
                            }
                        }
                    }
                }

                // If no bearing is far enough away, or the left supporter has no crossing edge,
                // the second bearing is used. The caller must therefore supply at least two
                // bearings.
                if (rightConnection == null)
                {
                    rightConnection = ((IBearing)al[1]).Connection;
                }
            }
            else
            {
                leftConnection = ((IBearing)al[0]).Connection;
                rightConnection = ((IBearing)al[al.Count - 1]).Connection;
            }
        }

        /// <summary>
        /// Gets the two long sides of a supporter. A wall gives its left and right segments, a roof
        /// truss gives its tLineA and tLineB, and any other linear structural gives its side lines.
        /// Any other supporter returns false with both outputs null.
        /// </summary>
        private static bool FindSideSegments(IStructural leftSupporter, out LineSeg segLeft, out LineSeg segRight)
        {
            segLeft = null;
            segRight = null;
            if (StructuralUtilities.IsWall(leftSupporter))
            {
                IWall leftWall = leftSupporter as IWall;
                if (leftWall != null)
                {
                    segLeft = new LineSeg(leftWall.LeftSegment);
                    segRight = new LineSeg(leftWall.RightSegment);
                }
            }
            else if (StructuralUtilities.IsRoofTruss(leftSupporter))
            {
                ITruss leftTruss = leftSupporter as ITruss;
                segLeft = new LineSeg(leftTruss.tLineA);
                segRight = new LineSeg(leftTruss.tLineB);
            }
            else if (leftSupporter is ILinearStructural)
            {
                ILinearStructural linearStruct = (ILinearStructural)leftSupporter;
                segLeft = new LineSeg(linearStruct.LeftSide);
                segRight = new LineSeg(linearStruct.RightSide);
            }
            return ((segLeft != null) && (segRight != null));
        }


        /// <summary>
        /// Rafters take their span from RafterSpan. For other trusses, the span is the horizontal X
        /// distance between the last and first bottom-chord profile points, or top-chord points
        /// when bTopChd is set and the top chord has at least two points.
        /// </summary>
        public float Span(bool bTopChd)
        {
            float fSpan = 0.0f;
            if (IsRoofRafter())
            {
                float leftOH;
                float rightOH;
                fSpan = RafterSpan(out leftOH, out rightOH, false);
            }
            else
            {
                FPoint p1 = new FPoint();
                FPoint p2 = new FPoint();

                if (TrussProfile.PBC.Count > 1)
                {
                    p1 = TrussProfile.PBC[TrussProfile.PBC.Count - 1];
                    p2 = TrussProfile.PBC[0];
                }

                // This check comes after the bottom-chord one, so the top chord overrides the
                // bottom chord only when asked for and available.
                if (bTopChd && (TrussProfile.PTC.Count > 1))
                {
                    p1 = TrussProfile.PTC[TrussProfile.PTC.Count - 1];
                    p2 = TrussProfile.PTC[0];
                }

                fSpan = Math.Abs(p1.X - p2.X);
            }
            return fSpan;
        }

        /// <summary>
        /// For non-rafters, the left overhang is the straight-line distance in X and Y between the
        /// top-left heel and the first top-chord point. Z is ignored.
        /// </summary>
        public float LeftOH(bool b3DView)
        {
            float fLOH = 0.0f;
            if (IsRoofRafter())
            {
                float fROH;
                RafterSpan(out fLOH, out fROH, false);
            }
            else if (TCPoints.Count > 0)
            {
                float fXDiff = TopLeftHeel.X - TCPoints[0].X;
                float fYDiff = TopLeftHeel.Y - TCPoints[0].Y;
                fLOH = (float)Math.Sqrt((fXDiff * fXDiff) + (fYDiff * fYDiff));
            }
            return fLOH;
        }

        /// <summary>
        /// Same as LeftOH for the right end. In addition, a short right overhang is treated as a
        /// tail and may be reduced to zero for angled end cuts.
        /// </summary>
        public float RightOH()
        {
            float fROH = 0.0f;
            float fSpan;
            if (IsRoofRafter())
            {
                // Only RafterSpan's second output, the right overhang, is kept here. The first
                // output only fills a local that is not read afterwards.
                RafterSpan(out fSpan, out fROH, false);
            }
            else if (TCPoints.Count > 0)
            {
                int endIndex = TCPoints.Count - 1;
                float fXDiff = TopRightHeel.X - TCPoints[endIndex].X;
                float fYDiff = TopRightHeel.Y - TCPoints[endIndex].Y;
                fROH = (float)Math.Sqrt((fXDiff * fXDiff) + (fYDiff * fYDiff));

                float maxHipTailRoh = UnitsFactory.DefaultInstance.DistanceToInternal(300, Units.LengthUnits.MM);
                // An overhang above zero but under 300 mm counts as a tail. Longer overhangs are
                // returned unchanged.
                if (fROH.IsGreaterThan(0, Units.ToleranceDistance) && fROH.IsLessThan(maxHipTailRoh, Units.ToleranceDistance)) // it is tail
                {
                    float AdjustFor45Cut = 0;
                    TrussProperties.TrussEndCut desiredTrussEndCut = GetRightEndCut(ChordType.TOP);
                    if (desiredTrussEndCut == TrussProperties.TrussEndCut.CutAt45 || desiredTrussEndCut == TrussProperties.TrussEndCut.CutAt50)
                    {
                        // For a 45 or 50 end cut, the distance the cut takes up along the chord is
                        // found. tLineC is intersected with the right end-cut line, and that point
                        // is projected onto the last top-chord segment. The adjustment is its
                        // distance from the last chord point. This step reads TCPoints[endIndex -
                        // 1], so it needs at least two top-chord points.
                        LineEq rightEndLine = Ends.TCRight.GetLineEq();
                        FPoint intersectPoint;
                        if (tLineC.Intersect(rightEndLine, out intersectPoint))
                        {
                            LineEq lastSegLineEq = new LineEq(TCPoints[endIndex - 1].Point2D(), TCPoints[endIndex].Point2D());
                            FPoint projectedPoint = lastSegLineEq.Project(intersectPoint);
                            AdjustFor45Cut = projectedPoint.Distance(TCPoints[endIndex].Point2D());
                        }
                    }

                    // A tail no longer than that cut allowance is reported as zero. For example, a
                    // 40 mm tail with a 55 mm allowance gives 0, while a 70 mm tail stays 70 mm.
                    fROH = fROH.IsGreaterThan(AdjustFor45Cut, Units.ToleranceDistance) ? fROH : 0;
                }
            }
            return fROH;
        }

        /// <summary>
        /// The height is the full vertical extent: the lowest and highest Z over the four heels and
        /// every top-chord and bottom-chord point.
        /// </summary>
        public float Height()
        {
            float minZ = BottomRightHeel.Z > BottomLeftHeel.Z ? BottomLeftHeel.Z : BottomRightHeel.Z;
            float maxZ = TopRightHeel.Z > TopLeftHeel.Z ? TopRightHeel.Z : TopLeftHeel.Z;
            for (int i = 0; i < TCPoints.Count; i++)
            {
                if (TCPoints[i].Z > maxZ)
                {
                    maxZ = TCPoints[i].Z;
                }
                if (TCPoints[i].Z < minZ)
                {
                    minZ = TCPoints[i].Z;
                }
            }
            for (int i = 0; i < BCPoints.Count; i++)
            {
                if (BCPoints[i].Z > maxZ)
                {
                    maxZ = BCPoints[i].Z;
                }
                if (BCPoints[i].Z < minZ)
                {
                    minZ = BCPoints[i].Z;
                }
            }
            return maxZ - minZ;
        }

        /// <summary>
        /// Handles trusses that lack one chord. The heel height is then the remaining chord's depth
        /// divided by the cosine of a zone value. The method returns true when it set lheel, and
        /// false when the caller must use the profile's own heel calculation.
        /// </summary>
        protected bool commonHeelCalculation(out float lheel, int iZoneTC, int iZoneBC)
        {
            float left, right;
            TrussProfile.GetTCZone(iZoneTC, out left, out right);

            float baseleft;
            // The bottom zone's second output is written into left, replacing the top zone's left
            // value. The bottom-chord-only branch below divides by this value.
            TrussProfile.GetBCZone(iZoneBC, out baseleft, out left);

            if (!IsAllowedBC())
            {
                lheel = TCDepth / (float)Math.Cos(right);
                return true;
            }
            if (!IsAllowedTC())
            {
                lheel = BCDepth / (float)Math.Cos(left);
                return true;
            }
            lheel = 0;
            return false;
        }

        public float LeftHeelHeight()
        {
            float lheel;
            if (!commonHeelCalculation(out lheel, 0, 0))
            {
                lheel = TrussProfile.CalculateLeftHeelHeight();
            }
            return lheel;
        }

        public float RightHeelHeight()
        {
            float rheel;
            // TCCount - 2 and BCCount - 2 are passed as the zone indexes for the right end, while
            // LeftHeelHeight passes zone 0 for the left end.
            if (!commonHeelCalculation(out rheel, TrussProfile.TCCount - 2, TrussProfile.BCCount - 2))
            {
                rheel = TrussProfile.CalculateRightHeelHeight();
            }
            return rheel;
        }

        /// <summary>
        /// Holes apply only to a rafter whose parent is a roof-accessory container with MeshAndBar
        /// fabrication. Whether it has holes comes from this truss's own properties, while the hole
        /// size, count, mesh location and material below come from the parent.
        /// </summary>
        public bool HasHoles
        {
            get
            {
                if (IsRoofRafter())
                {
                    IRoofAccessoryContainerEntity parent = Parent as IRoofAccessoryContainerEntity;
                    if (parent != null &&
                        parent.Properties.FabricationType == RoofAccessoryFabricationType.MeshAndBar)
                    {
                        return Properties.Holes;
                    }
                }
                return false;
            }
        }

        public float HoleSize
        {
            get
            {
                if (IsRoofRafter())
                {
                    IRoofAccessoryContainerEntity parent = Parent as IRoofAccessoryContainerEntity;
                    if (parent != null &&
                        parent.Properties.FabricationType == RoofAccessoryFabricationType.MeshAndBar)
                    {
                        return parent.Properties.SizeOfHoles;
                    }
                }
                return 0;
            }
        }

        public int NumberOfHoles
        {
            get
            {
                if (IsRoofRafter())
                {
                    IRoofAccessoryContainerEntity parent = Parent as IRoofAccessoryContainerEntity;
                    if (parent != null &&
                        parent.Properties.FabricationType == RoofAccessoryFabricationType.MeshAndBar)
                    {
                        return parent.Properties.NumberOfHoles;
                    }
                }
                return 0;
            }
        }

        public MeshLocation MeshLocation
        {
            get
            {
                if (IsRoofRafter())
                {
                    IRoofAccessoryContainerEntity parent = Parent as IRoofAccessoryContainerEntity;
                    if (parent != null &&
                        parent.Properties.FabricationType == RoofAccessoryFabricationType.MeshAndBar)
                    {
                        return parent.Properties.HoleMeshMaterialLocation;
                    }
                }
                // Returns 0, the default MeshLocation value, whenever the MeshAndBar conditions do
                // not hold.
                return 0;
            }
        }

        public MaterialSelectionBase HoleMeshMaterial
        {
            get
            {
                if (IsRoofRafter())
                {
                    IRoofAccessoryContainerEntity parent = Parent as IRoofAccessoryContainerEntity;
                    if (parent != null &&
                        parent.Properties.FabricationType == RoofAccessoryFabricationType.MeshAndBar)
                    {
                        return parent.Properties.HoleMeshMaterial;
                    }
                }
                return null;
            }
        }

        public bool IsFloor()
        {
            return (Type == TrussType.FloorTruss);
        }

        /// <summary>
        /// Valley rafters count as roof rafters here. Every rafter-based check below, such as
        /// stacking, splicing, holes and infill, therefore applies to them too.
        /// </summary>
        public bool IsRoofRafter()
        {
            return ((Type == TrussType.RoofRafter) || (Type == TrussType.ValleyRafter));
        }

        public bool IsHangingBeam()
        {
            return (Type == TrussType.HangingBeam);
        }

        public bool IsCeilingJoist()
        {
            return Type == TrussType.CeilingJoist;
        }

        /// <summary>
        ///     Checks to see if the truss is a PosiStrut truss
        /// </summary>
        public bool IsPosiStrutRoof
        {
            get
            {
                return Type == TrussType.PosiStrutRoof;
            }
        }

        /// <summary>
        ///     Checks to see if the truss is a Detail truss
        /// </summary>
        public bool IsDetailRoof
        {
            get
            {
                return Properties.ShapeStatus == ShapeClass.Detail;
            }
        }

        public bool IsBlockingTruss
        {
            get
            {
                return IsUsedAsBlocking;
            }
        }

        public bool IsStackedRoofRafter
        {
            get
            {
                return IsRoofRafter() && Properties.IsStacked;
            }
        }

        public bool IsStackedCeilingJoist
        {
            get
            {
                return IsCeilingJoist() && Properties.IsStacked;
            }
        }

        public bool IsUnstackedRoofRafter
        {
            get
            {
                return IsRoofRafter() && !Properties.IsStacked;
            }
        }

        public bool IsUnstackedCeilingJoist
        {
            get
            {
                return IsCeilingJoist() && !Properties.IsStacked;
            }
        }

        public bool IsSplicedRafter
        {
            get
            {
                return IsRoofRafter() && Properties.IsSpliced;
            }
        }

        public bool IsCeilRafter()
        {
            return (Type == TrussType.CeilingRafter);
        }

        public bool IsRoofBeam()
        {
            return (Type == TrussType.RoofBeam);
        }

        public bool IsCeilBeam()
        {
            return (Type == TrussType.CeilingBeam);
        }

        public bool IsGable()
        {
            return (Properties.GableStatus != GableType.NoGable);
        }

        public bool IsStructuralGable()
        {
            return (Properties.GableStatus == GableType.StructuralGable);
        }
        public bool IsNonStructuralGable()
        {
            return (Properties.GableStatus == GableType.NonStructuralGable);
        }

        /// <summary>
        /// Top infill is any non-girder roof rafter or roof beam, and bottom infill is any
        /// non-girder ceiling rafter or ceiling beam.
        /// </summary>
        public bool IsTopInfill()
        {
            return ((IsRoofRafter() || IsRoofBeam()) && !IsGirder);
        }

        public bool IsBottomInfill()
        {
            return ((IsCeilRafter() || IsCeilBeam()) && !IsGirder);
        }

        public bool IsInfill()
        {
            return ((IsTopInfill() || IsBottomInfill()));
        }

        public bool IsSameType(ITruss truss)
        {
            return (Type == truss.Type);
        }

        /// <summary>
        /// Ceiling rafters and ceiling beams never have a top chord. Ceiling joists have one only
        /// when stacked, and every other type is allowed one.
        /// </summary>
        public bool IsAllowedTC()
        {
            switch (Type)
            {
                case TrussType.CeilingRafter:
                case TrussType.CeilingBeam:
                    return false;
                case TrussType.CeilingJoist:
                    return !IsUnstackedCeilingJoist;
            }
            return true;
        }

        /// <summary>
        /// Roof beams and unstacked roof rafters have no bottom chord. Every other type, stacked
        /// rafters included, is allowed one.
        /// </summary>
        public bool IsAllowedBC()
        {
            return (!(IsRoofBeam() || IsUnstackedRoofRafter));
        }
        /// <summary>
        /// Web loads need the Professional configuration, both chords allowed, and a truss that is
        /// not a piggyback cap.
        /// </summary>
        public bool IsAllowedWebLoads()
        {
            return (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Professional) &&
                    IsAllowedBC() && IsAllowedTC() && !IsPiggybackCapTruss);
        }

        /// <summary>
        /// Having a top chord means it is allowed and its point list is not empty.
        /// </summary>
        public bool HasTC()
        {
            return (IsAllowedTC() && TCPoints.Count > 0);
        }
    }
}
