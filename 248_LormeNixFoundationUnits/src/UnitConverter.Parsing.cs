using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// The parsing step behind every string overload, and the Enum-typed members of
	/// IUnitConverter&lt;T&gt;, which cast the unit to TMeasurementUnit and call the typed members.
	/// </summary>
	public abstract partial class UnitConverter<TMeasurementUnit, TMeasurementVariableType>
	{
		/// <summary>
		/// Tries each unit format in order and keeps the first one whose provider reads the text.
		/// A unit found in the text replaces <paramref name="measurementUnit"/>; otherwise the
		/// caller's unit stands. No conversion is done here.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="unitFormats"/> is null.</exception>
		public bool TryParse(string stringValue, out TMeasurementVariableType value, ref TMeasurementUnit measurementUnit, IEnumerable<UnitFormat> unitFormats)
		{
			if (unitFormats == null)
				throw new ArgumentNullException("unitFormats");

			value = default(TMeasurementVariableType);
			if (string.IsNullOrWhiteSpace(stringValue))
				return false;

			var text = stringValue.Trim();
			foreach (var unitFormat in unitFormats)
			{
				object parsedValue;
				Enum parsedUnit;
				if (unitFormat.FormatProvider.TryParse(text, this.MeasurementType, unitFormat.FormatString, out parsedValue, out parsedUnit) && parsedValue != null)
				{
					value = (TMeasurementVariableType)System.Convert.ChangeType(parsedValue, typeof(TMeasurementVariableType));
					if (parsedUnit is TMeasurementUnit)
						measurementUnit = (TMeasurementUnit)(object)parsedUnit;
					return true;
				}
			}

			return false;
		}

		TMeasurementVariableType IUnitConverter<TMeasurementVariableType>.Convert(TMeasurementVariableType value, Enum originalMeasurementUnit, Enum targetMeasurementUnit)
		{
			return this.Convert(value, ToUnit(originalMeasurementUnit, "originalMeasurementUnit"), ToUnit(targetMeasurementUnit, "targetMeasurementUnit"));
		}

		TMeasurementVariableType IUnitConverter<TMeasurementVariableType>.ConvertToInternal(TMeasurementVariableType externalValue, Enum externalMeasurementUnit)
		{
			return this.ConvertToInternal(externalValue, ToUnit(externalMeasurementUnit, "externalMeasurementUnit"));
		}

		TMeasurementVariableType IUnitConverter<TMeasurementVariableType>.ConvertToExternal(TMeasurementVariableType internalValue, Enum externalMeasurementUnit)
		{
			return this.ConvertToExternal(internalValue, ToUnit(externalMeasurementUnit, "externalMeasurementUnit"));
		}

		bool IUnitConverter<TMeasurementVariableType>.TryParse(string stringValue, out TMeasurementVariableType value, ref Enum measurementUnit)
		{
			var typedUnit = ToUnit(measurementUnit, "measurementUnit");
			var result = this.TryParse(stringValue, out value, ref typedUnit);
			measurementUnit = typedUnit as Enum;
			return result;
		}

		bool IUnitConverter<TMeasurementVariableType>.ConvertToInternal(string stringValue, Enum measurementUnitHint, out TMeasurementVariableType value)
		{
			return this.ConvertToInternal(stringValue, ToUnit(measurementUnitHint, "measurementUnitHint"), out value);
		}

		bool IUnitConverter<TMeasurementVariableType>.ConvertToInternal(string stringValue, Enum measurementUnitHint, IEnumerable<UnitFormat> unitFormats, out TMeasurementVariableType value)
		{
			return this.ConvertToInternal(stringValue, ToUnit(measurementUnitHint, "measurementUnitHint"), unitFormats, out value);
		}

		/// <summary>
		/// A null unit, or a unit of another enum, is refused rather than read as the default
		/// member.
		/// </summary>
		private static TMeasurementUnit ToUnit(Enum measurementUnit, string parameterName)
		{
			if (measurementUnit == null)
				throw new ArgumentNullException(parameterName);
			if (!(measurementUnit is TMeasurementUnit))
				throw new ArgumentException(string.Format("Argument must be of type '{0}'.", typeof(TMeasurementUnit)), parameterName);
			return (TMeasurementUnit)(object)measurementUnit;
		}
	}
}
