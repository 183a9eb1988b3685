using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A four-sided plan polygon, such as a member's outline or a rotated rectangle.</summary>
    public class Polygon4
    {
        private readonly FPoint[] _points = { new FPoint(), new FPoint(), new FPoint(), new FPoint() };

        public Polygon4() : this(Tolerance.Distance)
        {
        }

        public Polygon4(float tolerance)
        {
            InternalTolerance = tolerance;
        }

        public Polygon4(FPoint pt0, FPoint pt1, FPoint pt2, FPoint pt3, float tolerance) : this(tolerance)
        {
            _points[0] = pt0;
            _points[1] = pt1;
            _points[2] = pt2;
            _points[3] = pt3;
        }

        public float InternalTolerance { get; }

        public FPoint this[int index]
        {
            get { return _points[index]; }
            set { _points[index] = value; }
        }

        /// <summary>Rotates the corners about the first corner.</summary>
        public void Rotate(float angle)
        {
            Rotate(angle, _points[0]);
        }

        /// <summary>
        /// Rotates the corners about the origin by the angle in radians. With y up a positive angle
        /// turns clockwise: about (0, 0), pi/2 takes (1, 0) to (0, -1).
        /// </summary>
        public void Rotate(float angle, FPoint origin)
        {
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            for (int i = 0; i < 4; i++)
            {
                FPoint p = _points[i] - origin;
                _points[i] = new FPoint((float)((p.X * c) + (p.Y * s)), (float)((-p.X * s) + (p.Y * c))) + origin;
            }
        }

        /// <summary>The axis-aligned rectangle around the corners.</summary>
        public FRect BoundsRect()
        {
            float left = _points[0].X;
            float right = left;
            float low = _points[0].Y;
            float high = low;
            for (int i = 1; i < 4; i++)
            {
                left = Math.Min(left, _points[i].X);
                right = Math.Max(right, _points[i].X);
                low = Math.Min(low, _points[i].Y);
                high = Math.Max(high, _points[i].Y);
            }

            return new FRect(left, high, right, low);
        }
    }
}
