/*
 * Builds the ordered list of settings categories for NBCC building code properties. Which loading,
 * geometry and deflection sections appear depends on the truss application type and on whether a
 * truss was supplied. Entity creates an NBCC 2020 property set when none exists, and Ranges reads
 * input ranges from the current properties. Building the categories can also change the settings:
 * solar loading is switched off when its options are not visible.
 */
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units.SystemOfMeasurement;
using LormeNix.Foundation.Units.Unit;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Plugin.Infrastructure.Units;
using LormeNix.TrussBase;
using System.Collections.Generic;
using System.Linq;
using static LormeNix.Engineering.DisplayProperties.LabelHelper;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Passes null data to the base, so Entity later creates the NBCC 2020 default.
        /// </summary>
        public DisplayBuildingCodeSettingsCA() : this(null)
        { }

        public DisplayBuildingCodeSettingsCA(BuildingCodePropertiesNA data) : base(data)
        { }
        /// <summary>
        /// The stored truss changes the output of MakeDisplayCategories: with a truss, the AC and
        /// sprinkler categories are left out, and the truss is passed to the moving office setup.
        /// </summary>
        public DisplayBuildingCodeSettingsCA(BuildingCodePropertiesNA data, ITruss aTruss) : base(data)
        {
            _aTruss = aTruss;
        }

        /// <summary>
        /// Reads the current properties directly, without the default that Entity creates.
        /// </summary>
        public override BuildingCodeSettingRanges Ranges { get { return _buildingCodeProperties.InputRanges; } }

        public override ISettingsPluginProperties Entity
        {
            get
            {
                // Creates the default on first access, and later reads return the same instance.
                if (_buildingCodeProperties == null)
                {
                    _buildingCodeProperties = new BuildingCodeNBCC2020();
                }
                return _buildingCodeProperties;
            }
        }

        protected override List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            List<DisplayCategory> aList = new List<DisplayCategory>();
            // Properties that are not BuildingCodePropertiesNBCC, including null, produce an empty
            // list with no categories.
            if (!(_buildingCodeProperties as BuildingCodePropertiesNBCC is { } buildingCodeProperties))
            {
                return aList;
            }
            aList.Add(SetupGeneral(displaySettings));
            // Undefined shows both roof and floor sections, Floor shows only floor sections, and
            // every other type shows only roof sections.
            if (GetTrussApplicationType == TrussApplicationType.Undefined)
            {
                aList.Add(SetupGeneralRoofLoading(displaySettings));
                aList.Add(SetupGeneralFloorLoading(displaySettings));
                aList.Add(SetupRoofTruss(displaySettings));
                aList.Add(SetupFloorTruss(displaySettings));
            }
            else if (GetTrussApplicationType == TrussApplicationType.Floor)
            {
                aList.Add(SetupGeneralFloorLoading(displaySettings));
                aList.Add(SetupFloorTruss(displaySettings));
            }
            else
            {
                aList.Add(SetupGeneralRoofLoading(displaySettings));
                aList.Add(SetupRoofTruss(displaySettings));
                if (GetTrussApplicationType == TrussApplicationType.Undefined)
                {
                    aList.Add(SetupFloorTruss(displaySettings));
                }
            }
            aList.Add(SetupSnowLoading(displaySettings));
            aList.Add(SetupGeneralAtticLoading(displaySettings));
            aList.Add(SetupGeneralHipFlatRoofShapeLoading(displaySettings));
            aList.Add(SetupWindLoading(displaySettings));
            aList.Add(SetupSolarLoading(displaySettings));
            // Always adds ten zone categories, numbered 1 to 10, after the general solar category.
            for (int i = 1; i <= 10; i++)
            {
                aList.Add(SetupSolarLoadingZone(displaySettings, i));
            }
            // When solar options are hidden for this code and application type, any enabled solar
            // loading is turned off. This keeps a setting the user cannot see from staying active.
            if (!SolarLoadPropertyUtils.solarOptionsVisible(_buildingCodeProperties, GetTrussApplicationType))
            {
                if (_buildingCodeProperties.LoadingStandardProperties is LoadingStandardPropertiesNBCC properties && properties.SolarLoadingCondition.SolarLoadingEnabled)
                {
                    properties.SolarLoadingCondition.SolarLoadingEnabled = false;
                }
            }
            // AC and sprinkler categories appear only when no truss was given.
            if (_aTruss == null)
            {
                aList.Add(SetupACLoading(displaySettings));
                aList.Add(SetupSprinklerLoading(displaySettings));
            }
            aList.Add(SetupMovingOfficeLoading(displaySettings, _aTruss));
            aList.Add(SetupStabilizerLoading(displaySettings));
            aList.Add(SetupMDSMGirderLoad(displaySettings));
            // Depth of soil appears only for the three Northwest PEG code variants.
            if (buildingCodeProperties.Code == BuildingCodeType.NBCC2015_Northwest_PEG || buildingCodeProperties.Code == BuildingCodeType.NBCC2020_Northwest_PEG || buildingCodeProperties.Code == BuildingCodeType.ACSC2019_Northwest_PEG)
            {
                aList.Add(SetupDepthOfSoil(displaySettings));
            }
            aList.Add(SetupGeometry(displaySettings));
            // Only the Undefined type gets bearing stress and the four deflection category
            // sections.
            if (GetTrussApplicationType == TrussApplicationType.Undefined)
            {
                aList.Add(SetupAllowableBearingStress(displaySettings));
                aList.Add(SetupFloorBeamDeflectionCategory(displaySettings));
                aList.Add(SetupHeaderDeflectionCategory(displaySettings));
                aList.Add(SetupRoofDeflectionCategory(displaySettings));
                aList.Add(SetupFloorDeflectionCategory(displaySettings));
            }
            // Roof limits are used for every type except Floor. The primary limits come first,
            // then the alternate limits, each added in the order its setup filled its list.
            if (GetTrussApplicationType != TrussApplicationType.Floor)
            {
                List<DisplayCategory> aROOFAllowableDeflLimitslist = new List<DisplayCategory>();
                SetupROOFDeflectionLimits(displaySettings, aROOFAllowableDeflLimitslist);
                foreach (DisplayCategory cat in aROOFAllowableDeflLimitslist) { aList.Add(cat); }

                List<DisplayCategory> aROOFAltAllowableDeflLimitslist = new List<DisplayCategory>();
                SetupROOFAltDeflectionLimits(displaySettings, aROOFAltAllowableDeflLimitslist);

                foreach (DisplayCategory cat in aROOFAltAllowableDeflLimitslist) { aList.Add(cat); }
            }
            // Floor limits are used for Floor and for Undefined, so Undefined ends up with both
            // roof and floor limit sets.
            if (GetTrussApplicationType == TrussApplicationType.Floor || GetTrussApplicationType == TrussApplicationType.Undefined)
            {
                List<DisplayCategory> aFLRAllowableDeflLimitslist = new List<DisplayCategory>();
                SetupFLRDeflectionLimits(displaySettings, aFLRAllowableDeflLimitslist, TrussApplicationType.Floor);
                foreach (DisplayCategory cat in aFLRAllowableDeflLimitslist) { aList.Add(cat); }
            }
            // The top chord reaction limit category is always added last.
            aList.Add(InitializeTopChordReacLimitCateg(displaySettings));

            return aList;
        }
        /// <summary>
        /// Supplies the bearing stress category name from the global resources, using the
        /// NBCC-specific key.
        /// </summary>
        protected override string _dynamicCategoryNameForBearingStress
        {
            get
            {
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("AllowableBearingStress_NBCC_C");
            }
        }
    }
}
