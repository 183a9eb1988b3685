/*
 * Uses bit flags, so one value can record several failures: failing both max span and max reaction
 * gives 0x06, and NotChecked 0x200 is its own bit.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [FlagsAttribute]
    public enum ProductUsageCheckStatus
    {
        /// <summary>
        /// Test for a pass with == Passed, because HasFlag(Passed) is true for every value when the
        /// mask is 0.
        /// </summary>
        Passed                                  = 0x00,
        FailUsableByEntityType                  = 0x01,
        FailUsableByMaxSpan                     = 0x02,
        FailUsableByMaxReaction                 = 0x04,
        FailUsableBySupportsTopChord            = 0x08,
        FailUsableBySupportsBottomChord         = 0x10,
        FailUsableBySupportsNormalHeel          = 0x20,
        NotUsableByAnchoredChordType = 0x40,
        NotUsableByGirderChordType = 0x80,
        NotUsableByHeelType = 0x100,
        NotChecked = 0x200
    }
}
