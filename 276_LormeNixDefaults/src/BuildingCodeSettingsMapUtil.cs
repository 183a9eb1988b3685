/*
 * Converts building-code settings (IBCBuildingCodeSettings) to building-code property objects
 * (BuildingCodeProperties) and back, and copies load options between two settings objects.
 * CreateBuildingCodeProperties picks a concrete properties class from the settings' BuildingCode
 * value, then seeds it with InitializeBuildingCodeProperties. MapBuildingCode goes the other way
 * and fills a settings object from a properties object. The Map*Load* helpers each pick the NBCC
 * or NA overload of a BuildingCodeSettingsMapNA helper by the properties object's runtime type,
 * and return whether one applied. GetLoadsetName turns internal test keys into display names.
 */
using System;

using LormeNix.Engineering;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.IntegrationInterfaces.Models;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Stateless, so every method depends only on its arguments and the helpers in
	/// BuildingCodeSettingsMapNA.
	/// </summary>
	public static class BuildingCodeSettingsMapUtil
	{
		/// <summary>
		/// Read-only property that returns the same literal on every read, so callers can compare
		/// against it without holding their own copy.
		/// </summary>
		public static string NBCC_1995_ID
		{
			get
			{
				return "NBCC 1995";
			}
		}

		/// <summary>
		/// Returns a new, already initialized properties object for currentSettings.BuildingCode,
		/// or null when the value has no case below; a null currentSettings throws on the switch.
		/// </summary>
		public static BuildingCodeProperties CreateBuildingCodeProperties(IBCBuildingCodeSettings currentSettings)
		{
			BuildingCodeProperties buildingCodeProperties;
			// Each case creates a fresh instance, so two calls never share one properties object;
			// a BuildingCode value added without a case here falls to default and yields null.
			switch (currentSettings.BuildingCode)
			{
				case BuildingCode.IBC2006:
					buildingCodeProperties = new BuildingCodeIBC2006();
					break;
				case BuildingCode.IBC2009:
					buildingCodeProperties = new BuildingCodeIBC2009();
					break;
				case BuildingCode.IBC2012:
					buildingCodeProperties = new BuildingCodeIBC2012();
					break;
				case BuildingCode.IBC2015:
					buildingCodeProperties = new BuildingCodeIBC2015();
					break;
				case BuildingCode.IBC2018:
					buildingCodeProperties = new BuildingCodeIBC2018();
					break;
				case BuildingCode.IBC2021:
					buildingCodeProperties = new BuildingCodeIBC2021();
					break;
				case BuildingCode.IBC2024:
					buildingCodeProperties = new BuildingCodeIBC2024();
					break;
				case BuildingCode.IRC2006:
					buildingCodeProperties = new BuildingCodeIrc2006();
					break;
				case BuildingCode.IRC2009:
					buildingCodeProperties = new BuildingCodeIRC2009();
					break;
				case BuildingCode.IRC2012:
					buildingCodeProperties = new BuildingCodeIRC2012();
					break;
				case BuildingCode.IRC2015:
					buildingCodeProperties = new BuildingCodeIRC2015();
					break;
				case BuildingCode.IRC2018:
					buildingCodeProperties = new BuildingCodeIRC2018();
					break;
				case BuildingCode.IRC2021:
					buildingCodeProperties = new BuildingCodeIRC2021();
					break;
				case BuildingCode.IRC2024:
					buildingCodeProperties = new BuildingCodeIRC2024();
					break;
				case BuildingCode.FBC2010:
					buildingCodeProperties = new BuildingCodeIbc2009Fbc2010();
					break;
				case BuildingCode.OHIOBC11:
					buildingCodeProperties = new BuildingCodeIbc2009Obc2011();
					break;
				case BuildingCode.OHIOBC13:
					buildingCodeProperties = new BuildingCodeIbc2009Obc2013();
					break;
				case BuildingCode.WISC_IBC2006:
					buildingCodeProperties = new BuildingCodeIbc2006Wisc();
					break;
				case BuildingCode.WISC_IBC2009:
					buildingCodeProperties = new BuildingCodeIbc2009Wisc();
					break;
				case BuildingCode.WISC_IBC2015:
					buildingCodeProperties = new BuildingCodeIbc2015Wisc();
					break;
				case BuildingCode.MNSRC:
					buildingCodeProperties = new BuildingCodeIrc2003Mnsrc();
					break;
				case BuildingCode.MNSRC_IRC2012:
					buildingCodeProperties = new BuildingCodeIrc2012Mnsrc();
					break;
				case BuildingCode.WISC_IRC2006:
					buildingCodeProperties = new BuildingCodeIrc2006Wisc();
					break;
				case BuildingCode.FRC2010:
					buildingCodeProperties = new BuildingCodeIrc2009Frc2010();
					break;
				case BuildingCode.OHIORC11:
					buildingCodeProperties = new BuildingCodeIrc2009Orc2011();
					break;
				case BuildingCode.OHIORC13:
					buildingCodeProperties = new BuildingCodeIrc2009Orc2013();
					break;
				case BuildingCode.FBC2013:
					buildingCodeProperties = new BuildingCodeIbc2012Fbc2013();
					break;
				case BuildingCode.FRC2013:
					buildingCodeProperties = new BuildingCodeIrc2012Frc2013();
					break;
				case BuildingCode.FBC2017:
					buildingCodeProperties = new BuildingCodeIbc2012Fbc2017();
					break;
				case BuildingCode.FRC2017:
					buildingCodeProperties = new BuildingCodeIrc2012Frc2017();
					break;
				case BuildingCode.FBC2020:
					buildingCodeProperties = new BuildingCodeIbc2018Fbc2020();
					break;
				case BuildingCode.FRC2020:
					buildingCodeProperties = new BuildingCodeIrc2018Frc2020();
					break;
				case BuildingCode.FBC2023:
					buildingCodeProperties = new BuildingCodeIbc2021Fbc2023();
					break;
				case BuildingCode.FRC2023:
					buildingCodeProperties = new BuildingCodeIrc2021Frc2023();
					break;
				case BuildingCode.NBCC1995:
					buildingCodeProperties = new BuildingCodeNBCC1995();
					break;
				case BuildingCode.NBCC2005:
					buildingCodeProperties = new BuildingCodeNBCC2005();
					break;
				case BuildingCode.NBCC2010:
					buildingCodeProperties = new BuildingCodeNBCC2010();
					break;
				case BuildingCode.NBCC2015:
					buildingCodeProperties = new BuildingCodeNBCC2015();
					break;
				case BuildingCode.NBCC2020:
					buildingCodeProperties = new BuildingCodeNBCC2020();
					break;
				case BuildingCode.HUD:
					buildingCodeProperties = new BuildingCodeHUD();
					break;
				case BuildingCode.HUD_2024_IRC:
					buildingCodeProperties = new BuildingCodeHUD2024();
					break;
				// Returns before initialization, so callers must check for null rather than expect
				// a default code.
				default:
					return null;
			}
			// Runs only after a case matched, which guarantees buildingCodeProperties is assigned
			// at this point.
			InitializeBuildingCodeProperties(buildingCodeProperties, currentSettings);

			return buildingCodeProperties;
		}

		/// <summary>
		/// Copies the shared load values and the Unique flag from settings onto properties, then
		/// lets the NA helper fill in anything specific to BuildingCodePropertiesNA; properties
		/// that are not of that type get only the common fields.
		/// </summary>
		internal static void InitializeBuildingCodeProperties(BuildingCodeProperties properties, IBCBuildingCodeSettings settings)
		{
			// Each value is cast to float on the way in, so any precision the settings value holds
			// beyond float is lost here.
			properties.AtticCeilingDeadLoad = (float)settings.AtticCeilingDeadLoad;
			properties.AtticFloorLiveLoad = (float)settings.AtticFloorLiveLoad;
			properties.AtticWallDeadLoad = (float)settings.AtticWallDeadLoad;
			properties.AtticFloorDeadLoad = (float)settings.AtticFloorDeadLoad;
			properties.RoofTopChordDeadLoad = (float)settings.RoofTopChordDeadLoad;
			properties.Unique = settings.Unique;
			// The type test keeps non-NA property objects away from the NA helper, whose parameter
			// type would not accept them.
			if (properties is BuildingCodePropertiesNA)
			{
				BuildingCodeSettingsMapNA.InitializeBuildingCodeProperties(properties as BuildingCodePropertiesNA, settings);
			}
		}

		/// <summary>
		/// Builds a fresh settings object from the properties, then forces drag loads off for the
		/// result: afterwards RemoveDragLoads is always true.
		/// </summary>
		public static IBCBuildingCodeSettings MapBuildingCode(BuildingCodeProperties buildingCodeProperties, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod)
		{
			IBCBuildingCodeSettings iBCBuildingCodeSetting = new IBCBuildingCodeSettings();
			// Fills every field first, so the check below sees the RemoveDragLoads value produced
			// by the mapping.
			MapBuildingCode(buildingCodeProperties, iBCBuildingCodeSetting, projectDeadLoad, designMethod);
			// Only when the mapping left RemoveDragLoads false are the four seismic
			// duration-of-load factors reset to 1.33; if it was already true they keep their
			// mapped values. LoadingOptions.SeismicDOL must be non-null on this path or the
			// assignments throw.
			if (!iBCBuildingCodeSetting.LoadingOptions.RemoveDragLoads)
			{
				iBCBuildingCodeSetting.LoadingOptions.RemoveDragLoads = true;
				iBCBuildingCodeSetting.LoadingOptions.SeismicDOL.WoodDry = 1.33;
				iBCBuildingCodeSetting.LoadingOptions.SeismicDOL.WoodWet = 1.33;
				iBCBuildingCodeSetting.LoadingOptions.SeismicDOL.Plate = 1.33;
				iBCBuildingCodeSetting.LoadingOptions.SeismicDOL.Nail = 1.33;
			}
			return iBCBuildingCodeSetting;
		}

		/// <summary>
		/// Returns true when the properties object is NBCC or NA and the non-unique loading options
		/// were mapped onto buildingCodeSettings; returns false, changing nothing, for any other
		/// type or a null properties object.
		/// </summary>
		public static bool MapNonUniqueLoadSettings(IBCBuildingCodeSettings buildingCodeSettings, BuildingCodeProperties buildingCodeProperties)
		{
			bool buildingCodeCanUnique = false;
			// NBCC is tested before NA so an NBCC object always reaches the NBCC-typed overload of
			// the helper and is never routed through the NA branch.
			if (buildingCodeProperties is BuildingCodePropertiesNBCC)
			{
				BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
				if (buildingCodePropertiesNBCC != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_NonUnique(buildingCodeSettings, buildingCodePropertiesNBCC);
					buildingCodeCanUnique = true;
				}
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_NonUnique(buildingCodeSettings, buildingCodePropertiesNA);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Copies load options from source to target; when isJobPropertyChange is true the AC,
		/// sprinkler and moving-office options are left as they are in target, while the drag,
		/// seismic and wind options are copied either way.
		/// </summary>
		public static void CopyNonUniqueLoadSettings(IBCBuildingCodeSettings target, IBCBuildingCodeSettings source, bool isJobPropertyChange)
		{
			if (!isJobPropertyChange)
			{
				BuildingCodeSettingsMapNA.CopyCountryLoadingOptions_ACLoading(target, source);
				BuildingCodeSettingsMapNA.CopyCountryLoadingOptions_SprinklerLoading(target, source);
				BuildingCodeSettingsMapNA.CopyCountryLoadingOptions_MovingOfficeLoading(target, source);
			}
			target.LoadingOptions.RemoveDragLoads = source.LoadingOptions.RemoveDragLoads;
			// Assigns a Clone rather than the source reference;
			// source.LoadingOptions.DragLoadConditionArray must be non-null or this line throws.
			target.LoadingOptions.DragLoadConditionArray = (DragLoadCondArray)source.LoadingOptions.DragLoadConditionArray.Clone();
			// A null SeismicDOL is carried over as null; otherwise target gets a Clone, not the
			// source reference.
			target.LoadingOptions.SeismicDOL = source.LoadingOptions.SeismicDOL == null ? null : (DOL)source.LoadingOptions.SeismicDOL.Clone();
			target.LoadingOptions.WindOnCantilever = source.LoadingOptions.WindOnCantilever;
			target.LoadingOptions.WindOnPorch = source.LoadingOptions.WindOnPorch;
			target.LoadingOptions.WindOnEndVert = source.LoadingOptions.WindOnEndVert;
			target.LoadingOptions.WindOnOverhang = source.LoadingOptions.WindOnOverhang;
		}

		/// <summary>
		/// Same dispatch and return rule as MapNonUniqueLoadSettings, but maps only the AC loading
		/// options into buildingCodeSettings.
		/// </summary>
		public static bool MapACLoadSettings(IBCBuildingCodeSettings buildingCodeSettings, BuildingCodeProperties buildingCodeProperties)
		{
			bool buildingCodeCanUnique = false;
			if (buildingCodeProperties is BuildingCodePropertiesNBCC)
			{
				BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
				if (buildingCodePropertiesNBCC != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(buildingCodeSettings, buildingCodePropertiesNBCC);
					buildingCodeCanUnique = true;
				}
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(buildingCodeSettings, buildingCodePropertiesNA);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Takes properties first and settings second, which selects the other
		/// MapCountryLoadingOptions_ACLoading overload from MapACLoadSettings; returns false for a
		/// properties object that is neither NBCC nor NA.
		/// </summary>
		public static bool MapACLoadProperties(BuildingCodeProperties buildingCodeProperties, IBCBuildingCodeSettings buildingCodeSettings)
		{
			bool buildingCodeCanUnique = false;
			// Casting with as and testing for null does the type check and the cast in one step; a
			// null argument also lands in the false path.
			BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
			if (buildingCodePropertiesNBCC != null)
			{
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(buildingCodePropertiesNBCC, buildingCodeSettings);
				buildingCodeCanUnique = true;
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_ACLoading(buildingCodePropertiesNA, buildingCodeSettings);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Maps the moving-office loading options through the NBCC or NA overload, with the same
		/// true/false result as the other Map*Settings methods.
		/// </summary>
		public static bool MapMovingOfficeLoadSettings(IBCBuildingCodeSettings buildingCodeSettings, BuildingCodeProperties buildingCodeProperties)
		{
			bool buildingCodeCanUnique = false;
			BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
			if (buildingCodePropertiesNBCC != null)
			{
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(buildingCodeSettings, buildingCodePropertiesNBCC);
				buildingCodeCanUnique = true;
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(buildingCodeSettings, buildingCodePropertiesNA);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Argument order mirrors MapMovingOfficeLoadSettings and selects the matching reverse
		/// overload of the moving-office helper.
		/// </summary>
		public static bool MapMovingOfficeLoadProperties(BuildingCodeProperties buildingCodeProperties, IBCBuildingCodeSettings buildingCodeSettings)
		{
			bool buildingCodeCanUnique = false;
			BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
			if (buildingCodePropertiesNBCC != null)
			{
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(buildingCodePropertiesNBCC, buildingCodeSettings);
				buildingCodeCanUnique = true;
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_MovingOfficeLoading(buildingCodePropertiesNA, buildingCodeSettings);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Maps the sprinkler loading options through the NBCC or NA overload; false means neither
		/// type matched and nothing was changed.
		/// </summary>
		public static bool MapSprinklerLoadSettings(IBCBuildingCodeSettings buildingCodeSettings, BuildingCodeProperties buildingCodeProperties)
		{
			bool buildingCodeCanUnique = false;
			BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
			if (buildingCodePropertiesNBCC != null)
			{
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(buildingCodeSettings, buildingCodePropertiesNBCC);
				buildingCodeCanUnique = true;
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(buildingCodeSettings, buildingCodePropertiesNA);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Argument order mirrors MapSprinklerLoadSettings and selects the matching reverse
		/// overload of the sprinkler helper.
		/// </summary>
		public static bool MapSprinklerLoadProperties(BuildingCodeProperties buildingCodeProperties, IBCBuildingCodeSettings buildingCodeSettings)
		{
			bool buildingCodeCanUnique = false;
			BuildingCodePropertiesNBCC buildingCodePropertiesNBCC = buildingCodeProperties as BuildingCodePropertiesNBCC;
			if (buildingCodePropertiesNBCC != null)
			{
				BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(buildingCodePropertiesNBCC, buildingCodeSettings);
				buildingCodeCanUnique = true;
			}
			else
			{
				BuildingCodePropertiesNA buildingCodePropertiesNA = buildingCodeProperties as BuildingCodePropertiesNA;
				if (buildingCodePropertiesNA != null)
				{
					BuildingCodeSettingsMapNA.MapCountryLoadingOptions_SprinklerLoading(buildingCodePropertiesNA, buildingCodeSettings);
					buildingCodeCanUnique = true;
				}
			}

			return buildingCodeCanUnique;
		}

		/// <summary>
		/// Fills an existing settings object from properties: six load values and Unique are copied
		/// for any properties type, then the NA helper adds the rest, and it also receives
		/// projectDeadLoad and designMethod.
		/// </summary>
		public static void MapBuildingCode(BuildingCodeProperties buildingCodeProperties, IBCBuildingCodeSettings buildingCodeSettings, bool projectDeadLoad, LoadDistributionDesignMethodsEnum designMethod)
		{
			buildingCodeSettings.AtticCeilingDeadLoad = buildingCodeProperties.AtticCeilingDeadLoad;
			buildingCodeSettings.AtticFloorLiveLoad = buildingCodeProperties.AtticFloorLiveLoad;
			buildingCodeSettings.AtticFloorDeadLoad = buildingCodeProperties.AtticFloorDeadLoad;
			buildingCodeSettings.AtticWallDeadLoad = buildingCodeProperties.AtticWallDeadLoad;
			buildingCodeSettings.RoofTopChordDeadLoad = buildingCodeProperties.RoofTopChordDeadLoad;
			// RoofTopChordLiveLoad is copied in this direction, unlike
			// InitializeBuildingCodeProperties, which sets only five loads.
			buildingCodeSettings.RoofTopChordLiveLoad = buildingCodeProperties.RoofTopChordLiveLoad;
			buildingCodeSettings.Unique = buildingCodeProperties.Unique;
			BuildingCodePropertiesNA buildingCodetype = buildingCodeProperties as BuildingCodePropertiesNA;
			// For a properties object that is not BuildingCodePropertiesNA, projectDeadLoad and
			// designMethod are ignored.
			if (buildingCodetype != null)
			{
				BuildingCodeSettingsMapNA.MapBuildingCode(buildingCodetype, buildingCodeSettings, projectDeadLoad, designMethod);
			}
		}

		/// <summary>
		/// Returns the display name for a TestsOn key and returns any other string unchanged, for
		/// example "TestsOn3" gives "Dead Loads" while "TestsOn8" comes back as "TestsOn8"; a null
		/// testName throws on the first CompareTo.
		/// </summary>
		public static string GetLoadsetName(string testName)
		{
			string returnName = testName;
			// string.CompareTo uses culture-sensitive comparison and returns 0 for equal strings,
			// so each branch matches only its exact key.
			if (testName.CompareTo("TestsOn1") == 0)
			{
				returnName = "Live Loads";
			}
			else if (testName.CompareTo("TestsOn2") == 0)
			{
				returnName = "Total Load";
			}
			else if (testName.CompareTo("TestsOn3") == 0)
			{
				returnName = "Dead Loads";
			}
			else if (testName.CompareTo("TestsOn4") == 0)
			{
				returnName = "Wind Live";
			}
			else if (testName.CompareTo("TestsOn5") == 0)
			{
				returnName = "Wind Total";
			}
			else if (testName.CompareTo("TestsOn6") == 0)
			{
				// TestsOn6 gives the same name as TestsOn1, so the two keys cannot be told apart
				// from the returned name.
				returnName = "Live Loads";
			}
			else if (testName.CompareTo("TestsOn7") == 0)
			{
				// This name ends in "Loads", while TestsOn2 gives "Total Load", so the two results
				// are different strings.
				returnName = "Total Loads";
			}
			return returnName;
		}
	}
}
