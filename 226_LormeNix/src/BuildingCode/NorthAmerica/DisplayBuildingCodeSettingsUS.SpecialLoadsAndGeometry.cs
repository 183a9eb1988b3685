/*
 * Builds the US property-grid categories for AC loading, sprinkler loading, MDSM girder loading
 * and roof geometry. Each Setup method creates a DisplayCategory numbered from the shared
 * _categoryCounter and fills it with properties. AC and sprinkler hand their filling to helper
 * utilities. MDSM and geometry register pseudo-properties whose getter and setter lambdas cast the
 * settings object to BuildingCodePropertiesIBC and read or write its ASCE or loading options. Most
 * geometry rows show only while a truss is attached and UseGeometryInfo is on.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Foundation.Utilities;
using LormeNix.Defaults;
using UnitDisplayTypes = LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        protected override DisplayCategory SetupACLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string name = "Loading - AC";
            // The pre-increment gives the category the counter's new value, so a counter at 3
            // yields category 4 and leaves the field at 4 for the next Setup call.
            var category = new DisplayCategory(name, ++_categoryCounter);
            // LoadACUtils registers and adds the AC properties, given the chord types held in
            // _availableWaterTankChordTypes.
            LoadACUtils.SetUpACLoadUS(displaySettings, _availableWaterTankChordTypes, category);
            return category;
        }

        protected override DisplayCategory SetupSprinklerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string name = "Loading - Sprinkler";
            var category = new DisplayCategory(name, ++_categoryCounter);
            // The last argument tells the sprinkler helper whether a truss is attached.
            LoadSprinklerUtils.SetUpSprinklerUS(displaySettings, category,_aTruss != null);
            return category;
        }

        /// <summary>
        /// Private rather than an override, so it runs only where this class calls it; the category
        /// holds a single enum property.
        /// </summary>
        private DisplayCategory SetupMDSMGirderLoad(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string name = "Loading Advanced - MDSM Girder Loading";
            var category = new DisplayCategory(name, ++_categoryCounter);
           
            // The lambdas cast directly to BuildingCodePropertiesIBC, so a settings object of
            // another type throws InvalidCastException when the property is read or written.
            var mdsmGirderLoad = displaySettings.RegisterPseudoProperty<MDSMLayoutLoadedTrussDesignMethodsEnum>("MDSMGirderLoad",
               c => ((BuildingCodePropertiesIBC)c).ASCEProperties.MDSMLayoutLoadedTrussDesignMethod, (c, value) => { ((BuildingCodePropertiesIBC)c).ASCEProperties.MDSMLayoutLoadedTrussDesignMethod = value; });
            // Leaves Unknown out of the values offered in the grid.
            mdsmGirderLoad.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, new Enum[] { MDSMLayoutLoadedTrussDesignMethodsEnum.Unknown }));
            mdsmGirderLoad.TypeConverter(typeof(EnumToDisplayTypeConverter<MDSMLayoutLoadedTrussDesignMethodsEnum>));
            category.AddAndUpdateProperty(mdsmGirderLoad);
            

            return category;
        }

        protected override DisplayCategory SetupGeometry(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            string name = "Loading - Geometry";
            var category = new DisplayCategory(name, ++_categoryCounter);

            // The as-cast yields null when there is no truss or it lacks this interface; the
            // Browsable calls below are then skipped and the two transverse-pitch rows keep their
            // default visibility.
            var aDescriptiveTruss = _aTruss as IBuildingCodeDisplayTrussNA;

            var activateTransversePitch = displaySettings.RegisterPseudoProperty<YesNo>("ActivateTransversePitch",
                c => new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.ActivateTransversePitch),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.ActivateTransversePitch = value.Value; });
            // Visibility is fixed once at setup from IsDescriptiveTruss, unlike BrowsableIf, which
            // takes a predicate on the settings object.
            if (aDescriptiveTruss != null)
                activateTransversePitch.Browsable(aDescriptiveTruss.IsDescriptiveTruss);
            category.AddAndUpdateProperty(activateTransversePitch);

            // The stored pitch is narrowed to float and given a range of -688 to 688; the setter
            // writes the edited value back unchanged.
            var transversePitch = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Slope>("TransversePitch",
                c => new UnitDisplayTypes.Slope((float)((BuildingCodePropertiesIBC)c).LoadingOptions.SnowTransverseRoofPitch, -688.0f, 688.0f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.SnowTransverseRoofPitch = value.Value; });
            if (aDescriptiveTruss != null)
                transversePitch.Browsable(aDescriptiveTruss.IsDescriptiveTruss);
            category.AddAndUpdateProperty(transversePitch);

            // Shown only when a truss exists, its application type is CAD or Truss, and the
            // settings mark the profile as a unique truss setting.
            var useGeometryInfo = displaySettings.RegisterPseudoProperty<YesNo>("UseGeometryInfo",
                c => new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo = value.Value; }).
                BrowsableIf(c => _aTruss != null && (_aTruss.Defaults.TrussApplicationType == TrussApplicationType.CAD || _aTruss.Defaults.TrussApplicationType == TrussApplicationType.Truss) &&
                    ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.IsUniqueTrussSetting);
            category.AddAndUpdateProperty(useGeometryInfo);

            // Visible while UseGeometryInfo is on, and read-only whenever VGF is false. While VGF
            // is true it can be switched off, but once it is false the grid offers no way to set
            // it back.
            var uVGFSalt = displaySettings.RegisterPseudoProperty<YesNo>("VerificationProfileInfo",
                c => new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.VGF),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.VGF = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo).
                ReadOnlyIf(c => _aTruss != null && !((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.VGF);
            category.AddAndUpdateProperty(uVGFSalt);

            // The picker offers just three profile values, including not-set. The setter treats
            // the edited value as a StringPicker and casts its CurrentData back to TrussProfEnum.
            // No IBC cast appears here because LoadingOptions is read from c as typed.
            var profileInfoType = displaySettings.RegisterPseudoProperty<EnumPicker>("TrussProfile",
               c => new EnumPicker(c.LoadingOptions.ManualProfileInfo.TrussProfile, new Enum[] { TrussProfEnum.TrussProfNotSet, TrussProfEnum.TrussProfCommon, TrussProfEnum.TrussProfHip }),
               (c, value) => { c.LoadingOptions.ManualProfileInfo.TrussProfile = (TrussProfEnum)((StringPicker)value).CurrentData; }).BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(profileInfoType);

            // Ridge distances range from 0 to 4 × 300 = 1200; the right ridge below uses the same
            // bounds.
            var uRidgeL = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Distance>("TrussProfileRidgeLeft",
                c => new UnitDisplayTypes.Distance((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.RidgeL, 0.0f, 4 * 300.0f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.RidgeL = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uRidgeL);

            var uRidgeR = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Distance>("TrussProfileRidgeRight",
                c => new UnitDisplayTypes.Distance((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.RidgeR, 0.0f, 4 * 300.0f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.RidgeR = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uRidgeR);

            // Left and right profile slopes share the range 0 to 14.3.
            var uSlopeL = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Slope>("TrussProfileSlopeLeft",
                c => new UnitDisplayTypes.Slope((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.SlopeL, 0.0f, 14.3f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.SlopeL = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uSlopeL);

            // The getter shows the absolute value, so a stored SlopeR of -6 displays as 6. Because
            // the range starts at 0, an edit writes a non-negative value back, e.g. saving 6
            // replaces -6 with 6.
            var uSlopeR = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Slope>("TrussProfileSlopeRight",
                c => new UnitDisplayTypes.Slope((float)Math.Abs(((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.SlopeR), 0.0f, 14.3f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.SlopeR = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uSlopeR);

            // Width is display-only: the setter ignores the value and the row is marked read-only,
            // so the stored width is never changed from here.
            var truss_Width = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Distance>("WidthOfRoofProfile",
                c => new UnitDisplayTypes.Distance((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.Width, 0, 4 * 300.0f),
                (c, value) => { }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo).ReadOnly(true);
            category.AddAndUpdateProperty(truss_Width);

            // Eave-to-ridge distances range from 0 to 2 × 300 = 600, half the bound used for the
            // ridge fields.
            var uEaveRidgeL = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Distance>("RoofPlaneEaveRidgeLeft",
                c => new UnitDisplayTypes.Distance((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.EaveRidgeL, 0, 2 * 300.0f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.EaveRidgeL = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uEaveRidgeL);

            var uEaveRidgeR = displaySettings.RegisterPseudoProperty<UnitDisplayTypes.Distance>("RoofPlaneEaveRidgeRight",
                c => new UnitDisplayTypes.Distance((float)((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.EaveRidgeR, 0, 2 * 300.0f),
                (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.EaveRidgeR = value.Value; }).
                BrowsableIf(c => _aTruss != null && ((BuildingCodePropertiesIBC)c).LoadingOptions.ManualProfileInfo.UseGeometryInfo);
            category.AddAndUpdateProperty(uEaveRidgeR);

            // The caller receives the category with all ten geometry rows added, visible or not.
            return category;
        }
    }
}
