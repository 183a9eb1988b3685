/*
 * Combinable bit flags that select connector product categories. Each member is its own bit from
 * 0x01 up to 0x20000, so a filter can name several categories at once, for example Hangers |
 * Straps gives 0x11.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [Flags]
    public enum ConnectorProductFilterType
    {
        None = 0x00,
        Hangers = 0x01,
        Fasteners = 0x02,
        TrussAndRafterTiedowns = 0x04,
        Angles = 0x08,
        Straps = 0x10,
        HoldDowns = 0x20,
        ConcreteAndMasonry = 0x40,
        CapsAndBases = 0x80,
        Plate = 0x100,
        CrossingPlateLocal = 0x200,
        CrossingPlateQuad = 0x400,
        Standard = 0x800,
        BlockingRequired = 0x1000,
        HUCK = 0x2000,
        SkewedToeNail = 0x4000,
        Joists = 0x8000,
        Clips = 0x10000,
        // Read by part 108 (connection design of a truss's hangers).
        Terminate = 0x20000,
    }
}
