using System;

namespace Daldaren.Geometry
{
    /// <summary>
    /// An affine 3D transformation: p' = M * p + T. A new matrix is the identity.
    /// </summary>
    [Serializable]
    public partial class Matrix3D
    {
        // Rows of [M | T].
        private readonly double[,] cells = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 } };

        /// <summary>
        /// Makes this the rigid motion that lays the first plane on the second, with the first axis
        /// along the second. Each plane's frame has its origin at the plane's point nearest the world
        /// origin, Z along the plane's normal, Y along the axis (its part across the normal), and X
        /// completing a right-handed frame.
        /// </summary>
        public void CreateTransformation(Plane3D fromPlane, Vector3D fromAxis, Plane3D toPlane, Vector3D toAxis)
        {
            double[][] from = Frame(fromPlane, fromAxis);
            double[][] to = Frame(toPlane, toAxis);
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    cells[row, column] = to[0][row] * from[0][column] + to[1][row] * from[1][column] + to[2][row] * from[2][column];
                }
            }
            for (int row = 0; row < 3; row++)
            {
                cells[row, 3] = to[3][row] - (cells[row, 0] * from[3][0] + cells[row, 1] * from[3][1] + cells[row, 2] * from[3][2]);
            }
        }

        /// <summary>
        /// The frame's unit X, Y and Z axes and its origin.
        /// </summary>
        private static double[][] Frame(Plane3D plane, Vector3D axis)
        {
            var z = new Vector3D(plane.A, plane.B, plane.C, true);
            var y = new Vector3D(axis);
            float across = y.DotProduct(z);
            y = new Vector3D(y.A - across * z.A, y.B - across * z.B, y.C - across * z.C, true);
            Vector3D x = y.CrossProduct(z);
            double offset = -plane.D / (double)plane.DotProduct(plane);
            return new[]
            {
                new double[] { x.A, x.B, x.C },
                new double[] { y.A, y.B, y.C },
                new double[] { z.A, z.B, z.C },
                new[] { offset * plane.A, offset * plane.B, offset * plane.C },
            };
        }

        /// <summary>
        /// The matrix that undoes this one; a singular matrix gives infinities.
        /// </summary>
        public Matrix3D Inverse()
        {
            var inverse = new Matrix3D();
            double[,] m = cells;
            double determinant = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    // The cofactor of the transposed cell, taken cyclically, which carries its sign.
                    int r1 = (column + 1) % 3, r2 = (column + 2) % 3, c1 = (row + 1) % 3, c2 = (row + 2) % 3;
                    inverse.cells[row, column] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / determinant;
                }
            }
            for (int row = 0; row < 3; row++)
            {
                inverse.cells[row, 3] = -(inverse.cells[row, 0] * m[0, 3] + inverse.cells[row, 1] * m[1, 3] + inverse.cells[row, 2] * m[2, 3]);
            }
            return inverse;
        }

        public static Point3D operator *(Matrix3D matrix, Point3D point)
        {
            double[,] m = matrix.cells;
            return new Point3D(
                (float)(m[0, 0] * point.X + m[0, 1] * point.Y + m[0, 2] * point.Z + m[0, 3]),
                (float)(m[1, 0] * point.X + m[1, 1] * point.Y + m[1, 2] * point.Z + m[1, 3]),
                (float)(m[2, 0] * point.X + m[2, 1] * point.Y + m[2, 2] * point.Z + m[2, 3]));
        }
    }
}
