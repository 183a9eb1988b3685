/*
 * Lists the exposure categories under the ASCE namespace, and tags each one with a localized
 * display name through LocDisplayName. Every member has an explicit value from 0 to 5, so its
 * number does not depend on declaration order.
 */
using LormeNix.Infrastructure.Resources;

using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
namespace LormeNix.Engineering.BuildingCode.ASCE
{
  public enum ExposureCategory
  {
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Snow_Loading_Only)]
    SnowLoadingOnly = 0,
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Suburban_Areas)]
    SuburbanAreas = 1,
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Scattered_Obstructions)]
    ScatteredObstructions = 2,
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Flat_Open_Terrain)]
    FlatOpenTerrain = 3,
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Above_Treeline)]
    AboveTreeline = 4,
    [LocDisplayName(BuildingCodeStrings.ASCE7_Exposure_Categories_Alaska_Open_Field)]
    AlaskaOpenField = 5
  }
}
