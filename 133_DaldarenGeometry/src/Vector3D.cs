using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Geometry
{
    /// <summary>
    /// A 3D vector (A, B, C) with the tolerance its comparisons use. Plane3D keeps its normal here
    /// and Line3D its direction. Direction tests (parallel, perpendicular, same direction) compare
    /// the unit vectors within Tolerance; a zero vector has no direction and fails them.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("({A}, {B}, {C})")]
    public partial class Vector3D : IPersist, ISerializable
    {
        private float fA;
        private float fB;
        private float fC;
        private float fTol = Tolerances.Tol3D;

        public Vector3D()
        {
        }

        public Vector3D(float a, float b, float c) : this(a, b, c, false)
        {
        }

        public Vector3D(float a, float b, float c, bool isUnit) : this(a, b, c, isUnit, Tolerances.Tol3D)
        {
        }

        public Vector3D(float a, float b, float c, bool isUnit, float tolerance)
        {
            fA = a;
            fB = b;
            fC = c;
            fTol = tolerance;
            if (isUnit)
                Normalise();
        }

        /// <summary>
        /// The vector from the first point to the second.
        /// </summary>
        public Vector3D(Point3D from, Point3D to) : this(from, to, false, Tolerances.Tol3D)
        {
        }

        public Vector3D(Point3D from, Point3D to, bool isUnit, float tolerance)
        {
            InitFromPoints(from, to, isUnit, tolerance);
        }

        /// <summary>
        /// The vector from the origin to the point.
        /// </summary>
        public Vector3D(Point3D point) : this(point.X, point.Y, point.Z, false, point.Tolerance)
        {
        }

        public Vector3D(Vector3D vector) : this(vector.fA, vector.fB, vector.fC, false, vector.fTol)
        {
        }

        protected Vector3D(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        protected virtual void InitFromPoints(Point3D from, Point3D to, bool isUnit, float tolerance)
        {
            fA = to.X - from.X;
            fB = to.Y - from.Y;
            fC = to.Z - from.Z;
            fTol = tolerance;
            if (isUnit)
                Normalise();
        }

        public static Vector3D UnitX => new Vector3D(1, 0, 0);

        public static Vector3D UnitZ => new Vector3D(0, 0, 1);

        public float A { get => fA; set => fA = value; }

        public float B { get => fB; set => fB = value; }

        public float C { get => fC; set => fC = value; }

        public float Tolerance { get => fTol; set => fTol = value; }

        public float Length()
        {
            return Length(fA, fB, fC);
        }

        public static float Length(float a, float b, float c)
        {
            return (float)Math.Sqrt(a * a + b * b + c * c);
        }

        /// <summary>
        /// Makes the vector unit length; a zero vector stays zero.
        /// </summary>
        public virtual void Normalise()
        {
            Normalise(ref fA, ref fB, ref fC);
        }

        public static void Normalise(ref float a, ref float b, ref float c)
        {
            float length = Length(a, b, c);
            if (length > 0)
            {
                a /= length;
                b /= length;
                c /= length;
            }
        }

        public virtual void Negate()
        {
            fA = -fA;
            fB = -fB;
            fC = -fC;
        }

        /// <summary>
        /// Lengthens the vector by the distance, keeping its direction; the vector is changed in place and
        /// returned for chaining (part 088 takes the result), as LineSeg3D.Extend does.
        /// </summary>
        public Vector3D Extend(float dist)
        {
            float length = Length();
            if (length > 0)
            {
                float scale = (length + dist) / length;
                fA *= scale;
                fB *= scale;
                fC *= scale;
            }
            return this;
        }

        /// <summary>
        /// Rotates the vector about the Z axis by the angle whose cosine and sine are given.
        /// </summary>
        public void RotateZ(float cos, float sin)
        {
            float a = fA * cos - fB * sin;
            fB = fA * sin + fB * cos;
            fA = a;
        }

        /// <summary>
        /// Rotates the vector about the X axis by the angle whose cosine and sine are given.
        /// </summary>
        public void RotateX(float cos, float sin)
        {
            float b = fB * cos - fC * sin;
            fC = fB * sin + fC * cos;
            fB = b;
        }

        public float DotProduct(Vector3D vector)
        {
            return DotProduct(fA, fB, fC, vector.fA, vector.fB, vector.fC);
        }

        public static float DotProduct(float a1, float b1, float c1, float a2, float b2, float c2)
        {
            return a1 * a2 + b1 * b2 + c1 * c2;
        }

        public Vector3D CrossProduct(Vector3D vector)
        {
            CrossProduct(fA, fB, fC, vector.fA, vector.fB, vector.fC, out float a, out float b, out float c);
            return new Vector3D(a, b, c, false, fTol);
        }

        public static void CrossProduct(float a1, float b1, float c1, float a2, float b2, float c2, out float a, out float b, out float c)
        {
            a = b1 * c2 - c1 * b2;
            b = c1 * a2 - a1 * c2;
            c = a1 * b2 - b1 * a2;
        }

        /// <summary>
        /// The length of this vector's projection on the other, negative when they point apart.
        /// </summary>
        public float Projection(Vector3D onto)
        {
            return DotProduct(onto) / onto.Length();
        }

        /// <summary>
        /// The angle between the vectors, from 0 to pi; 0 when either is a zero vector.
        /// </summary>
        public float Angle(Vector3D vector)
        {
            double lengths = (double)Length() * vector.Length();
            if (lengths == 0)
                return 0;
            return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, DotProduct(vector) / lengths)));
        }

        public bool IsZeroVector()
        {
            return Math.Abs(fA) <= fTol && Math.Abs(fB) <= fTol && Math.Abs(fC) <= fTol;
        }

        public bool IsParallelTo(Vector3D vector)
        {
            return UnitCross(vector) is float sin && sin <= fTol;
        }

        public bool IsSameDirectionAs(Vector3D vector)
        {
            return IsParallelTo(vector) && DotProduct(vector) > 0;
        }

        public bool IsPerpendicularTo(Vector3D vector)
        {
            double lengths = (double)Length() * vector.Length();
            return lengths > 0 && Math.Abs(DotProduct(vector) / lengths) <= fTol;
        }

        /// <summary>
        /// The sine of the angle between the vectors, or null when either is a zero vector.
        /// </summary>
        private float? UnitCross(Vector3D vector)
        {
            double lengths = (double)Length() * vector.Length();
            if (lengths == 0)
                return null;
            return (float)(CrossProduct(vector).Length() / lengths);
        }

        /// <summary>
        /// The cross product.
        /// </summary>
        public static Vector3D operator *(Vector3D v1, Vector3D v2)
        {
            return v1.CrossProduct(v2);
        }

        public static Vector3D operator +(Vector3D v1, Vector3D v2)
        {
            return new Vector3D(v1.fA + v2.fA, v1.fB + v2.fB, v1.fC + v2.fC, false, v1.fTol);
        }
    }
}
