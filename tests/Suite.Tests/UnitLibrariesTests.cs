using System;
using System.ComponentModel;
using System.Globalization;
using BCUnits;
using LanteNor.Units;
using Xunit;
using UnitConverter = LanteNor.Units.UnitConverter;

namespace Suite.Tests
{
    public class UnitLibrariesTests
    {
        private class Beam
        {
            [Unit(UnitContainer.GroupLength)]
            [TypeConverter(typeof(UnitConverter))]
            public double Span { get; set; }

            [Unit(UnitContainer.GroupLength)]
            [TypeConverter(typeof(UnitConverter))]
            public double? Offset { get; set; }
        }

        /// <summary>
        /// The grid's context for one property of Beam.
        /// </summary>
        private class GridContext : ITypeDescriptorContext
        {
            public GridContext(string property) { PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Beam))[property]; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public IContainer Container => null;
            public object Instance => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        private class SurveyGlobalizer : IUnitGlobalizer
        {
            public string GetGlobalizeDefaultSymbol(string unitName) => unitName == "Rod" ? "rd" : null;
        }

        private static object ConvertFrom(string property, string text)
        {
            var context = new GridContext(property);
            return context.PropertyDescriptor.Converter.ConvertFrom(context, CultureInfo.InvariantCulture, text);
        }

        private static string ConvertTo(string property, object value)
        {
            var context = new GridContext(property);
            return (string)context.PropertyDescriptor.Converter.ConvertTo(context, CultureInfo.InvariantCulture, value, typeof(string));
        }

        [Fact]
        public void UnitConverterReadsFeetAndShowsMillimeters()
        {
            UnitContainer.Instance.SetUnit(new UnitDescription(UnitContainer.GroupLength, "Millimeter", 0));

            // Text with the foot symbol is read in feet although the group shows millimeters.
            object meters = ConvertFrom("Span", "10'");
            Assert.Equal(3.048, (double)meters, 9);
            Assert.Equal("3048", ConvertTo("Span", meters));
        }

        [Fact]
        public void UnitFactoryCreatesUnitsThatConvertAndParse()
        {
            IUnitOfMeasurement chain = UnitFactory.Instance.CreateUnit("Chain", new[] { "ch" }, 20.1168, false);
            IUnitOfMeasurement rod = UnitFactory.Instance.CreateUnit("Rod", null, 5.0292, false, new SurveyGlobalizer());
            var survey = new UnitCollection("Survey");
            survey.Add(UnitFactory.Meter);
            survey.Add(chain);
            survey.Add(rod);
            survey.Precision = 0;

            Assert.True(survey.ParseStringInBaseUnit("2 ch", out double meters));
            Assert.Equal(40.2336, meters, 9);
            Assert.True(survey.ParseStringInBaseUnit("8 rd", out meters));
            Assert.Equal(40.2336, meters, 9);
            Assert.Equal(4.0, rod.ConvertToUnit(chain.ConvertToBaseUnit(1)), 9);
            Assert.True(survey.SetCurrentUnit("Chain"));
            Assert.Equal("2", survey.FormatInCurrentUnit(40.2336));
        }

        [Fact]
        public void UnitConverterReadsBareNumbersInTheCurrentUnitAndRejectsBadText()
        {
            UnitContainer.Instance.SetUnit(new UnitDescription(UnitContainer.GroupLength, "Millimeter", 0));

            Assert.Equal(1.5, (double)ConvertFrom("Span", "1500"), 9);
            Assert.Throws<FormatException>(() => ConvertFrom("Span", "abc"));
            Assert.Throws<FormatException>(() => ConvertFrom("Span", " "));
            Assert.Equal("", ConvertTo("Offset", null));
        }

        [Fact]
        public void UnitConverterReadsBlankTextAsNullForANullableProperty()
        {
            // Clearing the text of a nullable value empties it, where a plain value refuses it.
            Assert.Null(ConvertFrom("Offset", ""));
            Assert.Null(ConvertFrom("Offset", " "));
        }

        [Fact]
        public void SetUnitSelectsByNameAndIgnoresUnknownUnits()
        {
            UnitContainer container = new UnitContainer();
            container.SetUnit(new UnitDescription(UnitContainer.GroupDensity, "KipsCubicFoot", 1));
            container.SetUnit(new UnitDescription(UnitContainer.GroupDensity, "Furlong", 4));

            UnitDescription density = container.GetUnitDescription(UnitContainer.GroupDensity);
            Assert.Equal("KipsCubicFoot", density.SelectedUnit);
            Assert.Equal(1, density.SelectedPrecision);
            Assert.Equal(2.0, container.GetUnitGroup(UnitContainer.GroupDensity).CurrentUnit.ConvertToUnit(2 * 157087.4774), 9);
            Assert.Throws<ArgumentException>(() => container.AddUnitGroup(new UnitCollection(UnitContainer.GroupLength)));
        }

