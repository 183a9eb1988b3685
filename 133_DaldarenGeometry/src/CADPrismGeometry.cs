using System;

// The geometry part 193's CAD prism calls (written from its callers; no part declares them).
namespace Daldaren.Geometry
{
    public partial class Matrix3D
    {
        /// <summary>
        /// Turns what this transformation places by the angle (radians) about its local Z axis
        /// first: points are rotated about Z, then transformed as before.
        /// </summary>
        public void RotationZ(float angle)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int row = 0; row < 3; row++)
            {
                double x = cells[row, 0], y = cells[row, 1];
                cells[row, 0] = x * cos + y * sin;
                cells[row, 1] = y * cos - x * sin;
            }
        }

        /// <summary>
        /// Sets the move of this transformation to the (x, y, z) given.
        /// </summary>
        public void Translation(float[] offset)
        {
            for (int row = 0; row < 3; row++)
                cells[row, 3] = offset[row];
        }
    }

    public partial class Transform3D
    {
        /// <summary>
        /// The point this transformation carries onto the given one.
        /// </summary>
        public Point3D Reverse(Point3D point)
        {
            return Inverse() * point;
        }
    }

    public partial class Vector3D
    {
        public static Vector3D UnitY => new Vector3D(0, 1, 0);
    }

    public partial class LineSeg3D
    {
        /// <summary>
        /// The segment seen from above (Z dropped), as the 2D hit tests take it.
        /// </summary>
        public static implicit operator LineSeg(LineSeg3D segment)
        {
            return segment?.LineSeg2D();
        }

        /// <summary>
        /// Whether the point lies on the segment seen from above, within the tolerance.
        /// </summary>
        public bool PointOn(FPoint point, float tolerance)
        {
            return LineSeg2D().PointOn(point, tolerance);
        }
    }
}
