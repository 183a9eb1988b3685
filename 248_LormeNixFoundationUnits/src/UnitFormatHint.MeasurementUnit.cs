using System;
using LormeNix.Foundation.Units.UnitFormatters;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// The measurement-unit half of the hint: setting it through the untyped interface, and
	/// choosing the unit a value is shown in.
	/// </summary>
	public sealed partial class UnitFormatHint<TMeasurementUnit>
	{
		/// <summary>
		/// Sets the hinted unit when it is a TMeasurementUnit; null clears it. A unit of another
		/// enum leaves the hint as it was and returns false.
		/// </summary>
		public bool TrySetMeasurementUnit(Enum measurementUnit)
		{
			if (measurementUnit == null)
			{
				_measurementUnit = null;
				return true;
			}

			if (measurementUnit is TMeasurementUnit)
			{
				_measurementUnit = (TMeasurementUnit)(object)measurementUnit;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gives the hinted unit when one is set, differs from the external unit's own and suits
		/// the chosen format; the feet-inches-sixteenths formatter reads feet only. Otherwise the
		/// external unit's own unit is given and false is returned.
		/// </summary>
		internal bool GetValidMeasurementUnit(ExternalUnit<TMeasurementUnit> externalUnit, UnitFormat unitFormat, out TMeasurementUnit measurementUnit)
		{
			measurementUnit = externalUnit.MeasurementUnit;
			if (!_measurementUnit.HasValue || _measurementUnit.Value.Equals(measurementUnit))
				return false;

			if (unitFormat.FormatProvider is FISUnitFormatter && !LengthMeasurementUnit.Foot.Equals(_measurementUnit.Value))
				return false;

			measurementUnit = _measurementUnit.Value;
			return true;
		}
	}
}
