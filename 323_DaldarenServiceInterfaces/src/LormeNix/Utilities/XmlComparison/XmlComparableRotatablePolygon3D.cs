/*
 * Represents a polygon as an array of XmlComparablePoint3D vertices named Point0, Point1 and so
 * on, all sharing one tolerance. Two polygons are equal when their vertex lists match after
 * rotating this polygon so that the other's first vertex comes first. The Tolerance setter pushes
 * its value into every vertex, so Value must be filled before Tolerance is set, which is the order
 * the constructor uses.
 */
using System;
using System.Linq;
using System.Text;

using Daldaren.Geometry;
using Daldaren.Utilities;

namespace LormeNix.Utilities.XmlComparison
{
	public class XmlComparableRotatablePolygon3D : XmlComparableBase
	{
		#region Constructors: public

		public XmlComparableRotatablePolygon3D(string name, Point3D[] value, float tolerance)
		{
			this.Name = name;
			this._value = new XmlComparablePoint3D[value.Length];
			for (int i = 0; i < value.Length; i++)
			{
				string itemName = string.Format("Point{0}", i);
				this._value[i] = new XmlComparablePoint3D(itemName, value[i], tolerance);
			}
			// Set last so the setter copies the tolerance into the vertices just created.
			this.Tolerance = tolerance;
		}

		#endregion

		#region Constructors: private

		private XmlComparableRotatablePolygon3D()
		{
		}

		#endregion

		#region Properties

		public XmlComparablePoint3D[] Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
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
				// If Value has been set to null, this loop throws NullReferenceException.
				foreach (XmlComparablePoint3D point in this.Value)
				{
					point.Tolerance = this._tolerance;
				}
			}
		}

		#endregion

		#region Methods

		public override bool ContentEquals(XmlComparableBase comparable)
		{
			XmlComparableRotatablePolygon3D polygon = comparable as XmlComparableRotatablePolygon3D;
			if (polygon != null)
			{
				float num = Math.Min(this.Tolerance, polygon.Tolerance);
				// Vertex counts must match, and two empty polygons are equal.
				if (this.Value.Length != polygon.Value.Length)
				{
					return false;
				}
				if (this.Value.Length == 0)
				{
					return true;
				}
				// Finds where the other polygon's first vertex sits in this list, using the vertex
				// type's equality; -1 means no starting point exists, so the result is false.
				int num2 = this.Value.ToList<XmlComparablePoint3D>().IndexOf(polygon.Value[0]);
				if (num2 == -1)
				{
					return false;
				}
				// The loop below reads this.Value directly, so the comparison depends on this call
				// reordering the array itself by num2 places; for example, with num2 = 2, old
				// Value[2] should line up with polygon.Value[0].
				ArrayUtilities.Shift(this.Value, -num2);

				for (int i = 0; i < this.Value.Length; i++)
				{
					// Each vertex pair uses the point comparison, which takes the smaller of the
					// two vertices' tolerances.
					if (!this.Value[i].ContentEquals(polygon.Value[i]))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.Name);
			stringBuilder.Append(": ");

			stringBuilder.Append("[");

			for (int i = 0; i < this.Value.Length; i++)
			{
				if (i != 0)
				{
					stringBuilder.Append(", ");
				}
				// Vertices are printed in their current array order with four decimals, followed
				// by the shared tolerance.
				stringBuilder.AppendFormat("({0:f4}, {1:f4}, {2:f4})", this.Value[i].X, this.Value[i].Y, this.Value[i].Z);
			}

			stringBuilder.Append("]");

			stringBuilder.Append("\t\tTolerance: ");
			stringBuilder.Append(this.Tolerance.ToString());
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Combines the Name hash with each vertex hash in current array order, using multiplier
		/// 53, and then the tolerance, using multiplier 199.
		/// </summary>
		public override int GetHashCode()
		{
			int nameHash = this.Name.GetHashCode();
			if (this.Value != null)
			{
				foreach (XmlComparablePoint3D point in this.Value)
				{
					nameHash = nameHash * 53 + point.GetHashCode();
				}
			}

			nameHash = nameHash * 199 + this.HashFloat(this.Tolerance);
			return nameHash;
		}

		#endregion

		#region Fields

		private XmlComparablePoint3D[] _value = new XmlComparablePoint3D[0];
		private float _tolerance = Daldaren.Shared.Units.ToleranceDistance;

		#endregion
	}
}
