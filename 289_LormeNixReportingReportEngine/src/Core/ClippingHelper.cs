using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Clips lines, polylines and polygons to a rectangle, and says whether a shape lies inside
    /// it, outside it, or across its edge.
    /// </summary>
    internal static class ClippingHelper
    {
        internal enum Status
        {
            Inside,
            Outside,
            Overlapping
        }

        [Flags]
        private enum Outcode
        {
            Inside = 0,
            Left = 1,
            Right = 2,
            Bottom = 4,
            Top = 8
        }

        private static Outcode Code(Rect clip, Point point)
        {
            Outcode code = Outcode.Inside;
            if (point.X < clip.Left) code |= Outcode.Left;
            else if (point.X > clip.Right) code |= Outcode.Right;
            if (point.Y < clip.Top) code |= Outcode.Top;
            else if (point.Y > clip.Bottom) code |= Outcode.Bottom;
            return code;
        }

        /// <summary>
        /// Cuts the segment to the rectangle (Cohen-Sutherland); Outside when none of it is
        /// inside, Overlapping when it was cut.
        /// </summary>
        internal static Status ClipLineSegment(Rect clip, ref Point start, ref Point end)
        {
            Outcode codeStart = Code(clip, start);
            Outcode codeEnd = Code(clip, end);
            bool cut = false;
            while (true)
            {
                if ((codeStart | codeEnd) == Outcode.Inside)
                    return cut ? Status.Overlapping : Status.Inside;
                if ((codeStart & codeEnd) != Outcode.Inside)
                    return Status.Outside;
                cut = true;
                Outcode outside = codeStart != Outcode.Inside ? codeStart : codeEnd;
                double x;
                double y;
                if ((outside & Outcode.Bottom) != 0)
                {
                    x = start.X + (end.X - start.X) * (clip.Bottom - start.Y) / (end.Y - start.Y);
                    y = clip.Bottom;
                }
                else if ((outside & Outcode.Top) != 0)
                {
                    x = start.X + (end.X - start.X) * (clip.Top - start.Y) / (end.Y - start.Y);
                    y = clip.Top;
                }
                else if ((outside & Outcode.Right) != 0)
                {
                    y = start.Y + (end.Y - start.Y) * (clip.Right - start.X) / (end.X - start.X);
                    x = clip.Right;
                }
                else
                {
                    y = start.Y + (end.Y - start.Y) * (clip.Left - start.X) / (end.X - start.X);
                    x = clip.Left;
                }
                if (outside == codeStart)
                {
                    start = new Point(x, y);
                    codeStart = Code(clip, start);
                }
                else
                {
                    end = new Point(x, y);
                    codeEnd = Code(clip, end);
                }
            }
        }

        /// <summary>
        /// Cuts a polyline into the figures that lie inside the rectangle.
        /// </summary>
        internal static Status ClipPolyline(Rect clip, IList<Point> points, bool isClosed, out List<Point[]> figures)
        {
            figures = new List<Point[]>();
            List<Point> path = new List<Point>(points);
            if (isClosed && path.Count > 1)
                path.Add(path[0]);
            List<Point> current = null;
            bool anyCut = false;
            bool anyInside = false;
            for (int i = 0; i + 1 < path.Count; i++)
            {
                Point start = path[i];
                Point end = path[i + 1];
                Status status = ClipLineSegment(clip, ref start, ref end);
                if (status == Status.Outside)
                {
                    anyCut = true;
                    Close(ref current, figures);
                    continue;
                }
                anyInside = true;
                if (status == Status.Overlapping)
                    anyCut = true;
                if (current == null || current[current.Count - 1] != start)
                {
                    Close(ref current, figures);
                    current = new List<Point> { start };
                }
                current.Add(end);
            }
            Close(ref current, figures);
            if (!anyInside)
                return Status.Outside;
            return anyCut ? Status.Overlapping : Status.Inside;
        }

        private static void Close(ref List<Point> current, List<Point[]> figures)
        {
            if (current != null && current.Count > 1)
                figures.Add(current.ToArray());
            current = null;
        }

        /// <summary>
        /// Cuts a polygon to the rectangle (Sutherland-Hodgman).
        /// </summary>
        internal static Status ClipPolygon(Rect clip, IList<Point> points, out List<Point> clipped)
        {
            clipped = new List<Point>(points);
            if (points.All(p => Code(clip, p) == Outcode.Inside))
                return Status.Inside;
            clipped = ClipEdge(clipped, p => p.X >= clip.Left, (a, b) => Intersect(a, b, clip.Left, true));
            clipped = ClipEdge(clipped, p => p.X <= clip.Right, (a, b) => Intersect(a, b, clip.Right, true));
            clipped = ClipEdge(clipped, p => p.Y >= clip.Top, (a, b) => Intersect(a, b, clip.Top, false));
            clipped = ClipEdge(clipped, p => p.Y <= clip.Bottom, (a, b) => Intersect(a, b, clip.Bottom, false));
            return clipped.Count < 3 ? Status.Outside : Status.Overlapping;
        }

        private static List<Point> ClipEdge(List<Point> input, Func<Point, bool> inside, Func<Point, Point, Point> intersect)
        {
            List<Point> output = new List<Point>();
            for (int i = 0; i < input.Count; i++)
            {
                Point current = input[i];
                Point previous = input[(i + input.Count - 1) % input.Count];
                if (inside(current))
                {
                    if (!inside(previous))
                        output.Add(intersect(previous, current));
                    output.Add(current);
                }
                else if (inside(previous))
                {
                    output.Add(intersect(previous, current));
                }
            }
            return output;
        }

        private static Point Intersect(Point a, Point b, double value, bool vertical)
        {
            if (vertical)
            {
                double t = (value - a.X) / (b.X - a.X);
                return new Point(value, a.Y + t * (b.Y - a.Y));
            }
            double s = (value - a.Y) / (b.Y - a.Y);
            return new Point(a.X + s * (b.X - a.X), value);
        }
    }
}
