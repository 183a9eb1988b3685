/*
 * Immutable 2D float point or vector: every operator and helper returns a new FPoint, and outside
 * the constructors only the persistence reader writes x and y. Equality (==, !=, Equals) treats
 * two points as equal when each coordinate differs by less than TolFPoint, which is 1E-5 mm
 * converted into internal length units, and Distance snaps to zero inside that same band. Implicit
 * conversions to and from System.Drawing.PointF let drawing code and the array helpers move
 * between the two types. Persistence writes x then y as singles and reads them back in that order
 * into an instance built by the parameterless constructor.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;

 namespace Daldaren.Geometry
{
	[Serializable]
	[GuaranteedImmutable]
	[DebuggerDisplay ("({x}, {y})")]
	public class FPoint : 
		ISpecializedUndoRedoMementoSkip
		, IMMDLFormatterPersist
	{
		#region Private Data Members
		/// <summary>
		/// Not readonly because PrimitivesIn assigns x and y after the parameterless constructor
		/// has run.
		/// </summary>
		private float x;
		private float y;
		#endregion

		#region Public Properties
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public float X
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return x;
			}
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public float Y
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return y;
			}
		}
		#endregion

		#region Object overrides
		public override string ToString()
		{
			// Each coordinate is rounded to four decimals before formatting, in the current
			// culture's number format; (1.23456, 2) prints as "1.2346, 2".
			return System.Math.Round(this.X,4).ToString() + ", " + System.Math.Round(this.Y,4).ToString();
		}
		#endregion

		#region Constructors

		// Must remain for persistence, but should not actually be used for creating new instances.
		public FPoint()
		{
		}

		public FPoint(float ax, float ay)
		{
			this.x = ax;
			this.y = ay;
		}



		public static FPoint NewInstance(float x, float y)
		{
			return new FPoint(x, y);
		}

		public FPoint(PointF p)
		{
			this.x = p.X;
			this.y = p.Y;
		}

		

		// Must remain for persistence, but should not actually be used for creating new instances.
		[Obsolete("FPoint is immutable so there should be no reason to create a copy", false)]
		public FPoint(FPoint p)
		{
			this.x = p.X;
			this.y = p.Y;
		}
		#endregion

		#region Operator Overloads
		public static FPoint operator+(FPoint fp1, FPoint fp2)
		{
			return new FPoint(fp1.x + fp2.x, fp1.y + fp2.y);
		}

		public static FPoint operator-(FPoint fp1, FPoint fp2)
		{
			return new FPoint(fp1.x - fp2.x, fp1.y - fp2.y);
		}

		public static FPoint operator / (FPoint fp1, float fDiv )
		{
			// A divisor with magnitude under 0.0001 is replaced by 1, so p / 0 returns a point
			// equal to p rather than infinities or NaN.
			if( Math.Abs(fDiv) < 0.0001)
				fDiv = 1;

			return new FPoint( fp1.x/fDiv, fp1.y/fDiv );
		}

		public static FPoint operator-(FPoint fp1)
		{
			return new FPoint( - fp1.x, - fp1.y );
		}

		public static FPoint operator* (FPoint pt, float factor)
		{
			return new FPoint(pt.X * factor, pt.Y * factor);
		}

		public override bool Equals(object obj)
		{
			// Requires the exact runtime type, so a subclass instance never equals a plain FPoint;
			// the comparison itself is the tolerance-based ==.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			FPoint fpObj = (FPoint)obj;
			return (this == fpObj);
		}

		private const int multiplier1 = 63211;
		private const int multiplier2 = 94613;
		private const int multiplier3 = 58693;

		public override int GetHashCode()
		{
			// unchecked is required because the constant product exceeds the int range; the seed
			// is then mixed with the exact hash codes of X and Y.
			int hash = unchecked(multiplier1 * (multiplier2));
			hash = (hash ^ this.X.GetHashCode()) * multiplier3 ^ Y.GetHashCode();
			return hash;
		}

		public static bool operator==(FPoint fp1, FPoint fp2)
		{
			// The reference test covers both-null and same-instance; the object casts keep these
			// checks from recursing into this operator.
			if ((object)fp1 == (object)fp2)
			{
				return true;
			}
			if ((object)fp1 == null || (object)fp2 == null)
			{
				return false;
			}
			// Strict less-than on each axis, so points differing by exactly TolFPoint in x or y
			// are unequal, while Distance uses <= and reports that same gap as 0.
			return (Math.Abs(fp1.x - fp2.x) < TolFPoint	&& Math.Abs(fp1.y - fp2.y) < TolFPoint);
		}

		public static bool operator!=(FPoint fp1, FPoint fp2)
		{
			return !(fp1 == fp2);
		}
		#endregion

		#region Conversions
        public static implicit operator FPoint(System.Drawing.PointF pt)
        {
            return new FPoint(pt.X, pt.Y);
        }

        public static implicit operator PointF(FPoint pt)
        {
            // A null FPoint converts to the origin instead of throwing, so ToPointFArray turns
            // null elements into (0,0).
            if (pt == null)
            return new PointF(0,0);

            return new PointF(pt.X, pt.Y);
        }

		internal static float TolFPoint
		{
			get 
			{
				return tolFPoint;
			}
		}

		/// <summary>
		/// Evaluated once when the type is initialized; nothing reassigns it afterwards.
		/// </summary>
		private static float tolFPoint = Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1E-5F, Shared.Units.LengthUnits.MM);
		
		#endregion

		#region Container Converstions
		public static PointF[] ToPointFArray(FPoint[] oldPoints)
		{
			// The output has the input's length; an empty array yields an empty array and a null
			// array throws on Length.
			int count = oldPoints.Length;
			PointF[] newPoints = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                newPoints[i] =(PointF) oldPoints[i];
            }
			return newPoints;
		}

		public static FPoint[] ToFPointArray(PointF[] oldPoints)
		{
			int count = oldPoints.Length;
			FPoint[] newPoints = new FPoint[count];
			for (int i = 0; i < count; i++)
			{
				newPoints[i] = (FPoint)oldPoints[i];
			}
			return newPoints;
		}
		#endregion

		#region New API
		/// <summary>
		/// Calculate the distance between two points.  Will return 0 if both coordinate differences are within the point tolerance.
		/// </summary>
		/// <param name="fpoint"></param>
		/// <returns></returns>
		public float Distance(FPoint fpoint)
		{
			float fx = this.x - fpoint.x;
			float fy = this.y - fpoint.y;
			// If both axis differences are within TolFPoint (inclusive) the result is exactly 0;
			// otherwise it is the Euclidean length, e.g. (0,0) to (3,4) gives 5.
			if (System.Math.Abs(fx) <= TolFPoint
				&& System.Math.Abs(fy) <= TolFPoint)
			{
				return 0f;
			}
			else
			{
				return (float) System.Math.Sqrt(fx * fx + fy * fy);
			}
		}

		public float DistanceSq(FPoint fpoint)
		{
			float fx = this.x - fpoint.x;
			float fy = this.y - fpoint.y;
			// No tolerance snapping here, unlike Distance, so tiny separations still give a small
			// positive value.
			return fx * fx + fy * fy;
		}

		public bool Equal(FPoint fpoint, float tolerance)
		{
			// Goes through Distance, so points within TolFPoint on both axes already count as 0
			// before IsZero applies the caller's tolerance.
			return Distance(fpoint).IsZero(tolerance);
		}

		public bool EqualEx(FPoint fpoint, float tolerance, out float distance)
		{
			distance = Distance(fpoint);
			return distance.IsZero(tolerance);
		}

		/// <summary>
		///  Returns -1 if "other" is more toward either the bottom or left, returns 1 otherwise.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int Sign(FPoint other)
		{
			return Sign(other, TolFPoint);
		}

		public int Sign(FPoint other, float tolerance)
		{
			// y values closer than tolerance are treated as one row and ordered by x; otherwise y
			// decides. With this=(5,5): other=(3,5) gives -1, (7,5) gives 1, (9,2) gives -1, and
			// an identical point gives -1 because ties go to -1.
			if (System.Math.Abs(y - other.y) < tolerance)
			{
				//if "other" is more to the left than this return -1, otherwise return 1;
				if (other.x <= x)
				{
					return -1;
				}
				return 1;
			}
			else
			{
				//if "other" is more toward the bottom (lower y) than this return -1, otherwise return 1
				if (other.y <= y)
				{
					return -1;
				}
				return 1;
			}
		}

		public FPoint Rotation(float fAngle)
		{
			// Math.Cos and Math.Sin take radians.
			double fcosAngle = System.Math.Cos(fAngle);
			double fsinAngle = System.Math.Sin(fAngle);
			
			// This matrix turns the point clockwise about the origin in y-up axes: (1,0) rotated
			// by π/2 becomes (0,-1).
			float fXnew = (float)(this.x * fcosAngle + this.y * fsinAngle);
			float fYnew = (float)(-this.x * fsinAngle + this.y * fcosAngle);

			return new FPoint(fXnew, fYnew);
		}

		public FPoint Rotation(float c, float s)
		{
			// Takes a precomputed cosine and sine and applies the counterclockwise matrix, the
			// opposite turn to Rotation(float): (1,0) with c=0, s=1 becomes (0,1).
			float fXnew = (float)(this.x * c - this.y * s);
			float fYnew = (float)(this.x * s + this.y * c);
			return new FPoint(fXnew, fYnew);
		}

		public FPoint Translation(float xShift, float yShift)
		{
			FPoint fp = new FPoint( this.x + xShift, this.y + yShift);
			return fp;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Given two points p0 and p1, the function calculates the extension of the vector, that is a new point p* where p1 is the middle point and the distance from p1 and p* is dist
		/// </summary>
		/// <param name="p0"></param>
		/// <param name="p1"></param>
		/// <param name="dist"></param>
		/// <returns></returns>
		public static FPoint VectorExtend(FPoint p0, FPoint p1, float dist)
		{
			// The result lies on the ray from p0 through p1, dist beyond p1: p0=(0,0), p1=(3,4),
			// dist=5 gives (6,8); a negative dist steps back toward p0.
			float fVecX = p1.X - p0.X;
			float fVecY = p1.Y - p0.Y;
			float fDistance = (float)Math.Sqrt(fVecX * fVecX + fVecY * fVecY);
			return new FPoint((float)(p1.X + dist * fVecX / fDistance), (float)(p1.Y + dist * fVecY / fDistance));
		}

        public double Angle(FPoint fp)
        {
            // Direction from this point to fp in radians from the positive x axis, between -π and
            // π; (0,0) to (0,1) gives π/2.
            return Math.Atan2(fp.Y - Y, fp.X - X);
        }

		/// <summary>
		/// Create line 10 units above current point.
		/// </summary>
		/// <returns></returns>
		public LineEq VerticalLine()
		{
			return new LineEq(this, new FPoint(this.x, this.y+10));
		}

		/// <summary>
		/// Create line 10 units to the right of the current point.
		/// </summary>
		/// <returns></returns>
		public LineEq HorizontalLine()
		{
			return new LineEq(this, new FPoint(this.x+10, this.y));
		}

		public FPoint Average(FPoint f)
		{
			return new FPoint((this.X + f.X) * .5f, (this.Y + f.Y) * .5f);
		}

		public float VectorMagnitudeSq()
		{
			return x * x + y * y;
		}

		public float VectorMagnitude()
		{
			return ((float)Math.Sqrt(VectorMagnitudeSq()));
		}

		public bool IsZeroVector()
		{
			// Compares squared magnitude with squared ToleranceDistance, which avoids a square
			// root.
			return VectorMagnitudeSq() < Shared.Units.ToleranceDistance * Shared.Units.ToleranceDistance;
		}

		public FPoint NormalizedVector()
		{
			float fMag = VectorMagnitude();
			float factor = 1/fMag;
			return new FPoint(this.x * factor, this.y*factor);
		}
		public float VectorDotProduct(FPoint vector)
		{
			return x * vector.x + y * vector.y;
		}
		#endregion

		#region IMMDLFormatterPersist Members

		/// <summary>
		/// Version 0 is reported and PrimitivesIn ignores fileVersion, so the stored layout is just
		/// two singles.
		/// </summary>
		byte IMMDLFormatterPersist.CurrentClassVersion
		{
			get { return 0; }
		}

		void IMMDLFormatterPersist.PrimitivesIn(LormeNix.Persistence.Utilities.MMDLPrimitiveReader primitiveTypeReader,
			byte fileVersion)
		{
			// Must read in the order PrimitivesOut writes: x, then y.
			x = primitiveTypeReader.ReadSingle();
			y = primitiveTypeReader.ReadSingle();
		}

		void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
		{
		}

		IList IMMDLFormatterPersist.FieldsOut()
		{
			// Nothing is stored as fields; all state travels through the primitive methods,
			// matching the empty FieldsIn.
			return null;
		}

		void IMMDLFormatterPersist.PrimitivesOut(LormeNix.Persistence.Utilities.MMDLPrimitiveWriter primitiveTypeWriter)
		{
			primitiveTypeWriter.Write(x);
			primitiveTypeWriter.Write(y);
		}

		#endregion
	}
}
