/*
 * Holds a flat float array read as consecutive groups of PackSize values, for example PackSize 3
 * for x, y, z triples. It compares against another instance with a separate tolerance for each
 * component. SetupTolerances expands the tolerance argument once into a PackSize-long array, and
 * GetTolerance maps a flat index to its component with index % PackSize. ContentEquals, ToString
 * and TolerancesAsText all read tolerances through GetTolerance. SetValue writes one whole group
 * at a time.
 */
using System;
using System.Text;

namespace LormeNix.Utilities.XmlComparison
{
	public class XmlComparablePackedFloatArray : XmlComparableBase
	{
		#region Constructors: public

		/// <summary>
		/// Allocates capacity * packSize zeros; for example, capacity 4 with packSize 3 gives 12
		/// floats, filled later through SetValue.
		/// </summary>
		public XmlComparablePackedFloatArray(string name, int packSize, int capacity, string valueTextFormat, params float[] tolerance)
		{
			if (packSize <= 0)
			{
				throw new ArgumentException("The value must be greater than zero.", "packSize");
			}
			if (capacity <= 0)
			{
				throw new ArgumentException("The capacity must be greater than zero", "capacity");
			}
			// Zero tolerances leaves every tolerance at 0, so only exact values match. One
			// tolerance is applied to all components, and packSize tolerances give each component
			// its own value.
			if ((tolerance.Length != 0) && (tolerance.Length != 1) && (tolerance.Length != packSize))
			{
				throw new ArgumentException("The size of array is not correct. It should be zero, one or 'packSize'.", "tolerance");
			}

			this.Name = name;
			this.Value = new float[capacity * packSize];
			this.ValueTextFormat = valueTextFormat;
			this.PackSize = packSize;
			this.SetupTolerances(tolerance);
		}

		/// <summary>
		/// Stores the caller's array reference itself, so later writes to that array or through
		/// SetValue are seen by both. A length of 7 with packSize 3 throws.
		/// </summary>
		public XmlComparablePackedFloatArray(string name, int packSize, float[] value, string valueTextFormat, params float[] tolerance)
		{
			if (packSize <= 0)
			{
				throw new ArgumentException("The value must be greater than zero.", "packSize");
			}
			if (value.Length % packSize != 0)
			{
				throw new ArgumentException("The value array length is not a multiple of packSize", "value");
			}
			if ((tolerance.Length != 0) && (tolerance.Length != 1) && (tolerance.Length != packSize))
			{
				throw new ArgumentException("The size of array is not correct. It should be zero, one or 'packSize'.", "tolerance");
			}

			this.Name = name;
			this.Value = value;
			this.ValueTextFormat = valueTextFormat;
			this.PackSize = packSize;
			this.SetupTolerances(tolerance);
		}

		#endregion

		#region Constructors: private

		private XmlComparablePackedFloatArray()
		{
		}

		#endregion

		#region Properties

		public int PackSize { get; set; }

		public float[] Value { get; set; }

		public string ValueTextFormat { get; set; }

