using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// A 3D vector (A, B, C). Planes and 3D lines build on it; the tolerance is the one used to
    /// compare lengths and directions.
    /// </summary>
    public class Vector3D
    {
        public Vector3D() : this(0.0f, 0.0f, 0.0f, false)
        {
        }

        public Vector3D(float a, float b, float c) : this(a, b, c, false)
        {
        }

        public Vector3D(float a, float b, float c, bool normalise) : this(a, b, c, normalise, Tolerance.Tol3D)
        {
        }

        public Vector3D(float a, float b, float c, bool normalise, float tolerance)
        {
            A = a;
            B = b;
            C = c;
            Tolerance3D = tolerance;
            if (normalise)
            {
                Normalise();
            }
        }

        /// <summary>The vector from one point to another.</summary>
        public Vector3D(Point3D from, Point3D to) : this(from, to, false, Tolerance.Tol3D)
        {
        }

        public Vector3D(Point3D from, Point3D to, bool normalise, float tolerance)
            : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z, normalise, tolerance)
        {
        }

        public Vector3D(Vector3D vector) : this(vector.A, vector.B, vector.C, false, vector.Tolerance3D)
        {
        }

        public float A { get; set; }

        public float B { get; set; }

        public float C { get; set; }

        /// <summary>The tolerance the vector was made with.</summary>
        public float Tolerance3D { get; }

        public float Length()
        {
            return (float)Math.Sqrt((A * A) + (B * B) + (C * C));
        }

        /// <summary>Scales the vector to unit length; a zero vector cannot be normalised.</summary>
        public virtual void Normalise()
        {
            float length = Length();
            if (length == 0.0f)
            {
                throw new InvalidOperationException("A zero vector cannot be normalised.");
            }

            A /= length;
            B /= length;
            C /= length;
        }

        public virtual void Negate()
        {
            A = -A;
            B = -B;
            C = -C;
        }

        public float DotProduct(Vector3D vector)
        {
            return (A * vector.A) + (B * vector.B) + (C * vector.C);
        }

        public Vector3D CrossProduct(Vector3D vector)
        {
            return new Vector3D((B * vector.C) - (C * vector.B), (C * vector.A) - (A * vector.C), (A * vector.B) - (B * vector.A), false, Tolerance3D);
        }

        /// <summary>The angle between the two vectors, 0 to pi.</summary>
        public float Angle(Vector3D vector)
        {
            double lengths = Length() * vector.Length();
            if (lengths == 0.0)
            {
                return 0.0f;
            }

            double cosine = Math.Max(-1.0, Math.Min(1.0, DotProduct(vector) / lengths));
            return (float)Math.Acos(cosine);
        }

        /// <summary>The length of this vector's projection onto the other.</summary>
        public float Projection(Vector3D vector)
        {
            float length = vector.Length();
            return length == 0.0f ? 0.0f : DotProduct(vector) / length;
        }

        /// <summary>Whether both vectors point the same way (parallel, not opposed).</summary>
        public bool IsSameDirectionAs(Vector3D vector)
        {
            return CrossProduct(vector).Length() <= Tolerance3D * Math.Max(1.0f, Length() * vector.Length())
                && DotProduct(vector) > 0.0f;
        }

        /// <summary>The cross product.</summary>
        public static Vector3D operator *(Vector3D v1, Vector3D v2)
        {
            return v1.CrossProduct(v2);
        }
    }
}
