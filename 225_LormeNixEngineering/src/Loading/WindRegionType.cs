/*
 * Two-member wind region enum, with NonCyclonic as 0 and Cyclonic as 1. Each one is shown through
 * its localized ASNZS display-name string.
 */
using LormeNix.Infrastructure.Resources;

using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.Loading
{
  #region WindRegionType
  public enum WindRegionType
  {
    [LocDisplayName(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.ASNZSWindRegionType_NonCyclonic)]
    NonCyclonic = 0,
    [LocDisplayName(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.ASNZSWindRegionType_Cyclonic)]
    Cyclonic = 1
  }
  #endregion WindRegionType
}
