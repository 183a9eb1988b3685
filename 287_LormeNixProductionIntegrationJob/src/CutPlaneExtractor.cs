/*
 * Turns a framing member's elevation outline, and for non-truss members also its plan outline,
 * into CutDTO end-cut records that hold a face type, miter and bevel offsets and miter and bevel
 * angles. GetCutPlanes picks a path from the constructor used. With only an elevation, it walks
 * that one polygon. With both views, ExtractBothViewsPoly decides which view carries the cuts: it
 * reads one view, adds ripped-stud cuts, or merges the two views' cuts index by index into
 * compound cuts. Single-polygon extraction measures each segment against the closing edge that
 * ends at the polygon's first point, after rotating that edge to horizontal. GetAdjustedRipCuts
 * and ExtractRippedStudCuts instead measure a plan outline against a reference edge chosen by
 * which extent matches the thickness, and GetMemberSquareCuts supplies square end cuts that are
 * missing.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ProductionShared.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    /// <summary>
    /// Each instance is bound to one member's dimensions and outlines; which results can be
    /// produced depends on the _views and _isTrussMember values the chosen constructor set.
    /// </summary>
    public class CutPlaneExtractor
    {
        /// <summary>
        /// Always set, and the only outline read when the instance comes from the elevation-only
        /// constructor.
        /// </summary>
        private readonly Polygon2D _elevPoly;
        /// <summary>
        /// True only for the elevation-only constructor; it lets four-point polygons switch to Far
        /// cuts earlier in ExtractFromSinglePolygon.
        /// </summary>
        private readonly bool _isTrussMember;

        private readonly float _width;
        /// <summary>
        /// Copied into every CutDTO built from the held outlines, and used as the offset of Far
        /// cuts whose offset would otherwise be near zero.
        /// </summary>
        private readonly float _length;
        /// <summary>
        /// Null when the elevation-only constructor is used; only read on the two-view path.
        /// </summary>
        private readonly Polygon2D _planPoly;
        /// <summary>
        /// View codes kept in _views: ELEV_PLAN_VIEW selects the two-view path, and the other two
        /// tell ExtractFromSinglePolygon which outline to read.
        /// </summary>
        private const int ELEV_VIEW = 1;
        private const int PLAN_VIEW = 2;
        private const int ELEV_PLAN_VIEW = 3;
        /// <summary>
        /// Looser tolerance, used when comparing the bounding height with the thickness and
        /// intersection distances with the bounding width.
        /// </summary>
        private readonly double _distanceTolerance = Tolerance.ExtraLargeDistance;
        /// <summary>
        /// Radian tolerance for the parallel and perpendicular tests; AdjustTolerancedZeros applies
        /// the same value to distances.
        /// </summary>
        private const double _radianTolerance = 0.001;
        /// <summary>
        /// Compared with a rotated outline's bounding height to tell a face cut (bevel fields) from
        /// an edge cut (miter fields), and with plan extents to choose the reference edge for
        /// ripped studs.
        /// </summary>
        private readonly float _thickness;
        private readonly int _views;

        // Trusses members and Non-Trusses my use differnt thresholds of cases for compound cuts.
        public CutPlaneExtractor(float thickness, float width, float length, Polygon2D elevViewPolygon)
        {
            // Elevation-only instance: GetCutPlanes reads just _elevPoly, so _planPoly stays null.
            _views = ELEV_VIEW;
            _thickness = thickness;
            _width = width;
            _length = length;
            _elevPoly = elevViewPolygon;
            _isTrussMember = true;
        }

        public CutPlaneExtractor(float thickness, float width, float length, Polygon2D elevViewPolygon, Polygon2D planViewPolygon)
        {
            // Two-view instance: GetCutPlanes goes through ExtractBothViewsPoly, and the member is
            // treated as non-truss.
            _views = ELEV_PLAN_VIEW;
            _thickness = thickness;
            _width = width;
            _length = length;
            _elevPoly = elevViewPolygon;
            _planPoly = planViewPolygon;
            _isTrussMember = false;
        }

        /// <summary>
        /// Returns a new list; on the two-view path it can be empty, for example when both views
        /// are angled and yield different cut counts.
        /// </summary>
        public IEnumerable<CutDTO> GetCutPlanes()
        {
            if (_views == ELEV_PLAN_VIEW)
            {
                return ExtractBothViewsPoly();
            }
            else
                return ExtractFromSinglePolygon(_views);
        }

        /// <summary>
        /// Returns only the square end cuts missing from otherMemberCuts, all with zero angles: a
        /// Near cut at offset 0 if there is no Near cut, and a Far cut at memberLength if there is
        /// no Far cut. Example: with only a Near cut present and memberLength 96, the result is a
        /// single Far cut whose two offsets are 96.
        /// </summary>
        public List<CutDTO> GetMemberSquareCuts(float memberLength, IEnumerable<CutDTO> otherMemberCuts)
        {
            var memberCuts = new List<CutDTO>();

            //Check if the 0 is still there.
            if (!otherMemberCuts.Any(bv => bv.CutEnd == FaceType.Near))
                memberCuts.Add(Helper.CreateCutDTO(FaceType.Near, 0, 0, 0, 0f, memberLength));

            //check if the  "length" is still there.
            if (!otherMemberCuts.Any(bv => bv.CutEnd == FaceType.Far))
                memberCuts.Add(Helper.CreateCutDTO(FaceType.Far, memberLength, memberLength, 0, 0f, memberLength));

            return memberCuts;
        }

        /// <summary>
        /// Builds rip cuts from the plan outline botPoly, measuring each segment against a
        /// reference edge near a chosen corner. Distances go into the bevel offset and angles into
        /// the bevel, with zero miter fields. elevPoly is not read. An empty list is returned when
        /// no reference edge matches.
        /// </summary>
        public List<CutDTO> GetAdjustedRipCuts(MemberDTO memberDTO, Polygon2D elevPoly, Polygon2D botPoly)
        {
            var cutList = new List<CutDTO>();

            // The X and Y extents are compared with the thickness to find which direction runs
            // across the member.
            var planXExtent = botPoly.Max(p => p.X) - botPoly.Min(p => p.X);

            Point2D cornerPt;
            LineSeg2D refSeg;
            var planYExtent = botPoly.Max(p => p.Y) - botPoly.Min(p => p.Y);

            // When the Y extent equals the thickness, the corner is the left-most point and the
            // reference is the horizontal edge at minimum Y.
            if (Tolerance.IsNearEqual(botPoly.Max(p => p.Y) - botPoly.Min(p => p.Y), memberDTO.Thickness, Tolerance.Distance))
            {
                cornerPt = botPoly.OrderBy(p => p.X).First();
                var leftPointY = botPoly.Min(p => p.Y);
                refSeg =
                    botPoly.ClosedSegments
                           .FirstOrDefault(s =>
                                               Tolerance.IsNearEqual(s.Start.Y, s.End.Y,
                                                                     Tolerance.Distance) &&
                                               Tolerance.IsNearEqual(s.Start.Y, leftPointY,
                                                                     Tolerance.Distance));
            }
            else if (Tolerance.IsNearEqual(planXExtent, memberDTO.Thickness, Tolerance.Distance))
            {
                // When the X extent equals the thickness, the corner is the point with the largest
                // Y and the reference is a vertical edge at minimum X.
                cornerPt = botPoly.OrderBy(p => p.Y).Last();
                var leftPointX = botPoly.Min(p => p.X);
                refSeg =
                    botPoly.ClosedSegments
                           .FirstOrDefault(s =>
                                               Tolerance.IsNearEqual(s.Direction().X, 0,
                                                                     Tolerance.Distance) &&
                                               Tolerance.IsNearEqual(s.Start.X, leftPointX,
                                                                     Tolerance.Distance));
            }
            else
            {
                // When neither extent matches, the corner is the higher of the left-most and
                // right-most points, and the reference is the first non-horizontal edge that
                // touches the left-most X.
                var orderedPoints = botPoly.OrderBy(p => p.X);
                var leftPoint = orderedPoints.First();
                var rightPoint = orderedPoints.Last();

                //Select on the right most seg vs the up most seg.
                cornerPt = Tolerance.IsGreaterThan(leftPoint.Y, rightPoint.Y, Tolerance.Distance)
                               ? leftPoint
                               : rightPoint;

                refSeg =
                    botPoly.ClosedSegments
                           .FirstOrDefault(s =>
                                               !Tolerance.IsNearEqual(s.Start.Y, s.End.Y,
                                                                      Tolerance.Distance) &&
                                               (Tolerance.IsNearEqual(s.Start.X, leftPoint.X,
                                                                      Tolerance.Distance) ||
                                                Tolerance.IsNearEqual(s.End.X, leftPoint.X,
                                                                      Tolerance.Distance)));
            }

            // Without a reference edge no offsets or angles can be measured.
            if (refSeg == null)
                return cutList;

            var refLine = new Line(refSeg.point1, refSeg.point2);
            var refAngle = refSeg.Angle();

            // get projected point on refSegment from the corner point.
            var projectedCornerPt = refLine.ProjectPoint(cornerPt).Value;

            for (var i = 0; i < botPoly.ClosedSegments.Count(); i++)
            {
                var seg = botPoly.ClosedSegments[i];
                var segAngle = seg.Angle();

                // A segment parallel to the reference has no single intersection with it and
                // carries no angle.
                if (Tolerance.IsNearEqual(refAngle, segAngle, Tolerance.Angle))
                    continue;

                var segLine = new Line(seg.point1, seg.point2);
                var isectPt = refLine.IntersectLines(segLine);

                if (!isectPt.HasValue)
                    continue;

                var projStartPt = refLine.ProjectPoint(seg.Start);
                var projEndPt = refLine.ProjectPoint(seg.End);

                // Takes the angle of the segment's projection onto the reference, directed away
                // from the intersection point; the next step directs the segment the same way, so
                // both angles start at the shared point.
                var projMidPt = (Point2DUtils.AreEqual(projStartPt.Value, isectPt.Value)
                                     ? new LineSeg2D(projStartPt.Value, projEndPt.Value)
                                     : new LineSeg2D(projEndPt.Value, projStartPt.Value)).Angle();

                segAngle =
                    Point2DUtils.AreEqual(seg.Start, isectPt.Value)
                        ? seg.Angle()
                        : new LineSeg2D(seg.End, seg.Start).Angle();

                // The bevel is the projected direction minus the absolute segment angle, carrying
                // the sign of the segment angle; a near-zero segment angle counts as positive.
                var signedAngle = (Tolerance.IsNearZero(segAngle, Tolerance.Angle) ? 1 : Math.Sign(segAngle)) *
                                  (projMidPt - Math.Abs(segAngle));

                var diffAngle = Math.Abs(signedAngle);

                // Differences of 0, pi or pi/2 mean a square or parallel edge, which adds no cut.
                if (Tolerance.IsNearZero(diffAngle, Tolerance.Angle) ||
                    Tolerance.IsNearEqual(diffAngle, (float)Math.PI, Tolerance.Angle) ||
                    Tolerance.IsNearEqual(diffAngle, FloatConstants.PiOver2, Tolerance.Angle))
                {
                    continue;
                }

                // Offset of this cut along the reference from the corner's projection; values
                // inside the distance tolerance are forced to exactly 0.
                var distFromCornerToPntOnRefLine = Point2DUtils.DistanceTo(projectedCornerPt, isectPt.Value);
                distFromCornerToPntOnRefLine = Tolerance.IsNearZero(distFromCornerToPntOnRefLine, Tolerance.Distance)
                                                   ? 0f
                                                   : distFromCornerToPntOnRefLine;

                FaceType ripFace;

                // A segment touching the corner projection's coordinate gets Both and any other
                // segment gets Rip; which coordinate is compared follows the same extent test as
                // the corner choice.
                if (Tolerance.IsNearEqual(planYExtent, memberDTO.Thickness, Tolerance.Distance))
                {
                    ripFace = Tolerance.IsNearEqual(projectedCornerPt.X, seg.Start.X, Tolerance.Distance) ||
                              Tolerance.IsNearEqual(projectedCornerPt.X, seg.End.X, Tolerance.Distance)
                                  ? FaceType.Both
                                  : FaceType.Rip;
                }
                else if (Tolerance.IsNearEqual(planXExtent, memberDTO.Thickness, Tolerance.Distance))
                {
                    ripFace = Tolerance.IsNearEqual(projectedCornerPt.Y, seg.Start.Y, Tolerance.Distance) ||
                              Tolerance.IsNearEqual(projectedCornerPt.Y, seg.End.Y, Tolerance.Distance)
                                  ? FaceType.Both
                                  : FaceType.Rip;
                }
                else
                {
                    // In the general case, the segment's lower and higher X are compared with the
                    // corner's X.
                    var leftPointX = Tolerance.IsLessThan(seg.Start.X, seg.End.X, Tolerance.Distance)
                                         ? seg.Start.X
                                         : seg.End.X;
                    var rightPointX = Tolerance.IsGreaterThan(seg.Start.X, seg.End.X, Tolerance.Distance)
                                          ? seg.Start.X
                                          : seg.End.X;
                    ripFace = Tolerance.IsNearEqual(leftPointX, cornerPt.X, Tolerance.Distance) ||
                              Tolerance.IsNearEqual(rightPointX, cornerPt.X, Tolerance.Distance)
                                  ? FaceType.Both
                                  : FaceType.Rip;
                }

                // Rip cut with zero miter offset and miter; the distance is the bevel offset and
                // signedAngle the bevel.
                cutList.Add(Helper.CreateCutDTO(ripFace, 0, distFromCornerToPntOnRefLine, 0, signedAngle, memberDTO.Length));
            }

            var woodMemberDTO = memberDTO as WoodMemberDTO;

            // Only ripped studs whose cuts are all Both have their bevel offsets re-measured from
            // the opposite side of the full width.
            if ((woodMemberDTO != null) && (woodMemberDTO.EntityMemberType == "RippedStud"))
            {
                // All is also true for an empty list, which leaves nothing to change.
                if (cutList.All(c => c.CutEnd == FaceType.Both))
                {
                    var cutFaceMember = woodMemberDTO;

                    // The new offset is Width minus (extent minus offset). It uses the X extent
                    // when the thickness matches the Y extent, and the Y extent otherwise.
                    // Example: Width 3.5, extent 3.0 and offset 1.0 give 1.5.
                    if (Tolerance.IsNearEqual(cutFaceMember.Thickness, planYExtent, Tolerance.Distance))
                    {
                        cutList.ForEach(c => c.BevelOffset = woodMemberDTO.Width - (planXExtent - c.BevelOffset));
                    }
                    else
                    {
                        cutList.ForEach(c => c.BevelOffset = woodMemberDTO.Width - (planYExtent - c.BevelOffset));
                    }
                }
            }

            return cutList;
        }

        /// <summary>
        /// Derives cuts from a single outline; a rectangle yields none. Each non-parallel segment
        /// gives one cut. Its angle is the deviation from perpendicular to the reference edge, and
        /// its offset is the distance from the bounding box's bottom-left corner to where the
        /// segment meets the reference line.
        /// </summary>
        private List<CutDTO> ExtractFromSinglePolygon(int view)
        {
            var cutPlanes = new List<CutDTO>();
            // view is one of the positive view codes, so this guard only filters a zero or
            // negative code.
            if (view > 0)
            {
                var polygon = view == ELEV_VIEW ? _elevPoly : _planPoly;
                // A rectangle has only square ends, so the list stays empty.
                var isSquared = IsRectangular(polygon);
                if (!isSquared)
                {
                    Helper.DebugLog("\tNot Squared");

                    // given the order of the created polygon, the system makes the refernce line
                    // from the last and first points of the polygon.
                    var refSeg =
                        polygon.ClosedSegments.Find(seg => seg.End.Equals(polygon.FirstPoint));
                    // With no edge ending at the first point there is no reference, and no cuts
                    // are produced.
                    if (refSeg == null)
                        return cutPlanes;

                    //rotate the polygon so it is horizontal
                    if (!Tolerance.IsNearZero(refSeg.Angle(), _radianTolerance))
                        polygon.RotatePolygonAboutPoint(polygon.FirstPoint, -refSeg.Angle());

                    // Create a bounding rectangle around the slaped polygon
                    var boundRect = polygon.GetRect2D();
                    // The bottom-left of the rotated bounds is the origin of all offsets; wd is
                    // the extent along the reference and ht the extent across it.
                    var lPt = new Point2D(boundRect.left, boundRect.bottom);
                    var wd = boundRect.right - boundRect.left;
                    var ht = boundRect.top - boundRect.bottom;

                    // if the height is equal, it is a face cut, else if the width is equal, it is an edge cut.
                    var isMembrFace = Tolerance.IsNearEqual(_thickness, ht, _distanceTolerance);

                    // Recollect the refseg from the "squared" polygon, so it refers the the same 
                    // lines as the rest of the polygon, which for the rotation/offset purposes needs to be in initial orientation.
                    refSeg = polygon.ClosedSegments.Find(seg => seg.End.Equals(polygon.FirstPoint));
                    var refLine = new Line(refSeg.point1, refSeg.point2);
                    var faceType = FaceType.Near;

                    // cnt is the 1-based index of the current segment. faceType only moves from
                    // Near to Far during the loop, so segments before the switch give Near cuts
                    // and all later ones give Far cuts.
                    var cnt = 0;
                    foreach (var samplSeg in polygon.ClosedSegments)
                    {
                        cnt++;
                        // A triangle switches to Far from its second segment. A truss
                        // quadrilateral switches from its third segment, or from its second when
                        // its first segment is longer than its third.
                        if ((polygon.Count == 3 && cnt > 1)
                            // assume trusses can have a Far face cut in divided polys.
                            || (_isTrussMember && polygon.Count == 4 && (cnt > 2 || (cnt == 2 && polygon.ClosedSegments[0].Length>polygon.ClosedSegments[2].Length))))
                        {
                            faceType = FaceType.Far;
                        }

                        var diff = Math.Abs(samplSeg.Angle() - refSeg.Angle());

                        // A segment parallel or anti-parallel to the reference, including the
                        // reference itself, adds no cut but marks the switch to the Far end.
                        if (Tolerance.IsNearZero(diff, _radianTolerance) ||
                            Tolerance.IsNearEqual(diff, Math.PI, _radianTolerance))
                        {
                            faceType = FaceType.Far;
                            continue;
                        }

                        // Deviation from a square cut: pi/2 minus the angle between the reference
                        // and the segment. Example: a segment at 60 degrees to the horizontal
                        // reference gives 30 degrees, about 0.524 radians.
                        var diffMitr = Math.Abs(FloatConstants.PiOver2 - Math.Abs(refSeg.Angle() - samplSeg.Angle()));

                        var sampLine = new Line(samplSeg.point1, samplSeg.point2);
                        // Parallel segments were skipped above, so the two lines are expected to
                        // intersect here.
                        var isectPt = refLine.IntersectLines(sampLine).Value;

                        // Offset of the cut along the reference, measured from the bounding-box
                        // origin.
                        var diffBvlFromOrigin = Point2DUtils.DistanceTo(lPt, isectPt);

                        // On the Near side, these two distances to the first point decide whether
                        // the offset or the angle is negated.
                        var diffBvlVertToPnt = Point2DUtils.DistanceTo(lPt, refSeg.End);
                        var diffMitrMidPntToPnt = Point2DUtils.DistanceTo(isectPt, refSeg.End);

                        if (faceType == FaceType.Far)
                        {
                            // On the Far end the angle is negated when the intersection lies at or
                            // beyond the bounding width.
                            diffMitr = (Tolerance.IsNearEqual(diffBvlFromOrigin, wd, _distanceTolerance) ||
                                        diffBvlFromOrigin > wd)
                                           ? -diffMitr
                                           : diffMitr;
                        }
                        // Make the difbVltoOrigin distance relative to wthther is the left of the right side
                        //   by Multiply by -1 if negative.
                        // Make the diffMitr angle minus for the same directional reason.
                        else
                        {
                            // Example: if the bottom-left corner is 0 from the first point and the
                            // intersection is 2 from it, the offset becomes negative and the angle
                            // keeps its sign; if the distances were reversed, the angle would be
                            // negated instead.
                            if (Tolerance.IsNearEqual(diffBvlVertToPnt, diffMitrMidPntToPnt, _distanceTolerance) ||
                                diffBvlVertToPnt < diffMitrMidPntToPnt)
                            {
                                diffBvlFromOrigin *= -1;
                            }
                            else
                                diffMitr = -diffMitr;
                        }

                        // Just in case it is zero, so many not to do have -0 and make the offset dirction confusable.
                        if (Tolerance.IsNearZero(diffMitr, Tolerance.Angle))
                            diffMitr = 0;
                        else if (Tolerance.IsNearEqual(diffMitr, Math.PI / 2f, Tolerance.Angle))
                            // this because the diff is calculated as a radian
                            diffMitr = FloatConstants.PiOver2;

                        // Face cuts put the angle and offset into the bevel fields and edge cuts
                        // into the miter fields; the other pair stays zero.
                        var bvlNum = isMembrFace ? diffMitr : 0;
                        var mtrNum = isMembrFace ? 0 : diffMitr;

                        var botBevlOfset = isMembrFace ? diffBvlFromOrigin : 0;
                        var botMtrOfset = isMembrFace ? 0 : diffBvlFromOrigin;

                        // thickness of piece works for trusses, but not for extracting from a single polygon
                        // as is the case with trimmers and other just bent pieces.  In this case
                        // having a third of a truss web, a third of a trimmer and just 45 a degree peice
                        // all can share this code.  Having the square end at Zero should provide the reference we need.
                        // Assume trusses can have both cuts.

                        if (faceType == FaceType.Far)
                        {
                            // A Far cut whose offset lies within a sixteenth of an inch of zero is
                            // placed at the member length instead.
                            if (Tolerance.IsNearZero(botMtrOfset, Tolerance.SixteenthInch))
                                botMtrOfset = _length;

                            if (Tolerance.IsNearZero(botBevlOfset, Tolerance.SixteenthInch))
                                botBevlOfset = _length;
                        }

                        // The argument order matches its use elsewhere: face, miter offset, bevel
                        // offset, miter, bevel, length.
                        cutPlanes.Add(Helper.CreateCutDTO(faceType, botMtrOfset, botBevlOfset, mtrNum, bvlNum, _length));
                    }
                }
            }

            foreach (var cut in cutPlanes)
            {
                Helper.DebugLog("\tsingle:  " + CutDTOToString(cut));
            }

            return cutPlanes;
        }

        /// <summary>
        /// Tests in order: plan rectangular gives elevation cuts; elevation Y extent equal to the
        /// length gives ripped-stud cuts plus elevation cuts; elevation rectangular gives plan
        /// cuts; otherwise the cuts of both views are merged. When several conditions hold, the
        /// earliest one wins.
        /// </summary>
        private IEnumerable<CutDTO> ExtractBothViewsPoly()
        {
            var cutPlanes = new List<CutDTO>();

            // Case 1.
            // Check if Plan View is squared, then the elevation view holds the cuts.
            if (IsRectangular(_planPoly))
            {
                var view = ELEV_VIEW;

                //Process the elevation poly
                cutPlanes.AddRange(ExtractFromSinglePolygon(view));
            }

            //Special Case, where plan is not square, the elev view shows the ripped off stud
            else if (Tolerance.IsNearEqual(_elevPoly.Max(p => p.Y) - _elevPoly.Min(p => p.Y), _length,
                                           Tolerance.SixteenthInch))
            {
                // Ripped-stud cuts from the plan come first in the result, followed by the
                // elevation's own cuts.
                var ripped = ExtractRippedStudCuts();
                cutPlanes.AddRange(ripped);
                cutPlanes.AddRange(ExtractFromSinglePolygon(ELEV_VIEW));
                return cutPlanes;
            }

            // Case 2.
            // Check if Elev View is squared, then the plan view holds the cuts.
            else if (IsRectangular(_elevPoly))
            {
                var view = PLAN_VIEW;

                //Process the plan poly
                cutPlanes.AddRange(ExtractFromSinglePolygon(view));
            }

            // Case 3.
            // Both Plan and Elevation views are not squared, so there must be 
            // Compound Cuts.  It is necessary to go to both sides.

            // Process the plan and elevation polygons for their "Non-Square" Cuts.
            else
            {
                //Elevation  Polygon
                var elePolyCuts = ExtractFromSinglePolygon(ELEV_VIEW);

                //Plan Polygon
                var planPolyCuts = ExtractFromSinglePolygon(PLAN_VIEW);

                // Given the extracted cuts, they should be a cross combination 
                //   of the extracted cut lists.
                if (elePolyCuts.Count == planPolyCuts.Count)
                {
                    for (var i = 0; i < planPolyCuts.Count; i++)
                    {
                        // The merged cut always takes its face type from the plan cut.
                        var faceType = planPolyCuts[i].CutEnd;

                        var planIsSquared = CutDTOIsQuareCut(planPolyCuts[i]);
                        var elevIsSquared = CutDTOIsQuareCut(elePolyCuts[i]);

                        Helper.DebugLog($"\tplan cut:{planIsSquared},  {CutDTOToString(planPolyCuts[i])}");
                        Helper.DebugLog($"\telev cut:{elevIsSquared},  {CutDTOToString(elePolyCuts[i])}");

                        var bvlSrc = planPolyCuts[i];
                        var mtrSrc = elePolyCuts[i];
                        // With both cuts angled, each angle and its offset are taken from the plan
                        // cut when its value there is non-zero, and otherwise from the elevation
                        // cut.
                        if (!planIsSquared && !elevIsSquared)
                        {
                            Helper.DebugLog("\tTrue compound");
                            bvlSrc = !Tolerance.IsNearZero(planPolyCuts[i].Bevel) ? planPolyCuts[i] : elePolyCuts[i];
                            mtrSrc = !Tolerance.IsNearZero(planPolyCuts[i].Miter) ? planPolyCuts[i] : elePolyCuts[i];
                        }
                        else if (planIsSquared) // a bvevel is preferred to a miter, so...
                        {
                            Helper.DebugLog("\tPlanCut:Square");

                            // With the plan cut square, the elevation supplies the miter if it has
                            // one; otherwise its bevel is used. When both cuts are square this
                            // branch runs and the merged cut stays square.
                            if (!Tolerance.IsNearZero(elePolyCuts[i].Miter))
                            {
                                mtrSrc = elePolyCuts[i];
                                bvlSrc = planPolyCuts[i];
                            }
                            else
                            {
                                mtrSrc = planPolyCuts[i];
                                bvlSrc = elePolyCuts[i];
                            }
                        }
                        else if (elevIsSquared)
                        {
                            Helper.DebugLog("\tElevCut:Square");
                            // Same choice as the square-plan branch, with the two views swapped.
                            if (!Tolerance.IsNearZero(planPolyCuts[i].Miter))
                            {
                                mtrSrc = planPolyCuts[i];
                                bvlSrc = elePolyCuts[i];
                            }
                            else
                            {
                                mtrSrc = elePolyCuts[i];
                                bvlSrc = planPolyCuts[i];
                            }
                        }

                        // The miter offset and miter come from mtrSrc, and the bevel offset and
                        // bevel from bvlSrc.
                        cutPlanes.Add(Helper.CreateCutDTO(faceType, mtrSrc.MiterOffset, bvlSrc.BevelOffset, mtrSrc.Miter,
                                                          bvlSrc.Bevel, _length));
                    }
                }
            }

            return cutPlanes;
        }

        private bool CutDTOIsQuareCut(CutDTO cut)
        {
            // Square means both angles are near zero under the library's default tolerance.
            return Tolerance.IsNearZero(cut.Bevel) && Tolerance.IsNearZero(cut.Miter);
        }

        private string CutDTOToString(CutDTO cut)
        {
            return $"faceType:{cut.CutEnd}, miterOffset: {cut.MiterOffset},miter: {cut.Miter}, bevelOffset: {cut.BevelOffset},  bevel: {cut.Bevel}";
        }

        /// <summary>
        /// Rip cuts for a ripped stud, read from the plan outline. The corner and reference edge
        /// are chosen as in GetAdjustedRipCuts, but mostly with a sixteenth-inch tolerance. Each
        /// segment that is neither parallel nor perpendicular to the reference gives one cut, with
        /// its distance as the bevel offset and the raw angle difference as the bevel.
        /// </summary>
        private IEnumerable<CutDTO> ExtractRippedStudCuts()
        {
            // This is for the case where the plan view is 2d, with no slope
            // and the elevation has the slope.
            // We want to take the corner as a reference and put a mitter cut.
            var cutList = new List<CutDTO>();
            Point2D cornerPt;
            LineSeg2D refSeg;
            var planXExtent = _planPoly.Max(p => p.X) - _planPoly.Min(p => p.X);
            var planYExtent = _planPoly.Max(p => p.Y) - _planPoly.Min(p => p.Y);
            // Y extent equal to the thickness: the corner is the left-most point and the reference
            // is the horizontal edge at minimum Y.
            if (Tolerance.IsNearEqual(planYExtent, _thickness, Tolerance.SixteenthInch))
            {
                cornerPt = _planPoly.OrderBy(pt => pt.X).First();
                var xRefPoint = _planPoly.Min(p => p.Y);
                refSeg =
                    _planPoly.ClosedSegments
                             .FirstOrDefault(sg => Tolerance.IsNearEqual(sg.Start.Y, sg.End.Y,
                                                                         Tolerance.SixteenthInch) &&
                                                   Tolerance.IsNearEqual(sg.Start.Y, xRefPoint,
                                                                         Tolerance.SixteenthInch));
            }
            else if (Tolerance.IsNearEqual(planXExtent, _thickness))
            {
                // X extent equal to the thickness, under the default tolerance: the corner is the
                // highest point and the reference is the first non-horizontal edge touching
                // minimum X.
                cornerPt = _planPoly.OrderBy(p => p.Y).Last();
                var yRefPoint = _planPoly.Min(p => p.X);
                refSeg =
                    _planPoly.ClosedSegments
                             .FirstOrDefault(sg => !Tolerance.IsNearEqual(sg.Start.Y, sg.End.Y) &&
                                                   (Tolerance.IsNearEqual(sg.Start.X, yRefPoint,
                                                                          Tolerance.SixteenthInch) ||
                                                    Tolerance.IsNearEqual(sg.End.X, yRefPoint,
                                                                          Tolerance.SixteenthInch)));
            }
            else
            {
                var orderedPoints = _planPoly.OrderBy(p => p.X);
                var leftPt = orderedPoints.First();
                var rightPt = orderedPoints.Last();

                // A tie in Y picks the right-most point.
                cornerPt = leftPt.Y > rightPt.Y ? leftPt : rightPt;

                refSeg =
                    _planPoly.ClosedSegments
                             .FirstOrDefault(sg => !Tolerance.IsNearEqual(sg.Start.Y, sg.End.Y,
                                                                          Tolerance.SixteenthInch) &&
                                                   (Tolerance.IsNearEqual(sg.Start.X, leftPt.X,
                                                                          Tolerance.SixteenthInch) ||
                                                    Tolerance.IsNearEqual(sg.End.X, leftPt.X,
                                                                          Tolerance.SixteenthInch)));
            }

            if (refSeg != null)
            {
                var refLine = new Line(refSeg.point1, refSeg.point2);

                // get projected point on refSegment from the corner point.
                var projectedCornerPt = refLine.ProjectPoint(cornerPt).Value;

                foreach (var seg in _planPoly.ClosedSegments)
                {
                    // The angle is the raw difference rather than the signed projection used in
                    // GetAdjustedRipCuts, so its sign follows the order of the two stored angles.
                    var diff = refSeg.Angle() - seg.Angle();

                    // Skipping parallel and perpendicular segments also means the intersection
                    // taken below exists.
                    if (Tolerance.IsNearZero(Math.Abs(diff), _radianTolerance) ||
                        Tolerance.IsNearEqual(Math.Abs(diff), Math.PI, _radianTolerance) ||
                        Tolerance.IsNearEqual(Math.Abs(diff), Math.PI / 2d, _radianTolerance))
                        continue;

                    // find the intersection of the refLine and the that are point
                    var segLine = new Line(seg.point1, seg.point2);
                    var isectPt = refLine.IntersectLines(segLine).Value;

                    // Distances within 0.001 of zero are stored as 0.
                    var dist = AdjustTolerancedZeros(Point2DUtils.DistanceTo(projectedCornerPt, isectPt));

                    // now find face cut type
                    FaceType cutType;
                    // The face-type tests check the X extent first, the reverse of the corner
                    // choice above; a segment touching the corner projection's coordinate gets
                    // Both and any other gets Rip.
                    if (Tolerance.IsNearEqual(planXExtent, _thickness, Tolerance.SixteenthInch))
                    {
                        cutType = !Tolerance.IsNearEqual(projectedCornerPt.Y, seg.Start.Y, Tolerance.SixteenthInch) &&
                                  !Tolerance.IsNearEqual(projectedCornerPt.Y, seg.End.Y, Tolerance.SixteenthInch)
                                      ? FaceType.Rip
                                      : FaceType.Both;
                    }
                    else if (Tolerance.IsNearEqual(planYExtent, _thickness, Tolerance.SixteenthInch))
                    {
                        cutType = !Tolerance.IsNearEqual(projectedCornerPt.X, seg.Start.X, Tolerance.SixteenthInch) &&
                                  !Tolerance.IsNearEqual(projectedCornerPt.X, seg.End.X, Tolerance.SixteenthInch)
                                      ? FaceType.Rip
                                      : FaceType.Both;
                    }
                    else
                    {
                        var leftPointX = seg.Start.X < seg.End.X ? seg.Start.X : seg.End.X;
                        var rightPointX = seg.Start.X > seg.End.X ? seg.Start.X : seg.End.X;
                        cutType = Tolerance.IsNearEqual(leftPointX, cornerPt.X, Tolerance.SixteenthInch) ||
                                  Tolerance.IsNearEqual(rightPointX, cornerPt.X, Tolerance.SixteenthInch)
                                      ? FaceType.Both
                                      : FaceType.Rip;
                    }

                    // Zero miter fields; the distance and angle go into the bevel fields.
                    cutList.Add(Helper.CreateCutDTO(cutType, 0, dist, 0, diff, _length));
                }
            }

            return cutList;
        }

        private float AdjustTolerancedZeros(float value)
        {
            // Uses the radian tolerance, so any value within 0.001 of zero, angle or distance,
            // becomes exactly 0.
            if (Tolerance.IsNearZero(value, _radianTolerance))
                return 0;
            return value;
        }

        // Test for near equal to Pi/2 
        // or it is a square or rectangle, which can be treated as a single member cuts
        private bool IsRectangular(Polygon2D polygon)
        {
            // Only four-segment outlines can pass; any other count returns false.
            if (polygon.ClosedSegments.Count != 4)
                return false;

            // Only the three consecutive pairs 0-1, 1-2 and 2-3 are tested, and each must differ
            // in angle by pi/2 within 0.001 radians; the closing pair 3-0 is not checked.
            var iter = polygon.ClosedSegments.Count - 1;
            for (var i = 0; i < iter; i++)
            {
                var segA = polygon.ClosedSegments[i];
                var segB = polygon.ClosedSegments[i + 1];
                if (!Tolerance.IsNearEqual(Math.Abs(segA.Angle() - segB.Angle()), Math.PI / 2d, _radianTolerance))
                    return false;
            }

            return true;
        }
    }
}
