using LormeNix.Infrastructure.Resources;

using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
namespace LormeNix.Engineering.BuildingCode.ASCE
{
  /// <summary>
  /// Wind and snow exposure choices. SnowLoadingOnly is zero, so it is the default value.
  /// </summary>
  public enum ExposureCategory
  {
    [LocDisplayName(BuildingCodeStrings.SnowLoadingOnly)]
    SnowLoadingOnly = 0,
    [LocDisplayName(BuildingCodeStrings.SuburbanAreas)]
    SuburbanAreas = 1,
    [LocDisplayName(BuildingCodeStrings.ScatteredObstructions)]
    ScatteredObstructions = 2,
    [LocDisplayName(BuildingCodeStrings.FlatOpenTerrain)]
    FlatOpenTerrain = 3,
    [LocDisplayName(BuildingCodeStrings.AboveTreeline)]
    AboveTreeline = 4,
    [LocDisplayName(BuildingCodeStrings.AlaskaOpenField)]
    AlaskaOpenField = 5
  }
}
