/*
 * Builds the option lists and fixed defaults for loading settings: load combination reductions,
 * dead loads, snow, wind, enclosure, thermal, truss and water-tank choices. Each list is an array
 * of LoadingItem pairs, a display label plus the value stored when it is picked. Which list comes
 * back depends on the building code, its category or the chosen wind or snow design method, tested
 * through BuildingCodeSettingsUtilsNA and LoadingUtils predicates. The coefficient getters read
 * private static tables at the end of the class, using enum arguments cast to int as row and
 * column indexes, so each enum's numbering must stay in step with its table's layout. Every method
 * is static and builds a new array per call, and no shown code writes to the tables.
 */
using System;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Defaults.Utilities
{
    /// <summary>
    /// This class provides the lists of available loading options and the default loading values
    /// </summary>
    public class LoadingIniUtils
    {
        /// <summary>
        /// This method returns an array of LoadingItems indicating all the available load comibination reductions
        /// </summary>
        /// <param name="bcs">Building code settings</param>
        /// <returns>An array of LoadingItems</returns>
        public static LoadingItem<int>[] GetAvailableLoadCombinationReductionsEx(BuildingCodePropertiesNA bcs)
        {
            // Reduces the NA building code properties to a loading-ini code string. Only the last
            // three characters of that string are used below.
            string mappedCode = BuildingCodeSettingsUtilsNA.MapToLoadingIniEx(bcs);
            // Takes the final three characters as the code family, so a mapped value ending in
            // "IBC" yields "IBC". A string shorter than three characters makes the start index
            // negative and Substring throws ArgumentOutOfRangeException. A null string throws
            // NullReferenceException.
            string mappedCodeType = mappedCode.Substring(mappedCode.Length - 3, 3);

            // The third argument true makes String.Compare ignore case, so "FBC", "fbc" and "Fbc"
            // all match. FBC and IBC share one list here.
            if (String.Compare(mappedCodeType, "fbc", true) == 0 || String.Compare(mappedCodeType, "ibc", true) == 0)
            {
                // The four reductions for FBC and IBC. Each value is the
                // LoadingLoadCombinationReduction member cast to int, so a selection is kept as
                // the enum's number and the literal English label is only for display. Unlike most
                // lists in this class, these labels are not read from GlobalResources.
                return new[]
				{
					new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction),
					new LoadingItem<int>("Multiple Live Load Reduction", (int)LoadingLoadCombinationReduction.LLC_Mult_Live_Load_Reduction),
					new LoadingItem<int>("Multiple LL Red. (Wind + Live)", (int)LoadingLoadCombinationReduction.LLC_Mult_LL_Red__Wind__Liv_),
					new LoadingItem<int>("Multiple LL Red. (all combinations)", (int)LoadingLoadCombinationReduction.LLC_Mult_LL_Red___all_comb_)
				};
            }
            else if (String.Compare(mappedCodeType, "lsd", true) == 0)
            {
                // Codes whose suffix is "lsd" get only the no-reduction option. They receive a
                // one-item list rather than an empty one.
                return new[]
				{
					new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction)
				};
            }

            // Any other suffix returns an empty array rather than null, so callers can iterate
            // without a null check. This includes "hud", which only the non-Ex overload
            // recognises.
            return new LoadingItem<int>[0];
        }

        /// <summary>
        /// This method returns an array of LoadingItems indicating all the available load comibination reductions
        /// </summary>
        /// <param name="bcs">Building code settings</param>
        /// <returns>An array of LoadingItems</returns>
        public static LoadingItem<int>[] GetAvailableLoadCombinationReductions(INABuildingCodeSettings bcs, UserLevel userLevel)
        {
            // Uses the same suffix approach as the Ex overload, but maps from
            // INABuildingCodeSettings through MapToLoadingIni. A short or null result throws in
            // the same way on the next line.
            string mappedCode = BuildingCodeSettingsUtilsNA.MapToLoadingIni(bcs);
            string mappedCodeType = mappedCode.Substring(mappedCode.Length - 3, 3);

            if (String.Compare(mappedCodeType, "fbc", true) == 0 || String.Compare(mappedCodeType, "ibc", true) == 0)
            {
                // For FBC and IBC the user level narrows the list. Administrator and
                // CustomerSupport see the extra "all combinations" reduction, and every other
                // level does not.
                if(userLevel == UserLevel.Administrator || userLevel == UserLevel.CustomerSupport)
				{
					// This four-item list is the one the Ex overload returns for FBC and IBC,
					// where no user level is considered.
					return new[]
					{
						new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction),
						new LoadingItem<int>("Multiple Live Load Reduction", (int)LoadingLoadCombinationReduction.LLC_Mult_Live_Load_Reduction),
						new LoadingItem<int>("Multiple LL Red. (Wind + Live)", (int)LoadingLoadCombinationReduction.LLC_Mult_LL_Red__Wind__Liv_),
						new LoadingItem<int>("Multiple LL Red. (all combinations)", (int)LoadingLoadCombinationReduction.LLC_Mult_LL_Red___all_comb_)
					};
				}
				else
				{
					// Other users get the first three reductions in the same order. The trailing
					// comma after the last item is legal in a C# array initialiser and adds no
					// element.
					return new[]
					{
						new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction),
						new LoadingItem<int>("Multiple Live Load Reduction", (int)LoadingLoadCombinationReduction.LLC_Mult_Live_Load_Reduction),
						new LoadingItem<int>("Multiple LL Red. (Wind + Live)", (int)LoadingLoadCombinationReduction.LLC_Mult_LL_Red__Wind__Liv_),
					};
				}
            }
            else if (String.Compare(mappedCodeType, "lsd", true) == 0)
            {
                // "lsd" codes again get only the no-reduction option, whatever the user level.
                return new[]
				{
					new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction)
				};
            }
            else if (String.Compare(mappedCodeType, "hud", true) == 0)
            {
                // The "hud" suffix is recognised only in this overload. Like "lsd", it offers just
                // the no-reduction option.
                return new[]
				{
					new LoadingItem<int>("Standard - No reduction", (int)LoadingLoadCombinationReduction.LLC_Standard_No_Reduction)
				};
            }

            // Unrecognised suffixes return an empty array for every user level.
            return new LoadingItem<int>[0];
        }

        /// <summary>
        /// This method returns a list of available top chord dead loads
        /// </summary>
        /// <returns>A list of top chord dead loads</returns>
        public static LoadingItem<double>[] GetAvailableTopChodDeadLoads()
        {
            // Each label repeats the psf figure held in its paired double, e.g. "1/2 in. Plywood
            // (1.5 psf.)" carries 1.5, so editing one without the other makes the text disagree
            // with the load used. The value 1.5 appears four times in this list, so a stored value
            // alone cannot tell which item was picked.
            return new[]
			{
				new LoadingItem<double>("2x4 Top chord @ 24 in. o/c (1.25 psf.)", 1.25),
				new LoadingItem<double>("2x6 Top chord @ 24 in. o/c (1.75 psf.)", 1.75),
				new LoadingItem<double>("1/2 in. Plywood (1.5 psf.)", 1.5),
				new LoadingItem<double>("5/8 in. Plywood (1.8 psf.)", 1.8),
				new LoadingItem<double>("3/4 in. Plywood (2.3 psf.)", 2.3),
				new LoadingItem<double>("1-1/8 in. Plywood (3.4 psf.)", 3.4),
				new LoadingItem<double>("Asphalt shingles (2.5 psf.)", 2.5),
				new LoadingItem<double>("Wood shingles (2 psf.)", 2.0),
				new LoadingItem<double>("3/4 in. Ceramic or quarry tile (10 psf.)", 10.0),
				new LoadingItem<double>("Gyp-crete (3/4 in.) (6.5 psf.)", 6.5),
				new LoadingItem<double>("Linoleum of soft tile (1.5 psf.)", 1.5),
				new LoadingItem<double>("Corugated Galvanized steel 16 ga. (2.9 psf.)", 2.9),
				new LoadingItem<double>("Corugated Galvanized steel 20 ga. (1.8 psf.)", 1.8),
				new LoadingItem<double>("Corugated Galvanized steel 22 ga. (1.5 psf.)", 1.5),
				new LoadingItem<double>("Corugated Galvanized steel 24 ga. (1.3 psf.)", 1.3),
				new LoadingItem<double>("Regular Concrete (1 in. thick) (12 psf.)", 12.0),
				new LoadingItem<double>("Lightweight concrete (1 in. thick) (8 psf.)", 8.0),
				new LoadingItem<double>("2 in. decking (4.3 psf.)", 4.3),
				new LoadingItem<double>("Tectum (1 in. thick) (2 psf.)", 2.0),
				new LoadingItem<double>("Poured Gypsum (1 in. thick) (6.5 psf.)", 6.5),
				new LoadingItem<double>("Vermiculite Concrete (1 in. thick) (2.7 psf.)", 2.7),
				new LoadingItem<double>("Miscelaneous minimum (1.5 psf.)", 1.5)
			};
        }

        /// <summary>
        /// This method returns a list of available bottom chord dead loads
        /// </summary>
        /// <returns>A list of bottom chord dead loads</returns>
        public static LoadingItem<double>[] GetAvailableBottomChordDeadLoads()
        {
            // Built the same way as the top chord list, with each label echoing its value. The
            // values 2.0, 1.5 and 0.3 each occur twice, so a selection cannot be recovered from
            // its number alone.
            return new[]
			{
				new LoadingItem<double>("2x4 Bottom chord @ 24 in. o/c (1.25 psf.)", 1.25),
				new LoadingItem<double>("2x6 Bottom chord @ 24 in. o/c (1.75 psf.)", 1.75),
				new LoadingItem<double>("1/2 in. Gypsum board (2 psf.)", 2.0),
				new LoadingItem<double>("5/8 in. Gypsum board (2.8 psf.)", 2.8),
				new LoadingItem<double>("Plaster (1 in. thick) (8 psf.)", 8.0),
				new LoadingItem<double>("Acoustical fiber tile (1 psf.)", 1.0),
				new LoadingItem<double>("Rigid fiberglass insulation 1 inch (1.5 psf.)", 1.5),
				new LoadingItem<double>("Metal suspension for tile (0.5 psf.)", 0.5),
				new LoadingItem<double>("Wood suspension for tile (2 psf.)", 2.0),
				new LoadingItem<double>("Roll or batt insulation 1 inch (0.3 psf.)", 0.3),
				new LoadingItem<double>("Blown glass or rock wool 1 inch (0.3 psf.)", 0.3),
				new LoadingItem<double>("Miscelaneous minimum (1.5 psf.)", 1.5)
			};
        }

        /// <summary>
        /// This method returns a list of available attic dead loads
        /// </summary>
        /// <returns>A list of attic dead loads</returns>
        public static LoadingItem<double>[] GetAvailableAtticDeadLoads()
        {
            // The first three rows are deeper bottom chord sizes, 2x8 to 2x12, rather than the 2x4
            // and 2x6 rows of the bottom chord list. Several floor finishes repeat top chord
            // values, such as 3/4 in. ceramic tile at 10.0.
            return new[]
			{
				new LoadingItem<double>("2x8 Bottom chord @ 24 in. o/c (1.5 psf.)", 1.5),
				new LoadingItem<double>("2x10 Bottom chord @ 24 in. o/c (1.9 psf.)", 1.9),
				new LoadingItem<double>("2x12 Bottom chord @ 24 in. o/c (2.2 psf.)", 2.2),
				new LoadingItem<double>("1/2 in Plywood (1.5 psf.)", 1.5),
				new LoadingItem<double>("5/8 in. Plywood (1.8 psf.)", 1.8),
				new LoadingItem<double>("3/4 in. Plywood (2.3 psf.)", 2.3),
				new LoadingItem<double>("Hardwood (1 inch thick) (4 psf.)", 4.0),
				new LoadingItem<double>("Linoleum or soft tile (1.5 psf.)", 1.5),
				new LoadingItem<double>("3/4 in. Ceramic or quarry tile (10 psf.)", 10.0),
				new LoadingItem<double>("Gyp-crete (3/4 in.) (6.5 psf.)", 6.5),
				new LoadingItem<double>("Miscellaneous minimum (1.5 psf.)", 1.5)
			};
        }

        /// <summary>
        /// This method returns the default UBC bottom chord live load
        /// </summary>
        /// <returns>Default Value</returns>
        public static double GetDefaultUBCBottomChordLiveLoad()
        {
            // Returns a constant with no building code check. It equals the IBC default below, but
            // the two are separate literals and can be changed independently.
            return 10.0;
        }

        /// <summary>
        /// This method returns the default safe load
        /// </summary>
        /// <returns>Default Value</returns>
        public static double GetDefaultSafeLoad()
        {
            // Returns a constant default with no branching, so every building code gets the same
            // value.
            return 2000.0;
        }

        /// <summary>
        /// This method returns the default safe length of load
        /// </summary>
        /// <returns>Default Value</returns>
        public static double GetDefaultSafeLengthOfLoad()
        {
            // Returns a constant default, independent of any settings object.
            return 2.5;
        }

        /// <summary>
        /// This method returns the default IBC bottom chord live load
        /// </summary>
        /// <returns>Default Value</returns>
        public static double GetDefaultIBCBottomChordLiveLoad()
        {
            // Returns 10.0, the same as the UBC default, from its own literal.
            return 10.0;
        }

        /// <summary>
        /// This method returns an array of LoadingItems indicating all the available snow design methods
        /// </summary>
        /// <param name="bcs">Building code settings</param>
        /// <returns>An array of LoadingItems</returns>
        public static LoadingItem<LoadingStandardType>[] GetAvailableSnowDesignMethodsEx(BuildingCodePropertiesNA bcs)
        {
            // bcs is cast to BuildingCodePropertiesIBC to read BuildingCodeEng. Any other concrete
            // type throws InvalidCastException. A null bcs passes the cast but throws
            // NullReferenceException on the member access.
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng))
            {
                // IBC codes get all five ASCE snow editions in ascending order. Each label is
                // looked up in GlobalResources under "LoadingStandardType_" followed by the member
                // name, so adding a member also needs a matching resource entry.
                return new[]
				{
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_98"), LoadingStandardType.SNOW_ASCE_98),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_02"), LoadingStandardType.SNOW_ASCE_02),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_05"), LoadingStandardType.SNOW_ASCE_05),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_10"), LoadingStandardType.SNOW_ASCE_10),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_16"), LoadingStandardType.SNOW_ASCE_16)
				};
            }

            // Every code that fails the IBC test gets an empty array, so no snow design method can
            // be chosen.
            return new LoadingItem<LoadingStandardType>[0];
        }

        /// <summary>
        /// This method returns an array of LoadingItems indicating all the available snow design methods
        /// </summary>
        /// <param name="bcs">Building code settings</param>
        /// <returns>An array of LoadingItems</returns>
        public static LoadingItem<LoadingStandardType>[] GetAvailableSnowDesignMethods(IBuildingCodeSettings bcs)
        {
            // This overload reads BuildingCode straight from the interface without any cast, so it
            // accepts any IBuildingCodeSettings implementation.
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(bcs.BuildingCode))
            {
                // Returns the same five editions in the same order as the Ex overload, with the
                // same resource keys.
                return new[]
				{
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_98"), LoadingStandardType.SNOW_ASCE_98),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_02"), LoadingStandardType.SNOW_ASCE_02),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_05"), LoadingStandardType.SNOW_ASCE_05),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_10"), LoadingStandardType.SNOW_ASCE_10),
					new LoadingItem<LoadingStandardType>(GlobalResources.GetString("LoadingStandardType_SNOW_ASCE_16"), LoadingStandardType.SNOW_ASCE_16)
				};
            }

            // Non-IBC codes get an empty array.
            return new LoadingItem<LoadingStandardType>[0];
        }

        /// <summary>
        /// This method returns a list of available snow terrain exposure categories
        /// </summary>
        /// <returns>A list of snow terrain exposure categories</returns>
        public static LoadingItem<SnowTerrainExposureCategory>[] GetAvailableSnowTerrainExposureCategories()
        {
            // Three categories with resource-keyed labels. GetCeExpValue and GetCeNoExpValue use
            // the same enum to pick a row of _Ce or _CeHud, and each of those tables has three
            // rows.
            return new[]
			{
				new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_OpenTerrain"), SnowTerrainExposureCategory.OpenTerrain),
				new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_DenselyForested"), SnowTerrainExposureCategory.DenselyForested),
				new LoadingItem<SnowTerrainExposureCategory>(GlobalResources.GetString("SnowTerrainExposureCategory_AllOthers"), SnowTerrainExposureCategory.AllOthers)
			};
        }

        /// <summary>
        /// This method returns the snow terrain exposure categories ce exp value
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <param name="expCat">Snow terrain exposure category</param>
        /// <returns>Default Value</returns>
        [System.Obsolete("Usage remains for legacy dialogs that have not yet been removed.  Get CeExp values directly from building code moving forward")]
        public static double GetCeExpValue(BuildingCode buildingCode, SnowTerrainExposureCategory expCat)
        {
            // HUD codes read the all-ones _CeHud table, so any category within range gives 1.0.
            if (BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode) == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
            {
                // The row is the category's enum number and the column is the eTE_CE_EXP index.
                // Both must fall inside the 3x2 table, or IndexOutOfRangeException is thrown.
                return _CeHud[(int)expCat, (int)SnowTerrainExposureIndex.eTE_CE_EXP];
            }

            // Non-HUD codes read _Ce. Each row holds the same number in both columns, so this
            // matches GetCeNoExpValue; e.g. the row at index 1 gives 0.9 from either method.
            return _Ce[(int)expCat, (int)SnowTerrainExposureIndex.eTE_CE_EXP];
        }

        /// <summary>
        /// This method returns the snow terrain exposure categories ce no exp value
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <param name="expCat">Snow terrain exposure category</param>
        /// <returns>Default Value</returns>
		[System.Obsolete("Usage remains for legacy dialogs that have not yet been removed.  Get CeNoExp values directly from building code moving forward")]
        public static double GetCeNoExpValue(BuildingCode buildingCode, SnowTerrainExposureCategory expCat)
        {
            // Selects the table exactly as GetCeExpValue does. Only the column index differs.
            if (BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode) == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
            {
                // Reads the eTE_CE_NO_EXP column of the all-ones HUD table, so it gives 1.0.
                return _CeHud[(int)expCat, (int)SnowTerrainExposureIndex.eTE_CE_NO_EXP];
            }

            // Reads the no-exposure column of _Ce. Given the current table contents, the result
            // equals the exposed column's value.
            return _Ce[(int)expCat, (int)SnowTerrainExposureIndex.eTE_CE_NO_EXP];
        }

        /// <summary>
        /// This method returns a list of available roof exposure categories
        /// </summary>
        /// <returns>A list of exposure categories</returns>
        public static LoadingItem<RoofExposureCategory>[] GetAvailableIBCRoofExposureCategories()
        {
            // Three roof exposure categories. The trailing comma adds no fourth element.
            return new[]
			{
				new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_FullyExposed"), RoofExposureCategory.FullyExposed),
				new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_PartiallyExposed"), RoofExposureCategory.PartiallyExposed),
				new LoadingItem<RoofExposureCategory>(GlobalResources.GetString("RoofExposureCategory_Sheltered"), RoofExposureCategory.Sheltered),
			};
        }

        /// <summary>
        /// This method returns the exposure categories ce exp value
        /// </summary>
        /// <param name="expCat">Exposure category</param>
        /// <returns>Default Value</returns>
        [System.Obsolete("Usage remains for legacy dialogs that have not yet been removed.  Get CeExp values directly from building code moving forward")]
        public static double GetCeExpValue(RoofExposureCategory roofExpCat, ExposureCategory expCat)
        {
            // No building code is consulted. The roof exposure picks one of three rows of _CeWind
            // and the wind exposure one of four columns; e.g. row 2, column 0 gives 1.3, and row
            // 0, column 3 gives 0.8. Enum numbers outside 0..2 or 0..3 throw
            // IndexOutOfRangeException. This overload shares its name with the snow-category one,
            // and the compiler chooses between them by argument types.
            return _CeWind[(int)roofExpCat, (int)expCat];
        }

        /// <summary>
        /// This method returns a list of roof surfaces
        /// </summary>
        /// <returns>A list of roof surfaces</returns>
        public static LoadingItem<int>[] GetAvailableIBCSnowSurfaces()
        {
            // The values are the plain ints 1 and 2 rather than an enum member. Code reading the
            // selection compares against those literals.
            return new[]
			{
				new LoadingItem<int>(GlobalResources.GetString("RoofSurface_Unobstructed_Slippery"), 1),
				new LoadingItem<int>(GlobalResources.GetString("RoofSurface_Other"), 2),
			};
        }

        /// <summary>
        /// This method returns an array of names indicating all the available unbalanced snow methods
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>An array of method names</returns>
        public static string[] GetAvailableUnbalancedSnowMethods(BuildingCode buildingCode)
        {
            // Exactly four BuildingCode members unlock this list. Every other code falls through
            // to the empty array.
            if (buildingCode == BuildingCode.NBC_94_ONT_SupA ||
				buildingCode == BuildingCode.NBC_94_QUE ||
				buildingCode == BuildingCode.NBCC1995 ||
				buildingCode == BuildingCode.NBCC2005)
            {
                // Returns bare strings rather than LoadingItem pairs. A selection is therefore
                // identified by its text or its position, not by an enum value.
                return new[]
				{
					"Standard",
					"NBCC 1995"
				};
            }

            // An empty string array means no unbalanced snow method is offered.
            return new string[0];
        }

        /// <summary>
        /// This method returns an array of LoadingItems indicating all the available wind load design methods
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>An array of LoadingItems</returns>
        public static LoadingItem<WindLoadingStandardType>[] GetAvailableWindDesignMethods(BuildingCode buildingCode)
        {
            // The category chooses the outer branch below. Categories not tested there reach the
            // empty array at the end.
            BuildingCodeSettingsUtilsNA.BuildingCodeCategory category = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);
            // The requirement flags are computed once, before branching, though some branches
            // ignore some of them. The IBC/FBC branch tests them newest first: 16, then 10, then
            // 05.
            bool is05required = LoadingUtilsNA.Is05WindDesignMethodRequired(buildingCode);
            // The 10 flag is read by all three branches below.
            bool is10required = LoadingUtilsNA.Is10WindDesignMethodRequired(buildingCode);
            // The 16 flag is read by the IBC/FBC and NBC/SBC/UBC branches but not by the HUD
            // branch.
            bool is16required = LoadingUtilsNA.Is16WindDesignMethodRequired(buildingCode);

            if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC ||
			  category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.FBC)
            {
                // A code flagged for several editions gets the newest, because 16 is tested before
                // 10 and 10 before 05.
                if (is16required)
                {
                    // Six items for the 16 family: CC, MWFRS, MWFRS all heights, hybrid and hybrid
                    // all heights, then user-defined last.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_16"), WindLoadingStandardType.WIND_ASCE_CC_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF)
					};
                }
                else if (is10required)
                {
                    // The same six-item shape using the 10-family members.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_10"), WindLoadingStandardType.WIND_ASCE_CC_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF)
					};
                }
                else if (is05required)
                {
                    // The same six-item shape using the 05-family members.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_05"), WindLoadingStandardType.WIND_ASCE_CC_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF)
					};
                }
                else
                {
                    // With no edition required, IBC and FBC codes may pick from 24 methods. These
                    // are five CC and five MWFRS editions from 98 to 16, five hybrid editions,
                    // four each of the two all-heights variants from 02 onward, and user-defined
                    // last.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_98"), WindLoadingStandardType.WIND_ASCE_CC_98),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_02"), WindLoadingStandardType.WIND_ASCE_CC_02),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_05"), WindLoadingStandardType.WIND_ASCE_CC_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_10"), WindLoadingStandardType.WIND_ASCE_CC_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_16"), WindLoadingStandardType.WIND_ASCE_CC_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_98"), WindLoadingStandardType.WIND_ASCE_MWFRS_98),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_02),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_98"), WindLoadingStandardType.WIND_ASCE_HYBRID_98),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_02),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_02),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_02"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_02),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_05"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_10"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_10),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_HYBRID_ALL_HEIGHTS_16"), WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_16),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF)
					};
                }
            }
            else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
            {
                // HUD looks only at the 05 and 10 flags. If either is set, nothing is returned
                // here and control reaches the empty array at the end.
                if (!is05required && !is10required)
                {
                    // HUD codes get the single HUD CC method.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_HUD_CC"), WindLoadingStandardType.WIND_HUD_CC)
					};
                }
            }
            else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.NBC ||
					category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.SBC ||
					category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.UBC)
            {
                // For NBC, SBC and UBC, any required edition (05, 10 or 16) empties the list
                // through the final return.
                if (!is05required && !is10required && !is16required)
                {
                    // Twenty items covering editions 93 to 05 only, with user-defined last. No 10
                    // or 16 methods are offered for these categories.
                    return new[]
					{
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_CC_93"), WindLoadingStandardType.WIND_ASCE_CC_93),
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_ASCE_MWFRS_93"), WindLoadingStandardType.WIND_ASCE_MWFRS_93),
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
						new LoadingItem<WindLoadingStandardType>(GlobalResources.GetString("WindLoadingStandardType_WIND_USER_DEF"), WindLoadingStandardType.WIND_USER_DEF)
					};
                }
            }

            // Reached for any other category, or when a required edition rules out the branch's
            // list. It returns an empty array rather than null.
            return new LoadingItem<WindLoadingStandardType>[0];
        }

        /// <summary>
        /// This method returns a list of available wind exposure categories
        /// </summary>
        /// <returns>A list of wind exposure categories</returns>
        public static LoadingItem<ExposureCategory>[] GetAvailableWindExposureCategoriesEx(BuildingCodePropertiesNA bcs)
        {
            // FBC codes with FBCHiVelHurricaneZones set are tested first and get only two
            // categories. bcs is cast to BuildingCodePropertiesIBC on every member access, so any
            // other type throws InvalidCastException.
            if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng) && ((BuildingCodePropertiesIBC)bcs).LoadingOptions.FBCHiVelHurricaneZones == true)
            {
                // Two categories, with no SuburbanAreas or SnowLoadingOnly.
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
            else if ((BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng)
				&& ((BuildingCodePropertiesIBC)bcs).LoadingOptions.RoofExposureCategory == RoofExposureCategory.FullyExposed)
				|| (LoadingUtils.Is02WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType)
				|| LoadingUtils.Is05WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType)
				|| LoadingUtils.Is10WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType)
				|| LoadingUtils.Is16WindDesignMethod(((BuildingCodePropertiesIBC)bcs).ASCEProperties.WindLoadingStandardType)
				|| ((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_02
				|| ((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_05
				|| ((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_10
				|| ((BuildingCodePropertiesIBC)bcs).ASCEProperties.SnowDesignCodeType == LoadingStandardType.SNOW_ASCE_16))
            {
                // Reached when the code is IBC with a fully exposed roof, or, for any code, when
                // the wind method belongs to the 02, 05, 10 or 16 family or the snow method is
                // ASCE 02 to 16. These cases drop SnowLoadingOnly. For example, a non-IBC code
                // with SNOW_ASCE_98 and a wind method outside those families reaches the else
                // branch instead.
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
            else
            {
                // Four categories, with SnowLoadingOnly first.
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SnowLoadingOnly"), ExposureCategory.SnowLoadingOnly),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
        }

        /// <summary>
        /// This method returns a list of available wind exposure categories
        /// </summary>
        /// <returns>A list of wind exposure categories</returns>
        public static LoadingItem<ExposureCategory>[] GetAvailableWindExposureCategories(IBCBuildingCodeSettings bcs)
        {
            // Uses the same tests as the Ex overload, but reads BuildingCode and LoadingOptions
            // directly without casting.
            if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(bcs.BuildingCode) && bcs.LoadingOptions.FBCHiVelHurricaneZones == true)
            {
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
            else if ((BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(bcs.BuildingCode)
				&& bcs.LoadingOptions.RoofExposureCategory == RoofExposureCategory.FullyExposed)
				|| (LoadingUtils.Is02WindDesignMethod(bcs.LoadingStandard.WindLoadingStandardType)
				|| LoadingUtils.Is05WindDesignMethod(bcs.LoadingStandard.WindLoadingStandardType)
				|| LoadingUtils.Is10WindDesignMethod(bcs.LoadingStandard.WindLoadingStandardType)
				|| LoadingUtils.Is16WindDesignMethod(bcs.LoadingStandard.WindLoadingStandardType)
				|| bcs.LoadingStandard.LoadingStandardType == LoadingStandardType.SNOW_ASCE_02
				|| bcs.LoadingStandard.LoadingStandardType == LoadingStandardType.SNOW_ASCE_05
				|| bcs.LoadingStandard.LoadingStandardType == LoadingStandardType.SNOW_ASCE_10
				|| bcs.LoadingStandard.LoadingStandardType == LoadingStandardType.SNOW_ASCE_16))
            {
                // The snow edition here is read from LoadingStandard.LoadingStandardType, where
                // the Ex overload reads ASCEProperties.SnowDesignCodeType. Otherwise the rule and
                // the three-item result are the same.
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
            else
            {
                // The full four-category list, as in the Ex overload.
                return new[]
				{
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SnowLoadingOnly"), ExposureCategory.SnowLoadingOnly),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_SuburbanAreas"), ExposureCategory.SuburbanAreas),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_ScatteredObstructions"), ExposureCategory.ScatteredObstructions),
					new LoadingItem<ExposureCategory>(GlobalResources.GetString("ExposureCategory_FlatOpenTerrain"), ExposureCategory.FlatOpenTerrain),
				};
            }
        }

        /// <summary>
        /// This method returns the default wind exposure category
        /// </summary>
        /// <returns>Default Value</returns>
        public static ExposureCategory GetDefaultWindExposureCategory()
        {
            // ScatteredObstructions appears in every list either exposure-category method can
            // return, so this default is always one of the offered items.
            return ExposureCategory.ScatteredObstructions;
        }

        /// <summary>
        /// This method returns the alfa value
        /// </summary>
        /// <param name="windExposureCategory">Exposure category</param>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>Default Value</returns>
        public static double GetAlfaValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
        {
            // Pre-95 methods read _ZgD0Pre95 and all others read _ZgDoPost95. The row is the
            // exposure category's enum number, so it must be 0..3.
            if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // Reads the wli_ALPHA column of the pre-95 table.
                return _ZgD0Pre95[(int)windExposureCategory, (int)WindLoadIndex.wli_ALPHA];
            }

            // The post-95 table differs from the pre-95 one only in its first column. For example,
            // row 0 holds 5.0 instead of 3.0, while 1500.0 and 0.025 are unchanged.
            return _ZgDoPost95[(int)windExposureCategory, (int)WindLoadIndex.wli_ALPHA];
        }

        /// <summary>
        /// This method returns the zg value
        /// </summary>
        /// <param name="windExposureCategory">Exposure category</param>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>Default Value</returns>
        public static double GetZgValue(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
        {
            // Uses the same table choice and row rule as GetAlfaValue.
            if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // Reads the wli_ZG column of the pre-95 table.
                return _ZgD0Pre95[(int)windExposureCategory, (int)WindLoadIndex.wli_ZG];
            }

            // Reads the wli_ZG column of the post-95 table. Which column that is depends on
            // WindLoadIndex.
            return _ZgDoPost95[(int)windExposureCategory, (int)WindLoadIndex.wli_ZG];
        }

        /// <summary>
        /// This method returns the d0 value
        /// </summary>
        /// <param name="windExposureCategory">Wind exposure category</param>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>Default Value</returns>
        public static double GetD0Value(ExposureCategory windExposureCategory, WindLoadingStandardType windDesignMethod)
        {
            // Uses the same table choice as GetAlfaValue and GetZgValue.
            if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // Reads the wli_D0 column of the pre-95 table.
                return _ZgD0Pre95[(int)windExposureCategory, (int)WindLoadIndex.wli_D0];
            }

            // Reads the wli_D0 column of the post-95 table.
            return _ZgDoPost95[(int)windExposureCategory, (int)WindLoadIndex.wli_D0];
        }

        /// <summary>
        /// This method returns a list of available occupany categories
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>A list of occupancy categories</returns>
        public static LoadingItem<ImportanceFactor>[] GetAvailableWindOccupancyCategories(WindLoadingStandardType windDesignMethod)
        {
            // HUD CC is checked before the pre-95 test, so it gets an empty list whichever family
            // IsPre95WindDesignMethod would place it in.
            if (windDesignMethod == WindLoadingStandardType.WIND_HUD_CC)
            {
                return new LoadingItem<ImportanceFactor>[0];
            }
            else if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // The pre-95 list puts Farm_Buildings last and uses ImportanceFactorPre95_
                // resource keys, so these items carry their own labels.
                return new[]
				{
					new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_General_Construction"), ImportanceFactor.General_Construction),
					new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Assembly_Halls"), ImportanceFactor.Assembly_Halls),
					new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Essential_Facilities"), ImportanceFactor.Essential_Facilities),
					new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactorPre95_Farm_Buildings"), ImportanceFactor.Farm_Buildings)
				};
            }

            // Later methods list the same four enum members with Farm_Buildings first and
            // ImportanceFactor_ keys. Only the order and the labels differ from the pre-95 list.
            return new[]
			{
				new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Farm_Buildings"), ImportanceFactor.Farm_Buildings),
				new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_General_Construction"), ImportanceFactor.General_Construction),
				new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Assembly_Halls"), ImportanceFactor.Assembly_Halls),
				new LoadingItem<ImportanceFactor>(GlobalResources.GetString("ImportanceFactor_Essential_Facilities"), ImportanceFactor.Essential_Facilities)
			};
        }

        /// <summary>
        /// This method returns the default wind occupancy category
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>Default Value</returns>
        public static ImportanceFactor GetDefaultWindOccupancyCategory(WindLoadingStandardType windDesignMethod)
        {
            // HUD CC has no list but still receives one of these two defaults, depending on
            // IsPre95WindDesignMethod.
            if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // Pre-95 methods default to Farm_Buildings, the last item of their list.
                return ImportanceFactor.Farm_Buildings;
            }

            // Every other method defaults to General_Construction, the second item of its list.
            return ImportanceFactor.General_Construction;
        }

        /// <summary>
        /// This method returns the i0 value
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <param name="occupancyCategory">Occupancy category</param>
        /// <returns>Default Value</returns>
        public static double GetI0Value(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory)
        {
            // Passes column _I0Index (0) to the shared I-table lookup.
            return LoadingIniUtils.GetValueFromITable(windDesignMethod, occupancyCategory, LoadingIniUtils._I0Index);
        }

        /// <summary>
        /// This method returns the i100 value
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <param name="occupancyCategory">Occupancy category</param>
        /// <returns>Default Value</returns>
        public static double GetI100Value(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory)
        {
            // Passes column _I100Index (1) to the same lookup, so table and row selection match
            // GetI0Value.
            return LoadingIniUtils.GetValueFromITable(windDesignMethod, occupancyCategory, LoadingIniUtils._I100Index);
        }

        /// <summary>
        /// This method returns the ci value
        /// </summary>
        /// <param name="buildingCode">Building Code</param>
        /// <param name="occupancyCategory">Occupancy category</param>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <param name="importanceFactor">Importance Factor</param>
        /// <returns>Default Value</returns>
        public static double GetCiValue(BuildingCode buildingCode, OccupancyCategory occupancyCategory, WindLoadingStandardType windDesignMethod, ImportanceFactor importanceFactor)
        {
            // Starting value. Every branch below overwrites it.
            double ci = 1.0;

            // The category is computed before the method test, although the first branch does not
            // use it.
            BuildingCodeSettingsUtilsNA.BuildingCodeCategory category = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);

            // User-defined, undefined and HUD CC methods give 1.0 for every code and factor.
            if (windDesignMethod == WindLoadingStandardType.WIND_NOT_DEFINED ||
				windDesignMethod == WindLoadingStandardType.WIND_USER_DEF ||
				windDesignMethod == WindLoadingStandardType.WIND_HUD_CC)
            {
                ci = 1.0;
            }
            else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC &&
					!LoadingUtils.IsPre95WindDesignMethod(windDesignMethod) &&
					!LoadingUtils.Is95WindDesignMethod(windDesignMethod))
            {
                // IBC codes with a method that is neither pre-95 nor 95 read column 2 of
                // _rI98And02 by importance factor and ignore occupancyCategory. For example, row 2
                // gives 1.10 and row 3 gives 1.20.
                ci = _rI98And02[(int)importanceFactor, LoadingIniUtils._CiIndex];
            }
            else
            {
                // All other cases read _Ci, with the category as row and the occupancy as column,
                // and ignore importanceFactor. The table is 6x4, so a category number above 5 or
                // an occupancy above 3 throws IndexOutOfRangeException. For example, row 2, column
                // 1 gives 1.15.
                ci = _Ci[(int)category, (int)occupancyCategory];
            }

            // Returns whichever branch's value was chosen.
            return ci;
        }

        /// <summary>
        /// This method returns a list of available MWFRS wind roof zones
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>A list of wind roof zones</returns>
        public static LoadingItem<RoofZone>[] GetAvailableMWFRSWindRoofZones(WindLoadingStandardType windDesignMethod)
        {
            // Methods in the 02, 05, 10 and 16 families get three MWFRS zones, including
            // Automatic.
            if (LoadingUtils.Is02WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is05WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is10WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is16WindDesignMethod(windDesignMethod))
            {
                // MWFRS labels use the plain RoofZone_ keys, unlike the numbered keys of the CC
                // list.
                return new[]
				{
					new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof"), RoofZone.InteriorRoof),
					new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof"), RoofZone.ExteriorRoof),
					new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_Automatic"), RoofZone.Automatic),
				};
            }
            else if (LoadingUtils.Is95WindDesignMethod(windDesignMethod) || LoadingUtils.Is98WindDesignMethod(windDesignMethod))
            {
                // Methods in the 95 and 98 families get Interior and Exterior only, with no
                // Automatic.
                return new[]
				{
					new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof"), RoofZone.InteriorRoof),
					new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof"), RoofZone.ExteriorRoof),
				};
            }

            // Methods in none of those families fall back to the four-item CC list.
            return GetAvailableCCWindRoofZones();
        }

        /// <summary>
        /// This method returns a list of available CC wind roof zones
        /// </summary>
        /// <returns>A list of wind roof zones</returns>
        public static LoadingItem<RoofZone>[] GetAvailableCCWindRoofZones()
        {
            // Labels use keys suffixed _1, _2, _4 and _8. CornerRoof is offered only in this list.
            return new[]
			{
				new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_InteriorRoof_1"), RoofZone.InteriorRoof),
				new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_ExteriorRoof_2"), RoofZone.ExteriorRoof),
				new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_CornerRoof_4"), RoofZone.CornerRoof),
				new LoadingItem<RoofZone>(GlobalResources.GetString("RoofZone_Automatic_8"), RoofZone.Automatic)
			};
        }

        /// <summary>
        /// This method returns the default CC wind roof zone
        /// </summary>
        /// <returns>Default Value</returns>
        public static RoofZone GetDefaultCCWindRoofZone()
        {
            // ExteriorRoof appears in every zone list above, so this default is always offered.
            return RoofZone.ExteriorRoof;
        }

        /// <summary>
        /// This method returns the default MWFRS wind roof zone
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>Default Value</returns>
        public static RoofZone GetDefaultMWFRSWindRoofZone(WindLoadingStandardType windDesignMethod)
        {
            // Only the 02, 05, 95 and 98 families are tested. Methods in the 10 and 16 families,
            // and all others, get ExteriorRoof from GetDefaultCCWindRoofZone.
            if (LoadingUtils.Is02WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is05WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is95WindDesignMethod(windDesignMethod) ||
				LoadingUtils.Is98WindDesignMethod(windDesignMethod))
            {
                // InteriorRoof is the first item of both MWFRS lists.
                return RoofZone.InteriorRoof;
            }

            // Delegating keeps this fallback equal to the CC default if that default changes.
            return LoadingIniUtils.GetDefaultCCWindRoofZone();
        }

        /// <summary>
        /// This method returns a list of available wind speeds
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>A list of wind speeds</returns>
        public static LoadingItem<int>[] GetAvailableWindSpeeds(BuildingCode buildingCode)
        {
            // HUD codes get three labelled zones instead of the five general speeds.
            if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCode))
            {
                // HUD labels use WindSpeedHud_ keys, with Zone3, Zone2 and Zone1 mapped to
                // Hurricane, High and Medium. Slow and Custom are not offered.
                return new[]
				{
					new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone3"), (int)WindSpeed.WIND_SPEED_Hurricane),
					new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone2"), (int)WindSpeed.WIND_SPEED_High),
					new LoadingItem<int>(GlobalResources.GetString("WindSpeedHud_Zone1"), (int)WindSpeed.WIND_SPEED_Medium)
				};
            }

            // Five speeds for other codes, ending with the user-defined Custom option. Each is
            // stored as the WindSpeed member cast to int.
            return new[]
			{
				new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Hurricane"), (int)WindSpeed.WIND_SPEED_Hurricane),
				new LoadingItem<int>(GlobalResources.GetString("WindSpeed_High"), (int)WindSpeed.WIND_SPEED_High),
				new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Medium"), (int)WindSpeed.WIND_SPEED_Medium),
				new LoadingItem<int>(GlobalResources.GetString("WindSpeed_Slow"), (int)WindSpeed.WIND_SPEED_Slow),
				new LoadingItem<int>(GlobalResources.GetString("WindSpeed_UserDefined"), (int)WindSpeed.WIND_SPEED_Custom)
			};
        }

        /// <summary>
        /// This method returns the default wind speed
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>Default Value</returns>
        public static int GetDefaultWindSpeed(BuildingCode buildingCode)
        {
            // HUD codes default to Medium, which their three-item list contains.
            if (BuildingCodeSettingsUtilsNA.IsHudBuildingCode(buildingCode))
            {
                return (int)WindSpeed.WIND_SPEED_Medium;
            }

            // All other codes default to Custom, the last item of the general list.
            return (int)WindSpeed.WIND_SPEED_Custom;
        }

        /// <summary>
        /// This method returns the default wind velocity
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <param name="windSpeed">Wind speed</param>
        /// <returns>Default Value</returns>
        public static double GetDefaultWindVelocity(BuildingCode buildingCode, int windSpeed)
        {
            // The category becomes the row index of _windVelocity below.
            BuildingCodeSettingsUtilsNA.BuildingCodeCategory category = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);

            if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
            {
                // HUD codes read the one-dimensional, three-entry table, using windSpeed directly
                // as the index; e.g. index 2 gives 90.0. A windSpeed of 3 or more throws
                // IndexOutOfRangeException.
                return _windVelocityHud[windSpeed];
            }

            // Other categories read row category and column windSpeed of the 5x5 table. For
            // example, row 2, column 0 gives 140.0, while rows 0, 1 and 4 give 120.0 there. The
            // last column is 80.0 in every row.
            return _windVelocity[(int)category, windSpeed];
        }

        /// <summary>
        /// This method returns the default wind velocity for the deflections
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <param name="windSpeed">Wind speed</param>
        /// <returns>Default Value</returns>
        public static double GetDefaultWindVelocityDeflection(BuildingCode buildingCode, int windSpeed)
        {
            // Returns exactly the design velocity. No separate deflection table exists.
            return LoadingIniUtils.GetDefaultWindVelocity(buildingCode, windSpeed);
        }

        /// <summary>
        /// This method returns the minimum wind velocity
        /// </summary>
        /// <param name="buildingCode">Building Code</param>
        /// <param name="importanceFactor">Importance Factor</param>
        /// <param name="isHighVelocityHurricaneZone">Is High Velocity Hurricane Zone</param>
        /// <param name="windDesignMethod">Wind design method</param>
        /// <returns>Default Value</returns>
        public static double GetMinimumWindVelocity(BuildingCode buildingCode, ImportanceFactor importanceFactor, bool isHighVelocityHurricaneZone, WindLoadingStandardType windDesignMethod)
        {
            // Methods in the 10 and 16 families take their minimum from the importance factor.
            if (LoadingUtils.Is10WindDesignMethod(windDesignMethod) || LoadingUtils.Is16WindDesignMethod(windDesignMethod))
            {
                // The single & evaluates both operands, so IsFBCBuildingCode always runs. For bool
                // operands the result is the same as with &&.
                if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode) & isHighVelocityHurricaneZone)
                {
                    // In FBC high-velocity hurricane zones the minimums are 156 for
                    // Farm_Buildings, 170 for General_Construction and 180 for Assembly_Halls or
                    // Essential_Facilities.
                    if (importanceFactor == ImportanceFactor.Farm_Buildings)
                    {
                        return 156;
                    }
                    else if (importanceFactor == ImportanceFactor.General_Construction)
                    {
                        return 170;
                    }
                    else if (importanceFactor == ImportanceFactor.Assembly_Halls || importanceFactor == ImportanceFactor.Essential_Facilities)
                    {
                        return 180;
                    }
                }
                else
                {
                    // Elsewhere the 10 and 16 minimums are 100, 110 and 115 for the same three
                    // groups.
                    if (importanceFactor == ImportanceFactor.Farm_Buildings)
                    {
                        return 100;
                    }
                    else if (importanceFactor == ImportanceFactor.General_Construction)
                    {
                        return 110;
                    }
                    else if (importanceFactor == ImportanceFactor.Assembly_Halls || importanceFactor == ImportanceFactor.Essential_Facilities)
                    {
                        return 115;
                    }
                }
            }
            else
            {
                // For all other methods, FBC high-velocity zones give 140 whatever the importance
                // factor.
                if (BuildingCodeSettingsUtilsNA.IsFBCBuildingCode(buildingCode) & isHighVelocityHurricaneZone)
                {
                    return 140;
                }
                else if (LoadingUtils.Is98WindDesignMethod(windDesignMethod) ||
					LoadingUtils.Is02WindDesignMethod(windDesignMethod) ||
					LoadingUtils.Is05WindDesignMethod(windDesignMethod) ||
					LoadingUtils.Is10WindDesignMethod(windDesignMethod) ||
					LoadingUtils.Is16WindDesignMethod(windDesignMethod))
                {
                    // Outside those zones, methods in the 98, 02 and 05 families give 85.
                    return 85;
                }
            }

            // double.MaxValue is returned when no rule matched. Examples are a pre-98 method
            // outside FBC high-velocity zones, or a 10 or 16 method whose importance factor is
            // none of the four tested.
            return double.MaxValue;
        }

        /// <summary>
        /// This method returns a list of default wind directionality factor
        /// </summary>
        /// <returns>A list of default wind directionality factor</returns>
        public static double[] GetAvailableWindDirectionalityFactors()
        {
            // Bare doubles with no labels: 0.85 first, then 1.0.
            return new[]
			{
				0.85,
				1.0
			};
        }

        /// <summary>
        /// This method returns a list of available enclosure classifications
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <returns>A list of enclosure classifications</returns>
        public static LoadingItem<EnclosureClassification>[] GetAvailableEnclosureClassifications(WindLoadingStandardType windDesignMethod)
        {

            // Methods in the 16 family get all four classifications, including PartiallyOpen.
            if (LoadingUtils.Is16WindDesignMethod(windDesignMethod))
            {
                return new[]
				{
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), EnclosureClassification.Enclosed),
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), EnclosureClassification.PartiallyEnclosed),
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Open"), EnclosureClassification.Open),
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyOpen"), EnclosureClassification.PartiallyOpen)
				};
            }
            else if (LoadingUtils.Is05WindDesignMethod(windDesignMethod) || LoadingUtils.Is10WindDesignMethod(windDesignMethod))
            {
                // Methods in the 05 and 10 families get three classifications, with no
                // PartiallyOpen.
                return new[]
				{
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), EnclosureClassification.Enclosed),
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), EnclosureClassification.PartiallyEnclosed),
					new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Open"), EnclosureClassification.Open)
				};
            }

            // Every other method gets only Enclosed and PartiallyEnclosed.
            return new[]
			{
				new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_Enclosed"), EnclosureClassification.Enclosed),
				new LoadingItem<EnclosureClassification>(GlobalResources.GetString("EnclosureClassification_PartiallyEnclosed"), EnclosureClassification.PartiallyEnclosed)
			};
        }

        /// <summary>
        /// This method returns the gcpi value
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <param name="windOpenCondition">Wind open condition</param>
        /// <param name="positiveValue">Positive value</param>
        /// <returns>Default Value</returns>
        public static double GetGCpiValue(WindLoadingStandardType windDesignMethod, EnclosureClassification windOpenCondition, bool positiveValue)
        {
            // Column 1 of each GCpi table holds the positive coefficient and column 0 the negative
            // one.
            int valueIndex = (positiveValue == true) ? 1 : 0;

            // Pre-95 and 95 methods use two-row tables, so only enclosure numbers 0 and 1 index
            // them; larger values throw IndexOutOfRangeException.
            if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
            {
                // The pre-95 rows are not symmetric. Row 1 gives -0.25 for the negative case and
                // 0.75 for the positive case.
                return _GCpiPre95[(int)windOpenCondition, valueIndex];
            }
            else if (LoadingUtils.Is95WindDesignMethod(windDesignMethod))
            {
                // For 95 methods, row 0 gives ±0.18 and row 1 gives -0.30 or 0.80.
                return _GCpi95[(int)windOpenCondition, valueIndex];
            }

            // All other methods use the four-row table. Row 1 gives ±0.55, and row 2 holds -0.0
            // and 0.0, which compare equal.
            return _GCpiPost95[(int)windOpenCondition, valueIndex];
        }

        /// <summary>
        /// This method returns a list of available CC load case options
        /// </summary>
        /// <returns>A list of wind CC load cases</returns>
        public static LoadingItem<WindCCLoadCaseOption>[] GetAvailableCCLCOptions()
        {
            // Two envelope options, with labels from CCLoadCaseOption_ keys.
            return new[]
			{
				new LoadingItem<WindCCLoadCaseOption>(GlobalResources.GetString("CCLoadCaseOption_SingleEnvelope"), WindCCLoadCaseOption.SingleEnvelope),
				new LoadingItem<WindCCLoadCaseOption>(GlobalResources.GetString("CCLoadCaseOption_DirectionalEnvelope"), WindCCLoadCaseOption.DirectionalEnvelope)
			};
        }

        /// <summary>
        /// This method returns a list of thermal factors
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>A list of thermal factors</returns>
        public static LoadingItem<ThermalFactor>[] GetAvailableThermalFactors(BuildingCode buildingCode, LoadingStandardType snowDesignMethod)
        {
            // Only IBC codes get thermal factors.
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(buildingCode) == true)
            {
                // ASCE 10 and 16 snow methods add a fifth option, IntentionallyBelowFreezing.
                if (snowDesignMethod == LoadingStandardType.SNOW_ASCE_10 ||
					snowDesignMethod == LoadingStandardType.SNOW_ASCE_16)
                {
                    // Five items, which matches the five entries of _Ct used by GetCtValue.
                    return new[]
					{
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_Other"), ThermalFactor.ASCE_Other),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustAboveFreezing"), ThermalFactor.ASCE_JustAboveFreezing),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustBelowFreezing"), ThermalFactor.ASCE_JustBelowFreezing),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_ContinuouslyHeated"), ThermalFactor.ASCE_ContinuouslyHeated),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_IntentionallyBelowFreezing"), ThermalFactor.ASCE_IntentionallyBelowFreezing),
					};
                }
                else
                {
                    // Four items for other IBC snow methods, in the same order without the last
                    // one.
                    return new[]
					{
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_Other"), ThermalFactor.ASCE_Other),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustAboveFreezing"), ThermalFactor.ASCE_JustAboveFreezing),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_JustBelowFreezing"), ThermalFactor.ASCE_JustBelowFreezing),
						new LoadingItem<ThermalFactor>(GlobalResources.GetString("ThermalFactor_ASCE_ContinuouslyHeated"), ThermalFactor.ASCE_ContinuouslyHeated),
					};
                }
            }
            else
            {
                // Non-IBC codes get an empty list. GetCtValue returns 1.0 for them.
                return new LoadingItem<ThermalFactor>[0];
            }
        }

        /// <summary>
        /// This method returns the ct value
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <param name="thermalFactor">Thermal factor</param>
        /// <returns>Default Value</returns>
        public static double GetCtValue(BuildingCode buildingCode, ThermalFactor thermalFactor)
        {
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(buildingCode))
            {
                // Reads _Ct by the thermal factor's enum number. For example, index 3 gives 0.85,
                // and numbers above 4 throw IndexOutOfRangeException.
                return _Ct[(int)thermalFactor];
            }
            else
            {
                // Non-IBC codes always get 1.0, whatever the factor.
                return 1.0;
            }
        }

        /// <summary>
        /// This method returns a list of available wind truss categories
        /// </summary>
        /// <returns>A list of wind truss categories</returns>
        public static LoadingItem<WindTrussCategory>[] GetAvailableWindTrussCategories()
        {
            // Four truss categories, with labels from WindTrussCategory_ keys.
            return new[]
			{
				new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_CommonTruss"), WindTrussCategory.CommonTruss),
				new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_HipTruss"), WindTrussCategory.HipTruss),
				new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_EndJackTruss"), WindTrussCategory.EndJackTruss),
				new LoadingItem<WindTrussCategory>(GlobalResources.GetString("WindTrussCategory_CornerTruss"), WindTrussCategory.CornerTruss)
			};
        }

        /// <summary>
        /// This method returns a list of ac unit sizes
        /// </summary>
        /// <returns>A list of ac unit sizes</returns>
        public static LoadingItem<ACUnitSize>[] GetAvailableACUnitSizes()
        {
            // Five AC unit sizes, the same as the number of rows in _acUnitSize.
            return new[]
			{
				new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_None"), ACUnitSize.None),
				new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit120lb5ft"), ACUnitSize.Unit120lb5ft),
				new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit150lb5ft"), ACUnitSize.Unit150lb5ft),
				new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_Unit200lb5ft"), ACUnitSize.Unit200lb5ft),
				new LoadingItem<ACUnitSize>(GlobalResources.GetString("ACUnitSize_UserDefined"), ACUnitSize.UserDefined)
			};
        }

        /// <summary>
        /// This method returns the default ac unit size
        /// </summary>
        /// <returns>Default Value</returns>
        public static ACUnitSize GetDefaultACUnitSize()
        {
            // The default is the user-defined size, the last item offered.
            return ACUnitSize.UserDefined;
        }

        /// <summary>
        /// This method returns the ac unit size water tank load per truss
        /// </summary>
        /// <param name="acUnitSize">AC unit size</param>
        /// <returns>Default Value</returns>
        public static double GetWaterTankLoadPerTruss(ACUnitSize acUnitSize)
        {
            // Reads column 0 of _acUnitSize using the size's enum number. For example, row 3 gives
            // 200.0, and rows 0 and 4 give 0.0.
            return _acUnitSize[(int)acUnitSize, LoadingIniUtils._waterTankLoadPerTrussIndex];
        }

        /// <summary>
        /// This method returns the ac unit size water tank dimension
        /// </summary>
        /// <param name="acUnitSize">AC unit size</param>
        /// <returns>Default Value</returns>
        public static double GetWaterTankDimension(ACUnitSize acUnitSize)
        {
            // Reads column 1 of _acUnitSize. Rows 1 to 3 give 5.0, and rows 0 and 4 give 0.0.
            return _acUnitSize[(int)acUnitSize, LoadingIniUtils._waterTankDimensionIndex];
        }

        /// <summary>
        /// This method returns a list of available chord types for the water tank
        /// </summary>
        /// <returns>A list of chord types</returns>
        public static LoadingItem<ChordType>[] GetAvailableWaterTankChordTypes()
        {
            // Three chord choices, with labels from ChordType_ keys.
            return new[]
			{
				new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_TOP_CHORD"), ChordType.CT_TOP_CHORD),
				new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_BOT_CHORD"), ChordType.CT_BOT_CHORD),
				new LoadingItem<ChordType>(GlobalResources.GetString("ChordType_CT_INT_CHORD"), ChordType.CT_INT_CHORD)
			};
        }

        /// <summary>
        /// This method returns the default water tank chord type
        /// </summary>
        /// <returns>Default Value</returns>
        public static ChordType GetDefaultWaterTankChordType()
        {
            // The default is the top chord, the first item offered.
            return ChordType.CT_TOP_CHORD;
        }

        /// <summary>
        /// This method returns the value from the i table
        /// </summary>
        /// <param name="windDesignMethod">Wind load design method</param>
        /// <param name="index">Index</param>
        /// <returns>Default Value</returns>
        private static double GetValueFromITable(WindLoadingStandardType windDesignMethod, ImportanceFactor occupancyCategory, int index)
        {
            // Starting value, which every case overwrites.
            double factor = 1.0;

            // Special methods are handled first. Every remaining method reaches the family tests
            // in the default case.
            switch (windDesignMethod)
            {
                // User-defined, undefined and HUD CC share one case block. They give 1.0 without
                // reading any table.
                case WindLoadingStandardType.WIND_USER_DEF:
                case WindLoadingStandardType.WIND_NOT_DEFINED:
                case WindLoadingStandardType.WIND_HUD_CC:
                    {
                        factor = 1.0;
                        break;
                    }

                // All other methods choose one of three tables by family. The row is the
                // occupancy's enum number, which must be 0..3.
                default:
                    {
                        // The pre-95 table has only two columns, so index must be 0 or 1.
                        if (LoadingUtils.IsPre95WindDesignMethod(windDesignMethod))
                        {
                            // For example, row 1 with index 1 gives 1.07, and row 3 with index 0
                            // gives 1.0.
                            factor = _rIPre95[(int)occupancyCategory, index];
                        }
                        else if (LoadingUtils.Is95WindDesignMethod(windDesignMethod))
                        {
                            // Both columns of _rI95 are equal in every row, so I0 and I100 agree
                            // for 95 methods. For example, row 2 gives 1.15.
                            factor = _rI95[(int)occupancyCategory, index];
                        }
                        else
                        {
                            // Methods from 98 onward, including the 02 to 16 families, share
                            // _rI98And02. For example, row 0 gives 0.87 for I0 and 0.77 for I100.
                            factor = _rI98And02[(int)occupancyCategory, index];
                        }

                        break;
                    }
            }

            // Returns the chosen factor, or 1.0 for the special methods.
            return factor;
        }

        private static readonly int _I0Index = 0;
        private static readonly int _I100Index = 1;
        private static readonly int _CiIndex = 2;
        /// <summary>
        /// Column indexes into _acUnitSize: 0 for the load per truss and 1 for the dimension.
        /// </summary>
        private static readonly int _waterTankLoadPerTrussIndex = 0;
        private static readonly int _waterTankDimensionIndex = 1;
        /// <summary>
        /// Rows follow SnowTerrainExposureCategory numbers and columns follow
        /// SnowTerrainExposureIndex. Each row repeats one value in both columns.
        /// </summary>
        private static double[,] _Ce = { { 0.6, 0.6 }, { 0.9, 0.9 }, { 0.7, 0.7 } };
        /// <summary>
        /// All entries are 1.0, so HUD codes get the same coefficient for every category and
        /// column.
        /// </summary>
        private static double[,] _CeHud = { { 1.0, 1.0 }, { 1.0, 1.0 }, { 1.0, 1.0 } };
        /// <summary>
        /// Three rows by roof exposure and four columns by wind exposure, read only by the
        /// two-argument GetCeExpValue.
        /// </summary>
        private static double[,] _CeWind = { { 1.0, 0.9, 0.9, 0.8 }, { 1.1, 1.0, 1.0, 0.9 }, { 1.3, 1.2, 1.1, 1.0 } };
        /// <summary>
        /// Four rows by importance factor and two columns, I0 then I100. Only pre-95 methods read
        /// this table.
        /// </summary>
        private static double[,] _rIPre95 = { { 1.05, 1.0 }, { 1.11, 1.07 }, { 1.11, 1.07 }, { 1.0, 0.95 } };
        /// <summary>
        /// Used only for 95 methods. Each row repeats one value, so I0 equals I100.
        /// </summary>
        private static double[,] _rI95 = { { 0.87, 0.87 }, { 1.0, 1.0 }, { 1.15, 1.15 }, { 1.15, 1.15 } };
        /// <summary>
        /// Four rows by importance factor and three columns (I0, I100, Ci). It is read both by
        /// GetValueFromITable and by the IBC branch of GetCiValue.
        /// </summary>
        private static double[,] _rI98And02 = {
			{ 0.87, 0.77, 0.80 },
			{ 1.00, 1.00, 1.00 },
			{ 1.15, 1.15, 1.10 },
			{ 1.15, 1.15, 1.20 }
		};
        /// <summary>
        /// Six rows by BuildingCodeCategory number and four columns by OccupancyCategory. The first
        /// column and the last row are all 1.0.
        /// </summary>
        private static double[,] _Ci = {
			{ 1.0, 1.2, 0.8, 1.2 },
			{ 1.0, 1.2, 0.8, 1.2 },
			{ 1.0, 1.15, 0.9, 1.15 },
			{ 1.0, 1.2, 0.8, 1.2 },
			{ 1.0, 1.2, 0.8, 1.2 },
			{ 1.0, 1.0, 1.0, 1.0 }
		};
        /// <summary>
        /// Five thermal coefficients, indexed by ThermalFactor number in GetCtValue.
        /// </summary>
        private static double[] _Ct = { 1.0, 1.1, 1.2, 0.85, 1.3 };
        /// <summary>
        /// Four rows by exposure category, with columns addressed through WindLoadIndex.
        /// </summary>
        private static double[,] _ZgD0Pre95 = { { 3.0, 1500.0, 0.025 }, { 4.5, 1200.0, 0.010 }, { 7.0, 900.0, 0.005 }, { 10.0, 700.0, 0.003 } };
        /// <summary>
        /// Has the same second and third columns as the pre-95 table; only the first column
        /// differs.
        /// </summary>
        private static double[,] _ZgDoPost95 = { { 5.0, 1500.0, 0.025 }, { 7.0, 1200.0, 0.010 }, { 9.5, 900.0, 0.005 }, { 11.5, 700.0, 0.003 } };
        /// <summary>
        /// Two rows by enclosure number. Column 0 holds the negative value and column 1 the
        /// positive.
        /// </summary>
        private static double[,] _GCpiPre95 = { { -0.25, 0.25 }, { -0.25, 0.75 } };
        /// <summary>
        /// Two rows, used only by 95 methods.
        /// </summary>
        private static double[,] _GCpi95 = { { -0.18, 0.18 }, { -0.30, 0.80 } };
        /// <summary>
        /// Four rows, used by every method outside the pre-95 and 95 families.
        /// </summary>
        private static double[,] _GCpiPost95 = { { -0.18, 0.18 }, { -0.55, 0.55 }, { -0.0, 0.0 }, { -0.18, 0.18 } };
        /// <summary>
        /// Five rows by building code category and five columns by wind speed. Rows 2 and 3 differ
        /// from the others only in their first column.
        /// </summary>
        private static double[,] _windVelocity = {
			{ 120.0, 100.0, 80.0, 70.0, 80.0 },
			{ 120.0, 100.0, 80.0, 70.0, 80.0 },
			{ 140.0, 100.0, 80.0, 70.0, 80.0 },
			{ 140.0, 100.0, 80.0, 70.0, 80.0 },
			{ 120.0, 100.0, 80.0, 70.0, 80.0 }
		};
        /// <summary>
        /// HUD velocities, one per speed index 0..2.
        /// </summary>
        private static double[] _windVelocityHud = { 110.0, 100.0, 90.00 };
        /// <summary>
        /// Five rows by AC unit size. Column 0 is the water tank load per truss and column 1 the
        /// dimension; the first and last rows are zero.
        /// </summary>
        private static double[,] _acUnitSize = { { 0.0, 0.0 }, { 120.0, 5.0 }, { 150.0, 5.0 }, { 200.0, 5.0 }, { 0.0, 0.0 } };

    }
}
