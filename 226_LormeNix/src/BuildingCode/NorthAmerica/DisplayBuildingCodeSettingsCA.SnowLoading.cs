/*
 * Builds the "Loading - Snow" category of the Canadian building-code settings display. Each entry
 * is a pseudo-property registered on the display settings, with a getter and setter lambda pair
 * that go through MappingHelperGet or MappingHelperSet to reach the NBCC loading-standard object
 * held in LoadingStandardProperties. ReadOnlyIf and BrowsableIf conditions are lambdas over that
 * same object, so whether an entry can be seen or edited depends on current values such as
 * ImportanceLevel, IsLocationDefined and AllowGSLFactorLC1Edit. Several settings are registered
 * twice under different names, a plain one and a "Part4" one, both bound to the same field but
 * with opposite ImportanceLevel visibility tests. The method takes the next value of the shared
 * _categoryCounter as the category's number and returns the filled category.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using System;
using System.ComponentModel;

namespace LormeNix.BuildingCode.NorthAmerica
{

    public partial class DisplayBuildingCodeSettingsCA: DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Overrides the base snow-loading setup. Every pseudo-property below follows one sequence:
        /// register it with a getter and setter, attach any read-only, browsable or type-converter
        /// rules, then pass it to AddAndUpdateProperty. Each getter builds a display value from an
        /// LoadingStandardPropertiesNBCC instance. Each setter unwraps the display value and writes
        /// it back to that instance.
        /// </summary>
        protected override DisplayCategory SetupSnowLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // Keeps a named reference to this instance so the lambdas below can read IsJobLevel
            // and call the instance helper methods when the conditions are evaluated.
            DisplayBuildingCodeSettingsCA displayBuildingCodeSettingsCA = this;
            // The pre-increment stores the new counter value in the field before the category
            // receives it. Each call to this method therefore advances _categoryCounter by one and
            // gives this category the advanced number.
            DisplayCategory displayCategory = new DisplayCategory("Loading - Snow", ++displayBuildingCodeSettingsCA._categoryCounter);
            // Plain bool entry bound to ConsiderUnbalancedSnow. False is the third argument given
            // to the getter helper. There are no read-only or visibility rules, so nothing in this
            // method restricts it.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> pseudoPropertyDisplaySettingA = displaySettings.RegisterPseudoProperty<bool>("CheckUnbalancedSnowLoad", (Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ConsiderUnbalancedSnow), false)), (Action<BuildingCodePropertiesNA, bool>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, bool>)((d, v) => d.ConsiderUnbalancedSnow = v), value)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyDisplaySettingA);
            // The getter wraps GroundSnowLoad together with the lower and upper bounds from
            // GetMinMaxGroundSnowLoad, index 0 and index 1, into an AreaLoad, casting each to
            // float. The setter writes back only the Value of the edited AreaLoad, so the bounds
            // travel one way, out to the display. An all-zero AreaLoad is the default value passed
            // to the helper.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyB = displaySettings.RegisterPseudoProperty<AreaLoad>("GroundSnowLoad", (Func<BuildingCodePropertiesNA, AreaLoad>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<AreaLoad, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, AreaLoad>)(d => new AreaLoad((float)d.GroundSnowLoad, (float)d.GetMinMaxGroundSnowLoad[0], (float)d.GetMinMaxGroundSnowLoad[1])), new AreaLoad(0.0f, 0.0f, 0.0f))), (Action<BuildingCodePropertiesNA, AreaLoad>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<AreaLoad, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, AreaLoad>)((d, v) => d.GroundSnowLoad = ((DisplayPropertiesTypeBase)v).Value), value)));
            // When IsLocationDefined is true the ground snow load cannot be edited here. True, not
            // false, is the default passed to this helper.
            pseudoPropertyB.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.IsLocationDefined), true)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyB);
            // Same shape as the ground snow load entry, using RainLoad and the bounds from
            // GetMinMaxRainLoad. RainLoad is passed without the float cast that GroundSnowLoad
            // gets.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyC = displaySettings.RegisterPseudoProperty<AreaLoad>("RainLoad", (Func<BuildingCodePropertiesNA, AreaLoad>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<AreaLoad, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, AreaLoad>)(d => new AreaLoad(d.RainLoad, (float)d.GetMinMaxRainLoad[0], (float)d.GetMinMaxRainLoad[1])), new AreaLoad(0.0f, 0.0f, 0.0f))), (Action<BuildingCodePropertiesNA, AreaLoad>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<AreaLoad, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, AreaLoad>)((d, v) => d.RainLoad = ((DisplayPropertiesTypeBase)v).Value), value)));
            // Locked by the same IsLocationDefined rule as the ground snow load, with the same
            // default of true.
            pseudoPropertyC.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.IsLocationDefined), true)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyC);
            // The display range is fixed at 0 to 999. The setter enforces a floor: a value below
            // AllowedMinGroundSnowLoadFactor is replaced by that minimum. For example, with a
            // minimum of 0.5, entering 0.3 stores 0.5 and entering 0.8 stores 0.8. The comparison
            // widens both sides to double after the float cast.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> pseudoPropertyD = displaySettings.RegisterPseudoProperty<DecimalQuantity>("GroundSnowLoadFactor", (Func<BuildingCodePropertiesNA, DecimalQuantity>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<DecimalQuantity, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, DecimalQuantity>)(d => new DecimalQuantity(d.GroundSnowLoadFactor, 0.0f, 999f)), new DecimalQuantity(0.0f))), (Action<BuildingCodePropertiesNA, DecimalQuantity>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<DecimalQuantity, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, DecimalQuantity>)((d, v) => d.GroundSnowLoadFactor = (double)(float)((DisplayPropertiesTypeBase)v).Value >= (double)d.AllowedMinGroundSnowLoadFactor ? (float)((DisplayPropertiesTypeBase)v).Value : d.AllowedMinGroundSnowLoadFactor), value)));
            // Editable only while AllowGSLFactorLC1Edit is true, and that flag is exposed as the
            // ChangeGSLFactorLC1 entry registered next. The predicate reads the flag's current
            // value, so registering this entry before its switch does no harm.
            pseudoPropertyD.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => !d.AllowGSLFactorLC1Edit), false)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyD);
            // Switch for the factor entry above. Setting it to Yes writes AllowGSLFactorLC1Edit =
            // true, which makes the ReadOnlyIf test on GroundSnowLoadFactor evaluate to false.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyE = displaySettings.RegisterPseudoProperty<YesNo>("ChangeGSLFactorLC1", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.AllowGSLFactorLC1Edit)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.AllowGSLFactorLC1Edit = v.Value), value)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyE);
            // First of a pair of entries bound to SlopeReduction. This one has no read-only rule.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyF = displaySettings.RegisterPseudoProperty<YesNo>("ApplySlopeReductionFactors", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.SlopeReduction)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.SlopeReduction = v.Value), value)));
            // Shown only for non-Residential importance levels. Its partner below tests the
            // opposite condition, so for a given NBCC object only one of the two passes its
            // visibility test.
            pseudoPropertyF.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel != NBCCImportanceCategory.Residential), false)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyF);
            // Second binding of SlopeReduction under the "Part4" name. Both entries read and write
            // the same field, so a change through either one is seen by the other.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyG = displaySettings.RegisterPseudoProperty<YesNo>("ApplySlopeReductionFactorsPart4", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.SlopeReduction)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.SlopeReduction = v.Value), value)));
            // Shown only for Residential importance, which is the reverse of the test on
            // ApplySlopeReductionFactors.
            pseudoPropertyG.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            // The lock applies outside job level when the level is Residential. This entry is only
            // browsable under Residential, so whenever it is visible outside job level it is
            // read-only, and at job level it is editable.
            pseudoPropertyG.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => !displayBuildingCodeSettingsCA.IsJobLevel && d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyG);
            // Roof surface enum entry. RoofSurfaceType.Other is the default passed to the getter
            // helper. It shares RoofSurface with IsSlipperyRoofPart4.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofSurfaceType> pseudoPropertyDisplaySettingH = displaySettings.RegisterPseudoProperty<RoofSurfaceType>("IsSlipperyRoof", (Func<BuildingCodePropertiesNA, RoofSurfaceType>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<RoofSurfaceType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, RoofSurfaceType>)(d => d.RoofSurface), RoofSurfaceType.Other)), (Action<BuildingCodePropertiesNA, RoofSurfaceType>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<RoofSurfaceType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, RoofSurfaceType>)((d, v) => d.RoofSurface = v), value)));
            // Same non-Residential visibility rule as ApplySlopeReductionFactors.
            pseudoPropertyDisplaySettingH.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel != NBCCImportanceCategory.Residential), false)));
            // EnumToDisplayTypeConverter controls how the RoofSurfaceType values are converted for
            // display in this entry.
            pseudoPropertyDisplaySettingH.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofSurfaceType>));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyDisplaySettingH);
            // The setter converts the YesNo with an explicit (bool) cast. The other YesNo setters
            // in this method read v.Value instead.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyI = displaySettings.RegisterPseudoProperty<YesNo>("CsForFarmApplications", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.CsForFarmApplications)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.CsForFarmApplications = (bool)v), value)));
            // The read-only and visibility rules for this entry come from
            // IsCsForFarmApplicationsReadOnly and ShowCsForFarmApplications on this class. Both
            // receive the whole BuildingCodePropertiesNA rather than the NBCC sub-object.
            pseudoPropertyI.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.IsCsForFarmApplicationsReadOnly(c)));
            pseudoPropertyI.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.ShowCsForFarmApplications(c)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyI);
            // "Part4" twin of IsSlipperyRoof, bound to the same RoofSurface field with the same
            // default of Other.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofSurfaceType> pseudoPropertyDisplaySettingJ = displaySettings.RegisterPseudoProperty<RoofSurfaceType>("IsSlipperyRoofPart4", (Func<BuildingCodePropertiesNA, RoofSurfaceType>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<RoofSurfaceType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, RoofSurfaceType>)(d => d.RoofSurface), RoofSurfaceType.Other)), (Action<BuildingCodePropertiesNA, RoofSurfaceType>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<RoofSurfaceType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, RoofSurfaceType>)((d, v) => d.RoofSurface = v), value)));
            // Same lock as ApplySlopeReductionFactorsPart4: read-only outside job level whenever
            // Residential applies.
            pseudoPropertyDisplaySettingJ.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => !displayBuildingCodeSettingsCA.IsJobLevel && d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            pseudoPropertyDisplaySettingJ.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            pseudoPropertyDisplaySettingJ.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofSurfaceType>));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyDisplaySettingJ);
            // Roof exposure enum entry. RoofExposureType.No is the default passed to the getter
            // helper. It shares RoofExposure with IsExposedtoWindPart4.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofExposureType> pseudoPropertyDisplaySettingK = displaySettings.RegisterPseudoProperty<RoofExposureType>("IsExposedtoWind", (Func<BuildingCodePropertiesNA, RoofExposureType>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<RoofExposureType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, RoofExposureType>)(d => d.RoofExposure), RoofExposureType.No)), (Action<BuildingCodePropertiesNA, RoofExposureType>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<RoofExposureType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, RoofExposureType>)((d, v) => d.RoofExposure = v), value)));
            pseudoPropertyDisplaySettingK.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofExposureType>));
            pseudoPropertyDisplaySettingK.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel != NBCCImportanceCategory.Residential), false)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyDisplaySettingK);
            // "Part4" twin of IsExposedtoWind. It follows the Residential-only visibility and
            // non-job-level lock used by the other Part4 entries.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofExposureType> pseudoPropertyDisplaySettingL = displaySettings.RegisterPseudoProperty<RoofExposureType>("IsExposedtoWindPart4", (Func<BuildingCodePropertiesNA, RoofExposureType>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<RoofExposureType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, RoofExposureType>)(d => d.RoofExposure), RoofExposureType.No)), (Action<BuildingCodePropertiesNA, RoofExposureType>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<RoofExposureType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, RoofExposureType>)((d, v) => d.RoofExposure = v), value)));
            // Read-only outside job level for Residential importance, which is the same condition
            // under which this entry is browsable.
            pseudoPropertyDisplaySettingL.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => !displayBuildingCodeSettingsCA.IsJobLevel && d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            pseudoPropertyDisplaySettingL.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofExposureType>));
            pseudoPropertyDisplaySettingL.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, bool>)(d => d.ImportanceLevel == NBCCImportanceCategory.Residential), false)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyDisplaySettingL);
            // Bound to GeneratePartialSnowLoadcases. Its visibility comes from ShowSnowPartial,
            // and no read-only rule is attached.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyM = displaySettings.RegisterPseudoProperty<YesNo>("IsGeneratePartialSnow", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.GeneratePartialSnowLoadcases)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.GeneratePartialSnowLoadcases = v.Value), value)));
            // Unlike the other pairs, visibility here comes from instance methods instead of an
            // inline ImportanceLevel test. Whether ShowSnowPartial and ShowSnowPartialPart4
            // exclude each other depends on those methods.
            pseudoPropertyM.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.ShowSnowPartial(c)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyM);
            // Second binding of GeneratePartialSnowLoadcases, sharing the field with
            // IsGeneratePartialSnow.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyN = displaySettings.RegisterPseudoProperty<YesNo>("IsGeneratePartialSnowPart4", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.GeneratePartialSnowLoadcases)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.GeneratePartialSnowLoadcases = v.Value), value)));
            // Uses the same predicate as its BrowsableIf, combined with the job-level test.
            // Outside job level, this entry is read-only whenever it is visible.
            pseudoPropertyN.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => !displayBuildingCodeSettingsCA.IsJobLevel && displayBuildingCodeSettingsCA.ShowSnowPartialPart4(c)));
            pseudoPropertyN.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.ShowSnowPartialPart4(c)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyN);
            // Bound to GeneratePatternSnowLoadcases. Both its read-only and visibility rules come
            // from instance methods on this class.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyO = displaySettings.RegisterPseudoProperty<YesNo>("IsGeneratePatternSnow", (Func<BuildingCodePropertiesNA, YesNo>)(c => DisplayBuildingCodeSettingsNA.MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Func<LoadingStandardPropertiesNBCC, YesNo>)(d => new YesNo(d.GeneratePatternSnowLoadcases)), new YesNo(false))), (Action<BuildingCodePropertiesNA, YesNo>)((c, value) => DisplayBuildingCodeSettingsNA.MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (Action<LoadingStandardPropertiesNBCC, YesNo>)((d, v) => d.GeneratePatternSnowLoadcases = v.Value), value)));
            pseudoPropertyO.ReadOnlyIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.IsSnowPatternReadOnly(c)));
            pseudoPropertyO.BrowsableIf((Func<BuildingCodePropertiesNA, bool>)(c => displayBuildingCodeSettingsCA.ShowSnowPattern(c)));
            displayCategory.AddAndUpdateProperty((IConfigurablePropertyDisplaySetting)pseudoPropertyO);
            // Returns the category holding all fifteen registered entries. Only the BrowsableIf
            // and ReadOnlyIf predicates decide which of them are shown or editable.
            return displayCategory;
        }
    }
}
