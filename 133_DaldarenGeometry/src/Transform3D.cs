using System;

namespace Daldaren.Geometry
{
    /// <summary>
    /// An affine 3D transformation (a Matrix3D) that places points: a new one is the identity.
    /// </summary>
    [Serializable]
    public partial class Transform3D : Matrix3D
    {
        public Point3D Transform(Point3D point)
        {
            return this * point;
        }

        /// <summary>
        /// Whether the transformation leaves every point where it is: it keeps the origin and the
        /// three unit points.
        /// </summary>
        public bool IsIdentity()
        {
            return Keeps(0, 0, 0) && Keeps(1, 0, 0) && Keeps(0, 1, 0) && Keeps(0, 0, 1);
        }

        private bool Keeps(float x, float y, float z)
        {
            Point3D point = this * new Point3D(x, y, z);
            return point.X == x && point.Y == y && point.Z == z;
        }
    }
}
