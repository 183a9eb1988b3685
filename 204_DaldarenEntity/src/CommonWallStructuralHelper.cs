using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;
using static Daldaren.Shared.DisplayProperties.CommonWallProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The common wall's geometry as the wood wall's structural code reads it: a face's plan line,
    /// the wall's outline in elevation over one face (its top lowered by a trim), and its rake
    /// segments moved by a thickness. Elevation values are in the wall's own frame (x along it
    /// from its start, y the height). Written from its callers (part 204's wood wall: its
    /// fabricated elevation outlines, support islands, plate heights and component lines).
    /// </summary>
    public static class CommonWallStructuralHelper
    {
        /// <summary>
        /// The wall's line in plan on the given side: its primary (front) face, its secondary
        /// (back) face, or its centre line.
        /// </summary>
        public static LineSeg GetWallLineSegment(WallSide side, ICommonWallShared wall)
        {
            CommonWall commonWall = (CommonWall)wall;
            switch (side)
            {
                case WallSide.Secondary:
                    return commonWall.SecondaryLineSegment;
                case WallSide.Centre:
                    return commonWall.CenterSegment;
                default:
                    return commonWall.PrimaryLineSegment;
            }
        }

        /// <summary>
        /// The wall's outline in elevation over its right face: from the face's start to its end
        /// along the wall, its bottom and its top (lowered by the trim).
        /// </summary>
        public static PolygonN GetElevPolygonRight(float trimTopThickness, CommonWall wall)
        {
            return GetElevPolyForSide(wall.PlanViewTransformer.Reverse(wall.RightSegment), trimTopThickness, wall);
        }

        /// <summary>
        /// The wall's outline in elevation over a face, given in the wall's own frame: along the
        /// wall's bottom from the face's start to its end, then back along its top lowered by the
        /// trim, with the rakes' corners between.
        /// </summary>
        public static PolygonN GetElevPolyForSide(LineSeg localFaceSegment, float trimTopThickness, CommonWall wall)
        {
            float start = Math.Min(localFaceSegment.StartPoint.X, localFaceSegment.EndPoint.X);
            float end = Math.Max(localFaceSegment.StartPoint.X, localFaceSegment.EndPoint.X);
            List<FPoint> points = new List<FPoint>();
            points.AddRange(Profile(wall.BottomRakeSegments, wall.BottomHeightLocal(), start, end, 0f));
            List<FPoint> top = Profile(wall.TopRakeSegments, wall.TopHeightLocal(), start, end, -trimTopThickness);
            top.Reverse();
            points.AddRange(top);
            return new PolygonN(points.Count, points.ToArray());
        }

        /// <summary>
        /// The rake segments each moved the thickness across itself, to the side on its left as it
        /// runs (up for a segment running along the wall from its start, as a rake runs), with
        /// neighbouring segments that meet at an angle joined where their moved lines cross.
        /// </summary>
        public static List<LineSeg> OffsetRakeSegments(ArrayList rakeSegments, float thickness)
        {
            List<LineSeg> result = new List<LineSeg>();
            if (rakeSegments == null)
                return result;
            foreach (LineSeg segment in rakeSegments)
            {
                float dx = segment.EndPoint.X - segment.StartPoint.X;
                float dy = segment.EndPoint.Y - segment.StartPoint.Y;
                float length = (float)Math.Sqrt(dx * dx + dy * dy);
                if (length <= Units.ToleranceDistance)
                    continue;
                float nx = -dy / length * thickness;
                float ny = dx / length * thickness;
                result.Add(new LineSeg(new FPoint(segment.StartPoint.X + nx, segment.StartPoint.Y + ny),
                                       new FPoint(segment.EndPoint.X + nx, segment.EndPoint.Y + ny)));
            }
            for (int i = 0; i < result.Count - 1; i++)
            {
                FPoint corner;
                if (new LineEq(result[i]).Intersect(new LineEq(result[i + 1]), out corner) && corner != null)
                {
                    result[i] = new LineSeg(result[i].StartPoint, corner);
                    result[i + 1] = new LineSeg(corner, result[i + 1].EndPoint);
                }
            }
            return result;
        }

        // The points of a rake between start and end along the wall, raised by lift: its height
        // at start, its corners between, its height at end; flat at the given height where the
        // wall has no rake.
        private static List<FPoint> Profile(ArrayList rake, float flatHeight, float start, float end, float lift)
        {
            List<FPoint> corners = new List<FPoint>();
            if (rake != null)
            {
                foreach (LineSeg segment in rake)
                {
                    corners.Add(segment.StartPoint);
                    corners.Add(segment.EndPoint);
                }
            }
            corners.Sort((a, b) => a.X.CompareTo(b.X));
            List<FPoint> points = new List<FPoint>();
            points.Add(new FPoint(start, HeightAt(corners, flatHeight, start) + lift));
            foreach (FPoint corner in corners)
            {
                if (corner.X > start + Units.ToleranceDistance && corner.X < end - Units.ToleranceDistance
                    && points[points.Count - 1].Distance(new FPoint(corner.X, corner.Y + lift)) > Units.ToleranceDistance)
                    points.Add(new FPoint(corner.X, corner.Y + lift));
            }
            points.Add(new FPoint(end, HeightAt(corners, flatHeight, end) + lift));
            return points;
        }

        // The rake's height at x, between the corners either side of it (the first or last
        // corner's height past the rake's ends).
        private static float HeightAt(List<FPoint> corners, float flatHeight, float x)
        {
            if (corners.Count == 0)
                return flatHeight;
            if (x <= corners[0].X)
                return corners[0].Y;
            for (int i = 0; i < corners.Count - 1; i++)
            {
                FPoint a = corners[i];
                FPoint b = corners[i + 1];
                if (x >= a.X && x <= b.X)
                {
                    float span = b.X - a.X;
                    return span <= Units.ToleranceDistance ? a.Y : a.Y + (b.Y - a.Y) * (x - a.X) / span;
                }
            }
            return corners[corners.Count - 1].Y;
        }
    }
}
