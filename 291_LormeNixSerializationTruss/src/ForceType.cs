using System;

namespace LormeNix.Serialization.Truss
{
    /// Used to activate the display of Axial/ShearMoment forces
    [Flags]
    public enum ForceType
    {
        /// <summary>
        /// Flag bits may be combined, for example FT_COMPRESSION | FT_TENSION = 3, to show both
        /// axial kinds at once.
        /// </summary>
        FT_NONE = 0, FT_COMPRESSION = 0x1, FT_TENSION = 0x2, FT_COMP_SHEAR = 0x4,  FT_TENS_SHEAR = 0x8,
    }
}
