using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LanteNor.Units
{
    /// <summary>
    /// Pies y pulgadas con fracción, como 5'-3 1/2"; la unidad base es el metro y el valor en la
    /// unidad, pies decimales. La precisión es la potencia de dos del denominador: 4 da
    /// dieciseisavos de pulgada.
    /// </summary>
    internal class FeetAndInchesUnitOfMeasurement : DefaultUnitOfMeasurement
    {
        #region Constants
        private const double FootFactor = 0.3048;
        private const double InchFactor = 0.0254;
        /// <summary>
        /// Optional feet with their mark, then optional whole inches and fraction with an optional
        /// inch mark, e.g. 5'-3 1/2", 5' 3", 3 1/2", 1/2" or 5.
        /// </summary>
        private static readonly Regex Pattern = new Regex(
            @"^(?<sign>-)?\s*(?:(?<feet>\d+(?:\.\d+)?)\s*'[\s-]*)?(?:(?<inches>\d+(?:\.\d+)?)(?:[\s-]+|(?=\s*""?$)))?(?:(?<num>\d+)/(?<den>\d+))?\s*(?<mark>"")?$");
        #endregion

        #region Constructor
        internal FeetAndInchesUnitOfMeasurement()
            : base("FeetAndInches", null, FootFactor, false)
        {
        }
        #endregion

        #region Methods
        public override string Format(double valueInBaseUnit, int precision)
        {
            // The length is rounded to whole steps of 1/2^precision inch first, so a fraction that
            // rounds up carries into the inches and twelve inches into the feet.
            long denominator = 1L << precision;
            long steps = (long)Math.Round(Math.Abs(valueInBaseUnit) / InchFactor * denominator, MidpointRounding.AwayFromZero);
            long numerator = steps % denominator;
            string text = (valueInBaseUnit < 0 && steps > 0 ? "-" : "") + steps / (12 * denominator) + "'-" + steps / denominator % 12;
            while (numerator > 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }
            if (numerator > 0)
            {
                text += " " + numerator + "/" + denominator;
            }
            return text + "\"";
        }
        public override bool TryParseInBaseUnit(string text, out double valueInBaseUnit)
        {
            valueInBaseUnit = double.NaN;
            Match match = Pattern.Match(text.Trim());
            if (!match.Success || !(match.Groups["feet"].Success || match.Groups["inches"].Success || match.Groups["num"].Success))
            {
                return false;
            }
            double feet = Read(match, "feet");
            double inches = Read(match, "inches");
            // A number with no mark at all is read as feet, the larger of the two units.
            if (!match.Groups["feet"].Success && !match.Groups["num"].Success && !match.Groups["mark"].Success)
            {
                feet = inches;
                inches = 0;
            }
            if (match.Groups["num"].Success)
            {
                double denominator = Read(match, "den");
                if (denominator == 0)
                {
                    return false;
                }
                inches += Read(match, "num") / denominator;
            }
            valueInBaseUnit = feet * FootFactor + inches * InchFactor;
            if (match.Groups["sign"].Success)
            {
                valueInBaseUnit = -valueInBaseUnit;
            }
            return true;
        }
        private static double Read(Match match, string group)
        {
            return match.Groups[group].Success ? double.Parse(match.Groups[group].Value, CultureInfo.InvariantCulture) : 0;
        }
        #endregion
    }
}
