/*
 * Lists regions as bit flags that can be combined; Unknown 0 and UnknownRegion 256 are two
 * separate values.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [FlagsAttribute]
    public enum LormeNixRegion
    {
        Unknown=0,
        EA=1,
        NA=2,
        AP=4,
        /// <summary>
        /// ALL equals 7, so (Canada &amp; ALL) is 0: Canada and every value above it fall outside
        /// ALL.
        /// </summary>
        ALL=EA|NA|AP,
        /// <summary>
        /// Australia has the same value as AP, which is 4.
        /// </summary>
        Australia = AP,
        Canada = 8,
        LATAM = 16,
        MexicoUSA = 32,
        NA_CUSTOM = 64,
        South = 128,
        UnknownRegion = 256
    }
}
