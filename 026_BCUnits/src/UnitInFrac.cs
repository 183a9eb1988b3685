/*
 * Converts inches to and from whole inches plus a fraction, such as 4 1/2, using
 * FormatInchFraction and ParseFraction for the fraction text. Format ignores the trailing-zero
 * flag and passes the signed value straight to FormatInchFraction.
 */
using System;
using System.Linq;

namespace BCUnits
{
    internal class UnitInFrac : UnitFormatInchFraction
    {
        internal UnitInFrac(BCUnitTool.UnitsType id, double fact, byte flag) 
            : base(id, fact, flag)
        {
        }

        protected override string Format(double value, int nPrecision, bool bTrimTrailingZeros)
        {
            return FormatInchFraction(value, nPrecision);
        }

        protected override bool Parse(string input, out double value)
        {
            value = -99999.999;
            bool isNegative = input.Count() > 0 && input.ElementAt(0) == '-';
            if (isNegative) input = input.Substring(1);

            // Without a slash the input is a plain decimal, so 4.5 is read through the base
            // parser.
            if (!input.Contains("/"))
            {
                double ex = 0; //to keep signature
                if (!base.Parse(input, out ex))
                    return false;
                else
                {
                    value = ex;
                    if (isNegative) value = -value;
                    return true;
                }                
            }

            // The whole part may be set off by a space or a dash, so 4 1/2 and 4-1/2 both give "4"
            // and "1/2".
            String[] spltArr = input.Split(new char[]{' ', '-'});

            double ir = 0;
            double fr = 0; 

            // A lone piece such as 1/2 has no whole part, so ir stays zero.
            if (spltArr.Count() > 1 && !base.Parse(spltArr.ElementAt(0), out ir)) return false;
            // A trailing inch mark is trimmed before the fraction is read, as in 1/2".
            if (!ParseFraction(spltArr.Last().Trim(new char[] { '"' }), out fr)) return false;

            value = ir + fr;
            if (isNegative) value = -value;

            return true;
        }
    }
}
