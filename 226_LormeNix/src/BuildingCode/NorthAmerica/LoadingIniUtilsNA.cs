/*
 * Supplies North American loading option lists, default values and coefficient lookups for the
 * building code settings. Most methods build a fresh array of LoadingItem pairs, each a label
 * (usually localized through GlobalResources) and a value. Which array comes back depends on the
 * building code category from BuildingCodeSettingsUtilsNA and on the wind or snow edition
 * predicates in LoadingUtilsNA. The numeric lookups cast enum values to int and use them as row or
 * column indices into static tables, so those enums' integer order must match the table order. The
 * only shared state is these static tables, which are filled once when the type is initialized.
 * SetSafeLoadDefaults is the only method that writes to its argument, and no call order is
 * required.
 */
using System;

using LormeNix.BuildingCode;
using LormeNix.Foundation.Units;
using LormeNix.Defaults;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace LormeNix.BuildingCode.NorthAmerica
{
	using BuildingCode = LormeNix.Defaults.BuildingCode;
	using ThermalFactor = LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor;
	using LoadingStandardType = LormeNix.Defaults.LoadingStandardType;
	using ExposureCategory = LormeNix.Defaults.ExposureCategory;
	using ImportanceFactor = LormeNix.Engineering.BuildingCode.ASCE.ImportanceFactor;

	/// <summary>
	/// Every member is static. The tables below are built by static field initializers, so the
	/// UnitsAPI conversions inside them run once, when the type is first used, and the stored
	/// values do not change afterwards.
	/// </summary>
	public class LoadingIniUtilsNA
	{
		#region LimitedAccess
		/// <summary>
		/// Parallel to _limitedAccessLoadSettings: the description at index i selects the settings
		/// at index i. Callers identify an option by this exact text, so editing a string changes
		/// which input GetLimitedAccessLoadSettings accepts.
		/// </summary>
		static private string[] _limitedAccessLoadDescriptions = new string[] { "No Limited Access Load", 
																		 "BOCA 42inches BC Load", 
																		 "Carolina 6' BC Load", 
																		 "IBC/IRC 42\"x24\" BC Load" };

		/// <summary>
		/// Entries keep the order of _limitedAccessLoadDescriptions, and entry 0 is all zeros and
		/// false. In the other three, the first argument is 20 psf converted to internal pressure
		/// units and the remaining arguments are passed as written. Reordering or adding to only
		/// one of the two arrays would pair descriptions with the wrong settings.
		/// </summary>
		static private LimitedAccessLoadSettings[] _limitedAccessLoadSettings = 
								new LimitedAccessLoadSettings[] { 						 
								new LimitedAccessLoadSettings(0.0, 0.0, 0.0, false),
								new LimitedAccessLoadSettings(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(20.0, PressureMeasurementUnit.PoundsPerSquareFeet), 42.0, 12.0, false),	
								new LimitedAccessLoadSettings(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(20.0, PressureMeasurementUnit.PoundsPerSquareFeet), 72.0, 0.1, true),
								new LimitedAccessLoadSettings(UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(20.0, PressureMeasurementUnit.PoundsPerSquareFeet), 42.0, 24.0, false) };

		/// <summary>
		/// Get limited access load descriptions.
		/// </summary>
		/// <returns>array of limited access load descriptions.</returns>
		static public string[] GetLimitedAccessLoadDescriptions()
		{
			// Array.Clone makes a new array that holds the same string references. A caller can
			// reorder or overwrite entries in the result without touching the static table, and
			// the strings themselves are immutable.
			return (string[])_limitedAccessLoadDescriptions.Clone();
		}
			
		/// <summary>
		/// Scans the description array with the two-argument string.Compare, which is
		/// culture-sensitive and case-sensitive, until it finds an exact match. It returns a clone
		/// of the settings at the same index, so the caller may change it freely. For example,
		/// "Carolina 6' BC Load" matches index 2 and yields a copy of the entry built with 72.0,
		/// 0.1 and true.
		/// </summary>
		static public LimitedAccessLoadSettings GetLimitedAccessLoadSettings(string str)
		{
			for (int i = 0; i < _limitedAccessLoadDescriptions.Length; ++ i)
				if (string.Compare(str, _limitedAccessLoadDescriptions[i]) == 0)
					return (LimitedAccessLoadSettings)_limitedAccessLoadSettings[i].Clone();
			// Reached when no description matches, including for null input, because
			// string.Compare orders null before any string and never returns 0 for it. Callers
			// must check for null.
			return null;
		}

		#endregion LimitedAccess
	
		#region LoadCombinationReduction

		/// <summary>
		/// Get Load Combination Reduction Factors.
		/// </summary>
		/// <returns>array Load Combination Reductions.</returns>
		static public LoadingItem<int>[] GetAvailableLoadCombinationReductionsEx(BuildingCodePropertiesNA bcs)
		{
			LoadingItem<int>[] availableLoadCombinationReductions;
			// The choices depend only on the category of BuildingCodeEng, not on the exact code
			// within that category.
			switch (BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(bcs.BuildingCodeEng))
			{
				// IBC and FBC share one list. Inside it, the license check decides whether option
				// 3 is offered.
				case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC:
				case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.FBC:
					// ProfessionalLicense.IsExpertEngineeringUser is read on every call, so the
					// list can change while the program runs if that flag changes.
					bool isExpertEngineeringUser = ProfessionalLicense.IsExpertEngineeringUser;
					if (isExpertEngineeringUser)
					{
						// The int values 0 to 3 are the stored reduction choice. Unlike most lists
						// here, these labels are fixed English text and do not come from
						// GlobalResources.
						availableLoadCombinationReductions = new LoadingItem<int>[] { new LoadingItem<int>("Standard - No reduction", 0),
																		   new LoadingItem<int>("Multiple Live Load Reduction", 1),
																		   new LoadingItem<int>("Multiple LL Red. (Wind + Live)", 2),
																		   new LoadingItem<int>("Multiple LL Red. (all combinations)", 3) };
					}
					else
					{
						// The list for users who are not experts stops at value 2. A stored value
						// of 3 therefore has no matching entry here for those users.
						availableLoadCombinationReductions = new LoadingItem<int>[] { new LoadingItem<int>("Standard - No reduction", 0),
																		   new LoadingItem<int>("Multiple Live Load Reduction", 1),
																		   new LoadingItem<int>("Multiple LL Red. (Wind + Live)", 2) };
					}
					break;
				case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.NBCC:
					// For NBCC only value 0 is offered, so no reduction can be selected.
					availableLoadCombinationReductions = new LoadingItem<int>[] { new LoadingItem<int>("Standard - No reduction", 0) };
					break;
				default:
					// Every other category gets an empty array, never null, so callers can iterate
					// the result without a null check.
					availableLoadCombinationReductions = new LoadingItem<int>[]{};
					break;
			}

			return availableLoadCombinationReductions;
		}
		#endregion LoadCombinationReduction

		#region DeadLoad

		/// <summary>
		/// Column indices into the importance tables: column 0 is I0 and column 1 is I100. They are
		/// read through GetValueFromITable.
		/// </summary>
		private static readonly int _I0Index = 0;
		private static readonly int _I100Index = 1;
		/// <summary>
		/// Column 2 exists only in _rI98And02. GetCiValue reads it directly, and GetValueFromITable
		/// is never called with this index, so the two-column tables are not read at column 2.
		/// </summary>
		private static readonly int _CiIndex = 2;

		/// <summary>
		/// Get top chord's dead load values and descriptions.
		/// </summary>
		/// <returns>array of top chord's dead load values and descriptions.</returns>
		static public LoadingItem<double>[] GetAvailableTopChodDeadLoads()
		{
			// Each value is the raw psf figure that also appears in its label, for example 10.00
			// for ceramic tile. Unlike the live load defaults, these values do not go through
			// UnitsAPI.ConvertToInternal.
			return new LoadingItem<double>[]{	  new LoadingItem<double>("2x4 Top chord @ 24 in. o/c (1.25 psf.)", 1.25),
														  new LoadingItem<double>("2x6 Top chord @ 24 in. o/c (1.75 psf.)", 1.75),
														  new LoadingItem<double>("1/2 in. Plywood (1.5 psf.)", 1.50),
														  new LoadingItem<double>("5/8 in. Plywood (1.8 psf.)", 1.80),
														  new LoadingItem<double>("3/4 in. Plywood (2.3 psf.)", 2.30),
														  new LoadingItem<double>("1-1/8 in. Plywood (3.4 psf.)", 3.40),
														  new LoadingItem<double>("Asphalt shingles (2.5 psf.)", 2.50),
														  new LoadingItem<double>("Wood shingles (2 psf.)", 2.00),
														  new LoadingItem<double>("3/4 in. Ceramic or quarry tile (10 psf.)", 10.00),
														  new LoadingItem<double>("Gyp-crete (3/4 in.) (6.5 psf.)", 6.50),
														  new LoadingItem<double>("Linoleum of soft tile (1.5 psf.)", 1.50),
														  new LoadingItem<double>("Corugated Galvanized steel 16 ga. (2.9 psf.)", 2.90),
														  new LoadingItem<double>("Corugated Galvanized steel 20 ga. (1.8 psf.)", 1.80),
														  new LoadingItem<double>("Corugated Galvanized steel 22 ga. (1.5 psf.)", 1.50),
														  new LoadingItem<double>("Corugated Galvanized steel 24 ga. (1.3 psf.)", 1.30),
														  new LoadingItem<double>("Regular Concrete (1 in. thick) (12 psf.)", 12.00),
														  new LoadingItem<double>("Lightweight concrete (1 in. thick) (8 psf.)", 8.00),
														  new LoadingItem<double>("2 in. decking (4.3 psf.)", 4.30),
														  new LoadingItem<double>("Tectum (1 in. thick) (2 psf.)", 2.00),
														  new LoadingItem<double>("Poured Gypsum (1 in. thick) (6.5 psf.)", 6.50),
														  new LoadingItem<double>("Vermiculite Concrete (1 in. thick) (2.7 psf.)", 2.70),
														  new LoadingItem<double>("Miscelaneous minimum (1.5 psf.)", 1.50)};
		}

		/// <summary>
		/// Get bottom chord's dead loads values and descriptions.
		/// </summary>
		/// <returns>array of dottom chord's dead load values and descriptions.</returns>
		static public LoadingItem<double>[] GetAvailableBottomChordDeadLoads()
		{
			// As with the top chord list, the values are raw psf numbers that match their labels
			// and are not converted to internal units.
			return new LoadingItem<double>[]{	  new LoadingItem<double>("2x4 Bottom chord @ 24 in. o/c (1.25 psf.)", 1.25), 
														  new LoadingItem<double>("2x6 Bottom chord @ 24 in. o/c (1.75 psf.)", 1.75), 
														  new LoadingItem<double>("1/2 in. Gypsum board (2 psf.)", 2.00),
														  new LoadingItem<double>("5/8 in. Gypsum board (2.8 psf.)", 2.80),
														  new LoadingItem<double>("Plaster (1 in. thick) (8 psf.)", 8.00),
														  new LoadingItem<double>("Acoustical fiber tile (1 psf.)", 1.00),
														  new LoadingItem<double>("Rigid fiberglass insulation 1 inch (1.5 psf.)", 1.50),
														  new LoadingItem<double>("Metal suspension for tile (0.5 psf.)", 0.50),
														  new LoadingItem<double>("Wood suspension for tile (2 psf.)", 2.00),
														  new LoadingItem<double>("Roll or batt insulation 1 inch (0.3 psf.)", 0.30),
														  new LoadingItem<double>("Blown glass or rock wool 1 inch (0.3 psf.)", 0.30),
														  new LoadingItem<double>("Miscelaneous minimum (1.5 psf.)", 1.50)};
		}

		/// <summary>
		/// Get attic dead loads values and descriptions.
		/// </summary>
		/// <returns>array of attic dead loads values and settings.</returns>
		static public LoadingItem<double>[] GetAvailableAtticDeadLoads()
		{
			// The attic list uses the same raw psf convention. Several labels repeat entries from
			// the top chord list with the same values, such as the plywood thicknesses and the
			// tile.
			return new LoadingItem<double>[]{	  new LoadingItem<double>("2x8 Bottom chord @ 24 in. o/c (1.5 psf.)", 1.50), 
														  new LoadingItem<double>("2x10 Bottom chord @ 24 in. o/c (1.9 psf.)", 1.90),
														  new LoadingItem<double>("2x12 Bottom chord @ 24 in. o/c (2.2 psf.)", 2.20),
														  new LoadingItem<double>("1/2 in Plywood (1.5 psf.)", 1.50), 
														  new LoadingItem<double>("5/8 in. Plywood (1.8 psf.)", 1.80), 
														  new LoadingItem<double>("3/4 in. Plywood (2.3 psf.)", 2.30), 
														  new LoadingItem<double>("Hardwood (1 inch thick) (4 psf.)", 4.00), 
														  new LoadingItem<double>("Linoleum or soft tile (1.5 psf.)", 1.50), 
														  new LoadingItem<double>("3/4 in. Ceramic or quarry tile (10 psf.)", 10.00), 
														  new LoadingItem<double>("Gyp-crete (3/4 in.) (6.5 psf.)", 6.50),
														  new LoadingItem<double>("Miscellaneous minimum (1.5 psf.)", 1.50) };

		}

		/// <summary>
		/// Get LIVE loads for Bottom Chord.
		/// </summary>
		/// <returns>the default bottom chord's live load.</returns>
		static public double GetDefaultUBCBottomChordLiveLoad()
		{
			// Converts 10 psf to internal pressure units through the float overload. The float
			// result is widened to double on return, so it carries float precision.
			// GetDefaultIBCBottomChordLiveLoad returns the same value.
			return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
		}

		#endregion DeadLoad

		#region SafeLoad
		/// <summary>
		/// Set defaults
		/// </summary>
		static public void SetSafeLoadDefaults(BuildingCodePropertiesNA bcs)
		{
			// Chooses between the two property types with an is test. Both branches set the same
			// members to the same defaults.
			if (bcs.LoadingStandardProperties is ASCEProperties)
			{																				  
				// The cast always succeeds here because of the is test above. The writes below
				// change the object held by bcs in place.
				ASCEProperties asceProperties = (ASCEProperties)bcs.LoadingStandardProperties;
				asceProperties.IsOfficeMovingLoadUniform = true;
				asceProperties.IsOfficeMovingLoadMidPnl = true;
				asceProperties.IsOfficeMovingLoadAtPanelPoints = true;
				asceProperties.ShouldPerformOfficeMovingLoadShearCheck = true;
				// The shear check distance is 0.5 ft converted to internal length units.
				asceProperties.OfficeMovingLoadShearCheckDist = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.5, LengthMeasurementUnit.Foot); 
				// These template names are plain strings stored in the properties: "Floor" for
				// floor trusses and "Snow" for attic trusses.
				asceProperties.OfficeMovingLoadLCTemplateFloor = "Floor";
				asceProperties.OfficeMovingLoadLCTemplateAttic = "Snow";
				// The load comes from GetDefaultSafeLoad. The chained assignment on the next line
				// gives length and width the same 2.5 ft value.
				asceProperties.OfficeMovingLoad = GetDefaultSafeLoad();
				asceProperties.OfficeMovingLoadLength = asceProperties.OfficeMovingLoadWidth = GetDefaultSafeLengthOfLoad(); 
			}
			else //assume LoadingStandardPropertiesNBCC
			{
				// Anything that is not ASCEProperties is cast to LoadingStandardPropertiesNBCC.
				// Any other type, or a null LoadingStandardProperties, makes this cast throw
				// InvalidCastException or leads to a NullReferenceException on the next line.
				LoadingStandardPropertiesNBCC nbccProperties = (LoadingStandardPropertiesNBCC)bcs.LoadingStandardProperties;
				nbccProperties.IsOfficeMovingLoadUniform = true;
				nbccProperties.IsOfficeMovingLoadMidPnl = true;
				nbccProperties.IsOfficeMovingLoadAtPanelPoints = true; 
				nbccProperties.ShouldPerformOfficeMovingLoadShearCheck = true;
				nbccProperties.OfficeMovingLoadShearCheckDist = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(0.5, LengthMeasurementUnit.Foot); 
				nbccProperties.OfficeMovingLoadLCTemplateFloor = "Floor";
				nbccProperties.OfficeMovingLoadLCTemplateAttic = "Snow";
				nbccProperties.OfficeMovingLoad = GetDefaultSafeLoad();
				nbccProperties.OfficeMovingLoadLength = nbccProperties.OfficeMovingLoadWidth = GetDefaultSafeLengthOfLoad(); 
			}
		}

		/// <summary>
		/// Get Safe Load Default
		/// </summary>
		/// <returns>the default safe load.</returns>
		static public double GetDefaultSafeLoad()
		{
			// The safe load is 2000 pounds, given as a mass unit rather than a force or pressure
			// unit. It is converted through the float overload and widened to double.
			return UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(2000.0f, MassMeasurementUnit.Pound); 
		}

		/// <summary>
		/// Get safe length of load default
		/// </summary>
		/// <returns>the safe length of load default.</returns>
		static public double GetDefaultSafeLengthOfLoad()
		{
			// 2.5 feet converted to internal length units. It is used as both the length and the
			// width of the safe load.
			return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(2.5f, LengthMeasurementUnit.Foot); 
		}
		#endregion SafeLoad

		#region Wind
		/// <summary>
		/// Get LIVE loads for Bottom Chord.
		/// </summary>
		/// <returns>the default bottom chord's live load.</returns>
		static public double GetDefaultIBCBottomChordLiveLoad()
		{
			// Same value as GetDefaultUBCBottomChordLiveLoad: 10 psf converted to internal
			// pressure units with float precision.
			return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
		}

		static public LoadingItem<LoadingStandardType>[] GetAvailableSnowDesignMethodsEx(BuildingCodePropertiesNA bcs)
		{
			// Casts bcs to BuildingCodePropertiesIBC, so passing any other
			// BuildingCodePropertiesNA subtype throws InvalidCastException. The result then
			// depends only on BuildingCodeEng.
			return GetAvailableSnowDesignMethods(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng);
		}

		/// <summary>
		/// Get available snow design methods for the given building code.
		/// </summary>
		/// <param name="bc">The building code (enum Building Code from assembly BuildingCodeSystem).</param>
		/// <returns>the a array of snow design methods.</returns>
		static public LoadingItem<LoadingStandardType>[] GetAvailableSnowDesignMethods(BuildingCode bc)
		{
			// IBC codes get every ASCE snow edition, listed from oldest to newest.
			if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(bc))
				return new LoadingItem<LoadingStandardType>[] { new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_98"), LoadingStandardType.SNOW_ASCE_98),
															 new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_02"), LoadingStandardType.SNOW_ASCE_02),
															 new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_05"), LoadingStandardType.SNOW_ASCE_05),
															 new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_10"), LoadingStandardType.SNOW_ASCE_10),
															 new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_16"), LoadingStandardType.SNOW_ASCE_16),
									 									 new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_22"), LoadingStandardType.SNOW_ASCE_22) };

			// The two older ASCE wind codes are offered only the newest snow edition.
			if (bc == BuildingCode.BC_ASCE95_WIND || bc == BuildingCode.BC_ASCE93_WIND)
				return new LoadingItem<LoadingStandardType>[] { new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_22"), LoadingStandardType.SNOW_ASCE_22) };

			// Any other code gets an empty array, so no snow method can be chosen for it.
			return new LoadingItem<LoadingStandardType>[] { };
		}


		static public LoadingItem<SnowTerrainExposureCategory>[] GetAvailableSnowTerrainExposureCategories()
		{
			// All three labels come from GlobalResources. The enum value, not the label, is what a
			// caller stores.
			return new LoadingItem<SnowTerrainExposureCategory>[] { new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_OpenTerrain"), SnowTerrainExposureCategory.OpenTerrain),
														    new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_DenselyForested"), SnowTerrainExposureCategory.DenselyForested),
														    new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_AllOthers"), SnowTerrainExposureCategory.AllOthers) };
		}


		static public LoadingItem<RoofExposureCategory>[] GetAvailableIBCRoofExposureCategories()
		{
			// The same three roof exposure choices are returned for every code.
			// RoofExposureCategory.Unknown is not offered here, although
			// GetAvailableWindExposureCategoriesEx tests for it.
			return new LoadingItem<RoofExposureCategory>[] {  new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_FullyExposed"), RoofExposureCategory.FullyExposed),
													    new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_PartiallyExposed"), RoofExposureCategory.PartiallyExposed),
													    new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_Sheltered"), RoofExposureCategory.Sheltered) };
		}


		/// <summary>
		/// Get available snow surfaces.
		/// </summary>
		/// <returns>the a array of snow surfaces.</returns>
		static public LoadingItem<int>[] GetAvailableIBCSnowSurfaces()
		{
			// The surfaces are identified by the plain ints 1 and 2, not by an enum, so the
			// meaning of these numbers lives only in the labels.
			return new LoadingItem<int>[] { new LoadingItem<int>(GlobalResources.GetString("RoofSurface_Unobstructed_Slippery"), 1),
										new LoadingItem<int>(GlobalResources.GetString("RoofSurface_Other"), 2) };
		}

		/// <summary>
		/// Get available unbalanced snow methods for the given building code.
		/// </summary>
		/// <param name="buildingCode">The building code (enum Building Code from assembly BuildingCodeSystem).</param>
		/// <returns>the a array of snow design methods.</returns>
		static public string[] GetAvailableUnbalancedSnowMethods(BuildingCode buildingCode)
		{
			// Only the six listed codes support unbalanced snow method selection. Both returned
			// labels are fixed English text.
			switch (buildingCode)
			{
				case BuildingCode.BC_CNBC:
				case BuildingCode.BC_NBC:
				case BuildingCode.BC_SBC:
				case BuildingCode.BC_UBC97:
				case BuildingCode.BC_UBC94:
				case BuildingCode.BC_SBC97:
					return new string[]{ "Standard", "NBCC 1995" };
			}
			// Every other building code gets an empty array.
			return new string[]{ };
		}

		/// <summary>
		/// Get available wind design methods for the given building code.
		/// </summary>
		/// <param name="buildingCode">The building code (enum Building Code from assembly BuildingCodeSystem).</param>
		/// <returns>the a array of wind design methods.</returns>
		static public LoadingItem<WindLoadingStandardType>[] GetAvailableWindDesignMethods(BuildingCode buildingCode)
		{
			// The category and the four edition flags are computed once, before any branch. Each
			// branch then tests these values.
			BuildingCodeSettingsUtilsNA.BuildingCodeCategory bccategory = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);
			bool is05WindDesignMethodRequired = LoadingUtilsNA.Is05WindDesignMethodRequired(buildingCode);
			bool is10WindDesignMethodRequired = LoadingUtilsNA.Is10WindDesignMethodRequired(buildingCode);
			bool is16WindDesignMethodRequired = LoadingUtilsNA.Is16WindDesignMethodRequired(buildingCode);
			bool is22WindDesignMethodRequired = LoadingUtilsNA.Is22WindDesignMethodRequired(buildingCode);
			// IBC and FBC choose the list by the newest edition their flags require.
			if (bccategory == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC ||
				bccategory == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.FBC)
			{
				// The flags are tested from newest to oldest, so if several are true the newest
				// edition wins. Each edition's list has the same shape: CC, MWFRS, MWFRS all
				// heights, hybrid, hybrid all heights, then user-defined.
				if (is22WindDesignMethodRequired)
				{
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_22"), WindLoadingStandardType.WIND_ASCE_CC_22), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_22"), WindLoadingStandardType.WIND_ASCE_MWFRS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_22"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_22"), WindLoadingStandardType.WIND_ASCE_HYBRID_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_22"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
				}
				else if (is16WindDesignMethodRequired)
				{
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_16"), WindLoadingStandardType.WIND_ASCE_CC_16), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
				}
				else if (is10WindDesignMethodRequired)
				{
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_10"), WindLoadingStandardType.WIND_ASCE_CC_10), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
				}
				else if (is05WindDesignMethodRequired)
				{
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_05"), WindLoadingStandardType.WIND_ASCE_CC_05), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
				}
				else
				{
					// When no edition is required, every edition from 98 to 22 is offered, grouped
					// by method type. The all-heights groups start at 02, and user-defined comes
					// last.
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_98"), WindLoadingStandardType.WIND_ASCE_CC_98), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_02"), WindLoadingStandardType.WIND_ASCE_CC_02), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_05"), WindLoadingStandardType.WIND_ASCE_CC_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_10"), WindLoadingStandardType.WIND_ASCE_CC_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_16"), WindLoadingStandardType.WIND_ASCE_CC_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_22"), WindLoadingStandardType.WIND_ASCE_CC_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_98"), WindLoadingStandardType.WIND_ASCE_MWFRS_98), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_02),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_22"), WindLoadingStandardType.WIND_ASCE_MWFRS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_98"), WindLoadingStandardType.WIND_ASCE_HYBRID_98),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_02),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_22"), WindLoadingStandardType.WIND_ASCE_HYBRID_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_02), 
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_22"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_02),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_10),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_16),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_22"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_22),
																new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
				}
			}
			else if (bccategory == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
			{
				// HUD gets its single method only when no newer edition is required. Otherwise the
				// code falls through to the empty array at the end.
				if (!is05WindDesignMethodRequired &&
					!is10WindDesignMethodRequired &&
					!is16WindDesignMethodRequired &&
					!is22WindDesignMethodRequired)
				{
					return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_HUD_CC"), WindLoadingStandardType.WIND_HUD_CC) };
				}
			}
			else
			{
				// NBC, SBC and UBC share one list. Any other category, for example NBCC, reaches
				// no case and returns the empty array.
				switch(bccategory)
				{
					case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.NBC:
					case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.SBC:
					case BuildingCodeSettingsUtilsNA.BuildingCodeCategory.UBC:
						if (!is05WindDesignMethodRequired &&
							!is10WindDesignMethodRequired &&
							!is16WindDesignMethodRequired &&
							!is22WindDesignMethodRequired)
						{
							// Offers the editions 93 through 05 and no later ones. The 93 CC and
							// MWFRS labels map to the _NBC enum values.
							return new LoadingItem<WindLoadingStandardType>[] { new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_93"), WindLoadingStandardType.WIND_ASCE_CC_93_NBC), 
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_93"), WindLoadingStandardType.WIND_ASCE_MWFRS_93_NBC),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_95"), WindLoadingStandardType.WIND_ASCE_CC_95),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_95"), WindLoadingStandardType.WIND_ASCE_MWFRS_95),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_98"), WindLoadingStandardType.WIND_ASCE_CC_98), 
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_98"), WindLoadingStandardType.WIND_ASCE_MWFRS_98),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_02"), WindLoadingStandardType.WIND_ASCE_CC_02), 
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_02),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_05"), WindLoadingStandardType.WIND_ASCE_CC_05),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_05),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_93"), WindLoadingStandardType.WIND_ASCE_HYBRID_93),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_95"), WindLoadingStandardType.WIND_ASCE_HYBRID_95),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_98"), WindLoadingStandardType.WIND_ASCE_HYBRID_98),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_02),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_05),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_02), 
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_02),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05),
																		new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF) };
						}
						// Leaves the switch when a newer edition is required, so the method
						// returns the empty array below.
						break;
				}
			}
			// The result for any category or flag combination that no branch above handles.
			return new LoadingItem<WindLoadingStandardType>[]{};
		}


		static public LoadingItem<ExposureCategory>[] GetAvailableWindExposureCategoriesEx(BuildingCodePropertiesNA bcs)
		{
			// bcs is cast to BuildingCodePropertiesIBC throughout, so other subtypes throw
			// InvalidCastException. FBC with high-velocity hurricane zones enabled gets only the
			// two most open exposures.
			if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng) && 
				((BuildingCodePropertiesIBC)bcs).LoadingOptions.FBCHiVelHurricaneZones)
			{
				return new LoadingItem<ExposureCategory>[] {  new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
														new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain) };
			}
			else if ((BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng) && 
				((BuildingCodePropertiesIBC)bcs).LoadingOptions.RoofExposureCategory == RoofExposureCategory.Unknown) ||
				LoadingUtilsNA.Is02WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType) ||
				LoadingUtilsNA.Is05WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType)||
				LoadingUtilsNA.Is10WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType) ||
				LoadingUtilsNA.Is16WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType) ||
				LoadingUtilsNA.Is22WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType) ||
				((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_02 ||
				((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_05 ||
				((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_10 ||
				((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_16 ||
				((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_22)
			{		
				// This list drops SnowLoadingOnly but keeps the same three wind exposures.
				return new LoadingItem<ExposureCategory>[] {  new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
														new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
														new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain) };

			}
			// The fallback list puts SnowLoadingOnly first. It is reached, for example, by a
			// non-IBC code with a pre-02 wind method and a pre-02 snow edition.
			return new LoadingItem<ExposureCategory>[] { new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SnowLoadingOnly"), ExposureCategory.SnowLoadingOnly),
												   new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
												   new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
												   new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain)   };
		}

		static public ExposureCategory GetDefaultWindExposureCategory()
		{
			// This default exposure is the same one the CC lookups below force for the 93 and 95
			// MWFRS and hybrid methods.
			return ExposureCategory.ScatteredObstructions;
		}

		/// <summary>
		/// Rows are indexed by (int)ExposureCategory. Columns are read by GetAlfaValue (column 0),
		/// GetZgValue (column 1) and GetD0Value (column 2). Each table has four rows, so the
		/// category must cast to 0 through 3, or the lookup throws IndexOutOfRangeException.
		/// </summary>
		static private double[,] _ZgD0Pre95 = new double[,] { {3.0, 1500.0, .025},
														{4.5, 1200.0, .01},
														{7.0, 900.0, .005},
														{10.0, 700.0, .003} };

		/// <summary>
		/// The table used for 22 methods. Its row 0 is all zeros, so any category that casts to 0
		/// returns 0.0 from all three accessors.
		/// </summary>
		static private double[,] _ZgASCE722 = new double[,] { {0.0, 0.0, 0.0},
														  {7.5, 3280.0, .01},
														  {9.8, 2460.0, .005},
														  {11.5, 1935.0, .003} };

		/// <summary>
		/// Used for every method that is neither pre-95 nor 22, including the 95 through 16
		/// editions and any method that the pre-95 and 22 predicates both reject.
		/// </summary>
		static private double[,] _ZgDoPost95 = new double[,] { {5.0, 1500.0, .025},
														 {7.0, 1200.0, .01},
														 {9.5, 900.0, .005},
														 {11.5, 700.0, .003} };

		/// <summary>
		/// Get alpha value for the given wind exposure category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the alpha value.</returns>
		static public double GetAlfaValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{						  
			// The table is chosen in order: pre-95 first, then 22, then the post-95 table for
			// everything else. For example, a 16 method with a category that casts to 1 returns
			// _ZgDoPost95[1, 0], which is 7.0.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
				return _ZgD0Pre95[(int)windExposureCategory, 0];
			else if (LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				return _ZgASCE722[(int)windExposureCategory, 0];
			else
				return _ZgDoPost95[(int)windExposureCategory, 0];
		}

		/// <summary>
		/// Get Zg value for the give wind exposure category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the Zg value.</returns>
		static public double GetZgValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{		 
			// Same table choice as GetAlfaValue, reading column 1. For example, a 22 method with a
			// category that casts to 2 returns 2460.0.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
				return _ZgD0Pre95[(int)windExposureCategory, 1];
			else if (LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				return _ZgASCE722[(int)windExposureCategory, 1];
			else
				return _ZgDoPost95[(int)windExposureCategory, 1];
		}

		/// <summary>
		/// Get D0 value for the give wind exposure category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the D0 value.</returns>
		static public double GetD0Value(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{		 
			// Same table choice, reading column 2. For example, a pre-95 method with a category
			// that casts to 3 returns 0.003.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
				return _ZgD0Pre95[(int)windExposureCategory, 2];
			else if (LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				return _ZgASCE722[(int)windExposureCategory, 2];
			else 
				return _ZgDoPost95[(int)windExposureCategory, 2];
		}

		/// <summary>
		/// Get alpha value for the given wind expoture category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the alpha value.</returns>
		static public double GetAlfaCCValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{
			// For the four 93 and 95 MWFRS and hybrid methods, the passed category is ignored and
			// the ScatteredObstructions row is used. Every other method passes the caller's
			// category through unchanged.
			switch (windDesignMethod)
			{
				case WindLoadingStandardType.WIND_ASCE_MWFRS_93_NBC:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_93:
				case WindLoadingStandardType.WIND_ASCE_MWFRS_95:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_95:
					return GetAlfaValue(ExposureCategory.ScatteredObstructions, windDesignMethod);
				default:
					return GetAlfaValue(windExposureCategory, windDesignMethod);
			}
		}

		/// <summary>
		/// Get Zg value for the give wind expoture category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the Zg value.</returns>
		static public double GetZgCCValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{		 
			// Applies the same forced ScatteredObstructions row as GetAlfaCCValue, but through
			// GetZgValue.
			switch (windDesignMethod)
			{
				case WindLoadingStandardType.WIND_ASCE_MWFRS_93_NBC:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_93:
				case WindLoadingStandardType.WIND_ASCE_MWFRS_95:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_95:
					return GetZgValue(ExposureCategory.ScatteredObstructions, windDesignMethod);
				default:
					return GetZgValue(windExposureCategory, windDesignMethod);
			}
		}

		/// <summary>
		/// Get D0 value for the give wind expoture category and wind design method.
		/// </summary>
		/// <param name="windExposureCategory">Enum which represent Wind Exposure Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <returns>the D0 value.</returns>
		static public double GetD0CCValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
		{		 
			// Applies the same forced ScatteredObstructions row as GetAlfaCCValue, but through
			// GetD0Value.
			switch (windDesignMethod)
			{
				case WindLoadingStandardType.WIND_ASCE_MWFRS_93_NBC:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_93:
				case WindLoadingStandardType.WIND_ASCE_MWFRS_95:
				case WindLoadingStandardType.WIND_ASCE_HYBRID_95:
					return GetD0Value(ExposureCategory.ScatteredObstructions, windDesignMethod);
				default:
					return GetD0Value(windExposureCategory, windDesignMethod);
			}
		}

		/// <summary>
		/// Get avaiable wind occupancy factors.
		/// </summary>
		/// <param name="windDesignMethod"></param>
		/// <returns>array of wind occupancy factors values and descriptions.</returns>
		static public LoadingItem<ImportanceFactor>[] GetAvailableWindOccupancyCategories(WindLoadingStandardType windDesignMethod)
		{
			// The HUD method offers no occupancy choice and gets an empty array.
			if (windDesignMethod == WindLoadingStandardType.WIND_HUD_CC)
				return new LoadingItem<ImportanceFactor>[] {};

			// Pre-95 methods use their own resource keys, with the Pre95 prefix, and list
			// General_Construction first.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
				return new LoadingItem<ImportanceFactor>[] { new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_General_Construction"), ImportanceFactor.General_Construction), 
														new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Assembly_Halls"), ImportanceFactor.Assembly_Halls),
														new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Essential_Facilities"), ImportanceFactor.Essential_Facilities),
														new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Farm_Buildings"), ImportanceFactor.Farm_Buildings) };

			// Every other method, including user-defined, lists Farm_Buildings first. The enum
			// values are the same as in the pre-95 list, and only the labels and order differ.
			return new LoadingItem<ImportanceFactor>[] { new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Farm_Buildings"), ImportanceFactor.Farm_Buildings),
													 new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_General_Construction"), ImportanceFactor.General_Construction),
													 new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Assembly_Halls"), ImportanceFactor.Assembly_Halls),
													 new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Essential_Facilities"), ImportanceFactor.Essential_Facilities) };
		}

		/// <summary>
		/// Get default wind occupancy factors.
		/// </summary>
		/// <param name="windDesignMethod"></param>
		/// <returns>default wind occupancy factor.</returns>
		static public ImportanceFactor GetDefaultWindOccupancyCategory(WindLoadingStandardType windDesignMethod)
		{
			// The default differs by era: Farm_Buildings for pre-95 methods and
			// General_Construction for all others.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
				return ImportanceFactor.Farm_Buildings;
			else
				return ImportanceFactor.General_Construction;
		}

		/// <summary>
		/// Gets the I0 values from a table.
		/// </summary>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <param name="occupancyCategory">Enum which represent Occupancy category.</param>
		/// <returns>the I0 value.</returns>
		static public double GetI0Value(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory)
		{
			// Reads column 0 of the importance table that GetValueFromITable selects for the
			// method.
			return GetValueFromITable(windDesignMethod, occupancyCategory, _I0Index);	 
		}

		/// <summary>
		/// Gets I100 value for given wind design method and occupancy category from table.
		/// </summary>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <param name="occupancyCategory">Enum which represent Occupancy category.</param>
		/// <returns>the I100 value.</returns>
		static public double GetI100Value(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory)
		{
			// Reads column 1 of the same table. For example, a 05 method with an occupancy that
			// casts to 0 returns _rI98And02[0, 1], which is 0.77.
			return GetValueFromITable(windDesignMethod, occupancyCategory, _I100Index);	 
		}

		/// <summary>
		/// Rows are indexed by (int)ImportanceFactor, and columns are I0 and I100. There are four
		/// rows, so the importance factor must cast to 0 through 3.
		/// </summary>
		static private double[,] _rIPre95 = new double[,] { {1.05, 1.00},
													  {1.11, 1.07},
													  {1.11, 1.07},
													  {1.00, 0.95} };

		/// <summary>
		/// For the 95 methods, I0 and I100 are equal in every row.
		/// </summary>
		static private double[,] _rI95 = new double[,] { {0.87, 0.87},
													 {1.00, 1.00},														
													 {1.15, 1.15},
													 {1.15, 1.15} };

		/// <summary>
		/// The only table with a third column. GetCiValue reads that column with _CiIndex for IBC
		/// codes with 98 or later methods.
		/// </summary>
		static private double[,] _rI98And02 = new double[,] { {0.87, 0.77, 0.80},
														{1.00, 1.00, 1.00},
														{1.15, 1.15, 1.10},
														{1.15, 1.15, 1.20} };

		/// <summary>
		/// Gets a value from the importance table.
		/// </summary>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <param name="occupancyCategory">Enum which represent Occupancy category.</param>
		/// <returns>the value from the table.</returns>
		static private double GetValueFromITable(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory, int index)
		{
			// Every branch below assigns result, so the initial 1.0 is never the final value
			// without a branch choosing it.
			double result = 1.0;
			// HUD and undefined methods use a neutral factor of 1.0 without any table lookup.
			if ((windDesignMethod == WindLoadingStandardType.WIND_HUD_CC) || (windDesignMethod == WindLoadingStandardType.WIND_NOT_DEFINED))
			{
				result = 1.0;
			}
			else if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod) || (windDesignMethod == WindLoadingStandardType.WIND_USER_DEF))
			{
				// User-defined methods share the pre-95 table. For example, WIND_USER_DEF with an
				// occupancy that casts to 1 and index 0 gives 1.11.
				result = _rIPre95[(int)occupancyCategory, index];
			}
			else if (LoadingUtilsNA.Is95WindDesignMethod(windDesignMethod))
			{
				// Only the 95 methods reach this table.
				result = _rI95[(int)occupancyCategory, index];
			}
			else
			{
				// Everything that is not HUD, not undefined, not pre-95, not user-defined and not
				// 95 uses the 98 and 02 table, which includes the 05 through 22 editions.
				result = _rI98And02[(int)occupancyCategory, index];
			}

			return result;
		}

		/// <summary>
		/// Rows are indexed by (int)BuildingCodeCategory (six rows), and columns by
		/// (int)OccupancyCategory (four columns). The last row is 1.0 throughout. A category or
		/// occupancy outside those ranges throws IndexOutOfRangeException.
		/// </summary>
		static private double[,] _Ci = new double[,] { {1.00, 1.20, 0.80, 1.20},
												{1.00, 1.20, 0.80, 1.20},
												{1.00, 1.15, 0.90, 1.15},
												{1.00, 1.20, 0.80, 1.20},
												{1.00, 1.20, 0.80, 1.20},
												{1.00, 1.00, 1.00, 1.00} };


		/// <summary>
		/// Get Ci for the given wind design method and occupancy category.
		/// </summary>
		/// <param name="buildingCode">Enum which represent the current Building Code.</param>
		/// <param name="occupancyCategory">Enum which represent Occupancy Category.</param>
		/// <param name="windDesignMethod">Enum which represent Wind Design Method.</param>
		/// <param name="importanceFactor">Enum which represent an Importance Factor.</param>
		/// <returns>the Ci value.</returns>
		static public double GetCiValue(BuildingCode buildingCode, OccupancyCategory occupancyCategory, WindLoadingStandardType windDesignMethod, ImportanceFactor importanceFactor)
		{			
			double result = 1.0;
			// Unlike the importance lookups, this result also depends on the building code
			// category.
			BuildingCodeSettingsUtilsNA.BuildingCodeCategory bccategory = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);
			
			// Undefined, user-defined and HUD methods always get 1.0, whatever the code or
			// occupancy.
			if (windDesignMethod == WindLoadingStandardType.WIND_NOT_DEFINED ||
				windDesignMethod == WindLoadingStandardType.WIND_USER_DEF ||
				windDesignMethod == WindLoadingStandardType.WIND_HUD_CC)
			{
				result = 1.0;
			}
			else if (bccategory == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC &&
					 !LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod) &&
					 !LoadingUtilsNA.Is95WindDesignMethod(windDesignMethod))
			{
				// This lookup is indexed by importanceFactor, and occupancyCategory is not used.
				// For example, an importance factor that casts to 3 gives _rI98And02[3, 2], which
				// is 1.20.
				result = _rI98And02[(int)importanceFactor, _CiIndex];
			}
			else
			{
				// Reached by non-IBC categories, which include FBC because only IBC is tested
				// above, and by IBC with pre-95 or 95 methods. For example, a category that casts
				// to 2 with an occupancy that casts to 1 gives 1.15.
				result = _Ci[(int)bccategory, (int)occupancyCategory];
			}

			return result;
		}		

		/// <summary>
		/// Each row is an enclosure classification, cast from
		/// LormeNix.Defaults.EnclosureClassification. Column 0 holds the negative value and column
		/// 1 the positive one. The pre-95 and 95 tables have only two rows, so classifications with
		/// values 2 or 3 throw for those methods.
		/// </summary>
		static private double[,] _GCpiPre95 = new double[,] { {-0.25, 0.25}, {-0.25, 0.75} };

		static private double[,] _GCpi95 = new double[,] { {-0.18, 0.18}, {-0.30, 0.80} };

		/// <summary>
		/// This table has four rows, so every classification value from 0 to 3 is valid for post-95
		/// methods. Row 2 returns zero for both signs.
		/// </summary>
		static private double[,] _GCpiPost95 = new double[,] { {-0.18, 0.18}, {-0.55, 0.55}, {-0.00, 0.00}, {-0.18, 0.18} };

		/// <summary>
		/// Get MWFRS available roof zones.
		/// </summary>
		/// <returns>the array of MWFRS roof zones descriptions and values.</returns>
		static public LoadingItem<RoofZone>[] GetAvailableMWFRSWindRoofZones(WindLoadingStandardType windDesignMethod)
		{
			// Editions 02 through 22 offer Automatic in addition to the interior and exterior roof
			// zones.
			if (LoadingUtilsNA.Is02WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is05WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is10WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				return new LoadingItem<RoofZone>[] { new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof"), RoofZone.InteriorRoof),	
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof"), RoofZone.ExteriorRoof),				
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_Automatic"), RoofZone.Automatic) };
			else if (LoadingUtilsNA.Is95WindDesignMethod(windDesignMethod) ||
					 LoadingUtilsNA.Is98WindDesignMethod(windDesignMethod))
				return new LoadingItem<RoofZone>[] { new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof"), RoofZone.InteriorRoof),	
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof"), RoofZone.ExteriorRoof) };
			
			// Any method not handled above falls back to the CC list for WIND_ASCE_CC_10, for
			// example pre-95, HUD, user-defined or undefined. CC_10 is neither 16 nor 22, so that
			// call returns the four-item list with CornerRoof and Automatic.
			return GetAvailableCCWindRoofZones(WindLoadingStandardType.WIND_ASCE_CC_10);
		}

		static public LoadingItem<RoofZone>[] GetAvailableCCWindRoofZones(WindLoadingStandardType windDesignMethod)
		{
			// For 16 and 22 methods, zones 1 to 5 use literal digit labels that are not localized.
			// They map in order to InteriorRoof, ExteriorRoof, CornerRoof, InteriorWall and
			// ExteriorWall, after the three automatic options.
			if (LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
			{
				return new LoadingItem<RoofZone>[] {  new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_Automatic"), RoofZone.Automatic),
													new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_AutomaticGable"), RoofZone.AutomaticGable),
													new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_AutomaticHip"), RoofZone.AutomaticHip),
													new LoadingItem<RoofZone>("1", RoofZone.InteriorRoof),	
													new LoadingItem<RoofZone>("2", RoofZone.ExteriorRoof),
													new LoadingItem<RoofZone>("3", RoofZone.CornerRoof),
													new LoadingItem<RoofZone>("4", RoofZone.InteriorWall),
													new LoadingItem<RoofZone>("5", RoofZone.ExteriorWall) };
			}
			else
				return new LoadingItem<RoofZone>[] { new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof"), RoofZone.InteriorRoof),	
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof"), RoofZone.ExteriorRoof),				
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_CornerRoof"), RoofZone.CornerRoof),				
													   new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_Automatic"), RoofZone.Automatic) };
		}

		static public RoofZone GetDefaultCCWindRoofZone()
		{
			// This default is used for CC and, through GetDefaultMWFRSWindRoofZone, for MWFRS
			// methods not listed there.
			return RoofZone.ExteriorRoof;
		}

		static public RoofZone GetDefaultMWFRSWindRoofZone(WindLoadingStandardType windDesignMethod)
		{
			// Only 95, 98, 02 and 05 methods default to InteriorRoof. Editions 10, 16 and 22, and
			// all others, fall through to ExteriorRoof.
			if (LoadingUtilsNA.Is02WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is05WindDesignMethod(windDesignMethod) ||
				LoadingUtilsNA.Is95WindDesignMethod(windDesignMethod) || 
				LoadingUtilsNA.Is98WindDesignMethod(windDesignMethod))
				return RoofZone.InteriorRoof;

			return GetDefaultCCWindRoofZone();
		}

		/// <summary>
		/// Get available wind velocities for the given building code.
		/// </summary>
		/// <param name="buildingCode">Enum which represent the current Building Code.</param>
		/// <returns>the array of wind velocities.</returns>
		static public LoadingItem<int>[] GetAvailableWindSpeeds(BuildingCode buildingCode)
		{
			// The HUD values 0, 1 and 2 index _windVelocityHud. Zone 3 is value 0, which gives
			// 110.0, and zone 1 is value 2, which gives 90.0.
			if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCode))
				return new LoadingItem<int>[] { new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone3"), 0),
													new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone2"), 1),
													new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone1"), 2) };


			// The values 0 to 4 are column indices into _windVelocity, so this order must match
			// that table's columns.
			return new LoadingItem<int>[] { new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Hurricane"), 0),
												new LoadingItem<int>(GlobalResources.GetString("WindSpeed_High"), 1),
												new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Medium"), 2),
												new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Slow"), 3),
												new LoadingItem<int>(GlobalResources.GetString("WindSpeed_UserDefined"), 4) };

		}

		static public int GetDefaultWindSpeed(BuildingCode buildingCode)
		{
			// HUD defaults to index 2, which gives 90.0 from _windVelocityHud. Other codes default
			// to 4, the user-defined entry, which gives 80.0 from every row of _windVelocity.
			if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCode))
				return 2;

			return 4;
		}

		/// <summary>
		/// Rows are indexed by (int)BuildingCodeCategory (five rows), and columns by the wind speed
		/// index from GetAvailableWindSpeeds. Only rows 2 and 3 hold 140.0 in column 0, and the
		/// other columns are the same in every row.
		/// </summary>
		static private double[,] _windVelocity = new double[,] { {120.0, 100.0, 80.0, 70.0, 80.0},
															 {120.0, 100.0, 80.0, 70.0, 80.0},
															 {140.0, 100.0, 80.0, 70.0, 80.0},
															 {140.0, 100.0, 80.0, 70.0, 80.0},
															 {120.0, 100.0, 80.0, 70.0, 80.0} };
	
		/// <summary>
		/// Indexed by the HUD speed values 0 to 2, so a HUD speed index of 3 or 4 throws
		/// IndexOutOfRangeException.
		/// </summary>
		static private double[] _windVelocityHud = new double[] { 110.0, 100.0, 90.0 };//HUD

		static public double GetDefaultWindVelocity(BuildingCode buildingCode, int windSpeed)
		{
			// HUD reads its own three-entry array and never reaches the category table. Any other
			// category must cast to 0 through 4, and windSpeed must be 0 through 4. For example, a
			// category that casts to 2 with speed 0 gives 140.0.
			BuildingCodeSettingsUtilsNA.BuildingCodeCategory bccategory = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);
			if (bccategory == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
				return _windVelocityHud[windSpeed];
			else
				return _windVelocity[(int)bccategory, windSpeed];
		}

		static public double GetDefaultWindVelocityDeflection(BuildingCode buildingCode, int windSpeed)
		{
			// Returns exactly the same value as GetDefaultWindVelocity for the same arguments.
			return GetDefaultWindVelocity(buildingCode, windSpeed);
		}

		/// <summary>
		/// Get minimum wind velocities for the given building code
		/// </summary>
		/// <param name="buildingCode">enum of the current Building Code</param>
		/// <param name="importanceFactor">enum of the occupancy of the current Building Code</param>
		/// <param name="isHighVelocityHurricaneZone">high velocity hurricane zone</param>
		/// <param name="windDesignMethod"></param>
		/// <returns>the array of wind velocities</returns>
		static public double GetMinimumWindVelocity(BuildingCode buildingCode, ImportanceFactor importanceFactor, bool isHighVelocityHurricaneZone, WindLoadingStandardType windDesignMethod)
		{
			// The branches go by edition: 10, 16, 22, then all others. Within each edition, FBC
			// with a high-velocity hurricane zone uses the higher set of values.
			if (LoadingUtilsNA.Is10WindDesignMethod(windDesignMethod))
			{
				if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode)
					&& isHighVelocityHurricaneZone)
				{
					// In FBC hurricane zones, editions 10, 16 and 22 give the same three values,
					// with Assembly_Halls and Essential_Facilities sharing 180.0.
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 156.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 170.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls ||
							 importanceFactor == ImportanceFactor.Essential_Facilities)
						return 180.0;
				}
				else
				{
					// Outside FBC hurricane zones, edition 10 gives Assembly_Halls and
					// Essential_Facilities the same 115.0.
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 100.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 110.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls ||
							 importanceFactor == ImportanceFactor.Essential_Facilities)
						return 115.0;
				}
			}
			else if (LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod))
			{
				if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode)
					&& isHighVelocityHurricaneZone)
				{
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 156.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 170.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls ||
							 importanceFactor == ImportanceFactor.Essential_Facilities)
						return 180.0;
				}
				else
				{
					// Edition 16 gives each importance factor its own value. For example,
					// Assembly_Halls gives 95.0.
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 85.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 90.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls)
						return 95.0;
					else if (importanceFactor == ImportanceFactor.Essential_Facilities)
						return 100.0;
				}
			}
			else if (LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
			{
				if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode)
					&& isHighVelocityHurricaneZone)
				{
					// Edition 22 repeats the edition 16 values in both the hurricane case and the
					// normal case.
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 156.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 170.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls ||
						importanceFactor == ImportanceFactor.Essential_Facilities)
						return 180.0;
				}
				else
				{
					//!!!no changes expected here from 2016 to 2022
					if (importanceFactor == ImportanceFactor.Farm_Buildings)
						return 85.0;
					else if (importanceFactor == ImportanceFactor.General_Construction)
						return 90.0;
					else if (importanceFactor == ImportanceFactor.Assembly_Halls)
						return 95.0;
					else if (importanceFactor == ImportanceFactor.Essential_Facilities)
						return 100.0;
				}
			}
			else
			{
				// The remaining methods are checked in order: FBC hurricane zone gives 140.0, then
				// any HUD code gives 90.0, then 98, 02 or 05 methods give 85.0.
				if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode) && isHighVelocityHurricaneZone)
					return 140.0;
				else if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCode))
					return 90.0;
				else if (LoadingUtilsNA.Is98WindDesignMethod(windDesignMethod) ||
						 LoadingUtilsNA.Is02WindDesignMethod(windDesignMethod) ||
						 LoadingUtilsNA.Is05WindDesignMethod(windDesignMethod) ||
						 LoadingUtilsNA.Is10WindDesignMethod(windDesignMethod) ||
						 LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) ||
						 LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
					return 85.0;
			}
			// Reached when no branch returned, for example a 95 or pre-95 method on a code that is
			// neither FBC in a hurricane zone nor HUD. Callers then get double.MaxValue instead of
			// an exception.
			return double.MaxValue;
		}

		/// <summary>
		/// Gets the set of applicable directionality factors.
		/// </summary>
		/// <returns>directional factors as array of doubles</returns>
		static public double[] GetAvailableWindDirectionalityFactors()
		{
			// Always returns these two factors, 0.85 and 1.0, in a new array whatever the code or
			// method.
			return new double[]{ 0.85, 1.0 };
		}

		/// <summary>
		/// Gets the available enclosure classifications.
		/// </summary>
		/// <param name="windDesignMethod"></param>
		/// <returns>Wind Open Condition enum.</returns>
		static public LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[] GetAvailableEnclosureClassifications(WindLoadingStandardType windDesignMethod)
		{
			// The negated list holds the sixteen MWFRS and hybrid methods. CC, all-heights, HUD,
			// user-defined and undefined methods take this first branch.
			if (!(windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_93_NBC ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_93 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_95 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_95 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_98 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_98 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_02 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_02 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_05 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_05 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_10 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_10 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_16 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_16 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_MWFRS_22 ||
				windDesignMethod == WindLoadingStandardType.WIND_ASCE_HYBRID_22))
			{   
				// For 16 and 22 methods in this branch, both Open and PartiallyOpen are offered.
				if (LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				{
					return new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[]{  new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Open"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Open),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyOpen"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyOpen) };
				}
				else if (LoadingUtilsNA.Is05WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is10WindDesignMethod(windDesignMethod))
				{
					// For 05 and 10 methods in this branch, Open is offered but PartiallyOpen is
					// not.
					return new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[]{  new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Open"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Open)};
				}
				else
				{
					// Older methods in this branch, and HUD and user-defined methods, get only
					// Enclosed and PartiallyEnclosed.
					return new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[]{  new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed) };
				}
			}
			else
			{
				// MWFRS and hybrid methods from 16 and 22 get PartiallyOpen but never Open.
				if (LoadingUtilsNA.Is16WindDesignMethod(windDesignMethod) || LoadingUtilsNA.Is22WindDesignMethod(windDesignMethod))
				{
					return new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[]{  new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyOpen"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyOpen) };
				}
				else
				{
					// Older MWFRS and hybrid methods get only the two enclosed choices.
					return new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[]{  new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed),
																												 new LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed) };
				}
			}
		}

		/// <summary>
		/// Get GCpi value given openCondition and true for + false for -
		/// </summary>
		/// <param name="windDesignMethod"></param>
		/// <param name="windOpenCondition">open condition</param>
		/// <param name="positiveValue">true for positive value, false for negative value</param>
		/// <returns>Gcpi value for positive value or negative value</returns>
		static public double GetGCpiValue(WindLoadingStandardType windDesignMethod, LormeNix.Defaults.EnclosureClassification windOpenCondition, bool positiveValue = false)
		{
			// Selects column 1 for the positive value and column 0 for the negative value. The
			// default of false returns the negative value.
			int singleDimIndex = positiveValue ? 1 : 0;

			// Uses the same pre-95, 95 and later split as the importance tables. This parameter is
			// LormeNix.Defaults.EnclosureClassification, not the ASCE enum returned by
			// GetAvailableEnclosureClassifications, so the two enums must share integer values for
			// the rows to match.
			if (LoadingUtilsNA.IsPre95WindDesignMethod(windDesignMethod))
			{
				// The pre-95 table has two rows, so a classification that casts to 2 or 3 throws
				// IndexOutOfRangeException here.
				return _GCpiPre95[(int)windOpenCondition, singleDimIndex];
			}
			else if (LoadingUtilsNA.Is95WindDesignMethod(windDesignMethod))
			{
				// The 95 table also has two rows. For example, a classification that casts to 1
				// with positiveValue true gives 0.80.
				return _GCpi95[(int)windOpenCondition, singleDimIndex];
			}
			else
			{
				// Used for 98 and later methods, and for any method the pre-95 and 95 predicates
				// reject. For example, a classification that casts to 1 gives -0.55 for the
				// negative value and 0.55 for the positive value.
				return _GCpiPost95[(int)windOpenCondition, singleDimIndex];
			}
		}
		#endregion Wind

		#region CC Wind


		static public LoadingItem<WindCCLoadCaseOption>[] GetAvailableCCLCOptions()
		{
			// The same two load case options are offered for every code and method.
			return new LoadingItem<WindCCLoadCaseOption>[] { new LoadingItem<WindCCLoadCaseOption>(GlobalResources.GetString("CCLoadCaseOption_SingleEnvelope"), WindCCLoadCaseOption.SingleEnvelope),
														   new LoadingItem<WindCCLoadCaseOption>(GlobalResources.GetString("CCLoadCaseOption_DirectionalEnvelope"), WindCCLoadCaseOption.DirectionalEnvelope) };
		}
		#endregion CC Wind
		
		#region Snow

		static public LoadingItem<ThermalFactor>[] GetAvailableThermalFactors(BuildingCode buildingCode, LoadingStandardType snowDesignMethod)
		{
			// Only IBC codes offer thermal factor choices. The ThermalFactor here is the ASCE
			// enum, through the alias at the top of the namespace.
			if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(buildingCode))
			{
				// Snow editions 10, 16 and 22 add the kept-below-freezing option as a fifth item.
				// Its resource key says IntentionallyBelowFreezing, while the enum value is
				// ASCE_KeptBelowFreezing.
				if (snowDesignMethod == LoadingStandardType.SNOW_ASCE_10 ||
					snowDesignMethod == LoadingStandardType.SNOW_ASCE_16 ||
					snowDesignMethod == LoadingStandardType.SNOW_ASCE_22)
					return new LoadingItem<ThermalFactor>[] { new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_Other"), ThermalFactor.ASCE_Other),
														   new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustAboveFreezing"), ThermalFactor.ASCE_JustAboveFreezing),
														   new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustBelowFreezing"), ThermalFactor.ASCE_JustBelowFreezing),
														   new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_ContinuouslyHeated"), ThermalFactor.ASCE_ContinuouslyHeated),
													       new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_IntentionallyBelowFreezing"), ThermalFactor.ASCE_KeptBelowFreezing) };
				else
					return new LoadingItem<ThermalFactor>[] { new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_Other"), ThermalFactor.ASCE_Other),
														   new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustAboveFreezing"), ThermalFactor.ASCE_JustAboveFreezing),
														   new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustBelowFreezing"), ThermalFactor.ASCE_JustBelowFreezing),
													       new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_ContinuouslyHeated"), ThermalFactor.ASCE_ContinuouslyHeated) };
			}
			else
			{
				// Non-IBC codes get an empty array.
				return new LoadingItem<ThermalFactor>[]{};
			}													   
		}
															  
		/// <summary>
		/// This parameter is LormeNix.Defaults.ThermalFactor, a different enum from the ASCE one
		/// listed by GetAvailableThermalFactors. Its integer value indexes _Ct.
		/// </summary>
		static public double GetCtValue(BuildingCode buildingCode, LormeNix.Defaults.ThermalFactor thermalFactor, double thermalCtFactorValue)
		{
			if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(buildingCode))
			{
				// For ASCE 7-22 and later codes, the caller's numeric Ct value is returned as
				// given, and the thermalFactor enum is ignored.
				if (LoadingUtilsNA.IsASCE722BuildingCodeOrLater(buildingCode))
				{
					return thermalCtFactorValue;
				}
				else
				{
					// Older IBC codes look up the fixed table. For example, a factor that casts to
					// 1 gives 1.10, and one that casts to 5 or more throws
					// IndexOutOfRangeException.
					return _Ct[(int)thermalFactor];
				}
			}
			else
			{
				// Non-IBC codes always use 1.0 and ignore both thermal arguments.
				return 1.0;
			}
		}

		/// <summary>
		/// Indexed by the integer value of LormeNix.Defaults.ThermalFactor, so entries must stay in
		/// that enum's order. The fourth entry, 0.85, is the only one below 1.0.
		/// </summary>
		private static double[] _Ct = new double[]{ 1.00, 1.10, 1.20, 0.85, 1.30 };
		#endregion Snow

		#region Non Code Dependent
		#region Wind Drift

		static public LoadingItem<WindDriftRecurrenceCategory>[] GetWindDriftRecurrenceCategories()
		{
			// The three recurrence intervals are offered for every code.
			return new LoadingItem<WindDriftRecurrenceCategory>[] { new LoadingItem<WindDriftRecurrenceCategory>(GlobalResources.GetString("WindDriftRecurrenceCategory_TenYearMRI"), WindDriftRecurrenceCategory.TenYearMRI), 
																	new LoadingItem<WindDriftRecurrenceCategory>(GlobalResources.GetString("WindDriftRecurrenceCategory_TwentyFiveYearMRI"), WindDriftRecurrenceCategory.TwentyFiveYearMRI),
																	new LoadingItem<WindDriftRecurrenceCategory>(GlobalResources.GetString("WindDriftRecurrenceCategory_FiftyYearMRI"), WindDriftRecurrenceCategory.FiftyYearMRI) };										  
		}

		#endregion Wind Drift

		#region SeismicLoading

		static public LoadingItem<SiteClassCategory>[] GetSiteClassCategories(BuildingCode buildingCode)
		{
			// The tests run in order 7-10, then 7-16, then 7-22, and the first match decides the
			// list.
			if (LoadingUtilsNA.IsASCE710BuildingCode(buildingCode))
			{
				// The 7-10 list covers site classes A through F, one item each.
				return new LoadingItem<SiteClassCategory>[] { new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_A_HardRock"), SiteClassCategory.A_HardRock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_B_Rock"), SiteClassCategory.B_Rock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_C_VeryDenseSoil"), SiteClassCategory.C_VeryDenseSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_D_StiffSoil"), SiteClassCategory.D_StiffSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_E_SoftClaySoil"), SiteClassCategory.E_SoftClaySoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_F_SiteResponseAnalysis"), SiteClassCategory.F_SiteResponseAnalysis) };
			}
			else if (LoadingUtilsNA.IsASCE716BuildingCode(buildingCode))
			{
				// The 7-16 list adds B_Estimated after B and D_Default after D.
				return new LoadingItem<SiteClassCategory>[] { new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_A_HardRock"), SiteClassCategory.A_HardRock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_B_Rock"), SiteClassCategory.B_Rock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_B_Estimated"), SiteClassCategory.B_Estimated),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_C_VeryDenseSoil"), SiteClassCategory.C_VeryDenseSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_D_StiffSoil"), SiteClassCategory.D_StiffSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_D_Default"), SiteClassCategory.D_Default),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_E_SoftClaySoil"), SiteClassCategory.E_SoftClaySoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_F_SiteResponseAnalysis"), SiteClassCategory.F_SiteResponseAnalysis) };
			}
			else if (LoadingUtilsNA.IsASCE722BuildingCode(buildingCode))
			{
				// The 7-22 list starts with Default, adds the BC, CD and DE intermediate classes,
				// and has no F entry.
				return new LoadingItem<SiteClassCategory>[] { new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_Default"), SiteClassCategory.Default),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_A_HardRock"), SiteClassCategory.A_HardRock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_B_Rock"), SiteClassCategory.B_Rock),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_BC"), SiteClassCategory.BC),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_C_VeryDenseSoil"), SiteClassCategory.C_VeryDenseSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_CD"), SiteClassCategory.CD),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_D_StiffSoil"), SiteClassCategory.D_StiffSoil),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_DE"), SiteClassCategory.DE),
															new LoadingItem<SiteClassCategory>(GlobalResources.GetString("SiteClassCategory_E_SoftClaySoil"), SiteClassCategory.E_SoftClaySoil) };
			}
			else
			{
				// Any code outside those three ASCE editions gets an empty array.
				return new LoadingItem<SiteClassCategory>[]{};
			}
		}

		static public  LoadingItem<TerminatedEndConditionCategory>[] GetAllowableTerminatedEndConditionCategories()
		{
			// The two termination choices are offered for every code.
			return new LoadingItem<TerminatedEndConditionCategory>[] { new LoadingItem<TerminatedEndConditionCategory>(GlobalResources.GetString("TerminatedEndConditionCategory_BridgeTermination"), TerminatedEndConditionCategory.BridgeTermination),
																		new LoadingItem<TerminatedEndConditionCategory>(GlobalResources.GetString("TerminatedEndConditionCategory_TopPlateTermination"), TerminatedEndConditionCategory.TopPlateTermination) };
		}

		static public LoadingItem<AnalysisMethodCategory>[] GetAnalysisMethodCategories()
		{
			// The three diaphragm analysis choices are offered for every code.
			return new LoadingItem<AnalysisMethodCategory>[] { new LoadingItem<AnalysisMethodCategory>(GlobalResources.GetString("AnalysisMethodCategory_Flexible"), AnalysisMethodCategory.Flexible), 
																new LoadingItem<AnalysisMethodCategory>(GlobalResources.GetString("AnalysisMethodCategory_SemiRigid"), AnalysisMethodCategory.SemiRigid),
																new LoadingItem<AnalysisMethodCategory>(GlobalResources.GetString("AnalysisMethodCategory_Rigid"), AnalysisMethodCategory.Rigid) };															  
		}		 

		#endregion SeismicLoading

		#region AcUnitLoading

		static public LoadingItem<WindTrussCategory>[] GetAvailableWindTrussCategories()
		{
			// The four truss categories are offered for every code.
			return new LoadingItem<WindTrussCategory>[] { new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_CommonTruss"), WindTrussCategory.CommonTruss),
														new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_HipTruss"), WindTrussCategory.HipTruss),
														new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_EndJackTruss"), WindTrussCategory.EndJackTruss),
														new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_CornerTruss"), WindTrussCategory.CornerTruss)  };
		}

		static public LoadingItem<ACUnitSize>[] GetAvailableACUnitSizes()
		{
			// The order here must match the rows of _acUnitSize, because the water tank lookups
			// index that table by the same ACUnitSize values.
			return new LoadingItem<ACUnitSize>[] { new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_None"), ACUnitSize.None),
												 new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit120lb5ft"), ACUnitSize.Unit120lb5ft),
												 new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit150lb5ft"), ACUnitSize.Unit150lb5ft),
												 new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit200lb5ft"), ACUnitSize.Unit200lb5ft),
												 new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_UserDefined"), ACUnitSize.UserDefined) };
		}
			
		static public ACUnitSize GetDefaultACUnitSize()
		{
			// UserDefined selects the last row of _acUnitSize, so the default gives 0.0 for both
			// load and dimension.
			return ACUnitSize.UserDefined;
		}

		/// <summary>
		/// Rows are indexed by the integer value of ACUnitSize and must follow the order of
		/// GetAvailableACUnitSizes. Column 0 is the load in pounds, not converted; column 1 is the
		/// dimension, converted from feet. The None and UserDefined rows are zero.
		/// </summary>
		static private double[,] _acUnitSize = new double[,] {  {  0.0,  0.0 }, 
															  { 120.0, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(5.0, LengthMeasurementUnit.Foot) }, 
															  { 150.0, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(5.0, LengthMeasurementUnit.Foot) }, 
															  { 200.0, UnitsAPI.ConvertToInternal<LengthMeasurementUnit, double>(5.0, LengthMeasurementUnit.Foot) }, 
															  {   0.0,  0.0 } };


		static public LoadingItem<DefaultCompressionPostWidthCategory>[] GetDefaultCompressionPostWidthCategories()
		{
			// The three width multiples are offered for every code.
			return new LoadingItem<DefaultCompressionPostWidthCategory>[] { new LoadingItem<DefaultCompressionPostWidthCategory>(GlobalResources.GetString("DefaultCompressionPostWidthCategory_TwoTimes"), DefaultCompressionPostWidthCategory.TwoTimes), 
																		  new LoadingItem<DefaultCompressionPostWidthCategory>(GlobalResources.GetString("DefaultCompressionPostWidthCategory_FourTimes"), DefaultCompressionPostWidthCategory.FourTimes),
																		  new LoadingItem<DefaultCompressionPostWidthCategory>(GlobalResources.GetString("DefaultCompressionPostWidthCategory_SixTimes"), DefaultCompressionPostWidthCategory.SixTimes) };
		}

		#endregion AcUnitLoading

		#region Irregularities

		static public string[] GetHorizontalIrregularitiesItems(BuildingCode buildingCode)
		{
			// ASCE 7-10 and 7-16 share one list of horizontal irregularity labels, including 1a
			// and 1b.
			if (LoadingUtilsNA.IsASCE710BuildingCode(buildingCode) ||
				LoadingUtilsNA.IsASCE716BuildingCode(buildingCode))
			{
				return new string[] { "1a", "1b", "2", "3", "4", "5" };
			}
			else if (LoadingUtilsNA.IsASCE722BuildingCode(buildingCode))
			{
				// ASCE 7-22 uses the single label "1" in place of 1a and 1b.
				return new string[] { "1", "2", "3", "4", "5" };
			}
			else
			{
				// Other codes get an empty array.
				return new string[]{ };
			}
		}

		static public LoadingItem<SeismicDesignCategory>[] GetSeismicDesignCategories()
		{
			// Categories A through F are offered for every code.
			return new LoadingItem<SeismicDesignCategory>[] { new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_A"), SeismicDesignCategory.A), 
																new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_B"), SeismicDesignCategory.B),
																new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_C"), SeismicDesignCategory.C),
																new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_D"), SeismicDesignCategory.D),
																new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_E"), SeismicDesignCategory.E),
																new LoadingItem<SeismicDesignCategory>(GlobalResources.GetString("SeismicDesignCategory_F"), SeismicDesignCategory.F) };
		}


		static public LoadingItem<SeismicDesignCategoryOverrideCategory>[] GetSeismicDesignCategoryOverrideCategories()
		{
			// The override list adds None and NotUsed ahead of categories A through F.
			return new LoadingItem<SeismicDesignCategoryOverrideCategory>[] { new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_None"), SeismicDesignCategoryOverrideCategory.None), 
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_NotUsed"), SeismicDesignCategoryOverrideCategory.NotUsed),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_A"), SeismicDesignCategoryOverrideCategory.A),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_B"), SeismicDesignCategoryOverrideCategory.B),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_C"), SeismicDesignCategoryOverrideCategory.C),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_D"), SeismicDesignCategoryOverrideCategory.D),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_E"), SeismicDesignCategoryOverrideCategory.E),
																				new LoadingItem<SeismicDesignCategoryOverrideCategory>(GlobalResources.GetString("SeismicDesignCategoryOverrideCategory_F"), SeismicDesignCategoryOverrideCategory.F) };				
		}																	

		static public LoadingItem<SpectrumTypeCategory>[] GetSpectrumTypeCategories()
		{
			// The two spectrum choices are offered for every code.
			return new LoadingItem<SpectrumTypeCategory>[] { new LoadingItem<SpectrumTypeCategory>(GlobalResources.GetString("SpectrumTypeCategory_Code"), SpectrumTypeCategory.Code), 
																new LoadingItem<SpectrumTypeCategory>(GlobalResources.GetString("SpectrumTypeCategory_SiteSpecific"), SpectrumTypeCategory.SiteSpecific) };
		}

		static public string[] GetVerticalIrregularitiesItems(BuildingCode buildingCode)
		{
			// ASCE 7-10 and 7-16 share one list, with 5a and 5b as separate entries.
			if (LoadingUtilsNA.IsASCE710BuildingCode(buildingCode) ||
				LoadingUtilsNA.IsASCE716BuildingCode(buildingCode))
			{
				return new string[] { "1a", "1b", "2", "3", "4", "5a", "5b" };
			}
			// This is a separate if rather than an else-if, but the first branch returns, so the
			// outcome is the same. ASCE 7-22 uses 4a and 4b and has no type 5 entries.
			if (LoadingUtilsNA.IsASCE722BuildingCode(buildingCode))
			{
				return new string[] { "1a", "1b", "2", "3", "4a", "4b" };
			}
			else
			{
				// Other codes get an empty array.
				return new string[]{ };
			}
		}
	
		#endregion Irregularities

		#region WaterTankLoading
	
		/// <summary>
		/// Columns of _acUnitSize: column 0 is the load and column 1 is the dimension. The water
		/// tank lookups reuse the AC unit table.
		/// </summary>
		private static readonly int _waterTankLoadPerTrussIndex = 0;
		private static readonly int _waterTankDimensionIndex = 1;

		static public double GetWaterTankLoadPerTruss(ACUnitSize acUnitSize)
		{
			// Returns the raw pound figure without unit conversion. For example, the Unit150lb5ft
			// row gives 150.0.
			return _acUnitSize[(int)acUnitSize, _waterTankLoadPerTrussIndex];
		}

		static public double GetWaterTankDimension(ACUnitSize acUnitSize)
		{
			// Returns 5 ft converted to internal length units for the three sized units, and 0.0
			// for None and UserDefined.
			return _acUnitSize[(int)acUnitSize, _waterTankDimensionIndex];
		}

		/// <summary>
		/// Get available table of ChordTypes to load for water Tank code.
		/// </summary>
		/// <returns>array of ChordTypes.</returns>
		static public LoadingItem<ChordType>[] GetAvailableWaterTankChordTypes()
		{
			// Top, bottom and interior chords can carry the water tank load. The default below is
			// the first of these.
			return new LoadingItem<ChordType>[] { new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_TOP_CHORD"), ChordType.CT_TOP_CHORD),
												new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_BOT_CHORD"), ChordType.CT_BOT_CHORD), 
												new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_INT_CHORD"), ChordType.CT_INT_CHORD) };
		}
				
		static public ChordType GetDefaultWaterTankChordType()
		{
			// This default matches the first entry of GetAvailableWaterTankChordTypes.
			return ChordType.CT_TOP_CHORD;
		}
		#endregion WaterTankLoading
		#endregion Non Code Dependent
	}
}
