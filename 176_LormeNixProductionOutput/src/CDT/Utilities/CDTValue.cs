/*
 * Pairs a raw double with its converted counterpart so that arithmetic keeps both parts in step.
 */
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.CDT.Utilities
{
	public class CDTValue
	{
		#region Fields
		private readonly double _value;
		private double _convertedValue;

		public static readonly CDTValue ZERO = new CDTValue(0.0, 0.0);
		#endregion

		public CDTValue(double value, double convertedValue)
		{
			_value = value;
			_convertedValue = convertedValue;
		}

		public CDTValue(CDTValue valueToCopy)
		{
			_value = valueToCopy.Value;
			_convertedValue = valueToCopy.ConvertedValue;
		}

		#region Properties
		public double Value
		{
			get { return _value; }
		}
		public double ConvertedValue
		{
			get { return _convertedValue; }
			set { _convertedValue = value; }
		}

		#endregion

		#region Overloaded Operators
		/// <summary>
		/// Null acts as absent: one null operand yields a copy of the other, and two nulls yield
		/// null. The null checks compare references, since == is not overloaded.
		/// </summary>
		public static CDTValue operator +(CDTValue left, CDTValue right)
		{
			if (left == null && right == null)
			{
				return null;
			}
			if (left == null)
			{
				return new CDTValue(right);
			}
			if (right == null)
			{
				return new CDTValue(left);
			}
			return new CDTValue(left.Value + right.Value, left.ConvertedValue + right.ConvertedValue);
		}

		public static CDTValue operator -(CDTValue operand)
		{
			if (operand == null)
			{
				return null;
			}
			return new CDTValue(-operand.Value, -operand.ConvertedValue);
		}

		/// <summary>
		/// Adds the negated right side, so a null right operand returns a copy of left.
		/// </summary>
		public static CDTValue operator - (CDTValue left, CDTValue right)
		{
			return left + (-right);
		}
		#endregion
	}
}
