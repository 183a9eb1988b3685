/*
 * Loading helpers for North American building codes. GetCountryLoadingConstants hands out one
 * lazily created CountryLoadingConstants per code family from static fields, so every caller for
 * the same family shares one instance. For NBCC Part 4 (agricultural and general), the snow
 * coefficient tables are filled on first use. Non-Part-4 calls record the building-code category
 * in _currentCategory, and LoadingRequiresUpdate compares against that record, so it only gives a
 * meaningful answer after such a call. The rest are stateless mappers: wind-method classifiers,
 * panel-type to ChordType conversions, load-removal flag setting and corrections of invalid
 * settings.
 */
using LormeNix.Analogs;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.ASCE;
using LormeNix.BuildingCode.IBC;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.EngineeringInterfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults.Utilities
{
    public static class LoadingUtils
    {
        /// <summary>
        /// Category of the most recent non-Part-4 lookup in GetCountryLoadingConstants. Part 4
        /// lookups leave it unchanged, and before any lookup it holds the enum's default value.
        /// </summary>
        static private BuildingCodeSettingsUtilsNA.BuildingCodeCategory _currentCategory;

        /// <summary>
        /// One cache slot per code family, each created on first request and then reused for the
        /// life of the process. This slot receives every category not matched by the
        /// IBC/FBC/HUD/SBC/UBC checks.
        /// </summary>
        private static CountryLoadingConstants _countryLoadingConstants = null;
        private static CountryLoadingConstants _countryLoadingConstantsIBC = null;
        private static CountryLoadingConstants _countryLoadingConstantsFBC = null;
        private static CountryLoadingConstants _countryLoadingConstantsHUD = null;
        private static CountryLoadingConstants _countryLoadingConstantsSBC = null;
        private static CountryLoadingConstants _countryLoadingConstantsUBC = null;
        private static CountryLoadingConstants _countryLoadingConstantsNBCCPart4 = null;
        private static CountryLoadingConstants _countryLoadingConstantsFarmPart4 = null;

        /// <summary>
        /// Picks a cache slot in two steps: NBCC Part 4 is tested first and split on Agricultural
        /// occupancy, and otherwise the building-code category chooses the slot. A new instance is
        /// created only when its slot is null. The same object is returned on later calls, so
        /// changes a caller makes to it are seen by every later caller.
        /// </summary>
        public static CountryLoadingConstants GetCountryLoadingConstants(BUILDING_CODE_ID buildingCodeID, OccupancyCategory occupancy)
        {
            // In this branch the occupancy is the only thing that distinguishes the two results,
            // and _currentCategory is not touched.
            if (BuildingCodeSettingsUtils.IsNBCCPart4Code(buildingCodeID))
            {
                if (occupancy == OccupancyCategory.Agricultural)
                {
                    if (_countryLoadingConstantsFarmPart4 == null)
                    {
                        _countryLoadingConstantsFarmPart4 = new CountryLoadingConstants();
                    }

                    // The fill is keyed on SnowCsUnif alone. An instance whose SnowCsUnif list is
                    // non-empty is returned as it is, and one whose SnowCsUnif is empty gets the
                    // setup method run to append rows to all six lists.
                    if (_countryLoadingConstantsFarmPart4.SnowCsUnif.Count == 0)
                    {
                        SetupFarmPart4CsSnowLists();
                    }
 

                    return _countryLoadingConstantsFarmPart4;
                }
                else
                {
                    if (_countryLoadingConstantsNBCCPart4 == null)
                    {
                        _countryLoadingConstantsNBCCPart4 = new CountryLoadingConstants();
                    }

                    if (_countryLoadingConstantsNBCCPart4.SnowCsUnif.Count == 0)
                    {
                        SetupNBCCPart4CsSnowLists();
                    }

                    return _countryLoadingConstantsNBCCPart4;
                }
            }
            else
            {
                // Only the building code from the conversion is used; designCode is received but
                // not read in this method.
                BuildingCode buildingCode;
                DesignCode designCode;
                BuildingCodeSettingsUtils.ConvertToBuildingAndDesignCode(buildingCodeID, out buildingCode, out designCode);
                BuildingCodeSettingsUtilsNA.BuildingCodeCategory category = BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(buildingCode);
                // Recorded before any branch returns, so LoadingRequiresUpdate reflects this call
                // whichever slot is returned below.
                _currentCategory = category;

                // The IBC, FBC, HUD, SBC and UBC slots, along with the fallback, are only created
                // empty here. No snow lists are filled for them in this method.
                if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.IBC)
                {
                    if (_countryLoadingConstantsIBC == null)
                    {
                        _countryLoadingConstantsIBC = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstantsIBC;
                }
                else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.FBC)
                {
                    if (_countryLoadingConstantsFBC == null)
                    {
                        _countryLoadingConstantsFBC = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstantsFBC;
                }
                else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.HUD)
                {
                    if (_countryLoadingConstantsHUD == null)
                    {
                        _countryLoadingConstantsHUD = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstantsHUD;
                }
                else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.SBC)
                {
                    if (_countryLoadingConstantsSBC == null)
                    {
                        _countryLoadingConstantsSBC = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstantsSBC;
                }
                else if (category == BuildingCodeSettingsUtilsNA.BuildingCodeCategory.UBC)
                {
                    if (_countryLoadingConstantsUBC == null)
                    {
                        _countryLoadingConstantsUBC = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstantsUBC;
                }
                else
                {
                    // Any category not matched above shares this single instance.
                    if (_countryLoadingConstants == null)
                    {
                        _countryLoadingConstants = new CountryLoadingConstants();
                    }

                    return _countryLoadingConstants;
                }
            }
        }

        /// <summary>
        /// Sets both flags in every case. REMOVE_MAINTENANCE turns construction loading off,
        /// REMOVE_SNOW turns snow loading off, and REMOVE_NONE or any unlisted value turns both on.
        /// </summary>
        public static void SetLoadRemovalType(ASCELoadingStandardSettings loadingStandard, LoadRemovalType loadRemovalType)
        {
            switch (loadRemovalType)
            {
                case LoadRemovalType.REMOVE_MAINTENANCE:
                    loadingStandard.IsConstructionLoadingEnabled = false;
                    loadingStandard.IsSnowLoadingEnabled = true;                    
                    break;
                case LoadRemovalType.REMOVE_SNOW:
                    loadingStandard.IsConstructionLoadingEnabled = true;
                    loadingStandard.IsSnowLoadingEnabled = false;                    
                    break;
                case LoadRemovalType.REMOVE_NONE:
                default:
                    loadingStandard.IsConstructionLoadingEnabled = true;
                    loadingStandard.IsSnowLoadingEnabled = true;                    
                    break;
            }
        }

        /// <summary>
        /// True for exactly two values, TPI2007 and TPI2014. Every other DesignCode value returns
        /// false.
        /// </summary>
        public static bool IsTPI2007OrLaterDesignCode(LormeNix.Defaults.DesignCode desCode)
        {

            return desCode == LormeNix.Defaults.DesignCode.TPI2007 || 
                    desCode == LormeNix.Defaults.DesignCode.TPI2014;
        }

        /// <summary>
        /// Each classifier below returns true only for the enum members listed in its own switch
        /// and false for anything else. A value can satisfy more than one of them, for example
        /// TPI96notC_or_R_eq_10 here and in IsHybridWindDesignMethod.
        /// </summary>
        public static bool IsPre95WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.TPI96wind_10:
                case LormeNix.Defaults.WindLoadingStandardType.TPI96wind_30:
                case LormeNix.Defaults.WindLoadingStandardType.TPI96notC_or_R_eq_10:
                    return true;
            }

            return false;
        }

        public static bool Is95WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.TPI99anyC_R_eq_10:
                case LormeNix.Defaults.WindLoadingStandardType.TPI99wind_10anyC:
                case LormeNix.Defaults.WindLoadingStandardType.TPI99wind_30anyC:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// TPI2007wind_10anyC is grouped here with the TPI2002 members, and it is also one of the
        /// hybrid members.
        /// </summary>
        public static bool Is98WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.TPI2002wind_10anyC:
                case LormeNix.Defaults.WindLoadingStandardType.TPI2002wind_30anyC:
                case LormeNix.Defaults.WindLoadingStandardType.TPI2007wind_10anyC:
                    return true;
            }

            return false;
        }

        public static bool Is02WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02Const_exp21:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02_Const_exp21_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02_Const:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02_Const21:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02_Const21_WOE:
                    return true;
            }

            return false;
        }

        public static bool Is05WindDesignMethod(LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const_exp:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const_exp_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05C_So:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the classifiers above, this one and Is16WindDesignMethod name
        /// WindLoadingStandardType without the LormeNix.Defaults qualifier.
        /// </summary>
        public static bool Is10WindDesignMethod(WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case WindLoadingStandardType.ASCE7_10_Const_exp:
                case WindLoadingStandardType.ASCE7_10_Const_exp_WOE:
                case WindLoadingStandardType.ASCE7_10_Const:
                case WindLoadingStandardType.ASCE7_10_Const_WOE:
                case WindLoadingStandardType.ASCE7_10_Const_scaled:
                    return true;
            }

            return false;
        }

        public static bool Is16WindDesignMethod(WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case WindLoadingStandardType.ASCE7_16_Const_exp:
                case WindLoadingStandardType.ASCE7_16_Const_exp_WOE:
                case WindLoadingStandardType.ASCE7_16_Const:
                case WindLoadingStandardType.ASCE7_16_Const_WOE:
                case WindLoadingStandardType.ASCE7_16_Const_scaled:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Declared as an extension method, so it can be called as
        /// value.IsHybridWindDesignMethod(). It matches the TPI members listed and the "_exp"
        /// variants (including _WOE) of the ASCE7 02, 05, 10 and 16 groups, but none of their plain
        /// "Const" members.
        /// </summary>
        public static bool IsHybridWindDesignMethod(this LormeNix.Defaults.WindLoadingStandardType windDesignMethod)
        {
            switch (windDesignMethod)
            {
                case LormeNix.Defaults.WindLoadingStandardType.TPI96notC_or_R_eq_10:
                case LormeNix.Defaults.WindLoadingStandardType.TPI99anyC_R_eq_10:
                case LormeNix.Defaults.WindLoadingStandardType.TPI2007wind_10anyC:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02Const_exp21:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_02_Const_exp21_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const_exp:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_05_Const_exp_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_10_Const_exp:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_10_Const_exp_WOE:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_16_Const_exp:
                case LormeNix.Defaults.WindLoadingStandardType.ASCE7_16_Const_exp_WOE:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reassigns ExposureCategoryEng to whatever GetValidValue returns for the current value
        /// given the options available for these settings. The property is written even when the
        /// value is already among the options.
        /// </summary>
        public static void UpdateWindExposureCategoryToValidValue(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            LoadingItem<ExposureCategory>[] availableOptions = LoadingIniUtils.GetAvailableWindExposureCategoriesEx(bcs);

            bcs.ASCEProperties.ExposureCategoryEng = BuildingCodeSettingsUtilsNA.GetValidValue<ExposureCategory>(availableOptions, bcs.ASCEProperties.ExposureCategoryEng, true);
        }

        /// <summary>
        /// Acts only for IBC building codes; for any other code the thermal factor is left
        /// unchanged.
        /// </summary>
        public static void UpdateThermalFactorToValidValue(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
        {
            if (BuildingCodeSettingsUtilsNA.IsIBCBuildingCode(bcs.BuildingCodeEng))
            {
               LoadingItem<ThermalFactor>[] availableOptions = LoadingIniUtils.GetAvailableThermalFactors(bcs.BuildingCodeEng, bcs.ASCEProperties.SnowDesignCodeType);

                bool matchFound = false;
                // Stops at the first option equal to the current factor after it is converted to
                // the Defaults enum. The conversion is repeated on each pass.
                for (int i = 0; matchFound == false && i < availableOptions.Length; i++)
                {
                    if (availableOptions[i].Value == ThermalFactorConversionUtility.ConvertToDefaultsThermalFactor(bcs.ASCEProperties.ThermalFactor))
                    {
                        matchFound = true;
                    }
                }

                // With no match, including an empty options array where the loop never runs, the
                // factor is forced to ASCE_Other.
                if (matchFound == false)
                {
                    bcs.ASCEProperties.ThermalFactor = LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_Other;
                }
            }
        }

        /// <summary>
        /// Groups panel design types by name prefix: Regular, Chord, Valley and Unit variants, plus
        /// BasicOpen and FramingLayout, which each map one to one.
        /// </summary>
        public static ChordType ConvertToChordType(PanelDesignType pdt)
        {
            switch (pdt)
            {
                case PanelDesignType.Regular_pd_Studio:
                case PanelDesignType.Regular_pd_FrameCAD:
                case PanelDesignType.Regular_pd_ProSteel:
                case PanelDesignType.Regular_pd_EPIC:
                case PanelDesignType.Regular_pd_Dietrich:
                case PanelDesignType.Regular_pd_Sawdav:
                    return ChordType.Regular;
                case PanelDesignType.Chord_Studio:
                case PanelDesignType.Chord_FrameCAD:
                case PanelDesignType.Chord_ProSteel:
                case PanelDesignType.Chord_EPIC:
                case PanelDesignType.Chord_Dietrich:
                case PanelDesignType.Chord_Sawdav:
                case PanelDesignType.Chord_LRFD2001_AllowProp:
                case PanelDesignType.Chord_LRFD2001_AmpProp:
                case PanelDesignType.Chord_ProSteel_AmpProp:
                    return ChordType.Chord;
                case PanelDesignType.Valley_ProSteel_GuidePost:
                case PanelDesignType.Valley_EPIC_GuidePost:
                case PanelDesignType.Valley_LRFD2001_AmpProp:
                    return ChordType.Valley;
                case PanelDesignType.Unit_ProSteel:
                case PanelDesignType.Unit_EPIC:
                case PanelDesignType.Unit_ProSteel_AmpProp:
                case PanelDesignType.Unit_EPIC_AmpProp:
                    return ChordType.Unit;
                case PanelDesignType.BasicOpen:
                    return ChordType.BasicOpen;
                case PanelDesignType.FramingLayout:
                    return ChordType.FramingLayout;
                // Any PanelDesignType not listed above, including members added to the enum later,
                // maps to MWFS.
                default:
                    return ChordType.MWFS;
            }
        }

        /// <summary>
        /// Same grouping as the PanelDesignType overload, applied to panel loading types. Any
        /// unlisted value again falls through to MWFS.
        /// </summary>
        public static ChordType ConvertToChordType(PanelLoadingType pdt)
        {
            switch (pdt)
            {
                case PanelLoadingType.Regular:
                case PanelLoadingType.Regular_pl_ArmaPlate3d:
                case PanelLoadingType.Regular_pl_FrameCAD:
                case PanelLoadingType.Regular_pl_ProSteel:
                case PanelLoadingType.Regular_pl_EPIC:
                case PanelLoadingType.Regular_pl_Dietrich:
                case PanelLoadingType.Regular_pl_Posi:
                case PanelLoadingType.Regular_pl_Sawdav:
                case PanelLoadingType.Regular_pl_Strucsoft:
                case PanelLoadingType.Regular_pl_TFSteel:
                case PanelLoadingType.Regular_pl_CrossLok:
                    return ChordType.Regular;
                case PanelLoadingType.Chord:
                case PanelLoadingType.Chord_pl_GIRD_v1:
                case PanelLoadingType.Chord_pl_GIRD_v2:
                case PanelLoadingType.Chord_pl_FrameCAD:
                case PanelLoadingType.Chord_pl_ProSteel:
                case PanelLoadingType.Chord_pl_EPIC:
                case PanelLoadingType.Chord_pl_Dietrich:
                case PanelLoadingType.Chord_pl_Posi:
                case PanelLoadingType.Chord_pl_Sawdav:
                    return ChordType.Chord;
                case PanelLoadingType.Valley:
                case PanelLoadingType.Valley_pl_ProSteel:
                    return ChordType.Valley;
                case PanelLoadingType.Unit:
                case PanelLoadingType.Unit_pl_ProSteel:
                    return ChordType.Unit;
                case PanelLoadingType.BasicOpen:
                    return ChordType.BasicOpen;
                case PanelLoadingType.FramingLayout:
                    return ChordType.FramingLayout;
                default:
                    return ChordType.MWFS;
            }
        }

        /// <summary>
        /// Compares the category of the given code with the one stored by the last non-Part-4
        /// GetCountryLoadingConstants call. For example, after a lookup for an FBC code, passing an
        /// IBC code returns true.
        /// </summary>
        public static bool LoadingRequiresUpdate(BuildingCode code)
        {
            return _currentCategory != BuildingCodeSettingsUtilsNA.GetBuildingCodeCategory(code);
        }

        #region "NBCC Part 4"
        /// <summary>
        /// Appends rows to the six snow lists without clearing them first. Every row has A equal to
        /// 0.0. Within each list, each row's Right equals the next row's Left, and the ranges run
        /// from -0.001 to 90.001, so the values 0 and 90 fall strictly inside the first and last
        /// rows.
        /// </summary>
        private static void SetupNBCCPart4CsSnowLists()
        {
            _countryLoadingConstantsNBCCPart4.SnowCsUnif.Add(CSnowCs_Init(-0.001, 30.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsUnif.Add(CSnowCs_Init(30.0, 70.0, 0.0, -0.025, 1.75));
            _countryLoadingConstantsNBCCPart4.SnowCsUnif.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));

            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnif.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnif.Add(CSnowCs_Init(15.0, 60.0, 0.0, -0.022, 1.333));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnif.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));

            // All five SnowCsUnbal rows, and all four SnowCsSlipUnbal rows below, are zero in B
            // and C. Only their range boundaries differ from list to list.
            _countryLoadingConstantsNBCCPart4.SnowCsUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsUnbal.Add(CSnowCs_Init(20.0, 30.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsUnbal.Add(CSnowCs_Init(30.0, 70.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsUnbal.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));
                
            // The 15–20 and 20–30 rows repeat the values of the first row. The split at 15, 20 and
            // 30 matches the SnowCsUnbal boundaries rather than SnowCsUnif's single 30 boundary.
            _countryLoadingConstantsNBCCPart4.SnowCsHUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsHUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsHUnbal.Add(CSnowCs_Init(20.0, 30.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsHUnbal.Add(CSnowCs_Init(30.0, 70.0, 0.0, -0.025, 1.75));
            _countryLoadingConstantsNBCCPart4.SnowCsHUnbal.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));
 
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(20.0, 60.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));

            // B is written to more digits here (-0.0222) than in SnowCsSlipUnif (-0.022), while C
            // is the same 1.333.
            _countryLoadingConstantsNBCCPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, -0.0222, 1.333));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(20.0, 60.0, 0.0, -0.0222, 1.333));
            _countryLoadingConstantsNBCCPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));
        }

        /// <summary>
        /// Builds the same six lists with the same boundaries as SetupNBCCPart4CsSnowLists. The
        /// only differences are the B and C values in the middle rows of SnowCsSlipUnif and
        /// SnowCsSlipHUnbal.
        /// </summary>
        private static void SetupFarmPart4CsSnowLists()
        {
            _countryLoadingConstantsFarmPart4.SnowCsUnif.Add(CSnowCs_Init(-0.001, 30.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsFarmPart4.SnowCsUnif.Add(CSnowCs_Init(30.0, 70.0, 0.0, -0.025, 1.75));
            _countryLoadingConstantsFarmPart4.SnowCsUnif.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));

            _countryLoadingConstantsFarmPart4.SnowCsSlipUnif.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            // One of the rows that differs from the NBCC table: B is -0.01887 and C is 1.132,
            // against -0.022 and 1.333 there.
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnif.Add(CSnowCs_Init(15.0, 60.0, 0.0, -0.01887, 1.132));
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnif.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));

            _countryLoadingConstantsFarmPart4.SnowCsUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsUnbal.Add(CSnowCs_Init(20.0, 30.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsUnbal.Add(CSnowCs_Init(30.0, 70.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsUnbal.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));

            _countryLoadingConstantsFarmPart4.SnowCsHUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsFarmPart4.SnowCsHUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsFarmPart4.SnowCsHUnbal.Add(CSnowCs_Init(20.0, 30.0, 0.0, 0.0, 1.0));
            _countryLoadingConstantsFarmPart4.SnowCsHUnbal.Add(CSnowCs_Init(30.0, 70.0, 0.0, -0.025, 1.75));
            _countryLoadingConstantsFarmPart4.SnowCsHUnbal.Add(CSnowCs_Init(70.0, 90.001, 0.0, 0.0, 0.0));
 
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(20.0, 60.0, 0.0, 0.0, 0.0));
            _countryLoadingConstantsFarmPart4.SnowCsSlipUnbal.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));

            _countryLoadingConstantsFarmPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(-0.001, 15.0, 0.0, 0.0, 1.0));
            // Same B as the SnowCsSlipUnif middle row, but C carries one more digit (1.1321
            // against 1.132).
            _countryLoadingConstantsFarmPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(15.0, 20.0, 0.0, -0.01887, 1.1321));
            _countryLoadingConstantsFarmPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(20.0, 60.0, 0.0, -0.01887, 1.1321));
            _countryLoadingConstantsFarmPart4.SnowCsSlipHUnbal.Add(CSnowCs_Init(60.0, 90.001, 0.0, 0.0, 0.0));
        }
           
        /// <summary>
        /// Returns a new SnowCs with Left, Right, A, B and C copied from the five arguments in that
        /// order. It does not check that dL is less than dR.
        /// </summary>
        private static SnowCs CSnowCs_Init(double dL, double dR, double dA, double dB, double dC)
        {
            SnowCs pstr = new SnowCs();
                                        
            pstr.Left = dL;
            pstr.Right = dR;
            pstr.A = dA;
            pstr.B = dB;
            pstr.C = dC;
                    
            return pstr;
        }

        #endregion

    }
}
