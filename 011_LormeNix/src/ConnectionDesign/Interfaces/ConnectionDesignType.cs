/*
 * Combinable bit flags for design types, where None (zero) means no flag is set.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [Flags]
    public enum ConnectionDesignType
    {
        None = 0x00,
        Standard = 0x01,
        OverHeelWebTieDown = 0x02,
        VerticalWebTieDown = 0x04,
    }
}
