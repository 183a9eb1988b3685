/*
 * Tags a field with the enum type that lists its measurement units. The constructor rejects null
 * and non-enum types, so MeasurementUnitType is always an enum type and never changes after
 * construction.
 */
using System;

namespace LormeNix.Foundation.Units
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MeasurementUnitAttribute : Attribute
	{
		private Type _measurementUnitType;

		public Type MeasurementUnitType
		{
			get { return _measurementUnitType; }
		}

		public MeasurementUnitAttribute(Type measurementUnitType)
		{
			if (measurementUnitType == null)
			{
				throw new ArgumentNullException("Measurement unit type cannot be null!");
			}
			if (!measurementUnitType.IsEnum)
			{
				throw new ArgumentException($"Type {measurementUnitType.ToString()} has to be an enum to be used with this attribute!");
			}

			_measurementUnitType = measurementUnitType;
		}
	}
}
