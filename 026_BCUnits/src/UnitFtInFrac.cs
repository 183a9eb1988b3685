/*
 * Converts decimal feet to and from feet, a dash and fractional inches, with the fraction text
 * written by FormatInchFraction and read by ParseFraction from UnitFormatInchFraction. Format
 * writes the feet only when they are nonzero or when no inches remain. Parse splits on the foot
 * mark, then on space or dash, and combines the parts as feet + (inches + fraction) / 12.
 */
using System;
using System.Linq;

namespace BCUnits
{
    internal class UnitFtInFrac : UnitFormatInchFraction
    {
        internal UnitFtInFrac(BCUnitTool.UnitsType id, double fact, byte flag)
            : base(id, fact, flag)
        {
        }

        //Outputs string format used by Archi
        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            bool isNegative = (value < 0);
            if (value < 0)
                value = Math.Abs(value);

            double feet = (int)Math.Floor(value);
            double inches = 12f * (value - feet);
            string formatString = "";
            string _u = "";


            // When the fraction text comes back as "12", the inches rounded up to a full foot and
            // carry into the feet, so 2.9999 feet gives 3' rather than 2'-12".
            if (inches != 0)
            {
                _u = FormatInchFraction(inches, nPrecision);
                if (_u == "12")
                {
                    inches = 0;
                    feet++;
                }
            }

            // A zero value still prints its feet, giving 0' rather than an empty string.
            if (feet != 0 || inches == 0)
                formatString += base.Format(feet, 0, false) + "'";

            // A fraction text of "0" means the inches rounded away, so no inch part is written.
            if (inches != 0 && _u != "0")
            {
                if (formatString.Length != 0)
                    formatString += "-";
                formatString += _u + "\"";
            }

            if (isNegative) formatString = "-" + formatString;

            return formatString;
        }

        protected override bool Parse(string input, out double value)
        {
            value = -99999.999;
            bool isNegative = input.Count() > 0 && input.ElementAt(0) == '-';
            if (isNegative) input = input.Substring(1);

            double feet = 0;
            double inches = 0;
            double fraction = 0;

            string[] resA = input.Split(new char[] { '\'' });

            // Text before the first foot mark must parse as feet.
            if (!base.Parse(resA.First(), out feet)) return false;

            // The quote, space and dash around the inch part are trimmed, then it splits into
            // whole inches and fraction, so 3'-4 1/2" yields "4" and "1/2".
            resA = resA.Last().Trim(new char[] { '"', ' ', '-' }).Split(new char[] { ' ', '-' });
            // A single piece has no whole inches and is read only as the fraction.
            if (resA.Count() > 1 && !base.Parse(resA.ElementAt(0), out inches)) return false;

            if (!ParseFraction(resA.Last().Trim(), out fraction)) return false;

            value = feet + (inches + fraction) / 12;
            if (isNegative) value = -value;

            return true;
        }
    }
}
