/*
 * Rewrites length display strings into feet-and-inches notation unless they are metric. Convert
 * and Spacing split off any leading text before the first digit or '.', such as a minus sign, and
 * test the rest with IsMetric. Both then apply the same chain of rules; the only difference is
 * that a short bare number gets a foot mark from Convert and an inch mark from Spacing. IsMetric
 * looks at the text first and falls back to the configured spacing unit from UnitsFactory.
 * BuildFIS formats separate feet, inches and sixteenths into two-digit fields.
 */
using System;
using System.Globalization;

namespace Daldaren.Shared
{
    internal static class MiveLorLengthConverter
    {
        public static string Convert(string oldDisplayString)
        {
            // Text with no digit or '.' at all, including an empty string, is returned untouched.
            int digitIndex = FirstDigit(oldDisplayString);

            if (digitIndex < 0)
            {
                return oldDisplayString;
            }

            string sign;
            string displayString;
            if (digitIndex == 0)
            {
                sign = string.Empty;
                displayString = oldDisplayString;
            }
            else
            {
                // Everything before the first digit is carried as a prefix and put back in front
                // of the rebuilt value. For example "-5-6" splits into "-" and "5-6".
                sign = oldDisplayString.Substring(0, digitIndex);
                displayString = oldDisplayString.Substring(digitIndex);
            }

            if (IsMetric(displayString))
            {
                return oldDisplayString;
            }

            // A bare number under six characters with no '-', ''', '"' or '/' is read as whole
            // feet, so "12" becomes "12'".
            if (displayString.Length < 6 && displayString.IndexOfAny(new char[] { '-', '\'', '\"', '/' }) < 0)
            {
                return oldDisplayString + '\'';
            }

            if (displayString.IndexOf('-') < 0)
            {
                return oldDisplayString;
            }

            // A value with a fraction keeps its layout, with dashes turned into spaces: "5-6-1/2"
            // becomes "5 6 1/2".
            if (displayString.IndexOf('/') > -1)
            {
                return sign + displayString.Replace('-', ' ');
            }

            string[] arr = displayString.Split(new char[] { '-' });

            if ((arr.Length != 2) && (arr.Length != 3))
            {
                return oldDisplayString;
            }

            string feet = arr[0];
            string inches = arr[1];

            // Two parts are feet and inches, and marks are added only where missing. So "5-6"
            // becomes "5' 6"" and "5'-6" also becomes "5' 6"".
            if (arr.Length == 2)
            {
                if (feet.IndexOf('\'') < 0)
                {
                    feet += "'";
                }

                if (inches.IndexOf('\"') < 0)
                {
                    inches += "\"";
                }

                return sign + feet + " " + inches;
            }

            // Three parts are feet, inches and a third field, and each single-digit part is padded
            // to two digits: "5-6-8" becomes "05-06-08". Longer parts are kept as they are.
            string fractionals = arr[2];

            if (feet.Length == 1)
            {
                feet = "0" + feet;
            }

            if (inches.Length == 1)
            {
                inches = "0" + inches;
            }

            if (fractionals.Length == 1)
            {
                fractionals = "0" + fractionals;
            }

            return sign + feet + "-" + inches + "-" + fractionals;
        }

        private static int FirstDigit(string s)
        {
            for (int index = 0; index < s.Length; index++)
            {
                char c = s[index];
                if (char.IsDigit(c) || c == '.')
                {
                    return index;
                }
            }
            return -1;
        }

        private static bool IsMetric(string s)
        {
            s = s.ToLower();

            // Any 'm' after the first character, as in "25mm" or "3m", marks the text as metric.
            if (s.IndexOf('m') > 0)
            {
                return true;
            }

            // Imperial separators after the first character mean the text is not metric, so only a
            // plain number is left to the configured unit.
            if (s.IndexOfAny(new char[] { '-', '\'', '\"', '/' }) > 0)
            {
                return false;
            }

            // With no marks to go on, a plain number counts as metric when the default spacing
            // unit is MM, CM, Meters or KM.
            Units.LengthUnits unit = UnitsFactory.DefaultInstance.SpacingDistanceType;

            switch (unit)
            {
                case Units.LengthUnits.MM:
                case Units.LengthUnits.CM:
                case Units.LengthUnits.Meters:
                case Units.LengthUnits.KM:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Follows the same steps as Convert, except that a short bare number is taken as inches,
        /// so "12" becomes "12"".
        /// </summary>
        public static string Spacing(string oldDisplayString)
        {
            int digitIndex = FirstDigit(oldDisplayString);

            if (digitIndex < 0)
            {
                return oldDisplayString;
            }

            string sign;
            string displayString;
            if (digitIndex == 0)
            {
                sign = string.Empty;
                displayString = oldDisplayString;
            }
            else
            {
                sign = oldDisplayString.Substring(0, digitIndex);
                displayString = oldDisplayString.Substring(digitIndex);
            }

            if (IsMetric(displayString))
            {
                return oldDisplayString;
            }
            else if (displayString.Length < 6 && displayString.IndexOfAny(new char[] { '-', '\'', '\"', '/' }) < 0)
            {
                return oldDisplayString + '\"';
            }
            else if (displayString.IndexOf('-') < 0)
            {
                return oldDisplayString;
            }
            else if (displayString.IndexOf('/') > -1)
            {
                return sign + displayString.Replace('-', ' ');
            }
            else
            {
                string[] arr = displayString.Split(new char[] { '-' });

                if ((arr.Length != 2) && (arr.Length != 3))
                {
                    return oldDisplayString;
                }

                string feet = arr[0];
                string inches = arr[1];

                if (arr.Length == 2)
                {
                    if (feet.IndexOf('\'') < 0)
                    {
                        feet += "'";
                    }

                    if (inches.IndexOf('\"') < 0)
                    {
                        inches += "\"";
                    }

                    return sign + feet + " " + inches;
                }
                else
                {
                    string fractionals = arr[2];

                    if (feet.Length == 1)
                    {
                        feet = "0" + feet;
                    }

                    if (inches.Length == 1)
                    {
                        inches = "0" + inches;
                    }

                    if (fractionals.Length == 1)
                    {
                        fractionals = "0" + fractionals;
                    }

                    return sign + feet + "-" + inches + "-" + fractionals;
                }
            }
        }

        public static string BuildFIS(bool negativeValue, double feet, int inches, int sixteenths, bool includeDash)
        {
            string formatString = string.Empty; ;
            formatString += "{0:00}";
            if (includeDash)
            {
                formatString += "-";
            }
            formatString += "{1:00}";
            if (includeDash)
            {
                formatString += "-";
            }
            formatString += "{2:00}";

            // Each field is at least two digits wide, and feet, being a double, is rounded to a
            // whole number by the "00" format. For example, 5, 3 and 8 give "05-03-08" with dashes
            // and "050308" without.
            string totalLength = string.Format(formatString, feet, inches, sixteenths);

            if (!negativeValue)
            {
                return totalLength;
            }

            // The sign comes from the current culture's NumberFormatInfo and is placed before all
            // the fields.
            return NumberFormatInfo.CurrentInfo.NegativeSign + totalLength;
        }
    }
}
