/*
 * Builds the General category of the Canadian building code property grid by registering pseudo
 * properties for design code, occupancy category, a Part 4 occupancy category, province and
 * location. Each pseudo property pairs a getter lambda and a setter delegate over
 * BuildingCodePropertiesNA. NBCC-only values are reached through MappingHelperGet and
 * MappingHelperSet. The occupancy setter does the most work: without a defined location it keeps
 * four load values across the category change, and on NBCC2017 or later engines it may raise the
 * roof top chord dead load.
 */
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System;
using System.Linq;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// This class handles the special cases for the display names and the property ordering for Canada.
    /// </summary>
    public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Sets up the general category.
        /// </summary>
        /// <param name="displaySettings">The control setup.</param>
        /// <returns>Returns the setup category collection.</returns>
        protected override DisplayCategory SetupGeneral(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The prefix increment gives this category the next order value from the counter
            // field, so categories created after it sort later.
            DisplayCategory source = new(Strings.Text(BuildingCodeStrings.Category_General), ++_categoryCounter);

            // Design Code
            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, DesignCode> runDesignCode = displaySettings.RegisterPseudoProperty(
                "DesignCodeNA", (BuildingCodePropertiesNA c) => c.DesignCode, delegate
                {
                });

            // The setter registered above is an empty delegate and the property is read-only, so
            // the design code is shown but never changed from the grid.
            runDesignCode
                .ReadOnly(true)
                .TypeConverter(typeof(EnumToDisplayTypeConverter<DesignCode>));

            source.AddAndUpdateProperty(runDesignCode);

            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, OccupancyCategory> runOccupancyCategory = displaySettings.RegisterPseudoProperty(
                "CAOccupancyCategory", (BuildingCodePropertiesNA c) => c.OccupancyCategory,
                delegate (BuildingCodePropertiesNA c, OccupancyCategory value)
                {
                    // Captured before the assignment below so the previous category remains
                    // available.
                    OccupancyCategory occupancyCategory = c.OccupancyCategory;
                    // The fallback true means a loading standard that yields no value is treated
                    // as having a defined location, so it takes the plain branch below.
                    if (!MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.IsLocationDefined, true))
                    {
                        // All four loads are read before the category is assigned, so the values
                        // restored below are the ones the user had before the change.
                        float rainLoad = MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.RainLoad);
                        float groundSnowLoad = MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.GroundSnowLoad);
                        float windVelocityPressure = MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindVelocityPressure);
                        float windPressureDeflection = MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindPressureDeflection);

                        c.OccupancyCategory = value;
                        // The stored category is set before DefaultWindDesignMethod runs, so that
                        // method works from the new value.
                        DefaultWindDesignMethod(c);

                        // Each delegate ignores its v argument and writes the captured local
                        // instead. Any change the assignment or DefaultWindDesignMethod made to
                        // these loads is undone.
                        MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, float v)
                        {
                            d.GroundSnowLoad = groundSnowLoad;
                        }, groundSnowLoad);

                        MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, float v)
                        {
                            d.RainLoad = rainLoad;
                        }, rainLoad);

                        MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, float v)
                        {
                            d.WindVelocityPressure = windVelocityPressure;
                        }, windVelocityPressure);

                        MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, float v)
                        {
                            d.WindPressureDeflection = windPressureDeflection;
                        }, windPressureDeflection);
                    }
                    else
                    {
                        // With a defined location, the loads are left exactly as the category
                        // assignment and DefaultWindDesignMethod leave them.
                        c.OccupancyCategory = value;
                        DefaultWindDesignMethod(c);
                    }

                    // if 2017 building code engine: apply back-free walkway loading only if it results in higher roof load                 
                    if (_buildingCodeProperties.BuildingCodeEng >= LormeNix.Defaults.BuildingCode.NBCC2017)
                    {
                        // The roof top chord dead load is only ever raised here, never lowered,
                        // and only when the new category is an occupied-roof kind. Moving out of
                        // that group leaves the dead load as it is.
                        if (value == OccupancyCategory.OccupiedRoofBackFreeWalkway || value == OccupancyCategory.OccupiedRoof ||
                         value == OccupancyCategory.Residential || value == OccupancyCategory.Garden)
                        {
                            // For example, a current dead load of 10 with a minimum of 15 becomes
                            // 15, while a current value of 20 stays 20. The engine check above
                            // reads _buildingCodeProperties, not the edited object c.
                            float roofTCDeadLoadMin = GetRoofTCDeadLoadMin();
                            c.RoofTopChordDeadLoad = Math.Max(c.RoofTopChordDeadLoad, roofTCDeadLoadMin);
                        }
                    }

                });

            // Restricted options.
            OccupancyCategory[] filteredOccupancyCategories = IsAttic() || IsGambrel() || HasAtticProfile()
                ? ((BuildingCodePropertiesNBCC)_buildingCodeProperties).AllowedOccupancyCategorys.Where(c => c != OccupancyCategory.ArcTempBuildingClosedNoStuds).ToArray()
                : ((BuildingCodePropertiesNBCC)_buildingCodeProperties).AllowedOccupancyCategorys;
            // The Include filter limits the dropdown to the listed categories. For attic, gambrel
            // or attic-profile cases, ArcTempBuildingClosedNoStuds is removed from the list first.
            runOccupancyCategory.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, filteredOccupancyCategories));
            runOccupancyCategory
                .TypeConverter(typeof(EnumToDisplayTypeConverter<OccupancyCategory>));

            source.AddAndUpdateProperty(runOccupancyCategory);

            // The getter always returns Residential, whatever category is stored, so this
            // read-only row shows a fixed value.
            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, OccupancyCategory> runOccupancyCategoryPart4 = displaySettings.RegisterPseudoProperty(
                "CAOccupancyCategoryPart4", (BuildingCodePropertiesNA c) => OccupancyCategory.Residential,
                delegate (BuildingCodePropertiesNA c, OccupancyCategory value)
                {
                    c.OccupancyCategory = value;
                });

            runOccupancyCategoryPart4.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((BuildingCodePropertiesNBCC)_buildingCodeProperties).AllowedOccupancyCategorys));
            runOccupancyCategoryPart4.ReadOnly(true);
            // The row is visible only at job level and only when the NBCC importance level is
            // Residential.
            runOccupancyCategoryPart4
                .BrowsableIf(c => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => IsJobLevel && d.ImportanceLevel == NBCCImportanceCategory.Residential));
            runOccupancyCategoryPart4.TypeConverter(typeof(EnumToDisplayTypeConverter<OccupancyCategory>));

            source.AddAndUpdateProperty(runOccupancyCategoryPart4);

            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, ProvinceType> runProvince = displaySettings.RegisterPseudoProperty(
                "Province", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => d.ProvinceEnum, ProvinceType.None),
                delegate (BuildingCodePropertiesNA c, ProvinceType value)
                {
                    MappingHelperSet(c, delegate (BuildingCodePropertiesNBCC d, ProvinceType v)
                    {
                        d.ProvinceEnum = v;
                    }, value);
                });

            // The list of allowed provinces is taken once, from _buildingCodeProperties, when this
            // category is set up, not each time the grid reads the property.
            runProvince.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((BuildingCodePropertiesNBCC)_buildingCodeProperties).GetProvinces()));
            runProvince.TypeConverter(typeof(EnumToDisplayTypeConverter<ProvinceType>));

            source.AddAndUpdateProperty(runProvince);

            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, StringPicker> runLocation = displaySettings.RegisterPseudoProperty(
                "Location", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => new StringPicker(d.GetLocationNames().ToList(), d.Location)),
                delegate (BuildingCodePropertiesNA c, StringPicker value)
                {
                    MappingHelperSet(c, delegate (BuildingCodePropertiesNBCC d, StringPicker v)
                    {
                        // The as cast yields null when CurrentData is not a string, and that null
                        // is stored as the location.
                        d.Location = v.CurrentData as string;
                    }, value);
                });

            source.AddAndUpdateProperty(runLocation);

            // The caller receives the category with all five properties added, in the order they
            // were registered here.
            return source;
        }
    }
}
