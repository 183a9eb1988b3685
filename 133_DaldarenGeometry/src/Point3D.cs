using System;
using System.Diagnostics;
using LormeNix.Persistence.Utilities;
using System.Collections;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
	[Serializable]
	[Daldaren.Serialization.GuaranteedImmutable]
	[DebuggerDisplay("({x}, {y}, {z})")]
	// A point in 3D space
	public partial class Point3D : ISpecializedUndoRedoMementoSkip, IMMDLFormatterPersist, IFormattable
	{
		private float fTol;
		private float x;
		private float y;
		private float z;

		byte IMMDLFormatterPersist.CurrentClassVersion => 0;

		/// <summary>
		/// Reads must stay in the order PrimitivesOut writes them: x, y, z, then tolerance.
		/// fileVersion is not consulted.
		/// </summary>
		void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
		{
			x = ((System.IO.BinaryReader)primitiveTypeReader).ReadSingle();
			y = ((System.IO.BinaryReader)primitiveTypeReader).ReadSingle();
			z = ((System.IO.BinaryReader)primitiveTypeReader).ReadSingle();
			fTol = ((System.IO.BinaryReader)primitiveTypeReader).ReadSingle();
		}

		/// <summary>
		/// Coordinates and tolerance travel only through the primitive methods, so no named fields
		/// are read here.
		/// </summary>
		void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames) { }

		IList IMMDLFormatterPersist.FieldsOut()
		{
			return null;
		}

		void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
		{
			((System.IO.BinaryWriter)primitiveTypeWriter).Write(x);
			((System.IO.BinaryWriter)primitiveTypeWriter).Write(y);
			((System.IO.BinaryWriter)primitiveTypeWriter).Write(z);
			((System.IO.BinaryWriter)primitiveTypeWriter).Write(fTol);
		}

		// X coordinate
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float X
		{
			[DebuggerStepThrough]
			get => this.x;
		}

		// Y coordinate
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float Y
		{
			[DebuggerStepThrough]
			get => this.y;
		}

		// Z coordinate
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float Z
		{
			[DebuggerStepThrough]
			get => this.z;
		}

		// Tolerance (used for equalitya)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[System.Obsolete("Obsolete. Use Tolerance instead.", true)]
		public float Tolerence
		{
			[DebuggerStepThrough]
			get => Tolerance;
		}

		// Tolerance (used for equalitya)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float Tolerance
		{
			[DebuggerStepThrough]
			get => this.fTol;
		}

		// Creation
		// Default constructor
		public Point3D()
		{
			// Coordinates stay at zero, giving the origin.
			fTol = Tolerances.Tol3D;
		}

		// Construction from floats
		public Point3D(float fXdata, float fYdata, float fZdata) : this(fXdata, fYdata, fZdata, Tolerances.Tol3D)
		{ }

		// Construction from another Point3D
		[Obsolete("Point3D is immutable so there should be no reason to create a copy", false)]
		public Point3D(Point3D pt) : this(pt.x, pt.y, pt.z, pt.fTol)
		{ }

		/// <summary>
		/// Points built from a 2D point take Units.ToleranceDistance rather than Tolerances.Tol3D.
		/// </summary>
		public Point3D(FPoint pt, float z) : this(pt.X, pt.Y, z, Units.ToleranceDistance)
		{ }

		public Point3D(Vector3D vector) : this(vector.A, vector.B, vector.C, vector.Tolerance)
		{ }

		// Construction from floats, with a specific Tolerance
		public Point3D(float fXdata, float fYdata, float fZdata, float fTolSet)
		{
			x = fXdata;
			y = fYdata;
			z = fZdata;
			fTol = fTolSet;
		}

		// Conversion
		// To string
		public override string ToString()
		{
			// Each coordinate is rounded to four decimals, with no brackets, so 1.23456 prints as
			// 1.2346.
			return
				(((System.Math.Round(X, 4)).ToString() + ", "
				 + System.Math.Round(Y, 4).ToString()) + ", "
				 + System.Math.Round(Z, 4).ToString());
		}

		// Testers
		public bool Equal(Point3D point, float tolerance)
		{
			// This is a per-axis box test with strict less-than. Offsets of 0.009 on all three
			// axes pass with tolerance 0.01, while the distance (about 0.0156) fails IsCoincident.
			return (((System.Math.Abs(x - point.x) < tolerance) && (System.Math.Abs(y - point.y) < tolerance)) && (System.Math.Abs(z - point.z) < tolerance));
		}

		// Equals implementation.
		public override bool Equals(object obj)
		{
			// If parameter is null return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			// Because of the exact type check above, a derived type never equals a plain Point3D.
			Point3D p = (Point3D)obj;

			return this == p;
		}

		//---------------------------------------
		// Equals
		//---------------------------------------
		public bool EqualsWithTolerance(Point3D pntSrc)
		{
			// A null point is never equal.
			bool bEquals = false;
			if (pntSrc != null)
				bEquals = IsCoincident(pntSrc);
			return bEquals;
		}

		public override int GetHashCode()
		{
			return ((unchecked(1229 * 3011) + X.GetHashCode()) * 7919 + Y.GetHashCode()) * 6379 + Z.GetHashCode();
		}

		/// <summary>
		/// Equality is tolerance-based and uses the left operand's tolerance. With different
		/// tolerances, p1 == p2 and p2 == p1 can disagree. Two nulls are equal; a single null is
		/// not.
		/// </summary>
		public static bool operator ==(Point3D p1, Point3D p2)
		{
			// Check null pointers first
			if (ReferenceEquals(p1, p2))
				return true;

			// If one is null, but not both, return false.
			bool bEquals = ReferenceEquals(p1, null) && ReferenceEquals(p2, null);
			if (!ReferenceEquals(p1, null) && !ReferenceEquals(p2, null))
				bEquals = p1.EqualsWithTolerance(p2);

			return bEquals;
		}

		public static bool operator !=(Point3D p1, Point3D p2)
		{
			return !(p1 == p2);
		}

		public bool IsCoincident(Point3D p)
		{
			bool bIsCoincident = false;
			// A negative tolerance tells the overload below to use this point's own Tolerance.
			if (p != null)
				bIsCoincident = IsCoincident(p, -1.0F);
			return bIsCoincident;
		}

		// Determine if two points are coincident to within a fTol
		public bool IsCoincident(Point3D pntTest, float fTolerance)
		{
			// Any negative value falls back to this point's tolerance, not only -1.
			if (fTolerance < 0)
				fTolerance = Tolerance;

			// Squared distances are compared, so no square root is needed. For example, tolerance
			// 0.01 needs a squared distance under 0.0001. pntTest must not be null.
			return SqDistance(pntTest) < fTolerance * fTolerance;
		}

		public static Point3D operator +(Point3D p1, Point3D p2)
		{
			// Like every result built with the three-float constructor, this point gets
			// Tolerances.Tol3D rather than either operand's tolerance.
			return new Point3D(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
		}

		// overloaded addition operator to add vector to point
		public static Point3D operator +(Point3D pt, Vector3D v)
		{
			return new Point3D(pt.X + v.A, pt.Y + v.B, pt.Z + v.C);
		}

		// overloaded addition operator to add vector to point
		public static Point3D operator +(Vector3D v, Point3D pt)
		{
			return new Point3D(pt.X + v.A, pt.Y + v.B, pt.Z + v.C);
		}

		public static Point3D operator -(Point3D p1, Point3D p2)
		{
			return new Point3D(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
		}

		// Return the midpoint between this and another point
		public Point3D MidPoint(Point3D p)
		{
			return MidPoint(this, p);
		}

		public static Point3D MidPoint(Point3D p1, Point3D p2)
		{
			return new Point3D((p1.X + p2.X) * 0.5f, (p1.Y + p2.Y) * 0.5f, (p1.Z + p2.Z) * 0.5f);
		}

		// Return a point at a fractional distance between the two points
		public static Point3D PointAtFractionalDistanceBetween(Point3D p1, Point3D p2, float fraction)
		{
			// Fraction 0 gives p1 and 1 gives p2; values outside 0..1 extrapolate. For example,
			// (0,0,0) to (10,0,0) at 0.25 gives (2.5,0,0).
			return new Point3D(p1.X + (p2.X - p1.X) * fraction, p1.Y + (p2.Y - p1.Y) * fraction, p1.Z + (p2.Z - p1.Z) * fraction);
		}

		// Point to Point relations
		// Squared distance to another point
		public float SqDistance(Point3D pntSrc)
		{
			float u = this.X - pntSrc.X;
			float v = this.Y - pntSrc.Y;
			float w = this.Z - pntSrc.Z;
			return u * u + v * v + w * w;
		}

		// Distance to another point
		public float Distance(Point3D pntSrc)
		{
			return (float)System.Math.Sqrt((double)this.SqDistance(pntSrc));
		}

		public Point3D Translation(Vector3D vectDir, float fDist)
		{
			// Normalising makes fDist the actual distance moved: direction (3,4,0) with fDist 10
			// moves the point by (6,8,0).
			vectDir.Normalise();
			return Translation((vectDir.A * fDist), (vectDir.B * fDist), (vectDir.C * fDist));
		}

		// Project this point onto a line
		public Point3D Project(LineEq line)
		{
			// Only X and Y are projected; Z is carried over unchanged.
			FPoint pnt2D = new FPoint(X, Y);
			var pnt2DProj = line.Project(pnt2D);
			return new Point3D(pnt2DProj.X, pnt2DProj.Y, Z);
		}

		// Create a line perpendicular to the X-Y plane through this point
		public LineEq3D VerticalLine()
		{
			return new LineEq3D(new Point3D(this.X, this.Y, this.Z), new Point3D(this.X, this.Y, this.Z + 1.0F));
		}

		// Project this point onto a 2D line
		public Point3D ProjectTo2DLine(LineEq line)
		{
			return Project(line);
		}

		// Convert the X and Y coords to a 2D point
		public FPoint Point2D()
		{
			return new FPoint(X, Y);
		}

		// Convert the X and Y coords to a 2D point
		public FPoint Point2DZ()
		{
			// The suffix names the dropped axis: Point2DZ drops Z, Point2DX drops X and Point2DY
			// drops Y.
			return new FPoint(X, Y);
		}

		// Convert the Y and Z coords to a 2D point
		public FPoint Point2DX()
		{
			return new FPoint(Y, Z);
		}

		// Convert the X and Z coords to a 2D point
		public FPoint Point2DY()
		{
			return new FPoint(X, Z);
		}

		// Translation
		// Translation from point
		public Point3D Translation(float u, float v, float w)
		{
			return new Point3D(this.x + u, this.y + v, this.z + w);
		}

		// Rotation around x-axis
		public Point3D RotationX(float c, float s)
		{
			return new Point3D(this.x, (c * this.y) - (s * this.z), (s * this.y) + (c * this.z));
		}

		// Rotation around y-axis
		public Point3D RotationY(float c, float s)
		{
			return new Point3D((c * this.x) + (s * this.z), this.y, (-s * this.x) + (c * this.z));
		}

		// Rotation around z-axis
		public Point3D RotationZ(float c, float s)
		{
			// c and s should be the cosine and sine of one angle. They are not checked, so a pair
			// with c² + s² ≠ 1 also scales the point. c = 0, s = 1 turns (1, 0, 0) into (0, 1, 0).
			return new Point3D((c * this.x) - (s * this.y), (s * this.x) + (c * this.y), this.z);
		}

		// Rotate about an axis
		public Point3D RotatedPoint(Vector3D axis, float angle)
		{
			return RotatedPoint(axis, this, angle);
		}

		// Rotate a point about an axis
		public static Point3D RotatedPoint(Vector3D axis, Point3D point, double angle)
		{
			axis.Normalise();
			// These terms form the transpose of the usual right-hand rotation matrix, so turning
			// (1, 0, 0) by +π/2 about +Z gives (0, -1, 0), the opposite of RotationZ(0, 1). The
			// axis passes through the origin and the angle is in radians.
			var x = (float)(point.x * (axis.A * axis.A * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)) + point.y * (axis.A * axis.B * (1 - System.Math.Cos(angle)) + axis.C * System.Math.Sin(angle)) + point.z * (axis.A * axis.C * (1 - System.Math.Cos(angle)) - axis.B * System.Math.Sin(angle)));
			var y = (float)(point.x * (axis.A * axis.B * (1 - System.Math.Cos(angle)) - axis.C * System.Math.Sin(angle)) + point.y * (axis.B * axis.B * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)) + point.z * (axis.B * axis.C * (1 - System.Math.Cos(angle)) + axis.A * System.Math.Sin(angle)));
			var z = (float)(point.x * (axis.A * axis.C * (1 - System.Math.Cos(angle)) + axis.B * System.Math.Sin(angle)) + point.y * (axis.B * axis.C * (1 - System.Math.Cos(angle)) - axis.A * System.Math.Sin(angle)) + point.z * (axis.C * axis.C * (1 - System.Math.Cos(angle)) + System.Math.Cos(angle)));

			return new Point3D(x, y, z);
		}

		// IFormattable
		public string ToString(string format, IFormatProvider fp)
		{
			// The format provider is ignored; any other format, including null, falls back to the
			// plain ToString.
			if (format == "debug")
				return $"({Math.Round(X, 4)}, {Math.Round(Y, 4)}, {Math.Round(Z, 4)})";
			else if (format == "debug2D")
				return $"({Math.Round(X, 4)}, {Math.Round(Y, 4)})";

			return this.ToString();
		}
	}
}
