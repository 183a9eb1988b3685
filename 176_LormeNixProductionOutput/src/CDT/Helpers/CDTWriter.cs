/*
 * Builds CDT output text in a StringBuilder and converts lengths into the unit and scale that the
 * chosen CDT version expects. Callers append text, lines or numbers through the Write methods and
 * WriteLine, read the text from Value, and reset it with Clear. IsIncludeDecimals can be changed
 * at any time and switches numbers between whole values in the caller's format and a 12-character
 * right-aligned field rounded to two places.
 */
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Enums;
using System;
using System.Linq;
using System.Text;

namespace LormeNix.Production.Output.CDT.Helpers
{
    public class CDTWriter
    {
        private StringBuilder _builder;
        private readonly CDTVersion _version;
        private bool _isIncludeDecimals;

        public CDTWriter(CDTVersion version, bool isIncludeDecimals = false)
        {
            _builder = new StringBuilder();
            _version = version;
            _isIncludeDecimals = isIncludeDecimals;
        }

        public CDTVersion Version
        {
            get => _version;
        }

        /// <summary>
        /// V8 files use meters, which ConvertValue then multiplies by 1000; V9 and any other
        /// version use inches.
        /// </summary>
        public LengthMeasurementUnit FileUnit
        {
            get
            {
                switch (_version)
                {
                    case CDTVersion.V8:
                        return LengthMeasurementUnit.Meter;
                    case CDTVersion.V9:
                    default:
                        return LengthMeasurementUnit.Inch;
                }
            }
        }

        public string Value
        {
            get => _builder.ToString();
        }

        public bool IsIncludeDecimals
        {
            get => _isIncludeDecimals;
            set => _isIncludeDecimals = value;
        }

        public void Write(string content)
        {
            _builder.Append(content);
        }

        public void Write(double value, string format)
        {
            var convertedValue = ConvertValue(value);

            // When decimals are on, only the last character of the caller's format is kept, such
            // as a trailing separator. An empty format throws here.
            var lastChar = format.Last();


            if (IsIncludeDecimals)
                format = "{0,12}" + lastChar;
            
            _builder.Append(string.Format(format, convertedValue));
        }

        public void WriteWithoutConvert(double value, string format)
        {
            var lastChar = format.Last();

            if (IsIncludeDecimals)
            {
                // This rounding matches the rounding ConvertValue uses when decimals are on.
                // Without decimals, the value goes to the caller's format unchanged.
                value = Math.Round(value, 2, MidpointRounding.AwayFromZero);

                format = "{0,12}" + lastChar;
            }

            _builder.Append(string.Format(format, value));
        }

        public void WriteLine(string content = "")
        {
            _builder.AppendLine(content);
        }

        public void Clear()
        {
            _builder.Clear();
        }

        public double ConvertValue(double value)
        {
            // Example for V8: 1.2345 m becomes 1234.5, which is returned as 1235 without decimals,
            // or as 1234.5 with them.
            var unitValue = OutputUnits.GetExternalValue(value, FileUnit);

            if (_version == CDTVersion.V8)
                unitValue *= 1000.0d;

            if (IsIncludeDecimals)
                return Math.Round(unitValue, 2, MidpointRounding.AwayFromZero);

            var roundValue = Math.Round(unitValue, MidpointRounding.AwayFromZero);

            // A rounded value that the helper treats as zero within the distance tolerance is
            // returned as exactly 0.0.
            if (NumericComparisonHelper.IsZero(roundValue, Tolerance.Distance))
                return 0.0d;

            return roundValue;
        }
    }
}
