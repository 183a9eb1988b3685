using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC.Wind
{
    /// <summary>
    /// Specifies the type of wind load database.
    /// </summary>
    public enum WindClassification
    {
        /// <summary>
        /// Main wind force resisting system and components and cladding.
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.WindClassificationMWF)]
        MWF,

        /// <summary>
        /// Components and cladding.
        /// </summary>
        [LocDisplayName(BuildingCodeStrings.WindClassificationCC)]
        CC
    }
}