        [Fact]
        public void FeetAndInchesRoundToTheFractionAndReadTheirText()
        {
            IUnitOfMeasurement feetAndInches = UnitFactory.FeetAndInches;

            Assert.Equal("3'-3 3/8\"", feetAndInches.Format(1.0, 4));
            // A fraction that rounds up carries into the inches, and twelve inches into the feet.
            Assert.Equal("6'-0\"", feetAndInches.Format(6 * 0.3048 - 0.0001, 4));
            Assert.Equal("-0'-6 1/2\"", feetAndInches.Format(-6.5 * 0.0254, 1));

            Assert.True(feetAndInches.TryParseInBaseUnit("5'-3 1/2\"", out double meters));
            Assert.Equal(5 * 0.3048 + 3.5 * 0.0254, meters, 9);
            Assert.True(feetAndInches.TryParseInBaseUnit("7", out meters));
            Assert.Equal(7 * 0.3048, meters, 9);
            Assert.True(feetAndInches.TryParseInBaseUnit("-1/2\"", out meters));
            Assert.Equal(-0.0127, meters, 9);
            Assert.False(feetAndInches.TryParseInBaseUnit("5'-3 1/0\"", out meters));
            Assert.False(feetAndInches.TryParseInBaseUnit("five feet", out meters));
        }

        [Fact]
        public void BCUnitsFormatsAndParsesFeetInchFraction()
        {
            double meters = 5 * 0.3048 + 6.75 * 0.0254;

            string text = BCUnitTool.GetString(meters, BCUnitTool.UnitsType.kArchiFmt, 4);
            Assert.Equal("5'-6-3/4\"", text);
            Assert.Equal(meters, BCUnitTool.GetValue(text, BCUnitTool.UnitsType.kArchiFmt), 9);
            Assert.Equal(meters, BCUnitTool.GetValue("5' 6 3/4\"", BCUnitTool.UnitsType.kArchiFmt), 9);
        }

        [Fact]
        public void BCUnitsFormatsAndParsesInchSixteenths()
        {
            double meters = 66.75 * 0.0254;

            string text = BCUnitTool.GetString(meters, BCUnitTool.UnitsType.kBCCalcInchesFmt);
            Assert.Equal("66-12", text);
            Assert.Equal(meters, BCUnitTool.GetValue(text, BCUnitTool.UnitsType.kBCCalcInchesFmt), 9);
        }

        [Fact]
        public void BCUnitsCarriesRoundingAndRejectsBadInput()
        {
            Assert.Equal("12'", BCUnitTool.GetString(11.999 * 0.3048, BCUnitTool.UnitsType.kArchiFmt, 4));
            Assert.Equal("07-00", BCUnitTool.GetString(6.99 * 0.0254, BCUnitTool.UnitsType.kBCCalcInchesFmt));
            Assert.Equal("05-06-08", BCUnitTool.GetString(5.5417 * 0.3048, BCUnitTool.UnitsType.kBCCalcFmt));
            Assert.Equal("-2-1/4\"", BCUnitTool.GetString(-2.25 * 0.0254, BCUnitTool.UnitsType.kInchesFractionFmt, 2));

            // Two dashes are feet, inches and sixteenths whatever the field's unit; a metre suffix
            // switches to metres.
            Assert.Equal((5 + 6.5 / 12) * 0.3048, BCUnitTool.GetValue("5-06-08", BCUnitTool.UnitsType.kBCCalcInchesFmt), 9);
            Assert.Equal(2.0, BCUnitTool.GetValue("2 m", BCUnitTool.UnitsType.kBCCalcInchesFmt), 9);

            Assert.Equal(BCUnitTool.UNABLE_TO_INTERPRET, BCUnitTool.GetValue("abc", BCUnitTool.UnitsType.kArchiFmt));
            Assert.Equal(BCUnitTool.UNABLE_TO_INTERPRET, BCUnitTool.GetValue("5' 6 3/0\"", BCUnitTool.UnitsType.kArchiFmt));
            Assert.Equal(BCUnitTool.UNABLE_TO_INTERPRET, BCUnitTool.GetValue("1-2-3-4", BCUnitTool.UnitsType.kBCCalcFmt));
            Assert.Equal(0, BCUnitTool.GetValue("", BCUnitTool.UnitsType.kArchiFmt));
        }

        [Fact]
        public void BCUnitsReadsAKilogramMetreAsNewtonMetres()
        {
            // One kilogram-force metre is 9.80665 newton-metres.
            Assert.Equal(9.80665, BCUnitTool.GetValue("1 kg-m", BCUnitTool.UnitsType.kNmFmt), 9);
        }

        [Fact]
        public void BCUnitsReadsOneSpaceLikeOneDashInTheFieldsUnit()
        {
            // In an inch-sixteenths field, "10 6" is 10 inches and 6 sixteenths, as "10-6" is.
            Assert.Equal(10.375 * 0.0254, BCUnitTool.GetValue("10 6", BCUnitTool.UnitsType.kBCCalcInchesFmt), 9);
        }

        [Fact]
        public void BCUnitsRefusesAnLOverPrefixWithoutANumber()
        {
            Assert.Equal(BCUnitTool.UNABLE_TO_INTERPRET, BCUnitTool.GetValue("L/", BCUnitTool.UnitsType.kLOverFmt));
        }
    }
}
