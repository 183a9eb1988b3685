using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>The extreme of a point list that a search asks for.</summary>
    public enum ExtremePoint
    {
        Left,
        Leftmost,
        Right,
        Rightmost,
        Top,
        Up,
        Bottom,
        Bottommost
    }

    /// <summary>
    /// An ordered list of points: a polyline or the vertices of a polygon.
    /// </summary>
    public class Vector2Collection : List<Vector2>
    {
        public Vector2Collection()
        {
        }

        public Vector2Collection(int capacity)
            : base(capacity)
        {
        }

        public Vector2Collection(IEnumerable<Vector2> points)
            : base(points)
        {
        }

        public void Add(double x, double y) => Add(new Vector2(x, y));

        /// <summary>The smallest rectangle that holds every point (empty for no points).</summary>
        public Rectangle Extents
        {
            get
            {
                if (Count == 0) return new Rectangle();
                double minX = this.Min(p => p.X), minY = this.Min(p => p.Y);
                return new Rectangle(new Vector2(minX, minY), new Vector2(this.Max(p => p.X), this.Max(p => p.Y)));
            }
        }

        /// <summary>The mean of the points.</summary>
        public Vector2 Centre => Count == 0 ? Vector2.Origin : new Vector2(this.Average(p => p.X), this.Average(p => p.Y));

        /// <summary>The index of the first point at the requested extreme, or -1 for no points.</summary>
        public int IndexOfExtreme(ExtremePoint extreme)
        {
            int result = -1;
            for (int index = 0; index < Count; ++index)
            {
                if (result < 0 || IsBeyond(this[index], this[result], extreme)) result = index;
            }
            return result;
        }

        public Vector2 FindExtremePoint(ExtremePoint extreme)
        {
            int index = IndexOfExtreme(extreme);
            return index < 0 ? Vector2.Origin : this[index];
        }

        private static bool IsBeyond(Vector2 candidate, Vector2 current, ExtremePoint extreme)
        {
            switch (extreme)
            {
                case ExtremePoint.Left:
                case ExtremePoint.Leftmost:
                    return candidate.X < current.X;
                case ExtremePoint.Right:
                case ExtremePoint.Rightmost:
                    return candidate.X > current.X;
                // The frame image's world has Y growing downwards: the top is the smallest Y.
                case ExtremePoint.Top:
                case ExtremePoint.Up:
                    return candidate.Y < current.Y;
                default:
                    return candidate.Y > current.Y;
            }
        }

        public void Translate(Vector2 offset)
        {
            for (int index = 0; index < Count; ++index) this[index] += offset;
        }

        public Vector2Collection TranslateTo(Vector2 offset) => new Vector2Collection(this.Select(p => p + offset));

        public void Scale(Vector2 scale)
        {
            for (int index = 0; index < Count; ++index) this[index] *= scale;
        }

        public void Scale(double scale) => Scale(new Vector2(scale, scale));

        public Vector2Collection ScaleTo(Vector2 scale) => new Vector2Collection(this.Select(p => p * scale));

        public Vector2Collection ScaleTo(double scale) => ScaleTo(new Vector2(scale, scale));

        public Vector2Collection TransformTo(Matrix2 matrix) => new Vector2Collection(this.Select(matrix.Transform));

        /// <summary>Removes each point that lies within the tolerance of the point before it.</summary>
        public void DeleteCoincidentPoints(double tolerance)
        {
            for (int index = Count - 1; index > 0; --index)
            {
                if (this[index].IsNearEqual(this[index - 1], tolerance)) RemoveAt(index);
            }
        }

        public void SortByDistanceFromPoint(Vector2 point, bool ascending)
        {
            Sort((a, b) => ascending ? a.DistanceSquare(point).CompareTo(b.DistanceSquare(point))
                                     : b.DistanceSquare(point).CompareTo(a.DistanceSquare(point)));
        }
    }
}
