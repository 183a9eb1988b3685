/*
 * Builds the rain loading display category, numbering it from the shared category counter so its
 * position follows the setup order.
 */
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.BuildingCode.NorthAmerica
{
  public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
  {
    protected override DisplayCategory SetupRainLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
    {
      string name = "Loading - Rain";
      int num1;
      // Each call advances the counter and reuses the new value, so a counter of 3 gives this
      // category number 4.
      _categoryCounter = (short) (num1 = (int) _categoryCounter + 1);
      return new DisplayCategory(name, (short) num1);
    }
  }
}
