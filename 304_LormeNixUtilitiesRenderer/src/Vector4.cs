namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Homogeneous point (X, Y, Z, W), the clip coordinates of the projection pipeline.
    /// </summary>
    public struct Vector4
    {
        public float X;

        public float Y;

        public float Z;

        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.W = w;
        }

        /// <summary>
        /// A point of 3D space in homogeneous form, W = 1.
        /// </summary>
        public static Vector4 CreatePoint(Vector3 point)
        {
            return new Vector4(point.X, point.Y, point.Z, 1);
        }

        /// <summary>
        /// Transforms a homogeneous point as a row vector, as Vector3.TransformPoint does, but keeps
        /// the fourth column, so a projection matrix yields the W to divide by.
        /// </summary>
        public static Vector4 Transform(Vector4 v, Matrix m)
        {
            return new Vector4(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
                v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);
        }

        /// <summary>
        /// The 3D point after the perspective divide by W.
        /// </summary>
        public Vector3 ToPoint()
        {
            return new Vector3(X / W, Y / W, Z / W);
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", X, Y, Z, W);
        }
    }
}
