using System;

// The vector arithmetic that the 3D views and their camera (Camera3D) move, turn and compare
// points with (written from part 020's callers; the turning follows the sign of the renderer's
// Vector3.Rotate in part 304, LormeNix.Utilities.Renderer).
namespace Daldaren.Shared
{
    public partial struct Vector3DStruct
    {
        public static readonly Vector3DStruct UnitX = new Vector3DStruct(1, 0, 0);

        public static readonly Vector3DStruct UnitY = new Vector3DStruct(0, 1, 0);

        /// <summary>
        /// The vector's length.
        /// </summary>
        public float Length
        {
            get { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        /// <summary>
        /// True when no component is NaN or infinite.
        /// </summary>
        public bool IsValid()
        {
            return !(float.IsNaN(X) || float.IsInfinity(X) || float.IsNaN(Y) || float.IsInfinity(Y) || float.IsNaN(Z) || float.IsInfinity(Z));
        }

        /// <summary>
        /// The vector at unit length; a zero vector stays zero.
        /// </summary>
        public static Vector3DStruct Normalize(Vector3DStruct vector)
        {
            vector.Normalize();
            return vector;
        }

        public static Vector3DStruct Scale(Vector3DStruct vector, float factor)
        {
            return new Vector3DStruct(vector.X * factor, vector.Y * factor, vector.Z * factor);
        }

        public static Vector3DStruct Add(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3DStruct Subtract(Vector3DStruct a, Vector3DStruct b)
        {
            return new Vector3DStruct(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public void Scale(float factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        public void Translate(Vector3DStruct offset)
        {
            X += offset.X;
            Y += offset.Y;
            Z += offset.Z;
        }

        public void Translate(float x, float y, float z)
        {
            X += x;
            Y += y;
            Z += z;
        }

        /// <summary>
        /// Turns the vector about the axis (through the origin) by the angle in radians. The sign
        /// is the renderer's (part 304's Vector3.Rotate): about UnitZ, a quarter turn takes UnitX
        /// to -UnitY. A zero axis leaves the vector scaled by the angle's cosine, as there.
        /// </summary>
        public void Rotate(Vector3DStruct axis, float angle)
        {
            this = Rotate(axis, this, angle);
        }

        /// <summary>
        /// The point turned about the axis (through the origin) by the angle in radians.
        /// </summary>
        public static Vector3DStruct Rotate(Vector3DStruct axis, Vector3DStruct point, float angle)
        {
            axis.Normalize();
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            double t = 1 - c;
            return new Vector3DStruct(
                (float)(point.X * (axis.X * axis.X * t + c) + point.Y * (axis.X * axis.Y * t + axis.Z * s) + point.Z * (axis.X * axis.Z * t - axis.Y * s)),
                (float)(point.X * (axis.X * axis.Y * t - axis.Z * s) + point.Y * (axis.Y * axis.Y * t + c) + point.Z * (axis.Y * axis.Z * t + axis.X * s)),
                (float)(point.X * (axis.X * axis.Z * t + axis.Y * s) + point.Y * (axis.Y * axis.Z * t - axis.X * s) + point.Z * (axis.Z * axis.Z * t + c)));
        }

        /// <summary>
        /// Component-wise equality (NaN components compare equal, as float.Equals has it).
        /// </summary>
        public static bool operator ==(Vector3DStruct a, Vector3DStruct b)
        {
            return a.X.Equals(b.X) && a.Y.Equals(b.Y) && a.Z.Equals(b.Z);
        }

        public static bool operator !=(Vector3DStruct a, Vector3DStruct b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3DStruct && this == (Vector3DStruct)obj;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = X.GetHashCode();
                hash = (hash * 397) ^ Y.GetHashCode();
                return (hash * 397) ^ Z.GetHashCode();
            }
        }
    }
}
