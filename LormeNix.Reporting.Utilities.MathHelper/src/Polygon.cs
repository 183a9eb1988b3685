using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>A closed polygon over its vertices.</summary>
    public class Polygon
    {
        public Polygon()
            : this(new Vector2Collection())
        {
        }

        public Polygon(Vector2Collection points)
        {
            Points = points;
        }

        public Polygon(IEnumerable<Vector2> points)
            : this(new Vector2Collection(points))
        {
        }

        public Vector2Collection Points { get; set; }

        /// <summary>The signed area: positive for anticlockwise vertices.</summary>
        public double Area
        {
            get
            {
                double area = 0.0;
                for (int index = 0; index < Points.Count; ++index)
                {
                    area += Points[index].Determinant(Points[(index + 1) % Points.Count]);
                }
                return area / 2.0;
            }
        }

        public Rectangle Extents => Points.Extents;

        /// <summary>Rotates the vertices by the angle (radians) about the centre; coordinates within the tolerance of a whole value are rounded to it.</summary>
        public void Rotate(double angle, Vector2 centre, double tolerance)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int index = 0; index < Points.Count; ++index)
            {
                Vector2 delta = Points[index] - centre;
                var rotated = new Vector2(centre.X + delta.X * cos - delta.Y * sin, centre.Y + delta.X * sin + delta.Y * cos);
                rotated.X = Snap(rotated.X, tolerance);
                rotated.Y = Snap(rotated.Y, tolerance);
                Points[index] = rotated;
            }
        }

        private static double Snap(double value, double tolerance)
        {
            double rounded = Math.Round(value);
            return Math.Abs(value - rounded) <= tolerance ? rounded : value;
        }

        /// <summary>True when the polygons share area or touch: a vertex of one inside the other, or crossing edges.</summary>
        public bool IsOverlapping(Polygon other)
        {
            foreach (Vector2 point in Points)
            {
                if (Legacy.IsPointInOrOnPolygon(point, other.Points, other.Points.Count)) return true;
            }
            foreach (Vector2 point in other.Points)
            {
                if (Legacy.IsPointInOrOnPolygon(point, Points, Points.Count)) return true;
            }
            for (int index = 0; index < Points.Count; ++index)
            {
                Vector2 a = Points[index], b = Points[(index + 1) % Points.Count];
                for (int otherIndex = 0; otherIndex < other.Points.Count; ++otherIndex)
                {
                    if (Legacy.DoesLsegTouchLseg(a, b, other.Points[otherIndex], other.Points[(otherIndex + 1) % other.Points.Count], 0.0)) return true;
                }
            }
            return false;
        }

        /// <summary>Clips the polygon to the rectangle (Sutherland-Hodgman); false when nothing is left.</summary>
        public bool ClipToRectangle(Rectangle rectangle, out Polygon result)
        {
            Vector2Collection points = new Vector2Collection(Points);
            points = Legacy.ClipToLine(points, LineEquation2.CreateVerticalLine(rectangle.X), true);
            points = Legacy.ClipToLine(points, LineEquation2.CreateVerticalLine(rectangle.ExtremeX), false);
            points = Legacy.ClipToLine(points, LineEquation2.CreateHorizontalLine(rectangle.Y), true);
            points = Legacy.ClipToLine(points, LineEquation2.CreateHorizontalLine(rectangle.ExtremeY), false);
            result = new Polygon(points);
            return points.Count >= 3;
        }
    }
}
