using System;
using System.Diagnostics;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>An immutable point in 3D space with the tolerance it is compared with.</summary>
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    public class Point3D
    {
        public Point3D() : this(0.0f, 0.0f, 0.0f)
        {
        }

        public Point3D(float x, float y, float z) : this(x, y, z, Tolerance.Tol3D)
        {
        }

        public Point3D(float x, float y, float z, float tolerance)
        {
            X = x;
            Y = y;
            Z = z;
            InternalTolerance = tolerance;
        }

        public Point3D(Point3D point) : this(point.X, point.Y, point.Z, point.InternalTolerance)
        {
        }

        /// <summary>A plan point lifted to the given height.</summary>
        public Point3D(FPoint point, float z) : this(point.X, point.Y, z)
        {
        }

        public Point3D(Vector3D vector) : this(vector.A, vector.B, vector.C, vector.Tolerance3D)
        {
        }

        public float X { get; }

        public float Y { get; }

        public float Z { get; }

        /// <summary>The tolerance to use on all internal calculations.</summary>
        public float InternalTolerance { get; }

        public float SqDistance(Point3D point)
        {
            float dx = X - point.X;
            float dy = Y - point.Y;
            float dz = Z - point.Z;
            return (dx * dx) + (dy * dy) + (dz * dz);
        }

        public float Distance(Point3D point)
        {
            return (float)Math.Sqrt(SqDistance(point));
        }

        /// <summary>Whether each coordinate lies within the tolerance of the other point's.</summary>
        public bool Equal(Point3D point, float tolerance)
        {
            return Math.Abs(X - point.X) < tolerance && Math.Abs(Y - point.Y) < tolerance && Math.Abs(Z - point.Z) < tolerance;
        }

        /// <summary>The plan (X, Y) of the point.</summary>
        public FPoint Point2D()
        {
            return new FPoint(X, Y);
        }

        /// <summary>Rotation about the y-axis by the angle whose cosine and sine are given.</summary>
        public Point3D RotationY(float c, float s)
        {
            return new Point3D((c * X) + (s * Z), Y, (-s * X) + (c * Z), InternalTolerance);
        }

        /// <summary>Rotation about the z-axis by the angle whose cosine and sine are given.</summary>
        public Point3D RotationZ(float c, float s)
        {
            return new Point3D((c * X) - (s * Y), (s * X) + (c * Y), Z, InternalTolerance);
        }

        public static Point3D operator +(Point3D p1, Point3D p2)
        {
            return new Point3D(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z, p1.InternalTolerance);
        }

        public static Point3D operator -(Point3D p1, Point3D p2)
        {
            return new Point3D(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z, p1.InternalTolerance);
        }

        public override string ToString()
        {
            return $"({X}, {Y}, {Z})";
        }
    }
}
