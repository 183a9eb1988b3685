using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// Defines the type of terrain the building is located on
    /// </summary>
    public enum TerrainType
    {
        /// <summary>
        ///  Open terrain with nearly level ground covered with low grass
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.TerrainType_Open)]
        Open,

        /// <summary>
        /// Rough terrain with groundcovered by closely spaced obstructions with heights of 3 m with buildings which average 15 m
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.TerrainType_Rough)]
        Rough
    }
}
