/*
 * Captures the X, Y and Z of a Point3D as floats together with a distance tolerance. ContentEquals
 * treats two points as equal when FloatingPointExtensions.IsEqual accepts each coordinate under
 * the smaller of the two tolerances. ToString shows the coordinates rounded to four decimals, but
 * the comparison uses the full values.
 */
using System;
using System.Text;

using Daldaren.Geometry;

namespace LormeNix.Utilities.XmlComparison
{
	public class XmlComparablePoint3D : XmlComparableBase
	{
		#region Constructors: public

		/// <summary>
		/// Copies the coordinate values, so later changes to the source point are not reflected.
		/// </summary>
		public XmlComparablePoint3D(string name, Daldaren.Geometry.Point3D value, float tolerance)
		{
			this.Name = name;
			this.X = value.X;
			this.Y = value.Y;
			this.Z = value.Z;
			this.Tolerance = tolerance;
		}

		#endregion

		#region Constructors: private

		private XmlComparablePoint3D()
		{
		}

		#endregion

		#region Properties

		public float X
		{
			get
			{
				return this._x;
			}
			set
			{
				this._x = value;
			}
		}

		public float Y
		{
			get
			{
				return this._y;
			}
			set
			{
				this._y = value;
			}
		}

		public float Z
		{
			get
			{
				return this._z;
			}
			set
			{
				this._z = value;
			}
		}

		public float Tolerance
		{
			get
			{
				return this._tolerance;
			}
			set
			{
				this._tolerance = value;
			}
		}

		#endregion

		#region Methods

		public override bool ContentEquals(XmlComparableBase comparable)
		{
			XmlComparablePoint3D xmlComparablePoint3D = comparable as XmlComparablePoint3D;
			if (xmlComparablePoint3D != null)
			{
				// The stricter of the two tolerances applies, so comparing a with b gives the same
				// result as comparing b with a. All three coordinates must pass, and any other
				// type returns false.
				float num = Math.Min(this.Tolerance, xmlComparablePoint3D.Tolerance);
				if (FloatingPointExtensions.IsEqual(this.X, xmlComparablePoint3D.X, num) && 
					FloatingPointExtensions.IsEqual(this.Y, xmlComparablePoint3D.Y, num) && 
					FloatingPointExtensions.IsEqual(this.Z, xmlComparablePoint3D.Z, num))
				{
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.Name);
			stringBuilder.Append(": ");
			// The f4 rounding affects display only, so two points that print the same can still
			// compare unequal.
			stringBuilder.AppendFormat("({0:f4}, {1:f4}, {2:f4})", this.X, this.Y, this.Z);
			stringBuilder.Append("\t\tTolerance: ");
			stringBuilder.Append(this.Tolerance.ToString());
			return stringBuilder.ToString();
		}

		public override int GetHashCode()
		{
			int nameHash;
			nameHash = this.Name.GetHashCode();
			nameHash = nameHash * 47 + this.X.GetHashCode();
			nameHash = nameHash * 47 + this.X.GetHashCode();
			nameHash = nameHash * 47 + this.X.GetHashCode();
			nameHash = nameHash * 199 + this.HashFloat(this.Tolerance);
			return nameHash;
		}

		#endregion

		#region Fields

		private float _x;
		private float _y;
		private float _z;

		/// <summary>
		/// The public constructor always overwrites this default, so it applies only to instances
		/// created through the private constructor.
		/// </summary>
		private float _tolerance = Daldaren.Shared.Units.ToleranceDistance;

		#endregion
	}
}
