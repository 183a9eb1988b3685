/*
 * Converts a decimal number of feet to and from text in feet and decimal inches, so 5.5 becomes
 * five feet and six inches. Format splits the absolute value into whole feet and inches, then puts
 * the sign back in front. Parse picks a separator and reads the feet and optional inches through
 * the base parser. It then combines them as feet plus inches over twelve.
 */
using System;
using System.Linq;

namespace BCUnits
{
    internal class UnitFtIn : Unit
    {
        internal UnitFtIn(BCUnitTool.UnitsType id, double fact, byte flag) 
            : base(id, fact, flag)
        {
        }

        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            bool isNegative = (value < 0);
            if (value < 0)
                value = Math.Abs(value);

            double feet = Math.Floor(value);
            double inches = 12 * (value - feet);
            // Inches that would round up to 12 at the requested precision carry into the next
            // foot. At precision 2 the threshold is 12 - 0.005 = 11.995, so 5.9999 feet (11.9988
            // inches) gives 6 feet 0 inches rather than 5 feet 12 inches.
            if (inches >= (12 - (Math.Pow(10, -nPrecision) / 2)))
            {
                inches = 0;
                feet++;
            }

            string result = (base.Format(feet, 0, false) + "' " + base.Format(inches, nPrecision, bTrimTrailingZeros) + "\"");
            if (isNegative) result = "-" + result;

            return result;
        }

        /// <summary>
        /// Returns decimal implied in the input string.
        /// </summary>
        /// <param name="input">Incoming string</param>
        /// <param name="value">decimal value</param>
        protected override bool Parse(string input, out double value)
        {
            // This sentinel stays in value whenever false is returned.
            value = -99999.999;
            bool isNegative = input.Count() > 0 && input.ElementAt(0) == '-';
            if (isNegative) input = input.Substring(1);

            // A space is preferred over a dash, and the foot mark is used as separator only when
            // neither appears.
            char sep = ' ';
            if (!input.Contains(" "))
            {
                sep = '-';
                if (!input.Contains("-"))
                {
                    sep = '\'';
                }
            }

            string[] spltArr = input.Split(sep);

            double feet = 0;
            double inches = 0;
            if (spltArr.Count() > 0)
            {
                // The foot mark is trimmed from the feet part; with the foot-mark separator, 5'6
                // splits into "5" and "6".
                if (!base.Parse(spltArr.ElementAt(0).TrimEnd(new char[] { '\'' }), out feet)) return false;
            }
            // A missing or empty second piece leaves inches at zero, so 5' parses as 5 feet.
            if (spltArr.Count() > 1 && spltArr.ElementAt(1).Length > 0)
            {
                if (!base.Parse(spltArr.ElementAt(1).TrimEnd(new char[] { '"' }), out inches)) return false;
            }

            value = feet + inches / 12;
            if (isNegative) value = -value;

            return true;
        }


    }
}
