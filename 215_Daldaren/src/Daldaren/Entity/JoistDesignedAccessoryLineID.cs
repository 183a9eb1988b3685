using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Identity of drawing lines of accessories designed for joists
  /// </summary>
  [System.Flags]
  public enum JoistDesignedAccessoryLineID
  {
    /// <summary>
    /// Backer block line
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView | Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.PlanView | Daldaren.Shared.ViewType.ThreeDView)]
    [LocDisplayName(Strings.ID.JoistBackerBlock)]
    BackerBlockLine = 0x1,

    /// <summary>
    /// Cantilever reinforcement line
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView | Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.PlanView | Daldaren.Shared.ViewType.ThreeDView)]
    [LocDisplayName(Strings.ID.JoistCantileverReinforcement)]
    CantileverReinforcementLine = 0x2,

    /// <summary>
    /// Filler block line
    /// </summary>
    [NoSwitch]
    [LocDisplayName(Strings.ID.JoistFillerBlock)]
    FillerBlockLine = 0x4,

    /// <summary>
    /// Web stiffener line
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.ElevationView | Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.PlanView | Daldaren.Shared.ViewType.ThreeDView)]
    [LocDisplayName(Strings.ID.JoistWebStiffener)]
    WebStiffenerLine = 0x8,
    // Part 186's floor panel report: all the designed accessories' geometry, and the
    // reinforcements among them (the cantilever reinforcement and the web stiffener).
    Geometry = BackerBlockLine | CantileverReinforcementLine | FillerBlockLine | WebStiffenerLine,
    Reinforcement = CantileverReinforcementLine | WebStiffenerLine
  }
}
