using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Identity of drawing lines of load locations
  /// </summary>
  public enum LoadLocationLineID
  {
    /// <summary>
    /// Load location of a truss to truss connection
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchOffByDefault]
    [LocDisplayName(Strings.ID.LoadLocationTrussToTruss)]
    TrussToTruss,
  }
}
