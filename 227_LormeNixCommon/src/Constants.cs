/*
 * Shared bounds and defaults for text lengths, integers, currency, dates, percents and decimals,
 * plus a default precision of 9 and scale of 2.
 */
using System;

namespace LormeNix.Common
{
    public class Constants
    {
        public const int MaxTextLength = 255;
        public const int MinTextLength = 0;

        public const int MinInteger = -2147438648;
        public const int MaxInteger = 2147438647;

        public const decimal MinCurrency = -922337203685477.5808m;
        public const decimal MaxCurrency = 922337203685477.5807m;

        /// <summary>
        /// DateTime values cannot be const in C#, so these date bounds are static readonly fields.
        /// </summary>
        public readonly static DateTime MinDateTime = new DateTime(1753, 1, 1);
        public readonly static DateTime MaxDateTime = new DateTime(9999, 12, 31);

        public const decimal MinPercent = -9999.9999m;
        public const decimal MaxPercent = 9999.9999m;

        public const decimal MinDecimal = -99999999999999999.99m;
        public const decimal MaxDecimal  = 99999999999999999.99m;

        public const byte DefaultPrecision = 9;
        public const byte DefaultScale = 2;
    }
}
