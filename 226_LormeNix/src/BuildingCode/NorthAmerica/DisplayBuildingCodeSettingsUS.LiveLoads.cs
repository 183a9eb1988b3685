/*
 * Builds the live-load sections of the US building code settings display: limited access loads,
 * the stabilizer installation load, the minimum roof live load and the bottom chord live load.
 * Each Setup method creates a DisplayCategory numbered from the shared _categoryCounter. It then
 * registers pseudo properties as getter and setter pairs over BuildingCodePropertiesNA and adds
 * them to that category. Many of these lambdas cast the instance to BuildingCodePropertiesIBC,
 * which throws InvalidCastException for any other subclass. Follow-code flags and type choices
 * decide which dependent fields are read-only or shown.
 */
using System;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.HUD;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Settings;
using static LormeNix.BuildingCode.NorthAmerica.LoadingIniUtilsNA;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        #region Properties

        /// <summary>
        /// The value is applied only when ApplicationSettings.IsEORVertical is true; otherwise it
        /// is dropped without error and bcs keeps its previous seismic setting.
        /// </summary>
        private void SetConsiderSeismicLoad(BuildingCodePropertiesNA bcs, YesNo value)
        {
            if (ApplicationSettings.IsEORVertical)
            {
                bcs.SetConsiderSeismic(value);
            }
        }

        private void SetDesignSpectralResponseSd1(BuildingCodePropertiesNA bcs, DecimalQuantity v)
        {
            bcs.EORProperties.DesignSpectralResponseSd1 = v.Value;
            // Each spectral setter stores only the numeric Value and then recomputes the seismic
            // design category. Without that call, the derived category would no longer match the
            // inputs just edited.
            LoadingUtilsNA.UpdateCalculatedSeismicDesignCategory(bcs);
        }

        private void SetDesignSpectralResponseSds(BuildingCodePropertiesNA bcs, DecimalQuantity v)
        {
            bcs.EORProperties.DesignSpectralResponseSds = v.Value;
            LoadingUtilsNA.UpdateCalculatedSeismicDesignCategory(bcs);
        }

        private void SetMappedSpectralResponseS1(BuildingCodePropertiesNA bcs, DecimalQuantity v)
        {
            bcs.EORProperties.MappedSpectralResponseS1 = v.Value;
            LoadingUtilsNA.UpdateCalculatedSeismicDesignCategory(bcs);
        }

        #endregion

        #region Setup Methods

        #region SetupLimitedAccessLoads 
        protected DisplayCategory SetupLimitedAccessLoads(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The pre-increment gives this category the next order number: with the counter at 3,
            // the category gets 4 and the counter stays at 4. The order in which Setup methods run
            // therefore decides how categories are numbered.
            DisplayCategory lALCategory = new DisplayCategory("Loading Advanced - Limited Access Loads", ++_categoryCounter);

            // The stored int is an index into the list of limited access load descriptions, and
            // the converter is attached to it below. Changes go through SetLimitedAccessLoad,
            // which also replaces the whole LAL settings object.
            var lALChoiceCodeReferenceSetting = displaySettings.RegisterPseudoProperty<int>(
                "LimitedAccessLoad",
                c => c.LoadingOptions.LmtdAccessLoad,
                SetLimitedAccessLoad);
            lALChoiceCodeReferenceSetting.TypeConverter(typeof(LimitedAccessLoadConverter));
            lALCategory.AddAndUpdateProperty(lALChoiceCodeReferenceSetting);

            var lALFollowBuildingCode = displaySettings.RegisterPseudoProperty<YesNo>(
                "LALFollowCode",
                c => new YesNo(c.LoadingOptions.LALFollowBldgCode),
                SetLALFollowCode);
            lALCategory.AddAndUpdateProperty(lALFollowBuildingCode);

            var lALLoadSetting = displaySettings.RegisterPseudoProperty<AreaLoad>(
                "LALLoad",
                c => new AreaLoad(Convert.ToSingle(c.LoadingOptions.LAL.Load),
                    MinPressure,
                    MaxPressure),
                (c, value) => c.LoadingOptions.LAL.Load = value.Value);
            // While LALFollowBldgCode is true, this load and the height, width and full-panel
            // settings below are shown read-only but remain visible.
            lALLoadSetting.ReadOnlyIf(c=>c.LoadingOptions.LALFollowBldgCode);
            lALCategory.AddAndUpdateProperty(lALLoadSetting);

            const float MinWidthHeightLAL = 0f;
            // Minimum height and width share the range from 0 up to 100 yards converted to
            // internal units.
            var MaxWidthHeightLAL = 100.UnitsYardToInternalUnits();
            var lALMinHeightSetting = displaySettings.RegisterPseudoProperty<Distance>(
                "LALMinHeight",
                c => new Distance(Convert.ToSingle(((BuildingCodePropertiesIBC)c).LoadingOptions.LAL.MinimumHeight), MinWidthHeightLAL, MaxWidthHeightLAL),
                (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.LAL.MinimumHeight = value.Value);
            lALMinHeightSetting.ReadOnlyIf(c=>c.LoadingOptions.LALFollowBldgCode);
            lALCategory.AddAndUpdateProperty(lALMinHeightSetting);

            var lALMinWidthSetting = displaySettings.RegisterPseudoProperty<Distance>(
                "LALMinWidth",
                c => new Distance(Convert.ToSingle(((BuildingCodePropertiesIBC)c).LoadingOptions.LAL.MinimumWidth), MinWidthHeightLAL, MaxWidthHeightLAL),
                (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.LAL.MinimumWidth = value.Value);
            lALMinWidthSetting.ReadOnlyIf(c=>c.LoadingOptions.LALFollowBldgCode);
            lALCategory.AddAndUpdateProperty(lALMinWidthSetting);

            var lalApplyToFullPanel = displaySettings.RegisterPseudoProperty<YesNo>(
                "LALFullPanel",
                c => new YesNo(c.LoadingOptions.LAL.IsApplyToFullPanel),
                (c, value) => c.LoadingOptions.LAL.IsApplyToFullPanel = value);
            lalApplyToFullPanel.ReadOnlyIf(c=>c.LoadingOptions.LALFollowBldgCode);
            lALCategory.AddAndUpdateProperty(lalApplyToFullPanel);
            return lALCategory;
        }

        /// <summary>
        /// Set the limited access load and the values from the string list of
        /// limited access load values.
        /// HUD building codes always take the settings of the first entry.
        /// </summary>
        /// <param name="bcs">The building code properties.</param>
        /// <param name="value">The value to set.</param>
        private static void SetLimitedAccessLoad(BuildingCodePropertiesNA bcs, int value)
        {
            string[] lalNames = LoadingIniUtilsNA.GetLimitedAccessLoadDescriptions();
            // Indexes outside the description list are ignored with no change at all; with three
            // descriptions, a value of 3 or -1 leaves both LmtdAccessLoad and LAL as they were.
            if ((value >= 0) && (value < lalNames.Length))
            {
                bool hudcode = BuildingCodeSettingsUtilsNA.IsHudBuildingCode(bcs.BuildingCodeEng);
                bcs.LoadingOptions.LmtdAccessLoad = value;
                // The stored index and the loaded settings can differ. On a HUD code, choosing 2
                // stores LmtdAccessLoad = 2, but the LAL settings come from lalNames[0].
                bcs.LoadingOptions.LAL = hudcode ? LoadingIniUtilsNA.GetLimitedAccessLoadSettings(lalNames[0]) : LoadingIniUtilsNA.GetLimitedAccessLoadSettings(lalNames[value]);
            }
        }

        #endregion

        #region SetupStabilizerLoading 

        protected override DisplayCategory SetupStabilizerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            DisplayCategory category = new DisplayCategory("Loading Advanced - Stabilizer(tm) Installation Load Case", ++_categoryCounter);
            // The bounds come from elements 0 and 1 of the ASCE properties' stabilizer min/max
            // pair, with float.NaN passed as the fallback. They are read once from
            // _buildingCodeProperties at setup, not from the instance the getter later receives,
            // so they do not follow later changes to that instance.
            float MinAsceStab = MappingHelperGet<float, ASCEProperties>(_buildingCodeProperties.LoadingStandardProperties, d => (float)(d.GetMinMaxStabilizerInstallationLoad[0]), float.NaN);
            float MaxAsceStab = MappingHelperGet<float, ASCEProperties>(_buildingCodeProperties.LoadingStandardProperties, d => (float)(d.GetMinMaxStabilizerInstallationLoad[1]), float.NaN);
            var StabilizerInstallationLoad = displaySettings.RegisterPseudoProperty<ForcePerUnitLength>(
                "StabilizerInstallationLoad",
                c => new ForcePerUnitLength(Convert.ToSingle(((BuildingCodePropertiesIBC)c).LoadingOptions.BrInstallLoad),
                    MinAsceStab,
                    MaxAsceStab),
                (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.BrInstallLoad = value.Value);


            category.AddAndUpdateProperty(StabilizerInstallationLoad);
            return category;
        }

        #endregion

        #region SetupMinimumRoofLiveLoad 
        private DisplayCategory SetupMinimumRoofLiveLoad(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings){
            DisplayCategory roofCategory = new DisplayCategory("Minimum Roof Live Load", ++_categoryCounter);
            // Setting this flag to yes hides the Lminpsf value registered below.
            roofCategory.AddAndUpdateProperty(displaySettings.RegisterPseudoProperty<YesNo>(
                "UseRoofLoadAsMinimum",
                c => new YesNo(((BuildingCodePropertiesIBC)c).ASCEProperties.UseRoofRegularLoadAsMinimum),
                (c, value) => ((BuildingCodePropertiesIBC)c).ASCEProperties.UseRoofRegularLoadAsMinimum = value.Value));

            const float MinValue = 0f;
            // The roof live load is bounded from 0 to 10000 psf, converted to internal units
            // before being used as the AreaLoad limit.
            var MaxValue = 10000f.PSFToInternal();
            var asceMinimumRoofLiveLoadSetting = displaySettings.RegisterPseudoProperty<AreaLoad>(
                "Lminpsf",
                c => new AreaLoad((float)((BuildingCodePropertiesIBC)c).ASCEProperties.MinimumRoofRegularLoad, MinValue, MaxValue),
                (c, value) => ((BuildingCodePropertiesIBC)c).ASCEProperties.MinimumRoofRegularLoad = value.Value);
            // The explicit minimum is browsable only while the regular roof load is not used as
            // the minimum. A value already stored in MinimumRoofRegularLoad is kept, not cleared,
            // when the field is hidden.
            asceMinimumRoofLiveLoadSetting.BrowsableIf(c=>!((BuildingCodePropertiesIBC)c).ASCEProperties.UseRoofRegularLoadAsMinimum);
            roofCategory.AddAndUpdateProperty(asceMinimumRoofLiveLoadSetting);

            return roofCategory;
        }
        #endregion

        #region Setup Bottom Chord Live Load Consideration

        private DisplayCategory SetupBottomChordLiveLoad(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            DisplayCategory bclCategory = new DisplayCategory("Additional Bottom Chord Live Load Considerations", ++_categoryCounter);

            // the setting to determine how the bottom chord live load is specified
            bclCategory.AddAndUpdateProperty(displaySettings.RegisterPseudoProperty<BottomChordLiveLoadType>("BCLL",
                    c=>c.LoadingOptions.BottomChordLiveLoadType,
                    (c, value) =>{c.LoadingOptions.BottomChordLiveLoadType = value;}));
                    
            const float MinValue = 0f;
            // The magnitude range is 0 to 2000 psf, converted to internal units.
            var MaxValue = 2000f.PSFToInternal();
            bclCategory.AddAndUpdateProperty(displaySettings.RegisterPseudoProperty<YesNo>(
                    "IBCFollowCode",
                    c => new YesNo(c.LoadingOptions.IBCFollowBldCode),
                    SetIBCFollowCode)
                .BrowsableIf(c=>c.LoadingOptions.BottomChordLiveLoadType == BottomChordLiveLoadType.IBC));
           

            // Two conditions combine here. The magnitude is hidden unless the type is IBC, and
            // when it is shown, it is read-only while IBCFollowBldCode is true. For example, with
            // the IBC type selected and follow-code set to yes, the value is visible but cannot be
            // edited.
            bclCategory.AddAndUpdateProperty(displaySettings.RegisterPseudoProperty<AreaLoad>("IBCBCLL", 
                c=>new AreaLoad(Convert.ToSingle(c.LoadingOptions.IBCBCLLMagnitude),MinValue,MaxValue),
                (c, value)=> c.LoadingOptions.IBCBCLLMagnitude = value.Value)
                .BrowsableIf(c=>c.LoadingOptions.BottomChordLiveLoadType == BottomChordLiveLoadType.IBC)
                .ReadOnlyIf(c=>c.LoadingOptions.IBCFollowBldCode));

            return bclCategory;
        }

        #endregion

        #endregion
    }
}
