using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Truss
{
    [Serializable]
    public class StructureGeometry
    {
        private const float ToleranceDistance = .01f;
        private const float ToleranceAngle = .001f;
        private const float ToleranceSixteenthInch = .0625f;
        private Point2D _profilePointAdjustment;

        /// <summary>
        /// Enum indicator for describing profile comparison result
        /// </summary>
        public enum ProfileComparisonResult
        {
            /// <summary>
            /// Profiles are found Different
            /// </summary>
            Different = 0,

            /// <summary>
            /// Profiles are found to match
            /// </summary>
            MatchForward = 1,

            /// <summary>
            /// Profiles match with reverse
            /// </summary>
            MatchReversed = 2,

            /// <summary>
            /// Profiles match with symmetric in addition to forward
            /// </summary>
            MatchSymmetric = 3,

            /// <summary>
            /// Profiles comparison not applicable
            /// </summary>
            None = 4,
        }

        /// <summary>
        /// Enum to compare profile for variation profiles
        /// </summary>
        public enum TrussTopChordProfileSetting
        {
            /// <summary>
            /// Compare entire profile as usual.
            /// </summary>
            EntireProfile = 0,

            /// <summary>
            /// Left-end variation only. Allow the left end of the profile to vary.
            /// </summary>
            LeftEndOnly = 1,

            /// <summary>
            /// Span variation only. Don't allow the left end of the profile to vary, but allow the span of the profile to vary.
            /// </summary>
            SpanOnly = 2,
        }

        #region Properties

        /// <summary>
        /// Gets specifies the profile points of the top chord
        /// </summary>
        public List<Point2D> TCProfilePoints
        {
            get => tcProfilePoints;
            set => tcProfilePoints = value;
        }

        /// <summary>
        /// Gets specifies the profile  points of the bottom cord
        /// </summary>
        public List<Point2D> BCProfilePoints
        {
            get => bcProfilePoints;
            set => bcProfilePoints = value;
        }

        /// <summary>
        /// Gets specifies the profile point adjustment for the structure
        /// </summary>
        public Point2D ProfilePointAdjustment
        {
            get => _profilePointAdjustment;
            set => _profilePointAdjustment = value;
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureGeometry"/> class.
        /// </summary>
        public StructureGeometry()
        {
        }

        /// <summary>
        /// Determines whether the profiles of the specified truss structure are same or not.
        /// </summary>
        /// <param name="structureInfo"></param>
        /// <param name="isDescriptiveTruss"></param>
        /// <returns></returns>
        public virtual bool AreProfilesSame(StructureGeometry structureInfo, bool isDescriptiveTruss)
        {
            // For descriptive trusses the top chord is filtered in place before comparison, so
            // this call permanently changes this instance's TCProfilePoints.
            if (isDescriptiveTruss)
            {
                TCProfilePoints = FilterTCPoints(tcProfilePoints, bcProfilePoints);
            }

            if (TCProfilePoints.Count == 0 || structureInfo.TCProfilePoints.Count == 0)
            {
                return false;
            }

            if (BCProfilePoints.Count == 0 || structureInfo.BCProfilePoints.Count == 0)
            {
                return false;
            }

            // The later point-by-point comparisons index both trusses with the same index, so the
            // counts must match first.
            if (TCProfilePoints.Count != structureInfo.TCProfilePoints.Count ||
                BCProfilePoints.Count != structureInfo.BCProfilePoints.Count)
            {
                return false;
            }

            // An exact match within ToleranceDistance, overhangs excluded, is accepted before
            // direction checks.
            if (ArePointsSameExceptOverhangs(structureInfo))
            {
                return true;
            }

            // Segment direction patterns must agree before the looser X-only check below, which
            // would otherwise accept a profile whose heights flip a slope.
            if (!AreRelativeDirectionsSame(structureInfo))
            {
                return false;
            }

            if (IsSimpleProfileDifference(structureInfo))
            {
                return true;
            }

            // All variance options are off here, so IsSameOrVariationProfile can only succeed
            // through a full profile match; variation stays 0 in that case.
            const bool allowEndStubs = false;
            const bool allowTopStubs = false;
            const bool allowBCVariance = false;
            const bool allowBCOnlyParallelVariance = false;
            const TrussTopChordProfileSetting topChordProfileSetting =
                TrussTopChordProfileSetting.EntireProfile;
            if (IsSameOrVariationProfile(structureInfo, allowEndStubs, allowTopStubs, allowBCVariance,
                allowBCOnlyParallelVariance, topChordProfileSetting, out int variation, out bool isReversed))
            {
                if (variation == 0)
                {
                    // A reversed match is not treated as the same profile.
                    return !isReversed;
                }

                // A non-zero variation is accepted only for a descriptive, unreversed truss with
                // at most four top chord points and at most two bottom chord points.
                return isDescriptiveTruss && !isReversed &&
                       TCProfilePoints.Count <= 4 && !(BCProfilePoints.Count > 2);
            }

            return false;
        }

        /// <summary>
        /// Treats the profiles as a simple difference when only Y values differ: X values must
        /// agree within Tolerance.LargeDistance point by point, with the top chord end points
        /// (overhangs) ignored when it has three or more points.
        /// </summary>
        private bool IsSimpleProfileDifference(StructureGeometry structureInfo)
        {
            bool DoMatch(List<Point2D> points1, List<Point2D> points2)
            {
                if (points1.Count != points2.Count)
                {
                    return false;
                }

                for (var i = 0; i < points1.Count; i++)
                {
                    if (!Tolerance.IsNearEqual(points1[i].X, points2[i].X, Tolerance.LargeDistance))
                    {
                        return false;
                    }
                }

                return true;
            }

            List<Point2D> WithoutOverhangs(List<Point2D> points)
            {
                // With fewer than three points there is no overhang pair to strip, so the list is
                // compared as is.
                if (points.Count < 3)
                {
                    return points;
                }

                // Drops the first and last point. Example: 5 points give indexes 1..3.
                return points.GetRange(1, points.Count - 2).ToList();
            }

            List<Point2D> truss1TCPoints = WithoutOverhangs(TCProfilePoints);
            List<Point2D> truss2TCPoints = WithoutOverhangs(structureInfo.TCProfilePoints);

            return DoMatch(truss1TCPoints, truss2TCPoints) &&
                   DoMatch(BCProfilePoints, structureInfo.BCProfilePoints);
        }

        /// <summary>
        /// Gets the offset of the shifted truss compared to the original truss
        /// </summary>
        /// <param name="updatedGeometry">The updated truss geometry</param>
        /// <param name="changedEnd">The changed end(0 for left end, 1 for right end)</param>
        /// <returns></returns>
        public float GetPTRefLineChangedOffset(StructureGeometry updatedGeometry, int changedEnd)
        {
            // Offsets smaller than .01 in X are treated as unchanged.
            const float tolerance = .01f;
            float changedOffset = 0;
            bool pointChanged = false;

            // Returns 0 when the point counts differ, since points can no longer be paired by
            // index.
            if (TCProfilePoints.Count != updatedGeometry.tcProfilePoints.Count)
            {
                return changedOffset;
            }

            // compare left points
            if (changedEnd == 0)
            {
                // Scans from the left and returns the X change of the first point that moved.
                // Example: original x 10, updated x 12.5 gives 2.5.
                for (int i = 0; i < TCProfilePoints.Count && !pointChanged; i++)
                {
                    if (!Tolerance.IsNearEqual(TCProfilePoints[i].x,
                            updatedGeometry.TCProfilePoints[i].x, tolerance))
                    {
                        changedOffset = updatedGeometry.TCProfilePoints[i].x - TCProfilePoints[i].x;
                        pointChanged = true;
                    }
                }
            }

            // compare right points
            if (changedEnd == 1)
            {
                // Scans from the right; the loop stops at index 1, so point 0 is never compared
                // here.
                for (int i = TCProfilePoints.Count - 1; i > 0 && !pointChanged; i--)
                {
                    if (!Tolerance.IsNearEqual(TCProfilePoints[i].x,
                            updatedGeometry.TCProfilePoints[i].x, tolerance))
                    {
                        changedOffset = updatedGeometry.TCProfilePoints[i].x - TCProfilePoints[i].x;
                        pointChanged = true;
                    }
                }
            }

            return changedOffset;
        }

        /// <summary>
        /// Determines whether the points of this truss are same as specified truss
        /// (for certain comparisons of the profiles, the overhangs at the ends of the trusses need to be ignored.)
        /// </summary>
        /// <param name="structureInfo">StructureGeometry of the truss to be compared</param>
        /// <returns>
        /// True if the points of the two trusses are same, otherwise False.
        /// </returns>
        public bool ArePointsSameExceptOverhangs(StructureGeometry structureInfo)
        {
            int counter = 0;
            // Assumes the other truss has at least as many top and bottom chord points as this
            // one; AreProfilesSame checks equal counts before calling.
            int upperLimit = TCProfilePoints.Count - 1;

            // With overhangs don't consider left and right points
            if (TCProfilePoints.Count >= 3)
            {
                counter++;
                upperLimit--;
            }

            for (int i = counter; i <= upperLimit; i++)
            {
                // Both X and Y must agree within ToleranceDistance (.01).
                if (Math.Abs(TCProfilePoints[i].x - structureInfo.TCProfilePoints[i].x) > ToleranceDistance ||
                    Math.Abs(TCProfilePoints[i].y - structureInfo.TCProfilePoints[i].y) > ToleranceDistance)
                {

                    //With pixel distance comparison there are issues, because a small value
                    //results in number of pixel equalling to one.
                    return false;
                }
            }

            // Compare bottom points
            for (int i = 0; i < BCProfilePoints.Count; i++)
            {
                if (Math.Abs(BCProfilePoints[i].x - structureInfo.BCProfilePoints[i].x) > ToleranceDistance ||
                    Math.Abs(BCProfilePoints[i].y - structureInfo.BCProfilePoints[i].y) > ToleranceDistance)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adjusts the profile points of the specified stubdetail
        /// </summary>
        /// <param name="stubDetail">The stub detail instance with which the profile is to be adjusted</param>
        public void AdjustProfilePointsForStubDetail(StructureStubDetail stubDetail)
        {
            // A null stub detail leaves the profile unchanged.
            if (stubDetail == null)
            {
                return;
            }

            int tcPointCnt = tcProfilePoints.Count;
            int bcPointCnt = bcProfilePoints.Count;
            // Stub adjustments need at least four top chord points and two bottom chord points;
            // with fewer the profile is left unchanged.
            if (tcPointCnt > 3 && bcPointCnt > 1)
            {
                Point2D pTCPt;
                Point2D pBCPt;
                if (stubDetail.IsLeftEndStub)
                {
                    Point2D offstubValues = stubDetail.OffsetTCPoint;
                    Point2D offstubbcValues = stubDetail.OffsetBCPoint;
                    pTCPt = tcProfilePoints[0];
                    tcProfilePoints.RemoveAt(0);
                    // After removing index 0, the former second point (the one following the end
                    // point) is now at index 0, so both end points of the top chord are taken from
                    // the front.
                    pBCPt = tcProfilePoints[0];
                    tcProfilePoints.RemoveAt(0);
                    pTCPt.X += offstubValues.X;
                    pTCPt.Y += offstubValues.Y;
                    pBCPt.X += offstubValues.X;
                    pBCPt.Y += offstubValues.Y;
                    // Insert in reverse order so the shifted points regain their original order:
                    // pTCPt at index 0, pBCPt at index 1.
                    tcProfilePoints.Insert(0, pBCPt);
                    tcProfilePoints.Insert(0, pTCPt);
                    pTCPt = bcProfilePoints[0];
                    bcProfilePoints.RemoveAt(0);
                    if (stubDetail.HasSlopedBC && stubDetail.MaintainSeatCut)
                    {
                        // Only with a sloped bottom chord and a kept seat cut is a second bottom
                        // point removed; otherwise pBCPt still holds the shifted second top chord
                        // point.
                        pBCPt = bcProfilePoints[0];
                        bcProfilePoints.RemoveAt(0);
                    }
                    pTCPt.X += offstubbcValues.X;
                    pTCPt.Y += offstubbcValues.Y;
                    if (stubDetail.HasSlopedBC && stubDetail.MaintainSeatCut)
                    {
                        // The seat cut difference is added to X on the left end and subtracted on
                        // the right end, so the end point moves inward in both cases.
                        pTCPt.X += stubDetail.SeatCutDifference;
                        pBCPt.X += offstubbcValues.X;
                        pBCPt.Y += offstubbcValues.Y;
                        bcProfilePoints.Insert(0, pBCPt);
                    }
                    else if (stubDetail.HasSlopedBC && stubDetail.LegDown)
                    {
                        // For a leg-down sloped bottom chord, the shifted end point is kept as a
                        // new second point and a copy moved inward by the seat cut difference
                        // becomes the end point, so the bottom chord gains one point.
                        pBCPt = pTCPt;
                        pTCPt.X += stubDetail.SeatCutDifference;
                        bcProfilePoints.Insert(0, pBCPt);
                    }
                    bcProfilePoints.Insert(0, pTCPt);
                }
                else if (stubDetail.IsRightEndStub)
                {
                    Point2D offstubValues = stubDetail.OffsetTCPoint;
                    Point2D offstubbcValues = stubDetail.OffsetBCPoint;
                    pTCPt = tcProfilePoints[tcPointCnt - 1];
                    // Indexes use the count captured before any removal: after removing the last
                    // point, tcPointCnt - 2 is the new last index, so both end points come from
                    // the back.
                    tcProfilePoints.RemoveAt(tcPointCnt - 1);
                    pBCPt = tcProfilePoints[tcPointCnt - 2];
                    tcProfilePoints.RemoveAt(tcPointCnt - 2);
                    pTCPt.X += offstubValues.X;
                    pTCPt.Y += offstubValues.Y;
                    pBCPt.X += offstubValues.X;
                    pBCPt.Y += offstubValues.Y;
                    // Added in reverse of removal so the second-to-last point precedes the end
                    // point again.
                    tcProfilePoints.Add(pBCPt);
                    tcProfilePoints.Add(pTCPt);
                    pTCPt = bcProfilePoints[bcPointCnt - 1];
                    bcProfilePoints.RemoveAt(bcPointCnt - 1);
                    if (stubDetail.HasSlopedBC && stubDetail.MaintainSeatCut)
                    {
                        // bcPointCnt - 2 is valid after one removal only because bcPointCnt > 1
                        // was checked; with exactly two bottom points it removes the only
                        // remaining point.
                        pBCPt = bcProfilePoints[bcPointCnt - 2];
                        bcProfilePoints.RemoveAt(bcPointCnt - 2);
                    }
                    pTCPt.X += offstubbcValues.X;
                    pTCPt.Y += offstubbcValues.Y;
                    if (stubDetail.HasSlopedBC && stubDetail.MaintainSeatCut)
                    {
                        pTCPt.X += -stubDetail.SeatCutDifference;
                        pBCPt.X += offstubbcValues.X;
                        pBCPt.Y += offstubbcValues.Y;
                        bcProfilePoints.Add(pBCPt);
                    }
                    else if (stubDetail.HasSlopedBC && stubDetail.LegDown)
                    {
                        pBCPt = pTCPt;
                        pTCPt.X += -stubDetail.SeatCutDifference;
                        bcProfilePoints.Add(pBCPt);
                    }
                    // The shifted end point always goes last, after any extra point added above.
                    bcProfilePoints.Add(pTCPt);
                }
                else if (stubDetail.IsTopStub && stubDetail.UseFlatLength)
                {
                    Point2D stubFirstPt = stubDetail.FirstReplacement;
                    Point2D stubSecondPt = stubDetail.SecondReplacement;
                    Point2D stubIntersection = stubDetail.IntersectionPoint;
                    // Top stub replacement matches a segment by exact float equality of both end
                    // points, not by tolerance, so the replacement points must be the same stored
                    // values as the profile points.
                    for (int i = 0; i < tcPointCnt - 1; i++)
                    {
                        Point2D tcFirstPt = tcProfilePoints[i];
                        Point2D tcSecondPt = tcProfilePoints[i + 1];
                        if (tcFirstPt.X == stubFirstPt.X && tcFirstPt.Y == stubFirstPt.Y
                            && tcSecondPt.X == stubSecondPt.X && tcSecondPt.Y == stubSecondPt.Y)
                        {
                            // When the matched segment ends at the last point, the intersection is
                            // appended instead of inserted; either way two points become one, so
                            // the top chord shrinks by one.
                            if (i < tcPointCnt - 2)
                            {
                                tcProfilePoints.RemoveAt(i + 1);
                                tcProfilePoints.RemoveAt(i);
                                tcProfilePoints.Insert(i, stubIntersection);
                            }
                            else
                            {
                                tcProfilePoints.RemoveAt(i + 1);
                                tcProfilePoints.RemoveAt(i);
                                tcProfilePoints.Add(stubIntersection);
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method restore the value of _profilePointAdjustment.
        /// It shall be used when last adjustment is changed or discarded.
        /// </summary>
        public void ResetProfilePointAdjustment()
        {
            // Zeroes the adjustment so AdjustEngToLay and AdjustLayToEng return points unchanged.
            _profilePointAdjustment.X = 0.0f;
            _profilePointAdjustment.Y = 0.0f;
        }

        /// <summary>
        /// Reverses left and right.
        /// </summary>
        public void ReverseLeftRight()
        {
            int counterTCPoints = tcProfilePoints.Count;
            int counterBCPoints = bcProfilePoints.Count;
            // Mirroring needs at least two points on each chord; otherwise nothing changes.
            if (counterTCPoints > 1 && counterBCPoints > 1)
            {
                var reversedTCPoints = new List<Point2D>();
                var reversedBCPoints = new List<Point2D>();
                // The mirror axis is the midpoint of the first and last top chord X, and the
                // bottom chord is mirrored about the same axis. Example: ends at 0 and 40 give
                // axis 20, so x 5 becomes 35.
                float width = (tcProfilePoints[0]
                    .X + tcProfilePoints[counterTCPoints - 1].X) / 2.0f;
                // Points are added in reverse order so the list still runs from left to right
                // after mirroring.
                for (int i = counterTCPoints - 1; i >= 0; i--)
                {
                    reversedTCPoints.Add(new Point2D(2.0f * width - tcProfilePoints[i]
                        .X, tcProfilePoints[i].Y));
                }

                for (int i = counterBCPoints - 1; i >= 0; i--)
                {
                    reversedBCPoints.Add(new Point2D(2.0f * width - bcProfilePoints[i]
                        .X, bcProfilePoints[i].Y));
                }

                // New lists replace the old ones; the old lists are cleared first, so any outside
                // reference to them sees empty lists.
                tcProfilePoints.Clear();
                tcProfilePoints = reversedTCPoints;

                bcProfilePoints.Clear();
                bcProfilePoints = reversedBCPoints;
            }
        }

        /// <summary>
        /// Filter the TC Points.
        /// In case of a truss with 3 peaks, the descriptive truss may carry duplicate top chord profile points.
        /// Algorithm:
        /// Top chord shall have a minimum of 5 points and bottom chord a minimum of 2 points.
        /// If iIndex == 2?TCPoints[2].X  compared to BCPoints[0].X and 
        /// TCPoints[2] compared to TCPoints[1].X and if X and Y are same,
        /// then the point from top chord is ignored.
        /// If iIndex == iNoTCPoints - 3?TCPoints[NoTCPoints - 3].X  compared to BCPoints[NoBCPoints - 1].X and 
        /// TCPoints[NoTCPoints - 3] compared to TCPoints[NoTCPoints - 2].X
        /// and if X and Y are same, then the point from top chord is ignored.
        /// </summary>
        /// <param name="tcPoints">The TC points</param>
        /// <param name="bcPoints">The BC Points</param>
        /// <returns>Filterd TC Points</returns>
        public List<Point2D> FilterTCPoints(
            List<Point2D> tcPoints, List<Point2D> bcPoints)
        {
            var filteredTCPoints = new List<Point2D>();
            int noOfBCPoints = bcPoints.Count;
            // iTC is the top chord point count captured once; it does not change because the input
            // list is not modified.
            for (int iTC = tcPoints.Count, iIndex = 0; iIndex < iTC; iIndex++)
            {
                // Drops the third point when it duplicates the second and lies at the X of the
                // first bottom chord point. Needs at least five top points and two bottom points.
                if (iTC >= 5 && iIndex == 2 &&
                    noOfBCPoints > 1 &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].X,
                        bcPoints[0].X) &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].X,
                        tcPoints[iIndex - 1].X) &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].Y,
                        tcPoints[iIndex - 1].Y))
                {
                    continue;
                }

                // The same rule at the right end: drops the third-from-last point when it
                // duplicates the second-from-last and lies at the X of the last bottom chord
                // point.
                if (iTC >= 5 && iIndex == iTC - 3 &&
                    noOfBCPoints > 1 &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].X,
                        bcPoints[noOfBCPoints - 1].X) &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].X,
                        tcPoints[iIndex + 1].X) &&
                    Tolerance.IsNearEqual(tcPoints[iIndex].Y,
                        tcPoints[iIndex + 1].Y))
                {
                    continue;
                }

                filteredTCPoints.Add(tcPoints[iIndex]);
            }

            return filteredTCPoints;
        }

        /// <summary>
        /// Adjusts the coordinates from Eng to Layout.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The new coordinates
        /// </returns>
        public Point2D AdjustEngToLay(Point2D point)
        {
            // Layout coordinates are engineering coordinates minus the adjustment; AdjustLayToEng
            // adds it back, so the two are inverses.
            var newPoint = new Point2D(point.X - _profilePointAdjustment.X,
                point.Y - _profilePointAdjustment.Y);
            return newPoint;
        }

        /// <summary>
        /// Adjusts the coordinates from layout to Eng.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// The new coordinates
        /// </returns>
        public Point2D AdjustLayToEng(Point2D point)
        {
            var newPoint = new Point2D(point.X + _profilePointAdjustment.X,
                point.Y + _profilePointAdjustment.Y);
            return newPoint;
        }

        /// <summary>
        /// Determines whether the relative directions of this truss structure chord segments are same as that of the specifid truss structure.
        /// </summary>
        /// <param name="structureInfo">Truss structure for which the comparison is to be made</param>
        /// <returns>
        /// True if the relative directions of both the truss structures are same, otherwise False.
        /// </returns>
        public bool AreRelativeDirectionsSame(StructureGeometry structureInfo)
        {
            List<SegmentDirections> truss1TopList = DirectionList(TCProfilePoints);
            List<SegmentDirections> truss2TopList = DirectionList(structureInfo.TCProfilePoints);

            if (truss1TopList.Count != truss2TopList.Count)
            {
                return false;
            }

            // An Identical (zero-length) first or last top chord segment on either truss is
            // skipped, so a missing overhang does not count as a difference.
            for (int i = 0; i < truss1TopList.Count; i++)
            {
                if (i == 0 && ((truss1TopList[i] == SegmentDirections.Identical) ||
                                (truss2TopList[i] == SegmentDirections.Identical)))
                {
                    continue;
                }

                if (i == truss1TopList.Count - 1 && ((truss1TopList[i] == SegmentDirections.Identical) ||
                                                     (truss2TopList[i] == SegmentDirections.Identical)))
                {
                    continue;
                }

                if (truss1TopList[i] != truss2TopList[i])
                {
                    return false;
                }
            }

            // Bottom chord directions must match for every segment; no end segment is skipped.
            truss1TopList = DirectionList(BCProfilePoints);
            truss2TopList = DirectionList(structureInfo.BCProfilePoints);

            if (truss1TopList.Count != truss2TopList.Count)
            {
                return false;
            }

            for (int i = 0; i < truss1TopList.Count; i++)
            {
                if (truss1TopList[i] != truss2TopList[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns one direction per segment, so n points give n - 1 entries and fewer than two
        /// points give an empty list.
        /// </summary>
        private List<SegmentDirections> DirectionList(List<Point2D> profilePoints)
        {
            var directionList = new List<SegmentDirections>();

            if (profilePoints.Count > 1)
            {
                for (int i = 1; i < profilePoints.Count; i++)
                {
                    Vector2D vector = profilePoints[i] - profilePoints[i - 1];
                    directionList.Add(GetDirection(vector));
                }
            }

            return directionList;
        }

        /// <summary>
        /// Each axis counts as moving only when its component exceeds ToleranceDistance (.01).
        /// Example: (5, 0.005) is Right, and (0.005, -0.005) is Identical.
        /// </summary>
        private SegmentDirections GetDirection(Vector2D vector)
        {
            if (vector.X > 0 && Math.Abs(vector.X) > ToleranceDistance)
            {
                if (vector.Y > 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.UpRight;
                }
                else if (vector.Y < 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.DownRight;
                }
                else
                {
                    return SegmentDirections.Right;
                }
            }
            else if (vector.X < 0 && Math.Abs(vector.X) > ToleranceDistance)
            {
                if (vector.Y > 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.UpLeft;
                }
                else if (vector.Y < 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.DownLeft;
                }
                else
                {
                    return SegmentDirections.Left;
                }
            }
            else
            {
                if (vector.Y > 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.Up;
                }
                else if (vector.Y < 0 && Math.Abs(vector.Y) > ToleranceDistance)
                {
                    return SegmentDirections.Down;
                }

                return SegmentDirections.Identical;
            }
        }

        /// <summary>
        /// Removes the specified profile points.
        /// </summary>
        /// <param name="tcPoints">Top profile points</param>
        /// <param name="removeOverhangs">if set to <c>true</c> [remove overhangs].</param>
        /// <param name="removeExtensions">if set to <c>true</c> [remove extensions].</param>
        protected static void RemoveSpecifiedProfilePoints(List<Point2D> tcPoints,
            bool removeOverhangs, bool removeExtensions)
        {
            // Fewer than four top chord points are left unchanged.
            if (tcPoints.Count >= 4)
            {
                Point2D firstPoint = tcPoints[0];
                Point2D lastPoint = tcPoints[tcPoints.Count - 1];
                // The end points are dropped for either option; extension removal needs them gone
                // so only interior points are tested.
                if (removeExtensions | removeOverhangs)
                {
                    tcPoints.RemoveAt(0);
                    tcPoints.RemoveAt(tcPoints.Count - 1);
                }

                if (removeExtensions)
                {
                    // Walks backwards so a removal at i + 1 does not shift the indexes still to be
                    // visited.
                    for (int i = tcPoints.Count - 3; i >= 0; i--)
                    {
                        var seg1 = new LineSeg2D(tcPoints[i], tcPoints[i + 1]);
                        var seg2 = new LineSeg2D(tcPoints[i + 1], tcPoints[i + 2]);

                        // A middle point is removed only when its two neighbouring segments are
                        // parallel and one segment reaches the far point of the other, i.e. the
                        // middle point lies on a straight run.
                        if (LineSeg2DUtils.AreLsegsParallel(seg1, seg2, ToleranceAngle))
                        {
                            if (LineSeg2DUtils.IsPointOnLseg(tcPoints[i + 2], seg1, ToleranceDistance)
                                || LineSeg2DUtils.IsPointOnLseg(tcPoints[i], seg2, ToleranceDistance))
                            {
                                tcPoints.RemoveAt(i + 1);
                            }
                        }
                    }
                }

                // With extensions removed but overhangs kept, the saved end points are put back.
                if (!removeOverhangs && removeExtensions)
                {
                    tcPoints.Insert(0, firstPoint);
                    tcPoints.Add(lastPoint);
                }
            }
        }

        /// <summary>
        /// Compares the truss profiles.
        /// </summary>
        /// <param name="truss1">The 1st truss.</param>
        /// <param name="truss2">The 2nd truss.</param>
        /// <returns>
        /// indicator for describing profile comparison result
        /// </returns>
        protected static ProfileComparisonResult CompareTrussProfiles(StructureGeometry truss1,
            StructureGeometry truss2)
        {
            return CompareTrussProfiles(truss1, truss2, false);
        }

        /// <summary>
        /// Compares the truss profiles, with the option to exclude extensions from the comparison (as they do not affect the structural configuration).
        /// </summary>
        /// <param name="truss1">The first truss.</param>
        /// <param name="truss2">The second truss.</param>
        /// <param name="excludeExtensions">if set to <c>true</c> [exclude extensions].</param>
        /// <returns>
        /// Indicator for describing profile comparison result
        /// </returns>
        protected static ProfileComparisonResult CompareTrussProfiles(
            StructureGeometry truss1, StructureGeometry truss2, bool excludeExtensions)
        {
            ProfileComparisonResult result = ProfileComparisonResult.Different;
            // Copies are made so that removing extensions does not change the trusses' own lists.
            var truss1TCPoints =
                new List<Point2D>(truss1.TCProfilePoints);
            var truss2TCPoints =
                new List<Point2D>(truss2.TCProfilePoints);
            var truss1BCPoints =
                new List<Point2D>(truss1.BCProfilePoints);
            var truss2BCPoints =
                new List<Point2D>(truss2.BCProfilePoints);

            if (excludeExtensions)
            {
                RemoveSpecifiedProfilePoints(truss1TCPoints,
                    false, true);
                RemoveSpecifiedProfilePoints(truss2TCPoints,
                    false, true);
            }

            // Top chords are compared with end segments skipped; bottom chords are compared fully.
            bool topEqualForward = IsChordProfileSame(truss1TCPoints, truss2TCPoints, true, true);
            bool botEqualForward = IsChordProfileSame(truss1BCPoints, truss2BCPoints, false, true);
            if (topEqualForward && botEqualForward)
            {
                result = ProfileComparisonResult.MatchForward;
            }

            bool topEqualReverse = IsChordProfileSame(truss1TCPoints, truss2TCPoints, true, false);
            bool botEqualReverse = IsChordProfileSame(truss1BCPoints, truss2BCPoints, false, false);
            // Symmetric means a chord matches in both directions.
            bool topEqualSymmetric = topEqualForward && topEqualReverse;
            bool botEqualSymmetric = botEqualForward && botEqualReverse;
            if (topEqualSymmetric && botEqualSymmetric)
            {
                result = ProfileComparisonResult.MatchSymmetric;
            }

            // A mixed match can still succeed when one chord is symmetric: the result then follows
            // the direction in which the other chord matched.
            if (result == ProfileComparisonResult.Different)
            {
                if (topEqualSymmetric && (botEqualForward || botEqualReverse))
                {
                    result = botEqualReverse ? ProfileComparisonResult.MatchReversed : ProfileComparisonResult.MatchForward;
                }
                else if (botEqualSymmetric && (topEqualForward || topEqualReverse))
                {
                    result = topEqualReverse ? ProfileComparisonResult.MatchReversed : ProfileComparisonResult.MatchForward;
                }
                else if (topEqualReverse && botEqualReverse)
                {
                    result = ProfileComparisonResult.MatchReversed;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the two chord profiles are the same, in forward or reversed direction.
        /// </summary>
        /// <param name="profilePts1">The first chord profile points</param>
        /// <param name="profilePts2">The second chord profile points</param>
        /// <param name="bTopPoints">True if the points are top points</param>
        /// <param name="forward">True if forward direction else False</param>
        /// <returns>
        /// True if both the profiles are same(to a sixteenth inch tolerance), otherwise False.
        /// </returns>
        public static bool IsChordProfileSame(List<Point2D> profilePts1, List<Point2D> profilePts2,
                                               bool bTopPoints, bool forward)
        {
            if (profilePts1.Count != profilePts2.Count)
                return false;

            // For top chords the first and last segments (overhangs) are skipped when each side
            // has more than one point.
            int startCnt = 0, endCnt = profilePts1.Count - 1;
            if (bTopPoints && profilePts1.Count > 1 &&
                profilePts2.Count > 1)
            {
                startCnt++;
                endCnt--;
            }
            const float csiTol = ToleranceSixteenthInch;//1/16 inch tolerance
            // Compares segments, not points: segment i of the first profile against the segment
            // starting at iSwap in the second, read backwards when reversed.
            for (int i = startCnt; i < endCnt; i++)
            {
                int iSwap;
                int iBias;
                if (forward)
                {
                    iSwap = i;
                    iBias = 1;
                }
                else
                {
                    // In reverse, segment i is paired with the segment running from index Count -
                    // 1 - i back to Count - 2 - i.
                    iSwap = profilePts2.Count - 1 - i;
                    iBias = -1;
                }
                if (!TrussChordSame(profilePts1, profilePts2, i, iSwap, csiTol, iBias))
                    return false;
            }
            return true;
        }

        // Helper for TrussChordSame used for explicit comparison delta
        // to tolerance for two truss chords.
        private static bool TrussChordSame(
            List<Point2D> t1Pnts, List<Point2D> t2Pnts, int index1,
            int index2, float tol, int direction)
        {
            // Segments match when their X lengths and Y rises differ by at most tol in absolute
            // value and their rises have the same sign. Example: rises 3.00 and 3.05 with tol
            // .0625 match; 3.0 and -3.0 do not.
            float f11 = Math.Abs(t1Pnts[index1 + 1].X - t1Pnts[index1].X);
            float f2 = Math.Abs(t2Pnts[index2 + direction].X - t2Pnts[index2].X);
            float f12 = Math.Abs(f11 - f2);
            float f1 = t1Pnts[index1 + 1].Y - t1Pnts[index1].Y;
            float f3 = t2Pnts[index2 + direction].Y - t2Pnts[index2].Y;
            float f13 = Math.Abs(f1);
            float f = Math.Abs(f3);
            float f22 = Math.Abs(f13 - f);
            if ((f12 <= tol) && (f22 <= tol) && (IsSameSign(f1, f3, tol)))
                return true;
            return false;
        }

        // Used by TrussChordSame to help compare y-value signs of two chords
        // with an extra check to ignore tiny non-zero values within tolerance.
        private static bool IsSameSign(float val1, float val2, float tol)
        {
            // Two rises both within tol count as flat and match regardless of sign.
            if (Math.Abs(val1) <= tol && Math.Abs(val2) <= tol)
                return true;
            return Math.Sign(val1) == Math.Sign(val2);
        }

        /// <summary>
        /// Determines whether this structure geometry is same as or a variation profile as the specified truss structure (optionally using bottom chord variance, top parallel chord variance and/or end stub variance).
        /// </summary>
        /// <param name="trussToCompare">The specified truss to compare</param>
        /// <param name="allowEndStubs">True to consider endstubs</param>
        /// <param name="allowTopStubs">True to consider top stubs</param>
        /// <param name="result">
        /// 0 if exact same, 1 if this is variation of the specified truss,
        /// -1 if the specified truss is variation of this truss
        /// </param>
        /// <returns>
        /// True if this structure geometry is same or a variation profile
        /// </returns>
        public bool IsSameOrVariationProfile(StructureGeometry trussToCompare, bool allowEndStubs, bool allowTopStubs, out int result)
        {
            // Overload with bottom chord variance options off.
            return IsSameOrVariationProfile(trussToCompare, allowEndStubs, allowTopStubs, false, false, out result);
        }

        /// <summary>
        /// Determines whether this structure geometry is same as or a variation profile as the specified truss structure (optionally using bottom chord variance, top parallel chord variance and/or end stub variance).
        /// </summary>
        /// <param name="trussToCompare">The specified truss to compare</param>
        /// <param name="allowEndStubs">True to consider endstubs</param>
        /// <param name="allowTopStubs">True to consider top stubs</param>
        /// <param name="allowBCVariance">True to consider BC variance</param>
        /// <param name="allowBCOnlyParallelVariance">True if BC only variation is parallel</param>
        /// <param name="result">
        /// 0 if exact same, 1 if this is variation of the specified truss,
        /// -1 if the specified truss is variation of this truss
        /// </param>
        /// <returns>
        /// True if this structure geometry is same or a variation profile
        /// </returns>
        public bool IsSameOrVariationProfile(StructureGeometry trussToCompare, bool allowEndStubs, bool allowTopStubs,
            bool allowBCVariance, bool allowBCOnlyParallelVariance, out int result)
        {
            bool reversed = false;
            return IsSameOrVariationProfile(trussToCompare, allowEndStubs, allowTopStubs, allowBCVariance, allowBCOnlyParallelVariance, TrussTopChordProfileSetting.EntireProfile, out result, out reversed);
        }

        /// <summary>
        /// Determines whether this structure geometry is same as or a variation profile as the specified truss structure (optionally using bottom chord variance, top parallel chord variance and/or end stub variance).
        /// </summary>
        /// <param name="trussToCompare">The specified truss to compare</param>
        /// <param name="allowEndStubs">True to consider endstubs</param>
        /// <param name="allowTopStubs">True to consider top stubs</param>
        /// <param name="allowBCVariance">True to consider BC variance</param>
        /// <param name="allowBCOnlyParallelVariance">True if BC only variation is parallel</param>
        /// <param name="topChordProfileSetting">Setting to indicate what is variable on the top chord profile</param>
        /// <param name="result">
        /// 0 if exact same, 1 if this is variation of the specified truss,
        /// -1 if the specified truss is variation of this truss
        /// </param>
        /// <param name="reversed">True if profile is reversed</param>
        /// <returns>
        /// True if this structure geometry is same or a variation profile
        /// </returns>
        public bool IsSameOrVariationProfile(StructureGeometry trussToCompare, bool allowEndStubs, bool allowTopStubs,
            bool allowBCVariance, bool allowBCOnlyParallelVariance,
            TrussTopChordProfileSetting topChordProfileSetting, out int result, out bool reversed)
        {
            bool variationOrSame = false;
            result = 0;
            reversed = false;

            // Trusses of different runtime types are never the same or a variation.
            if (trussToCompare != null && GetType() == trussToCompare.GetType())
            {
                if (IsSameProfile(trussToCompare, out reversed))
                {
                    variationOrSame = true;
                    result = 0;
                }
                else if (allowEndStubs | allowTopStubs | allowBCVariance)
                {
                    List<Point2D> thisTruss;
                    List<Point2D> ss2;
                    List<Point2D> pt3;
                    List<Point2D> pt4;
                    StructureGeometry otherTruss = trussToCompare;
                    GetProfileOverlayPoints(otherTruss, false, out thisTruss, out ss2, out pt3, out pt4);

                    // Overhangs and extensions are stripped from both top chords before the
                    // variation tests; bottom chords are kept whole.
                    RemoveSpecifiedProfilePoints(thisTruss, true, true);
                    RemoveSpecifiedProfilePoints(pt3, true, true);

                    // Tries, in order: this as variation of the other (-1), the other as variation
                    // of this (1), and the same two with the other truss mirrored. result holds
                    // the sign of the last attempt.
                    result = -1;
                    variationOrSame = true;
                    if (!IsVariationProfile(thisTruss, ss2, pt3, pt4, allowEndStubs,
                            allowTopStubs, allowBCVariance, allowBCOnlyParallelVariance, topChordProfileSetting))
                    {
                        result = 1;
                        if (!IsVariationProfile(pt3, pt4, thisTruss, ss2, allowEndStubs, allowTopStubs,
                                allowBCVariance, allowBCOnlyParallelVariance, topChordProfileSetting))
                        {
                            GetProfileOverlayPoints(otherTruss, true, out thisTruss, out ss2, out pt3, out pt4);

                            RemoveSpecifiedProfilePoints(thisTruss, true, true);
                            RemoveSpecifiedProfilePoints(pt3, true, true);

                            result = -1;
                            if (!IsVariationProfile(thisTruss, ss2, pt3, pt4, allowEndStubs,
                                    allowTopStubs, allowBCVariance, allowBCOnlyParallelVariance, topChordProfileSetting))
                            {
                                result = 1;
                                variationOrSame = IsVariationProfile(pt3, pt4, thisTruss, ss2,
                                    allowEndStubs, allowTopStubs, allowBCVariance, allowBCOnlyParallelVariance,
                                    topChordProfileSetting);
                                if (variationOrSame == false)
                                {
                                    // As a final fallback, a chord that stays parallel but has a
                                    // point shifted in X beyond Tolerance.ExtraLargeDistance is
                                    // accepted; result stays 1.
                                    variationOrSame = IsShiftedPeakProfile(TCProfilePoints,
                                                          trussToCompare.TCProfilePoints) ||
                                                      IsShiftedPeakProfile(BCProfilePoints,
                                                          trussToCompare.BCProfilePoints);
                                }
                            }
                        }
                    }
                }
            }

            return variationOrSame;
        }

        /// <summary>
        ///Tolerance to test if the truss can be a variation profile
        /// </summary>
        /// <param name="truss1Points"></param>
        /// <param name="truss2Points"></param>
        /// <returns>True if variation profile</returns>
        private bool IsShiftedPeakProfile(
            List<Point2D> truss1Points, List<Point2D> truss2Points)
        {
            bool shifted = false;
            // Requires both lists to have the same count and parallel corresponding segments; then
            // any X shift beyond Tolerance.ExtraLargeDistance counts as shifted.
            if (IsParallelProfile(truss1Points, truss2Points))
            {
                for (var index = 0; !shifted && index < truss1Points.Count; index++)
                {
                    shifted = !Tolerance.IsNearEqual(truss1Points[index].X,
                        truss2Points[index].X, Tolerance.ExtraLargeDistance);
                }
            }

            return shifted;
        }

        private bool IsParallelProfile(List<Point2D> truss1Points,
            List<Point2D> truss2Points)
        {
            bool isParallel = false;
            if (truss1Points.Count == truss2Points.Count)
            {
                isParallel = true;
                for (int i = 0; isParallel && i < truss1Points.Count - 1; i++)
                {
                    int j = i + 1;
                    // Segments that are zero-length on both trusses are skipped; the parallel test
                    // runs otherwise.
                    if (!Point2DUtils.AreSamePoint(truss1Points[i], truss1Points[j]) &&
                        !Point2DUtils.AreSamePoint(truss2Points[i], truss2Points[j]))
                    {
                        isParallel = Lines.AreLinesParallel(Lines.CalcLinePointPoint(truss1Points[i], truss1Points[j], 0),
                            Lines.CalcLinePointPoint(truss2Points[i], truss2Points[j], 0), Tolerance.SmallAngle);
                    }
                }
            }

            return isParallel;
        }

        /// <summary>
        /// Determines whether this structure geometry fully match the specified truss structure
        /// </summary>
        /// <param name="otherTruss">The specified truss</param>
        /// <param name="reversed">True if profile is reversed</param>
        /// <returns>
        /// True if both the points match
        /// </returns>
        public bool IsSameProfile(StructureGeometry otherTruss, out bool reversed)
        {
            ProfileComparisonResult result;
            if (otherTruss.GetType() == GetType())
            {
                result = CompareTrussProfiles(this, otherTruss);
            }
            else
            {
                result = ProfileComparisonResult.Different;
            }
            // MatchSymmetric counts as a match but not as reversed.
            reversed = result == ProfileComparisonResult.MatchReversed;
            return result != ProfileComparisonResult.Different;
        }

        /// <summary>
        /// Determines whether this structure geometry fully match the specified truss structure
        /// </summary>
        /// <param name="otherTruss">The specified truss</param>
        /// <param name="reversed">True if profile is reversed</param>
        /// <param name="symmetric">True if profile is symmetric</param>
        /// <returns>
        /// True if both the points match
        /// </returns>
        public bool IsSameProfile(StructureGeometry otherTruss, out bool reversed, out bool symmetric)
        {
            ProfileComparisonResult result;
            if (otherTruss.GetType() == GetType())
            {
                result = CompareTrussProfiles(this, otherTruss);
            }
            else
            {
                result = ProfileComparisonResult.Different;
            }
            symmetric = result == ProfileComparisonResult.MatchSymmetric;
            reversed = result == ProfileComparisonResult.MatchReversed;
            return result != ProfileComparisonResult.Different;
        }

        /// <summary>
        /// Determines whether this structure geometry fully match the specified truss structure
        /// </summary>
        /// <param name="otherTruss">The specified truss</param>
        /// <returns>
        /// True if both the points match
        /// </returns>
        public bool IsSameProfile(StructureGeometry otherTruss)
        {
            bool reversed;
            return IsSameProfile(otherTruss, out reversed);
        }

        /// <summary>
        /// Gets the profile overlay points.
        /// </summary>
        /// <param name="otherTruss">The other truss.</param>
        /// <param name="reverseProfile">if set to <c>true</c> [reverse profile].</param>
        /// <param name="thisTCPoints">The this top chord points.</param>
        /// <param name="thisBCPoints">The this bottom chord points.</param>
        /// <param name="otherTCPoints">The other top chord points.</param>
        /// <param name="otherBCPoints">The other bottom chord points.</param>
        protected void GetProfileOverlayPoints(StructureGeometry otherTruss, bool reverseProfile, out List<Point2D> thisTCPoints, out List<Point2D> thisBCPoints, out List<Point2D> otherTCPoints, out List<Point2D> otherBCPoints)
        {
            // The other truss is moved so its anchor point lands on this truss's anchor point,
            // making the profiles comparable regardless of placement.
            Point2D thisGraphicAnchorPoint = GetProfileComparisonAnchorPoint(false);
            Point2D otherTransformAnchorPoint = otherTruss.GetProfileComparisonAnchorPoint(reverseProfile);

            var profileOffset = new Point2D(thisGraphicAnchorPoint.X
                                            - otherTransformAnchorPoint.X, thisGraphicAnchorPoint.Y - otherTransformAnchorPoint.Y);

            thisTCPoints = new List<Point2D>(TCProfilePoints);
            thisBCPoints = new List<Point2D>(BCProfilePoints);

            otherTCPoints = OverlayProfilePoints(otherTruss.TCProfilePoints, profileOffset, otherTransformAnchorPoint, reverseProfile);
            otherBCPoints = OverlayProfilePoints(otherTruss.BCProfilePoints, profileOffset, otherTransformAnchorPoint, reverseProfile);
        }

        /// <summary>
        /// The anchor is where the first interior top chord segment meets the first bottom chord
        /// segment (the last ones when reversed). Falls back to the bottom chord end point when
        /// they do not intersect, and to the default point when the chords are too short.
        /// </summary>
        private Point2D GetProfileComparisonAnchorPoint(bool reverseProfile)
        {
            Point2D anchorPoint = new Point2D();

            int tc = TCProfilePoints.Count;
            int bc = BCProfilePoints.Count;
            if (tc >= 3 && bc >= 2)
            {
                int tcIndex = reverseProfile ? tc - 3 : 1;
                int bcIndex = reverseProfile ? bc - 2 : 0;
                LineSeg2D roofTCM = new LineSeg2D(TCProfilePoints[tcIndex], TCProfilePoints[tcIndex + 1]);
                LineSeg2D roofBCM = new LineSeg2D(BCProfilePoints[bcIndex], BCProfilePoints[bcIndex + 1]);
                if (!Intersect(roofTCM, roofBCM, out anchorPoint, ToleranceAngle, ToleranceDistance))
                {
                    anchorPoint = reverseProfile ? BCProfilePoints[BCProfilePoints.Count - 1] : BCProfilePoints[0];
                }
            }

            return anchorPoint;
        }

        private bool Intersect(LineSeg2D lineSeg1, LineSeg2D lineSeg2, out Point2D pt,
            float tolAngle = .001f, float tolDist = .01f)
        {
            float length1 = lineSeg1.Length;
            float length2 = lineSeg2.Length;
            // Segments shorter than tolDist give no intersection.
            if ((Math.Abs(length1) < tolDist) || (Math.Abs(length2) < tolDist))
            {
                pt = new Point2D();
                return false;
            }

            float xVector = lineSeg1.End.X - lineSeg1.Start.X;
            float yVector = lineSeg1.End.Y - lineSeg1.Start.Y;
            float xVector2 = lineSeg2.End.X - lineSeg2.Start.X;
            float yVector2 = lineSeg2.End.Y - lineSeg2.Start.Y;
            float denominator = yVector * xVector2 - yVector2 * xVector;

            // The cross product divided by both lengths is the sine of the angle between the
            // segments; below tolAngle they are treated as parallel.
            if ((Math.Abs(denominator) / length1 / length2) < tolAngle)
            {
                pt = new Point2D();
                return false;
            }

            float xVector3 = lineSeg2.Start.X - lineSeg1.Start.X;
            float yVector3 = lineSeg2.Start.Y - lineSeg1.Start.Y;
            // t is the parameter along the first line, not limited to 0..1, so the intersection
            // may lie beyond either segment.
            float t = (xVector2 * yVector3 - yVector2 * xVector3) / denominator;

            pt = new Point2D(lineSeg1.Start.X + xVector * t, lineSeg1.Start.Y + yVector * t);
            return true;
        }

        private List<Point2D> OverlayProfilePoints(List<Point2D> profilePoints, Point2D profileOffset,
            Point2D anchorPoint, bool reverseProfile)
        {
            var overlayPoints = new List<Point2D>();
            for (var index = 0; index < profilePoints.Count; index++)
            {
                Point2D pt;
                if (reverseProfile == true)
                {
                    // Mirrors about the anchor X and then shifts. Since profileOffset X is this
                    // anchor X minus the other anchor X, the mirrored anchor lands on this truss's
                    // anchor. Example: anchor 10, offset 5, x 4 becomes 21.
                    pt = new Point2D((2.0f * anchorPoint.X) - profilePoints[index].X + profileOffset.X,
                        profilePoints[index].Y + profileOffset.Y);
                }
                else
                {
                    pt = new Point2D(profilePoints[index].X + profileOffset.X, profilePoints[index].Y + profileOffset.Y);
                }

                overlayPoints.Add(pt);
            }

            return overlayPoints;
        }

        /// <summary>
        /// Determines whether this variation of other structure geometry is a variation profile truss.
        /// </summary>
        /// <param name="thisTCPoints">The this top chord points</param>
        /// <param name="thisBCPoints">The this bottom chord points</param>
        /// <param name="otherTCPoints">The other top chord points</param>
        /// <param name="otherBCPoints">The other bottom chord points</param>
        /// <param name="allowEndStubs">True to consider endstubs</param>
        /// <param name="allowTopStubs">True to consider top stubs</param>
        /// <param name="allowBCVariance">True to consider BC variance</param>
        /// <param name="allowBCOnlyParallelVariance">True if BC only variation is parallel</param>
        /// <param name="topChordProfileSetting">Specifies profile to be variable</param>
        /// <returns>
        /// True if this truss is Variation profile of the specified truss.
        /// </returns>
        protected bool IsVariationProfile(List<Point2D> thisTCPoints, List<Point2D> thisBCPoints,
            List<Point2D> otherTCPoints, List<Point2D> otherBCPoints,
            bool allowEndStubs, bool allowTopStubs, bool allowBCVariance, bool allowBCOnlyParallelVariance,
            TrussTopChordProfileSetting topChordProfileSetting)
        {
            // Checks run in order and each later check only runs if the earlier ones passed.
            bool variantProfile = HaveEndStubVariance(thisTCPoints, thisBCPoints,
                otherTCPoints, otherBCPoints, allowEndStubs);
            bool useSpan = false;
            if (variantProfile)
            {
                switch (topChordProfileSetting)
                {
                    case TrussTopChordProfileSetting.EntireProfile:
                        variantProfile = HaveTopNodesVariance(thisTCPoints, otherTCPoints);
                        break;
                    case TrussTopChordProfileSetting.LeftEndOnly:
                        variantProfile = HaveLeftEndOnlyTopNodesVariance(thisTCPoints, otherTCPoints);
                        useSpan = true;
                        break;
                    // SpanOnly skips the top chord node check, and useSpan also skips the top stub
                    // and collinear checks below.
                    case TrussTopChordProfileSetting.SpanOnly:
                        useSpan = true;
                        break;
                }
            }

            if (variantProfile)
            {
                variantProfile = HaveBottomCollinearVariance(thisBCPoints, otherBCPoints, allowBCOnlyParallelVariance);
                // Without parallel-only mode, a non-collinear bottom chord is still accepted when
                // this bottom chord peaks lower than the other by more than ToleranceDistance, or
                // at the same height with no more points.
                if (!variantProfile && allowBCVariance && !allowBCOnlyParallelVariance)
                {
                    float thisBCTop = PolygonTop(thisBCPoints);
                    float otherBCTop = PolygonTop(otherBCPoints);
                    if (thisBCTop < (otherBCTop - ToleranceDistance) ||
                        (Math.Abs(thisBCTop - otherBCTop) <= ToleranceDistance &&
                         thisBCPoints.Count <= otherBCPoints.Count))
                        variantProfile = true;
                }

                // In parallel-only mode, the same height rule must also hold even after the
                // segments were found parallel.
                if (variantProfile && allowBCVariance && allowBCOnlyParallelVariance)
                {
                    float thisBCTop = PolygonTop(thisBCPoints);
                    float otherBCTop = PolygonTop(otherBCPoints);
                    if (thisBCTop < (otherBCTop - ToleranceDistance) ||
                        (Math.Abs(thisBCTop - otherBCTop) <= ToleranceDistance &&
                         thisBCPoints.Count <= otherBCPoints.Count))
                        variantProfile = true;
                    else
                        variantProfile = false;
                }
            }

            if (!useSpan)
            {
                if (variantProfile)
                {
                    variantProfile = HaveTopStubVariance(thisTCPoints, otherTCPoints, allowTopStubs);
                }

                if (variantProfile)
                {
                    variantProfile = HaveTopCollinearVariance(thisTCPoints, otherTCPoints);
                }
            }

            return variantProfile;
        }

        /// <summary>
        /// Returns the highest Y, or 0 for an empty list.
        /// </summary>
        private float PolygonTop(List<Point2D> points)
        {
            float pointTop = 0;
            if (points.Count > 0)
            {
                pointTop = points[0].Y;
            }

            foreach (Point2D point in points)
            {
                if (point.Y > pointTop)
                {
                    pointTop = point.Y;
                }
            }

            return pointTop;
        }

        private bool HaveEndStubVariance(List<Point2D> thisTCPoints, List<Point2D> thisBCPoints,
            List<Point2D> otherTCPoints, List<Point2D> otherBCPoints, bool allowEndStubs)
        {
            bool variantProfile = true;

            // Without end stubs, both chord spans (last X minus first X) must agree within
            // ToleranceDistance. Both lists must hold at least one point.
            if (!allowEndStubs)
            {
                float otherBCSpan = otherBCPoints[otherBCPoints.Count - 1].X - otherBCPoints[0].X;
                float thisBCSpan = thisBCPoints[thisBCPoints.Count - 1].X - thisBCPoints[0].X;

                float otherTCSpan = otherTCPoints[otherTCPoints.Count - 1].X - otherTCPoints[0].X;
                float thisTCSpan = thisTCPoints[thisTCPoints.Count - 1].X - thisTCPoints[0].X;
                if (Math.Abs(otherBCSpan - thisBCSpan) > ToleranceDistance ||
                    Math.Abs(otherTCSpan - thisTCSpan) > ToleranceDistance)
                {
                    variantProfile = false;
                }
            }

            return variantProfile;
        }

        private bool HaveTopStubVariance(List<Point2D> thisTCPoints, List<Point2D> otherTCPoints, bool allowTopStubs)
        {
            bool variantProfile = true;
            for (int i = 0; i < otherTCPoints.Count - 1; i++)
            {
                for (int j = 0; j < thisTCPoints.Count - 1; j++)
                {
                    LineSeg2D l1 = new LineSeg2D(thisTCPoints[j], thisTCPoints[j + 1]);
                    // Finds where the other truss's point lies on this truss's segment; when the
                    // other truss's next point leaves that segment on a flat run, this is a top
                    // stub and is rejected unless allowTopStubs.
                    if (LineSeg2DUtils.IsPointOnLseg(otherTCPoints[i], l1, ToleranceDistance) &&
                        !otherTCPoints[i].Equals(thisTCPoints[j + 1]))
                    {
                        if (LineSeg2DUtils.IsPointOnLseg(otherTCPoints[i + 1], l1, ToleranceDistance))
                            break;
                        if (Math.Abs(otherTCPoints[i + 1].Y - otherTCPoints[i].Y) <= ToleranceDistance && !allowTopStubs)
                        {
                            variantProfile = false;
                        }

                        break;
                    }
                }
            }

            return variantProfile;
        }

        private bool HaveTopNodesVariance(List<Point2D> thisTCPoints, List<Point2D> otherTCPoints)
        {
            bool variantProfile = true;
            //The top nodes should be a subset of the top nodes of other truss.
            foreach (Point2D point in otherTCPoints)
            {
                bool pointFound = false;
                for (int i = 0; i < thisTCPoints.Count - 1; i++)
                {
                    LineSeg2D l1 = new LineSeg2D(thisTCPoints[i], thisTCPoints[i + 1]);
                    if (LineSeg2DUtils.IsPointOnLseg(point, l1, ToleranceDistance))
                    {
                        pointFound = true;
                        break;
                    }
                }

                if (!pointFound)
                {
                    variantProfile = false;
                    break;
                }
            }

            return variantProfile;
        }

        /// <summary>
        /// Accepts when the first segments match collinearly, or failing that the last segments, so
        /// only one end needs to agree.
        /// </summary>
        private bool HaveLeftEndOnlyTopNodesVariance(List<Point2D> thisTCPoints, List<Point2D> otherTCPoints)
        {
            bool variantProfile = false;
            if (thisTCPoints.Count > 1 && otherTCPoints.Count > 1)
            {
                Point2D thisOneFront = thisTCPoints[0];
                Point2D thisTwoFront = thisTCPoints[1];
                Point2D otherOneFront = otherTCPoints[0];
                Point2D otherTwoFront = otherTCPoints[1];

                LineSeg2D firstLineSeg = new LineSeg2D(thisOneFront, thisTwoFront);
                if (LineSeg2DUtils.IsPointOnLseg(otherOneFront, firstLineSeg, ToleranceDistance) &&
                    LineSeg2DUtils.IsPointOnLseg(otherTwoFront, firstLineSeg, ToleranceDistance))
                {
                    variantProfile = true;
                }

                if (!variantProfile)
                {
                    Point2D thisOneBack = thisTCPoints[thisTCPoints.Count - 1];
                    Point2D thisTwoBack = thisTCPoints[thisTCPoints.Count - 2];
                    Point2D otherOneBack = otherTCPoints[otherTCPoints.Count - 1];
                    Point2D otherTwoBack = otherTCPoints[otherTCPoints.Count - 2];
                    LineSeg2D lastLineSeg = new LineSeg2D(thisOneBack, thisTwoBack);
                    if (LineSeg2DUtils.IsPointOnLseg(otherOneBack, lastLineSeg, ToleranceDistance) &&
                        LineSeg2DUtils.IsPointOnLseg(otherTwoBack, lastLineSeg, ToleranceDistance))
                    {
                        variantProfile = true;
                    }
                }
            }

            return variantProfile;
        }

        private bool HaveBottomCollinearVariance(List<Point2D> thisBCPoints, List<Point2D> otherBCPoints,
            bool allowBCOnlyParallelVariance)
        {
            // Determine the number of bottom chord points in the other truss is less than or same as the number of bottom chord points in the this truss
            bool variantProfile = false;
            // The other truss may not have more bottom chord points than this one; only the common
            // leading segments are compared.
            if (otherBCPoints.Count <= thisBCPoints.Count)
            {
                variantProfile = true;
                for (int i = 0;
                    i < thisBCPoints.Count - 1 &&
                    i < otherBCPoints.Count - 1;
                    i++)
                {
                    // Add the bottom chord points to line segments
                    var thisBCSeg = new LineSeg2D(thisBCPoints[i],
                        thisBCPoints[i + 1]);
                    var otherBCSeg = new LineSeg2D(otherBCPoints[i],
                        otherBCPoints[i + 1]);

                    // Determine whether the line segments are colinear or not
                    if (!LineSeg2DUtils.AreLsegsColinear(thisBCSeg, otherBCSeg,
                            ToleranceAngle, ToleranceDistance))
                    {
                        if (allowBCOnlyParallelVariance == false)
                        {
                            variantProfile = false;
                            break;
                        }

                        // Determine whether the line segments are parallel or not
                        if (!LineSeg2DUtils.AreLsegsParallel(thisBCSeg, otherBCSeg,
                                ToleranceAngle))
                        {
                            variantProfile = false;
                            break;
                        }
                    }
                    else
                    {
                        if (allowBCOnlyParallelVariance == false)
                        {
                            var lineSeg1 = new LineSeg2D(thisBCPoints[i],
                                thisBCPoints[i + 1]);
                            if (!LineSeg2DUtils.IsPointOnLseg(otherBCPoints[i],
                                    lineSeg1, ToleranceDistance) ||
                                !LineSeg2DUtils.IsPointOnLseg(otherBCPoints[i + 1],
                                    lineSeg1, ToleranceDistance))
                            {
                                // The rule for this case is that bottom chord segments must be identical, except for the possibility
                                // of the variant profile covering a part of the bottom chord (sloped profiles near supports).
                                // Not identical.
                                variantProfile = false;
                                break;
                            }
                        }
                    }
                }
            }

            return variantProfile;
        }

        /// <summary>
        /// True as soon as any one pair of top chord segments is collinear; an empty or one-point
        /// list gives false.
        /// </summary>
        private bool HaveTopCollinearVariance(List<Point2D> thisTCPoints, List<Point2D> otherTCPoints)
        {
            bool variantProfile = false;
            for (int i = 0; i < otherTCPoints.Count - 1; i++)
            {
                var otherTCSeg = new LineSeg2D(otherTCPoints[i], otherTCPoints[i + 1]);
                for (int j = 0; j < thisTCPoints.Count - 1; j++)
                {
                    var thisTCSeg = new LineSeg2D(thisTCPoints[j], thisTCPoints[j + 1]);
                    if (LineSeg2DUtils.AreLsegsColinear(thisTCSeg, otherTCSeg, ToleranceAngle, ToleranceDistance))
                    {
                        variantProfile = true;
                        break;
                    }
                }

                if (variantProfile)
                {
                    break;
                }
            }

            return variantProfile;
        }

        /// <summary>
        /// Copies the StrucureGeometry from another instance.
        /// </summary>
        /// <param name="from">The another instance from which the data is to be copied.</param>
        public void Copy(StructureGeometry from)
        {
            // Copying from itself is skipped because clearing the lists first would lose the
            // points.
            if (from == null || this == from)
            {
                return;
            }

            tcProfilePoints.Clear();
            foreach (Point2D pt in from.tcProfilePoints)
            {
                tcProfilePoints.Add(pt);
            }

            bcProfilePoints.Clear();
            foreach (Point2D pt in from.bcProfilePoints)
            {
                bcProfilePoints.Add(pt);
            }

            _profilePointAdjustment = from._profilePointAdjustment;
        }

        #region Properties

        /// <summary>
        /// Gets the top chord profile points.
        /// </summary>
        /// <value>first top chord point...last top chord point.</value>
        private List<Point2D> tcProfilePoints = new List<Point2D>();

        /// <summary>
        /// Gets the bottom chord profile points.
        /// </summary>
        /// <value>first bottom chord point...last bottom chord point.</value>
        private List<Point2D> bcProfilePoints = new List<Point2D>();
        #endregion

        #region Private Members

        #region Enumerations
        /// <summary>
        /// Vector directions
        /// </summary>
        private enum SegmentDirections
        {
            Identical = 0,
            UpRight = 1,
            Up = 2,
            UpLeft = 3,
            Left = 4,
            DownLeft = 5,
            Down = 6,
            DownRight = 7,
            Right = 8
        }
        #endregion Enumerations
        #endregion
    }
}
