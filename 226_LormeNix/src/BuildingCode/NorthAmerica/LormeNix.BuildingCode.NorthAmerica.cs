/*
 * Classifies North American building-code and wind-standard enum values by edition and uses those
 * groups to pick wind and snow design methods. It also repairs or reads loading settings on a
 * building-code properties object in place, such as seismic design category, exposure,
 * duration-of-load factors, thermal factor and snow and live loads. Most of these routines cast to
 * BuildingCodePropertiesIBC, so they expect that concrete type. A licence check runs once, and its
 * result is cached in static fields of ProfessionalLicense. UpdateWindDOLToValidValue and the
 * feature lender read that cached result, and the lender registers two feature IDs that the
 * licence properties later test against the masked-features setting.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    public class LoadingUtilsNA
    {
        public LoadingUtilsNA()
        {
        }

        /// <summary>
        /// Returns false when props is null or is not a BuildingCodeProperties. Otherwise it keeps
        /// only loading standards whose enum name contains "ASCE", then rejects ASCE702 and
        /// ASCE705. Any other ASCE-named value counts as 2010 or later, and any non-ASCE standard
        /// gives false.
        /// </summary>
        public static bool IsASCE710OrLater(LormeNix.DisplayProperties.ISettingsPluginProperties props)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodeProperties properties = props as LormeNix.Engineering.BuildingCode.BuildingCodeProperties;
            if (properties != null)
            {
                LormeNix.Engineering.BuildingCode.LoadingStandardType loadingStandard = properties.LoadingStandardType;
                if (loadingStandard.ToString().Contains("ASCE"))
                {
                    loadingStandard = properties.LoadingStandardType;
                    if (loadingStandard == LormeNix.Engineering.BuildingCode.LoadingStandardType.ASCE702 || loadingStandard == LormeNix.Engineering.BuildingCode.LoadingStandardType.ASCE705)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for IBC/IRC 2018 and 2021, which pass both the wind and snow tests, and for FBC/FRC
        /// 2020, which passes through the wind test only.
        /// </summary>
        public static bool IsASCE716BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return Is16WindDesignMethodRequired(buildingCode) || Is16SnowDesignMethodRequired(buildingCode);
        }

        /// <summary>
        /// The union of the 2016 and 2022 groups: IBC/IRC 2018, 2021 and 2024 plus FBC/FRC 2020 and
        /// 2023.
        /// </summary>
        public static bool IsASCE716BuildingCodeOrLater(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsASCE716BuildingCode(buildingCode) || IsASCE722BuildingCode(buildingCode);
        }

        /// <summary>
        /// The wind and snow 2022 helpers cover the same codes, IBC/IRC 2024 and FBC/FRC 2023, so
        /// either test alone would give the same answer.
        /// </summary>
        public static bool IsASCE722BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return Is22WindDesignMethodRequired(buildingCode) || Is22SnowDesignMethodRequired(buildingCode);
        }

        /// <summary>
        /// No later group is defined yet, so this gives the same result as IsASCE722BuildingCode; a
        /// newer group would need to be OR-ed in here.
        /// </summary>
        public static bool IsASCE722BuildingCodeOrLater(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsASCE722BuildingCode(buildingCode);
        }

        /// <summary>
        /// True for the IBC 2012 and 2015 families, including their amended entries, and for
        /// Florida 2010, 2013 and 2017, which enter through the wind test only.
        /// </summary>
        public static bool IsASCE710BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return Is10WindDesignMethodRequired(buildingCode) || Is10SnowDesignMethodRequired(buildingCode);
        }

        /// <summary>
        /// The snow groups differ from the wind groups in one way: they hold no Florida codes apart
        /// from the 2023 pair in the 2022 group.
        /// </summary>
        public static bool Is16SnowDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2018BuildingCode(buildingCode) || IsIBC2021BuildingCode(buildingCode);
        }

        public static bool Is22SnowDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2024BuildingCode(buildingCode) || IsFBC2023AndFRC2023BuildingCode(buildingCode);
        }

        public static bool Is10SnowDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2012BuildingCode(buildingCode) || IsIBC2015BuildingCode(buildingCode);
        }

        /// <summary>
        /// Florida 2007 is in the 2005 wind group but not in this snow group.
        /// </summary>
        public static bool Is05SnowDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2006BuildingCode(buildingCode) || IsIBC2009BuildingCode(buildingCode);
        }

        /// <summary>
        /// FBC/FRC 2020 maps to the 2016 wind method even though the snow side does not list it.
        /// </summary>
        public static bool Is16WindDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2018BuildingCode(buildingCode) || IsIBC2021BuildingCode(buildingCode) || IsFlorida2020BuildingCode(buildingCode);
        }

        public static bool Is22WindDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2024BuildingCode(buildingCode) || IsFlorida2023BuildingCode(buildingCode);
        }

        public static bool Is10WindDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            // Florida 2010, 2013 and 2017 all map to the 2010 wind method, alongside IBC/IRC 2012
            // and 2015 and their amended entries.
            return IsIBC2012BuildingCode(buildingCode) || IsIBC2015BuildingCode(buildingCode) || IsFlorida2010BuildingCode(buildingCode) || IsFlorida2013BuildingCode(buildingCode) || IsFlorida2017BuildingCode(buildingCode);
        }

        public static bool Is05WindDesignMethodRequired(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsIBC2006BuildingCode(buildingCode) || IsIBC2009BuildingCode(buildingCode) || IsFlorida2007BuildingCode(buildingCode);
        }

        public static bool IsFlorida2020BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            // Each Florida helper matches the FBC building and FRC residential pair of one
            // edition, except 2001, which matches FBC2001 alone.
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2020 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2020;
        }

        public static bool IsIBC2021BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2021 || buildingCode == LormeNix.Defaults.BuildingCode.IRC2021;
        }

        public static bool IsFlorida2017BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2017 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2017;
        }

        public static bool IsFlorida2013BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2013 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2013;
        }

        public static bool IsFlorida2010BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2010 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2010;
        }

        public static bool IsFlorida2004BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2004 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2004;
        }

        public static bool IsFlorida2001BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2001;
        }

        public static bool IsFlorida2023BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2023 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2023;
        }

        public static bool IsFlorida2007BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2007 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2007;
        }

        /// <summary>
        /// Covers Florida 2007 through 2023 only; the 2001 and 2004 editions are not in this set.
        /// </summary>
        public static bool IsFloridaBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return IsFlorida2007BuildingCode(buildingCode) || IsFlorida2010BuildingCode(buildingCode) || IsFlorida2013BuildingCode(buildingCode) || IsFlorida2017BuildingCode(buildingCode) || IsFlorida2020BuildingCode(buildingCode) || IsFlorida2023BuildingCode(buildingCode);
        }

        public static bool IsFlorida2013BuildingCodeOrLater(LormeNix.Defaults.BuildingCode buildingCode)
        {
            // Starts from the Florida set and removes the 2007 and 2010 editions. That leaves the
            // 2013, 2017, 2020 and 2023 pairs; for example, FRC2010 gives false and FBC2017 gives
            // true.
            return IsFloridaBuildingCode(buildingCode) && !IsFlorida2007BuildingCode(buildingCode) && !IsFlorida2010BuildingCode(buildingCode) && !IsFlorida2004BuildingCode(buildingCode) && !IsFlorida2001BuildingCode(buildingCode);
        }

        /// <summary>
        /// This set is listed by hand and does not use the per-edition helpers, so adding a code
        /// edition means updating this list as well. It holds IBC/IRC 2012 to 2024, FBC/FRC 2013 to
        /// 2023 and IBC2012Amended1.
        /// </summary>
        public static bool IsMultipleLLReductionWindLiveBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2024
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2024
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2021
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2021
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2018
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2018
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2015
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2015
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2012
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2012
                || buildingCode == LormeNix.Defaults.BuildingCode.FBC2013
                || buildingCode == LormeNix.Defaults.BuildingCode.FRC2013
                || buildingCode == LormeNix.Defaults.BuildingCode.FBC2017
                || buildingCode == LormeNix.Defaults.BuildingCode.FRC2017
                || buildingCode == LormeNix.Defaults.BuildingCode.FBC2020
                || buildingCode == LormeNix.Defaults.BuildingCode.FRC2020
                || buildingCode == LormeNix.Defaults.BuildingCode.FBC2023
                || buildingCode == LormeNix.Defaults.BuildingCode.FRC2023
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2012Amended1;
        }

        /// <summary>
        /// Another hand-written list: the 2018, 2021 and 2024 IBC/IRC pairs and the 2020 and 2023
        /// Florida pairs, which are the editions in the 2016 and 2022 wind groups.
        /// </summary>
        public static bool DoesBuildingCodeRequireConcurrentLimitedAccessLiveLoads(LormeNix.Defaults.BuildingCode code)
        {
            return code == LormeNix.Defaults.BuildingCode.IBC2024
                || code == LormeNix.Defaults.BuildingCode.IRC2024
                || code == LormeNix.Defaults.BuildingCode.FBC2023
                || code == LormeNix.Defaults.BuildingCode.FRC2023
                || code == LormeNix.Defaults.BuildingCode.IBC2018
                || code == LormeNix.Defaults.BuildingCode.IRC2018
                || code == LormeNix.Defaults.BuildingCode.FBC2020
                || code == LormeNix.Defaults.BuildingCode.FRC2020
                || code == LormeNix.Defaults.BuildingCode.IBC2021
                || code == LormeNix.Defaults.BuildingCode.IRC2021;
        }

        /// <summary>
        /// The 93, 95 and 98 wind groups each hold three variants, MWFRS, hybrid and CC. From 02
        /// onward, each group adds the ALL_HEIGHTS forms of MWFRS and hybrid, making five.
        /// </summary>
        public static bool IsPre95WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_93
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_93
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_93;
        }

        public static bool Is95WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_95
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_95
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_95;
        }

        public static bool Is98WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_98
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_98
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_98;
        }

        public static bool Is02WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_02
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_02
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_02
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_02
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_02;
        }

        public static bool Is05WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_05
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_05
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_05
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_05
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_05;
        }

        public static bool Is10WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_10
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_10
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_10
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_10
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_10;
        }

        public static bool Is16WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_16
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_16
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_16
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_16
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_16;
        }

        public static bool Is22WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            return windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_22
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_CC_22
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_22
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_MWFRS_ALL_HEIGHTS_22
                || windDesignMethod == LormeNix.Defaults.WindLoadingStandardType.WIND_ASCE_HYBRID_ALL_HEIGHTS_22;
        }

        /// <summary>
        /// Sets CalculatedSeismicDesignCategory from the mapped S1 and the design Sds and Sd1
        /// values. It throws InvalidCastException if bcs is not a BuildingCodePropertiesIBC.
        /// </summary>
        public static void UpdateCalculatedSeismicDesignCategory(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC ibcProperties = (LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC)bcs;
            LormeNix.Engineering.BuildingCode.EOR.EORProperties eorProperties = ibcProperties.EORProperties;
            LormeNix.Defaults.OccupancyCategory occupancyCategory = ibcProperties.OccupancyCategory;

            // Occupancy categories I, II and III share the lower thresholds; any other category
            // takes the stricter branch.
            bool isLowerOccupancy = false;
            if (occupancyCategory == LormeNix.Defaults.OccupancyCategory.CategoryIII || occupancyCategory == LormeNix.Defaults.OccupancyCategory.CategoryI || occupancyCategory == LormeNix.Defaults.OccupancyCategory.CategoryII)
            {
                isLowerOccupancy = true;
            }

            // A large S1 decides the result by itself and skips the Sds/Sd1 tables. For example,
            // S1 = 0.8 gives E for category II and F for any other category.
            if (eorProperties.MappedSpectralResponseS1 >= 0.75f)
            {
                if (isLowerOccupancy)
                {
                    eorProperties.CalculatedSeismicDesignCategory = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.E;
                    return;
                }
                eorProperties.CalculatedSeismicDesignCategory = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.F;
                return;
            }

            // Both partial categories start at D. A value at or above the top threshold of its
            // table, or in the top band for a non-lower occupancy, leaves D in place.
            LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory sdsCategory = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.D;
            LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory sd1Category = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.D;

            // Sds bands: below 0.167 gives A; 0.167 to 0.33 gives B for lower occupancy and C
            // otherwise; 0.33 to 0.5 gives C for lower occupancy and stays D otherwise; 0.5 and
            // above stays D.
            if (eorProperties.DesignSpectralResponseSds < 0.167f)
            {
                sdsCategory = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.A;
            }
            else if (eorProperties.DesignSpectralResponseSds < 0.33f)
            {
                sdsCategory = isLowerOccupancy ? LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.B : LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.C;
            }
            else if (eorProperties.DesignSpectralResponseSds < 0.5f)
            {
                if (isLowerOccupancy)
                {
                    sdsCategory = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.C;
                }
            }

            // Sd1 uses the same scheme with cut points 0.067, 0.133 and 0.2. For example, Sd1 =
            // 0.1 gives B for lower occupancy and C otherwise.
            if (eorProperties.DesignSpectralResponseSd1 < 0.067f)
            {
                sd1Category = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.A;
            }
            else if (eorProperties.DesignSpectralResponseSd1 < 0.133f)
            {
                sd1Category = isLowerOccupancy ? LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.B : LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.C;
            }
            else if (eorProperties.DesignSpectralResponseSd1 < 0.2f)
            {
                if (isLowerOccupancy)
                {
                    sd1Category = LormeNix.Engineering.BuildingCode.IBC.SeismicDesignCategory.C;
                }
            }

            // Keeps whichever partial category has the larger underlying enum value. For example,
            // with a lower occupancy, Sds = 0.4 gives C and Sd1 = 0.05 gives A, and the stored
            // category is the larger of the two.
            eorProperties.CalculatedSeismicDesignCategory = sdsCategory > sd1Category ? sdsCategory : sd1Category;
        }

        /// <summary>
        /// Replaces the exposure category with a value that GetValidValue accepts from the list of
        /// categories available for these settings. The list depends on the current settings, so
        /// code and standard changes should be applied before this call.
        /// </summary>
        public static void UpdateWindExposureCategoryToValidValue(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC ibcProperties = (LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC)bcs;
            LoadingItem<LormeNix.Defaults.ExposureCategory>[] availableCategories = LoadingIniUtilsNA.GetAvailableWindExposureCategoriesEx(bcs);
            ibcProperties.ASCEProperties.ExposureCategoryEng = BuildingCodeSettingsUtilsNA.GetValidValue<LormeNix.Defaults.ExposureCategory>(availableCategories, ibcProperties.ASCEProperties.ExposureCategoryEng, true);
        }

        public static void UpdateWindDOLToValidValue(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            // The cap applies only when the user does not hold the cached expert licence and the
            // FBC high-velocity hurricane zone option is on. Expert users keep any value they
            // entered.
            if (!ProfessionalLicense.IsExpertEngineeringUser && bcs.LoadingOptions.FBCHiVelHurricaneZones)
            {
                // Min lowers WoodDry and Nail to at most 1.33 and leaves smaller values alone. For
                // example, 1.6 becomes 1.33 and 1.15 stays 1.15.
                bcs.LoadingOptions.WindDOL.WoodDry = System.Math.Min(bcs.LoadingOptions.WindDOL.WoodDry, 1.33);
                bcs.LoadingOptions.WindDOL.Nail = System.Math.Min(bcs.LoadingOptions.WindDOL.Nail, 1.33);
            }
        }

        public static void UpdateThermalFactorToValidValue(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC ibcProperties = (LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC)bcs;
            // Non-IBC codes are left untouched, so their thermal factor is never checked or reset.
            if (!BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(ibcProperties.BuildingCodeEng))
            {
                return;
            }

            // The list of allowed factors depends on both the building code and the snow design
            // code type, so set those two first or this check runs against the old list.
            LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor>[] availableFactors = LoadingIniUtilsNA.GetAvailableThermalFactors(ibcProperties.BuildingCodeEng, ibcProperties.ASCEProperties.SnowDesignCodeType);
            bool found = false;
            // A linear search that stops at the first match. An empty list leaves found false, so
            // the factor is reset.
            for (int i = 0; !found && i < availableFactors.Length; i++)
            {
                if (availableFactors[i].Value == ibcProperties.ASCEProperties.ThermalFactor)
                {
                    found = true;
                }
            }

            if (!found)
            {
                // Any factor not allowed for the current code and snow type falls back to
                // ASCE_JustBelowFreezing.
                ibcProperties.ASCEProperties.ThermalFactor = LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_JustBelowFreezing;
            }
        }

        public static bool IsIBC2024BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2024 || buildingCode == LormeNix.Defaults.BuildingCode.IRC2024;
        }

        public static bool IsFBC2023AndFRC2023BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.FBC2023 || buildingCode == LormeNix.Defaults.BuildingCode.FRC2023;
        }

        public static bool IsIBC2018BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2018 || buildingCode == LormeNix.Defaults.BuildingCode.IRC2018;
        }

        /// <summary>
        /// The IBC family helpers match the IBC and IRC entry of an edition plus its amended
        /// variants. The 2024, 2018 and 2000 helpers have no amended entries.
        /// </summary>
        public static bool IsIBC2015BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2015
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2015
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2015Amended1;
        }

        public static bool IsIBC2012BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2012
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2012
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2012Amended1;
        }

        public static bool IsIBC2009BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2009
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2009
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2009Amended1
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2009Amended2
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2009Amended3
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2009Amended4
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2009Amended5;
        }

        public static bool IsIBC2006BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2006
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2006
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2006Amended2
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2006Amended1
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2006Amended3
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2006Amended4;
        }

        public static bool IsIBC2003BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2003
                || buildingCode == LormeNix.Defaults.BuildingCode.IRC2003
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2003Amended1
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2003Amended2
                || buildingCode == LormeNix.Defaults.BuildingCode.IBC2003Amended3;
        }

        public static bool IsIBC2000BuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.IBC2000 || buildingCode == LormeNix.Defaults.BuildingCode.IRC2000;
        }

        /// <summary>
        /// Returns 0 when snow loading is disabled, so callers get no snow load even if
        /// GroundSnowLoad still holds an older value.
        /// </summary>
        public static float GetGroundSnowLoad(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC ibcProperties = (LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC)bcs;
            if (!ibcProperties.ASCEProperties.IsSnowLoadingEnabled)
            {
                return 0f;
            }
            return ibcProperties.ASCEProperties.GroundSnowLoad;
        }

        /// <summary>
        /// Returns 0 unless construction loading is enabled; otherwise it returns the roof top
        /// chord live load from the IBC properties.
        /// </summary>
        public static float GetTopChordLiveLoad(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC ibcProperties = (LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC)bcs;
            if (!ibcProperties.ASCEProperties.IsConstructionLoadingEnabled)
            {
                return 0f;
            }
            return ibcProperties.RoofTopChordLiveLoad;
        }

        /// <summary>
        /// Builds a SnowCs by copying the five arguments into Left, Right, A, B and C in that
        /// order.
        /// </summary>
        private static LormeNix.Defaults.SnowCs CSnowCs_Init(double dL, double dR, double dA, double dB, double dC)
        {
            return new LormeNix.Defaults.SnowCs
            {
                Left = dL,
                Right = dR,
                A = dA,
                B = dB,
                C = dC
            };
        }
    }
}
namespace LormeNix.BuildingCode.NorthAmerica
{
    public class ProfessionalLicense
    {
        /// <summary>
        /// Cached licence result; it is only meaningful once _isInitialized is true.
        /// </summary>
        private static bool _isProUser;
        /// <summary>
        /// Set after the first licence check so that later reads reuse _isProUser and do not call
        /// the licensing library again.
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// True only when the licence check passes and the professional feature is not masked in
        /// the program's masked-features settings, so masking the feature turns expert behaviour
        /// off even for a licensed user.
        /// </summary>
        public static bool IsExpertEngineeringUser
        {
            get
            {
                return IsExpertEngineeringLicensed && !(LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(typeof(LormeNix.DisplayProperties.MaskedFeaturesCollectionSettings)) as LormeNix.DisplayProperties.MaskedFeaturesCollectionSettings).IsFeatureMasked(ProfessionalLicenseFeatureLender.ProfessionalFeatureId);
            }
        }

        /// <summary>
        /// True only for a licensed user on whose settings the feature with
        /// DisableApprovalOfFailedPlatesId is masked. Here the masked state gives true, the
        /// opposite of IsExpertEngineeringUser.
        /// </summary>
        public static bool ApproveFailedPlates
        {
            get
            {
                return IsExpertEngineeringLicensed && (LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(typeof(LormeNix.DisplayProperties.MaskedFeaturesCollectionSettings)) as LormeNix.DisplayProperties.MaskedFeaturesCollectionSettings).IsFeatureMasked(ProfessionalLicenseFeatureLender.DisableApprovalOfFailedPlatesId);
            }
        }

        /// <summary>
        /// Runs the licence check lazily on first read and caches the outcome for the rest of the
        /// process. Later changes to the licence or configuration are not seen until restart.
        /// </summary>
        internal static bool IsExpertEngineeringLicensed
        {
            get
            {
                if (!_isInitialized)
                {
                    int seed = 0;
                    // The module ID passed to the licence call depends on whether the current
                    // application configuration is TrussEngineering.
                    int moduleId = LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussEngineering) ? 312 : 112;
                    // The licensing call fills seed through the ref argument as well as returning
                    // a response value.
                    long response = LormeNixLicensing.AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(LormeNix.Infrastructure.Helpers.SuiteLicenseHelper.CreateLicenseArgs(moduleId), string.Empty, ref seed);
                    System.Random expected = new System.Random(seed);
                    // The response is accepted only if it is nonzero and equals the first Next()
                    // of a System.Random seeded with the returned seed. Any other response,
                    // including 0, leaves the user unlicensed.
                    _isProUser = response != 0L && expected.Next() == response;
                    _isInitialized = true;
                }
                return _isProUser;
            }
        }

        public ProfessionalLicense()
        {
        }
    }
}
namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Supplies the masked-features system with the two licence-related feature IDs and their
    /// display names.
    /// </summary>
    public class ProfessionalLicenseFeatureLender : LormeNix.DisplayProperties.MaskedFeaturesLender
    {
        /// <summary>
        /// Both IDs are fixed values that the masked-feature lookups in ProfessionalLicense compare
        /// against. Each read constructs the same Guid again from its string.
        /// </summary>
        public static System.Guid ProfessionalFeatureId
        {
            get { return new System.Guid("76C0D071-58FE-43BF-9E3A-17EA94B2E201"); }
        }

        public static System.Guid DisableApprovalOfFailedPlatesId
        {
            get { return new System.Guid("c1a7a5cf-fa60-4538-b7e1-5b206918a136"); }
        }

        public ProfessionalLicenseFeatureLender()
        {
        }

        /// <summary>
        /// Looks up a display name from global resources for the two known IDs. Any other ID
        /// returns an empty string.
        /// </summary>
        public override string GetFeatureName(System.Guid featureId)
        {
            if (featureId.Equals(ProfessionalFeatureId))
            {
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetObject("ProfessionalLicenseFeatureName").ToString();
            }
            if (featureId.Equals(DisableApprovalOfFailedPlatesId))
            {
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetObject("DisableApprovalOfFailedPlatesFeatureName").ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// An iterator, so the licence and truss-integration test runs only when enumeration
        /// starts. It yields both feature IDs in order, or nothing when either condition is false.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<System.Guid> GetLicensedFeaturesToRegister()
        {
            if (ProfessionalLicense.IsExpertEngineeringLicensed && LormeNix.Settings.ApplicationSettings.ApplicationSupportsTrussIntegration)
            {
                yield return ProfessionalFeatureId;
                yield return DisableApprovalOfFailedPlatesId;
            }
        }
    }
}
