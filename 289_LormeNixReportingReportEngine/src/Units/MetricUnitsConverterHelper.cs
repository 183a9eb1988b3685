/*
 * Fills in metric defaults for a HintHelper's display unit and decimal precision, chosen by the
 * kind of value being reported, and changes only the settings the caller left empty. Each case
 * tests HasOutputMeasurementUnit and Precision.HasValue separately, so a caller who picked a unit
 * still gets the default precision, and a caller who picked a precision still gets the default
 * unit. FlexuralRigidity also gets a default unit format, fetched by name from UnitsAPI.
 * MillimetresNewtonsConverter calls this method for every value type it does not handle itself.
 */
using System.Globalization;
using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal static class MetricUnitsConverterHelper
    {
		/// <summary>
		/// Changes hintHelper in place and returns nothing. In every listed case the first step
		/// reads a member of hintHelper, so a null hintHelper throws NullReferenceException there.
		/// </summary>
		public static void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
		{
			switch (valueUnitType)
			{
				// Currency gets only a precision of 2 decimals. No output unit is set because
				// there is no measurement unit to choose.
				case ValueUnitType.Currency:
					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				// For Length, a caller who set centimetres but no precision keeps centimetres and
				// still gets 3 decimals, because the two checks are independent.
				case ValueUnitType.Length:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Meter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 3;
					}
					break;

				// SmallLength defaults to whole millimetres: precision 0 means no decimal places.
				case ValueUnitType.SmallLength:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Millimeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 0;
					}
					break;

				case ValueUnitType.Distance:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Kilometer);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 1;
					}
					break;

				// These three value types share the same defaults: degrees with 1 decimal.
				case ValueUnitType.Angle:
				case ValueUnitType.Pitch:
				case ValueUnitType.Slope:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(AngleMeasurementUnit.Degrees);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 1;
					}
					break;

				case ValueUnitType.Area:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(AreaMeasurementUnit.MeterSquare);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 3;
					}
					break;

				// Volume gets the largest default precision in this method, 5 decimals, for values
				// in cubic metres.
				case ValueUnitType.Volume:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(VolumeMeasurementUnit.MeterCube);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 5;
					}
					break;

				case ValueUnitType.Density:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(DensityMeasurementUnit.KilogramPerMeterCube);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 1;
					}
					break;

				case ValueUnitType.Force:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(ForceMeasurementUnit.KiloNewton);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				// LineLoad and LineStress share the kN/m unit and 2 decimals.
				case ValueUnitType.LineLoad:
				case ValueUnitType.LineStress:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(LineLoadMeasurementUnit.KiloNewtonsPerMeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				// Mass and Weight share the kilogram unit and 3 decimals.
				case ValueUnitType.Mass:
				case ValueUnitType.Weight:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(MassMeasurementUnit.Kilogram);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 3;
					}
					break;

				case ValueUnitType.Moment:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(MomentMeasurementUnit.KiloNewtonMeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.MomentOfInertia:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(MomentOfInertiaMeasurementUnit.MeterPowerFour);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 3;
					}
					break;

				// Pressure and Stress both default to kPa with 2 decimals.
				case ValueUnitType.Pressure:
				case ValueUnitType.Stress:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(PressureMeasurementUnit.KiloPascal);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				// Speed and Velocity both default to m/s with 2 decimals.
				case ValueUnitType.Speed:
				case ValueUnitType.Velocity:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(SpeedMeasurementUnit.MeterPerSecond);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.PricePerLength:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(PricePerLengthMeasurementUnit.CurrencyPerMeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.PricePerArea:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(PricePerAreaMeasurementUnit.CurrencyPerSquareMeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.PricePerVolume:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(PricePerVolumeMeasurementUnit.CurrencyPerCubicMeter);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.PricePerWeight:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(PricePerWeightMeasurementUnit.CurrencyPerPounds);
					}

					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				case ValueUnitType.FlexuralRigidity:
					if (!hintHelper.HasOutputMeasurementUnit)
					{
						hintHelper.SetOutputMeasurementUnit(FlexuralRigidityMeasurementUnit.NewtonMeterSquare);
					}

					// Only this case touches UnitFormat. In every other case the format stays as
					// the caller supplied it.
					if (hintHelper.UnitFormat == null)
					{
						// The format is looked up by name on the UnitsAPI singleton and stored
						// only when no format was given.
						hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardExponentialValue");
					}
					if (!hintHelper.Precision.HasValue)
					{
						hintHelper.Precision = 2;
					}
					break;

				default:
					string.Format(CultureInfo.InvariantCulture, "ValueUnitType '{0}' not implemented", valueUnitType.ToString());
					break;
			}
		}
	}
}
