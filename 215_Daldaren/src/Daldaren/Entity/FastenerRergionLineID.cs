using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  #region Fastener region
  /// <summary>
  /// Identity of drawing test lines
  /// </summary>
  public enum FastenerRergionLineID
  {
    /// <summary>
    /// A line for the panel polygon fastening area
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.FastenerRegion)]
    [SwitchCategory(SwitchCategory.Additional, SwitchSubCategory.SheetingShortCuts)]
    FastenerRegion = 10,
    // Part 186's member problem report: the wall's outline under the fastener regions.
    WallLine = 11
  }
  #endregion
}
