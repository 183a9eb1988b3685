/*
 * Line IDs for the three unbalanced snow roof zones, all valid in the top north and front views.
 * Their numbers differ from UnbalancedZoneTypeIndicator, where RoofLeeward is 0 and RoofWindward
 * is 2, so a value of one enum cannot be cast to the other.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;


public enum NBCCUnbalancedSnowZoneLineID
{
    [ValidViewType(ViewType.TopNorth | ViewType.FrontView)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofWindward)]
    RoofWindward = 1,

    [ValidViewType(ViewType.TopNorth | ViewType.FrontView)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofParallel)]
    RoofParallel = 2,

    [ValidViewType(ViewType.TopNorth | ViewType.FrontView)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCUnbalancedSnowZone_RoofLeeward)]
    RoofLeeward = 3
}
