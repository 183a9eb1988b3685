/*
 * Adds rain-load settings to the rain display category for North American building-code
 * properties. It adds three entries: an on/off toggle, a roof rain load and a roof rain intensity.
 * The last two are shown only while the toggle is on. Every getter and setter casts the properties
 * object to BuildingCodePropertiesIBC, so another subtype throws InvalidCastException.
 */
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.DisplayVisitor;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Foundation.ResourceManagement;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LormeNix.Engineering.DisplayProperties
{
	internal class LoadRainUtils
	{
		public static void SetUpRain(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, LoadingStandardType loadingStandard, List<Enum> availableExposureCategories, List<Enum> availableWindDesignMethods, List<Enum> availableEnclosureClassifications, List<Enum> availableMWFRSRoofZone, List<Enum> availableCCRoofZone, List<Enum> excludedRoofExposureCategories, DisplayCategory categoryRain, bool isTrussLevel)
		{
			// The toggle's getter wraps the stored flag in YesNo, and its setter writes the flag
			// through SetIsRainLoad.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty<YesNo>("isRainLoad", (BuildingCodePropertiesNA c) => new YesNo(((BuildingCodePropertiesIBC)c).ASCEProperties.IsRainLoadingEnabled), delegate(BuildingCodePropertiesNA c, YesNo value)
			{
				LoadRainUtils.SetIsRainLoad(c, value.Value);
			});
			pseudoPropertyDisplaySetting.SetDisplayName("Consider Rain Load");
			pseudoPropertyDisplaySetting.SetDescription("Consider Rain Load");
			categoryRain.AddAndUpdateProperty(pseudoPropertyDisplaySetting);
			// The rain load is limited to the range 0 to float.MaxValue. Edits go through
			// SetRainLoad, which can reject them.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty<AreaLoad>("RainLoadRoof", (BuildingCodePropertiesNA c) => new AreaLoad(((BuildingCodePropertiesIBC)c).ASCEProperties.RainLoadRoof, 0f, float.MaxValue), new Action<BuildingCodePropertiesNA, AreaLoad>(LoadRainUtils.SetRainLoad));
			// Hiding the entry does not clear RainLoadRoof, so a value entered earlier stays
			// stored while rain loading is off.
			pseudoPropertyDisplaySetting2.BrowsableIf((BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).ASCEProperties.IsRainLoadingEnabled);
			categoryRain.AddAndUpdateProperty(pseudoPropertyDisplaySetting2);
			// Unlike the rain load, the intensity setter stores the value directly with no check
			// against other loads.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> pseudoPropertyDisplaySetting3 = displaySettings.RegisterPseudoProperty<DecimalQuantity>("RainIntensityRoof", (BuildingCodePropertiesNA c) => new DecimalQuantity(((BuildingCodePropertiesIBC)c).ASCEProperties.RainIntensityRoof, 0f, float.MaxValue), delegate(BuildingCodePropertiesNA c, DecimalQuantity value)
			{
				((BuildingCodePropertiesIBC)c).ASCEProperties.RainIntensityRoof = value.Value;
			});
			pseudoPropertyDisplaySetting3.BrowsableIf((BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).ASCEProperties.IsRainLoadingEnabled);
			categoryRain.AddAndUpdateProperty(pseudoPropertyDisplaySetting3);
		}

		private static void SetRainLoad(BuildingCodePropertiesNA bcs, AreaLoad value)
		{
			float groundSnowLoad = LoadingUtilsNA.GetGroundSnowLoad(bcs);
			// A value is rejected only if it exceeds both loads. For example, with a top chord
			// live load of 20 and a ground snow load of 30, an input of 35 is rejected. An input
			// of 25 or 30 is accepted.
			if (LoadingUtilsNA.GetTopChordLiveLoad(bcs) < value.Value && groundSnowLoad < value.Value)
			{
				MessageBox.Show(GlobalResources.GetString("RainLoad_RainLoadInputWarning"), "SE", MessageBoxButtons.OK);
				// Returning here keeps the previous RainLoadRoof unchanged after the warning.
				return;
			}
			((BuildingCodePropertiesIBC)bcs).ASCEProperties.RainLoadRoof = value.Value;
		}

		private static void SetIsRainLoad(BuildingCodePropertiesNA buildingCode, bool value)
		{
			((BuildingCodePropertiesIBC)buildingCode).ASCEProperties.IsRainLoadingEnabled = value;
		}
	}
}
