using System;

namespace Daldaren.Geometry
{
    // Members that part 080's members call.
    public partial class Matrix3D
    {
        /// <summary>
        /// Lays the first plane on the second by the rigid motion that keeps the direction of their
        /// crossing line (for parallel planes, the first plane's x direction).
        /// </summary>
        public void CreateTransformation(Plane3D fromPlane, Plane3D toPlane)
        {
            Vector3D axis = fromPlane.CrossProduct(toPlane);
            if (axis.Length() <= Tolerances.Tol3D)
            {
                var z = new Vector3D(fromPlane.A, fromPlane.B, fromPlane.C, true);
                axis = Math.Abs(z.A) < 0.9f ? new Vector3D(1, 0, 0) : new Vector3D(0, 1, 0);
            }
            CreateTransformation(fromPlane, axis, toPlane, axis);
        }

        /// <summary>
        /// Follows this transformation by a move.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            cells[0, 3] += x;
            cells[1, 3] += y;
            cells[2, 3] += z;
        }

        /// <summary>
        /// Follows this transformation by a rotation of the angle (radians, right-handed) about the
        /// axis through the origin.
        /// </summary>
        public void Rotate(float axisX, float axisY, float axisZ, float angle)
        {
            double length = Math.Sqrt(axisX * axisX + axisY * axisY + axisZ * axisZ);
            if (length == 0)
                return;
            double x = axisX / length, y = axisY / length, z = axisZ / length;
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[,] r =
            {
                { t * x * x + c, t * x * y - s * z, t * x * z + s * y },
                { t * x * y + s * z, t * y * y + c, t * y * z - s * x },
                { t * x * z - s * y, t * y * z + s * x, t * z * z + c },
            };
            var result = new double[3, 4];
            for (int row = 0; row < 3; row++)
                for (int column = 0; column < 4; column++)
                    result[row, column] = r[row, 0] * cells[0, column] + r[row, 1] * cells[1, column] + r[row, 2] * cells[2, column];
            Array.Copy(result, cells, cells.Length);
        }
    }
}
