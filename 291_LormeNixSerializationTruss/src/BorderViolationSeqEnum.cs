/*
 * Bit flags for up to eight border violations. Each value owns one bit, ALL_VIOL (0xff) sets all
 * eight, and FIRST_VIOL|THIRD_VIOL gives 0x05.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    [Flags]
    public enum BorderViolationSeqEnum
    {
        NO_VIOL = 0x00000000,
        FIRST_VIOL = 0x00000001,
        SECOND_VIOL = 0x00000002,
        THIRD_VIOL = 0x00000004,
        FOURTH_VIOL = 0x00000008,
        FIFTH_VIOL = 0x00000010,
        SIXTH_VIOL = 0x00000020,
        SEVENTH_VIOL = 0x00000040,
        EIGHTH_VIOL = 0x00000080,
        ALL_VIOL = 0x000000ff,
        MAX_VIOL = 0x00000100,
    }
}
