/*
 * Builds the US property-grid categories for attic, snow, wind, rain, lateral design, Zone 4
 * tiedown and floor and roof deflection settings. Each setup method takes the next number from the
 * shared _categoryCounter for its category, so the order in which callers invoke these methods
 * sets the category numbering. Each property is registered on displaySettings as a pseudo
 * property, with a getter that wraps the stored value for display and a setter that writes the
 * edited value back. Snow, wind and rain layout is handed to shared utility classes together with
 * this instance's lists of available options. The deflection methods add their categories to a
 * caller-supplied list in a fixed order.
 */
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System.Collections.Generic;
using System;
using LormeNix.Infrastructure.Resources;
using LormeNix.BuildingCode.US;
using LormeNix.Defaults;
using LormeNix.Loading.DefaultSettings;
using LormeNix.Defaults.Interfaces;
using Truss5Loading = LormeNix.Defaults.Loading.V5.Truss;
using Environs5Loading = LormeNix.Defaults.Loading.V5.Environmental;
using LormeNix.Loading.LoadingBusiness;
using Truss6Loading = LormeNix.Defaults.Loading.V6.Truss;

namespace LormeNix.BuildingCode.NorthAmerica
{
    // This file contains extensions to the baseclass functionality to manage the US settings
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Adds four attic area loads to one category: floor live, floor dead, ceiling dead and
        /// wall dead.
        /// </summary>
        protected override DisplayCategory SetupGeneralAtticLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The prefix increment hands this category the next counter value and leaves the
            // counter advanced for whichever setup method runs next.
            var category = new DisplayCategory("Loading General - Attic Load", ++_categoryCounter);
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> ap_atticLiveLoad;
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> ap_atticDeadLoad;
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> ap_atticCeilDeadLoad;
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> ap_atticWallDeadLoad;

            // The getter wraps the stored pressure in an AreaLoad bounded by MinPressure and
            // MaxPressure, and the setter writes only the unwrapped Value back.
            ap_atticLiveLoad = displaySettings.RegisterPseudoProperty("AtticFloorLiveLoadNA", c => new AreaLoad(c.AtticFloorLiveLoad, MinPressure, MaxPressure), (c, value) => c.AtticFloorLiveLoad = value.Value);
            category.AddAndUpdateProperty(ap_atticLiveLoad);
            ap_atticDeadLoad = displaySettings.RegisterPseudoProperty("AtticFloorDeadLoadNA", c => new AreaLoad(c.AtticFloorDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticFloorDeadLoad = value.Value);
            category.AddAndUpdateProperty(ap_atticDeadLoad);
            ap_atticCeilDeadLoad = displaySettings.RegisterPseudoProperty("AtticCeilingDeadLoadNA", c => new AreaLoad(c.AtticCeilingDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticCeilingDeadLoad = value.Value);
            category.AddAndUpdateProperty(ap_atticCeilDeadLoad);
            ap_atticWallDeadLoad = displaySettings.RegisterPseudoProperty("AtticWallDeadLoadNA", c => new AreaLoad(c.AtticWallDeadLoad, MinPressure, MaxPressure), (c, value) => c.AtticWallDeadLoad = value.Value);
            category.AddAndUpdateProperty(ap_atticWallDeadLoad);

            return category;
        }

        //This is common UI Layout logic for IBC2006/NDS2005/CBC2007 User Profile snow dialogs
        protected override DisplayCategory SetupSnowLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            var category = new DisplayCategory("Loading - Snow", ++_categoryCounter);
            // GetTrussApplicationType is passed as a method, not as a value, so the snow utility
            // can call it whenever it needs the current truss application type.
            LoadSnowUtils.SetUpSnow(displaySettings, _buildingCodeProperties.LoadingStandardType, _availableSnowDesignMethods,
                                    _availableThermalFactors, _availableExposureCategories,
                                    _excludedRoofExposureCategories, category, GetTrussApplicationType);
            return category;
        }

