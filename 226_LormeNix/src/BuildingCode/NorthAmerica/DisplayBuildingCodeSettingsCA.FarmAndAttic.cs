/*
 * Builds the Canadian building-code settings for farm and attic loads that the settings display
 * shows. Two private checks decide when the farm-application Cs property is shown and when it can
 * be edited. Both checks read the NBCC loading-standard properties through MappingHelperGet.
 * SetupGeneralAtticLoading registers five pseudo-properties with the display settings and gathers
 * them into one attic-loading category. Each pseudo-property is a getter and setter pair that
 * converts between the stored values and the types the display uses.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System.Diagnostics.CodeAnalysis;
using NBCC = LormeNix.Engineering.BuildingCode.NBCC;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// A configurable display settings class for Building Code Settings CA.
    /// </summary>
    public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Checks whether Cs for farm applications is read only.
        /// </summary>
        /// <param name="bcs">The BCS to check for the read only property.</param>
        /// <returns>Return whether or not the property is read only.</returns>
        private bool IsCsForFarmApplicationsReadOnly(BuildingCodePropertiesNA bcs)
        {
            // The property is editable only when three conditions hold together: the code is
            // NBCC2020, the importance category is CommercialLow and the roof surface is
            // UnobstructedSlippery. Each NBCC lookup passes false as its fallback argument.
            if (bcs.Code == (BuildingCodeType)BuildingCodeType.NBCC2020)
            {
                //read only unless the importance category is commercial low
                if (DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, NBCC.LoadingStandardPropertiesNBCC>(bcs.LoadingStandardProperties, d => d.ImportanceLevel == NBCC.NBCCImportanceCategory.CommercialLow, false))
                {
                    //read only unless the roof surface is unobstructed slippery
                    if (DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, NBCC.LoadingStandardPropertiesNBCC>(bcs.LoadingStandardProperties, d => d.RoofSurface == NBCC.RoofSurfaceType.UnobstructedSlippery, false))
                    {
                        // This is the only path that returns false.
                        return false;
                    }
                }
            }
            // Every other case stays read-only, including any code other than NBCC2020 and
            // CommercialLow with a different roof surface.
            return true;
        }

        /// <summary>
        /// Shows Cs for farm applications.
        /// </summary>
        /// <param name="bcs">The bcs.</param>
        /// <returns>Return whether or not to show the property.</returns>
        private bool ShowCsForFarmApplications(BuildingCodePropertiesNA bcs)
        {
            // Visibility checks only the code and the importance category. Whenever the read-only
            // check above allows editing, the property is therefore also shown. The reverse does
            // not hold: CommercialLow with another roof surface is shown but read-only.
            if (bcs.Code == (BuildingCodeType)BuildingCodeType.NBCC2020)
            {
                //visible only if the importance category is commercial low
                if (DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, NBCC.LoadingStandardPropertiesNBCC>(bcs.LoadingStandardProperties, d => d.ImportanceLevel == NBCC.NBCCImportanceCategory.CommercialLow, false))
                {
                    return true;
                }
            }
            // Any code other than NBCC2020, or any other importance category, hides the property.
            return false;
        }
        #region attic loads

        /// <summary>
        /// Setups the general attic loading.
        /// </summary>
        /// <param name="displaySettings">The display settings.</param>
        /// <returns>Return the general attic loading display category.</returns>
        protected override DisplayCategory SetupGeneralAtticLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The counter is incremented before use, so this category gets a number one higher
            // than the category numbered before it.
            DisplayCategory generalAtticLoading = new DisplayCategory("Loading General - Attic Load", ++_categoryCounter);

            #region AtticFloorLiveLoad

            // The getter wraps the stored number in an AreaLoad that carries the MinPressure and
            // MaxPressure bounds. The setter writes only value.Value back, so the bounds belong to
            // the display wrapper and are not stored on the properties object.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> atticFloorLiveLoadPseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("AtticFloorLiveLoadNA", c => new AreaLoad(c.AtticFloorLiveLoad, MinPressure, MaxPressure), (c, value) => c.AtticFloorLiveLoad = value.Value);
            generalAtticLoading.AddAndUpdateProperty(atticFloorLiveLoadPseudoPropertyDisplaySetting);

            #endregion

            #region AtticFloorDeadLoad

            // The dead loads below follow the same pattern, and each is registered under its own
            // name.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> atticFloorDeadLoadPseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("AtticFloorDeadLoadNA", c => new AreaLoad(c.AtticFloorDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticFloorDeadLoad = value.Value);
            generalAtticLoading.AddAndUpdateProperty(atticFloorDeadLoadPseudoPropertyDisplaySetting);

            #endregion

            #region AtticCeilingDeadLoad

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> atticCeilingDeadLoadPseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("AtticCeilingDeadLoadNA", c => new AreaLoad(c.AtticCeilingDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticCeilingDeadLoad = value.Value);
            generalAtticLoading.AddAndUpdateProperty(atticCeilingDeadLoadPseudoPropertyDisplaySetting);

            #endregion

            #region AtticWallDeadLoad

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> atticWallDeadLoadPseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("AtticWallDeadLoadNA", c => new AreaLoad(c.AtticWallDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticWallDeadLoad = value.Value);
            generalAtticLoading.AddAndUpdateProperty(atticWallDeadLoadPseudoPropertyDisplaySetting);

            #endregion

            #region ConsiderAtticFloorLiveLongTerm
            // This flag lives in the NBCC loading-standard properties rather than directly on the
            // settings object. Reading it passes No as the fallback argument. Writing it stores
            // the plain boolean from the YesNo.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> considerAtticFloorLiveLongTermPseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty<YesNo>("ConsiderAtticFloorLiveLongTerm",
                                                                                                                                    c => MappingHelperGet<YesNo, NBCC.LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, d => new YesNo(d.ConsiderAtticFloorLiveLongTerm), new YesNo(false)),
                                                                                                                                    (c, value) => { MappingHelperSet<YesNo, NBCC.LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (d, v) => d.ConsiderAtticFloorLiveLongTerm = v.Value, value); });
            generalAtticLoading.AddAndUpdateProperty(considerAtticFloorLiveLongTermPseudoPropertyDisplaySetting);
            #endregion //ConsiderAtticFloorLiveLongTerm

            // The category holds the five properties in the order they were added: the four area
            // loads, then the long-term flag.
            return generalAtticLoading;
        }

        #endregion
    }
}
