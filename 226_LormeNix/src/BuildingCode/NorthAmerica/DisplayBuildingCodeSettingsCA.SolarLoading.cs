/*
 * Builds the "Loading - Solar" display category for the Canadian settings by registering
 * pseudo-properties on the supplied display settings. Each property's getter and setter go through
 * MappingHelperGet/MappingHelperSet to reach the LoadingStandardPropertiesNBCC held in
 * LoadingStandardProperties, and from there its SolarLoadingCondition; the getter also passes a
 * default value. BrowsableIf and ReadOnlyIf predicates, mostly from SolarLoadPropertyUtils, decide
 * when each row is shown or locked, so the solar switch, design procedure and installation type
 * gate the rows that follow them. Shared instance state is used throughout: _categoryCounter
 * numbers the category, _aTruss marks whether a single truss is being edited, and
 * _buildingCodeProperties supplies the allowed enum lists.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// Overrides the base hook to return the solar category; every property is added to the
		/// category in the order it is registered here.
		/// </summary>
		protected override DisplayCategory SetupSolarLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// The category title is a literal rather than a looked-up resource string, unlike the
			// property names and descriptions below.
			string text = "Loading - Solar";
			DisplayBuildingCodeSettingsCA displayBuildingCodeSettingsCA = this;
			// Advances the shared counter and gives the new value to this category, so repeated
			// setups get increasing indices; a counter of 3 gives this category 4.
			short categoryCounter = (short)(_categoryCounter + 1);
			displayBuildingCodeSettingsCA._categoryCounter = categoryCounter;
			DisplayCategory displayCategory = new DisplayCategory(text, categoryCounter);

			// Exposes the SolarLoadingEnabled flag as a YesNo, with YesNo(false) as the getter's
			// default, and unwraps v.Value when writing back.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> hasSolarField = displaySettings.RegisterPseudoProperty("IsSolarLoad", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new YesNo(d.SolarLoadingCondition.SolarLoadingEnabled), new YesNo(false)), delegate (BuildingCodePropertiesNA c, YesNo value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, YesNo v)
				{
					d.SolarLoadingCondition.SolarLoadingEnabled = v.Value;
				}, value);
			});
			// The method group GetTrussApplicationType is passed unevaluated, so
			// solarOptionsVisible can query the current application type each time visibility is
			// checked.
			hasSolarField.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.solarOptionsVisible(c, GetTrussApplicationType));
			hasSolarField.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_HEADER));
			hasSolarField.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(hasSolarField);

			// Exposes ApplySolarLoadOnPiggyBack; writing goes through SetApplySolarToPiggyback
			// instead of a plain assignment, so the condition receives slope data together with
			// the flag.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> hasSolarOnPiggyBack = displaySettings.RegisterPseudoProperty("IsSolarOnPiggyback", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new YesNo(d.SolarLoadingCondition.ApplySolarLoadOnPiggyBack), new YesNo(false)), delegate (BuildingCodePropertiesNA c, YesNo value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, YesNo v)
				{
					// Slopes stay 0.0 unless a truss is present; only then are the piggyback
					// slopes read from the loading properties.
					double pbLeftSlope = 0.0;
					double pbRightSlope = 0.0;
					if (_aTruss != null)
					{
						pbLeftSlope = d.PiggyBackLeftSlope;
						pbRightSlope = d.PiggyBackRightSlope;
					}
					// The second argument is true exactly when no truss is being edited, which
					// tells the condition that the zero slopes are placeholders.
					d.SolarLoadingCondition.SetApplySolarToPiggyback((bool)v, _aTruss == null, pbLeftSlope, pbRightSlope);
				}, value);
			});
			// The row is locked whenever checkForPiggyback is false, but it may still be visible,
			// because visibility uses a separate check that also considers whether a truss is
			// present.
			hasSolarOnPiggyBack.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkForPiggyback(c));
			hasSolarOnPiggyBack.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkForPiggybackOptionsVisible(c, _aTruss != null));
			hasSolarOnPiggyBack.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PIGGYBACK_HEADER));
			hasSolarOnPiggyBack.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PIGGYBACK_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(hasSolarOnPiggyBack);

			// For non-residential settings the getter reports Custom_Solar whatever value is
			// stored; for residential ones it reports the stored SolarDesignType. The default is
			// Standard when residential and Custom_Solar otherwise.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SolarDesignProcedures> solarDesign = displaySettings.RegisterPseudoProperty("solarDesignProcedure", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (!SolarLoadPropertyUtils.checkIfResidential(c)) ? SolarDesignProcedures.Custom_Solar : d.SolarLoadingCondition.SolarDesignType, SolarLoadPropertyUtils.checkIfResidential(c) ? SolarDesignProcedures.Standard : SolarDesignProcedures.Custom_Solar), delegate (BuildingCodePropertiesNA c, SolarDesignProcedures value)
			{
				// The setter applies the same rule: a non-residential setting always stores
				// Custom_Solar. For example, choosing Standard on a non-residential setting still
				// writes Custom_Solar.
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, SolarDesignProcedures v)
				{
					d.SolarLoadingCondition.SolarDesignType = v;
				}, (SolarLoadPropertyUtils.checkIfResidential(c) ? value : SolarDesignProcedures.Custom_Solar));
			});
			solarDesign.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c));
			// Non-residential settings have only one effective procedure, so the row is made
			// read-only to match the forced value.
			solarDesign.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkIfResidential(c));
			// The allowed procedures are read once, at setup, from the loading properties held in
			// _buildingCodeProperties, not from each edited object c; the cast through object
			// reinterprets the stored loading properties as the NBCC type.
			solarDesign.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)(object)_buildingCodeProperties.LoadingStandardProperties).AllowedSolarDesignProcedures));
			solarDesign.TypeConverter(typeof(EnumToDisplayTypeConverter<SolarDesignProcedures>));
			solarDesign.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_DESIGN_PROCEDURES_HEADER));
			solarDesign.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_DESIGN_PROCEDURES_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarDesign);

			// Primary installation method, with Flush as the getter's default. The setter passes
			// whether a truss is present so SetSolarInstallationType can adjust for the editing
			// context.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SolarPanelInstallationMethod> solarSetting = displaySettings.RegisterPseudoProperty("solarPlacementMethod", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.InstallationType, SolarPanelInstallationMethod.Flush), delegate (BuildingCodePropertiesNA c, SolarPanelInstallationMethod value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, SolarPanelInstallationMethod v)
				{
					d.SolarLoadingCondition.SetSolarInstallationType(v, _aTruss != null);
				}, value);
			});
			// Shown only when solar is enabled and neither side is mono; the two mono rows below
			// take over in those cases.
			solarSetting.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c) && !SolarLoadPropertyUtils.isLeftSideMono(c, _aTruss != null) && !SolarLoadPropertyUtils.isRightSideMono(c, _aTruss != null));
			solarSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)(object)_buildingCodeProperties.LoadingStandardProperties).AllowedSolarDesignInstallMethods));
			solarSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<SolarPanelInstallationMethod>));
			solarSetting.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_HEADER));
			solarSetting.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarSetting);

			// The left-mono row reads and writes the same InstallationType as the primary row;
			// only its visibility and allowed-value list differ.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SolarPanelInstallationMethod> solarSettingMonoLeft = displaySettings.RegisterPseudoProperty("solarPlacementMethodLeftMono", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.InstallationType, SolarPanelInstallationMethod.Flush), delegate (BuildingCodePropertiesNA c, SolarPanelInstallationMethod value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, SolarPanelInstallationMethod v)
				{
					d.SolarLoadingCondition.SetSolarInstallationType(v, _aTruss != null);
				}, value);
			});
			// If both sides are mono, this row and the right-mono row are both browsable, and both
			// edit the one InstallationType value.
			solarSettingMonoLeft.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c) && SolarLoadPropertyUtils.isLeftSideMono(c, _aTruss != null));
			// The left-mono row uses its own allowed-method list, so it can offer a different set
			// of choices from the primary row.
			solarSettingMonoLeft.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)(object)_buildingCodeProperties.LoadingStandardProperties).AllowedSolarDesignInstallMethodsLeftMono));
			solarSettingMonoLeft.TypeConverter(typeof(EnumToDisplayTypeConverter<SolarPanelInstallationMethod>));
			solarSettingMonoLeft.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_HEADER));
			solarSettingMonoLeft.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarSettingMonoLeft);

			// Right-mono counterpart of the row above; it also writes the shared InstallationType.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SolarPanelInstallationMethod> solarSettingMonoRight = displaySettings.RegisterPseudoProperty("solarPlacementMethodRightMono", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.InstallationType, SolarPanelInstallationMethod.Flush), delegate (BuildingCodePropertiesNA c, SolarPanelInstallationMethod value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, SolarPanelInstallationMethod v)
				{
					d.SolarLoadingCondition.SetSolarInstallationType(v, _aTruss != null);
				}, value);
			});
			solarSettingMonoRight.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c) && SolarLoadPropertyUtils.isRightSideMono(c, _aTruss != null));
			// Uses the right-mono allowed list read from _buildingCodeProperties at setup time.
			solarSettingMonoRight.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)(object)_buildingCodeProperties.LoadingStandardProperties).AllowedSolarDesignInstallMethodsRightMono));
			solarSettingMonoRight.TypeConverter(typeof(EnumToDisplayTypeConverter<SolarPanelInstallationMethod>));
			// All three installation rows share one display name and description, and at most the
			// applicable ones are browsable at a time.
			solarSettingMonoRight.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_HEADER));
			solarSettingMonoRight.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PLACEMENT_METHOD_PRIMARY_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarSettingMonoRight);

			// Solar dead load is shown as an AreaLoad whose bounds are 5 to 50 psf, converted into
			// internal pressure units.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> solarDeadLoad = displaySettings.RegisterPseudoProperty("SolarLoadRoof", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d)
			{
				float min = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5f, PressureMeasurementUnit.PoundsPerSquareFeet);
				float max = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(50f, PressureMeasurementUnit.PoundsPerSquareFeet);
				// The stored SolarDeadLoadPsf is narrowed to float and passed through unchanged;
				// only the bounds go through UnitsAPI.
				return new AreaLoad((float)d.SolarLoadingCondition.SolarDeadLoadPsf, min, max);
			}, new AreaLoad(5f, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5f, PressureMeasurementUnit.PoundsPerSquareFeet), UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(50f, PressureMeasurementUnit.PoundsPerSquareFeet))), delegate (BuildingCodePropertiesNA c, AreaLoad value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, AreaLoad v)
				{
					// The edited value is written back through the base Value property.
					d.SolarLoadingCondition.SolarDeadLoadPsf = ((DisplayPropertiesTypeBase)v).Value;
				}, value);
			});
			solarDeadLoad.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c));
			// Dead load, parallel spacing and perpendicular spacing are editable only under the
			// custom solar procedure, and stay visible but locked otherwise.
			solarDeadLoad.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkIfCustomSolar(c));
			solarDeadLoad.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_DEAD_LOAD_HEADER));
			solarDeadLoad.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_DEAD_LOAD_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarDeadLoad);

			// Parallel connection spacing is bounded from 1 to 10 inches and defaults to 4 inches,
			// each converted to internal length units.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> connectionParallelSpacing = displaySettings.RegisterPseudoProperty("solarRakeConnectionSpacing", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.SolarLoadingCondition.ConnectionParallelSpacing, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f, LengthMeasurementUnit.Inch), UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(10f, LengthMeasurementUnit.Inch)), new Distance(UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(4f, LengthMeasurementUnit.Inch), UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1f, LengthMeasurementUnit.Inch), UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(10f, LengthMeasurementUnit.Inch))), delegate (BuildingCodePropertiesNA c, Distance value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, Distance v)
				{
					// Written through SetParallelConnectionSpacing rather than by direct
					// assignment, so the condition can react to the new spacing.
					d.SolarLoadingCondition.SetParallelConnectionSpacing(((DisplayPropertiesTypeBase)v).Value);
				}, value);
			});
			connectionParallelSpacing.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c));
			connectionParallelSpacing.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkIfCustomSolar(c));
			connectionParallelSpacing.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PARALLEL_CONNECTION_HEADER));
			connectionParallelSpacing.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PARALLEL_CONNECTION_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(connectionParallelSpacing);

			// Perpendicular spacing is an enum multiple that defaults to X2, filtered to the
			// allowed spacings read from _buildingCodeProperties at setup time.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, SolarConnectionPerpendicularSpacings> solarPerpendicularSpacing = displaySettings.RegisterPseudoProperty("solarConnectionPerpendicularSpacing", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.ConnectionMultiple, SolarConnectionPerpendicularSpacings.X2), delegate (BuildingCodePropertiesNA c, SolarConnectionPerpendicularSpacings value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, SolarConnectionPerpendicularSpacings v)
				{
					d.SolarLoadingCondition.ConnectionMultiple = v;
				}, value);
			});
			solarPerpendicularSpacing.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfSolarloadingEnabled(c));
			solarPerpendicularSpacing.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkIfCustomSolar(c));
			solarPerpendicularSpacing.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)(object)_buildingCodeProperties.LoadingStandardProperties).AllowedSolarPerpendicularSpacings));
			solarPerpendicularSpacing.TypeConverter(typeof(EnumToDisplayTypeConverter<SolarConnectionPerpendicularSpacings>));
			solarPerpendicularSpacing.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PERPENDICULAR_CONNECTION_HEADER));
			solarPerpendicularSpacing.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_PERPENDICULAR_CONNECTION_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarPerpendicularSpacing);

			// Number of supported solar zones, with a getter default of 4; the value is written
			// directly to SupportedZones.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, int> solarZones = displaySettings.RegisterPseudoProperty("SolarZoneCount", (BuildingCodePropertiesNA c) => DisplayBuildingCodeSettingsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.SupportedZones, 4), delegate (BuildingCodePropertiesNA c, int value)
			{
				DisplayBuildingCodeSettingsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, int v)
				{
					d.SolarLoadingCondition.SupportedZones = v;
				}, value);
			});
			// Shown only at truss level, and editable only when the zone count is variable; both
			// checks receive whether a truss is present.
			solarZones.BrowsableIf((BuildingCodePropertiesNA c) => SolarLoadPropertyUtils.checkIfTrussLevel(c, _aTruss != null));
			solarZones.ReadOnlyIf((BuildingCodePropertiesNA c) => !SolarLoadPropertyUtils.checkIfZonesCountIsVariable(c, _aTruss != null));
			solarZones.SetDisplayName(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_ZONES_HEADER));
			solarZones.SetDescription(Strings.Text(BuildingCodeStrings.SOLAR_SELECTION_ZONES_DESCRIPTION));
			displayCategory.AddAndUpdateProperty(solarZones);

			// The caller receives the filled category; rows whose predicates are false stay
			// registered but are hidden or locked.
			return displayCategory;
		}
	}
}
