using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wall's further line ids, which no part declares (written from their callers in the wood
    /// wall and the structure reports): the background and room height lines, the rough and exterior
    /// lines, the wall's ends, its cladding and sheathing lines and the sheet zones' plan colours.
    /// Each member is its own bit.
    /// </summary>
    [Flags]
    public enum WallLineExtID : long
    {
        InsideBot_InsideTop = 1L << 0,
        BackgroundLine = 1L << 1,
        Rough = 1L << 2,
        Exterior = 1L << 3,
        LeftStart = 1L << 4,
        RightEnd = 1L << 5,
        LoadBearingCladdingLines_Panel = 1L << 6,
        NonLoadBearingCladdingLines_Panel = 1L << 7,
        LoadBearingCladdingLines_Field = 1L << 8,
        NonLoadBearingCladdingLines_Field = 1L << 9,
        LoadBearingSheathingLines_Panel = 1L << 10,
        NonLoadBearingSheathingLines_Panel = 1L << 11,
        LoadBearingSheathingLines_Field = 1L << 12,
        NonLoadBearingSheathingLines_Field = 1L << 13,
        SheetZonePlanColor_Attached = 1L << 14,
        SheetZonePlanColor_Loose = 1L << 15,
        RoomHeight = 1L << 16
    }
}
