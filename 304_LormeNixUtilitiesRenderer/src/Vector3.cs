using System;



namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Data structure for Vector3 containing X, Y and Z single-precision float values representing a three dimensional point.
    /// </summary>
    public struct Vector3
    {
        /// <summary>
        /// X component of this Vector3.
        /// </summary>
        public float X;
        
        /// <summary>
        /// Y component of this Vector3.
        /// </summary>
        public float Y;
        
        /// <summary>
        /// Z component of this Vector3.
        /// </summary>
        public float Z;
        
        /// <summary>
        /// A Vector3 with a value of 0, 0, 0.
        /// </summary>
        public static readonly Vector3 Empty = new Vector3();
                
        /// <summary>
        /// A Vector3 index for X toward a position of 1, 0, 0.
        /// </summary>
        public static readonly Vector3 UnitX = new Vector3(1,0,0);

        /// <summary>
        /// A Vector3 index for Y toward a position of 0, 1, 0.
        /// </summary>
        public static readonly Vector3 UnitY = new Vector3(0,1,0);

        /// <summary>
        /// A Vector3 index for Z towards a position of 0, 0, 1.
        /// </summary>
        public static readonly Vector3 UnitZ = new Vector3(0,0,1);

        /// <summary>
        /// Initialize a new Vector3 with a specified X, Y and Z componet values.
        /// </summary>
        public Vector3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Initialize a new Vector3 numerically equivalent to a specified Vector3.
        /// </summary>
        /// <param name="source">Source Vector3 object to provide the numeric values.</param>
        public Vector3(Vector3 source)
        {
            this.X = source.X;
            this.Y = source.Y;
            this.Z = source.Z;
        }

        /// <summary>
        /// Indicates whether all component values are 0, 0 and 0.
        /// </summary>
        public bool IsEmpty()
        {
            return this.Equals(Empty);
        }

        /// <returns>True if the Vector3 is not infinite or NaN</returns>
        public bool IsValid()
        {
            // Each component is checked on its own, so large finite values are not mistaken for
            // infinite ones.
            return !float.IsInfinity(this.X) && !float.IsNaN(this.X) &&
                   !float.IsInfinity(this.Y) && !float.IsNaN(this.Y) &&
                   !float.IsInfinity(this.Z) && !float.IsNaN(this.Z);
        }

        /// <summary>
        /// Get the length of this Vector3 object.
        /// </summary>
        public float Length
        {
            get { return (float)System.Math.Sqrt((this.X * this.X) + (this.Y * this.Y) + (this.Z * this.Z)); } 
        }

        /// <summary>
        /// Calculate the dot product of this Vector3 and a specified Vector3.
        /// </summary>
        /// <param name="source">Source Vector3 object to provide the second operand.</param>
        public float Dot(Vector3 source)
        {
            return (this.X * source.X) + (this.Y * source.Y) + (this.Z * source.Z);
        }

        /// <summary>
        /// Calculate the dot product of two specified Vector3 objects.
        /// </summary>
        /// <param name="v1">Source Vector3 object to provide the first operand.</param>
        /// <param name="v2">Source Vector3 object to provide the secondoperand.</param>
        public static float Dot(Vector3 v1, Vector3 v2)
        {
            return (v1.X * v2.X) + (v1.Y * v2.Y) + (v1.Z * v2.Z);
        }

        /// <summary>
        /// Cross product a specified Vector3 with this Vector3, returning a new Vector3 object numerically
        /// equivalent to the result of the operation.
        /// </summary>
        /// <param name="source">Source Vector3 object to provide the second operand.</param>
        public Vector3 Cross(Vector3 source)
        {
            Vector3 ret = new Vector3();
            ret.X = (this.Y * source.Z) - (this.Z * source.Y);
            ret.Y = (this.Z * source.X) - (this.X * source.Z);
            ret.Z = (this.X * source.Y) - (this.Y * source.X);
            return ret;
        }

        /// <summary>
        /// Cross product two specified Vector3, returning a new Vector3 object numerically
        /// equivalent to the result of the operation.
        /// </summary>
        /// <param name="v1">Source Vector3 object to provide the first operand.</param>
        /// <param name="v2">Source Vector3 object to provide the second operand.</param>
        public static Vector3 Cross(Vector3 v1, Vector3 v2)
        {
            return v1.Cross(v2);
        }

        /// <summary>
        /// Normalize this Vector3.
        /// </summary>
        public void Normalize()
        {
            float size = this.Length;
            // A zero-length vector is left unchanged, so Normalize on Empty returns Empty rather
            // than NaN values.
            if (size > 0)
            {
                X /= size;
                Y /= size;
                Z /= size;
            }
        }

        /// <summary>
        /// Normalize a specified Vector3, returning a new Vector3.
        /// </summary>
        /// <param name="source">Source Vector3 object to be normalized.</param>
        public static Vector3 Normalize(Vector3 source)
        {
            // The argument is a struct copy, so the caller's vector is not changed.
            source.Normalize();
            return source;
        }

        /// <summary>
        /// Scale this Vector3 by a single value.
        /// </summary>
        public void Scale(float size)
        {
            X *= size;
            Y *= size;
            Z *= size;
        }
                
        /// <summary>
        /// Scale this Vector3 by a specific value for each component.
        /// </summary>
        public void Scale(float x, float y, float z)
        {
            X *= x;
            Y *= y;
            Z *= z;
        }
        
        /// <summary>
        /// Translate this Vector3 by a specific value for each component.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            X += x;
            Y += y;
            Z += z;
        }

        /// <summary>
        /// Translate this Vector3 by a specified Vector3.
        /// </summary>
        public void Translate(Vector3 vector)
        {
            X += vector.X;
            Y += vector.Y;
            Z += vector.Z;
        }
        /// <summary>
        /// Rotate this Vector3 around the X axis, in radians.
        /// </summary>
        public void RotateX(float angle)
        {
            // Assigning to this replaces the whole struct with the rotated copy from the static
            // overload.
            this = RotateX(this, angle);
        }
        /// <summary>
        /// Rotate this Vector3 around the Y axis, in radians.
        /// </summary>
        public void RotateY(float angle)
        {
            this = RotateY(this, angle);
        }
        /// <summary>
        /// Rotate this Vector3 arournd the Z axis, in radians.
        /// </summary>
        public void RotateZ(float angle)
        {
            this = RotateZ(this, angle);
        }

        /// <summary>
        /// Rotate a specified Vector3 around the X axis, in radians.
        /// </summary>
        static public Vector3 RotateX(Vector3 point, float angle)
        {
            Vector3 ret = new Vector3(point);
            // Rotation about X with this sign: the point (0,1,0) rotated by pi/2 becomes (0,0,-1).
            ret.Y = (float)(point.Y * System.Math.Cos(angle) + point.Z * System.Math.Sin(angle));
            ret.Z = (float)(point.Z * System.Math.Cos(angle) - point.Y * System.Math.Sin(angle));
            return ret;
        }

        /// <summary>
        /// Rotate a specified Vector3 around the Y axis, in radians.
        /// </summary>
        static public Vector3 RotateY(Vector3 point, float angle)
        {
            Vector3 ret = new Vector3(point);
            // Rotation about Y with this sign: the point (1,0,0) rotated by pi/2 becomes (0,0,1).
            ret.X = (float)(point.X * System.Math.Cos(angle) - point.Z * System.Math.Sin(angle));
            ret.Z = (float)(point.Z * System.Math.Cos(angle) + point.X * System.Math.Sin(angle));
            return ret;
        }

        /// <summary>
        /// Rotate a specified Vector3 around the Z axis, in radians.
        /// </summary>
        static public Vector3 RotateZ(Vector3 point, float angle)
        {
            Vector3 ret = new Vector3(point);
            // Rotation about Z with this sign: the point (1,0,0) rotated by pi/2 becomes (0,-1,0).
            ret.X = (float)(point.X * System.Math.Cos(angle) + point.Y * System.Math.Sin(angle));
            ret.Y = (float)(point.Y * System.Math.Cos(angle) - point.X * System.Math.Sin(angle));
            return ret;
        }

        /// <summary>
        /// Rotate this Vector3 around an axis specific axis Vector3, in radians.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            this = Rotate(axis, this, angle);
        }

        /// <summary>
        /// Transform a specified 3D point Vector3 by a specified Matrix.
        /// </summary>
        static public Vector3 TransformPoint(Vector3 vector, Matrix matrix)
        {
            Vector3 ret = new Vector3();
            // Points are treated as row vectors with an implied w of 1, so the fourth row
            // (M41-M43) adds the translation. M14-M44 are not used, so there is no perspective
            // divide.
            ret.X = vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31 + 1 * matrix.M41;
            ret.Y = vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32 + 1 * matrix.M42;
            ret.Z = vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33 + 1 * matrix.M43;
            return ret;
        }

        /// <summary>
        /// Transform this Vector3 point by a specified Matrix.
        /// </summary>
        public void TransformPoint(Matrix matrix)
        {
            this = Vector3.TransformPoint(this, matrix);
        }

        /// <summary>
        /// Transform a specified Vector3 normal by a specified Matrix.
        /// </summary>
        static public Vector3 TransformNormal(Vector3 vector, Matrix matrix)
        {
            Vector3 ret = new Vector3();
            // The fourth row is left out so translation does not move a normal. The result is
            // re-normalized because scaling in the matrix changes its length.
            ret.X = vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31;
            ret.Y = vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32;
            ret.Z = vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33;
            ret.Normalize();
            return ret;
        }

        /// <summary>
        /// Transform this Vector3 normal by a specified Matrix
        /// </summary>
        public void TransformNormal(Matrix matrix)
        {
            this = Vector3.TransformNormal(this, matrix);
        }

        /// <summary>
        /// Rotate a specified 3D point Vector3 around a specific axis by a specified angle, in radians.
        /// </summary>
        static public Vector3 Rotate(Vector3 axis, Vector3 point, double angle)
        {
            // The axis is a struct copy, so normalizing it here does not change the caller's
            // vector. A zero axis stays zero, and the result is then point x cos(angle).
            axis.Normalize();
            Vector3 ret = new Vector3();
            // Each component applies one row of the axis-angle rotation matrix to the point, using
            // the same sign convention as RotateX/Y/Z.
            ret.X = (float)(point.X *
                            (axis.X * axis.X * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)) +
                            point.Y *
                            (axis.X * axis.Y * (1 - System.Math.Cos(angle)) + axis.Z * System.Math.Sin(angle)) +
                            point.Z *
                            (axis.X * axis.Z * (1 - System.Math.Cos(angle)) - axis.Y * System.Math.Sin(angle)));

            ret.Y = (float)(point.X *
                            (axis.X * axis.Y * (1 - System.Math.Cos(angle)) - axis.Z * System.Math.Sin(angle)) +
                            point.Y *
                            (axis.Y * axis.Y * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)) +
                            point.Z *
                            (axis.Y * axis.Z * (1 - System.Math.Cos(angle)) + axis.X * System.Math.Sin(angle)));

            ret.Z = (float)(point.X *
                            (axis.X * axis.Z * (1 - System.Math.Cos(angle)) + axis.Y * System.Math.Sin(angle)) +
                            point.Y *
                            (axis.Y * axis.Z * (1 - System.Math.Cos(angle)) - axis.X * System.Math.Sin(angle)) +
                            point.Z *
                            (axis.Z * axis.Z * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)));
            return ret;
        }

        /// <summary>
        /// Calculate the orthogonal projection of Vector3 A onto Vector3 B.
        /// </summary>
        static public Vector3 VectorProjection(Vector3 a, Vector3 b)
        {
            // The length of b is taken before b is normalized, because Normalize changes b in
            // place.
            float bMagnitude = b.Length;
            a.Normalize();
            b.Normalize();
            float dotProduct = a.Dot(b);
            // This returns unit(a) x |b| x cos(angle). For a=(2,0,0) and b=(3,4,0) the result is
            // (3,0,0), which is the length of b along a, not the usual projection of a onto b.
            return Vector3.Scale(a, bMagnitude * dotProduct);
        }

        /// <summary>
        /// Calculate the distance between two specified Vector3 objects.
        /// </summary>
        static public float Distance(Vector3 v1, Vector3 v2)
        {
            float diffX = v1.X - v2.X;
            float diffY = v1.Y - v2.Y;
            float diffZ = v1.Z - v2.Z;
            return (float)System.Math.Sqrt((diffX * diffX) + (diffY * diffY) + (diffZ * diffZ));
        }

        /// <summary>
        /// Calculate the distance squared between two specified Vector3 objects.
        /// </summary>
        static public float DistanceSq(Vector3 v1, Vector3 v2)
        {
            float diffX = v1.X - v2.X;
            float diffY = v1.Y - v2.Y;
            float diffZ = v1.Z - v2.Z;
            return (diffX * diffX) + (diffY * diffY) + (diffZ * diffZ);
        }
        
        /// <summary>
        /// Calculate the medpoint between two specified Vector3 objects.
        /// </summary>
        static public Vector3 MidPoint(Vector3 v1, Vector3 v2)
        {
            // For v1=(0,0,0) and v2=(2,4,6) the midpoint is (1,2,3).
            return new Vector3((v1.X + v2.X) / 2, (v1.Y + v2.Y) / 2, (v1.Z + v2.Z) / 2);
        }

        /// <summary>
        /// Add or combine two specified Vector3 objects.
        /// </summary>
        public static Vector3 Add(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        /// <summary>
        /// Shorthand method for Vector3.Add(Vector3, Vector3)
        /// </summary>
        public static Vector3 operator +(Vector3 v1, Vector3 v2)
        {
            return Vector3.Add(v1, v2);
        }

        /// <summary>
        /// Subtract or separate two specified Vector3 objects.
        /// </summary>
        public static Vector3 Subtract(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        /// <summary>
        /// Shorthand method for Vector3.Subtract(Vector3, Vector3)
        /// </summary>
        public static Vector3 operator -(Vector3 v1, Vector3 v2)
        {
            return Vector3.Subtract(v1, v2);
        }

        /// <summary>
        /// Scale a specified Vector3 by a desire value.
        /// </summary>
        public static Vector3 Scale(Vector3 v1, float scale)
        {
            Vector3 ret = new Vector3();
            ret.X = v1.X * scale;
            ret.Y = v1.Y * scale;
            ret.Z = v1.Z * scale;
            return ret;
        }

        /// <summary>
        /// Short hand method for Vector3.Scale(Vector3, float)
        /// </summary>
        public static Vector3 operator *(Vector3 v1, float scaler)
        {
            return Vector3.Scale(v1, scaler);
        }
        
        /// <summary>
        /// Indicates if a specified object is logically equivalent to this Vector3.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Vector3)
            {
                return this.Equals((Vector3)obj);
            }
            // For an object that is not a Vector3, this falls back to ValueType.Equals.
            return base.Equals(obj);
        }

        /// <summary>
        /// Indicates if a specified Vector3 is logically equivalent to this Vector3.
        /// </summary>
        public bool Equals(Vector3 v)
        {
            // This uses exact float equality, with no tolerance, so NaN components never compare
            // equal.
            return this.X == v.X &&
                this.Y == v.Y &&
                this.Z == v.Z;
        }

        /// <summary>
        /// Shorthand method for Vector3.Equals(Vector3)
        /// </summary>
        public static bool operator ==(Vector3 v1, Vector3 v2)
        {
            return v1.Equals(v2);
        }

        /// <summary>
        /// Shorthand method for the negation of Vector3.Equals(Vector3)
        /// </summary>
        public static bool operator !=(Vector3 v1, Vector3 v2)
        {
            return !v1.Equals((v2));
        }

        /// <summary>
        /// Shorthand method for Vector3.Scale(Vector3, -1)
        /// </summary>
        public static Vector3 operator -(Vector3 v)
        {
            return Vector3.Scale(v, -1);
        }

        /// <summary>
        /// Return a hash code value representing this object.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR makes swapped components collide, so (1,2,0) and (2,1,0) have the same hash.
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.Z.GetHashCode();
        }

        /// <summary>
        /// Return a string representing this Vector3 value.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}, {1}, {2}", this.X, this.Y, this.Z);
        }       
    }
}
