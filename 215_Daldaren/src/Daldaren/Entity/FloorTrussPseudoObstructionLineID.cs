using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{

  /// <summary>
  /// Identity of drawing lines used to draqw the pseudo-obstruction from a floor truss that intersects a floating chase
  /// </summary>
  [System.Flags]
  public enum FloorTrussPseudoObstructionLineID
  {
    /// <summary>
    /// line is connected to a floating chase
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView)]
    [LocDisplayName(Strings.ID.FloatingChaseObstruction)]
    [SwitchOffByDefault]
    FloatingChase = 0x1,
   
  }
}
