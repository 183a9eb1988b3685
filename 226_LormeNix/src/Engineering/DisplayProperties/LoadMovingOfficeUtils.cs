/*
 * Builds the moving office load entries of a North American building-code settings grid. The US
 * method reads and writes the ASCE properties of an IBC code object. The Canadian methods reach
 * NBCC loading-standard properties through the shared mapping helpers, with a fixed fallback value
 * for reads. Each method registers a named pseudo-property with a getter and setter, attaches
 * visibility or read-only predicates, and adds it to the given category in display order. A
 * predicate built from an earlier property has to exist before the properties registered after it
 * can use it. In the US path, turning a flag on also updates the dependent flag and the stored
 * values.
 */
using System;
using System.ComponentModel;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Engineering.DisplayProperties
{
	/// <summary>
	/// Holds only static setup methods and the two private setters passed to the US registration;
	/// it keeps no state of its own.
	/// </summary>
	internal class LoadMovingOfficeUtils
	{
		/// <summary>
		/// Registers, in this order, the consider flag, the follow-code flag, the safe load and the
		/// safe length. The last three are shown only while the consider flag is set. The code
		/// casts the settings object straight to BuildingCodePropertiesIBC, so this method only
		/// fits IBC-based settings.
		/// </summary>
		public static void SetUpMovingOfficeLoadUS(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categoryMovingOfficeLoad)
		{
			// PseudoProperties
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> propertyMovingOfficeLoad =
				displaySettings.RegisterPseudoProperty("IsMovingOfficeLoad"
					, delegate (BuildingCodePropertiesNA c) { return new YesNo(((BuildingCodePropertiesIBC)c).ASCEProperties.ConsiderOfficeMovingLoad); }
					, SetMovingOfficeLoad);

			// The consider flag has no predicate of its own. It is always shown and controls
			// whether the entries below it appear.
			categoryMovingOfficeLoad.AddAndUpdateProperty(propertyMovingOfficeLoad);

			// Shared by the three later properties as their BrowsableIf condition. It is evaluated
			// against the code object each time, so the entries hide and show as the flag changes.
			Func<BuildingCodePropertiesNA, bool> isMovingOfficeLoad = delegate (BuildingCodePropertiesNA c) { return ((BuildingCodePropertiesIBC)c).ASCEProperties.ConsiderOfficeMovingLoad; };

			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> propertySafeLoadsFollowCode =
				displaySettings.RegisterPseudoProperty("SafeLoadsFollowCode"
					, delegate (BuildingCodePropertiesNA c) { return new YesNo(((BuildingCodePropertiesIBC)c).ASCEProperties.OfficeMovingLoadFollowsBuildingCode); }
					, SetSafeLoadsFollowCode);

			propertySafeLoadsFollowCode.BrowsableIf(isMovingOfficeLoad);

			categoryMovingOfficeLoad.AddAndUpdateProperty(propertySafeLoadsFollowCode);

			// While the load follows the building code, the load and length are read-only. Turning
			// the follow-code flag on writes default values for them through
			// SetSafeLoadsFollowCode.
			Func<BuildingCodePropertiesNA, bool> useBuildingCode = delegate(BuildingCodePropertiesNA c) { return ((BuildingCodePropertiesIBC) c).ASCEProperties.OfficeMovingLoadFollowsBuildingCode; };
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ConcentratedLoad> propertySafeConcentrated =
				displaySettings.RegisterPseudoProperty("SafeLoad"
					, delegate(BuildingCodePropertiesNA c) 
						{
							// If the helper cannot map LoadingStandardProperties to
							// ASCEProperties, the zero ConcentratedLoad passed as the third
							// argument is offered as the fallback result.
							return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(ASCEProperties d)
								{
									// Index 0 of GetMinMaxOfficeMovingLoad is passed as the
									// minimum and index 1 as the maximum, with each value narrowed
									// to float. For example, a stored value of 300 with limits 0
									// and 2000 gives ConcentratedLoad(300f, 0f, 2000f).
									return new ConcentratedLoad((float) d.OfficeMovingLoad, (float) d.GetMinMaxOfficeMovingLoad[0], (float) d.GetMinMaxOfficeMovingLoad[1]);
								}, new ConcentratedLoad(0f, 0f, 0f));
						}
					, delegate (BuildingCodePropertiesNA c, ConcentratedLoad value) { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(ASCEProperties d, ConcentratedLoad v)
																									{
																										// Only v.Value is written back. The min and max in
																										// the incoming value are not stored.
																										d.OfficeMovingLoad = v.Value;
																									}, value); });

			propertySafeConcentrated.BrowsableIf(isMovingOfficeLoad);
			propertySafeConcentrated.ReadOnlyIf(useBuildingCode);

			categoryMovingOfficeLoad.AddAndUpdateProperty(propertySafeConcentrated);


			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> propertySafeLength =
				displaySettings.RegisterPseudoProperty("SafeLength"
					, delegate (BuildingCodePropertiesNA c) 
						{
							return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(ASCEProperties d)
								{
									// Builds the length the same way as the load: index 0 of
									// GetMinMaxOfficeMovingLoadLength is the minimum and index 1
									// is the maximum.
									return new Distance((float) d.OfficeMovingLoadLength, (float) d.GetMinMaxOfficeMovingLoadLength[0], (float) d.GetMinMaxOfficeMovingLoadLength[1]);
								}, new Distance(0f, 0f, 0f));
						}
					, delegate(BuildingCodePropertiesNA c, Distance value) { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(ASCEProperties d, Distance v)
																									{
																										d.OfficeMovingLoadLength = v.Value;
																									}, value); });
			propertySafeLength.BrowsableIf(isMovingOfficeLoad);
			propertySafeLength.ReadOnlyIf(useBuildingCode);

			categoryMovingOfficeLoad.AddAndUpdateProperty(propertySafeLength);
		}

		/// <summary>
		/// Canadian floor version. Unlike the US method, it has no BrowsableIf conditions, so all
		/// four entries stay visible. Read-only state is used instead.
		/// </summary>
		public static void SetUpFloorMovingOfficeLoadCA(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categoryMovingOfficeLoad)
		{
			// PseudoProperties
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> considerMovingOfficeLoad =
				displaySettings.RegisterPseudoProperty("ConsiderOfficeFloorMovingLoad"
					, delegate (BuildingCodePropertiesNA c) { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d) { return d.ConsiderOfficeMovingLoad; }, false); }
					, delegate (BuildingCodePropertiesNA c, bool value) { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, bool v) { d.ConsiderOfficeMovingLoad = v; }, value); });

			categoryMovingOfficeLoad.AddAndUpdateProperty(considerMovingOfficeLoad);

			// Reads the registered consider property back through GetValue and casts the result to
			// bool. It returns true when office moving load is not considered, so the two entries
			// that use it become read-only in exactly that case.
			Func<BuildingCodePropertiesNA, bool> useBuildingCode = delegate(BuildingCodePropertiesNA c) { return !(bool)considerMovingOfficeLoad.GetValue(c); };
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> propertyOfficeMovingLoadCA =
				displaySettings.RegisterPseudoProperty("OfficeMovingLoadFollowBuildingCode"
					, delegate(BuildingCodePropertiesNA c)
					{
						return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d) { return d.OfficeMovingLoadFollowsBuildingCode; }, false);
					}
					, delegate(BuildingCodePropertiesNA c, bool value)
					{
						BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, bool v) { d.OfficeMovingLoadFollowsBuildingCode = v; }, value);
					});

			// The follow-code flag can be edited only while the consider flag is true.
			propertyOfficeMovingLoadCA.ReadOnlyIf(useBuildingCode);
			categoryMovingOfficeLoad.AddAndUpdateProperty(propertyOfficeMovingLoadCA);

			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ConcentratedLoad> propertyOfficeMovingLoadActual =
				displaySettings.RegisterPseudoProperty("OfficeMovingLoad"
					, delegate(BuildingCodePropertiesNA c)
					{
						return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d)
							{
								return new ConcentratedLoad((float)d.OfficeMovingLoad, (float)d.GetMinMaxOfficeMovingLoad[0], (float)d.GetMinMaxOfficeMovingLoad[1]);
							}, new ConcentratedLoad(0f, 0f, 0f));
					}
					, delegate(BuildingCodePropertiesNA c, ConcentratedLoad value)
					{
						BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, ConcentratedLoad v){
																										d.OfficeMovingLoad = v.Value;
																									}, value);
					});

			// The load uses the same condition as the follow-code flag. It does not depend on the
			// follow-code flag itself.
			propertyOfficeMovingLoadActual.ReadOnlyIf(useBuildingCode);
			categoryMovingOfficeLoad.AddAndUpdateProperty(propertyOfficeMovingLoadActual);

			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> propertyOfficeMovingLength =
				displaySettings.RegisterPseudoProperty("OfficeMovingLoadLength"
					, delegate(BuildingCodePropertiesNA c)
					{
						return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d)
							{
								return new Distance((float)d.OfficeMovingLoadLength, (float)d.GetMinMaxOfficeMovingLoadLength[0], (float)d.GetMinMaxOfficeMovingLoadLength[1]);
							}, new Distance(0f, 0f, 0f));
					}
					, delegate(BuildingCodePropertiesNA c, Distance value)
					{
						BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
						{
							d.OfficeMovingLoadLength = v.Value;
						}, value);
					});
			// Fixed read-only setting: the length is shown but never editable here, whatever the
			// other flags hold.
			propertyOfficeMovingLength.ReadOnly(true);
			categoryMovingOfficeLoad.AddAndUpdateProperty(propertyOfficeMovingLength);
		}

		/// <summary>
		/// Registers a single Canadian roof-truss flag. A read with no mapping returns false.
		/// </summary>
		public static void SetUpRoofTrussMovingLoadCA(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categoryMovingOfficeLoad)
		{
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> considerMovingLoadRoofTruss =
				displaySettings.RegisterPseudoProperty("ConsiderRoofTrussMovingLoad"
					, delegate(BuildingCodePropertiesNA c) { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d) { return d.ConsiderRoofTrussMovingLoad; }, false); }
					, delegate(BuildingCodePropertiesNA c, bool value) { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, bool v) { d.ConsiderRoofTrussMovingLoad = v; }, value); });

			// Shown only when the settings object, taken as BuildingCodePropertiesNBCC, reports
			// IsPart4.
			considerMovingLoadRoofTruss.BrowsableIf((c) => (c as BuildingCodePropertiesNBCC).IsPart4);
			categoryMovingOfficeLoad.AddAndUpdateProperty(considerMovingLoadRoofTruss);
		}

		/// <summary>
		/// Same pattern as the roof-truss method, applied to ConsiderRoofBeamMovingLoad, and
		/// likewise shown only when IsPart4 is true.
		/// </summary>
		public static void SetUpRoofBeamMovingLoadCA(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categoryMovingOfficeLoad)
		{
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> considerMovingLoadRoofBeam =
				displaySettings.RegisterPseudoProperty("ConsiderRoofBeamMovingLoad"
					, delegate (BuildingCodePropertiesNA c) { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d) { return d.ConsiderRoofBeamMovingLoad; }, false); }
					, delegate (BuildingCodePropertiesNA c, bool value) { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, bool v) { d.ConsiderRoofBeamMovingLoad = v; }, value); });

			considerMovingLoadRoofBeam.BrowsableIf((c) => (c as BuildingCodePropertiesNBCC).IsPart4);
			categoryMovingOfficeLoad.AddAndUpdateProperty(considerMovingLoadRoofBeam);
		}
		
		/// <summary>
		/// Setter for the US consider flag. Turning it on also sets the follow-code flag to true,
		/// which in turn loads the default safe values. Turning it off leaves the follow-code flag
		/// and the stored values unchanged.
		/// </summary>
		private static void SetMovingOfficeLoad(BuildingCodePropertiesNA bcs, YesNo value)
		{
			((BuildingCodePropertiesIBC)bcs).ASCEProperties.ConsiderOfficeMovingLoad = value.Value;
			if (value.Value)		// both property settings can directly set OfficeMovingLoadFollowsBuildingCode
				SetSafeLoadsFollowCode(bcs, value);
		}

		/// <summary>
		/// Setter for the US follow-code flag, also called from SetMovingOfficeLoad. A true value
		/// resets the load and length through LoadingIniUtilsNA.SetSafeLoadDefaults. A false value
		/// keeps the current numbers, which then become editable.
		/// </summary>
		private static void SetSafeLoadsFollowCode(BuildingCodePropertiesNA bcs, YesNo value)
		{
			((BuildingCodePropertiesIBC)bcs).ASCEProperties.OfficeMovingLoadFollowsBuildingCode = value.Value; 
			if (value.Value)
				LoadingIniUtilsNA.SetSafeLoadDefaults((BuildingCodePropertiesIBC)bcs);
		}
	}
}
