using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// An affine transform of 3D points, built up step by step: each call applies after the steps
    /// before it, so Translate(-o), RotateY(a), Translate(o) turns about o.
    /// </summary>
    public class Transform3D
    {
        // Rows of a 3x4 matrix: x' = m[0]x + m[1]y + m[2]z + m[3], and so on.
        private readonly double[] _m = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 };

        public void Translate(float x, float y, float z)
        {
            _m[3] += x;
            _m[7] += y;
            _m[11] += z;
        }

        /// <summary>Turns about the y-axis by the angle in radians, as Point3D.RotationY does.</summary>
        public void RotateY(float angle)
        {
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            Apply(new[] { c, 0, s, 0, 0, 1, 0, 0, -s, 0, c, 0 });
        }

        /// <summary>Turns about the z-axis by the angle in radians, as Point3D.RotationZ does.</summary>
        public void RotateZ(float angle)
        {
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            Apply(new[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0 });
        }

        public Point3D Transform(Point3D point)
        {
            return new Point3D(
                (float)((_m[0] * point.X) + (_m[1] * point.Y) + (_m[2] * point.Z) + _m[3]),
                (float)((_m[4] * point.X) + (_m[5] * point.Y) + (_m[6] * point.Z) + _m[7]),
                (float)((_m[8] * point.X) + (_m[9] * point.Y) + (_m[10] * point.Z) + _m[11]));
        }

        /// <summary>Puts the step after the transform so far: m = step * m.</summary>
        private void Apply(double[] step)
        {
            var result = new double[12];
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    double sum = col == 3 ? step[(row * 4) + 3] : 0.0;
                    for (int k = 0; k < 3; k++)
                    {
                        sum += step[(row * 4) + k] * _m[(k * 4) + col];
                    }

                    result[(row * 4) + col] = sum;
                }
            }

            Array.Copy(result, _m, 12);
        }
    }
}
