using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of the plate editor (the user-editable family): the top plate, the very top
    /// plate attached to the panel or shipped loose, the tie plate, and the studs under them.
    /// Each its own bit.
    /// </summary>
    [Flags]
    public enum PlateEditorLineID
    {
        TopPlate = 1,
        VeryTopPlate_Attached = 2,
        VeryTopPlate_Loose = 4,
        TiePlate = 8,
        Studs = 16
    }

    /// <summary>The symbol a wall's panel end is drawn with (as <see cref="PanelBreakLineID"/>'s).</summary>
    [Flags]
    public enum PanelEndLineID : long
    {
        Symbol = 1L << 0
    }
}

namespace Daldaren.Entity
{
    /// <summary>The outline of a subassembly template's rough opening.</summary>
    [System.Flags]
    public enum SubassemblyRoughOpeningID
    {
        SubassemblyOpening = 1
    }
}
