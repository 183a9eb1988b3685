/*
 * Enumerates three ways the multiplied width of built-up members can enter the beam stability
 * factor, each labelled by a localized display caption.
 */
using LormeNix.DisplayProperties;
using static LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;

namespace LormeNix.Engineering.BuildingCode
{
    public enum ConsiderMultiplyWidthForBeamStabilityFactor
    {
        [LocDisplayName(ConsiderMultiplyWidthCaption_2021)]
        No = 0,

        [LocDisplayName(ConsiderMultiplyWidthCaption_2021Alt)]
        Yes = 1,

        [LocDisplayName(ConsiderMultiplyWidthCaption_2021Alt2)]
        YesHybrid = 2
    }
}
