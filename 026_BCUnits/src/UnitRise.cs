/*
 * Treats the base value as an angle in radians and shows it as a rise per run of factor, using the
 * tangent, and converts back with the arctangent. Format rounds to the given precision, but snaps
 * values that lie very close to a quarter step onto that quarter.
 */
using System;

namespace BCUnits
{
    internal class UnitRise : Unit
    {
        internal UnitRise(BCUnitTool.UnitsType id, double fact, byte flag) 
            : base(id, fact, flag)
        {
        }

        internal override double ConvertToUser(double input, BCUnitTool.Tens multiplier)
        {
            // The multiplier argument is not used; with factor 12, an angle of atan(0.5) gives a
            // rise of 6.
            return Math.Tan(input) * factor; 
        }

        internal override double ConvertToBase(double value)
        {
            // This is the inverse of ConvertToUser: a rise of 6 over factor 12 gives atan(0.5),
            // about 0.4636.
            return Math.Atan(value / factor);
        }

        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            double originalAngle = Math.Round(value, nPrecision, MidpointRounding.AwayFromZero);

            double decimalAngle4Times = Math.Round(4 * value, nPrecision, MidpointRounding.AwayFromZero);

            double wholeAngle4Times = Math.Round(4 * value, 0, MidpointRounding.AwayFromZero);

            // At precision 2 the margin is 0.0001 on four times the value.
            double offset = Math.Pow(10, -1 * 2 * nPrecision);

            // At precision 1, 0.24 rounds to 0.2, but four times it, 0.96, rounds to 1.0. That is
            // a whole number within the 0.01 margin, so the value becomes 0.25 before formatting.
            if (Math.Abs(decimalAngle4Times - wholeAngle4Times) < offset)
                originalAngle = wholeAngle4Times / 4;

            string formatString = originalAngle.ToString("F" + nPrecision.ToString(), System.Globalization.CultureInfo.InvariantCulture);

            // Trailing zeros and then a bare dot are stripped, so 6.50 becomes 6.5 and 6.00
            // becomes 6; at precision 0 there is no dot and nothing is trimmed.
            if (nPrecision > 0 & bTrimTrailingZeros)
            {
                formatString = formatString.TrimEnd(new Char[] { '0' });
                formatString = formatString.TrimEnd(new Char[] { '.' });
            }
                
            return formatString;
        }
    }
}
