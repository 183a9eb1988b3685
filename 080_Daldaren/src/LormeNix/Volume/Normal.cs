/*
 * Holds a unit direction built from components or from two points, and offers dot and cross
 * products. Create normalizes its input and returns null for a near-zero vector, so CrossProduct
 * yields null for parallel inputs.
 */
using System.Diagnostics;

namespace LormeNix.Volume
{
    [DebuggerDisplay("({_a}, {_b}, {_c})")]
    public class Normal
    {
        private readonly double _a;
        private readonly double _b;
        private readonly double _c;

        public double A
        {
            get { return _a; }
        }

        public double B
        {
            get { return _b; }
        }

        public double C
        {
            get { return _c; }
        }

        private Normal(double a, double b, double c)
        {
            _a = a;
            _b = b;
            _c = c;
        }

        public static Normal Create(Point startPoint, Point endPoint)
        {
            var a = endPoint.X - startPoint.X;
            var b = endPoint.Y - startPoint.Y;
            var c = endPoint.Z - startPoint.Z;

            return Create(a, b, c);
        }

        /// <summary>
        /// Example: (3, 0, 4) has squared length 25 and becomes (0.6, 0, 0.8); input that is
        /// exactly unit length is stored without a square root.
        /// </summary>
        public static Normal Create(double a, double b, double c)
        {
            var m = a * a + b * b + c * c;

            if (Tolerance.IsZeroNormalSq(m))
            {
                return null;
            }

            if (m == 1.0)
            {
                return new Normal(a, b, c);
            }

            var m1 = System.Math.Sqrt(m);
            return new Normal(a / m1, b / m1, c / m1);
        }

        /// <summary>
        /// For two unit normals this is the cosine of the angle between them.
        /// </summary>
        public static double DotProduct(Normal v1, Normal v2)
        {
            return v1._a * v2._a + v1._b * v2._b + v1._c * v2._c;
        }

        public static Normal CrossProduct(Normal v1, Normal v2)
        {
            var tt = v1._b * v2._c - v1._c * v2._b;
            var s = v1._c * v2._a - v1._a * v2._c;
            var h = v1._a * v2._b - v1._b * v2._a;

            return Create(tt, s, h);
        }
    }
}
