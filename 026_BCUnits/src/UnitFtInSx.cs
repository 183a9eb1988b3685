/*
 * Converts decimal feet to and from a fixed dash-separated form of feet, inches and sixteenths of
 * an inch, each part padded to two digits, so 1.5 becomes 01-06-00. Format floors the feet and
 * inches, rounds the remainder to sixteenths and carries any overflow upward. Parse accepts one to
 * three parts separated by space or dash, or an unseparated six-digit form. It combines them as
 * feet + (inches + sixteenths / 16) / 12.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BCUnits
{
    internal class UnitFtInSx : Unit //Sixteenth
    {
        internal UnitFtInSx(BCUnitTool.UnitsType id, double fact, byte flag) 
            : base(id, fact, flag)
        {
        }

        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            bool isNegative = (value < 0);
            if (value < 0)
                value = Math.Abs(value);

            double feet = Math.Floor(value);
            double inches = Math.Floor(12 * (value - feet));
            // Sixteenths round half away from zero, so a remainder of exactly half a sixteenth
            // rounds up.
            double sixteenth = Math.Round(16 * 12 * (value - feet - inches / 12), MidpointRounding.AwayFromZero);
            // Carrying happens in two steps so that a rounded 16 can cascade. For 0.99999 feet,
            // the inches floor to 11 and the remainder rounds to 16 sixteenths, which becomes 12
            // inches and then 1 foot, giving 01-00-00.
            if (sixteenth == 16)
            {
                sixteenth = 0;
                inches++;
            }

            if (inches == 12)
            {
                inches = 0;
                feet++;
            }

            // PadLeft only widens, so values with three or more digits are kept whole.
            string feetStr = base.Format(feet, 0, false).PadLeft(2, '0');
            string inchesStr = base.Format(inches, 0, false).PadLeft(2, '0');
            string sixteenthStr = base.Format(sixteenth, 0, false).PadLeft(2, '0');


            string result = string.Join("-", new List<string> { feetStr, inchesStr, sixteenthStr });

            if (isNegative) result = "-" + result;

            return result;
        }

        protected override bool Parse(string input, out double value)
        {
            value = -99999.999;
            bool isNegative = input.Count() > 0 && input.ElementAt(0) == '-';
            if (isNegative) input = input.Substring(1);

            string[] spltArr = input.Split(new char[] { ' ', '-' });
            // More than three parts, such as four dash-separated numbers, is rejected.
            if (spltArr.Count() > 3) return false;

            //backward compatibility support for: 001008
            if (spltArr.Count() == 1 && input.Count() == 6 && !input.Contains('.'))
            {
                // The six digits are read as two-digit feet, inches and sixteenths, so 001008 is 0
                // feet, 10 inches and 8 sixteenths, which is 10.5 inches.
                spltArr = new String[3];
                spltArr[0] = input.Substring(0, 2);
                spltArr[1] = input.Substring(2, 2);
                spltArr[2] = input.Substring(4, 2);
            }

            double feet = 0;
            double inches = 0;
            double sixteenth = 0;
            // Missing parts stay zero, so 5 is 5 feet and 5-6 is 5 feet 6 inches.
            if (spltArr.Count() > 0 && !base.Parse(spltArr.ElementAt(0), out feet)) return false;
            if (spltArr.Count() > 1 && !base.Parse(spltArr.ElementAt(1), out inches)) return false;
            if (spltArr.Count() > 2 && !base.Parse(spltArr.ElementAt(2), out sixteenth)) return false;

            value = feet + (inches + sixteenth / 16) / 12;
            if (isNegative) value = -value;

            return true;
        }
    }
}
