/*
 * Merges nailing lines that meet end to end, or that share one manual region and member, into
 * fewer lines. Temporary sheathing nailers are dropped first, and the rest go into a working list.
 * Each pass takes the head of the list and scans the others for a partner that
 * ShouldCombineNailingLines accepts. A pair in the same manual region and member is merged by
 * clipping the region to the member. Any other pair is merged by joining the center lines and
 * rebuilding a four-sided support region. The merged line replaces both at the head and is tried
 * again; a head with no partner moves to the final list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Materials;

namespace Daldaren.Entity
{
    public static class NailingLineCombinationUtility
    {
        public static NailingLineCollection GetCombinedNailingLines(NailingLineCollection nailingLines)
        {
            // Works on a new List so that filtering and the removals below do not change the
            // caller's collection.
            var allNailingLines = nailingLines.ToList();
            FilterNailingLines(allNailingLines);

            // Empty case
            if (!allNailingLines.Any())
            {
                // Needed because the loop below reads allNailingLines[0] on its first pass.
                return new NailingLineCollection();
            }

            // Because the desired result of this method is to reduce the number of nailing lines in the input collection we need to be
            // careful which properties need to match.
            var finalNailingLines = new List<NailingLine>();
            // Each pass shrinks the working list by one: a merge removes two lines and inserts
            // one, and an unmatched head is moved out. So the loop always ends.
            var completedCombining = false;

            while (!completedCombining)
            {
                var combinationFound = false;
                // Because a merged line is put back at index 0, the next pass retries it against
                // the remaining lines, so chains such as A+B then (A+B)+C merge into one.
                var nailingLine = allNailingLines[0];
                for (var otherLineIndex = 1; otherLineIndex < allNailingLines.Count; otherLineIndex++)
                {
                    var otherNailingLine = allNailingLines[otherLineIndex];
                    if (ShouldCombineNailingLines(nailingLine, otherNailingLine))
                    {
                        NailingLine combinedNailingLine = null;
                        // When the pair shares a manual region and member but clipping fails, this
                        // candidate is skipped and the scan moves on to the next one. The two-line
                        // merge is not tried for it.
                        if (ShouldHaveSingleNailingLineWithinMember(nailingLine, otherNailingLine) &&
                            !HandleSingleCombinedNailingLineWithinMember(nailingLine, out combinedNailingLine))
                        {
                            continue;
                        }
                        // combinedNailingLine is non-null only if the single-member clip
                        // succeeded, so the two-line merge runs only for pairs that did not take
                        // the single-member path.
                        if (combinedNailingLine != null || HandleCombinationOfTwoNailingLines(nailingLine, otherNailingLine, out combinedNailingLine))
                        {
                            UpdateCombinedNailingLine(nailingLine, otherNailingLine, combinedNailingLine);
                            // Both originals are removed before the merged line is inserted, so
                            // neither can be matched again.
                            allNailingLines.Remove(nailingLine);
                            allNailingLines.Remove(otherNailingLine);
                            allNailingLines.Insert(0, combinedNailingLine);
                            combinationFound = true;
                            break;
                        }
                    }
                }
                // No line in the list can merge with the head, so the head is final.
                if (!combinationFound)
                {
                    // None of the remaining nailing lines can be combined, therefore, they are in their finalized state.
                    finalNailingLines.Add(allNailingLines[0]);
                    allNailingLines.RemoveAt(0);
                    if (!allNailingLines.Any())
                    {
                        completedCombining = true;
                    }
                }
            }

            // The result holds only final lines: merged lines plus any line that never found a
            // partner.
            var nailingLineCollection = new NailingLineCollection();
            nailingLineCollection.AddRange(finalNailingLines);

            return nailingLineCollection;
        }

        /// <summary>
        /// Builds the merged line from the first line alone: its center line, copied properties,
        /// manual region and member. The support region is the manual region clipped to the member
        /// polygon. The second line contributes nothing here except having passed the matching
        /// checks.
        /// </summary>
        private static bool HandleSingleCombinedNailingLineWithinMember(NailingLine nailingLine, out NailingLine combinedNailingLine)
        {
            var clippedPolygons = PolygonN.GenericClip(nailingLine.ManualRegionPolygon, nailingLine.MemberPolygon);
            // Zero pieces (no overlap) or several pieces cannot form one support region, so the
            // merge is refused.
            if (clippedPolygons.Count != 1)
            {
                combinedNailingLine = null;
                return false;
            }

            var combinedNailingSupportRegion = (clippedPolygons[0] as PolygonN).CleanUp(Units.ToleranceDistance);
            // The cleaned region must keep more than three points, so a triangle is refused here
            // as well as anything smaller.
            if (combinedNailingSupportRegion.NumPoints > 3)
            {
                var combinedProperties = new NailingLineProperties(nailingLine.Properties);
                combinedNailingLine = new NailingLine(
                    nailingLine.CenterLine, combinedNailingSupportRegion, combinedProperties, false,
                    NailingLineRegionType.ManualRegion, nailingLine.ManualRegionPolygon,
                    nailingLine.MemberPolygon, nailingLine.MemberType);
                // Reapplies the direction held in the copied properties to the new line.
                combinedNailingLine.UpdateNailingLineDirection(combinedNailingLine.Properties.NailingLineDirection);
            }
            else
            {
                // A combined nailing line could not be made,since the support polygon of the other
                // nailing line would have very few points after being clipped
                combinedNailingLine = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Joins two end-to-end lines. The center line is the first segment extended by UnionLine
        /// with the second, and the support region is rebuilt over that whole span.
        /// </summary>
        private static bool HandleCombinationOfTwoNailingLines(NailingLine nailingLine,
                                                               NailingLine otherNailingLine,
                                                               out NailingLine combinedNailingLine)
        {
            var combinedNailingLineSeg = new LineSeg(nailingLine.CenterLine);
            combinedNailingLineSeg.UnionLine(otherNailingLine.CenterLine);

            PolygonN combinedNailingSupportRegion = null;
            if (!CombineNailingSupportPolygons(nailingLine.NailingSupportRegionInWallDirection, 
                                               otherNailingLine.NailingSupportRegionInWallDirection,
                                               combinedNailingLineSeg, out combinedNailingSupportRegion))
            {
                // A combined nailing line could not be made
                combinedNailingLine = null;
                return false;
            }

            var combinedProperties = new NailingLineProperties(nailingLine.Properties);
            var combinedRegionType = nailingLine.NailingLineRegionType;
            // Properties and region type come from the first line, unless it is SingleMember. Then
            // they come from the second line. For example, a SingleMember line merged with a
            // ManualRegion line takes the ManualRegion settings.
            if (nailingLine.NailingLineRegionType == NailingLineRegionType.SingleMember)
            {
                combinedProperties = new NailingLineProperties(otherNailingLine.Properties);
                combinedRegionType = otherNailingLine.NailingLineRegionType;
            }

            PolygonN combinedManualRegionPolygon = null;
            // The manual region polygon is kept only when both lines lie in the same manual
            // region; otherwise the merged line has none.
            if (IsWithinSameManualRegion(nailingLine, otherNailingLine))
            {
                combinedManualRegionPolygon = nailingLine.ManualRegionPolygon;
            }

            // The merged support region is also passed as the member polygon, and the member type
            // is set to WoodWall whatever the inputs were.
            combinedNailingLine = new NailingLine(
                combinedNailingLineSeg, combinedNailingSupportRegion,
                combinedProperties, false, combinedRegionType,
                combinedManualRegionPolygon, combinedNailingSupportRegion, MemberType.WoodWall);

            return true;
        }

        /// <summary>
        /// The merged line is marked StaggerSeamLine if either input was. Only the first line's
        /// mirror line is carried over. Rows are rebuilt from the desired row count of the merged
        /// properties.
        /// </summary>
        private static void UpdateCombinedNailingLine(NailingLine nailingLine, NailingLine otherNailingLine, NailingLine combinedNailingLine)
        {
            if (nailingLine.StaggerSeamLine || otherNailingLine.StaggerSeamLine)
            {
                combinedNailingLine.StaggerSeamLine = true;
            }

            LineEq mirrorLine;
            if (nailingLine.MirrorPolygons(out mirrorLine))
            {
                combinedNailingLine.SetPolygonMirrorLine(mirrorLine);
            }
            combinedNailingLine.SetRows(combinedNailingLine.Properties.DesiredRowCount);
        }

        private static void FilterNailingLines(List<NailingLine> allNailingLines)
        {
            // Walks backwards so RemoveAt does not shift elements that have not been checked yet.
            for (int i = allNailingLines.Count - 1; i >= 0; i--)
            {
                if (allNailingLines[i].IsTemporarySheathingNailer)
                {
                    // We do not want to handle any temporary nailing lines
                    allNailingLines.RemoveAt(i);
                    continue;
                }
            }
        }

        /// <summary>
        /// Builds a quadrilateral support region spanning the whole merged segment. Perpendiculars
        /// are drawn at both ends of the segment. Polygon vertices lying on them are collected, and
        /// the two sides parallel to the segment become the region's long edges.
        /// </summary>
        private static bool CombineNailingSupportPolygons(PolygonN nailingSupportRegion,
                                                          PolygonN otherNailingSupportRegion,
                                                          LineSeg combinedNailingLineSeg,
                                                          out PolygonN combinedNailingSupportRegion)
        {
            // The out value is an empty polygon on every failure path, never null.
            combinedNailingSupportRegion = new PolygonN();
            if (nailingSupportRegion == null || otherNailingSupportRegion == null)
            {
                return false;
            }

            var lineSegEq = new LineEq(combinedNailingLineSeg);
            var endPointOneEq = lineSegEq.Perpendicular(combinedNailingLineSeg[0]);
            var endPointTwoEq = lineSegEq.Perpendicular(combinedNailingLineSeg[1]);
            // The cleaned copies are used only for the point-count check; the vertex search below
            // reads the original points.
            var nailingSupportRegionCleaned = nailingSupportRegion.CleanUp(Units.ToleranceDistance);
            var otherNailingSupportRegionCleaned = otherNailingSupportRegion.CleanUp(Units.ToleranceDistance);
            if (nailingSupportRegionCleaned.NumPoints < 3 || otherNailingSupportRegionCleaned.NumPoints < 3)
            {
                // The polygons are junk, there is no need to continue as we cannot be sure of the intersections 
                return false;
            }

            // Example: lines (0,0)-(2,0) and (2,0)-(5,0), each with a support rectangle from y=-1
            // to y=1. The perpendiculars are x=0 and x=5. Ep1 gets (0,-1) and (0,1), and Ep2 gets
            // (5,-1) and (5,1). The shared corners at x=2 are on neither perpendicular.
            var intersectedPointsEp1 = new List<FPoint>();
            var intersectedPointsEp2 = new List<FPoint>();
            foreach (var point in nailingSupportRegion.Points)
            {
                if (endPointOneEq.IsPointOn(point, Units.ToleranceDistance))
                {
                    intersectedPointsEp1.Add(point);
                }
                if (endPointTwoEq.IsPointOn(point, Units.ToleranceDistance))
                {
                    intersectedPointsEp2.Add(point);
                }
            }
            foreach (var point in otherNailingSupportRegion.Points)
            {
                if (endPointOneEq.IsPointOn(point, Units.ToleranceDistance))
                {
                    intersectedPointsEp1.Add(point);
                }
                if (endPointTwoEq.IsPointOn(point, Units.ToleranceDistance))
                {
                    intersectedPointsEp2.Add(point);
                }
            }

            // Exactly two corners are needed at each end. Any more or fewer means the regions are
            // not aligned strips matching the segment's ends.
            if (intersectedPointsEp1.Count != 2 || intersectedPointsEp2.Count != 2)
            {
                // Things have gone awry, no need to continue
                return false;
            }

            // The first corner at end one is paired with whichever corner at end two makes an edge
            // parallel to the segment. For the example this is (0,-1)-(5,-1) rather than the
            // diagonal (0,-1)-(5,1).
            LineSeg referenceEdge = null;
            var potentialEdgeOne = new LineSeg(intersectedPointsEp1[0], intersectedPointsEp2[0]);
            var potentialEdgeTwo = new LineSeg(intersectedPointsEp1[0], intersectedPointsEp2[1]);
            if (combinedNailingLineSeg.IsParallel(potentialEdgeOne))
            {
                referenceEdge = potentialEdgeOne;
            }
            else if (combinedNailingLineSeg.IsParallel(potentialEdgeTwo))
            {
                referenceEdge = potentialEdgeTwo;
            }

            LineSeg parallelEdge = null;
            // The same pairing is used for the second corner at end one, giving the opposite long
            // edge, such as (0,1)-(5,1).
            potentialEdgeOne = new LineSeg(intersectedPointsEp1[1], intersectedPointsEp2[0]);
            potentialEdgeTwo = new LineSeg(intersectedPointsEp1[1], intersectedPointsEp2[1]);
            if (combinedNailingLineSeg.IsParallel(potentialEdgeOne))
            {
                parallelEdge = potentialEdgeOne;
            }
            else if (combinedNailingLineSeg.IsParallel(potentialEdgeTwo))
            {
                parallelEdge = potentialEdgeTwo;
            }

            if (referenceEdge == null || parallelEdge == null)
            {
                // Things are amiss, the edges do not make sense
                return false;
            }

            // Both edges are given the same direction, so the order ref[0], ref[1], par[1], par[0]
            // traces the boundary without crossing itself.
            referenceEdge.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            parallelEdge.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            combinedNailingSupportRegion = new PolygonN();
            combinedNailingSupportRegion.AddPoint(referenceEdge[0]);
            combinedNailingSupportRegion.AddPoint(referenceEdge[1]);
            combinedNailingSupportRegion.AddPoint(parallelEdge[1]);
            combinedNailingSupportRegion.AddPoint(parallelEdge[0]);
            combinedNailingSupportRegion = combinedNailingSupportRegion.CleanUp(Units.ToleranceDistance);
            // Cleaning can merge near-coincident corners. Fewer than three left means the region
            // has collapsed.
            if (combinedNailingSupportRegion.NumPoints < 3)
            {
                // This wasn't too successful
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two lines match if they share a manual region and member. Otherwise their properties
        /// must match and they must be parallel and meet end to end. Overlapping lines, or lines
        /// meeting start to start, are not merged.
        /// </summary>
        private static bool ShouldCombineNailingLines(NailingLine nailingLine, NailingLine otherNailingLine)
        {
            if (ShouldHaveSingleNailingLineWithinMember(nailingLine, otherNailingLine))
            {
                return true;
            }

            // If neither line is SingleMember, every fastening setting and the stagger flag must
            // match. If either is SingleMember, only the maximum nail spacing is compared.
            if (nailingLine.NailingLineRegionType != NailingLineRegionType.SingleMember &&
                otherNailingLine.NailingLineRegionType != NailingLineRegionType.SingleMember)
            {
                if (!nailingLine.Properties.MaxNailSpacing.IsEqual(otherNailingLine.Properties.MaxNailSpacing, Units.ToleranceDistance) ||
                    nailingLine.Properties.DesiredRowCount != otherNailingLine.Properties.DesiredRowCount ||
                    !nailingLine.Properties.RowSpacing.IsEqual(otherNailingLine.Properties.RowSpacing, Units.ToleranceDistance) ||
                    nailingLine.Properties.StaggerRows != otherNailingLine.Properties.StaggerRows ||
                    !nailingLine.Properties.FastenerEndGap.IsEqual(otherNailingLine.Properties.FastenerEndGap, Units.ToleranceDistance) ||
                    nailingLine.StaggerSeamLine != otherNailingLine.StaggerSeamLine ||
                    !nailingLine.Properties.FastenerMaterial.SameContents(otherNailingLine.Properties.FastenerMaterial))
                {
                    return false;
                }
            }
            else
            {
                if (!nailingLine.Properties.MaxNailSpacing.IsEqual(otherNailingLine.Properties.MaxNailSpacing, Units.ToleranceDistance))
                {
                    return false;
                }
            }

            // Both center lines are oriented the same way first, so an end-to-end join can only be
            // end-to-start. For example, A (0,0)-(2,0) and B (2,0)-(5,0) match because A[1] equals
            // B[0].
            nailingLine.CenterLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            otherNailingLine.CenterLine.SetDirection(LineSeg.Direction.LeftBelowToRightAbove);
            if (nailingLine.CenterLine.IsParallel(otherNailingLine.CenterLine, Units.ToleranceAngle))
            {
                // At least one end point must be common among the two nailing lines
                if (nailingLine.CenterLine[0].Equal(otherNailingLine.CenterLine[1], Units.ToleranceDistance) ||
                    nailingLine.CenterLine[1].Equal(otherNailingLine.CenterLine[0],
                                                    Units.ToleranceDistance))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for two lines in the same manual region whose member polygons are equal within
        /// tolerance. Stagger seam lines, their partners and cloned truss members are excluded
        /// first.
        /// </summary>
        private static bool ShouldHaveSingleNailingLineWithinMember(NailingLine nailingLine, NailingLine otherNailingLine)
        {
            if (nailingLine.StaggerSeamLine || otherNailingLine.StaggerSeamLine ||
                nailingLine.IsPartnerOfStaggeredSeamLine || otherNailingLine.IsPartnerOfStaggeredSeamLine)
            {
                // If this is a staggered seam line we cannot combine the nails at all since they're opposite of each other in the middle of the member
                return false;
            }
            if (nailingLine.MemberType == MemberType.TrussMemberCloned || otherNailingLine.MemberType == MemberType.TrussMemberCloned)
            {
                // In this case it's a board on blocking. You should never manipulated the fasteners automatically.
                return false;
            }

            if (IsWithinSameManualRegion(nailingLine, otherNailingLine) &&
                nailingLine.MemberPolygon != null && otherNailingLine.MemberPolygon != null &&
                nailingLine.MemberPolygon.Equals(otherNailingLine.MemberPolygon, Units.ToleranceDistance))
            {
                // In this case we want to to use a single nailing line due to fastening properties specified on the hole wall within the member
                return true;
            }

            return false;
        }

        private static bool IsWithinSameManualRegion(NailingLine nailingLine, NailingLine otherNailingLine)
        {
            // Both lines must be ManualRegion with non-null region polygons that are equal within
            // the distance tolerance.
            if (nailingLine.NailingLineRegionType == NailingLineRegionType.ManualRegion &&
                nailingLine.ManualRegionPolygon != null &&
                otherNailingLine.NailingLineRegionType == NailingLineRegionType.ManualRegion &&
                otherNailingLine.ManualRegionPolygon != null &&
                nailingLine.ManualRegionPolygon.Equals(otherNailingLine.ManualRegionPolygon, Units.ToleranceDistance))
            {
                return true;
            }

            return false;
        }
    }
}
