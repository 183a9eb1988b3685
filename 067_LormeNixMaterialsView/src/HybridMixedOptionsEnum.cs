/*
 * Bit flags that combine freely; None is zero and All sets all four bits, value 15.
 */
using System;

namespace LormeNix.Materials.View
{
    [Flags]
    public enum HybridMixedOptionsEnum
    {
        None = 0,
        Mixed_Species = 1,
        Mixed_Grade = 2,
        Mixed_Condition = 4,
        Mixed_Treatment = 8,
        All = Mixed_Species | Mixed_Grade | Mixed_Condition | Mixed_Treatment,
    }
}
