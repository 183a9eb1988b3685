/*
 * Converts inches to and from whole inches and sixteenths joined by a dash, each part padded to
 * two digits, so 3.5 becomes 03-08. Parse accepts one or two parts separated by space or dash and
 * returns inches + sixteenths / 16.
 */
using System;
using System.Linq;

namespace BCUnits
{
    internal class UnitInSx : Unit //Sixteenth
    {
        internal UnitInSx(BCUnitTool.UnitsType id, double fact, byte flag)
            : base(id, fact, flag)
        {
        }

        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            bool isNegative = (value < 0);
            if (value < 0)
                value = Math.Abs(value);

            double ip = Math.Floor(value);
            // The remainder rounds to the nearest sixteenth, with halves going away from zero. A
            // result of 16 carries into the inches, so 3.99 (15.84 sixteenths) gives 04-00.
            double d = Math.Round(16 * (value - ip), MidpointRounding.AwayFromZero);
            if (d == 16)
            {
                d = 0;
                ip++;
            }

            string formatString = base.Format(ip, 0, false).PadLeft(2, '0') + "-" + base.Format(d, 0, false).PadLeft(2, '0');

            if (isNegative) formatString = "-" + formatString;

            return formatString;
        }

        protected override bool Parse(string input, out double value)
        {
            value = -99999.999;
            bool isNegative = input.Count() > 0 && input.ElementAt(0) == '-';
            if (isNegative) input = input.Substring(1);

            String[] spltArr = input.Split(new char[] { ' ', '-' });
            // Three or more parts are rejected.
            if (spltArr.Count() > 2) return false;

            double i = 0;
            double f = 0;
            if (spltArr.Count() > 0 && !base.Parse(spltArr.ElementAt(0), out i)) return false;
            if (spltArr.Count() > 1 && !base.Parse(spltArr.ElementAt(1), out f)) return false;

            // For example, 3-8 gives 3 + 8/16 = 3.5.
            value = i + f / 16;
            if (isNegative) value = -value;

            return true;
        }
    }
}