        //This is common UI Layout logic for IBC2006/NDS2005/AS1720 User Profile wind dialogs
        protected override DisplayCategory SetupWindLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            var category = new DisplayCategory("Loading - Wind", ++_categoryCounter);
            // The last argument is a flag that is true only when _aTruss is set.
            LoadWindUtils.SetUpWind(displaySettings, _buildingCodeProperties.LoadingStandardType, _availableRoofExposureCategories, _availableWindDesignMethods,
                                    _availableEnclosureClassifications, _availableMWRFSRoofZones, _availableCCRoofZones,
                                    _excludedRoofExposureCategories, category, _aTruss != null);
            return category;
        }

        /// <summary>
        /// Every getter and setter here casts the settings object to BuildingCodePropertiesIBC, so
        /// binding this category to any other BuildingCodePropertiesNA subtype throws
        /// InvalidCastException on first access.
        /// </summary>
        protected DisplayCategory SetupLateralDesignLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            var category = new DisplayCategory("Lateral Design", ++_categoryCounter);
            var ap_LBLC_Method = displaySettings.RegisterPseudoProperty("AnalysisMethod",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.AnalysisMethod,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.AnalysisMethod = value);
            // Allowed analysis methods come from LoadingIniUtilsNA and are copied into a plain
            // Enum list, which is the form the filter attribute takes.
            var availLBLCAnalysisMethods = new List<Enum>();
            BuildingCodeSettingsUtilsNA.ConvertToEnumList(availLBLCAnalysisMethods, LoadingIniUtilsNA.GetAnalysisMethodCategories());
            // The Include filter limits the values offered in the grid to those in the list, even
            // if the enum declares more.
            ap_LBLC_Method.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availLBLCAnalysisMethods));
            // The converter supplies the displayed text for each AnalysisMethodCategory value.
            ap_LBLC_Method.TypeConverter(typeof(EnumToDisplayTypeConverter<AnalysisMethodCategory>));
            category.AddAndUpdateProperty(ap_LBLC_Method);
            // Both reduction factors are held as DecimalQuantity bounded from 0 to 1.
            var ap_BearingStressFRTReductionFactor = displaySettings.RegisterPseudoProperty("BearingStressFRTReductionFactor",
                c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).EORProperties.BearingStressFRTReductionFactor, 0f, 1f, 3),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.BearingStressFRTReductionFactor = v.Value);
            category.AddAndUpdateProperty(ap_BearingStressFRTReductionFactor);
            var ap_CompressiveStressFRTReductionFactor = displaySettings.RegisterPseudoProperty("CompressiveStressFRTReductionFactor",
                c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).EORProperties.CompressiveStressFRTReductionFactor, 0f, 1f, 3),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.CompressiveStressFRTReductionFactor = v.Value);
            category.AddAndUpdateProperty(ap_CompressiveStressFRTReductionFactor);
            // The boolean is shown through a YesNo wrapper, and the setter stores its Value.
            var ap_ApproxNatPer = displaySettings.RegisterPseudoProperty("UseApproximateNaturalPeriod",
                c => new YesNo(((BuildingCodePropertiesIBC)c).EORProperties.UseApproximateNaturalPeriod),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.UseApproximateNaturalPeriod = v.Value);
            category.AddAndUpdateProperty(ap_ApproxNatPer);
            return category;
        }


        /// <summary>
        /// Adds two filtered enum choices, terminated end condition and default compression post
        /// width; it uses the same IBC cast as the lateral design setup and has the same
        /// precondition.
        /// </summary>
        protected DisplayCategory SetupZone4TiedownLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            var category = new DisplayCategory("Zone 4 Tiedown System", ++_categoryCounter);

            // Only terminated end conditions returned by LoadingIniUtilsNA are offered, through
            // the same include filter and converter pattern used for the analysis method.
            var ap_LBLC_Method = displaySettings.RegisterPseudoProperty("TerminatedEndCondition",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.TerminatedEndCondition,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.TerminatedEndCondition = value);
            var availTerminatedEndCondCategories = new List<Enum>();
            BuildingCodeSettingsUtilsNA.ConvertToEnumList(availTerminatedEndCondCategories, LoadingIniUtilsNA.GetAllowableTerminatedEndConditionCategories());
            ap_LBLC_Method.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availTerminatedEndCondCategories));
            ap_LBLC_Method.TypeConverter(typeof(EnumToDisplayTypeConverter<TerminatedEndConditionCategory>));
            category.AddAndUpdateProperty(ap_LBLC_Method);

            // The default compression post width follows the same pattern, with its own category
            // list and converter.
            var ap_DefaultCompressionPostWidth = displaySettings.RegisterPseudoProperty("DefaultCompressionPostWidth",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.DefaultCompressionPostWidth,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.DefaultCompressionPostWidth = value);
            var availDefaultCompressionPostWidthCategories = new List<Enum>();
            BuildingCodeSettingsUtilsNA.ConvertToEnumList(availDefaultCompressionPostWidthCategories, LoadingIniUtilsNA.GetDefaultCompressionPostWidthCategories());
            ap_DefaultCompressionPostWidth.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, availDefaultCompressionPostWidthCategories));
            ap_DefaultCompressionPostWidth.TypeConverter(typeof(EnumToDisplayTypeConverter<DefaultCompressionPostWidthCategory>));
            category.AddAndUpdateProperty(ap_DefaultCompressionPostWidth);

            return category;
        }


        //This is common UI Layout logic for IBC2006/NDS2005 User Profile rain dialogs
        protected override DisplayCategory SetupRainLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            var category = new DisplayCategory("Loading - Rain", ++_categoryCounter);
            // The arguments match those passed to LoadWindUtils.SetUpWind, including the
            // truss-present flag.
            LoadRainUtils.SetUpRain(displaySettings, _buildingCodeProperties.LoadingStandardType, _availableRoofExposureCategories, _availableWindDesignMethods,
                                    _availableEnclosureClassifications, _availableMWRFSRoofZones, _availableCCRoofZones,
                                    _excludedRoofExposureCategories, category, _aTruss != null);
            return category;
        }

        /// <summary>
        /// Builds two floor deflection categories, live load and then total load. Each category
        /// gets one L/R and one absolute deflection property per ratio flag.
        /// </summary>
        protected void SetupFLRDeflectionLimits(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<DisplayCategory> categories, TrussApplicationType tat)
        {
            //IMPORTANT: Do not change the order of categories (2 categories in total: ("Live Load", "Total Load"), as this wiil affect the method CommonInstall.Initialize & DisplayUI.FLRLimits
            int deflectionTypeIndex = 0;
            // Worked once before the loop because the result depends only on the design code.
            var tpiCodeIsTpi2022OrLater = BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(_buildingCodeProperties.DesignCode);
            for (var deflectionCat = 0; deflectionCat < 2; deflectionCat++)
            {
                // deflectionCat only takes the values 0 and 1 here, giving the "Live Load" and
                // "Total Load" titles.
                DisplayCategory category = new DisplayCategory("Floor Truss " + (deflectionCat == 1 ? "Total Load" : deflectionCat == 0 ? "Live Load" : "Dead Load") + " Deflection", ++_categoryCounter);
                for (var ratioFlag = 0; ratioFlag < 10; ratioFlag++)
                {
                    // Ratio flag 9 is left out for design codes before TPI 2022, so both
                    // categories get flags 0 to 8, which is 18 properties each.
                    if (ratioFlag == 9 && !tpiCodeIsTpi2022OrLater)
                    {
                        continue;
                    }
                    // Under TPI 2022 or later, flag 9 is added only to the live load category.
                    // Live load then gets 20 properties and total load gets 18.
                    if (deflectionCat != 0 && ratioFlag == 9 && tpiCodeIsTpi2022OrLater)
                    {
                        continue;
                    }

                    const string locale = "US";
                    // Flags are passed through unchanged, so skipped flags leave gaps rather than
                    // shifting the later ones down.
                    var lRatioDef = MakeLOverRDisplayProperty(displaySettings, TrussApplicationType.Floor, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(lRatioDef);
                    var absDefDef = MakeAbsoluteDeflectionDisplayProperty(displaySettings, TrussApplicationType.Floor, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(absDefDef);
                }
                // Advances together with deflectionCat, so index 0 means live load and 1 means
                // total load when the property makers are called.
                deflectionTypeIndex++;
                // Categories are appended in live-then-total order, which the comment above
                // requires.
                categories.Add(category);
            }
        }

        /// <summary>
        /// Builds live and total roof deflection categories the same way as the floor method. Both
        /// categories are numbered first, so they get consecutive counter values before any
        /// property is made.
        /// </summary>
        protected void SetupROOFDeflectionLimits(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<DisplayCategory> categories)
        {
            DisplayCategory[] deflectionCategories = new DisplayCategory[]
            {
               new DisplayCategory("Roof Truss Live Load Deflection", ++_categoryCounter),
               new DisplayCategory("Roof Truss Total Load Deflection", ++_categoryCounter)
            };

            //IMPORTANT: Do not change the code below, as this wiil affect the method CommonInstall.Initialize & DisplayUI.ROOFLimits and ROOFLLLimits
            //Live Load
            int deflectionTypeIndex = 0;
            foreach (DisplayCategory category in deflectionCategories)
            {
                // Evaluated again for each category, but it always returns the same result because
                // the design code does not change within the loop.
                var tpiCodeIsTpi2022OrLater = BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(_buildingCodeProperties.DesignCode);
                for (var ratioFlag = 0; ratioFlag < 10; ratioFlag++)
                {
                    if (ratioFlag == 9 && !tpiCodeIsTpi2022OrLater)
                    {
                        continue;
                    }
                    // Here the live-only rule for flag 9 is tested on deflectionTypeIndex instead
                    // of a separate category counter; it is 0 only for the first array entry.
                    if (deflectionTypeIndex != 0 && ratioFlag == 9 && tpiCodeIsTpi2022OrLater)
                    {
                        continue;
                    }
                    const string locale = "US";
                    var lRatioDef = MakeLOverRDisplayProperty(displaySettings, TrussApplicationType.Roof, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(lRatioDef);
                    var absDefDef = MakeAbsoluteDeflectionDisplayProperty(displaySettings, TrussApplicationType.Roof, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(absDefDef);
                }
                deflectionTypeIndex++;
            }

            // Categories are appended only after both are filled, in array order: live, then
            // total.
            foreach (DisplayCategory category in deflectionCategories)
            {
                categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the two wind roof deflection categories using deflection type indexes 2 and 3, so
        /// their properties are kept apart from the live and total roof indexes 0 and 1.
        /// </summary>
        protected void SetupROOFWindDeflectionLimits(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<DisplayCategory> categories)
        {
            DisplayCategory[] deflectionCategories = new DisplayCategory[]
            {
               new DisplayCategory("Roof Truss Wind Live Deflection", ++_categoryCounter),
               new DisplayCategory("Roof Truss Wind Total Deflection", ++_categoryCounter)
            };

            //IMPORTANT: Do not change the code below, as this wiil affect the method CommonInstall.Initialize & DisplayUI.ROOFLimits and ROOFLLLimits
            //Live Load
            for (int deflectionTypeIndex = 2; deflectionTypeIndex < 4; deflectionTypeIndex++)
            {
                // Shifts the index back into array range. For example, index 2 selects
                // deflectionCategories[0], "Roof Truss Wind Live Deflection", and index 3 selects
                // the total category.
                DisplayCategory category = deflectionCategories[deflectionTypeIndex - 2];
                // Only flags 0 to 8 are made here with no TPI code check, so flag 9 never appears
                // in the wind categories, for any design code.
                for (int ratioFlag = 0; ratioFlag < 9; ratioFlag++)
                {
                    const string locale = "US";
                    var lRatioDef = MakeLOverRDisplayProperty(displaySettings, TrussApplicationType.Roof, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(lRatioDef);
                    var absDefDef = MakeAbsoluteDeflectionDisplayProperty(displaySettings, TrussApplicationType.Roof, deflectionTypeIndex, ratioFlag, locale);
                    category.AddAndUpdateProperty(absDefDef);
                }
            }

            // Appended after filling, in wind live then wind total order, following the two roof
            // load categories if the caller ran that method first.
            foreach (DisplayCategory category in deflectionCategories)
            {
                categories.Add(category);
            }
        }
    }
}
