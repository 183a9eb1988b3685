using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// Bit 0x100 is unused. AllTypes must be updated when a flag is added.
    /// </summary>
    [Flags]
    public enum DataMaterialType
    {
        Undefined = 0x00,
        Timber = 0x01,
        Steel = 0x02,
        Brick = 0x04,
        Concrete = 0x08,
        BlockLow = 0x10,
        BlockMed = 0x20,
        BlockHigh = 0x40,
        IJoist = 0x80,
        UnknownNailerSupport = 0x200,
        AllTypes = Timber | Steel | Brick | Concrete | BlockLow | BlockMed | BlockHigh | IJoist | UnknownNailerSupport,
        Wood = Timber,
        NonWood = 0x400,
        Oriented = 0x800
    }
}
