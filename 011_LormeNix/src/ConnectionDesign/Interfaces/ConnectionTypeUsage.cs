/*
 * Combinable bit flags describing how a connection is used. Every member is a distinct single bit,
 * so any mix can be held in one value; Hanger, TieDown and HoldDown use the bits above Right.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    [Flags]
    public enum ConnectionTypeUsage
    {
        None = 0x00,
        Butt = 0x01,
        Cross = 0x02,
        Parallel = 0x04,
        ParallelCross = 0x08,
        Hanger = 0x4000,
        TieDown = 0x8000,
        HoldDown = 0x10000,
        HangerSpecial = 0x10,
        HoldDownSpecial = 0x20,
        Single = 0x40,
        Double = 0x80,
        Padstud = 0x100,
        CleatOnWall = 0x200,
        Over = 0x400,
        Under = 0x800,
        Left = 0x1000,
        Right = 0x2000
    }
}
