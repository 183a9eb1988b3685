using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
    /// <summary>
    /// How a surface load on a load cell reaches the cell's sides (part 204's wall load
    /// applicator): the load's pieces cut into bands, each band's load as an equivalent line load
    /// across the cell, that line load shared between the two carrying sides by the lever rule, and
    /// a side's line load handed to the two ends of the side. Written from that caller and from
    /// statics: the values are in the caller's units (pressure times internal lengths); the caller
    /// converts them.
    /// </summary>
    public static partial class LoadApplicationUtility
    {
        /// <summary>
        /// The loaded polygons cut, across the axis, at each of their corners into bands whose
        /// two cut edges run along the axis; each band of a convex polygon has at most four
        /// corners, so that its load has a width at each end. unMergedOpeningsOverlap tells
        /// whether two of the given polygons overlap one another (their load would be counted
        /// twice). The caller's name and the two indices (-1: none) only tell where the call came
        /// from.
        /// </summary>
        public static ArrayList LoadPolysSimplification(ArrayList polygons, LineEq axis, string callerName, int loadIndex, int cellIndex, out bool unMergedOpeningsOverlap)
        {
            unMergedOpeningsOverlap = false;
            var result = new ArrayList();
            if (polygons == null)
            {
                return result;
            }

            float tol = Units.ToleranceDistance;
            for (int i = 0; i < polygons.Count && !unMergedOpeningsOverlap; i++)
            {
                var first = polygons[i] as PolygonN;
                for (int j = i + 1; j < polygons.Count && first != null && first.NumPoints > 2; j++)
                {
                    var second = polygons[j] as PolygonN;
                    if (second == null || second.NumPoints < 3 || !first.IsConvex() || !second.IsConvex())
                    {
                        continue;
                    }
                    PolygonN common = first.ClipConvexToConvex(second);
                    if (common != null && common.NumPoints > 2 && common.Area() > tol * tol)
                    {
                        unMergedOpeningsOverlap = true;
                        break;
                    }
                }
            }

            if (axis == null)
            {
                foreach (object polygon in polygons)
                {
                    result.Add(polygon);
                }
                return result;
            }

            FPoint along = axis.LineDirection;
            FPoint across = new FPoint(-along.Y, along.X);
            foreach (object item in polygons)
            {
                var polygon = item as PolygonN;
                if (polygon == null || polygon.NumPoints < 3)
                {
                    continue;
                }

                var cuts = new List<float>();
                float sMin = float.MaxValue, sMax = float.MinValue;
                foreach (FPoint pt in polygon.Points)
                {
                    cuts.Add(Dot(across, pt));
                    sMin = Math.Min(sMin, Dot(along, pt));
                    sMax = Math.Max(sMax, Dot(along, pt));
                }
                cuts.Sort();
                sMin -= 1;
                sMax += 1;

                float last = cuts[0];
                for (int k = 1; k < cuts.Count; k++)
                {
                    if (cuts[k] - last <= tol)
                    {
                        continue;
                    }
                    var band = new PolygonN(At(along, across, sMin, last), At(along, across, sMax, last), At(along, across, sMax, cuts[k]), At(along, across, sMin, cuts[k]));
                    last = cuts[k];

                    PolygonN piece = polygon.ClipConvexToConvex(band);
                    if (piece == null || piece.NumPoints < 3)
                    {
                        continue;
                    }
                    piece = piece.RemoveCollinearPoints(tol);
                    if (piece != null && piece.NumPoints > 2 && piece.Area() > tol * tol)
                    {
                        result.Add(piece);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The load on the polygon (the intensities given at its corners, varying linearly
        /// between them) as a line load across the cell's strong axis: returns the total load;
        /// aveIntensityPt is where the total acts; minPt and maxPt are the ends of the line
        /// through that point, across the strong axis, over the polygon's extent; botWidth and
        /// topWidth are the line load's intensities at minPt and maxPt, varying linearly between
        /// them with the same total acting at the same place.
        /// </summary>
        public static float GetEquivalentLineLoad(PolygonN polygon, LoadCells cell, List<float> intensities, out FPoint aveIntensityPt, out FPoint minPt, out FPoint maxPt, out float botWidth, out float topWidth)
        {
            FPoint[] points = polygon.Points;
            float total = 0, momentX = 0, momentY = 0;
            for (int i = 1; i + 1 < points.Length; i++)
            {
                FPoint p0 = points[0], p1 = points[i], p2 = points[i + 1];
                float q0 = intensities[0], q1 = intensities[i], q2 = intensities[i + 1];
                float area = 0.5f * ((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y));
                float sumQ = q0 + q1 + q2;
                total += area * sumQ / 3;
                // For linear q and x over a triangle, the integral of q*x is A/12 (sum qi*xi + sum qi * sum xi).
                momentX += area / 12 * (q0 * p0.X + q1 * p1.X + q2 * p2.X + sumQ * (p0.X + p1.X + p2.X));
                momentY += area / 12 * (q0 * p0.Y + q1 * p1.Y + q2 * p2.Y + sumQ * (p0.Y + p1.Y + p2.Y));
            }
            aveIntensityPt = Math.Abs(total) > 1e-12f ? new FPoint(momentX / total, momentY / total) : polygon.Centre();

            FPoint along = cell.StrongAxis.LineDirection;
            FPoint across = new FPoint(-along.Y, along.X);
            float tMin = float.MaxValue, tMax = float.MinValue;
            foreach (FPoint pt in points)
            {
                tMin = Math.Min(tMin, Dot(across, pt));
                tMax = Math.Max(tMax, Dot(across, pt));
            }
            float tCentre = Dot(across, aveIntensityPt);
            float sCentre = Dot(along, aveIntensityPt);
            minPt = At(along, across, sCentre, tMin);
            maxPt = At(along, across, sCentre, tMax);

            float length = tMax - tMin;
            if (length <= 0)
            {
                botWidth = topWidth = 0;
                return total;
            }
            // A linear line load w1..w2 over L has its resultant at L (w1 + 2 w2) / (3 (w1 + w2)) from w1's end.
            float ratio = Math.Max(1f / 3, Math.Min(2f / 3, (tCentre - tMin) / length));
            float sum = 2 * total / length;
            topWidth = sum * (3 * ratio - 1);
            botWidth = sum - topWidth;
            return total;
        }

        /// <summary>
        /// The equivalent line load (botWidth at minPt, topWidth at maxPt) shared between the
        /// cell's start and end sides by the lever rule at each of its ends: pt1 and pt2 are where
        /// the lines along the strong axis through minPt and maxPt meet the start side, lr1 and lr2
        /// where they meet the end side; botDis and bsMag are the start side's line load at pt1 and
        /// pt2, topDis and tsMag the end side's at lr1 and lr2; botFactor and topFactor are the
        /// mean distances from the start side and from the end side to the load. A side that takes
        /// nothing (or that is missing, when the other takes all) is marked as done.
        /// </summary>
        public static void CalculateLoadingSegmentValues(LoadCells cell, LineSeg startWall, LineSeg endWall, float cellLengthOfInterest, bool topSideExists, bool bottomSideExists, FPoint minPt, FPoint maxPt, LineEq minLineEq, LineEq maxLineEq, bool startSideBrg, bool endSideBrg, float topWidth, float botWidth, out FPoint pt1, out FPoint pt2, out FPoint lr1, out FPoint lr2, out float botDis, out float topDis, out float bsMag, out float tsMag, out float botFactor, out float topFactor, out bool isBotSupportEnd, out bool isTopSupportEnd)
        {
            pt1 = pt2 = lr1 = lr2 = null;
            bool hasStart = startWall != null && minLineEq.Intersect(new LineEq(startWall), out pt1) && maxLineEq.Intersect(new LineEq(startWall), out pt2);
            bool hasEnd = endWall != null && minLineEq.Intersect(new LineEq(endWall), out lr1) && maxLineEq.Intersect(new LineEq(endWall), out lr2);

            botDis = topDis = bsMag = tsMag = botFactor = topFactor = 0;
            if (hasStart && hasEnd)
            {
                float toStartMin = pt1.Distance(minPt), toEndMin = lr1.Distance(minPt);
                float toStartMax = pt2.Distance(maxPt), toEndMax = lr2.Distance(maxPt);
                float endShareMin = toStartMin + toEndMin > 0 ? toStartMin / (toStartMin + toEndMin) : 0.5f;
                float endShareMax = toStartMax + toEndMax > 0 ? toStartMax / (toStartMax + toEndMax) : 0.5f;
                botDis = botWidth * (1 - endShareMin);
                bsMag = topWidth * (1 - endShareMax);
                topDis = botWidth * endShareMin;
                tsMag = topWidth * endShareMax;
                botFactor = 0.5f * (toStartMin + toStartMax);
                topFactor = 0.5f * (toEndMin + toEndMax);
            }
            else if (hasStart)
            {
                botDis = botWidth;
                bsMag = topWidth;
                botFactor = 0.5f * (pt1.Distance(minPt) + pt2.Distance(maxPt));
            }
            else if (hasEnd)
            {
                topDis = botWidth;
                tsMag = topWidth;
                topFactor = 0.5f * (lr1.Distance(minPt) + lr2.Distance(maxPt));
            }

            isBotSupportEnd = !hasStart || (botDis == 0 && bsMag == 0);
            isTopSupportEnd = !hasEnd || (topDis == 0 && tsMag == 0);
        }

        /// <summary>
        /// A side's line load (load1 at minPt, load2 at maxPt, linear between) handed to the two
        /// ends of the side by the lever rule: afterwards minPt is the side's end nearer the load's
        /// minPt and maxPt the other end, botW is the load on minPt's end and topW on maxPt's.
        /// </summary>
        public static void AllocateLoadToEnds(LineSeg segment, ref FPoint minPt, ref FPoint maxPt, ref float load1, ref float load2, ref float botW, ref float topW)
        {
            FPoint start = segment[0], end = segment[1];
            float length = segment.Length();
            FPoint direction = segment.LineDirection;
            float a = Dot(direction, minPt) - Dot(direction, start);
            float b = Dot(direction, maxPt) - Dot(direction, start);

            float total = 0.5f * (load1 + load2) * Math.Abs(b - a);
            float centre = Math.Abs(load1 + load2) > 1e-12f ? a + (b - a) * (load1 + 2 * load2) / (3 * (load1 + load2)) : 0.5f * (a + b);
            float onEnd = length > 0 ? total * centre / length : 0.5f * total;
            float onStart = total - onEnd;

            if (a <= b)
            {
                minPt = start;
                maxPt = end;
                botW = onStart;
                topW = onEnd;
            }
            else
            {
                minPt = end;
                maxPt = start;
                botW = onEnd;
                topW = onStart;
            }
        }

        private static float Dot(FPoint direction, FPoint point)
        {
            return direction.X * point.X + direction.Y * point.Y;
        }

        private static FPoint At(FPoint along, FPoint across, float s, float t)
        {
            return new FPoint(along.X * s + across.X * t, along.Y * s + across.Y * t);
        }
    }
}
