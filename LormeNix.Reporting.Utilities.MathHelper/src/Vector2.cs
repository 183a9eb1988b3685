using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// A point or a direction in the plane.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public double X;
        public double Y;

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Origin => new Vector2(0.0, 0.0);
        public static Vector2 Zero => new Vector2(0.0, 0.0);
        public static Vector2 XAxis => new Vector2(1.0, 0.0);
        public static Vector2 YAxis => new Vector2(0.0, 1.0);

        public static readonly IComparer<Vector2> CompareAscendingX = Comparer<Vector2>.Create((a, b) => a.X != b.X ? a.X.CompareTo(b.X) : a.Y.CompareTo(b.Y));
        public static readonly IComparer<Vector2> CompareDescendingX = Comparer<Vector2>.Create((a, b) => a.X != b.X ? b.X.CompareTo(a.X) : b.Y.CompareTo(a.Y));
        public static readonly IComparer<Vector2> CompareAscendingY = Comparer<Vector2>.Create((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
        public static readonly IComparer<Vector2> CompareDescendingY = Comparer<Vector2>.Create((a, b) => a.Y != b.Y ? b.Y.CompareTo(a.Y) : b.X.CompareTo(a.X));

        public double MagnitudeSquare => X * X + Y * Y;
        public double Magnitude => Math.Sqrt(MagnitudeSquare);

        /// <summary>The vector turned a quarter turn anticlockwise.</summary>
        public Vector2 Perpendicular => new Vector2(-Y, X);

        public bool IsEmpty => X == 0.0 && Y == 0.0;

        public Vector2 Add(Vector2 other) => new Vector2(X + other.X, Y + other.Y);
        public Vector2 Subtract(Vector2 other) => new Vector2(X - other.X, Y - other.Y);
        public double DistanceSquare(Vector2 other) => (X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y);
        public double Distance(Vector2 other) => Math.Sqrt(DistanceSquare(other));
        public double GetDistPointPoint(Vector2 other) => Distance(other);

        /// <summary>The cross product: positive when <paramref name="other"/> turns left from this vector.</summary>
        public double Determinant(Vector2 other) => X * other.Y - Y * other.X;
        public double Dot(Vector2 other) => X * other.X + Y * other.Y;

        public bool IsNearEqual(Vector2 other, double tolerance)
        {
            return Math.Abs(X - other.X) <= tolerance && Math.Abs(Y - other.Y) <= tolerance;
        }

        /// <summary>Scales this vector to unit length; a zero vector stays zero.</summary>
        public void Normalise()
        {
            double magnitude = Magnitude;
            if (magnitude > 0.0)
            {
                X /= magnitude;
                Y /= magnitude;
            }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);
        public static Vector2 operator *(Vector2 a, double s) => new Vector2(a.X * s, a.Y * s);
        public static Vector2 operator *(double s, Vector2 a) => new Vector2(a.X * s, a.Y * s);
        /// <summary>Scales each component by the matching component of the other vector.</summary>
        public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.X * b.X, a.Y * b.Y);
        public static Vector2 operator /(Vector2 a, double s) => new Vector2(a.X / s, a.Y / s);
        /// <summary>Divides each component by the matching component of the other vector.</summary>
        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.X / b.X, a.Y / b.Y);
        public static Vector2 operator -(Vector2 a, double s) => new Vector2(a.X - s, a.Y - s);
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public bool Equals(Vector2 other) => this == other;
        public override bool Equals(object obj) => obj is Vector2 other && this == other;
        public override int GetHashCode() => X.GetHashCode() * 397 ^ Y.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
    }
}
