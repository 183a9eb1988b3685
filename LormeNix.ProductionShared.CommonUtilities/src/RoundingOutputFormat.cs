// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System;
using System.Globalization;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Numbers as the writers print them.</summary>
    public static class RoundingOutputFormat
    {
        /// <summary>
        /// The value rounded half away from zero to the given number of decimals, then written with
        /// the numeric format (such as "N1") in the invariant culture: 12.25 with "N1" and 1 gives "12.3".
        /// </summary>
        public static string RoundAndTruncate(double value, string format, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
