using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall's top and bottom as its rake segments give them (in its own frame: x along it from
    /// its start, y the height), or flat at its top and bottom heights when it has none: whether
    /// they slope or step, how high they reach, the segment at a place, the wall's height, its
    /// extent along itself and its outline in elevation.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>Whether the wall's top (or bottom) is not level along it.</summary>
        public bool IsTopRaked
        {
            get { return IsRaked(TopRakeSegments); }
        }

        public bool IsBottomRaked
        {
            get { return IsRaked(BottomRakeSegments); }
        }

        /// <summary>Whether the wall's top (or bottom) steps: one of its rake segments stands upright.</summary>
        public bool ContainsSteppedRakeSeg(bool top)
        {
            foreach (LineSeg segment in (top ? TopRakeSegments : BottomRakeSegments) ?? new ArrayList())
            {
                if (Math.Abs(segment.EndPoint.X - segment.StartPoint.X) <= Units.ToleranceDistance
                    && Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y) > Units.ToleranceDistance)
                    return true;
            }
            return false;
        }

        /// <summary>Whether the wall's top (or bottom) slopes: one of its rake segments rises along the wall.</summary>
        public bool ContainsSlopedRakeSeg(bool top)
        {
            foreach (LineSeg segment in (top ? TopRakeSegments : BottomRakeSegments) ?? new ArrayList())
            {
                if (Math.Abs(segment.EndPoint.X - segment.StartPoint.X) > Units.ToleranceDistance
                    && Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y) > Units.ToleranceDistance)
                    return true;
            }
            return false;
        }

        /// <summary>The lowest and highest points of the wall's top, and of its bottom.</summary>
        public float MinimumHeightOfTopRakes
        {
            get { return Extreme(TopRakeSegments, false, TopHeightLocal()); }
        }

        public float MaximumHeightOfTopRakes
        {
            get { return Extreme(TopRakeSegments, true, TopHeightLocal()); }
        }

        public float MinimumHeightOfBottomRakes
        {
            get { return Extreme(BottomRakeSegments, false, BottomHeightLocal()); }
        }

        public float MaximumHeightOfBottomRakes
        {
            get { return Extreme(BottomRakeSegments, true, BottomHeightLocal()); }
        }

        /// <summary>The wall's full height: from the lowest point of its bottom to the highest of its top.</summary>
        public float WallHeight
        {
            get { return MaximumHeightOfTopRakes - MinimumHeightOfBottomRakes; }
        }

        /// <summary>The segment of the wall's top over x along it (the first one when x falls where two
        /// meet); a wall with no rakes gives its flat top along its length; null when x is past its ends.</summary>
        public LineSeg GetTopRakeSegAtLocalX(float x)
        {
            ArrayList rake = TopRakeSegments;
            if (rake == null || rake.Count == 0)
            {
                if (x < -Units.ToleranceDistance || x > Length + Units.ToleranceDistance)
                    return null;
                float top = TopHeightLocal(x);
                return new LineSeg(new FPoint(0f, top), new FPoint(Length, top));
            }
            foreach (LineSeg segment in rake)
            {
                float start = Math.Min(segment.StartPoint.X, segment.EndPoint.X);
                float end = Math.Max(segment.StartPoint.X, segment.EndPoint.X);
                if (x >= start - Units.ToleranceDistance && x <= end + Units.ToleranceDistance)
                    return segment;
            }
            return null;
        }

        /// <summary>Where the wall's faces start and end along it, in its own frame (a corner can take
        /// a face past the reference segment's ends).</summary>
        public float LocalStartX
        {
            get { return Math.Min(PlanViewTransformer.Reverse(LeftSegment[0]).X, PlanViewTransformer.Reverse(RightSegment[0]).X); }
        }

        public float LocalEndX
        {
            get { return Math.Max(PlanViewTransformer.Reverse(LeftSegment[1]).X, PlanViewTransformer.Reverse(RightSegment[1]).X); }
        }

        /// <summary>The wall's outline in elevation (x along it from its start, y the height): along its
        /// bottom from its start, back along its top; grown by the given distance on every side (0
        /// for the wall itself).</summary>
        public PolygonN GetWallElevPolygon(float grow = 0f)
        {
            List<FPoint> points = new List<FPoint>();
            foreach (FPoint point in Profile(BottomRakeSegments, BottomHeightLocal()))
                points.Add(new FPoint(point.X, point.Y - grow));
            List<FPoint> top = Profile(TopRakeSegments, TopHeightLocal());
            top.Reverse();
            foreach (FPoint point in top)
                points.Add(new FPoint(point.X, point.Y + grow));
            if (grow != 0f)
            {
                float start = 0f, end = Length;
                for (int i = 0; i < points.Count; i++)
                {
                    FPoint point = points[i];
                    if (Math.Abs(point.X - start) <= Units.ToleranceDistance)
                        points[i] = new FPoint(point.X - grow, point.Y);
                    else if (Math.Abs(point.X - end) <= Units.ToleranceDistance)
                        points[i] = new FPoint(point.X + grow, point.Y);
                }
            }
            return new PolygonN(points.ToArray());
        }

        // The points along a top or bottom from the wall's start to its end, each once.
        private List<FPoint> Profile(ArrayList rake, float flatHeight)
        {
            List<FPoint> points = new List<FPoint>();
            if (rake == null || rake.Count == 0)
            {
                points.Add(new FPoint(0f, flatHeight));
                points.Add(new FPoint(Length, flatHeight));
                return points;
            }
            foreach (LineSeg segment in rake)
            {
                foreach (FPoint point in new[] { segment.StartPoint, segment.EndPoint })
                {
                    if (points.Count == 0 || points[points.Count - 1].Distance(point) > Units.ToleranceDistance)
                        points.Add(point);
                }
            }
            return points;
        }

        private static bool IsRaked(ArrayList rake)
        {
            if (rake == null || rake.Count == 0)
                return false;
            float level = ((LineSeg)rake[0]).StartPoint.Y;
            foreach (LineSeg segment in rake)
            {
                if (Math.Abs(segment.StartPoint.Y - level) > Units.ToleranceDistance || Math.Abs(segment.EndPoint.Y - level) > Units.ToleranceDistance)
                    return true;
            }
            return false;
        }

        private static float Extreme(ArrayList rake, bool highest, float flatHeight)
        {
            if (rake == null || rake.Count == 0)
                return flatHeight;
            float value = highest ? float.MinValue : float.MaxValue;
            foreach (LineSeg segment in rake)
            {
                foreach (float y in new[] { segment.StartPoint.Y, segment.EndPoint.Y })
                    value = highest ? Math.Max(value, y) : Math.Min(value, y);
            }
            return value;
        }
    }
}
