using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// Options for what Wind Building Code Parts to consider
    /// </summary>
    public enum WindConsiderationOptions
    {
        /// <summary>
        /// Build code considers parts 4, 5, and 6 of the NBCC
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.WindConsiderationYesAll)]
        YesAll = 0,

        /// <summary>
        /// Building code only considers Part 4 (except section 4.1.2 of Part 4)
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.WindConsiderationOptions_OnlyPart4)]
        OnlyPart4,

        /// <summary>
        /// Building code forces user defined loads
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.WindConsiderationOptions_UserDefined)]
        UserDefined,
        // Read by the truss defaults (part 276) under these names.
        Ignore,
    }
}
