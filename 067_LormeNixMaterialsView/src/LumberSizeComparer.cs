using System;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Comparer that compares lumber sizes properly.
    /// </summary>
    public class LumberSizeComparer : IComparer<string>
    { 
        /// <summary>
        /// A size splits on either 'x' or 'X', so "2x4" and "2X4" parse alike.
        /// </summary>
        private static readonly char[] _sizeDemarcation = new char[]{'x','X'};

        public static bool TryParse(string size, out float width, out float depth)
        {
            // A size with no separator or more than one gives other than two parts and fails to
            // parse.
            string[] sizes = size.Split(_sizeDemarcation);
            if (sizes.Length == 2 &&
                TryParse(sizes[0], out width) &&
                TryParse(sizes[1], out depth))
            {
                return true;
            }
            width = 0;
            depth = 0;
            return false;
        }

        public static bool TryParse(string text, out float value)
        {
            // A single character is parsed as an integer, so "2" in "2x4" gives 2.0; longer text
            // goes through float parsing in the current culture.
            if (text.Length == 1)
            {
                if (int.TryParse(text, out int intValue))
                {
                    value = intValue;
                    return true;
                }
                value = 0;
                return false;
            }
            else
            {
                return float.TryParse(text, out value);
            }
        }

        /// <summary>
        /// Sizes order by width, then depth, so "2x10" comes after "2x4" although it sorts before
        /// it as text. Sizes that parse come before text that does not; two that do not parse
        /// fall back to a plain string comparison.
        /// </summary>
        public int Compare(string x, string y)
        {
            bool xParsed = TryParse(x, out float x_width, out float x_depth);
            bool yParsed = TryParse(y, out float y_width, out float y_depth);
            if (xParsed && yParsed)
            {
                // The sign of the float difference keeps the result at -1, 0 or 1; for 2x6 against
                // 2x4 the width difference is 0, and depth 6 - 4 gives 1.
                int ret = Math.Sign(x_width - y_width);
                if (ret != 0)
                {
                    return ret;
                }
                return Math.Sign(x_depth - y_depth);
            }
            if (xParsed != yParsed)
            {
                return xParsed ? -1 : 1;
            }
            return string.Compare(x, y);
        }
    }
}
