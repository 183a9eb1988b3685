/*
 * Cuts a polygon's bounding box into regions around the openings that overlap it. Pieces beside
 * each opening are kept apart from the pieces directly above and below it. For each overlapping
 * opening, BreakRegionsAroundOpening splits every overlapping region along the vertical sides of
 * the opening's extents and keeps the side pieces. It then splits the middle strip along the
 * horizontal sides and hands the top and bottom pieces to MergeOpeningFragments, which also folds
 * in the gaps between the opening and its bounding box. Opening pieces that match in height and
 * touch side by side are then merged, and both lists can be clipped back to the original polygon.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;

#endregion

namespace Daldaren.Entity.SheetZones
{
    #region

    using Shared;

    #endregion

    internal static class BreakPolygonHelper
    {
        #region Methods - Static Internal

        /// <summary>
        /// Both out lists are created fresh, and regions starts as the single bounding box. With no
        /// overlapping opening, the result is that box and an empty openingRegions.
        /// </summary>
        public static void BreakPolygonIntoRegions(PolygonN polyToBreak, List<PolygonN> openingPolygons, bool clipRegions, out List<PolygonN> regions, out List<PolygonN> openingRegions)
        {
            var boundingPoly = polyToBreak.BoundingBox();
            regions = new List<PolygonN>();
            openingRegions = new List<PolygonN>();
            regions.Add(boundingPoly);
            foreach (var openingPoly in openingPolygons)
                if (polyToBreak.Overlaps(openingPoly))
                {
                    // The opening is reduced to its axis extents, so the split lines are the sides
                    // of its bounding rectangle even when the opening is not rectangular.
                    var rectangle = new FRect(openingPoly.Left(), openingPoly.Top(), openingPoly.Right(), openingPoly.Bottom());
                    var newOpenings = new List<PolygonN>();
                    // New opening pieces are appended only after both calls, so pieces made for
                    // this opening are not broken again by it. The second call re-breaks opening
                    // pieces from earlier openings that this one overlaps.
                    BreakRegionsAroundOpening(rectangle, openingPoly, regions, newOpenings);
                    BreakRegionsAroundOpening(rectangle, openingPoly, openingRegions, newOpenings);
                    openingRegions.AddRange(newOpenings);
                }

            // With i going forward and j backward, RemoveAt(j) shifts no index still to be
            // visited. The grown piece at i keeps being compared with the remaining candidates.
            for (var i = 0; i < openingRegions.Count; i++)
                for (var j = openingRegions.Count - 1; j > i; j--)
                {
                    //check if top/bottom are equal
                    if (Math.Abs(openingRegions[i].Top() - openingRegions[j].Top()) >= Units.ToleranceDistance ||
                        Math.Abs(openingRegions[i].Bottom() - openingRegions[j].Bottom()) >= Units.ToleranceDistance)
                        continue;

                    //check if lefts and rights have an edge in common
                    if (Math.Abs(openingRegions[i].Left() - openingRegions[j].Right()) >= Units.ToleranceDistance &&
                        Math.Abs(openingRegions[i].Right() - openingRegions[j].Left()) >= Units.ToleranceDistance)
                        continue;

                    // Example: pieces spanning x 0 to 5 and x 5 to 8, with tops and bottoms equal
                    // within tolerance, share the edge at 5 and become one piece from 0 to 8. Only
                    // the first polygon of the union is kept.
                    var list = PolygonN.Union(openingRegions[i], openingRegions[j], false);
                    openingRegions[i] = list[0] as PolygonN;
                    openingRegions.RemoveAt(j);
                }

            // Regions built from the bounding box can extend outside a non-rectangular polygon,
            // hence the optional clip.
            if (clipRegions)
            {
                ClipRegions(polyToBreak, regions);
                ClipRegions(polyToBreak, openingRegions);
            }
        }
        #endregion

        #region Methods - Static Private

        /// <summary>
        /// A region is replaced only when GenericClip returns exactly one polygon; zero or several
        /// pieces leave it unchanged.
        /// </summary>
        private static void ClipRegions(PolygonN polygon, List<PolygonN> regions)
        {
            //Make sure there is no overlap and make sure it is clipped
            for (var i = 0; i < regions.Count; i++)
            {
                var poly = PolygonN.GenericClip(polygon, regions[i]);
                if (poly.Count == 1)
                    regions[i] = (PolygonN)poly[0];
            }
        }

        /// <summary>
        /// Walking backwards leaves the side pieces appended to regions past the current index, so
        /// they are not revisited for this opening. It also means RemoveAt(i) shifts nothing still
        /// to be checked.
        /// </summary>
        private static void BreakRegionsAroundOpening(FRect openingRectangle, PolygonN openingPolygon, List<PolygonN> regions, List<PolygonN> openingRegions)
        {
            // Go through base polygons backwards
            for (var i = regions.Count - 1; i >= 0; i--)
            {
                var region = regions[i];
                if (!region.Overlaps(openingPolygon))
                    continue;

                regions.RemoveAt(i);

                var leftLine = new LineEq(openingRectangle.BottomLeft, openingRectangle.TopLeft);
                var rightLine = new LineEq(openingRectangle.BottomRight, openingRectangle.TopRight);
                var topLine = new LineEq(openingRectangle.TopLeft, openingRectangle.TopRight);
                var bottomLine = new LineEq(openingRectangle.BottomLeft, openingRectangle.BottomRight);

                var leftFullSplit = SplitPolygon(leftLine, region, out var leftPoly, out var midPoly);
                var rightFullSplit = SplitPolygon(rightLine, region, out var rightMidPoly, out var rightPoly);

                var remainingRegion = region;
                // If both vertical lines cut, the side pieces return to regions and the strip
                // between the lines remains. If one cuts, only that side is split off. If neither
                // cuts, the whole region remains.
                if (leftFullSplit && rightFullSplit)
                {
                    regions.Add(leftPoly);
                    regions.Add(rightPoly); //full polygon split
                    // Clipping the two middle halves against each other and taking the first piece
                    // gives the part between both lines.
                    remainingRegion = (PolygonN.GenericClip(midPoly, rightMidPoly)[0]) as PolygonN;
                }
                else if (leftFullSplit)
                {
                    regions.Add(leftPoly);
                    remainingRegion = midPoly;
                }
                else if (rightFullSplit)
                {
                    regions.Add(rightPoly);
                    remainingRegion = rightMidPoly;
                }

                // Top/bottom splits
                PolygonN topRegion; // new opening region
                // A false return is forced to null because SplitPolygon can fill an out value yet
                // return false when its second clip does nothing. The strip between the top and
                // bottom lines goes into neither list.
                if (!SplitPolygon(topLine, remainingRegion, out topRegion, out midPoly))
                    topRegion = null;

                if (!SplitPolygon(bottomLine, remainingRegion, out _, out var bottomRegion))
                    bottomRegion = null;

                MergeOpeningFragments(openingPolygon, topRegion, bottomRegion, openingRegions);
            }
        }

        /// <summary>
        /// Clips to the line for positivePoly, then to the same line with A, B and C negated for
        /// negativePoly, which keeps the opposite half-plane. Both stay null when the first clip
        /// does not cut. The return is the second clip's flag, and duplicate points within
        /// tolerance are removed from both pieces.
        /// </summary>
        internal static bool SplitPolygon(LineEq line, PolygonN polyToSplit, out PolygonN negativePoly, out PolygonN positivePoly)
        {
            positivePoly = null;
            negativePoly = null;

            var clipped = polyToSplit.ClipTo(line, out var didClip);
            if (didClip)
            {
                positivePoly = clipped;
                var complement = new LineEq(-line.A, -line.B, -line.C);
                negativePoly = polyToSplit.ClipTo(complement, out didClip);

                positivePoly = positivePoly.RemovedDuplicatePoints(Units.ToleranceDistance);
                negativePoly = negativePoly.RemovedDuplicatePoints(Units.ToleranceDistance);
            }

            return didClip;
        }

        /// <summary>
        ///     This method takes the two polygons created above the top and below the bottom edges of the opening and attempts
        ///     to merge them to the union of the possible pieces on the left and right that may remain.
        /// </summary>
        private static void MergeOpeningFragments(PolygonN openingPolygon, PolygonN topOpeningRegion, PolygonN bottomOpeningRegion, List<PolygonN> openingRegions)
        {
            // Get the union of top/bottom and left/right and subtract the opening to get remaining polygons.
            var unionOfFragments = openingPolygon.BoundingBox() - openingPolygon;
            // For a rectangular opening the difference is empty; otherwise it holds the gaps
            // between the opening and its box.
            if (unionOfFragments.Count > 0)
            {
                var finalFragments = new List<PolygonN>();
                // Each difference piece is split into simple polygons and then at pinch points
                // before merging.
                foreach (PolygonN twistedFragment in unionOfFragments)
                    foreach (var complexFragments in twistedFragment.BreakComplexPolygon())
                        foreach (var fragment in complexFragments.BreakAtPinchPoints())
                            finalFragments.Add(fragment);

                // Walking backward keeps RemoveAt from skipping fragments. A fragment joins the
                // top region if their union is one polygon, else the bottom region by the same
                // test, else it stays a separate opening region.
                for (var i = finalFragments.Count - 1; i >= 0; i--)
                {
                    var fragment = finalFragments[i];
                    if (topOpeningRegion != null)
                    {
                        ArrayList topResults = PolygonN.Union(topOpeningRegion, fragment, false);
                        if (topResults.Count == 1)
                        {
                            topOpeningRegion = (PolygonN)topResults[0];
                            topOpeningRegion = topOpeningRegion.RemoveCollinearPoints(Units.ToleranceDistance, true);
                            finalFragments.RemoveAt(i);
                            continue;
                        }
                    }

                    if (bottomOpeningRegion != null)
                    {
                        ArrayList bottomResults = PolygonN.Union(bottomOpeningRegion, fragment, false);
                        if (bottomResults.Count == 1)
                        {
                            bottomOpeningRegion = (PolygonN)bottomResults[0];
                            bottomOpeningRegion = bottomOpeningRegion.RemoveCollinearPoints(Units.ToleranceDistance, true);
                            finalFragments.RemoveAt(i);
                        }
                    }
                }

                foreach (var fragment in finalFragments)
                    openingRegions.Add(fragment);
            }

            if (topOpeningRegion != null)
                openingRegions.Add(topOpeningRegion);

            if (bottomOpeningRegion != null)
                openingRegions.Add(bottomOpeningRegion);
        }
        #endregion
    }
}
