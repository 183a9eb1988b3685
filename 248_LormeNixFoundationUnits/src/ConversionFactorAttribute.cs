/*
 * Holds a fixed double factor for an enum field; FloatUnitConverter reads it by reflection to
 * build its conversion table.
 */
using System;

namespace LormeNix.Foundation.Units
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true)]
	public class ConversionFactorAttribute : Attribute
	{
		public ConversionFactorAttribute(double value)
		{
			_value = value;
		}

		private readonly double _value;
		public double Value
		{
			get { return _value; }
		}
	}
}
