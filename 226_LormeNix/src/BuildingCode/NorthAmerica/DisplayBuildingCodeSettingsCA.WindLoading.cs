/*
 * Builds the "Loading - Wind" display category for Canadian building code settings. Each wind
 * input stored on the NBCC loading-standard properties is registered as a pseudo property with a
 * getter and setter that go through MappingHelperGet and MappingHelperSet, and each getter passes
 * a fallback value as its last argument. A few predicates are defined once at the top (wind
 * ignored, user-defined method, MWFRS, C&C, post-disaster, farm) and reused as read-only and
 * visibility rules across many properties. Properties are added to the category in the order they
 * are registered here. The ground-height entry rebuilds a per-direction array on every read and
 * shares a captured variable with the wind-direction setter.
 */
using System;
using System.Drawing.Design;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Settings;
using NorthAmericaDisplayNameStrings = LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// Registers every wind property on displaySettings and collects the same property objects
		/// into the returned category. Setters write straight into the NBCC loading-standard
		/// object, so the predicates are re-evaluated against the current values whenever the
		/// display queries them.
		/// </summary>
		protected override DisplayCategory SetupWindLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// The category title is a literal, while the property descriptions below come from
			// string resources.
			string winsd = "Loading - Wind";
			DisplayBuildingCodeSettingsCA displayBuildingCodeSettingsCA = this;
			// Bumps the shared category counter and uses the new value as this category's number,
			// so each call claims the next number in sequence.
			short categoryCounter = (short)(_categoryCounter + 1);
			displayBuildingCodeSettingsCA._categoryCounter = categoryCounter;
			DisplayCategory displayCategory = new DisplayCategory(winsd, categoryCounter);
			// True when wind is set to UserDefined, or when it is limited to Part 4 and the
			// building is not Part 4. For example, OnlyPart4 with IsPart4 false gives true, and
			// most inputs below become read-only. Its fallback is false.
			Func<BuildingCodePropertiesNA, bool> checkWindIgnored = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ConsiderWindLoading == WindConsiderationOptions.UserDefined || (d.ConsiderWindLoading == WindConsiderationOptions.OnlyPart4 && !d.IsPart4), false);
			// True only for the 2005 commercial or 95 standards combined with post-disaster
			// importance, and only while ApplicationSettings.IsSystemTrace is off. It is used only
			// to lock the opening-conditions field.
			Func<BuildingCodePropertiesNA, bool> checkOpeningCategoryReadOnly = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (d.LoadingStandard == LoadingStandardType.NBCCCommercial2005 || d.LoadingStandard == LoadingStandardType.CA_NBCC95) && (d.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster && !ApplicationSettings.IsSystemTrace), false);
			// Narrower than the rule above: it also requires one of the 2010, 2015 or 2020 MWFRS
			// methods, so the 2005 and 95 MWFRS methods never match. It does not check
			// IsSystemTrace. The opening-conditions getter uses it to force Category2.
			Func<BuildingCodePropertiesNA, bool> checkIfOpeningCategoryPostDisaster = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (d.WindDesignMethod == WindDesignMethodCA.NBCC2010MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC2015MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC2020MWFRS) && (d.LoadingStandard == LoadingStandardType.NBCCCommercial2005 || d.LoadingStandard == LoadingStandardType.CA_NBCC95) && d.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster, false);
			// True for the UserDefined method. It switches the display between the
			// computed-pressure fields and the direct external and internal pressure fields.
			Func<BuildingCodePropertiesNA, bool> checkIfWindDesignMethodUserDefined = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindDesignMethod == WindDesignMethodCA.UserDefined, false);
			// Matches the five MWFRS method values; these show the MWFRS roof zone.
			Func<BuildingCodePropertiesNA, bool> checkIfWindDesignMethodMWFRS = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindDesignMethod == WindDesignMethodCA.NBCC2005MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC2010MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC2015MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC2020MWFRS || d.WindDesignMethod == WindDesignMethodCA.NBCC95MWFRS, false);
			// Matches the five C&C method values; these show the C&C roof zone, the truss category
			// and the truss distance to eave.
			Func<BuildingCodePropertiesNA, bool> checkIfWindDesignMethodCC = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindDesignMethod == WindDesignMethodCA.NBCC2005CC || d.WindDesignMethod == WindDesignMethodCA.NBCC2010CC || d.WindDesignMethod == WindDesignMethodCA.NBCC2015CC || d.WindDesignMethod == WindDesignMethodCA.NBCC2020CC || d.WindDesignMethod == WindDesignMethodCA.NBCC95CC, false);
			// Farm buildings hide the distance-to-open-terrain field.
			Func<BuildingCodePropertiesNA, bool> checkIfFarm = (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.IsPart4Farm, false);
			// This field has no read-only rule of its own because checkWindIgnored reads it.
			// Changing it can lock or unlock most other wind fields. The getter's fallback is
			// OnlyPart4.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindConsiderationOptions> windConsiderationOptions = displaySettings.RegisterPseudoProperty("ConsiderWind", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ConsiderWindLoading, WindConsiderationOptions.OnlyPart4), delegate(BuildingCodePropertiesNA c, WindConsiderationOptions value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, WindConsiderationOptions v)
				{
					d.ConsiderWindLoading = v;
				}, value);
			});
			windConsiderationOptions.TypeConverter(typeof(EnumToDisplayTypeConverter<WindConsiderationOptions>));
			// The description is taken from the shared building-code string resources, not the
			// North America display-name set used further down.
			windConsiderationOptions.SetDescription(Strings.Text(BuildingCodeStrings.WindCodeTypeDescription));
			displayCategory.AddAndUpdateProperty(windConsiderationOptions);
			// Falls back to UserDefined when MappingHelperGet returns its default.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindDesignMethodCA> windDesignMethod = displaySettings.RegisterPseudoProperty("WindDesignMethod", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindDesignMethod, WindDesignMethodCA.UserDefined), delegate(BuildingCodePropertiesNA c, WindDesignMethodCA value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, WindDesignMethodCA v)
				{
					d.WindDesignMethod = v;
				}, value);
			});
			// The allowed-method filter comes from _buildingCodeProperties at setup time, not from
			// the object passed to the getter, so the list is fixed when the category is built.
			// The explicit cast throws InvalidCastException if that object is not an NBCC loading
			// standard.
			windDesignMethod.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedWindDesignMethods));
			windDesignMethod.ReadOnlyIf(checkWindIgnored);
			windDesignMethod.TypeConverter(typeof(EnumToDisplayTypeConverter<WindDesignMethodCA>));
			displayCategory.AddAndUpdateProperty(windDesignMethod);
			// Captured by both the HeightOfGround getter and the NumWindDirections setter, so it
			// is shared state between them.
			DisplayArray<BuildingCodePropertiesNA, Distance> heightOfGroundPd = null;
			// Each ground-height Distance is bounded to plus or minus 30 m. The bounds are
			// converted to internal units once and captured by every per-direction getter.
			float heightOfGroundDisplayMin = UnitsAPI.ConvertToInternal(-30f, LengthMeasurementUnit.Meters);
			float heightOfGroundDisplayMax = UnitsAPI.ConvertToInternal(30f, LengthMeasurementUnit.Meters);
			// After storing the new count, the setter drops the captured ground-height array. The
			// HeightOfGround getter creates a fresh array on every read anyway, built from
			// whatever keys GroundHeights holds at that time.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, NumberOfWindDirections> numWindDirections = displaySettings.RegisterPseudoProperty("NumWindDirections", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindDirectionCount, NumberOfWindDirections.One), delegate(BuildingCodePropertiesNA c, NumberOfWindDirections value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, NumberOfWindDirections v)
				{
					d.WindDirectionCount = v;
					heightOfGroundPd = null;
				}, value);
			});
			numWindDirections.ReadOnlyIf(checkWindIgnored);
			numWindDirections.TypeConverter(typeof(EnumToDisplayTypeConverter<NumberOfWindDirections>));
			displayCategory.AddAndUpdateProperty(numWindDirections);
			// Unlike the other entries, this one passes c itself to MappingHelperGet as
			// BuildingCodePropertiesNBCC, with null as the fallback. The outer setter is empty
			// because edits go through the per-direction entries inside the array.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DisplayArray<BuildingCodePropertiesNA, Distance>> heightOfGround = displaySettings.RegisterPseudoProperty("HeightOfGround", (BuildingCodePropertiesNA c) => MappingHelperGet(c, delegate(BuildingCodePropertiesNBCC d)
			{
				// A new array is built on each read and bound to d. Any earlier array in
				// heightOfGroundPd is replaced.
				heightOfGroundPd = new DisplayArray<BuildingCodePropertiesNA, Distance>(d);
				// Produces one entry per key in GroundHeights; an empty dictionary yields an empty
				// array.
				foreach (Direction dir in d.GroundHeights.Keys)
				{
					// A per-iteration copy, so each getter and setter lambda captures its own
					// direction key.
					Direction dirSaved = dir;
					// Each entry is named HeightOfGround followed by the direction. Its getter
					// ignores e and reads through the outer c. It wraps the stored height in the
					// plus or minus 30 m bounds and returns a zero Distance as the fallback.
					TransientDisplayProperty<BuildingCodePropertiesNA, Distance> transientDisplayProperty = new TransientDisplayProperty<BuildingCodePropertiesNA, Distance>("HeightOfGround" + dirSaved, (BuildingCodePropertiesNA e) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC f) => new Distance(f.GroundHeights[dirSaved], heightOfGroundDisplayMin, heightOfGroundDisplayMax), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA e, Distance value)
					{
						MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC f, Distance v)
						{
							// Writes back only the numeric value into the dictionary slot for that
							// direction. The bounds carried by the Distance are not stored.
							f.GroundHeights[dirSaved] = v.Value;
						}, value);
					});
					// Read-only state is evaluated once, when the array is built, against
					// _buildingCodeProperties rather than c. It stays fixed until the next read
					// rebuilds the array.
					transientDisplayProperty.ReadOnly(checkIfWindDesignMethodUserDefined(_buildingCodeProperties));
					heightOfGroundPd.Add(transientDisplayProperty);
				}
				return heightOfGroundPd;
			}, null), delegate
			{
			});
			heightOfGround.ReadOnlyIf(checkWindIgnored);
			// A custom converter presents the array; the outer entry itself is only read-only
			// while wind is ignored.
			heightOfGround.TypeConverter(typeof(HeightOfGroundConverter));
			displayCategory.AddAndUpdateProperty(heightOfGround);
			// Built with float.MinValue and float.MaxValue as its bounds, so no range is applied
			// to this value in the display.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> heightAboveGround = displaySettings.RegisterPseudoProperty("HeightAboveGroundCA", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance(d.WindHtAboveGrd, float.MinValue, float.MaxValue), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.WindHtAboveGrd = v.Value;
				}, value);
			});
			// Locked when wind is ignored, and also under the UserDefined method.
			heightAboveGround.ReadOnlyIf((BuildingCodePropertiesNA c) => checkWindIgnored(c) || checkIfWindDesignMethodUserDefined(c));
			displayCategory.AddAndUpdateProperty(heightAboveGround);
			// Min and max come from GetMinMaxWindVelocityPressure at index 0 and index 1. All
			// three values are cast to float for the AreaLoad.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> buildingCodePd = displaySettings.RegisterPseudoProperty("WindPressure", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new AreaLoad((float)d.WindVelocityPressure, (float)d.GetMinMaxWindVelocityPressure[0], (float)d.GetMinMaxWindVelocityPressure[1]), new AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, AreaLoad v)
				{
					d.WindVelocityPressure = v.Value;
				}, value);
			});
			// Locked once a location is defined, or while wind is ignored. The fallback of true
			// keeps the field read-only whenever MappingHelperGet returns its default.
			buildingCodePd.ReadOnlyIf((BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.IsLocationDefined, defaultRetVal: true) || checkWindIgnored(c));
			// Hidden under UserDefined; that method shows the external and internal pressures
			// instead, so the two groups are never visible together.
			buildingCodePd.BrowsableIf((BuildingCodePropertiesNA c) => !checkIfWindDesignMethodUserDefined(c));
			buildingCodePd.SetDescription(NorthAmericaDisplayNameStrings.Text(NorthAmericaDisplayNameStrings.DisplayNameStringID.LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindPressure_Description));
			displayCategory.AddAndUpdateProperty(buildingCodePd);
			// Same pattern as wind pressure, with bounds from GetMinMaxWindPressureDeflection.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> windDeflection = displaySettings.RegisterPseudoProperty("WindDeflection", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new AreaLoad((float)d.WindPressureDeflection, (float)d.GetMinMaxWindPressureDeflection[0], (float)d.GetMinMaxWindPressureDeflection[1]), new AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, AreaLoad v)
				{
					d.WindPressureDeflection = v.Value;
				}, value);
			});
			windDeflection.ReadOnlyIf((BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.IsLocationDefined, defaultRetVal: true) || checkWindIgnored(c));
			windDeflection.BrowsableIf((BuildingCodePropertiesNA c) => !checkIfWindDesignMethodUserDefined(c));
			windDeflection.SetDescription(NorthAmericaDisplayNameStrings.Text(NorthAmericaDisplayNameStrings.DisplayNameStringID.LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__WindDeflection_Description));
			displayCategory.AddAndUpdateProperty(windDeflection);
			// Visible only under UserDefined, the reverse of the computed pressures above. It has
			// no location check, so it stays editable unless wind is ignored.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> extWindPressure = displaySettings.RegisterPseudoProperty("ExtWindPressure", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new AreaLoad((float)d.WindExtPressure, (float)d.GetMinMaxWindExternalPressure[0], (float)d.GetMinMaxWindExternalPressure[1]), new AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, AreaLoad v)
				{
					d.WindExtPressure = v.Value;
				}, value);
			});
			extWindPressure.ReadOnlyIf((BuildingCodePropertiesNA c) => checkWindIgnored(c));
			extWindPressure.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodUserDefined(c));
			displayCategory.AddAndUpdateProperty(extWindPressure);
			// Internal pressure follows the same rules as external pressure.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> intWindPressure = displaySettings.RegisterPseudoProperty("IntWindPressure", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new AreaLoad((float)d.WindIntPressure, (float)d.GetMinMaxWindInternalPressure[0], (float)d.GetMinMaxWindInternalPressure[1]), new AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, AreaLoad v)
				{
					d.WindIntPressure = v.Value;
				}, value);
			});
			intWindPressure.ReadOnlyIf((BuildingCodePropertiesNA c) => checkWindIgnored(c));
			intWindPressure.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodUserDefined(c));
			displayCategory.AddAndUpdateProperty(intWindPressure);
			// Bounds come from GetMinMaxBuildingWidth, and the field stays visible for every
			// design method.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> buildingWidth = displaySettings.RegisterPseudoProperty("BuildingWidth", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.BuildingWidth, (float)d.GetMinMaxBuildingWidth[0], (float)d.GetMinMaxBuildingWidth[1]), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.BuildingWidth = v.Value;
				}, value);
			});
			buildingWidth.ReadOnlyIf(checkWindIgnored);
			displayCategory.AddAndUpdateProperty(buildingWidth);
			// Same as width, with bounds from GetMinMaxBuildingLength.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> buildingLength = displaySettings.RegisterPseudoProperty("BuildingLength", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.BuildingLength, (float)d.GetMinMaxBuildingLength[0], (float)d.GetMinMaxBuildingLength[1]), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.BuildingLength = v.Value;
				}, value);
			});
			buildingLength.ReadOnlyIf(checkWindIgnored);
			displayCategory.AddAndUpdateProperty(buildingLength);
			// The getter has a side effect. When checkIfOpeningCategoryPostDisaster holds, it
			// writes Category2 into d.OpeningCategory and returns that value, so merely displaying
			// the field overwrites a stored Category1. The fallback is Category1.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, OpeningConditions> openingConditions = displaySettings.RegisterPseudoProperty("OpeningConditions", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (!checkIfOpeningCategoryPostDisaster(c)) ? d.OpeningCategory : (d.OpeningCategory = OpeningConditions.Category2), OpeningConditions.Category1), delegate(BuildingCodePropertiesNA c, OpeningConditions value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, OpeningConditions v)
				{
					d.OpeningCategory = v;
				}, value);
			});
			// Locked while wind is ignored or while the post-disaster rule for the 2005 commercial
			// or 95 standards applies.
			openingConditions.ReadOnlyIf((BuildingCodePropertiesNA c) => checkWindIgnored(c) || checkOpeningCategoryReadOnly(c));
			// Hidden under UserDefined; otherwise the field is always shown, and this check may
			// also register a read-only rule.
			openingConditions.BrowsableIf(delegate(BuildingCodePropertiesNA c)
			{
				if (checkIfWindDesignMethodUserDefined(c))
				{
					return false;
				}
				if (checkIfOpeningCategoryPostDisaster(c))
				{
					// This runs on each visibility check while the post-disaster condition holds,
					// and registers the rule above with the post-disaster condition added.
					openingConditions.ReadOnlyIf((BuildingCodePropertiesNA d) => checkWindIgnored(d) || checkOpeningCategoryReadOnly(d) || checkIfOpeningCategoryPostDisaster(d));
				}
				// Reached for every method other than UserDefined.
				return true;
			});
			openingConditions.TypeConverter(typeof(EnumToDisplayTypeConverter<OpeningConditions>));
			displayCategory.AddAndUpdateProperty(openingConditions);
			// Falls back to ExteriorRoof. It is visible only for MWFRS methods, with its choices
			// filtered by AllowedMWFRSRoofZones.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofZone> mwfrsRoofZone = displaySettings.RegisterPseudoProperty("MWFRSRoofZone", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.MWFRSRoofZone, RoofZone.ExteriorRoof), delegate(BuildingCodePropertiesNA c, RoofZone value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, RoofZone v)
				{
					d.MWFRSRoofZone = v;
				}, value);
			});
			mwfrsRoofZone.ReadOnlyIf(checkWindIgnored);
			mwfrsRoofZone.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodMWFRS(c));
			// Like the design-method filter, the allowed zones are read once from
			// _buildingCodeProperties when the category is built.
			mwfrsRoofZone.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedMWFRSRoofZones));
			mwfrsRoofZone.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofZone>));
			displayCategory.AddAndUpdateProperty(mwfrsRoofZone);
			// Falls back to Automatic and is the C&C counterpart of the MWFRS roof zone, with its
			// choices filtered by AllowedCCRoofZones.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, RoofZone> ccRoofZone = displaySettings.RegisterPseudoProperty("CCRoofZone", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.CCRoofZone, RoofZone.Automatic), delegate(BuildingCodePropertiesNA c, RoofZone value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, RoofZone v)
				{
					d.CCRoofZone = v;
				}, value);
			});
			ccRoofZone.ReadOnlyIf(checkWindIgnored);
			ccRoofZone.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodCC(c));
			ccRoofZone.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedCCRoofZones));
			ccRoofZone.TypeConverter(typeof(EnumToDisplayTypeConverter<RoofZone>));
			displayCategory.AddAndUpdateProperty(ccRoofZone);
			// Uses BigDistance with UseHugeDistanceFormat set, and its bounds come from
			// GetMinMaxDistanceToOpenTerrain.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, BigDistance> distanceToOpenTerrain = displaySettings.RegisterPseudoProperty("DistanceToOpenTerrain", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new BigDistance((float)d.DistanceToOpenTerrain, (float)d.GetMinMaxDistanceToOpenTerrain[0], (float)d.GetMinMaxDistanceToOpenTerrain[1])
			{
				UseHugeDistanceFormat = true
			}, new BigDistance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, BigDistance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, BigDistance v)
				{
					d.DistanceToOpenTerrain = v.Value;
				}, value);
			});
			// Locked when the terrain is Open; unlike most fields, checkWindIgnored is not part of
			// this rule. The fallback is false.
			distanceToOpenTerrain.ReadOnlyIf((BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.Terrain == TerrainType.Open, defaultRetVal: false));
			// Hidden under UserDefined and for Part 4 farm buildings.
			distanceToOpenTerrain.BrowsableIf((BuildingCodePropertiesNA c) => !checkIfWindDesignMethodUserDefined(c) && !checkIfFarm(c));
			displayCategory.AddAndUpdateProperty(distanceToOpenTerrain);
			// This is the first of four cantilever, porch, end-vertical and overhang placements.
			// All four fall back to OutwardFacing, are filtered by the same
			// AllowedWindLocationValues list and are locked only while wind is ignored.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnCantilever = displaySettings.RegisterPseudoProperty("WindOnCantilever", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindOnCantilever, Location.OutwardFacing), delegate(BuildingCodePropertiesNA c, Location value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Location v)
				{
					d.WindOnCantilever = v;
				}, value);
			});
			windOnCantilever.ReadOnlyIf(checkWindIgnored);
			windOnCantilever.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedWindLocationValues));
			windOnCantilever.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
			displayCategory.AddAndUpdateProperty(windOnCantilever);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnPorch = displaySettings.RegisterPseudoProperty("WindOnPorch", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindOnPorch, Location.OutwardFacing), delegate(BuildingCodePropertiesNA c, Location value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Location v)
				{
					d.WindOnPorch = v;
				}, value);
			});
			windOnPorch.ReadOnlyIf(checkWindIgnored);
			windOnPorch.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedWindLocationValues));
			windOnPorch.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
			displayCategory.AddAndUpdateProperty(windOnPorch);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnEndVert = displaySettings.RegisterPseudoProperty("WindOnEndVert", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindOnEndVert, Location.OutwardFacing), delegate(BuildingCodePropertiesNA c, Location value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Location v)
				{
					d.WindOnEndVert = v;
				}, value);
			});
			windOnEndVert.ReadOnlyIf(checkWindIgnored);
			windOnEndVert.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedWindLocationValues));
			windOnEndVert.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
			displayCategory.AddAndUpdateProperty(windOnEndVert);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Location> windOnOverhang = displaySettings.RegisterPseudoProperty("WindOnOverhang", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindOnOverhang, Location.OutwardFacing), delegate(BuildingCodePropertiesNA c, Location value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Location v)
				{
					d.WindOnOverhang = v;
				}, value);
			});
			windOnOverhang.ReadOnlyIf(checkWindIgnored);
			windOnOverhang.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).AllowedWindLocationValues));
			windOnOverhang.TypeConverter(typeof(EnumToDisplayTypeConverter<Location>));
			displayCategory.AddAndUpdateProperty(windOnOverhang);
			// Falls back to Open. Its value decides whether distance to open terrain is editable.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, TerrainType> terrain = displaySettings.RegisterPseudoProperty("SurfaceTerrain", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.Terrain, TerrainType.Open), delegate(BuildingCodePropertiesNA c, TerrainType value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, TerrainType v)
				{
					d.Terrain = v;
				}, value);
			});
			terrain.ReadOnlyIf(checkWindIgnored);
			terrain.BrowsableIf((BuildingCodePropertiesNA c) => !checkIfWindDesignMethodUserDefined(c));
			terrain.TypeConverter(typeof(EnumToDisplayTypeConverter<TerrainType>));
			displayCategory.AddAndUpdateProperty(terrain);
			// Falls back to UndefinedTruss and is shown only for C&C methods.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, WindTrussCategory> trussCategory = displaySettings.RegisterPseudoProperty("TrussCategory", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WindTrussCategory, WindTrussCategory.UndefinedTruss), delegate(BuildingCodePropertiesNA c, WindTrussCategory value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, WindTrussCategory v)
				{
					d.WindTrussCategory = v;
				}, value);
			});
			trussCategory.ReadOnlyIf(checkWindIgnored);
			trussCategory.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodCC(c));
			trussCategory.TypeConverter(typeof(EnumToDisplayTypeConverter<WindTrussCategory>));
			displayCategory.AddAndUpdateProperty(trussCategory);
			// Bounds come from GetMinMaxWindTrussDistFromRoofEnd, and the field is shown only for
			// C&C methods.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> trussDistanceToEave = displaySettings.RegisterPseudoProperty("TrussDistanceToEave", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.WindTrussDistFromRoofEnd, (float)d.GetMinMaxWindTrussDistFromRoofEnd[0], (float)d.GetMinMaxWindTrussDistFromRoofEnd[1]), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.WindTrussDistFromRoofEnd = v.Value;
				}, value);
			});
			trussDistanceToEave.ReadOnlyIf(checkWindIgnored);
			trussDistanceToEave.BrowsableIf((BuildingCodePropertiesNA c) => checkIfWindDesignMethodCC(c));
			displayCategory.AddAndUpdateProperty(trussDistanceToEave);
			// No read-only or visibility rule is registered, so this flag stays editable even
			// while wind is ignored. The fallback is false.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> considerHills = displaySettings.RegisterPseudoProperty("ConsiderHills", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ConsiderHillsAndEscarpments, false), delegate(BuildingCodePropertiesNA c, bool value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, bool v)
				{
					d.ConsiderHillsAndEscarpments = v;
				}, value);
			});
			displayCategory.AddAndUpdateProperty(considerHills);
			// A new wrapper is created on each read. The as cast gives null when the loading
			// standard is not NBCC. The setter is empty, so changes are made through the editor
			// control.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, TopographicFactorWindProperties> topographicFactor = displaySettings.RegisterPseudoProperty("TopographicFactorWind", (BuildingCodePropertiesNA c) => new TopographicFactorWindProperties(c.LoadingStandardProperties as LoadingStandardPropertiesNBCC), delegate
			{
			});
			topographicFactor.Editor(typeof(EngineeringDisplayEditor<TopographicFactorWindControlCA, TopographicFactorWindProperties>), typeof(UITypeEditor));
			topographicFactor.TypeConverter(typeof(TopographicFactorWindTypeConverterCA));
			// Shown only at job level, and only when the NBCC object reports its topographic
			// inputs as valid.
			topographicFactor.BrowsableIf((BuildingCodePropertiesNA c) => IsJobLevel && MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.AreTopographicFactorWindRelatedPropertiesValid, false));
			displayCategory.AddAndUpdateProperty(topographicFactor);
			// The getter's fallback is NaN, and the range is MinPressure to MaxPressure. The
			// setter caps the value at c.RoofTopChordDeadLoad: with a dead load of 10, an entry of
			// 12 is stored as 10 and an entry of 8 is stored as 8.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> roofTopChordWindDead = displaySettings.RegisterPseudoProperty("WindRoofTopDeadCA", (BuildingCodePropertiesNA c) => new AreaLoad(MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (float)d.WindMaxTopDead, float.NaN), MinPressure, MaxPressure), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, float v)
				{
					d.WindMaxTopDead = ((v <= c.RoofTopChordDeadLoad) ? v : c.RoofTopChordDeadLoad);
				}, value.Value);
			});
			displayCategory.AddAndUpdateProperty(roofTopChordWindDead);
			// Same cap as the top chord, against c.RoofBottomChordDeadLoad.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> roofBotChordWindDead = displaySettings.RegisterPseudoProperty("WindRoofBotDeadCA", (BuildingCodePropertiesNA c) => new AreaLoad(MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => (float)d.WindMaxBotDead, float.NaN), MinPressure, MaxPressure), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, float v)
				{
					d.WindMaxBotDead = ((v <= c.RoofBottomChordDeadLoad) ? v : c.RoofBottomChordDeadLoad);
				}, value.Value);
			});
			displayCategory.AddAndUpdateProperty(roofBotChordWindDead);
			// Returns the category with every property above already added in registration order.
			return displayCategory;
		}
	}
}
