/*
 * Bit flags marking which bearing properties differ; Same (0) means that none do.
 */
using System;

namespace LormeNix.Truss
{
    [Flags()]
    internal enum DifferenceStatusBearingEnum
    {
        Same = 0,
        Position = 0x01,
        ChordConnectionType = 0x02,
        Released = 0x04,
        Count = 0x08,
        SupportType = 0x10,
        SnapDirection = 0x20,
        SupportEntityType = 0x40,
        ConnectionAngles = 0x80,
        Width = 0x100,
        Length = 0x200,
        /// <summary>
        /// Size is Width | Length, 0x100 | 0x200 = 0x300, one value covering both dimension bits.
        /// </summary>
        Size = Width | Length
    }
}
