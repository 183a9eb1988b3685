/*
 * Converts an angle between degrees, radians and two pitch forms: rise per 12 of run, and rise per
 * 10 of run. Convert turns the value into a double and picks a helper by the target unit. Each
 * helper then picks its formula by the source unit, and the double result is changed back to the
 * caller's numeric type. Pitch maps to an angle through atan(rise/run) and back through
 * tan(angle)*run, so 12 in 12 is 45 degrees.
 */
using System;

namespace LormeNix.Foundation.Units
{
	internal sealed class AngleConverter<TMeasurementVariableType> : UnitConverter<AngleMeasurementUnit, TMeasurementVariableType> where TMeasurementVariableType : struct, IComparable, IComparable<TMeasurementVariableType>, IEquatable<TMeasurementVariableType>, IFormattable
	{
		public override TMeasurementVariableType Convert(TMeasurementVariableType value, AngleMeasurementUnit sourceMeasurementUnit, AngleMeasurementUnit targetMeasurementUnit)
		{
			// The helpers have no case for a source equal to their target, so this early return is
			// what handles that pair.
			if (sourceMeasurementUnit == targetMeasurementUnit)
			{
				return value;
			}

			double originalValueToConvert = System.Convert.ToDouble(value);

			double result;
			switch (targetMeasurementUnit)
			{
				case AngleMeasurementUnit.Degrees:
					result = ConvertToDegrees(originalValueToConvert, sourceMeasurementUnit);
					break;
				case AngleMeasurementUnit.Pitch:
					// The last argument is the run of the target pitch: 12 here, and 10 for
					// PitchRiseOver10 below.
					result = ConvertToPitch(originalValueToConvert, sourceMeasurementUnit, 12);
					break;
				case AngleMeasurementUnit.Radians:
					result = ConvertToRadians(originalValueToConvert, sourceMeasurementUnit);
					break;
				case AngleMeasurementUnit.PitchRiseOver10:
					result = ConvertToPitch(originalValueToConvert, sourceMeasurementUnit, 10);
					break;
				default:
					throw new NotSupportedException(string.Format("Unhandled case for enum value {0}", targetMeasurementUnit));
			}

			// return result
			return (TMeasurementVariableType)System.Convert.ChangeType(result, typeof(TMeasurementVariableType));
		}

		private static double ConvertToDegrees(double externalValue, AngleMeasurementUnit angleMeasurementUnit)
		{
			double returnValue = 0;

			switch (angleMeasurementUnit)
			{
				case AngleMeasurementUnit.Pitch:
					// Goes through radians: pitch 6 gives atan(6/12) ≈ 0.4636 rad, and times 180/π
					// that is about 26.57 degrees.
					returnValue = ConvertToRadians(externalValue, AngleMeasurementUnit.Pitch) * 180 / Math.PI;
					break;
				case AngleMeasurementUnit.Radians:
					returnValue = externalValue * 180 / Math.PI;
					break;
				case AngleMeasurementUnit.PitchRiseOver10:
					returnValue = ConvertToRadians(externalValue, AngleMeasurementUnit.PitchRiseOver10) * 180 / Math.PI;
					break;
			}
			return returnValue;
		}

		private static double ConvertToRadians(double externalValue, AngleMeasurementUnit angleMeasurementUnit)
		{
			double returnValue = 0;

			switch (angleMeasurementUnit)
			{
				case AngleMeasurementUnit.Pitch:
					returnValue = Math.Atan(externalValue/12);
					break;
				case AngleMeasurementUnit.Degrees:
					returnValue = externalValue * Math.PI / 180;
					break;
				case AngleMeasurementUnit.PitchRiseOver10:
					returnValue = Math.Atan(externalValue/10);
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// From an angle the rise is tan(angle)*riseOver; from a pitch form the rise is rescaled to
		/// the new run, so 6 in 12 becomes 6*10/12 = 5 in 10.
		/// </summary>
		private static double ConvertToPitch(double externalValue, AngleMeasurementUnit angleMeasurementUnit, int riseOver)
		{
			double returnValue = 0;

			switch (angleMeasurementUnit)
			{
				case AngleMeasurementUnit.Degrees:
					returnValue = Math.Tan(ConvertToRadians(externalValue, AngleMeasurementUnit.Degrees)) * riseOver;
					break;
				case AngleMeasurementUnit.Radians:
					returnValue = Math.Tan(externalValue) * riseOver;
					break;
				case AngleMeasurementUnit.Pitch:
					returnValue = externalValue * riseOver / 12;
					break;
				case AngleMeasurementUnit.PitchRiseOver10:
					returnValue = externalValue * riseOver / 10;
					break;
			}
			return returnValue;
		}
	}
}
