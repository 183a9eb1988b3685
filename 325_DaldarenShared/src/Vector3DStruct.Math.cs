using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// Vector arithmetic that the IFC import (part 082) works its meshes with.
    /// </summary>
    public partial struct Vector3DStruct
    {
        public static Vector3DStruct operator -(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3DStruct operator /(Vector3DStruct v, float divisor)
        {
            return new Vector3DStruct(v.X / divisor, v.Y / divisor, v.Z / divisor);
        }

        public static explicit operator Daldaren.Geometry.Vector3D(Vector3DStruct v)
        {
            return new Daldaren.Geometry.Vector3D(v.X, v.Y, v.Z);
        }

        public float Dot(Vector3DStruct other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }

        public Vector3DStruct Cross(Vector3DStruct other)
        {
            return new Vector3DStruct(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
        }

        /// <summary>
        /// Scales the vector to unit length; a zero vector stays as it is.
        /// </summary>
        public void Normalize()
        {
            float length = (float)Math.Sqrt(Dot(this));
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
        }

        public static float Distance(Vector3DStruct a, Vector3DStruct b)
        {
            Vector3DStruct d = a - b;
            return (float)Math.Sqrt(d.Dot(d));
        }
    }
}
