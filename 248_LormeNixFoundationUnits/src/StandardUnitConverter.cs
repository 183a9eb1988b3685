/*
 * Converts values between members of a unit enum by scaling them with per-member factors read once
 * from attributes on the enum's public static fields. The static constructor fills the shared
 * dictionary. Convert returns the input unchanged for identical units; otherwise it multiplies by
 * the target factor divided by the original factor, and throws when either unit lacks a factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Numeric;

namespace LormeNix.Foundation.Units
{
	internal sealed class StandardUnitConverter<TMeasurementUnit, TMeasurementVariableType> : UnitConverter<TMeasurementUnit, TMeasurementVariableType>
		where TMeasurementUnit : struct, IComparable
		where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
	{
		private static readonly Dictionary<TMeasurementUnit, Numeric<TMeasurementVariableType>> _conversionFactors;

		static StandardUnitConverter()
		{
			_conversionFactors = new Dictionary<TMeasurementUnit, Numeric<TMeasurementVariableType>>();
			
			var fields = typeof(TMeasurementUnit).GetFields(BindingFlags.Static | BindingFlags.Public);
			foreach (FieldInfo f in fields)
			{
				var conversionFactorAttribute = ReflectionHelper.GetCustomAttribute<ConversionFactorAttribute>(f);
				// Members without the attribute get no entry. Members sharing a value overwrite
				// each other through the indexer, so the last field read wins.
				if (conversionFactorAttribute != null)
					_conversionFactors[(TMeasurementUnit)f.GetValue(null)] = new Numeric<TMeasurementVariableType>((TMeasurementVariableType)System.Convert.ChangeType(conversionFactorAttribute.Value, typeof(TMeasurementVariableType)));
			}
		}

		public override TMeasurementVariableType Convert(TMeasurementVariableType value, TMeasurementUnit originalMeasurementUnit, TMeasurementUnit targetMeasurementUnit)
		{
			// This check comes before the lookup, so a unit without a factor still converts to
			// itself.
			if (originalMeasurementUnit.Equals(targetMeasurementUnit))
				return value;

			Numeric<TMeasurementVariableType> originalUnit, targetUnit;
			if (_conversionFactors.TryGetValue(originalMeasurementUnit, out originalUnit) && _conversionFactors.TryGetValue(targetMeasurementUnit, out targetUnit))
			{
				// For example, an original factor of 1 and a target factor of 12 turn 2 into 2 *
				// (12 / 1) = 24.
				return (TMeasurementVariableType)((Numeric<TMeasurementVariableType>)value * (targetUnit / originalUnit));
			}

			throw new NotImplementedException(string.Format("Cannot convert from {0} to {1}, because inadequate conversion factors have been specified.", originalMeasurementUnit, targetMeasurementUnit));
		}
	}
}
