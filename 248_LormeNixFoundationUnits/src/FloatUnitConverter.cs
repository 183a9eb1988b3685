/*
 * Converts float values between members of one unit enum, using factors read once per enum type
 * from ConversionFactorAttribute on its fields. A conversion multiplies by the ratio of the target
 * factor to the source factor, computed in double and cast to float. A unit without a factor
 * throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.Units
{
	internal sealed class FloatUnitConverter<TMeasurementUnit> : UnitConverter<TMeasurementUnit, float>
		where TMeasurementUnit : struct, IComparable
	{
		private static readonly Dictionary<TMeasurementUnit, double> _conversionFactors;

		static FloatUnitConverter()
		{
			_conversionFactors = new Dictionary<TMeasurementUnit, double>();

			foreach (FieldInfo fieldInfo in typeof(TMeasurementUnit).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				ConversionFactorAttribute attribute = ReflectionHelper.GetCustomAttribute<ConversionFactorAttribute>(fieldInfo);
				if (attribute != null)
				{
					// The indexer lets a later field with the same enum value overwrite an earlier
					// factor.
					_conversionFactors[(TMeasurementUnit)fieldInfo.GetValue(null)] = attribute.Value;
				}
			}
		}

		public override float Convert(float value, TMeasurementUnit originalMeasurementUnit, TMeasurementUnit targetMeasurementUnit)
		{
			if (originalMeasurementUnit.Equals(targetMeasurementUnit))
			{
				return value;
			}

			double originalConversionFactor;
			double targetConversionFactor;
			if (_conversionFactors.TryGetValue(originalMeasurementUnit, out originalConversionFactor) &&
				_conversionFactors.TryGetValue(targetMeasurementUnit, out targetConversionFactor))
			{
				// With factors 1 and 1000, the value 2 converts to 2*(1000/1) = 2000; a factor
				// counts how many of that unit make one common base amount.
				return (float)(value * (targetConversionFactor / originalConversionFactor));
			}

			throw new NotImplementedException($"Cannot convert from {originalMeasurementUnit} to {targetMeasurementUnit}, because inadequate conversion factors have been specified.");
		}
	}
}
