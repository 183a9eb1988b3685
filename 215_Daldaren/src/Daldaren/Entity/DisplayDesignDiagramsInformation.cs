using System;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  #region Truss Display Diagram Information
  /// <summary>
  /// Enumerate switchable information for Truss Display Diagram drawings
  /// </summary>
  [Flags]
  public enum DisplayDesignDiagramsInformation
  {
    /// <summary>
    /// Horizontal value of the load profile
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramHorizontalLoadValue)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchOffByDefault]
    TrussDrawAnalog = 0x1,

    /// <summary>
    /// Vertical value of the load profile
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramVerticalLoadValue)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    TwoPlyAnalog = 0x2,

    /// <summary>
    /// Bearing for force balancing
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramBearingValues)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    Bearing = 0x4,

    /// <summary>
    /// Internal force distribution, axial force
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramForceValues)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    Force = 0x8,

    /// <summary>
    /// Internal force distribution diagram, shear force
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramShearValues)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    Shear = 0x10,

    /// <summary>
    /// Internal force distribution diagram, bending moment
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramBendingValues)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    Moment = 0x20,

    /// <summary>
    /// Internal force distribution diagram, deflection
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramDeflectionValues)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    Deflection = 0x40,

    /// <summary>
    /// Internal member grouping line ID
    /// </summary>
    [LocDisplayName(Strings.ID.Diagram)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [NoSwitch]
    TrussDisplayDiagrams = 0x80,

    /// <summary>
    /// Total deflection value of the load profile
    /// </summary>
    [LocDisplayName(Strings.ID.LoadDiagramTotalDeflectionLoadValue)]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchOffByDefault]
    TrussDrawDeflectionAnalog = 0x100
  }
  #endregion Truss Display Diagram Information
}
