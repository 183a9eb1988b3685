using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The fixing modes of a fixity, as flags: the same bits as the catalogue's
    /// <c>LormeNix.Materials.Common.Truss.FixityTypes</c>.
    /// </summary>
    [Flags]
    public enum MAT_FIXITY : uint
    {
        FIX_DEPTH = 1 << 0,
        FIX_SPECIES = 1 << 1,
        FIX_GRADE = 1 << 2,
        FIX_THICKNESS = 1 << 3,
        MAX_DEPTH = 1 << 4,
        MAX_THICKNESS = 1 << 5,
        MIN_DEPTH = 1 << 6,
        MIN_THICKNESS = 1 << 7,
        FIX_EDGEWISE = 1 << 8,
        FIX_FLATWISE = 1 << 9,
        FIX_COND_CLASS = 1 << 10,
        FIX_TREATMENT_TYPE = 1 << 11,
        FIXED_SIZE = FIX_DEPTH | FIX_THICKNESS,
        // Read by the North American building codes (part 226): a structural material.
        STRUCTURAL = 1 << 12,
    }
}