		public float[] Tolerance { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Returns false for any other type, a different PackSize or a different length. Otherwise
		/// each element must be identical or lie within the smaller of the two instances'
		/// tolerances for its component.
		/// </summary>
		public override bool ContentEquals(XmlComparableBase comparable)
		{
			XmlComparablePackedFloatArray array = comparable as XmlComparablePackedFloatArray;
			if (array != null)
			{
				if (this.PackSize != array.PackSize)
				{
					return false;
				}
				if (this.Value.Length != array.Value.Length)
				{
					return false;
				}

				for (int i = 0; i < this.Value.Length; i++)
				{
					// For example, with PackSize 2, index 3 is component 1; tolerances [0.1, 0.01]
					// and [0.05, 0.05] give min(0.01, 0.05) = 0.01.
					float tolerance = Math.Min(this.GetTolerance(i), array.GetTolerance(i));
					// Identical values (including two NaNs or equal infinities) always match; a NaN
					// difference otherwise fails the tolerance test and causes a mismatch.
					if (this.Value[i].Equals(array.Value[i]))
					{
						continue;
					}
					if (!(Math.Abs(array.Value[i] - this.Value[i]) <= tolerance))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Formats each group through ValueTextFormat, so the format should use placeholders {0} to
		/// {PackSize-1}. For example, "({0}, {1})" with values [1, 2, 3, 4] gives "Name: [(1, 2),
		/// (3, 4)]". A placeholder index of PackSize or more makes String.Format throw
		/// FormatException.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(this.Name);
			stringBuilder.Append(": ");

			stringBuilder.Append("[");
			for (int i = 0; i < this.Value.Length; i += this.PackSize)
			{
				if (i != 0)
				{
					stringBuilder.Append(", ");
				}
				// Passing an object[] fills AppendFormat's params arguments, so each value of the
				// group binds to its own placeholder.
				object[] subValues = new object[this.PackSize];
				for (int j = 0; j < this.PackSize; j++)
				{
					subValues[j] = this.Value[i + j];
				}
				stringBuilder.AppendFormat(this.ValueTextFormat, subValues);
			}
			stringBuilder.Append("]");

			stringBuilder.Append("\t\tTolerances: ");
			stringBuilder.Append(this.TolerancesAsText());

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Always produces exactly PackSize entries; a single value is copied into every slot.
		/// </summary>
		private void SetupTolerances(float[] tolerances)
		{
			this.Tolerance = new float[this.PackSize];
			if (tolerances.Length != 0)
			{
				if (tolerances.Length == 1)
				{
					for (int i = 0; i < this.PackSize; i++)
					{
						this.Tolerance[i] = tolerances[0];
					}
				}
				else
				{
					for (int i = 0; i < this.PackSize; i++)
					{
						this.Tolerance[i] = tolerances[i];
					}
				}
			}
		}

		private float GetTolerance(int index)
		{
			// The modulo lets flat indices reuse the component tolerances; index 7 with PackSize 3
			// reads Tolerance[1].
			int toleranceIndex = index % this.PackSize;
			return this.Tolerance[toleranceIndex];
		}

		private string TolerancesAsText()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("[");
			for (int i = 0; i < this.PackSize; i++)
			{
				if (i != 0)
				{
					builder.Append(", ");
				}
				builder.Append(this.GetTolerance(i));
			}
			builder.Append("]");
			return builder.ToString();
		}

		/// <summary>
		/// Combines the Name hash with each value, using multiplier 53, and then each tolerance,
		/// using multiplier 199, in array order.
		/// </summary>
		public override int GetHashCode()
		{
			int nameHash = this.Name.GetHashCode();
			if (this.Value != null)
			{
				foreach (float value in this.Value)
				{
					nameHash = nameHash * 53 + this.HashFloat(value);
				}
			}
			if (this.Tolerance != null)
			{
				foreach (float value in this.Tolerance)
				{
					nameHash = nameHash * 199 + this.HashFloat(value);
				}
			}
			return nameHash;
		}

		/// <summary>
		/// index counts groups, not floats. For example, index 2 with PackSize 3 writes flat
		/// positions 6 to 8, and values must hold exactly PackSize floats.
		/// </summary>
		public void SetValue(int index, params float[] values)
		{
			if (index < 0 || (index * this.PackSize) >= this.Value.Length)
			{
				throw new ArgumentOutOfRangeException("index", string.Format("{0} is outside the range [0, {1}).", index, this.Value.Length / this.PackSize));
			}
			if (values.Length != this.PackSize)
			{
				throw new ArgumentException(string.Format("There is an incorrect number of values. Expected {0}.", this.PackSize));
			}

			int packIndex = index * this.PackSize;
			for (int i = 0; i < this.PackSize; i++)
			{
				this.Value[packIndex + i] = values[i];
			}
		}

		#endregion
	}
}
