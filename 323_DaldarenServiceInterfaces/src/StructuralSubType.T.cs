using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The single kind a structural had before its kinds became flags (StructuralSubTypeFlag):
    /// files written before that keep it as an int (part 204's critical studs read it back up to
    /// their version 1). Each kind names the flag of the same name, in the flags' order.
    /// </summary>
    public enum StructuralSubType
    {
        None,
        Drawn,
        Foundation,
        SupportingFascia,
        NonModeledSolid,
        FloorTrussStudTrack,
        EntityTypeStepFloor,
        Gable,
        Girder,
        IsOpenedForTruss,
        REMOVE_CONTRIBUTION_FROM_YOUNGEST,
        Sheathing,
        SheetZone,
        SideSlitHasLine,
        SolidHeader,
        Subassembly
    }

    /// <summary>Turns the old single kind into its flag.</summary>
    public static class StructuralSubTypeUtilities
    {
        /// <summary>The flag named as the old kind (None for a kind that has no flag).</summary>
        public static StructuralSubTypeFlag Convert(StructuralSubType oldSubType)
        {
            StructuralSubTypeFlag flag;
            return Enum.TryParse(oldSubType.ToString(), out flag) ? flag : StructuralSubTypeFlag.None;
        }
    }
}
