/*
 * Builds the snow-load section of a building-code property grid. SetUpSnow registers pseudo
 * properties on the display settings, each with a getter and setter over BuildingCodePropertiesNA,
 * plus visibility and read-only predicates, enum filters and converters, and adds each one to the
 * snow category. The private helpers below serve as those getters, setters and predicates, and
 * several of them cast the object to BuildingCodePropertiesIBC. The setters enforce rules that
 * span fields, scale the ground snow load for the IRC ground location and keep duplicated fields
 * in step. Visibility mostly depends on the snow-enabled flag, the building-code family and the
 * snow design code type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LormeNix.BuildingCode.NorthAmerica;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;

using LormeNix.Defaults;
using RoofSurface = LormeNix.Engineering.BuildingCode.ASCE.RoofSurface;
using ThermalFactor = LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor;
using LoadingStandardType = LormeNix.Defaults.LoadingStandardType;

using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;

using LormeNix.Engineering.BuildingCode.Display;

using LormeNix.Foundation.ResourceManagement;

using LormeNix.Foundation.Units;

using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// Holds only static members. SetUpSnow is the entry point, and every other method is either
    /// called by the lambdas it registers or not called in this class.
    /// </summary>
    internal class LoadSnowUtils
    {
        /// <summary>
        /// The four List&lt;Enum&gt; arguments feed display filters. The two lists
        /// availableThermalFactors and availableExposureCategories are also captured by the
        /// design-method setter and refilled when the design method changes. applicationType is
        /// captured by the R-value and ventilation visibility lambdas, so it stays fixed for as
        /// long as those registrations exist.
        /// </summary>
        public static void SetUpSnow(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings,
           BuildingCode.LoadingStandardType loadingStandard,
            List<Enum> availableSnowDesignMethods,
            List<Enum> availableThermalFactors,
            List<Enum> availableExposureCategories,
            List<Enum> excludedRoofExposureCategories,
            DisplayCategory categorySnow,
            TrussApplicationType applicationType = TrussApplicationType.Undefined)
        {
            // The getter wraps the bool in YesNo for display, and the setter unwraps it through
            // SetIsSnowLoad, which may refuse the change. This toggle has no BrowsableIf, so it is
            // always visible. Every other property registered below includes IsSnowLoadingEnabled
            // in its visibility test and is hidden while snow loading is off.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> ipsIsSnowLoadingEnabled = displaySettings.RegisterPseudoProperty<YesNo>("IsSnowLoad",
               c => new YesNo(c.ASCEProperties.IsSnowLoadingEnabled),
               (c, value) => SetIsSnowLoad(c, value.Value));

            ipsIsSnowLoadingEnabled.SetDisplayName("Consider Snow Load");
            ipsIsSnowLoadingEnabled.SetDescription("Consider Snow Load");

            categorySnow.AddAndUpdateProperty(ipsIsSnowLoadingEnabled);

            // The setter passes the same two list objects given to SetUpSnow, so the
            // thermal-factor filter attached later uses the list that SetSnowDesignMethod
            // refreshes.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LoadingStandardType> pslLoadingStandard = displaySettings.RegisterPseudoProperty<LoadingStandardType>("SnowLoadingStandard",
              c => c.ASCEProperties.SnowDesignCodeType,
              (c, value) => SetSnowDesignMethod(displaySettings, c, value, availableThermalFactors, availableExposureCategories));

            pslLoadingStandard.TypeConverter(typeof(EnumToDisplayTypeConverter<LoadingStandardType>));
            pslLoadingStandard.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, availableSnowDesignMethods));
            // The design method picker is shown only for IBC-family codes.
            pslLoadingStandard.BrowsableIf(loadingStandardValue =>
               BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(loadingStandardValue.BuildingCodeEng) &&
               loadingStandardValue.ASCEProperties.IsSnowLoadingEnabled);
            // DisableDesignMethod locks the picker for specific codes, for the full integrated
            // truss design method, and for codes that require a fixed snow design method.
            pslLoadingStandard.ReadOnlyIf(bcs => DisableDesignMethod(bcs));
            categorySnow.AddAndUpdateProperty(pslLoadingStandard);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SnowLoadLocation> pslSnowLoadLocation = displaySettings.RegisterPseudoProperty<SnowLoadLocation>("SnowLoadLocation",
               c => GetSnowLoadLocation(c),
               SetSnowLoadLocation);
            // The location is hidden for HUD codes and is shown for every other code, IBC or not.
            pslSnowLoadLocation.BrowsableIf(loadingStandardValue =>
               !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(loadingStandardValue.BuildingCodeEng) &&
               loadingStandardValue.ASCEProperties.IsSnowLoadingEnabled);

            // This compares enum values by their numeric order, so every loading standard declared
            // before ASCE710 removes IRCGround from the list. The check uses the loadingStandard
            // argument passed at setup, not the object's current standard, so it is decided once
            // at registration time.
            if (loadingStandard < BuildingCode.LoadingStandardType.ASCE710)
            {
                Enum[] filterIRCGroundFactor = { SnowLoadLocation.IRCGround };
                pslSnowLoadLocation.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, filterIRCGroundFactor));
            }

            pslSnowLoadLocation.TypeConverter(typeof(EnumToDisplayTypeConverter<SnowLoadLocation>));

            categorySnow.AddAndUpdateProperty(pslSnowLoadLocation);

            // GetGroundSnowLoad and SetGroundSnowLoad apply the IRC ground 0.7 scaling, so the
            // grid never shows the raw stored value when IRCGround is selected.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> ipsGroundSnowLoadUS = displaySettings.RegisterPseudoProperty<AreaLoad>("GroundSnowLoadUS",
               c => GetGroundSnowLoad(c),
               SetGroundSnowLoad);

            // Unlike most entries, this one has no code-family test, so HUD codes also show the
            // ground snow load.
            ipsGroundSnowLoadUS.BrowsableIf(loadingBcs =>
               loadingBcs.ASCEProperties.IsSnowLoadingEnabled);

            categorySnow.AddAndUpdateProperty(ipsGroundSnowLoadUS);

            // The getter casts with 'as', and the setter casts explicitly inside
            // SetSnowTerrainExposureCategory, so both expect the object to be a
            // BuildingCodePropertiesIBC.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SnowTerrainExposureCategory> pslExposureCategory = displaySettings.RegisterPseudoProperty<SnowTerrainExposureCategory>("SnowExposureCategory",
               c => (c as BuildingCodePropertiesIBC).LoadingOptions.SnowTerrainExposureCategory,
               SetSnowTerrainExposureCategory);

            // The terrain exposure category appears only for codes that are neither IBC nor HUD.
            // IBC codes use the roof exposure category registered next instead.
            pslExposureCategory.BrowsableIf(pslBcs =>
                !BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(pslBcs.BuildingCodeEng) &&
                !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(pslBcs.BuildingCodeEng) &&
                 pslBcs.ASCEProperties.IsSnowLoadingEnabled);

            // The filter uses the excludedRoofExposureCategories list, even though the property
            // holds SnowTerrainExposureCategory values.
            pslExposureCategory.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, excludedRoofExposureCategories));
            pslExposureCategory.TypeConverter(typeof(EnumToDisplayTypeConverter<SnowTerrainExposureCategory>));

            categorySnow.AddAndUpdateProperty(pslExposureCategory);

            // The setter goes through SetRoofExposureCategory so that ASCEProperties.RoofExposure
            // changes together with the LoadingOptions value.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofExposureCategory> pslWindRoofExposureCategory = displaySettings.RegisterPseudoProperty<RoofExposureCategory>("SnowRoofExposureCategory",
               c => (c as BuildingCodePropertiesIBC).LoadingOptions.RoofExposureCategory,
               (c, value) => SetRoofExposureCategory(c, value));

            pslWindRoofExposureCategory.BrowsableIf(pslWindRoofExposureCategoryBcs =>
               BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(pslWindRoofExposureCategoryBcs.BuildingCodeEng) &&
               pslWindRoofExposureCategoryBcs.ASCEProperties.IsSnowLoadingEnabled);

            pslWindRoofExposureCategory.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofExposureCategory>));
            categorySnow.AddAndUpdateProperty(pslWindRoofExposureCategory);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pslPseudoIsWindsweptArea = displaySettings.RegisterPseudoProperty("IsWindsweptArea",
               c => new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.WindsweptArea),
               (c, value) => (c as BuildingCodePropertiesIBC).LoadingOptions.WindsweptArea = value.Value);

            // The windswept option is shown only for IBC codes on ASCE710 or later, ordered by
            // enum value, and only when the roof is not sheltered. Choosing Sheltered therefore
            // hides it, but the stored WindsweptArea value is left as it was.
            pslPseudoIsWindsweptArea.BrowsableIf(pslPseudoIsWindsweptAreaBcs =>
               BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(pslPseudoIsWindsweptAreaBcs.BuildingCodeEng) &&
               pslPseudoIsWindsweptAreaBcs.ASCEProperties.IsSnowLoadingEnabled &&
               pslPseudoIsWindsweptAreaBcs.LoadingStandardProperties.LoadingStandard >= BuildingCode.LoadingStandardType.ASCE710 &&
               pslPseudoIsWindsweptAreaBcs.LoadingOptions.RoofExposureCategory != RoofExposureCategory.Sheltered);

            categorySnow.AddAndUpdateProperty(pslPseudoIsWindsweptArea);

            // The stored value is a double and is narrowed to float for display, within the bounds
            // 0.1 to 3. The setter rounds it and writes it to both places it is kept.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> pslWinterWindParameterW2 = displaySettings.RegisterPseudoProperty<DecimalQuantity>("WinterWindParameterW2",
               c => new DecimalQuantity((float)GetWinterWindParameterW2(c), 0.1f, 3f),
               (c, value) => SetWinterWindParameterW2(c, value.Value));

            // W2 is relevant only to the NBCC_2010 snow design type, regardless of the
            // building-code family.
            pslWinterWindParameterW2.BrowsableIf(pslWinterWindParameterW2Bcs =>
               pslWinterWindParameterW2Bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010 &&
               pslWinterWindParameterW2Bcs.ASCEProperties.IsSnowLoadingEnabled);

            pslWinterWindParameterW2.TypeConverter(typeof(DecimalQuantity));

            categorySnow.AddAndUpdateProperty(pslWinterWindParameterW2);

            // Ce is derived from three stored inputs: the roof exposure category cast to int,
            // ExposureCategoryEng and the windswept flag. It is displayed within the bounds 0 to
            // 1.5. The setter is null because the value is never edited directly; users change it
            // through the roof exposure and windswept properties.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> ipsSnowExposureFactor = displaySettings.RegisterPseudoProperty<DecimalQuantity>("SnowExposureFactor",
               c => new DecimalQuantity((float)ASCEProperties.GetCeFactor((int)(c as BuildingCodePropertiesIBC).LoadingOptions.RoofExposureCategory, (c as BuildingCodePropertiesIBC).ASCEProperties.ExposureCategoryEng, (c as BuildingCodePropertiesIBC).LoadingOptions.WindsweptArea), 0f, 1.5f, 1), null);

            // The negated '< ASCE710' means ASCE710 or later. This is the same gate as the
            // windswept option, minus the sheltered check.
            ipsSnowExposureFactor.BrowsableIf(pslBcs =>
                BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(pslBcs.BuildingCodeEng) && pslBcs.ASCEProperties.IsSnowLoadingEnabled && !(pslBcs.LoadingStandardProperties.LoadingStandard < BuildingCode.LoadingStandardType.ASCE710));

            // Read-only is set unconditionally because a null setter could not store an edit.
            ipsSnowExposureFactor.ReadOnly(true);
            categorySnow.AddAndUpdateProperty(ipsSnowExposureFactor);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofSurface> ipsSurfaceCondition = displaySettings.RegisterPseudoProperty<RoofSurface>("SurfaceCondition",
               c => c.ASCEProperties.RoofSurface,
               (c, value) => c.ASCEProperties.RoofSurface = value);
            // The surface condition matters only when pitch reduction is on, so turning
            // ReduceByPitch off hides it.
            ipsSurfaceCondition.BrowsableIf(ipsSurfaceConditionBcs =>
               BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(ipsSurfaceConditionBcs.BuildingCodeEng) &&
               ipsSurfaceConditionBcs.LoadingOptions.ReduceByPitch && ipsSurfaceConditionBcs.ASCEProperties.IsSnowLoadingEnabled);
            ipsSurfaceCondition.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofSurface>));

            categorySnow.AddAndUpdateProperty(ipsSurfaceCondition);

            // OverhangFactor and OverhangFactor2 both read and write the same EaveOverhangFactor
            // field. Their visibility tests use != and == on NBCC_2010, so at most one of them is
            // shown at a time. This one writes the field directly with no cross-check, within the
            // bounds 0 to float.MaxValue.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> ipsEaveOverhangFactor = displaySettings.RegisterPseudoProperty<DecimalQuantity>("OverhangFactor",
               c => new DecimalQuantity(c.ASCEProperties.EaveOverhangFactor, 0, float.MaxValue),
               (c, value) => c.ASCEProperties.EaveOverhangFactor = value.Value);

            ipsEaveOverhangFactor.BrowsableIf(ipsEaveOverhangFactorBcs =>
                !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(ipsEaveOverhangFactorBcs.BuildingCodeEng) &&
                ipsEaveOverhangFactorBcs.ASCEProperties.IsSnowLoadingEnabled &&
                ((ipsEaveOverhangFactorBcs.ASCEProperties.SnowDesignCodeType != LoadingStandardType.NBCC_2010)));

            // Under the full integrated truss design method, both overhang entries are locked,
            // which matches the lock on the design method picker.
            ipsEaveOverhangFactor.ReadOnlyIf(ipsEaveOverhangFactorBcs =>
                ipsEaveOverhangFactorBcs.LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign);

            categorySnow.AddAndUpdateProperty(ipsEaveOverhangFactor);

            // The NBCC_2010 variant has bounds 1 to 100 and routes through SetEaveOverhangFactor,
            // which enforces the rule linking overhang and Ct.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> ipsEaveOverhangFactor2 = displaySettings.RegisterPseudoProperty<DecimalQuantity>("OverhangFactor2",
               c => new DecimalQuantity(c.ASCEProperties.EaveOverhangFactor, 1, 100),
               (c, value) => SetEaveOverhangFactor(c, value.Value));

            ipsEaveOverhangFactor2.BrowsableIf(
               ipsEaveOverhangFactorBcs2 => !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(ipsEaveOverhangFactorBcs2.BuildingCodeEng) &&
                ipsEaveOverhangFactorBcs2.ASCEProperties.IsSnowLoadingEnabled && (ipsEaveOverhangFactorBcs2.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010));

            ipsEaveOverhangFactor2.ReadOnlyIf(ipsEaveOverhangFactorBcs2 =>
                ipsEaveOverhangFactorBcs2.LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign);
            categorySnow.AddAndUpdateProperty(ipsEaveOverhangFactor2);

            // ThermalFactor (enum) and ThermalCtFactor (number) are paired the same way as the two
            // overhang entries. Both require ShowThermalFactor, and NBCC_2010 selects the numeric
            // Ct form in place of the enum.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ThermalFactor> pslThermalFactor = displaySettings.RegisterPseudoProperty<ThermalFactor>("ThermalFactor",
               c => c.ASCEProperties.ThermalFactor,
               (c, value) => SetThermalFactor(c, value));

            pslThermalFactor.BrowsableIf(pslThermalFactorBcs =>
               ShowThermalFactor(pslThermalFactorBcs) &&
               pslThermalFactorBcs.ASCEProperties.IsSnowLoadingEnabled &&
               (pslThermalFactorBcs.ASCEProperties.SnowDesignCodeType != LoadingStandardType.NBCC_2010));

            // availableThermalFactors is the list SetSnowDesignMethod refills, so the filter
            // follows the design method the user picks.
            pslThermalFactor.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, availableThermalFactors));
            pslThermalFactor.TypeConverter(typeof(EnumToDisplayTypeConverter<ThermalFactor>));
            categorySnow.AddAndUpdateProperty(pslThermalFactor);

            // Ct is bounded between 0.85 and 1.3. Its setter rejects values at or below 1.1 under
            // NBCC_2010 unless the overhang factor is already at least 2.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> ipsThermalCtFactor =
               displaySettings.RegisterPseudoProperty<DecimalQuantity>("ThermalCtFactor",
               c => new DecimalQuantity(c.ASCEProperties.ThermalCtFactorValue, 0.85f, 1.3f),
               (c, value) => SetThermalCtFactorValue(c, value.Value));

            ipsThermalCtFactor.BrowsableIf(ipsThermalCtFactorBcs =>
               ShowThermalFactor(ipsThermalCtFactorBcs) &&
               ipsThermalCtFactorBcs.ASCEProperties.IsSnowLoadingEnabled &&
               (ipsThermalCtFactorBcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010));

            categorySnow.AddAndUpdateProperty(ipsThermalCtFactor);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> pslRValue = displaySettings.RegisterPseudoProperty<DecimalQuantity>("RoofRValue",
               c => new DecimalQuantity(c.ASCEProperties.RoofRValue,
               0,
               float.MaxValue),
               (c, value) => c.ASCEProperties.RoofRValue = value.Value);

            // The 'is ... or ... or' pattern binds tighter than &&, so this reads as: the type is
            // one of the three OBC types, snow is enabled, and no truss application type was given
            // at setup.
            pslRValue.BrowsableIf(pslRValueBcs =>
               pslRValueBcs.ASCEProperties.SnowDesignCodeType is LoadingStandardType.OBC_1997_ruling or LoadingStandardType.OBC_2006 or LoadingStandardType.OBC_2012 &&
               pslRValueBcs.ASCEProperties.IsSnowLoadingEnabled && applicationType == TrussApplicationType.Undefined);

            categorySnow.AddAndUpdateProperty(pslRValue);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofVentilation> pslVentilation = displaySettings.RegisterPseudoProperty<RoofVentilation>("RoofVentilation",
               c => c.ASCEProperties.RoofVentilation,
               (c, value) => c.ASCEProperties.RoofVentilation = value);

            // This uses enum ordering: every design type declared before NBCC_2010 shows
            // ventilation, as long as no application type was supplied.
            pslVentilation.BrowsableIf(pslVentilationBcs => pslVentilationBcs.ASCEProperties.SnowDesignCodeType < LoadingStandardType.NBCC_2010 &&
                pslVentilationBcs.ASCEProperties.IsSnowLoadingEnabled && (applicationType == TrussApplicationType.Undefined));

            pslVentilation.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofVentilation>));
            categorySnow.AddAndUpdateProperty(pslVentilation);

            // Lu is stored as a number in LoadingOptions and shown as a Distance with a lower
            // bound of 240. The displayed unit comes from the Units call below.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> ciaBuildingLu = displaySettings.RegisterPseudoProperty<Distance>("BuildingLu",
               c => new Distance((float)(c as BuildingCodePropertiesIBC).LoadingOptions.SnowTransverseLu, 240f, float.MaxValue),
               (c, value) => (c as BuildingCodePropertiesIBC).LoadingOptions.SnowTransverseLu = value.Value);

            ciaBuildingLu.Units(MeasurementType.Length, "Tiny");

            // Lu applies to the three OBC types and NBCC_2010, which are the same types that gate
            // the R-value plus NBCC_2010.
            ciaBuildingLu.BrowsableIf(ciaBuildingLuBcs =>
                  (ciaBuildingLuBcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_1997_ruling ||
                  ciaBuildingLuBcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_2006 ||
                  ciaBuildingLuBcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_2012 ||
                  ciaBuildingLuBcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010) &&
                ciaBuildingLuBcs.ASCEProperties.IsSnowLoadingEnabled);

            ciaBuildingLu.TypeConverter(typeof(DistanceConverter));
            categorySnow.AddAndUpdateProperty(ciaBuildingLu);

             PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pslReduceByPitch = displaySettings.RegisterPseudoProperty<YesNo>("ReduceByPitch",
               c => new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.ReduceByPitch),
               (c, value) => (c as BuildingCodePropertiesIBC).LoadingOptions.ReduceByPitch = value.Value);

            // Pitch reduction is offered for every non-HUD code. Its value in turn controls
            // whether surface condition and thermal factor are shown.
            pslReduceByPitch.BrowsableIf(pslReduceByPitchBcs =>
               !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(pslReduceByPitchBcs.BuildingCodeEng) &&
                pslReduceByPitchBcs.ASCEProperties.IsSnowLoadingEnabled);

            categorySnow.AddAndUpdateProperty(pslReduceByPitch);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pslUseUnbalancedSnowMethod = displaySettings.RegisterPseudoProperty<YesNo>("UseUnbalancedSnowMethod",
               c => new YesNo((c as BuildingCodePropertiesIBC).LoadingOptions.UseUnbalanceSnowMethod),
               (c, value) => (c as BuildingCodePropertiesIBC).LoadingOptions.UseUnbalanceSnowMethod = value.Value);

            // The Yes/No switch is shown only when the INI data lists at least one unbalanced snow
            // method for the current code.
            pslUseUnbalancedSnowMethod.BrowsableIf(pslUseUnbalancedSnowMethodBcs =>
               ShowUnbalancedSnowMethod(pslUseUnbalancedSnowMethodBcs) &&
               pslUseUnbalancedSnowMethodBcs.ASCEProperties.IsSnowLoadingEnabled);

            categorySnow.AddAndUpdateProperty(pslUseUnbalancedSnowMethod);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, UnbalancedSnowLoadMethod> pslUnbalancedSnowMethod = displaySettings.RegisterPseudoProperty<UnbalancedSnowLoadMethod>("UnbalancedSnowLoadMethod",
               c => (c as BuildingCodePropertiesIBC).LoadingOptions.UnbalanceSnow,
               (c, value) => (c as BuildingCodePropertiesIBC).LoadingOptions.UnbalanceSnow = value);

            // The method picker only checks for a non-HUD code, so it can be visible even when the
            // Yes/No switch above is hidden or set to No.
            pslUnbalancedSnowMethod.BrowsableIf(pslBcs => !BuildingCodeSettingsUtilsNA.IsHudBuildingCode(pslBcs.BuildingCodeEng) &&
                pslBcs.ASCEProperties.IsSnowLoadingEnabled);

            pslUnbalancedSnowMethod.TypeConverter(typeof(EnumToDisplayTypeConverter<UnbalancedSnowLoadMethod>));
            categorySnow.AddAndUpdateProperty(pslUnbalancedSnowMethod);
        }

        /// <summary>
        /// Returns true when the design method must not be edited. The nested else-if chain is a
        /// plain OR: each branch only sets true, so the order of the checks does not change the
        /// result, and false is returned only when every test fails.
        /// </summary>
        private static bool DisableDesignMethod(BuildingCodePropertiesNA bcs)
        {
            bool disable = false;           

            Defaults.BuildingCode code = bcs.BuildingCodeEng;

            // These codes lock the design method by name alone. A code not listed here can still
            // be locked by the truss design method or by the 05/10/16/22 requirement checks.
            if (code is Defaults.BuildingCode.BCBC_2018_ADP2 or
                Defaults.BuildingCode.NC_2012 or
                Defaults.BuildingCode.NC_2012_OBC_ADP1 or
                Defaults.BuildingCode.FLB2014_NC_2012_ADP2 or
                Defaults.BuildingCode.FLB2014_NC_2012_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2020_NC_2012_ADP2 or
                Defaults.BuildingCode.FLB2020_NC_2012_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2023_NC_2020_ADP2 or
                Defaults.BuildingCode.FLB2023_NC_2020_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2026_NC_2023_ADP2 or
                Defaults.BuildingCode.FLB2026_NC_2023_OBC_PS1_ADP2 or
                Defaults.BuildingCode.IBC_2012_OBC_ADP1 or
                Defaults.BuildingCode.FLB2014_HVHZ_2012_ADP2 or
                Defaults.BuildingCode.FLB2014_HVHZ_2012_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2020_HVHZ_2012_ADP2 or
                Defaults.BuildingCode.FLB2020_HVHZ_2012_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2023_HVHZ_2020_ADP2 or
                Defaults.BuildingCode.FLB2023_HVHZ_2020_OBC_PS1_ADP2 or
                Defaults.BuildingCode.FLB2026_HVHZ_2023_ADP2 or
                Defaults.BuildingCode.FLB2026_HVHZ_2023_OBC_PS1_ADP2)
            {
                disable = true;
            }
            else if (bcs.LoadingOptions.LoadDistributionDesignMethod == LoadDistributionDesignMethodsEnum.FullIntegratedTrussDesign)
            {
                disable = true;
            }
            else
            {
                // Each IsNNSnowDesignMethodRequired call reports a code that requires one specific
                // snow design method, and any single match locks the picker.
                if (LoadingUtilsNA.Is05SnowDesignMethodRequired(code))
                {
                    disable = true;
                }
                else
                {
                    if (LoadingUtilsNA.Is10SnowDesignMethodRequired(code))
                    {
                        disable = true;
                    }
                    else
                    {
                        if (LoadingUtilsNA.Is16SnowDesignMethodRequired(code))
                        {
                            disable = true;
                        }
                        else
                        {
                            if (LoadingUtilsNA.Is22SnowDesignMethodRequired(code))
                            {
                                disable = true;
                            }
                        }
                    }
                }
            }

            return disable;
        }
              
        /// <summary>
        /// Used by both thermal entries. Only IBC-family codes can return true, through pitch
        /// reduction, the GroundSnow option, or one of the listed design types. SetUpSnow then
        /// separates the enum form from the Ct form using NBCC_2010.
        /// </summary>
        private static bool ShowThermalFactor(BuildingCodePropertiesNA bcs)
        {
            bool value = false;
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(bcs.BuildingCodeEng))
            {
                if (bcs.LoadingOptions.ReduceByPitch)
                {
                    value = true;
                }
                else if (bcs.LoadingOptions.GroundSnow ||
                    bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_02 ||
                    bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_1997_ruling ||
                    bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_2006 ||
                    bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.OBC_2012 ||
                    bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010)
                {
                    value = true;
                }
            }

            return value;
        }

        /// <summary>
        /// An empty array from the INI lookup hides the Yes/No switch. Any non-empty array shows
        /// it.
        /// </summary>
        private static bool ShowUnbalancedSnowMethod(BuildingCodePropertiesNA bcs)
        {
            return LoadingIniUtilsNA.GetAvailableUnbalancedSnowMethods(bcs.BuildingCodeEng).Length > 0;
        }

        private static void SetIsSnowLoad(BuildingCodePropertiesNA bcs, bool value)
        {
            // An explicit cast, so an object that is not a BuildingCodePropertiesIBC throws
            // InvalidCastException before any state changes.
            BuildingCodePropertiesIBC bcsNA = (BuildingCodePropertiesIBC)bcs;

            // When construction loading is off, a request to turn snow loading off sets it back on
            // and the exception rejects the edit. The requested value is not applied, so the toggle
            // cannot be turned off in that state.
            if (!value && !bcsNA.ASCEProperties.IsConstructionLoadingEnabled)
            {
                bcsNA.ASCEProperties.IsSnowLoadingEnabled = true;
                throw new Exception(Strings.Text(BuildingCodeStrings.RoofTopChordLiveErrorMessage));
            }

            // Reached for every enable request, and for a disable request only when construction
            // loading is on.
            bcsNA.ASCEProperties.IsSnowLoadingEnabled = value;

            // The live load is read after the flag changes, so the check below sees the top-chord
            // live load for the new snow setting.
            float liveLoad = LoadingUtilsNA.GetTopChordLiveLoad(bcs);

            // This is only a warning: the new snow setting has already been stored and stays in
            // place after the message box closes.
            if (bcsNA.ASCEProperties.IsRainLoadingEnabled && liveLoad < bcsNA.ASCEProperties.RainLoadRoof)
            {
                MessageBox.Show(GlobalResources.GetString("RainLoad_RoofLoadInputWarning"), "SE", MessageBoxButtons.OK);
            }
        }

        private static void SetSnowDesignMethod(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, BuildingCodePropertiesNA bcs, LoadingStandardType value, List<Enum> availableThermalFactors, List<Enum> availableExposureCategories)
        {
            bcs.ASCEProperties.SnowDesignCodeType = value;
            // The stored exposure category and thermal factor are corrected before the lists are
            // rebuilt, so the current values fit the new design type.
            LoadingUtilsNA.UpdateWindExposureCategoryToValidValue(bcs);
            LoadingUtilsNA.UpdateThermalFactorToValidValue(bcs);
            // The two lists are the objects captured by SetUpSnow, and refilling them changes
            // which options its filters use.
            BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableExposureCategories, LoadingIniUtilsNA.GetAvailableWindExposureCategoriesEx(bcs));
            BuildingCodeSettingsUtilsNA.ConvertToEnumList(availableThermalFactors, LoadingIniUtilsNA.GetAvailableThermalFactors(bcs.BuildingCodeEng, bcs.ASCEProperties.SnowDesignCodeType));
        }

        /// <summary>
        /// Under NBCC_2010, an overhang below 2 is rejected while Ct is at or below 1.1. For
        /// example, with Ct = 1.0, entering 1.5 throws and entering 2.0 is stored. With Ct = 1.2,
        /// any value is stored. The throw happens before the assignment, so the old value stays.
        /// </summary>
        private static void SetEaveOverhangFactor(BuildingCodePropertiesNA bcs, float value)
        {
            if (bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010)
            {
                if ((bcs.ASCEProperties.ThermalCtFactorValue <= 1.1f) && (value < 2.0f))
                {
                    throw new ArgumentOutOfRangeException("Overhang snow factor has to be greater than or equal to 2 if Thermal CT factor is less than or equal to 1.1.");
                }
            }

            bcs.ASCEProperties.EaveOverhangFactor = value;
        }

        /// <summary>
        /// This is the mirror of SetEaveOverhangFactor. For example, with overhang 1.5 under
        /// NBCC_2010, entering Ct 1.05 throws and entering 1.2 is stored. Other design types skip
        /// the check.
        /// </summary>
        private static void SetThermalCtFactorValue(BuildingCodePropertiesNA bcs, float value)
        {
            if ((bcs.ASCEProperties.SnowDesignCodeType == LoadingStandardType.NBCC_2010) && (value <= 1.1f))
            {
                if (bcs.ASCEProperties.EaveOverhangFactor < 2)
                {
                    throw new ArgumentOutOfRangeException("Overhang snow factor has to be greater than or equal to 2 for Thermal CT factor to be less than or equal to 1.1.");
                }
            }

            bcs.ASCEProperties.ThermalCtFactorValue = value;
        }

        /// <summary>
        /// For the IRCGround location, the display shows 0.7 of the stored value. For example, 50
        /// is stored and 35 is shown. The setter divides by 0.7, so the displayed value round-trips
        /// back to the stored one.
        /// </summary>
        private static AreaLoad GetGroundSnowLoad(BuildingCodePropertiesNA bcs)
        {
            float load = bcs.ASCEProperties.GroundSnowLoad;
            
            if (bcs.LoadingOptions.SnowLoadLocation == SnowLoadLocation.IRCGround)
            {
                load = load * 0.7f;
            }

            return new AreaLoad(load, 0f, float.MaxValue);
        }

        /// <summary>
        /// The entered value is divided by 0.7 for IRCGround before being stored. For example,
        /// entering 35 stores 50. The rain comparison below uses the entered value, not the scaled
        /// one.
        /// </summary>
        private static void SetGroundSnowLoad(BuildingCodePropertiesNA bcs, AreaLoad value)
        {          
            // The live load is computed from the current state, before any new ground snow load is
            // stored.
            float liveLoad = LoadingUtilsNA.GetTopChordLiveLoad(bcs);

            float groundSnowLoad = value.Value;
            
            if (bcs.LoadingOptions.SnowLoadLocation == SnowLoadLocation.IRCGround)
            {
                groundSnowLoad = groundSnowLoad / 0.7f;
            }

            if (bcs.ASCEProperties.IsRainLoadingEnabled && liveLoad < bcs.ASCEProperties.RainLoadRoof)
            {
                // With rain loading on and live load below the roof rain load, an entry below the
                // rain load shows a warning and returns without storing, so the previous ground
                // snow load remains.
                if (value.Value < bcs.ASCEProperties.RainLoadRoof)
                {
                    MessageBox.Show(GlobalResources.GetString("RainLoad_GroundSnowLoadInputWarning"), "SE", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    bcs.ASCEProperties.GroundSnowLoad = groundSnowLoad;
                }
            }
            else
            {
                bcs.ASCEProperties.GroundSnowLoad = groundSnowLoad;
            }
        }

        /// <summary>
        /// Also mirrors the choice into ASCEProperties.RoofExposure. Any value outside the three
        /// handled cases updates only LoadingOptions and leaves RoofExposure as it was.
        /// </summary>
        private static void SetRoofExposureCategory(BuildingCodePropertiesNA bcs, RoofExposureCategory value)
        {
            BuildingCodePropertiesIBC bcsIbc = (BuildingCodePropertiesIBC)bcs;
            bcsIbc.LoadingOptions.RoofExposureCategory = value;
            switch (value)
            {
                case RoofExposureCategory.FullyExposed:
                    bcsIbc.ASCEProperties.RoofExposure = RoofExposure.ASCE_Full;
                    break;
                case RoofExposureCategory.PartiallyExposed:
                    bcsIbc.ASCEProperties.RoofExposure = RoofExposure.ASCE_Partial;
                    break;
                case RoofExposureCategory.Sheltered:
                    bcsIbc.ASCEProperties.RoofExposure = RoofExposure.ASCE_Sheltered;
                    break;
                default:
                    break;
            }
        }

        private static void SetSnowTerrainExposureCategory(BuildingCodePropertiesNA bcs, SnowTerrainExposureCategory value)
        {
            BuildingCodePropertiesIBC bcsIbc = (BuildingCodePropertiesIBC)bcs;
            bcsIbc.LoadingOptions.SnowTerrainExposureCategory = value;
        }

        private static  SnowLoadLocation GetSnowLoadLocation(BuildingCodePropertiesNA bcs)
        {
            BuildingCodePropertiesIBC bcsIbc = (BuildingCodePropertiesIBC)bcs;

            return bcsIbc.LoadingOptions.SnowLoadLocation;
        }

        /// <summary>
        /// Only the location changes here. The stored ground snow load is not rescaled, so
        /// switching to IRCGround changes the displayed ground load, for example from 50 to 35.
        /// </summary>
        private static void SetSnowLoadLocation(BuildingCodePropertiesNA bcs, SnowLoadLocation snowLoadLocation)
        {
            BuildingCodePropertiesIBC bcsIbc = (BuildingCodePropertiesIBC)bcs;

            bcsIbc.LoadingOptions.SnowLoadLocation = snowLoadLocation;
        }

        private static void ValidateOverhangFactor(object sender, PropertyValidationEventArgs<DecimalQuantity> e)
        {
            if (e.Value.Value < 1.0f)
            {
                throw new ArgumentOutOfRangeException("Overhang snow factor cannot be less than 1");
            }
        }

        private static void SetThermalFactor(BuildingCodePropertiesNA bcs, ThermalFactor value)
        {
            bcs.ASCEProperties.ThermalFactor = value;
        }

        /// <summary>
        /// Returns the LoadingOptions copy of W2. The ASCEProperties copy is written by the setter
        /// but is not read here.
        /// </summary>
        private static double GetWinterWindParameterW2(BuildingCodePropertiesNA bcs)
        {
            BuildingCodePropertiesIBC bcsTx = (BuildingCodePropertiesIBC)bcs;

            return bcsTx.LoadingOptions.WinterWindParameterW2;
        }

        /// <summary>
        /// Math.Round uses banker's rounding by default, and the value is kept to two decimals. For
        /// example, 1.2345 becomes 1.23, which is then written to both copies so they agree.
        /// </summary>
        private static void SetWinterWindParameterW2(BuildingCodePropertiesNA bcs, double value)
        {
            double wp = Math.Round(value, 2);

            BuildingCodePropertiesIBC bcsIbc = (BuildingCodePropertiesIBC)bcs;
            bcsIbc.LoadingOptions.WinterWindParameterW2 = wp;
            bcsIbc.ASCEProperties.WinterWindParameterW2 = wp;
        }
    }
}
