/*
 * Lists connector kinds with one bit each, from Hanger 0x01 to Clip 0x200, so a filter can combine
 * kinds, e.g. Hanger|Fastener is 3; Undefined 0 sets no bit.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    [FlagsAttribute]
    public enum ConnectorType
    {
        Undefined = 0,
        Hanger = 0x01,
        Fastener = 0x02,
        TrussAndRafterTieDown = 0x04,
        Angle = 0x08,
        Plate = 0x10,
        CrossingPlateLocal = 0x20,
        CrossingPlateQuad = 0x40,
        Strap = 0x80,
        Joist = 0x100,
        Clip = 0x200
    };
}
