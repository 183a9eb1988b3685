/*
 * Writes and reads the power-of-ten tag that follows a number, such as "x 10³" or "x 10^-3".
 * GetString renders one exponent with superscript digits, and GetList offers exponent choices in
 * steps of three. GetMultiplier finds the tag in the input, turns it into a factor of ten to that
 * power, and cuts it off. Writing and reading share the superscript constants, so both agree on
 * the same characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BCUnits
{
    internal class UnitMultiplier
    {
        /// <summary>
        /// Superscript four, used outside this class.
        /// </summary>
        internal const String P4 = "⁴"; //used by UnitLen
        const char Minus = '⁻';
        const string P3 = "³";
        const string P6 = "⁶";
        const string P9 = "⁹";
        const string P12 = "¹²"; //we are not able to use ¹¹ due to m² string would incorrectly match this in multiplierized m². 
        const string P15 = "¹⁵";

        internal static String GetString(BCUnitTool.Tens tens)
        {
            string result = "x 10";

            // A negative enum value gets the superscript minus before its digits.
            if ((int)tens < 0)
                result += Minus;

            switch (tens)
            {
                case BCUnitTool.Tens.Kilo:
                case BCUnitTool.Tens.Milli:
                    result += P3;
                    return result;
                case BCUnitTool.Tens.Mega:
                case BCUnitTool.Tens.Micro:
                    result += P6;
                    return result;
                case BCUnitTool.Tens.Giga:
                case BCUnitTool.Tens.Nano:
                    result += P9;
                    return result;
                case BCUnitTool.Tens.Tera:
                case BCUnitTool.Tens.Pico:
                    result += P12;
                    return result;
                case BCUnitTool.Tens.Peta:
                case BCUnitTool.Tens.Femto:
                    result += P15;
                    return result;
            }

            // Values with no case above fall back to caret notation: "x 10^" followed by the
            // integer value.
            return "x 10^" + ((int)tens).ToString();
        }

        internal static List<Tuple<BCUnitTool.Tens, String>> GetList(BCUnitTool.Tens positive, BCUnitTool.Tens negative)
        {
            List<Tuple<BCUnitTool.Tens, string>> result = new List<Tuple<BCUnitTool.Tens, string>>();
            // The list always starts with the unscaled entry "1".
            result.Add(new Tuple<BCUnitTool.Tens, string>(BCUnitTool.Tens.Zero, "1"));

            // The loop steps by three from Kilo up to positive, then from Milli down to negative.
            // A bound on the far side of Kilo or Milli yields no entries on that side.
            for (BCUnitTool.Tens tens = BCUnitTool.Tens.Kilo; tens <= positive; tens += 3)
            {
                result.Add(new Tuple<BCUnitTool.Tens, string>(tens, GetString(tens)));
            }

            for (BCUnitTool.Tens tens = BCUnitTool.Tens.Milli; tens >= negative; tens -= 3)
            {
                result.Add(new Tuple<BCUnitTool.Tens, string>(tens, GetString(tens)));
            }

            return result;
        }

        //valid cases are   " x 10^ - 3" and " x 10⁻³"
        internal static bool GetMultiplier(ref String input, out double multiplier)
        {
            multiplier = 1;

            List<String> list = new List<String>();

            // Longer forms are tried before their shorter prefixes, so "x 10^" is matched whole
            // and no caret is left in the exponent text.
            list.Add("x 10^");
            list.Add("x10^");
            list.Add("x 10");
            list.Add("x10");

            int index = -1;
            String factor = null;
            foreach (string coef in list)
            {
                if (LocateMultiplier(input, coef, out index))
                {
                    factor = coef;
                    break;
                }
            }

            // No tag found counts as success, with multiplier 1 and input unchanged.
            if (String.IsNullOrEmpty(factor))
                return true;

            // Everything after the tag is the exponent text, and an empty remainder, as in 5 x 10,
            // fails.
            String powerString = input.Substring(index + factor.Length);
            if (String.IsNullOrEmpty(powerString))
                return false;

            int result;
            // Spaces are dropped first, so "x 10^ - 3" reads as -3.
            if (!int.TryParse(powerString.Replace(" ", ""), out result))
            {            
                bool negative = false;

                // Superscript form: an optional superscript minus, then one of the known
                // superscript numbers. So ⁻⁶ gives -6, while an exponent such as ² is rejected.
                if (powerString.First() == Minus)
                {
                    negative = true;
                    powerString = powerString.TrimStart(new char[] { Minus });
                }

                if (powerString.StartsWith(P3, StringComparison.Ordinal))
                    result = 3;
                else if (powerString.StartsWith(P6, StringComparison.Ordinal))
                    result = 6;
                else if (powerString.StartsWith(P9, StringComparison.Ordinal))
                    result = 9;
                else if (powerString.StartsWith(P12, StringComparison.Ordinal))
                    result = 12;
                else if (powerString.StartsWith(P15, StringComparison.Ordinal))
                    result = 15;
                else
                    return false;

                if (negative)
                    result = -result;
            }

            // The tag and everything after it are cut from input, so "5 x 10³" leaves "5" with a
            // multiplier of 1000.
            input = input.Remove(index).Trim();
            multiplier = Math.Pow(10, (double)result);

            return true;
        }

        static bool LocateMultiplier(String input, String coef, out int index)
        {
            // Only the first occurrence of the tag is found.
            index = input.IndexOf(coef);

            return !(index == -1);
        }

        internal static bool IsDigit(char last)
        {
            // True for ³, ⁶, ⁹, ² and ⁵, the final characters of the exponents above; superscript
            // one and the superscript minus are not included.
            return P3.Last() == last || P6.Last() == last || P9.Last() == last || P12.Last() == last || P15.Last() == last;
        }
    }
}
