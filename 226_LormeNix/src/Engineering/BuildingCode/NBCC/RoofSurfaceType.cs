using System;

using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// Defines the various roof surfaces that are used in <see cref="WindDesignLoadConditions"/>
    /// </summary>
    public enum RoofSurfaceType : byte
    {
        /// <summary>
        /// Surfaces which are flat in plan
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.NBCCRoofSurfaceType_UnobstructedSlippery)]
        UnobstructedSlippery,

        /// <summary>
        /// Exception for RoofSurfaceTypeFlat which may or may not be slippery.  Slippery includes solar panels, a metal roof, or something similar.  Default to calculations for Other.
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.NBCCRoofSurfaceType_Other)]
        Other,
    }
}
