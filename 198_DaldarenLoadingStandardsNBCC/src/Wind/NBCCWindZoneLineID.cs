/*
 * Line IDs for drawing wind zones, plus a separate indicator enum for the zone types. Boundary has
 * the value 0, is marked NoSwitch and has no indicator counterpart, while Internal has no line ID.
 */
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

using Daldaren.LocalizedStrings;

namespace Daldaren.LoadingStandards.NBCC.Wind;


public enum NBCCWindZoneLineID
{
    [NoSwitch]
    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsZone_Boundary)]
    Boundary = 0,

    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofWindward)]
    RoofWindward = 1,

    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofLeeward)]
    RoofLeeward = 2,

    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofParallel2e)]
    RoofParallel2e = 3,

    [ValidViewType(ViewType.TopNorth | ViewType.Viewer2D)]
    [LocDisplayName(Strings.ID.LoadingStandardsNBCCWindZone_RoofParallel3e)]
    RoofParallel3e = 4
}

/// <summary>
/// Stored as short. The numbers do not match the line IDs; for example, RoofParallel2e is 2 here
/// and 3 there, so convert between the two enums by name, not by value.
/// </summary>
public enum NBCCWindZoneTypeIndicator : short
{
    RoofWindward = 0,
    RoofLeeward = 1,
    RoofParallel2e = 2,
    Internal = 3,
    RoofParallel3e = 4
}
