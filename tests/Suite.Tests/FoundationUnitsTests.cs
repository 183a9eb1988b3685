using System;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UnitFormatters;
using LormeNix.Utilities.Units;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The unit system is one process-wide singleton, so every test here sets the internal units
    /// it needs; xunit runs the tests of one class one after another.
    /// </summary>
    public class FoundationUnitsTests
    {
        private static UnitScheme Scheme(bool metric)
        {
            return UnitsAPI.Instance.UnitSchemes.Single(s => s.Metric == metric);
        }

        private static string Show(decimal internalValue, bool metric, MeasurementType type, string name)
        {
            UnitsAPI.Instance.SetInternalUnits(metric ? InternalUnits.Metric : InternalUnits.Imperial);
            return UnitsAPI.ConvertToExternal(internalValue, Scheme(metric).GetExternalUnit(type, name));
        }

        [Fact]
        public void InitializationLoadsTheSchemesAndInternalUnits()
        {
            UnitsAPI.ForceInitialization();

            Assert.Equal("Imperial", UnitsAPI.Instance.CurrentUnitScheme.Name);
            Assert.Equal(new[] { "Imperial", "Metric (mm)" }, UnitsAPI.Instance.UnitSchemes.Select(s => s.Name).OrderBy(n => n).ToArray());
            Assert.Equal(3, Scheme(true).OldExternalUnits);

            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            Assert.Equal(InternalUnits.Imperial, UnitsAPI.Instance.InternalUnits);
            Assert.Equal(LengthMeasurementUnit.Inch, UnitsAPI.Instance.GetConverter<LengthMeasurementUnit, decimal>().InternalMeasurementUnit);
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
            Assert.Equal(LengthMeasurementUnit.Millimeter, UnitsAPI.Instance.GetConverter<LengthMeasurementUnit, decimal>().InternalMeasurementUnit);
        }

        [Fact]
        public void FormatsLengthAreaForceAndAngleInImperialAndMetric()
        {
            Assert.Equal("12-3-8", Show(147.5m, false, MeasurementType.Length, "Medium"));
            Assert.Equal("1.50 ft²", Show(216m, false, MeasurementType.Area, "Default"));
            Assert.Equal("1500 lb", Show(1500m, false, MeasurementType.Force, "Medium"));
            Assert.Equal("6/12", Show((decimal)Math.Atan(0.5), false, MeasurementType.Angle, StandardExternalUnits.Specialized.AngleRegular));

            Assert.Equal("3748 mm", Show(3747.6m, true, MeasurementType.Length, "Medium"));
            Assert.Equal("2.50 m²", Show(2500000m, true, MeasurementType.Area, "Default"));
            Assert.Equal("1.50 kN", Show(1.5m, true, MeasurementType.Force, "Medium"));
            Assert.Equal("45.00°", Show((decimal)(Math.PI / 4), true, MeasurementType.Angle, "Default"));
        }

        [Fact]
        public void ParsesATypedFeetInchesSixteenthsLength()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var medium = Scheme(false).GetExternalUnit(MeasurementType.Length, "Medium");

            Assert.True(UnitsAPI.ConvertToInternal("12-3-8", medium, out decimal inches));
            Assert.Equal(147.5m, Math.Round(inches, 6));
        }

        [Fact]
        public void ConvertsBetweenUnits()
        {
            Assert.Equal(304.8, UnitsAPI.Convert(1.0, LengthMeasurementUnit.Foot, LengthMeasurementUnit.Millimeter), 6);
            Assert.Equal(45.0, UnitsAPI.Convert(12.0, AngleMeasurementUnit.Pitch, AngleMeasurementUnit.Degrees), 6);
            Assert.Equal(1f, MiUnits.UConvertUnitsToUnits(12f, "in", "ft"), 5);
        }

        [Fact]
        public void MiUnitsShowsInternalDistancesInTheOutputSet()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            Assert.Equal("12-3-8", MiUnits.UGetDistanceString(147.5f, MiUnits.UGetInternalUnitSet(), MiUnits.UGetOutputUnitSet()));

            // Other pairs read the fixed table: inches of the imperial set to millimetres.
            Assert.Equal("25.40", MiUnits.UConvertBaseString(1f, UnitTypes.IDU_DISTANCE, MiUnits.IDU_IMPERIAL_INTERNAL, MiUnits.IDU_METRIC1_INTERNAL));
        }

        [Fact]
        public void ParsingRules()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var converter = UnitsAPI.Instance.GetConverter<LengthMeasurementUnit, decimal>();

            // A symbol in the text wins over the hinted unit.
            Assert.True(converter.ConvertToInternal("5 ft", LengthMeasurementUnit.Inch, out decimal value));
            Assert.Equal(60m, Math.Round(value, 6));
            Assert.True(converter.ConvertToInternal("2.5", LengthMeasurementUnit.Foot, out value));
            Assert.Equal(30m, Math.Round(value, 6));

            // A lone sign succeeds as zero; blank, unknown symbols and a leading zero fail.
            Assert.True(converter.ConvertToInternal("-", LengthMeasurementUnit.Foot, out value));
            Assert.Equal(0m, value);
            Assert.False(converter.ConvertToInternal(" ", LengthMeasurementUnit.Foot, out value));
            Assert.False(converter.ConvertToInternal("5 zz", LengthMeasurementUnit.Foot, out value));
            Assert.False(converter.ConvertToInternal("012", LengthMeasurementUnit.Inch, out value));
            Assert.True(converter.ConvertToInternal("0.5", LengthMeasurementUnit.Foot, out value));
            Assert.Equal(6m, Math.Round(value, 6));

            Assert.Throws<ArgumentException>(() => ((IUnitConverter<decimal>)converter).ConvertToInternal(1m, ForceMeasurementUnit.Pound));
        }

        [Fact]
        public void FeetInchesSixteenthsRoundingAndSign()
        {
            var dashed = UnitsAPI.Instance.GetUnitFormat(StandardUnitFormats.DashedFIS);
            var fraction = UnitsAPI.Instance.GetUnitFormat(StandardUnitFormats.TickFIFraction);
            Func<UnitFormat, double, string> format = (f, feet) => new ExternalUnit<LengthMeasurementUnit>("x", LengthMeasurementUnit.Foot, f).Format(feet);

            // A sixteenth that rounds up carries into the inches and then the feet.
            Assert.Equal("12-0-0", format(dashed, 11.999));
            Assert.Equal("-1-6-0", format(dashed, -1.5));
            // An open denominator is reduced, and a zero fraction is left out.
            Assert.Equal("12' 3 1/2\"", format(fraction, 12 + 3.5 / 12));
            Assert.Equal("12' 3\"", format(fraction, 12.25));

            var inches = new ExternalUnit<LengthMeasurementUnit>("x", LengthMeasurementUnit.Inch, dashed);
            Assert.Throws<InvalidOperationException>(() => inches.Format(12.0));
        }

        [Fact]
        public void ReadsBackTheDecimalInchesItWroteUnderACommaCulture()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var unit = new ExternalUnit<LengthMeasurementUnit>("x", LengthMeasurementUnit.Foot, UnitsAPI.Instance.GetUnitFormat(StandardUnitFormats.TickFID));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string text = unit.Format(5 + 3.5 / 12);
                Assert.Equal("5' 3.50\"", text);
                Assert.True(UnitsAPI.ConvertToInternal(text, unit, out decimal inches));
                Assert.Equal(63.5m, Math.Round(inches, 6));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HintsAndPitchLimits()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var area = Scheme(false).GetExternalUnit(MeasurementType.Area, "Default");
            var hint = new UnitFormatHint<AreaMeasurementUnit> { Precision = 1, MeasurementUnit = AreaMeasurementUnit.SquareInch };
            Assert.Equal("216.0 in²", UnitsAPI.ConvertToExternal(216m, area, hint));

            // A feet-inches format keeps its feet whatever unit the hint asks for.
            var length = Scheme(false).GetExternalUnit(MeasurementType.Length, "Medium");
            var lengthHint = new UnitFormatHint<LengthMeasurementUnit> { MeasurementUnit = LengthMeasurementUnit.Inch };
            Assert.Equal("12-3-8", UnitsAPI.ConvertToExternal(147.5m, length, lengthHint));
            Assert.False(((IUnitFormatHint)lengthHint).TrySetMeasurementUnit(AreaMeasurementUnit.SquareInch));

            // A pitch beyond 10000/12 shows as vertical.
            var pitch = Scheme(false).GetExternalUnit(MeasurementType.Angle, StandardExternalUnits.Specialized.AngleRegular);
            Assert.Equal("90°", pitch.Format(20000.0));
        }

        [Fact]
        public void MiUnitsSymbolLookupAndMismatchedTypes()
        {
            Assert.Equal(ForceMeasurementUnit.KiloNewton, MiUnits.GetMeasurementUnit(out MeasurementType type, "KN"));
            Assert.Equal(MeasurementType.Force, type);
            Assert.Null(MiUnits.GetMeasurementUnit(out type, "furlong"));

            // Units of different types pass the number through unchanged.
            Assert.Equal(7f, MiUnits.UConvertUnitsToUnits(7f, "in", "kN"));
            Assert.Equal(MeasurementType.Pressure, MiUnits.GetMeasurementTypeFromUnitType(out string name, UnitTypes.IDU_MODULUS));
            Assert.Equal("ExtraLarge", name);
        }
    }
}
