/*
 * Builds the United States roof and header deflection categories and the deflection constants
 * behind them, plus the static setters that refill dependent loading values when a
 * follow-building-code flag is switched on. Each category takes the next number from the shared
 * _categoryCounter and holds six pseudo properties. Each property pairs a getter, which wraps a
 * BuildingCodePropertiesNA value in a DecimalQuantity bounded by the default IBC ranges, with a
 * setter that writes the edited value back. MakeDeflectionConstantValue shifts the load set index
 * and takes its minimum from LookupMinValueDeflectionConstant. The static setters cast to
 * BuildingCodePropertiesIBC, so they need IBC properties.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.DisplayProperties;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        #region Override Methods

        /// <summary>
        /// The United States settings offer no solar panel loading (only the NBCC standards hold
        /// one), so there is no category for it.
        /// </summary>
        protected override DisplayCategory SetupSolarLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        /// <summary>
        /// The roof category holds live and total ratios, their absolute limits, and live and total
        /// cantilever ratios. Every getter calls BuildingCodeSettingRangesIBC.DefaultIBC() on each
        /// read, so the bounds come from the default IBC ranges and not from the properties being
        /// edited.
        /// </summary>
        protected override DisplayCategory SetupRoofDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string roof = "Roof Deflection";
            // The pre-increment gives this category a number one higher than the last category set
            // up through the shared counter, so its number depends on the order in which the setup
            // methods run.
            DisplayCategory category = new DisplayCategory(roof, ++_categoryCounter);

            // The getter passes the stored ratio with its min and max to DecimalQuantity, rounded
            // to deflectionDecimalPlaces. The setter stores value.Value unchanged.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> lrRatio = displaySettings.RegisterPseudoProperty("RoofLiveDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax =  BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofLiveDeflectionRatio, minMax.RoofLiveLoadMin, minMax.RoofLiveLoadMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofLiveDeflectionRatio = value.Value; });
            // AddAndUpdateProperty is called right after registration, so the property is in the
            // category before the next one is built.
            category.AddAndUpdateProperty(lrRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> lrLimit = displaySettings.RegisterPseudoProperty("RoofLiveDeflectionLimitCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofLiveDeflectionLimit, minMax.RoofLiveLoadLimitMin, minMax.RoofLiveLoadLimitMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofLiveDeflectionLimit = value.Value; });
            category.AddAndUpdateProperty(lrLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> trRatio = displaySettings.RegisterPseudoProperty("RoofTotalDeflectionRatioCA",
                (bcs) => {  BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofTotalDeflectionRatio, minMax.RoofTotalLoadMin, minMax.RoofTotalLoadMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofTotalDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(trRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> trLimit = displaySettings.RegisterPseudoProperty("RoofTotalDeflectionLimitCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofTotalDeflectionLimit, minMax.RoofTotalLoadLimitMin, minMax.RoofTotalLoadLimitMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofTotalDeflectionLimit = value.Value; });
            category.AddAndUpdateProperty(trLimit);

            // Cantilever ratios use half the span bounds: a span range of 240 to 480 would give a
            // cantilever range of 120 to 240.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverLRRatio = displaySettings.RegisterPseudoProperty("RoofCantileverLiveDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofLiveCantileverDeflectionRatio, minMax.RoofLiveLoadMin / 2, minMax.RoofLiveLoadMax / 2, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofLiveCantileverDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(cantileverLRRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTRRatio = displaySettings.RegisterPseudoProperty("RoofCantileverTotalDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.RoofTotalCantileverDeflectionRatio, minMax.RoofTotalLoadMin / 2, minMax.RoofTotalLoadMax / 2, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.RoofTotalCantileverDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(cantileverTRRatio);

            return category;
        }

        /// <summary>
        /// Mirrors the roof category step for step, with header properties, header ranges and
        /// header key names. The cantilever bounds are again half the span bounds.
        /// </summary>
        protected override DisplayCategory SetupHeaderDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string header = "Header Deflection";
            DisplayCategory category = new DisplayCategory(header, ++_categoryCounter);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> lrRatio = displaySettings.RegisterPseudoProperty("HeaderLiveDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderLiveDeflectionRatio, minMax.HeaderLiveLoadMin, minMax.HeaderLiveLoadMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderLiveDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(lrRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> lrLimit = displaySettings.RegisterPseudoProperty("HeaderLiveDeflectionLimitCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderLiveDeflectionLimit, minMax.HeaderLiveLoadLimitMin, minMax.HeaderLiveLoadLimitMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderLiveDeflectionLimit = value.Value; });
            category.AddAndUpdateProperty(lrLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> trRatio = displaySettings.RegisterPseudoProperty("HeaderTotalDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderTotalDeflectionRatio, minMax.HeaderTotalLoadMin, minMax.HeaderTotalLoadMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderTotalDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(trRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> trLimit = displaySettings.RegisterPseudoProperty("HeaderTotalDeflectionLimitCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderTotalDeflectionLimit, minMax.HeaderTotalLoadLimitMin, minMax.HeaderTotalLoadLimitMax, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderTotalDeflectionLimit = value.Value; });
            category.AddAndUpdateProperty(trLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverLRRatio = displaySettings.RegisterPseudoProperty("HeaderCantileverLiveDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderLiveCantileverDeflectionRatio, minMax.HeaderLiveLoadMin / 2, minMax.HeaderLiveLoadMax / 2, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderLiveCantileverDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(cantileverLRRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTRRatio = displaySettings.RegisterPseudoProperty("HeaderCantileverTotalDeflectionRatioCA",
                (bcs) => { BuildingCodeSettingRangesIBC minMax = BuildingCodeSettingRangesIBC.DefaultIBC(); return new DecimalQuantity(bcs.HeaderTotalCantileverDeflectionRatio, minMax.HeaderTotalLoadMin / 2, minMax.HeaderTotalLoadMax / 2, deflectionDecimalPlaces); },
                (bcs, value) => { bcs.HeaderTotalCantileverDeflectionRatio = value.Value; });
            category.AddAndUpdateProperty(cantileverTRRatio);

            return category;
        }

        private DisplayCategory InitializeTopChordEdgeWise(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        private DisplayCategory InitializeTopChordFlatWise(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        private DisplayCategory InitializeTopChordReactionLimitsThreeBy(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        private DisplayCategory InitializeTopChordReactionLimitsFourBy(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        private DisplayCategory InitializeTopChordTrimIt(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            return null;
        }

        /// <summary>
        /// Builds the constant for one deflection parameter and load set: a default value, the
        /// shifted load set index, the parameter index, a minimum and the country id.
        /// </summary>
        protected override DeflectionConstantValue MakeDeflectionConstantValue(BuildingCodePropertiesNA bcs, TrussApplicationType tat, int loadSet,
            int ithDeflectionParameter, bool useAlternate, string countryID)
        {
            // Gable applications shift the load set by five. Other applications shift by one from
            // LrlRtlLive1 upward and keep lower load sets as they are. For example, a gable with
            // load set 2 becomes 7. GetDeflectionConstant below still receives the unshifted
            // loadSet, while the minimum lookup and the returned value use the shifted one.
            int adjustedLoadSet = (tat == TrussApplicationType.Gable) ? loadSet + 5 : (loadSet >= (int)RoofLoadSet.LrlRtlLive1) ? loadSet + 1 : loadSet;

            int defaultValue;
            // GetDeflectionConstant may throw InvalidOperationException; in that case the default
            // falls back to 0 and is not propagated.
            try
            {
                defaultValue = (GetDeflectionConstant(bcs, tat, loadSet, ithDeflectionParameter, useAlternate).AllowableLR);
            }
            catch (InvalidOperationException)
            {
                defaultValue = 0;
            }

            // The minimum is keyed on the shifted load set, so LookupMinValueDeflectionConstant's
            // load set comparisons see the shifted index.
            int minValue = DisplayBuildingCodeSettingsUS.LookupMinValueDeflectionConstant(ithDeflectionParameter, adjustedLoadSet);

            // For AFBR_LR under a TPI 2022 or later design code, a missing (zero) default becomes
            // 120. The design code is read from this instance's _buildingCodeProperties, not from
            // bcs. Any nonzero default is kept.
            if (ithDeflectionParameter == (int)BCINDEX.AFBR_LR && BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(this._buildingCodeProperties.DesignCode) && defaultValue == 0)
            {
                defaultValue = 120;
            }

            return new DeflectionConstantValue(defaultValue, adjustedLoadSet, ithDeflectionParameter, minValue, countryID);
        }

        /// <summary>
        /// Only the horizontal deflection parameter has a finite absolute minimum of 3.
        /// float.MaxValue is returned for every other parameter.
        /// </summary>
        protected override float GetMinimumAbsoluteDeflectionLimit(int ithDeflectionParameter)
        {
            if (ithDeflectionParameter == HorizontalDeflectionIndex)
            {
                return 3f;
            }
            return float.MaxValue;
        }

        /// <summary>
        /// Stores the limited access load follow flag. When it is turned on, LAL is reloaded from
        /// the ini settings: HUD building codes always use the first description, and other codes
        /// use the description at index LmtdAccessLoad. Turning it off only clears the flag and
        /// leaves LAL as it was.
        /// </summary>
        private static void SetLALFollowCode(BuildingCodePropertiesNA bcs, YesNo value)
        {
            ((BuildingCodePropertiesIBC)bcs).LoadingOptions.LALFollowBldgCode = value.Value;
            if (value.Value)
            {
                bool isHudBuildingCode = BuildingCodeSettingsUtilsNA.IsHudBuildingCode(((BuildingCodePropertiesIBC)bcs).BuildingCodeEng);
                string[] descriptions = LoadingIniUtilsNA.GetLimitedAccessLoadDescriptions();
                ((BuildingCodePropertiesIBC)bcs).LoadingOptions.LAL = isHudBuildingCode ? LoadingIniUtilsNA.GetLimitedAccessLoadSettings(descriptions[0]) 
                    : LoadingIniUtilsNA.GetLimitedAccessLoadSettings(descriptions[((BuildingCodePropertiesIBC)bcs).LoadingOptions.LmtdAccessLoad]);
            }
        }

        /// <summary>
        /// Turning the UBC follow flag on resets the bottom chord live load to the ini default.
        /// Turning it off keeps the current value.
        /// </summary>
        private static void SetUBCFollowCode(BuildingCodePropertiesNA bcs, YesNo value)
        {
            ((BuildingCodePropertiesIBC)bcs).LoadingOptions.UBCFollowBldgCode = value.Value;
            if (value.Value)
            {
                ((BuildingCodePropertiesIBC)bcs).LoadingOptions.UBCBCLLDesignCode = LoadingIniUtilsNA.GetDefaultUBCBottomChordLiveLoad();
            }
        }

        /// <summary>
        /// When the office moving load is enabled while it already follows the building code,
        /// SetSafeLoadsFollowCode is called with the same true value so the default load and length
        /// are reloaded. Disabling it only clears ConsiderOfficeMovingLoad.
        /// </summary>
        private static void SetMovingOfficeLoad(BuildingCodePropertiesNA bcs, YesNo value)
        {
            ((BuildingCodePropertiesIBC)bcs).ASCEProperties.ConsiderOfficeMovingLoad = value.Value;
            if (value.Value && ((BuildingCodePropertiesIBC)bcs).ASCEProperties.OfficeMovingLoadFollowsBuildingCode)
            {
                DisplayBuildingCodeSettingsUS.SetSafeLoadsFollowCode(bcs, value);
            }
        }

        /// <summary>
        /// Turning the follow flag on overwrites both the office moving load and its length with
        /// the ini defaults. Turning it off keeps any values entered by hand.
        /// </summary>
        private static void SetSafeLoadsFollowCode(BuildingCodePropertiesNA bcs, YesNo value)
        {
            ((BuildingCodePropertiesIBC)bcs).ASCEProperties.OfficeMovingLoadFollowsBuildingCode = value.Value;
            if (value.Value)
            {
                ((BuildingCodePropertiesIBC)bcs).ASCEProperties.OfficeMovingLoad = LoadingIniUtilsNA.GetDefaultSafeLoad();
                ((BuildingCodePropertiesIBC)bcs).ASCEProperties.OfficeMovingLoadLength = LoadingIniUtilsNA.GetDefaultSafeLengthOfLoad();
            }
        }

        /// <summary>
        /// Turning the IBC follow flag on resets the bottom chord live load magnitude to the ini
        /// default. Turning it off leaves the magnitude as it is.
        /// </summary>
        private static void SetIBCFollowCode(BuildingCodePropertiesNA bcs, YesNo value)
        {
            ((BuildingCodePropertiesIBC)bcs).LoadingOptions.IBCFollowBldCode = value.Value;
            if (value.Value)
            {
                ((BuildingCodePropertiesIBC)bcs).LoadingOptions.IBCBCLLMagnitude = LoadingIniUtilsNA.GetDefaultIBCBottomChordLiveLoad();
            }
        }
        #endregion
        #region Enums
        public enum USOccupancyCategory
        {
            Commercial,
            Residential,
            Agricultural,
            Essential
        }
        #endregion

        #region Helper Functions

        /// <summary>
        /// Commercial, Agricultural and Essential map to their own members. Residential and every
        /// other OccupancyCategory value fall to the default branch and map to Residential.
        /// </summary>
        private DisplayBuildingCodeSettingsUS.USOccupancyCategory GetUSOccupancyCategory(OccupancyCategory oc)
        {
            switch (oc)
            {
                case OccupancyCategory.Commercial:
                    return DisplayBuildingCodeSettingsUS.USOccupancyCategory.Commercial;
                case OccupancyCategory.Agricultural:
                    return DisplayBuildingCodeSettingsUS.USOccupancyCategory.Agricultural;
                case OccupancyCategory.Essential:
                    return DisplayBuildingCodeSettingsUS.USOccupancyCategory.Essential;
                default:
                    return DisplayBuildingCodeSettingsUS.USOccupancyCategory.Residential;
            }
        }

        /// <summary>
        /// The lookup picks one of four minimum denominators in two steps. The first step sets a
        /// base index of 0 or 2. The second step adds one for certain load sets, so the index stays
        /// within 0 to 3.
        /// </summary>
        private static int LookupMinValueDeflectionConstant(int ithDeflectionParameter, int ithTest)
        {
            int[] minValue = new int[4] { 80, 90, 120, 180 };   // {L/80, L/90, L/120, L/180}
            int index = 0;

            // Deflection Limits for Total Live Load:  L/120 is minimum
            if ((ithDeflectionParameter == (int)BCINDEX.DEFL_TOT) || (ithDeflectionParameter == (int)BCINDEX.AFBR_TR)
                || (ithDeflectionParameter == (int)BCINDEX.PERP_DEFL) || (ithDeflectionParameter == (int)BCINDEX.DEFL_LIVE)
                || (ithDeflectionParameter == (int)BCINDEX.AFBR_LMTD && ithTest <= (int)RoofLoadSet.LrlRtlLive3))
            {
                // Parameters outside the listed group, and AFBR_LMTD above LrlRtlLive3, keep index
                // 0, which is L/80.
                index = 2;
            }

            // The second step raises the base by one. For example, DEFL_TOT with LrlRtlLive2 gives
            // 2 + 1 = 3, which is L/180. An unlisted parameter with LrlRtlLive4 gives 0 + 1 = 1,
            // which is L/90. For LLI, the step applies only to parameters indexed below
            // DEFL_LDAD_LIVE.
            if (ithTest == (int)RoofLoadSet.LrlRtlLive2 || ithTest == (int)RoofLoadSet.LrlRtlLive4 || (ithTest == (int)ExtraRoofLoadSet.LLI && ithDeflectionParameter < (int)BCINDEX.DEFL_LDAD_LIVE))
            {
                index++;
            }

            return minValue[index];
        }
        #endregion
    }
}
