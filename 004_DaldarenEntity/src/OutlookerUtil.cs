/*
 * Geometry helpers for outlooker framing. They pick the nearest or farthest of several candidate
 * lines from a reference point and clip a plane segment against the plane's cut polygon and a
 * backspan line. They also locate supporting wall faces, derive eave fascia trim lines, and
 * classify fascia and infill as belonging to the eave. Every line choice funnels into
 * InnerMostLine or OuterMostLine. The segment calculators share one pattern: find the polygon side
 * through a reference point, intersect it with two lines, and fall back to a constructed segment
 * when that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

using TrussSetGeometricLine = Daldaren.Entity.TrussSetGeometricLine;
using LormeNixObjectConfiguration = LormeNix.Settings.Configuration;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    using DisplayProperties = Daldaren.Shared.DisplayProperties;

    public static class OutlookerUtil
    {

        /// <summary>
        /// The candidates are the support's left and right side lines; the one nearer refPt is
        /// returned. A null support gives null.
        /// </summary>
        public static LineEq InnerMostSupportLine(ILinearStructural support, FPoint refPt)
        {
            if (support != null)
            {
                LineEqArray lines = new LineEqArray() { new LineEq(support.LeftSide), new LineEq(support.RightSide) };
                return InnerMostLine(lines, refPt);
            }
            return null;
        }

        /// <summary>
        /// Returns the line with the smallest absolute distance to refPt. The strict &lt; keeps the
        /// earliest line on ties. For distances 3 and 5, index 0 is returned. An empty array gives
        /// null.
        /// </summary>
        public static LineEq InnerMostLine(LineEqArray lines, FPoint refPt)
        {
            if (lines.Count > 0)
            {
                int i = 0;
                float Distance = Math.Abs(lines[0].Distance(refPt));
                for (int j = 1; j < lines.Count; j++)
                {
                    float dist = Math.Abs(lines[j].Distance(refPt));
                    if (dist < Distance)
                    {
                        Distance = dist;
                        i = j;
                    }
                }
                return lines[i];
            }
            return null;
        }

        public static LineEq OuterMostSupportLine(ILinearStructural support, FPoint refPt)
        {
            if (support != null)
            {
                LineEqArray lines = new LineEqArray() { new LineEq(support.LeftSide), new LineEq(support.RightSide) };
                return OuterMostLine(lines, refPt);
            }
            return null;
        }

        /// <summary>
        /// Mirror of InnerMostLine using &gt;, so it returns the farthest line. Ties keep the
        /// earliest, and an empty array gives null.
        /// </summary>
        private static LineEq OuterMostLine(LineEqArray lines, FPoint refPt)
        {
            if (lines.Count > 0)
            {
                int i = 0;
                float Distance = Math.Abs(lines[0].Distance(refPt));
                for (int j = 1; j < lines.Count; j++)
                {
                    float dist = Math.Abs(lines[j].Distance(refPt));
                    if (dist > Distance)
                    {
                        Distance = dist;
                        i = j;
                    }
                }
                return lines[i];
            }
            return null;
        }

        /// <summary>
        /// Falls back in order: a truss's top chord depth, then the material's actual depth, then
        /// the Units tolerance constant. A null support or a missing material reaches the constant.
        /// </summary>
        public static float SupportTopChordDepth(ILinearStructural support)
        {
            ITruss supportTruss = support as ITruss;
            float TopChordDepth;
            if (supportTruss != null)
                TopChordDepth = supportTruss.Properties.TopChordDepth;
            else
            {
                IMaterial mat = support != null ? support.GetMaterial() : null;
                if (mat != null)
                    TopChordDepth = mat.ActualDepth;
                else
                    TopChordDepth = Units.TolThreeHalfInchToInternal;
            }
            return TopChordDepth;
        }

        public static LineSeg CalculateStartSegment(EntitySegment planeSeg, LineEq backspanLine)
        {
            IPlane plane = planeSeg.SelectedEntity as IPlane;
            LineSeg3D seg3D = planeSeg.Seg3D;
            LineEq seg2DLine = new LineEq(planeSeg.Seg2D);
            // Uses the lower end of the 3D segment. End 1 is chosen only if it is lower than end 0
            // by more than the tolerance; otherwise end 0 is used.
            FPoint refPt = seg3D[1].Z < seg3D[0].Z - Units.ToleranceDistance ? seg3D[1].Point2D() : seg3D[0].Point2D();
            PolygonN poly = plane.Get2DCutPlanePoly();
            for (int idx = 0; idx < poly.NumPoints; ++idx)
            {
                LineSeg polySeg = poly.Side(idx);
                // The first polygon side through refPt whose line meets both the backspan line and
                // the segment's line decides the result. If either intersection fails, for example
                // with parallel lines, the loop moves on to the next side.
                if (polySeg.PointOn(refPt))
                {
                    LineEq polyLine = new LineEq(polySeg);
                    FPoint p0, p1;
                    if (backspanLine.Intersect(polyLine, out p0) && seg2DLine.Intersect(polyLine, out p1))
                        return new LineSeg(p0, p1);
                }
            }
            // Fallback when no side works: a segment from where the perpendicular through refPt
            // meets the backspan line, to refPt.
            return new LineSeg(seg2DLine.Perpendicular(refPt).Intersect(backspanLine), refPt);
        }

        public static LineSeg CalculateEndSegment(EntitySegment planeSeg, LineEq backspanLine, LineSeg startSeg)
        {
            IPlane plane = planeSeg.SelectedEntity as IPlane;
            LineSeg seg2D = planeSeg.Seg2D;
            PolygonN poly = plane.Get2DCutPlanePoly();
            LineEq seg2DLine = new LineEq(seg2D);
            LineEq startSegLine = new LineEq(startSeg);
            // Takes the end of seg2D opposite the one nearer startSeg[1]. If startSeg[1] is closer
            // to seg2D[0], seg2D[1] becomes the reference.
            FPoint refPt = startSeg[1].DistanceSq(seg2D[0]) < startSeg[1].DistanceSq(seg2D[1]) ? seg2D[1] : seg2D[0];
            for (int idx = 0; idx < poly.NumPoints; ++idx)
            {
                LineSeg polySeg = poly.Side(idx);
                if (polySeg.PointOn(refPt))
                {
                    LineEq polyLine = new LineEq(polySeg);
                    FPoint p0, p1;
                    if (backspanLine.Intersect(polyLine, out p0) && seg2DLine.Intersect(polyLine, out p1))
                        return new LineSeg(p0, p1);
                }
            }
            // Fallback keeps the end segment parallel to the start segment. The parallel through
            // refPt is intersected with the backspan line.
            return new LineSeg(startSegLine.ParallelPoint(refPt).Intersect(backspanLine), refPt);
        }

        public static LineSeg CalculateStartSegmentAlongSide(EntitySegment planeSeg, LineEq backspanLine)
        {
            IPlane plane = planeSeg.SelectedEntity as IPlane;
            LineSeg3D seg3D = planeSeg.Seg3D;
            LineEq seg2DLine = new LineEq(planeSeg.Seg2D);
            Point3DArray plane3DArray = new Point3DArray(plane.CutPlanePoly);
            FPoint refPt = seg3D[1].Z < seg3D[0].Z - Units.ToleranceDistance ? seg3D[1].Point2D() : seg3D[0].Point2D();
            // Unlike CalculateStartSegment, this searches the convex hull of the 3D cut polygon
            // rather than the 2D cut polygon.
            PolygonN poly = new PolygonN(plane3DArray.ConvexHull(Units.ToleranceDistance));
            for (int idx = 0; idx < poly.NumPoints; ++idx)
            {
                LineSeg polySeg = poly.Side(idx);
                if (polySeg.PointOn(refPt))
                {
                    LineEq polyLine = new LineEq(polySeg);
                    FPoint p0, p1;
                    if (backspanLine.Intersect(polyLine, out p0) && seg2DLine.Intersect(polyLine, out p1))
                    {
                        LineSeg retSeg = new LineSeg(p0, p1);
                        LineSeg overlapSeg;
                        // The result is clipped to the part lying on the polygon side and turned
                        // to run the same way as p0 to p1. A side with no overlap is skipped, and
                        // the search continues.
                        if(retSeg.Overlap(polySeg, Units.ToleranceDistance, out overlapSeg))
                        {
                            retSeg.MakeSegmentsTheSameDir(ref overlapSeg);
                            return overlapSeg;
                        }
                    }
                }
            }
            return new LineSeg(seg2DLine.Perpendicular(refPt).Intersect(backspanLine), refPt);
        }

        public static LineEq GetSupporterWallLine(ILinearStructural supported, FPoint refPt, LineEq refLine, bool bNearest)
        {
            // Returns null unless there is a supported entity, a reference point, and a job to
            // query connections from.
            if (supported == null || refPt == null || !supported.ContainedInJob)
                return null;

            bool bCheckParallel = refLine != null;
            // A wall counts as parallel to refLine when its left side is within 0.5 degrees. This
            // filter applies only when refLine is given.
            float toleranceAngle = Shared.UnitsFactory.DefaultInstance.AngleToInternal(0.5f, Units.AngleUnits.Degrees);
            LineEqArray lines = new LineEqArray();
            EntityCollection connections = supported.ContainingJob.ConnectionManager.GetSupportersFromConnections(supported);
            if (connections != null)
            {
                if (connections.Count > 0)
                {
                    foreach (IStructural supporter in connections)
                    {
                        if (supporter is ICommonWall)
                        {
                            // only get walls which are parallel enough when scenario is attached to infill
                            if (!bCheckParallel || refLine.IsParallel(new LineEq((supporter as ILinearStructural).LeftSide), toleranceAngle))
                                lines.Add(GetEntityLine(supporter as ILinearStructural, refPt, bNearest));
                        }
                    }
                }
            }
            if (!bNearest)
                return OuterMostLine(lines, refPt);
            return InnerMostLine(lines, refPt);
        }

        public static LineEq GetEntityLine(ILinearStructural entity, FPoint refPt, bool bNearest)
        {
            if (entity == null || refPt == null)
                return null;

            // Candidates are both sides, plus the cladding line for a common wall. bNearest
            // chooses between the innermost and outermost of these.
            LineEqArray lines = new LineEqArray();
            lines.Add(new LineEq(entity.LeftSide));
            lines.Add(new LineEq(entity.RightSide));
            if (entity is ICommonWall)
            {
                lines.Add(new LineEq((entity as ICommonWall).GetCladdingLine));
            }
            if (!bNearest)
                return OuterMostLine(lines, refPt);
            return InnerMostLine(lines, refPt);
        }


        public static FPoint OutlookerHeight(IMemberProblem memberProblem, Point3D loadPoint)
        {
            Polygon4 planePoly = memberProblem.Center2DPoly;
            LineEq planeEqn = new LineEq(planePoly.TopLeft(), planePoly.TopRight());
            // The second point lies 100 units above in Y, making a vertical line through the load
            // point's X. It is intersected with the top edge of the centre polygon. For a top edge
            // from (0,10) to (20,20) and X=5, the result is (5,12.5). A vertical top edge gives
            // null.
            LineEq cLine = new LineEq(loadPoint.Point2D(), new FPoint(loadPoint.X, loadPoint.Y + 100));
            FPoint intPt;
            if (planeEqn.Intersect(cLine, out intPt))
            {
                return intPt;
            }
            return null;
        }

        public static IBackspanSupport GetInfillEndSupport(OutlookerFraming outlookerFraming, IList<IBackspanSupport> supports)
        {
            IBackspanSupport infillEndSupport;
            // The first found support is used only for the COMMONWALL type with a non-empty list.
            // Every other case, including COMMONWALL with no supports, uses the framing's backspan
            // support.
            if (outlookerFraming.Properties.Type == DisplayProperties.OutlookerSetType.COMMONWALL && supports.Count > 0)
            {
                infillEndSupport = supports[0];
            }
            else
            {
                infillEndSupport = outlookerFraming.BackspanSupport;
            }
            return infillEndSupport;
        }

        /// <summary>
        /// Returns (right trim line, left/infill trim line). The right line follows the fascia
        /// justification, and the left line starts as the infill end support's face nearest the
        /// overhang start.
        /// </summary>
        public static System.Tuple<LineEq, LineEq> CalculateEaveFasciaTrimLines(OutlookerFraming outlookerFraming)
        {
            IBackspanSupport infillEndSupport = OutlookerUtil.GetInfillEndSupport(outlookerFraming, outlookerFraming.FindIntersectingSupports());
            OutlookerFramingProperties properties = outlookerFraming.Properties;
            LineEq LEFascia = new LineEq(outlookerFraming.StartLine); // left side is set to start line
            // Determine right trim line
            LineEq REFascia = properties.EaveFasciaJustification == FasciaJustification.INNER ?
                outlookerFraming.InnerRakeFasciaLine : outlookerFraming.OuterRakeFasciaLine;
            LineEq infillLEFascia = InnerMostSupportLine(infillEndSupport as ILinearStructural, outlookerFraming.OverhangSeg[0]);

            // The fascia extension applies only to purlin and three-quarter purlin sets with a
            // positive extension. The complex-plane step below can cancel it.
            Boolean bInnerRakeFasciaUseExtension = ((outlookerFraming.Properties.Type == DisplayProperties.OutlookerSetType.PURLIN
                || outlookerFraming.Properties.Type == DisplayProperties.OutlookerSetType.THREEQUARTERPURLIN)
                && outlookerFraming.Properties.FasciaMemberExtension > 0.0f);

            if (properties.EaveFasciaType == DisplayProperties.OutlookerFasciaType.FLAT
                && properties.RakeFasciaType == DisplayProperties.OutlookerFasciaType.FLAT)
            {
                // When both fascias are flat under either of these configurations, the right trim
                // line is forced to the inner rake line, whatever the justification.
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNixObjectConfiguration.PreCutProductStandard) ||
                    ProgramConfiguration.IsCurrentConfiguration(LormeNixObjectConfiguration.TrussWithSpace))
                {
                    REFascia = outlookerFraming.InnerRakeFasciaLine; // TCML# 30107913 - Fixing Outlookers fascia heels to match the bce-approved designs.
                }
            }

            IComplexPlane complexPlane = outlookerFraming.Plane as IComplexPlane;
            if (complexPlane != null)
            {
                FPoint intPoint = REFascia.Intersect(LEFascia);
                FPoint infillCompareRightPoint = infillLEFascia.Intersect(LEFascia);
                // EFascia runs along the start line, from the right trim intersection to the
                // infill support intersection. Set-top-roof lines that overlap it are tested
                // against this segment.
                LineSeg EFascia = new LineSeg(intPoint, infillCompareRightPoint);
                foreach (TrussSetGeometricLine geomLine in complexPlane.GeometricLines)
                {
                    if (geomLine.LineType == RoofLineType.SETTOPROOF)
                    {
                        LineSeg lineSeg = geomLine.EntitySegment.Seg2D;
                        // An overlapping set-top-roof line that does not pass through the infill
                        // point moves the left trim line. The new line is perpendicular to the
                        // start line, at the end of that roof line farther from intPoint. The last
                        // matching line wins, and the extension is dropped.
                        if (lineSeg.Overlap(EFascia, Units.ToleranceDistance)
                            && !lineSeg.PointOn(infillCompareRightPoint, Units.ToleranceDistance))
                        {
                            if (intPoint.DistanceSq(lineSeg[0]) < intPoint.DistanceSq(lineSeg[1]))
                                infillLEFascia = LEFascia.Perpendicular(lineSeg[1]);
                            else
                                infillLEFascia = LEFascia.Perpendicular(lineSeg[0]);
                            bInnerRakeFasciaUseExtension = false;
                        }
                    }
                }
            }
            if (bInnerRakeFasciaUseExtension)
            {
                LineEq lineEqPlus = infillLEFascia.ParallelDis(outlookerFraming.Properties.FasciaMemberExtension);
                LineEq lineEqMinus = infillLEFascia.ParallelDis(-outlookerFraming.Properties.FasciaMemberExtension);
                // Offsets the left trim line both ways by the extension and keeps the candidate
                // with the larger ParallelDist to the right trim line. With ParallelDist values 42
                // and 38, the +extension line is kept.
                infillLEFascia = lineEqPlus.ParallelDist(REFascia) > lineEqMinus.ParallelDist(REFascia) ?
                        lineEqPlus : lineEqMinus;
            }

            return new System.Tuple<LineEq, LineEq>(REFascia, infillLEFascia);
        }

        public static bool IsEaveFascia(OutlookerFraming outlookerFraming, IRoofFascia roofFascia)
        {
            
            // An eave fascia must belong to this framing and run parallel to its start line.
            return outlookerFraming.Entities.Contains(roofFascia) &&
                outlookerFraming.StartLine.IsParallel(new LineEq(roofFascia.RefSeg));
        }

        public static bool IsEaveInfill(OutlookerFraming outlookerFraming, OutlookerInfillBase outlookerInfillBase)
        {
            // Infill outside this framing, or framing with no eave, is never eave infill.
            if (!outlookerFraming.Entities.Contains(outlookerInfillBase) || !outlookerFraming.HasEave)
            {
                return false;
            }
            LineEq heelLine = outlookerFraming.HeelLine(outlookerFraming.FindIntersectingSupports());
            float heelDistance = outlookerFraming.StartLine.ParallelDist(heelLine);
            float infillDistance = outlookerFraming.StartLine.ParallelDist(new LineEq(outlookerInfillBase.RefSegment));
            //Infill is closer to the duct line than the heel of the outlooker. Apply settings to infill, don't create a seperate infill.
            return heelDistance.IsGreaterThan(infillDistance, Units.ToleranceDistance);
        }

        /// <summary>
        /// Returns true at the first polygon piece for any segment that is at least infillSpacing
        /// long, or within infillSpacing of the overhang length. An empty segment list gives false.
        /// </summary>
        public static bool IsFullyOverlapped(List<LineSeg> segments, PolygonN comparePoly, LineSeg overhangSeg2D, float infillSpacing)
        {
            foreach (LineSeg segment in segments)
            {
                foreach (LineSeg memberInfill in comparePoly.FindLineSegments(segment, 0f, 1f, 1, 0f))
                {
                    //If the length of the overlap is greater than the measured spacing value
                    //or the overlap is the same as the overhang segment then it is fully overlapped
                    if (memberInfill.Length().IsGreaterThanOrEqual(infillSpacing, Units.ToleranceDistance) ||
                        memberInfill.Length().IsEqual(overhangSeg2D.Length(), infillSpacing))
                    {
                        return true;
                    }
                } 
            }
            return false;
        }
    }
}
