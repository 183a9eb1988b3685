/*
 * Finds where the framing members of a wood wall touch or overlap in elevation and turns each
 * contact into a WoodWallMemberContactArea, and separately finds the two members a stud tie
 * connects. GetMemberContactAreas converts every member's modeled outline into a PolygonN once,
 * compares each unordered pair of members, and sorts each pair into one of four cases: plied
 * duplicates, a parallel trench member, a notched overlap, or outlines that only share edges. The
 * private helpers label polygon sides as Front, Back or Side, choose which overlap sides become
 * contact lines, and compute how far two members share the wall's depth. Contact lines are copied
 * without unit conversion, while depths are converted from internal units to suite units with
 * UnitsFactory.DefaultInstance before they are stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledWall;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.Geometry.Utilities;
using LormeNix.FabricatedItems;
using LormeNix.BuildingCode;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
    /// <summary>
    /// Stateless helpers: every method works only on its arguments and on the default units
    /// factory, so calls need no particular order.
    /// </summary>
    internal static class WoodWall_DesignHelpers
    {
        /// <summary>
        /// Returns an empty list for a null wall; otherwise a pair of members can add zero, one or
        /// several contact areas, appended in the order the pairs and their sides are visited.
        /// </summary>
        internal static List<IMemberContactArea> GetMemberContactAreas(WoodWall woodWall)
        {
            List<IMemberContactArea> contactAreas = new List<IMemberContactArea>();
            if (null == woodWall)
            {
                return contactAreas;
            }

            // The same flag is passed to GetElevationPolys and GetMemberNotches, so that notch
            // data and elevation outlines come from the same coordinate setting.
            bool bFlipDesignCoordinates = true;

            EntityCollection memberCollection = EntityEnumerableUtilities.GetAllEntitiesOfType(woodWall, typeof(IModeledWallMember), true);
            Dictionary<IModeledWallMember, IEnumerable<IRegularNotch>> memberNotches = new Dictionary<IModeledWallMember, IEnumerable<IRegularNotch>>();
            // Tolerances are converted to suite units once and reused for every comparison;
            // minOverlpLen is twice the sixty-fourth tolerance and is the shortest shared length
            // that counts as a real overlap of sides.
            var tolerance64th = UnitsFactory.DefaultInstance.DistanceToSuite(Units.TolSixtyFourthInchToInternal);
            float minOverlpLen = 2 * tolerance64th;
            float tol6Inch = UnitsFactory.DefaultInstance.DistanceToSuite(Units.TolSixInchToInternal);
            float tol = UnitsFactory.DefaultInstance.DistanceToSuite(Units.ToleranceDistance);

            // Maps each member to its outline converted once from the modeled polygon. Members
            // that fail the IModeledWallMember cast or have no polygon are missing from the map,
            // and every later TryGetValue skips them.
            Dictionary<WoodWallMember, PolygonN> tempWoodWallMemberPolyMap = new Dictionary<WoodWallMember, PolygonN>();
            foreach(WoodWallMember wwm in memberCollection) 
            {
                IModeledWallMember mwm = wwm as IModeledWallMember;
                if(null != mwm)
                {
                    PolygonN mwmPoly = ConvertPolygon2DToPolygonN(mwm.Polygon);
                    if(null != mwmPoly)
                    {
                        tempWoodWallMemberPolyMap.Add(wwm, mwmPoly);
                    }
                }
            }
            // Each outer member is removed from this copy before the inner loop runs, so the inner
            // loop sees only members not yet used as the outer one and each pair is compared once.
            // A second copy is enumerated so that the removal never changes the collection being
            // walked.
            EntityCollection memberCollectionCopyRemovedD = new EntityCollection(memberCollection);
            EntityCollection memberToProcessCollection = new EntityCollection(memberCollection);
            PolygonN poly1 = null;
            PolygonN poly2 = null;
            foreach (WoodWallMember wallmember1 in memberToProcessCollection)
            {
                memberCollectionCopyRemovedD.Remove(wallmember1);
                // Outlines with three or fewer points are ignored; only polygons with at least
                // four corners take part.
                if (!tempWoodWallMemberPolyMap.TryGetValue(wallmember1, out poly1) || poly1.NumPoints <= 3)
                {
                    continue;
                }
                // The first elevation polygon is checked only for presence: a member with no
                // elevation polygon, or an empty one, produces no contacts as the outer member.
                ArrayList elevPolys1 = wallmember1.GetElevationPolys(bFlipDesignCoordinates);
                PolygonN p1 = null;
				if (elevPolys1.Count > 0)
				{
					p1 = elevPolys1[0] as PolygonN;
                }
                if (null == p1 || p1.NumPoints == 0)
                {
                    continue;
                }

                FRect searchArea = new FRect(poly1.Left(), poly1.Top(), poly1.Right(), poly1.Bottom());
                searchArea.InflateRect(tol6Inch, tol6Inch);
                foreach (WoodWallMember wallmember2 in memberCollectionCopyRemovedD)
                {
                    // The inner member must also have a mapped outline with more than three
                    // points.
                    if (wallmember1 == wallmember2 || !tempWoodWallMemberPolyMap.TryGetValue(wallmember2, out poly2) || poly2.NumPoints <= 3)
                    {
                        continue;
                    }
                    // A rough intersection test within the distance tolerance filters the pair;
                    // pairs that fail it add nothing.
                    if (GlobalGeometry.RoughlyIntersects(poly1, poly2, true, tol))
                    {
                        
                        // The overlap is clipped from both outlines and kept only if at least four
                        // distinct points remain after duplicates within tolerance are merged. A
                        // thinner result is treated as no overlap, which sends the pair to the
                        // edge-touching test below.
                        PolygonN overlapPoly = null;
                        //1. if poly overlap , calculate overlap poly
                        if (poly1.Overlaps(poly2))
                        {
                            overlapPoly = poly1.ClipConvexToConvex(poly2);
                            overlapPoly = overlapPoly.RemovedDuplicatePoints(tol);
                            if (overlapPoly.NumPoints < 4)
                            {
                                overlapPoly = null;
                            }
                        }
                        // Overlapping members with parallel centre segments are handled only as
                        // plied or trench pairs. A parallel overlap that is neither adds nothing,
                        // because the else-if chain then skips the notch and touching branches.
                        if (null != overlapPoly && wallmember1.CenterSegment.IsParallel(wallmember2.CenterSegment))
                        {
                            // Start index of the overlap's longest side; the side's end index
                            // wraps to 0 when it starts at the last point.
                            int iLLS = overlapPoly.iIndexStartOfLongestSide();
                            //2. if 2 members are plied, calculate contact area
                            if (IsPliedOverlapMember(wallmember1, wallmember2))
                            {
                                LineSeg lineSeg = new LineSeg(overlapPoly[iLLS], overlapPoly[(iLLS + 1 < overlapPoly.NumPoints) ? (iLLS + 1) : 0]);
                                FPoint overlapCenter = overlapPoly.Centre();
                                // The contact line is built from the longest side and the overlap
                                // centre, and the depth is twice the centre's distance from that
                                // side. For example, a centre 0.75 away from the longest side
                                // gives a depth of 1.5.
                                LineSeg2D lineSeg2D = GetLineSeg2D(lineSeg.ParallelPoint(overlapCenter), false);
                                float depth = 2.0f * lineSeg.Distance(overlapCenter);

                                // Plied pairs are recorded with End for both members.
                                IMemberContactArea newContactArea = new WoodWallMemberContactArea(wallmember1, wallmember2, RelativePosition.End, RelativePosition.End, lineSeg2D, depth);
                                contactAreas.Add(newContactArea);
                                continue;
                            }
                            //3. if one of the members is a trench member, calculate overlap depth and create the connection
                            else if (wallmember1.GetMemberType() == MemberType.Trench || wallmember2.GetMemberType() == MemberType.Trench)
                            {
                                // When both members are trench members, wallmember1 is chosen as
                                // the trench.
                                WoodWallMember trenchMember = null;
                                if (wallmember1.GetMemberType() == MemberType.Trench)
                                {
                                    trenchMember = wallmember1;
                                }
                                else if (wallmember2.GetMemberType() == MemberType.Trench)
                                {
                                    trenchMember = wallmember2;
                                }
                                if (null != trenchMember)
                                {
                                    // The shared wall depth is computed in internal units and then
                                    // converted to suite units.
                                    float overlapDepthInWall = GetOverlapDepthIntoWall(wallmember1, wallmember2, Units.TolSixtyFourthInchToInternal);
                                    overlapDepthInWall = UnitsFactory.DefaultInstance.DistanceToSuite(overlapDepthInWall);
                                    WoodWallMember commonMember = (trenchMember == wallmember1) ? wallmember2 : wallmember1; // one of members must be trench

                                    // Try to use overlapping poly segment of common member to get more accurate position and length of connection 
                                    PolygonN commonMemberPoly = tempWoodWallMemberPolyMap[commonMember];
                                    // Uses the common member's longest side when the overlap
                                    // boundary contains that side's start point, and otherwise the
                                    // side opposite it. A negative index from
                                    // iIndexStartOfSideOppLongest falls back to
                                    // IndexStartOfOppositeSide.
                                    int iCommonNears = (overlapPoly.IsPointOnBoundary(commonMemberPoly[commonMemberPoly.iIndexStartOfLongestSide()])) ? commonMemberPoly.iIndexStartOfLongestSide() : commonMemberPoly.iIndexStartOfSideOppLongest();
                                    if (iCommonNears < 0)
                                    {
                                        iCommonNears = commonMemberPoly.IndexStartOfOppositeSide(commonMemberPoly.iIndexStartOfLongestSide());
                                    }
                                    // The end index wraps to 0 when the chosen side starts at the
                                    // last point, so the side closes the polygon.
                                    LineSeg nearlLongSideSeg = new LineSeg(commonMemberPoly[iCommonNears], commonMemberPoly[(iCommonNears + 1 < commonMemberPoly.NumPoints) ? (iCommonNears + 1) : 0]);

                                    // The trench member is recorded as Front and the common member
                                    // as Back.
                                    IMemberContactArea newContactArea = new WoodWallMemberContactArea(trenchMember, commonMember, RelativePosition.Front, RelativePosition.Back, GetLineSeg2D(nearlLongSideSeg, false), overlapDepthInWall);
                                    contactAreas.Add(newContactArea);
                                    continue;
                                }
                            }
                        }
                        //4. if 1 members is trench, the other has overlap poly with trench by have notch attached.
                        //4' continual. if 2 member has overlap poly and another member also has overlap poly.
                        else if (null != overlapPoly && overlapPoly.NumPoints == 4)
                        {
                            // Notch lists are cached per member in memberNotches, so
                            // GetMemberNotches runs at most once per member across all pairs.
                            IEnumerable<IRegularNotch> t1notchList = null, t2notchList = null;
                            if (!memberNotches.TryGetValue(wallmember1, out t1notchList))
                            {
                                t1notchList = woodWall.GetMemberNotches(wallmember1, true, false, bFlipDesignCoordinates);
                                memberNotches.Add(wallmember1, t1notchList);
                            }
                            if (!memberNotches.TryGetValue(wallmember2, out t2notchList))
                            {
                                t2notchList = woodWall.GetMemberNotches(wallmember2, true, false, bFlipDesignCoordinates);
                                memberNotches.Add(wallmember2, t2notchList);
                            }

                            WoodWallMember trenchMember7 = null;
                            WoodWallMember commonMember7 = null;
                            PolygonN trenchPoly = null, commonPoly = null, memberPoly = null;
                            IRegularNotch trenchMemberNotch = null;
                            float depth7;
                            bool bNotchAngled = false;
                            // The member with notches is the trench when the other has none. When
                            // both have notches, wallmember1 is tried first and wallmember2
                            // second, each by whether one of its notch centroids lies inside the
                            // overlap. With no match, no contact is created.
                            if (t1notchList != null && t1notchList.Count() > 0 && (null == t2notchList || t2notchList.Count() == 0))
                            {
                                trenchMember7 = wallmember1;
                                commonMember7 = wallmember2;
                                trenchMemberNotch = GetMemberNotch(overlapPoly, t1notchList);
                            }
                            else if (t2notchList != null && t2notchList.Count() > 0 && (null == t1notchList || t1notchList.Count() == 0))
                            {
                                trenchMember7 = wallmember2;
                                commonMember7 = wallmember1;
                                trenchMemberNotch = GetMemberNotch(overlapPoly, t2notchList);
                            }
                            else if (t1notchList != null && t1notchList.Count() > 0 && t2notchList != null && t2notchList.Count() > 0)
                            {
                                trenchMemberNotch = GetMemberNotch(overlapPoly, t1notchList);
                                if (trenchMemberNotch != null)
                                {
                                    trenchMember7 = wallmember1;
                                    commonMember7 = wallmember2;
                                }
                                else
                                {
                                    trenchMemberNotch = GetMemberNotch(overlapPoly, t2notchList);
                                    if (trenchMemberNotch != null)
                                    {
                                        trenchMember7 = wallmember2;
                                        commonMember7 = wallmember1;
                                    }
                                }
                            }
                            if (null != trenchMemberNotch && trenchMember7 != null && commonMember7 != null)
                            {
                                // For a top or bottom notch the depth is the notch depth capped by
                                // the common member's fabrication depth. The notch counts as
                                // angled when the trench member is deeper than the notch by more
                                // than the tolerance; for example, a 3.5 trench with a 1.5 notch
                                // gives depth 1.5 and angled true.
                                if (trenchMemberNotch.NotchFace == Location.Top || trenchMemberNotch.NotchFace == Location.Bottom)
                                {
                                    depth7 = Math.Min(trenchMemberNotch.Depth, UnitsFactory.DefaultInstance.DistanceToSuite(commonMember7.FabricationDepth));
                                    // Notch depth is compared directly with suite-unit fabrication
                                    // depths here, with no conversion applied to it.
                                    if (UnitsFactory.DefaultInstance.DistanceToSuite(trenchMember7.FabricationDepth) - trenchMemberNotch.Depth > tolerance64th)
                                    {
                                        bNotchAngled = true;
                                    }
                                }
                                else
                                {
                                    // Notches on other faces use the smaller of the two
                                    // fabrication depths, converted to suite units.
                                    depth7 = UnitsFactory.DefaultInstance.DistanceToSuite(Math.Min(trenchMember7.FabricationDepth, commonMember7.FabricationDepth));
                                }

                                tempWoodWallMemberPolyMap.TryGetValue(trenchMember7, out trenchPoly);
                                tempWoodWallMemberPolyMap.TryGetValue(commonMember7, out commonPoly);
                                if (null != trenchPoly && null != commonPoly)
                                {
                                    RelativePosition trenchRelativePos;
                                    // An angled notch always marks the trench as End; otherwise
                                    // the position comes from which overlap sides lie on the
                                    // trench outline.
                                    if (bNotchAngled)
                                    {
                                        trenchRelativePos = RelativePosition.End;
                                    }
                                    else
                                    {
                                        trenchRelativePos = GetTrenchRelativePosition(trenchPoly, overlapPoly, tolerance64th, minOverlpLen);
                                    }

                                    IEnumerable<LineSeg> overlapPolySegs = overlapPoly.Sides;
                                    // The overlap sides that lie on the trench outline and those
                                    // that lie on the common outline, each overlap required to be
                                    // longer than minOverlpLen.
                                    IEnumerable<LineSeg> trenchMemberOverlapSegs = GetLineSegsOverlappingMemberSegs(trenchPoly, overlapPolySegs, tolerance64th, minOverlpLen);
                                    IEnumerable<LineSeg> commonMemberOverlapSegs = GetLineSegsOverlappingMemberSegs(commonPoly, overlapPolySegs, tolerance64th, minOverlpLen);

                                    // Collects every other member whose outline roughly intersects
                                    // the common member's outline.
                                    List<WoodWallMember> membersIntersectOverlapPoly = new List<WoodWallMember>();
                                    foreach (WoodWallMember memberInWall in memberCollection)
                                    {
                                        if (memberInWall == trenchMember7 || memberInWall == commonMember7)
                                        {
                                            continue;
                                        }
                                        PolygonN memberPoly78 = null;
                                        if (tempWoodWallMemberPolyMap.TryGetValue(memberInWall, out memberPoly78))
                                        {
                                            if (GlobalGeometry.RoughlyIntersects(memberPoly78, commonPoly, true, tol))
                                            {
                                                membersIntersectOverlapPoly.Add(memberInWall);
                                            }
                                        }
                                    }
                                    // Overlap sides that lie on one of those other members are
                                    // gathered here, excluding members plied with either the
                                    // trench or the common member; such sides are later left out
                                    // as contact lines.
                                    List<LineSeg> linesegExceptOverlapSegsInHelper = new List<LineSeg>();
                                    foreach (WoodWallMember member79 in membersIntersectOverlapPoly)
                                    {
                                        if (member79 == trenchMember7 || member79 == commonMember7 || IsPliedOverlapMember(member79, commonMember7) || IsPliedOverlapMember(member79, trenchMember7))
                                        {
                                            continue;
                                        }
                                        if (tempWoodWallMemberPolyMap.TryGetValue(member79, out memberPoly))
                                        {
                                            foreach (LineSeg ovlpSeg in GetLineSegsOverlappingMemberSegs(memberPoly, overlapPolySegs, tolerance64th, minOverlpLen))
                                            {
                                                if (!linesegExceptOverlapSegsInHelper.Contains(ovlpSeg))
                                                {
                                                    linesegExceptOverlapSegsInHelper.Add(ovlpSeg);
                                                }
                                            }
                                        }
                                    }

                                    // Each overlap side that lies on the common outline but not on
                                    // the trench outline or another member becomes one contact
                                    // area. Its extra positions are the labels of that side in the
                                    // common outline and in the overlap outline.
                                    foreach (LineSeg seg in commonMemberOverlapSegs)
                                    {
                                        if (!trenchMemberOverlapSegs.Contains(seg) && !linesegExceptOverlapSegsInHelper.Contains(seg))
                                        {
                                            IMemberContactArea areaOverlapSeg = new WoodWallMemberContactArea(trenchMember7, commonMember7, trenchRelativePos, GetPolySegmentRelativePosition(commonPoly, seg, tolerance64th), GetPolySegmentRelativePosition(overlapPoly, seg, tolerance64th), RelativePosition.None, GetLineSeg2D(seg, false), depth7);
                                            contactAreas.Add(areaOverlapSeg);
                                        }
                                    }
                                    // An angled notch over a rectangular overlap also gets a
                                    // contact along the horizontal midline; an overlap spanning x
                                    // 0 to 10 and y 2 to 4 gives the segment (0,3) to (10,3).
                                    if (bNotchAngled && overlapPoly.IsRectangular(tolerance64th))
                                    {
                                        float yCenter = (overlapPoly.Top() + overlapPoly.Bottom()) / 2.0f;
                                        LineSeg seg = new LineSeg(new FPoint(overlapPoly.Left(), yCenter), new FPoint(overlapPoly.Right(), yCenter));
                                        IMemberContactArea areaMiddleSeg = new WoodWallMemberContactArea(trenchMember7, commonMember7, trenchRelativePos, RelativePosition.End, RelativePosition.End, RelativePosition.None, GetLineSeg2D(seg, false), depth7);
                                        contactAreas.Add(areaMiddleSeg);
                                    }
                                }
                            }
                        }
                        else if(WoodWall.ArePolysTouching(poly1, poly2, wallmember1.CenterLine, wallmember2.CenterLine, tol))
                        {
                            // Outlines that only touch: every pair of sides, one from each
                            // outline, that overlaps within tolerance becomes a contact, labelled
                            // by the side positions of each outline.
                            List<RelativePosition> poly1SegRelativePos = GetPolySegmentRelativePositions(poly1);
                            List<RelativePosition> poly2SegRelativePos = GetPolySegmentRelativePositions(poly2);
                            for (int ii1 = 0; ii1 < poly1.NumPoints; ii1++)
                            {
                                // The side index wraps, so the last side runs from the last point
                                // back to point 0.
                                int ii2 = (ii1 == poly1.NumPoints - 1) ? 0 : ii1 + 1;
                                LineSeg seg1 = new LineSeg(poly1[ii1], poly1[ii2]);
                                for (int jj1 = 0; jj1 < poly2.NumPoints; jj1++)
                                {
                                    int jj2 = (jj1 == poly2.NumPoints - 1) ? 0 : jj1 + 1;
                                    LineSeg seg2 = new LineSeg(poly2[jj1], poly2[jj2]);
                                    LineSeg overlapSeg;
                                    if (seg1.Overlap(seg2, tol, out overlapSeg))
                                    {
                                        // The depth depends only on the two members, so every side
                                        // pair of this member pair gets the same value.
                                        float depth = GetOverlapDepthIntoWall(wallmember1, wallmember2, Units.TolSixtyFourthInchToInternal);
                                        depth = UnitsFactory.DefaultInstance.DistanceToSuite(depth);
                                        // Pairs that share less than the tolerance of wall depth
                                        // add no contact, even when their sides touch.
                                        if (depth >= tol)
                                        {
                                            IMemberContactArea newContactArea = new WoodWallMemberContactArea(wallmember1, wallmember2, poly1SegRelativePos[ii1], poly2SegRelativePos[jj1], GetLineSeg2D(overlapSeg, false), depth);
                                            contactAreas.Add(newContactArea);

                                        }
                                    }
                                }
                            }
                        }
                    }//end if1

                }
            }
            return contactAreas;
        }

        /// <summary>
        /// Returns the label of the first side of poly that lineSeg overlaps within the tolerance,
        /// using the same side order as GetPolySegmentRelativePositions. It returns None for null
        /// input or when no side overlaps.
        /// </summary>
        private static RelativePosition GetPolySegmentRelativePosition(PolygonN poly, LineSeg lineSeg, float overlapTolerance)
        {
            RelativePosition relativePosition = RelativePosition.None;

            if (null == poly || null == lineSeg)
            {
                return relativePosition;
            }
            List<RelativePosition> segRelative = GetPolySegmentRelativePositions(poly);
            for (int ii = 0; ii < poly.NumPoints; ii++)
            {
                LineSeg compareSeg = new LineSeg(poly[ii], poly[(ii == poly.NumPoints - 1) ? 0 : ii + 1]);
                if (lineSeg.Overlap(compareSeg, overlapTolerance))
                {
                    relativePosition = segRelative[ii];
                    break;
                }
            }
            return relativePosition;
        }

        /// <summary>
        /// Works out the trench member's position from the overlap sides lying on its outline. Two
        /// or more such sides on either long side give End, and exactly one gives that long side's
        /// label. With none on a long side, the shared label of all the sides is returned, or None
        /// when they differ. No such sides also yields None.
        /// </summary>
        private static RelativePosition GetTrenchRelativePosition(PolygonN trenchMemberPoly, PolygonN overlapPoly, float overlapTolerance, float minOverlapLength)
        {
            RelativePosition relativePosition = RelativePosition.None;

            if (null == trenchMemberPoly || null == overlapPoly)
            {
                return relativePosition;
            }
            IEnumerable<LineSeg> missedOverlapSegments = GetLineSegsOverlappingMemberSegs(trenchMemberPoly, overlapPoly.Sides, overlapTolerance, minOverlapLength).ToList();
            if (missedOverlapSegments.Count() > 0)
            {
                LineSeg longLineSeg, oppoLongLineSeg;
                // The long side and the side opposite it, as chosen by GetPolyLongSegs.
                GetPolyLongSegs(trenchMemberPoly, out longLineSeg, out oppoLongLineSeg);
                
                // 1. if missed overlap segments overlaps both long segs, the End of trench member is overlaped.
                int iCoveredSegCount = 0;
                bool bOvlpLongSegInside = false;
                // A side counts toward the long side first; it is checked against the opposite
                // long side only when it does not overlap the long side.
                foreach (LineSeg seg in missedOverlapSegments)
                {
                    if (seg.Overlap(longLineSeg, overlapTolerance))
                    {
                        iCoveredSegCount++;
                        bOvlpLongSegInside = true;
                    }
                    else if (seg.Overlap(oppoLongLineSeg, overlapTolerance))
                    {
                        iCoveredSegCount++;
                    }
                }

                if (iCoveredSegCount > 1)
                {
                    relativePosition = RelativePosition.End;
                }
                else if (iCoveredSegCount == 1)
                {
                    relativePosition = GetPolySegmentRelativePosition(trenchMemberPoly, bOvlpLongSegInside ? longLineSeg : oppoLongLineSeg, overlapTolerance);
                }
                // 2. if missed overlap segments overlap none of the long segs, traverse all missed overlap segments and get their relative positions. if all relative positions are the same, it's the position of the trench member.
                else if(missedOverlapSegments.Count() > 0)
                {
                    foreach (LineSeg missedOverlapSeg in missedOverlapSegments)
                    {
                        // The first label is kept, and any later differing label resets the result
                        // to None and stops. For example, labels Front and Front give Front, while
                        // Front and Side give None.
                        RelativePosition curSegRelative = GetPolySegmentRelativePosition(trenchMemberPoly, missedOverlapSeg, overlapTolerance);
                        if (relativePosition == RelativePosition.None)
                        {
                            relativePosition = curSegRelative;
                        }
                        else if (curSegRelative != relativePosition)
                        {
                            relativePosition = RelativePosition.None;
                            break;
                        }
                    }
                }
            }
            return relativePosition;
        }

        /// <summary>
        /// Keeps, in their original order, the segments of lineSegsToCheck that overlap some side
        /// of memberPoly by more than minOverlapLength. The break adds each segment at most once,
        /// and sides meeting only at a corner share zero length and are excluded.
        /// </summary>
        private static IEnumerable<LineSeg> GetLineSegsOverlappingMemberSegs(PolygonN memberPoly, IEnumerable<LineSeg> lineSegsToCheck, float overlapTolerance, float minOverlapLength)
        {
            List<LineSeg> retLineSegList = new List<LineSeg>();

            foreach (LineSeg seg1 in lineSegsToCheck)
            {
                foreach (LineSeg seg2 in memberPoly.Sides)
                {
                    LineSeg overlapSeg;
                    if (seg1.Overlap(seg2, overlapTolerance, out overlapSeg) && null != overlapSeg && overlapSeg.Length() > minOverlapLength)
                    {
                        retLineSegList.Add(seg1);
                        break;
                    }
                }
            }

            return retLineSegList;
        }

        /// <summary>
        /// Overload for callers that need only the two segments and not their start indices.
        /// </summary>
        private static void GetPolyLongSegs(PolygonN poly, out LineSeg lineSegLong, out LineSeg lineSegOppLong)
        {
            int iS, iOS;
            GetPolyLongSegs(poly, out lineSegLong, out lineSegOppLong, out iS, out iOS);
        }
        /// <summary>
        /// The long side starts at iIndexStartOfLongestSide, and the opposite side falls back to
        /// IndexStartOfOppositeSide when iIndexStartOfSideOppLongest is negative. Each segment's
        /// end wraps to point 0 when it starts at the last point.
        /// </summary>
        private static void GetPolyLongSegs(PolygonN poly, out LineSeg lineSegLong, out LineSeg lineSegOppLong, out int indexStartLongSeg, out int indexStartOppLongSeg)
        {
            indexStartLongSeg = poly.iIndexStartOfLongestSide();
            indexStartOppLongSeg = poly.iIndexStartOfSideOppLongest();
            if (indexStartOppLongSeg < 0)
            {
                indexStartOppLongSeg = poly.IndexStartOfOppositeSide(indexStartLongSeg);
            }
            lineSegLong = new LineSeg(poly[indexStartLongSeg], (indexStartLongSeg == poly.NumPoints - 1) ? poly[0] : poly[indexStartLongSeg + 1]);
            lineSegOppLong = new LineSeg(poly[indexStartOppLongSeg], (indexStartOppLongSeg == poly.NumPoints - 1) ? poly[0] : poly[indexStartOppLongSeg + 1]);
        }

        private static bool IsMemberPolyEndInTrenchPoly(PolygonN memberPoly, PolygonN trenchPoly, float overlapTolerance, bool allowPartialMemberOverlap)
        {
            Int32 iMemberLongSeg = memberPoly.iIndexStartOfLongestSide();
            Int32 iMemberOppLongSeg = memberPoly.iIndexStartOfSideOppLongest();
            for (int ii = 0; ii < trenchPoly.NumPoints; ii++)
            {
                LineSeg trenchSeg = new LineSeg(trenchPoly[ii], trenchPoly[(ii == trenchPoly.NumPoints - 1) ? 0 : ii + 1]);
                for (int jj = 0; jj < memberPoly.NumPoints; jj++)
                {
                    if (jj != iMemberLongSeg && jj != iMemberOppLongSeg)
                    {
                        LineSeg memberSeg = new LineSeg(memberPoly[jj], memberPoly[(jj == memberPoly.NumPoints - 1) ? 0 : jj + 1]);
                        LineSeg overlapSeg;
                        if (trenchSeg.Overlap(memberSeg, overlapTolerance, out overlapSeg))
                        {
                            //check if member poly start or endpoint are inside trench poly
                            if ((!allowPartialMemberOverlap && Math.Abs(overlapSeg.Length() - memberSeg.Length()) < overlapTolerance) || 
                                (allowPartialMemberOverlap && Math.Abs(overlapSeg.Length() - trenchSeg.Length()) < overlapTolerance))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the shared depth in the members' own internal units; callers convert it to suite
        /// units. When both members touch the primary side, it is the smaller fabrication depth.
        /// Otherwise each member spans offset to offset plus depth, and the result is the length of
        /// the overlap of those spans: offsets 0 and 2 with depth 3.5 give spans 0 to 3.5 and 2 to
        /// 5.5, so 1.5.
        /// </summary>
        private static float GetOverlapDepthIntoWall(IWoodWallMember member1, IWoodWallMember member2, float overlapTolerance)
        {
            float overlapDepth = 0;
            if (member1.TouchesPrimarySide && member2.TouchesPrimarySide)
            {
                // Both members start at the primary side, so the shallower one bounds the shared
                // depth.
                overlapDepth = Math.Min(member1.FabricationDepth, member2.FabricationDepth);
            }
            else
            {
                LineSeg lineSeg1 = new LineSeg(new FPoint(member1.Properties.OffsetFromFabricationSide, 0.0f), new FPoint(member1.Properties.OffsetFromFabricationSide + member1.FabricationDepth, 0.0f));
                LineSeg overlapSeg;
                LineSeg lineSeg2 = new LineSeg(new FPoint(member2.Properties.OffsetFromFabricationSide, 0.0f), new FPoint(member2.Properties.OffsetFromFabricationSide + member2.FabricationDepth, 0.0f));
                if (lineSeg1.Overlap(lineSeg2, overlapTolerance, out overlapSeg))
                {
                    overlapDepth = overlapSeg.Length();
                }
                else
                {
                    // Spans that do not overlap within the tolerance share no depth.
                    overlapDepth = 0.0f;
                }
            }
            return overlapDepth;
        }

        /// <summary>
        /// Produces one label per side, where index i is the side starting at point i. Non-vertical
        /// long sides are labelled Front or Back and all other sides Side. When both long sides are
        /// vertical they are Side, and each other side is Back or Front by which side of the line
        /// through the long sides' midpoints its start point lies.
        /// </summary>
        private static List<RelativePosition> GetPolySegmentRelativePositions(PolygonN poly)
        {
            List<RelativePosition> posList = new List<RelativePosition>();
            RelativePosition b2minPos, b2maxPos;
            LineSeg lineSegLong, lineSegOppLong;
            Int32 iS, iOS;
            GetPolyLongSegs(poly, out lineSegLong, out lineSegOppLong, out iS, out iOS);
            LineEq lineEqLong = new LineEq(lineSegLong);
            LineEq lineEqOppLong = new LineEq(lineSegOppLong);
            if (lineEqLong.IsVertical() && lineEqOppLong.IsVertical())
            {
                b2minPos = RelativePosition.Side;
                b2maxPos = RelativePosition.Side;
            }
            else
            {
                // A perpendicular through the long side's midpoint meets the opposite long side.
                // If the midpoint's Y is larger, the long side is Back and the opposite side
                // Front; for example, a midpoint at y 1.5 against an intersection at y 0 gives
                // Back for the long side.
                LineEq midPointPerpLineEqOfLongLine = lineEqLong.Perpendicular(lineSegLong.MidPoint);
                FPoint lastLineIntersectPoint = lineEqOppLong.Intersect(midPointPerpLineEqOfLongLine);
                if (lineSegLong.MidPoint.Y > lastLineIntersectPoint.Y)
                {
                    b2minPos = RelativePosition.Back;
                    b2maxPos = RelativePosition.Front;
                }
                else
                {
                    b2minPos = RelativePosition.Front;
                    b2maxPos = RelativePosition.Back;
                }
            }
            LineEq longSideMidPointLine = new LineEq(lineSegLong.MidPoint, lineSegOppLong.MidPoint);
            for (int ii = 0; ii < poly.NumPoints; ii++)
            {
                RelativePosition segPos;
                if (ii == iS)
                {
                    segPos = b2minPos;
                }
                else if (ii == iOS)
                {
                    segPos = b2maxPos;
                }
                else if (b2minPos == RelativePosition.Back || b2minPos == RelativePosition.Front)
                {
                    segPos = RelativePosition.Side;
                }
                else if (longSideMidPointLine.Fsign(poly[ii]) > 0)
                {
                    segPos = RelativePosition.Back;
                }
                else
                {
                    segPos = RelativePosition.Front;
                }
                posList.Add(segPos);
            }
            return posList;
        }

        private static LormeNix.Geometry.Polygon2D GetPolygon2D(Daldaren.Geometry.PolygonN structurePoly, bool outputInSuiteUnits)
        {
            if (null == structurePoly)
            {
                return null;
            }
            List<Point2D> point2DList = new List<Point2D>();
            for (int ii = 0; ii < structurePoly.Points.Count(); ii++)
            {
                FPoint fp = structurePoly[ii];
                point2DList.Add(GetPoint2D(fp, outputInSuiteUnits));
            }
            return new LormeNix.Geometry.Polygon2D(point2DList);
        }

        /// <summary>
        /// Builds a new polygon in the same point order with each coordinate converted to suite
        /// units; the input polygon is left as it is.
        /// </summary>
        internal static LormeNix.Geometry.Polygon2D ConvertPolygon2DToSuiteUnits(LormeNix.Geometry.Polygon2D polygon2D)
        {
            List<Point2D> point2DList = new List<Point2D>();
            for (int ii = 0; ii < polygon2D.Count<Point2D>(); ii++)
            {
                point2DList.Add(ConvertPoint2DToSuiteUnits(polygon2D[ii]));
            }
            return new Polygon2D(point2DList);
        }

        /// <summary>
        /// With outputInSuiteUnits false, as in every call in this class, the coordinates are
        /// copied unchanged.
        /// </summary>
        private static LormeNix.Geometry.LineSeg2D GetLineSeg2D(Daldaren.Geometry.LineSeg structureLineSeg, bool outputInSuiteUnits)
        {
            Point2D start = GetPoint2D(structureLineSeg.StartPoint, outputInSuiteUnits);
            Point2D end = GetPoint2D(structureLineSeg.EndPoint, outputInSuiteUnits);
            return new LineSeg2D(start, end);
        }

        /// <summary>
        /// Converts both end points to suite units and returns a new segment.
        /// </summary>
        internal static LormeNix.Geometry.LineSeg2D ConvertLineSeg2DToSuiteUnits(LormeNix.Geometry.LineSeg2D lineSeg2D)
        {
            return new LineSeg2D(ConvertPoint2DToSuiteUnits(lineSeg2D.Start), ConvertPoint2DToSuiteUnits(lineSeg2D.End));
        }

        private static LormeNix.Geometry.Point2D GetPoint2D(Daldaren.Geometry.FPoint pointFrom, bool outputInSuiteUnits)
        {
            LormeNix.Geometry.Point2D point2D = new LormeNix.Geometry.Point2D(pointFrom.X, pointFrom.Y);
            if (outputInSuiteUnits)
            {
                return ConvertPoint2DToSuiteUnits(point2D);
            }
            return point2D;
        }

        private static LormeNix.Geometry.Point2D ConvertPoint2DToSuiteUnits(Point2D point2D)
        {
            // X and Y are converted separately as distances with the default units factory.
            return new Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(point2D.X), UnitsFactory.DefaultInstance.DistanceToSuite(point2D.Y));
        }

        /// <summary>
        /// Finds the members a stud tie joins by clipping the tie's elevation polygon against each
        /// member's first elevation polygon. The member whose overlap has the smallest Bottom()
        /// becomes the supporting member and the one with the largest Top() the supported member.
        /// It returns false, with both members null and an empty polygon, for a null tie, when both
        /// are the same member (including no overlaps at all), or for tie locations other than Top
        /// and BottomOfStud.
        /// </summary>
        internal static bool GetTieDownDesignInfo(WoodWall woodWall, IStudTieMember studTie, out IModeledWallMember supportingMember, out IModeledWallMember supportedMember, out LormeNix.Geometry.Polygon2D tieDownPoly)
        {
            supportingMember = null;
            supportedMember = null;
            tieDownPoly = new LormeNix.Geometry.Polygon2D();
            PolygonN overlapPoly;
            // The spacings start at the float extremes, and the null checks below let the first
            // overlapping member win either role.
            float toSpacing = float.MaxValue;
            float fromSpacing = float.MinValue;
            WoodWallMember wallMemberTo = null;
            WoodWallMember wallMemberFrom = null;
            if (null == studTie)
            {
                return false;
            }
            PolygonN polySplitting = studTie.ElevationViewPolygon;
            // The tie polygon is mirrored for walls starting at the right end before it is
            // compared with member polygons, which are requested with the flip flag set.
            if (woodWall.StartsAtRightEnd)
            {
                polySplitting = woodWall.MirrorElevation(polySplitting);
            }

            foreach (WoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(woodWall, typeof(IWoodWallMember), true))
            {
                overlapPoly = null;
                ArrayList polyList = member.GetElevationPolys(true);
                if (null != polyList && polyList.Count > 0)
                {
                    PolygonN polyA = (PolygonN)polyList[0];
                    if (polyA.Overlaps(polySplitting))
                    {
                        overlapPoly = polySplitting.ClipConvexToConvex(polyA);
                        if (null != overlapPoly)
                        {
                            if (wallMemberTo == null || overlapPoly.Bottom() < toSpacing)
                            {
                                wallMemberTo = member;
                                toSpacing = overlapPoly.Bottom();
                            }
                            if (wallMemberFrom == null || overlapPoly.Top() > fromSpacing)
                            {
                                wallMemberFrom = member;
                                fromSpacing = overlapPoly.Top();
                            }
                        }
                    }
                }
            }
            // A single member covering both extremes, or no overlapping member at all, gives no
            // tie connection.
            if (wallMemberTo == wallMemberFrom)
            {
                return false;
            }
            if (studTie.Properties.ElevationLocation == StudTieProperties.ZLocationReference.Top || studTie.Properties.ElevationLocation == StudTieProperties.ZLocationReference.BottomOfStud)
            {
                supportingMember = wallMemberTo;
                supportedMember = wallMemberFrom;

                // Each tie point is shifted by the negated local bottom height of the wall and
                // then converted to suite units to form the tie-down polygon.
                float baseZ = (woodWall != null) ? -woodWall.BottomHeightLocal() : 0.0f;
                foreach (FPoint fp in polySplitting.Points)
                {
                    FPoint globalPoint = fp.Translation(0, baseZ);
                    tieDownPoly.Add(new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(globalPoint.X), UnitsFactory.DefaultInstance.DistanceToSuite(globalPoint.Y)));

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the points in order with no unit conversion, and returns null for a null polygon.
        /// </summary>
        private static PolygonN ConvertPolygon2DToPolygonN(LormeNix.Geometry.Polygon2D poly2D)
        {
            if (null == poly2D)
            {
                return null;
            }
            PolygonN poly = new PolygonN();
            foreach (LormeNix.Geometry.Point2D point2D in poly2D)
            {
                poly.AddPoint(ConvertPoint2DToFPoint(point2D));
            }
            return poly;
        }

        private static FPoint ConvertPoint2DToFPoint(LormeNix.Geometry.Point2D point2D)
        {
            return new FPoint(point2D.x, point2D.y);
        }

        /// <summary>
        /// Returns the first notch whose polygon centroid lies inside the overlap, or null for null
        /// or empty input or when no centroid is inside.
        /// </summary>
        private static IRegularNotch GetMemberNotch(PolygonN overlapPoly, IEnumerable<IRegularNotch> notchList)
        {
            IRegularNotch regularNotch = null;
            if (null == overlapPoly || null == notchList || notchList.Count() == 0)
            {
                return null;
            }

            foreach (IRegularNotch notch in notchList)
            {
                FPoint fp = ConvertPoint2DToFPoint(notch.Polygon.CalcCentroid());
                if (overlapPoly.IsPointInside(fp))
                {
                    regularNotch = notch;
                    break;
                }
            }
            return regularNotch;
        }

        /// <summary>
        /// Two members count as plied when they have the same member type, the same parent
        /// component, the same actual orientation, and modeled polygons that Polygon2DUtils.AreSame
        /// accepts. A null member always gives false.
        /// </summary>
        private static bool IsPliedOverlapMember(WoodWallMember member1, WoodWallMember member2)
        {
            if (null == member1 || null == member2)
            {
                return false;
            }
            if (member1.GetMemberType() == member2.GetMemberType() && member1.ParentComponent == member2.ParentComponent && member1.Properties.ActualOrientation == member2.Properties.ActualOrientation && LormeNix.Geometry.Utilities.Polygon2DUtils.AreSame(((IModeledWallMember)member1).Polygon, ((IModeledWallMember)member2).Polygon))
            {
                return true;
            }
            return false;
        }
    }
}
