/*
 * Holds the imperial fallback defaults that each imperial converter's ConfigureHintHelper passes
 * on to for value types it does not handle itself. Like those converters, it assigns only what the
 * HintHelper still leaves unset: precision first for every call, then an output unit chosen by
 * value type, and for FlexuralRigidity also a format. Settings made earlier, whether by the caller
 * or by the calling converter, are never overwritten here.
 */
using LormeNix.Foundation.Units;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal static class ImperialUnitsConverterHelper
    {
        public static void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            // Precision is defaulted before the switch, so it becomes 2 for any value type that
            // reaches here with none set, Currency included.
            if (!hintHelper.Precision.HasValue)
            {
                hintHelper.Precision = 2;
            }
            switch (valueUnitType)
            {
                // Distance defaults to feet, while the converters give Length inches; a distance
                // and a length of the same size therefore display in different units.
                case ValueUnitType.Distance:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Foot);
                    }
                    break;

                // Pitch and Slope share one default, degrees.
                case ValueUnitType.Pitch:
                case ValueUnitType.Slope:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(AngleMeasurementUnit.Degrees);
                    }
                    break;

                // Angle defaults to radians, unlike Pitch and Slope just above.
                case ValueUnitType.Angle:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(AngleMeasurementUnit.Radians);
                    }
                    break;

                // Area, Volume and Density below all use foot-based units.
                case ValueUnitType.Area:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(AreaMeasurementUnit.SquareFoot);
                    }
                    break;

                case ValueUnitType.Volume:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(VolumeMeasurementUnit.CubicFeet);
                    }
                    break;

                case ValueUnitType.Density:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(DensityMeasurementUnit.PoundsPerFeetCube);
                    }
                    break;

                // Force is in kips, while Mass and Weight below are in pounds.
                case ValueUnitType.Force:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(ForceMeasurementUnit.Kips);
                    }
                    break;

                // LineLoad and LineStress share kips per foot, matching Force's kips.
                case ValueUnitType.LineLoad:
                case ValueUnitType.LineStress:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(LineLoadMeasurementUnit.KipsPerFoot);
                    }
                    break;

                case ValueUnitType.Mass:
                case ValueUnitType.Weight:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(MassMeasurementUnit.Pound);
                    }
                    break;

                // Moment uses pounds-feet, not the kips that Force and LineLoad use.
                case ValueUnitType.Moment:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(MomentMeasurementUnit.PoundsFeet);
                    }
                    break;

                // Moment of inertia is given in inches to the fourth power rather than a
                // foot-based unit.
                case ValueUnitType.MomentOfInertia:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(MomentOfInertiaMeasurementUnit.InchPowerFour);
                    }
                    break;

                // Pressure and Stress share pounds per square inch.
                case ValueUnitType.Pressure:
                case ValueUnitType.Stress:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PressureMeasurementUnit.PoundsPerSquareInch);
                    }
                    break;

                // Speed and Velocity share miles per hour.
                case ValueUnitType.Speed:
                case ValueUnitType.Velocity:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(SpeedMeasurementUnit.MilesPerHour);
                    }
                    break;

                case ValueUnitType.PricePerLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerLengthMeasurementUnit.CurrencyPerFoot);
                    }
                    break;

                case ValueUnitType.PricePerArea:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerAreaMeasurementUnit.CurrencyPerSquareFeet);
                    }
                    break;

                // Cubic feet is the default here; the IF and IS converters handle PricePerVolume
                // themselves with board feet, so this case only serves the other imperial sets.
                case ValueUnitType.PricePerVolume:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerVolumeMeasurementUnit.CurrencyPerCubicFeet);
                    }
                    break;

                // Per kip, in line with Force's kips rather than the pounds used for Weight.
                case ValueUnitType.PricePerWeight:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerWeightMeasurementUnit.CurrencyPerKip);
                    }
                    break;

                // The only case that also supplies a UnitFormat, using the
                // StandardExponentialValue format when none is set.
                case ValueUnitType.FlexuralRigidity:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(FlexuralRigidityMeasurementUnit.KipInchSquare);
                    }
                    if (hintHelper.UnitFormat is null)
                    {
                        hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardExponentialValue");
                    }
                    break;

                // Currency gets no output unit; only the precision set above applies.
                case ValueUnitType.Currency:
                    break;

                default:
                    string message = string.Format(
                        provider: CultureInfo.InvariantCulture,
                        format: "ValueUnitType '{0}' not implemented",
                        arg0: valueUnitType.ToString());
                    break;
            }
        }
    }
}
