using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Color definitions for the command lines in the elevation command mode
  /// </summary>
  [System.Flags]
  public enum TrussElevationCommandLineId
  {
    /// <summary>
    /// command to move one member in elevation trim command
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineShiftDesignEntitySelection)]
    [ValidViewType(ViewType.Drawing | ViewType.ModelView)]
    [NoSwitch]
    ShiftDesignEntitySelection        = 0x1,

    /// <summary>
    /// command selected entities of a Match Points command
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineMatchPointsTrussSelection)]
    [ValidViewType(ViewType.Drawing | ViewType.ModelView)]
    [NoSwitch]
    MatchPointsTrussSelection         = 0x2,

    /// <summary>
    /// command selected connections of a Elevation connection editor command command
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineElevationConnectionSelection)]
    [ValidViewType(ViewType.Drawing)]
    [NoSwitch]
    ConnectorEditorSelection       = 0x4,

    /// <summary>
    /// command selected removed connections of a Elevation connection editor command command
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineConnectionSelectionFailed)]
    [ValidViewType(ViewType.Drawing)]
    [NoSwitch]
    FailedConnectorEditorSelection = 0x8,

    /// <summary>
    /// Global splicing line for splicing vertical velopes
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineGlobalSplicingSpliceLine)]
    [ValidViewType(ViewType.ElevationView)]
    [NoSwitch]
    GlobalSplicingSpliceLine        = 0x10,

    /// <summary>
    /// Global splicing line for splicing group B to group A envelopes, vertically
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineGlobalSplicingGroupLine)]
    [ValidViewType(ViewType.ElevationView)]
    [NoSwitch]
    GlobalSplicingGroupLine        = 0x20,

    /// <summary>
    /// Global splicing line for splicing vertical velopes
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineGlobalSplicingBackgroundSpliceLine)]
    [ValidViewType(ViewType.ElevationView)]
    [NoSwitch]
    GlobalSplicingBackgroundSpliceLine        = 0x40,

    /// <summary>
    /// Global splicing line for splicing group B to group A envelopes, vertically
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineGlobalSplicingBackgroundGroupLine)]
    [ValidViewType(ViewType.ElevationView)]
    [NoSwitch]
    GlobalSplicingBackgroundGroupLine        = 0x80,

    /// <summary>
    /// Global splicing line for splicing selected envelopes
    /// </summary>
    [LocDisplayName(Strings.ID.TrussDesignEngineGlobalSplicingSelectedGroupLine)]
    [ValidViewType(ViewType.ElevationView)]
    [NoSwitch]
    GlobalSplicingSelectedGroupLine        = 0x100,
  }
}
