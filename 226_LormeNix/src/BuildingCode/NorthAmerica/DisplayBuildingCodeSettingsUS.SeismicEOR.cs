/*
 * Wires the seismic engineer-of-record inputs of a US building code properties object into a
 * configurable display-settings category. Each setting follows the same sequence: register a
 * pseudo-property with a getter and setter lambda, attach a visibility predicate and sometimes a
 * type converter or enum filter, then hand it to the seismic category with AddAndUpdateProperty.
 * Every getter, setter and predicate casts the incoming BuildingCodePropertiesNA to
 * BuildingCodePropertiesIBC and reads or writes its EORProperties. Paired x/y or Ss/S1-style
 * values are grouped into a DisplayArray that is built lazily once and then reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.BuildingCode;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.WPFDataBinding;
using LormeNix.Engineering.PhysicalModel.LoadingUI;
using LormeNix.DisplayProperties.ValueConstraints;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.NorthAmerica.US;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Infrastructure.UI;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Engineering.BuildingCode.CSA;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Class holding display settings for selected loading values.
    /// </summary>
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        ///<summary>
        /// Display Seismic Loads
        ///</summary>
        protected void SetupSeismicEORLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categorySeismicLoading)
        {
            // The getter wraps the stored drift in a new DecimalQuantity on each read, passing
            // 0.0f, 4.0f and 2 alongside the value, and the setter copies back only its Value. The
            // cast to BuildingCodePropertiesIBC throws InvalidCastException if the settings object
            // is any other BuildingCodePropertiesNA type, which holds for every lambda in this
            // method.
            var propertyDisplaySettings = displaySettings.RegisterPseudoProperty<DecimalQuantity>("AllowableSeismicDrift", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).EORProperties.AllowableSeismicDrift, 0.0f, 4.0f, 2), (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.AllowableSeismicDrift = v.Value);
            // Almost every setting below repeats this ConsiderSeismic check, so switching seismic
            // off hides the whole group together; a few add further conditions on top of it.
            propertyDisplaySettings.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(propertyDisplaySettings);
            
            // Captured by the getter closure, so the array survives between reads: it is created
            // on the first read, bound to the object passed in that call, and returned unchanged
            // on every later read regardless of which object is passed.
            DisplayArray<BuildingCodePropertiesNA, StringPicker> redundancyFactorList = null;
            var redundancyFactorDisplaySetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, StringPicker>>("RedundancyFactor", c =>
            {
                // Guards the one-time construction; without it each read would build a fresh
                // DisplayArray and two new element properties.
                if (redundancyFactorList == null)
                {
                    redundancyFactorList = new DisplayArray<BuildingCodePropertiesNA, StringPicker>(c);
                    // The picker shows the stored float through ToString as its current choice; on
                    // edit, the string at CurrentIndex in RedundancyFactorRhoItems is parsed back
                    // with Single.Parse, which follows the current culture and throws
                    // FormatException if that item is not a number. The y entry below works the
                    // same way.
                    redundancyFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, StringPicker>("RedundancyFactorRhox", e => new StringPicker(EORProperties.RedundancyFactorRhoItems, ((BuildingCodePropertiesIBC)e).EORProperties.RedundancyFactorRhox.ToString()), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.RedundancyFactorRhox = Single.Parse(EORProperties.RedundancyFactorRhoItems[value.CurrentIndex])));
                    redundancyFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, StringPicker>("RedundancyFactorRhoy", e => new StringPicker(EORProperties.RedundancyFactorRhoItems, ((BuildingCodePropertiesIBC)e).EORProperties.RedundancyFactorRhoy.ToString()), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.RedundancyFactorRhoy = Single.Parse(EORProperties.RedundancyFactorRhoItems[value.CurrentIndex])));
                }

                return redundancyFactorList;
            }, (c, value) => {});
            redundancyFactorDisplaySetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            // StringPickerArrayConverter is the converter used for this array of pickers, while
            // the quantity arrays below use DecimalQuantityArrayConverter.
            redundancyFactorDisplaySetting.TypeConverter(typeof(StringPickerArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(redundancyFactorDisplaySetting);

            // Same lazy, closure-held pattern as the redundancy array, but with DecimalQuantity
            // elements for the x and y response modification factors.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> responseModificationFactorList = null;
            var responseModificationFactorDisplaySetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("ResponseModificationFactor", c =>
            {
                if (responseModificationFactorList == null)
                {
                    responseModificationFactorList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    // Both directions pass 1.0f, 8.0f and 2 with the value; the setter stores only
                    // value.Value, so whatever else the DecimalQuantity carries is not written
                    // back.
                    responseModificationFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("ResponseModificationFactorRx", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.ResponseModificationFactorRx, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.ResponseModificationFactorRx = value.Value));
                    responseModificationFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("ResponseModificationFactorRy", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.ResponseModificationFactorRy, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.ResponseModificationFactorRy = value.Value));
                }

                return responseModificationFactorList;
            }, (c, value) => {});
            responseModificationFactorDisplaySetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            responseModificationFactorDisplaySetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(responseModificationFactorDisplaySetting);

            // Omega x/y pair, built and cached exactly like the response modification pair with
            // the same 1.0f, 8.0f, 2 arguments.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> overstrengthFactorOmegaList = null;
            var overstrengthFactorOmegaDisplaySetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("OverstrengthFactorOmega", c =>
            {
                if (overstrengthFactorOmegaList == null)
                {
                    overstrengthFactorOmegaList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    overstrengthFactorOmegaList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("OverstrengthFactorOmegax", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.OverstrengthFactorOmegax, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.OverstrengthFactorOmegax = value.Value));
                    overstrengthFactorOmegaList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("OverstrengthFactorOmegay", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.OverstrengthFactorOmegay, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.OverstrengthFactorOmegay = value.Value));
                }

                return overstrengthFactorOmegaList;
            }, (c, value) => { });
            overstrengthFactorOmegaDisplaySetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            overstrengthFactorOmegaDisplaySetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(overstrengthFactorOmegaDisplaySetting);

            // Cd x/y pair, again built once on first read and reused; edits go through each
            // element's setter while the outer setter does nothing.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> deflectionAmplificationFactorList = null;
            var deflectionAmplificationFactorDisplaySetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("DeflectionAmplificationFactor", c =>
            {
                if (deflectionAmplificationFactorList == null)
                {
                    deflectionAmplificationFactorList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    deflectionAmplificationFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("DeflectionAmplificationFactorCdx", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.DeflectionAmplificationFactorCdx, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.DeflectionAmplificationFactorCdx = value.Value));
                    deflectionAmplificationFactorList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("DeflectionAmplificationFactorCdy", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.DeflectionAmplificationFactorCdy, 1.0f, 8.0f, 2), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.DeflectionAmplificationFactorCdy = value.Value));
                }

                return deflectionAmplificationFactorList;
            }, (c, value) => { });
            deflectionAmplificationFactorDisplaySetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            deflectionAmplificationFactorDisplaySetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(deflectionAmplificationFactorDisplaySetting);

            // Holds the object in _buildingCodeProperties as it is at setup time; with the as-cast
            // it is null when that object is not a BuildingCodePropertiesIBC, and the
            // BuildingCodeEng read on the next lines would then throw NullReferenceException, so
            // setup requires an IBC properties object.
            var bldgCodePropertiesIBC = _buildingCodeProperties as BuildingCodePropertiesIBC;

            var siteClassSetting = displaySettings.RegisterPseudoProperty<SiteClassCategory>("SiteClass",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.SiteClass,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.SiteClass = value);
            // ConvertToEnumList fills this list from the site class categories returned for the
            // current building code edition, and the list is attached with
            // EnumToDisplayFilterType.Exclude so the picker's enum display is filtered per
            // edition.
            var siteClassEnumList = new List<Enum>();
            // BuildingCodeEng is read once here, so the filter list reflects the edition at setup
            // and is not recomputed if the edition changes later.
            BuildingCodeSettingsUtilsNA.ConvertToEnumList<SiteClassCategory>(siteClassEnumList, LoadingIniUtilsNA.GetSiteClassCategories(bldgCodePropertiesIBC.BuildingCodeEng));
            siteClassSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, siteClassEnumList));
            siteClassSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            siteClassSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<SiteClassCategory>));
            categorySeismicLoading.AddAndUpdateProperty(siteClassSetting);

            var spectrumTypeSetting = displaySettings.RegisterPseudoProperty<SpectrumTypeCategory>("SpectrumType",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.SpectrumType,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.SpectrumType = value);
            var specTypeEnumList = new List<Enum>();
            // Unlike the site class list, the spectrum type list takes no edition argument, so the
            // same filter applies to every building code.
            BuildingCodeSettingsUtilsNA.ConvertToEnumList<SpectrumTypeCategory>(specTypeEnumList, LoadingIniUtilsNA.GetSpectrumTypeCategories());
            spectrumTypeSetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, specTypeEnumList));
            spectrumTypeSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            spectrumTypeSetting.TypeConverter(typeof(EnumToDisplayTypeConverter<SpectrumTypeCategory>));
            categorySeismicLoading.AddAndUpdateProperty(spectrumTypeSetting);

            // The item list is copied into a new List once at setup; each getter call then builds
            // a new StringCheckedListBoxControl from the stored selections and this fixed item
            // list, and the setter stores the control's SelectedValues back.
            var horizontalIrregularitesItems = new List<string>(LoadingIniUtilsNA.GetHorizontalIrregularitiesItems(bldgCodePropertiesIBC.BuildingCodeEng));
            var horizontalIrregularitiesSetting = displaySettings.RegisterPseudoProperty<StringCheckedListBoxControl>("HorizontalIrregularities",
                c => new StringCheckedListBoxControl(((BuildingCodePropertiesIBC)c).EORProperties.HorizontalIrregularities, horizontalIrregularitesItems),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.HorizontalIrregularities = v.SelectedValues);
            horizontalIrregularitiesSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(horizontalIrregularitiesSetting);

            // Same construction as the horizontal list, with items drawn from the vertical
            // irregularities for the setup-time edition.
            var verticalIrregularitesItems = new List<string>(LoadingIniUtilsNA.GetVerticalIrregularitiesItems(bldgCodePropertiesIBC.BuildingCodeEng));
            var verticalIrregularitiesSetting = displaySettings.RegisterPseudoProperty<StringCheckedListBoxControl>("VerticalIrregularities",
                c => new StringCheckedListBoxControl(((BuildingCodePropertiesIBC)c).EORProperties.VerticalIrregularities, verticalIrregularitesItems),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.VerticalIrregularities = v.SelectedValues);
            verticalIrregularitiesSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(verticalIrregularitiesSetting);

            var gmhaSetting = displaySettings.RegisterPseudoProperty<YesNo>("GroundMotionHazardAnalysis", 
                c => new YesNo(((BuildingCodePropertiesIBC)c).EORProperties.GroundMotionHazardAnalysis),
                (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.GroundMotionHazardAnalysis = v.Value);
            // Three conditions must all hold: a site-specific spectrum on the object being shown,
            // ASCE 7-16 or later, and seismic enabled. The edition test reads
            // bldgCodePropertiesIBC captured at setup rather than c, so it answers for the
            // setup-time object.
            gmhaSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).EORProperties.SpectrumType == SpectrumTypeCategory.SiteSpecific && LoadingUtilsNA.IsASCE716BuildingCodeOrLater(bldgCodePropertiesIBC.BuildingCodeEng) && ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(gmhaSetting);

            // Ss and S1 share one cached array; both getters pass 0.0f, 4.0f and 3, giving three
            // rather than two in the last argument used by the factor arrays above.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> mappedSpectralResponseList = null;
            var mappedSpectralResponseSetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("MappedSpectralResponse", c =>
            {
                if (mappedSpectralResponseList == null)
                {
                    mappedSpectralResponseList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    mappedSpectralResponseList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("MappedSpectralResponseSs", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.MappedSpectralResponseSs, 0.0f, 4.0f, 3), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.MappedSpectralResponseSs = value.Value));
                    // Unlike Ss, which is assigned directly, S1 writes go through
                    // SetMappedSpectralResponseS1, so any extra work on an S1 edit belongs in that
                    // method.
                    mappedSpectralResponseList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("MappedSpectralResponseS1", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.MappedSpectralResponseS1, 0.0f, 4.0f, 3), SetMappedSpectralResponseS1));
                }

                return mappedSpectralResponseList;
            }, (c, value) => { });
            mappedSpectralResponseSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            mappedSpectralResponseSetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(mappedSpectralResponseSetting);

            // SMS and SM1 pair, built once on first read and edited only through the element
            // setters, with the same 0.0f, 4.0f, 3 arguments as the mapped values.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> spectralResponseAccelerationList = null;
            var spectralResponseAccelerationSetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("SpectralResponseAcceleration", c =>
            {
                if (spectralResponseAccelerationList == null)
                {
                    spectralResponseAccelerationList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    spectralResponseAccelerationList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("SpectralResponseAccelerationSms", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.SpectralResponseAccelerationSms, 0.0f, 4.0f, 3), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.SpectralResponseAccelerationSms = value.Value));
                    spectralResponseAccelerationList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("SpectralResponseAccelerationSm1", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.SpectralResponseAccelerationSm1, 0.0f, 4.0f, 3), (e, value) => ((BuildingCodePropertiesIBC)e).EORProperties.SpectralResponseAccelerationSm1 = value.Value));
                }

                return spectralResponseAccelerationList;
            }, (c, value) => { });
            // Shown when seismic is on and either the spectrum is site-specific or the loading
            // standard is neither HFP nor ASCE710. For example, ASCE710 with a non-site-specific
            // spectrum hides these values, while switching the same model to SiteSpecific shows
            // them.
            spectralResponseAccelerationSetting.BrowsableIf(delegate(BuildingCodePropertiesNA c)
            {
                SpectrumTypeCategory spectrumType = ((BuildingCodePropertiesIBC)c).EORProperties.SpectrumType; 
                LoadingStandardType loadingStandardProp = c.LoadingStandardProperties.LoadingStandard;
                return c.ConsiderSeismic == true && (spectrumType == SpectrumTypeCategory.SiteSpecific || (loadingStandardProp != LoadingStandardType.HFP && loadingStandardProp != LoadingStandardType.ASCE710));
            });
            spectralResponseAccelerationSetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(spectralResponseAccelerationSetting);


            // SDS and SD1 pair; both element setters call named methods instead of assigning, so
            // edits to either value pass through SetDesignSpectralResponseSds or
            // SetDesignSpectralResponseSd1.
            DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> designSpectralResponseList = null;
            var designSpectralResponseAccelerationSetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>>("DesignSpectralResponse", c =>
            {
                if (designSpectralResponseList == null)
                {
                    designSpectralResponseList = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
                    designSpectralResponseList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("DesignSpectralResponseSds", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.DesignSpectralResponseSds, 0.0f, 4.0f, 3), SetDesignSpectralResponseSds));
                    designSpectralResponseList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("DesignSpectralResponseSd1", e => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.DesignSpectralResponseSd1, 0.0f, 4.0f, 3), SetDesignSpectralResponseSd1));
                }

                return designSpectralResponseList;
            }, (c, value) => { });
            // Same rule as the SMS/SM1 predicate with HFPRSA also excluded. So under HFPRSA with a
            // non-site-specific spectrum, SMS/SM1 are shown but SDS/SD1 are hidden; a
            // site-specific spectrum shows both.
            designSpectralResponseAccelerationSetting.BrowsableIf(delegate(BuildingCodePropertiesNA c)
            {
                SpectrumTypeCategory spectrumType = ((BuildingCodePropertiesIBC)c).EORProperties.SpectrumType;
                LoadingStandardType loadingStandardProp = c.LoadingStandardProperties.LoadingStandard;
                return c.ConsiderSeismic == true && (spectrumType == SpectrumTypeCategory.SiteSpecific || (loadingStandardProp != LoadingStandardType.HFP && loadingStandardProp != LoadingStandardType.HFPRSA && loadingStandardProp != LoadingStandardType.ASCE710) );
            });
            designSpectralResponseAccelerationSetting.TypeConverter(typeof(DecimalQuantityArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(designSpectralResponseAccelerationSetting);

            // Single damped spectral acceleration value using the same 0.0f, 4.0f, 3 arguments as
            // the spectral arrays.
            var dampedSpectralAccelerationSetting = displaySettings.RegisterPseudoProperty<DecimalQuantity>("DampedSpectralAccelerationSa", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).EORProperties.DampedSpectralAccelerationSa, 0.0f, 4.0f, 3), (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.DampedSpectralAccelerationSa = v.Value);
            // Shown only for the ASCE 7-22 edition and with seismic on; as with the ground motion
            // setting, the edition comes from the object captured at setup, not from c.
            dampedSpectralAccelerationSetting.BrowsableIf(c => LoadingUtilsNA.IsASCE722BuildingCode(bldgCodePropertiesIBC.BuildingCodeEng) && ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(dampedSpectralAccelerationSetting);

            // Stored as an integer: the picker preselects the value's ToString, and on edit the
            // string at CurrentIndex in LongPeriodTransitionPeriodItems is converted with
            // Int32.Parse, which throws FormatException for a non-integer item.
            var longPeriodTransitionPeriodTlSetting = displaySettings.RegisterPseudoProperty<StringPicker>("LongPeriodTransitionPeriodTl", c => new StringPicker(EORProperties.LongPeriodTransitionPeriodItems, ((BuildingCodePropertiesIBC)c).EORProperties.LongPeriodTransitionPeriodTl.ToString()), (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.LongPeriodTransitionPeriodTl = Int32.Parse(EORProperties.LongPeriodTransitionPeriodItems[v.CurrentIndex]));
            longPeriodTransitionPeriodTlSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(longPeriodTransitionPeriodTlSetting);

            // Passing null as the setter and marking the setting ReadOnly makes this display-only;
            // the value shown is whatever EORProperties.CalculatedSeismicDesignCategory holds when
            // read.
            var calculatedSDCSetting = displaySettings.RegisterPseudoProperty<SeismicDesignCategory>("CalculatedSeismicDesignCategory", c => ((BuildingCodePropertiesIBC)c).EORProperties.CalculatedSeismicDesignCategory, null);
            var calculatedSDCEnumList = new List<Enum>();
            BuildingCodeSettingsUtilsNA.ConvertToEnumList<SeismicDesignCategory>(calculatedSDCEnumList, LoadingIniUtilsNA.GetSeismicDesignCategories());
            calculatedSDCSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            calculatedSDCSetting.ReadOnly(true);
            categorySeismicLoading.AddAndUpdateProperty(calculatedSDCSetting);

            // The override is a separate, editable enum stored in SeismicDesignCategoryOverride,
            // next to the read-only calculated category.
            var SDCOverrideSetting = displaySettings.RegisterPseudoProperty<SeismicDesignCategoryOverrideCategory>("SeismicDesignCategoryOverride",
                c => ((BuildingCodePropertiesIBC)c).EORProperties.SeismicDesignCategoryOverride,
                (c, value) => ((BuildingCodePropertiesIBC)c).EORProperties.SeismicDesignCategoryOverride = value);
            var sDCOverrideEnumList = new List<Enum>();
            BuildingCodeSettingsUtilsNA.ConvertToEnumList<SeismicDesignCategoryOverrideCategory>(sDCOverrideEnumList, LoadingIniUtilsNA.GetSeismicDesignCategoryOverrideCategories());
            SDCOverrideSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            categorySeismicLoading.AddAndUpdateProperty(SDCOverrideSetting);

            // Tx and Ty pair of TimeDisplay elements, cached in the closure like the other arrays
            // and passing 0.0f and 8.0f with each value.
            DisplayArray<BuildingCodePropertiesNA, TimeDisplay> fundamentalPeriodOfStructureList = null;
            var fundamentalPeriodSetting = displaySettings.RegisterPseudoProperty<DisplayArray<BuildingCodePropertiesNA, TimeDisplay>>("FundamentalPeriodOfStructure",
                c =>
                {
                    if (fundamentalPeriodOfStructureList == null)
                    {
                        fundamentalPeriodOfStructureList = new DisplayArray<BuildingCodePropertiesNA, TimeDisplay>(c);
                        // In these setters the first parameter, named value, is the properties
                        // object and e is the edited TimeDisplay whose Value is stored.
                        fundamentalPeriodOfStructureList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, TimeDisplay>("FundamentalPeriodOfStructureTx", e => new TimeDisplay(((BuildingCodePropertiesIBC)e).EORProperties.FundamentalPeriodOfStructureTx, 0.0f, 8.0f), (value, e) => ((BuildingCodePropertiesIBC)value).EORProperties.FundamentalPeriodOfStructureTx = e.Value));
                        fundamentalPeriodOfStructureList.Add(new TransientDisplayProperty<BuildingCodePropertiesNA, TimeDisplay>("FundamentalPeriodOfStructureTy", e => new TimeDisplay(((BuildingCodePropertiesIBC)e).EORProperties.FundamentalPeriodOfStructureTy, 0.0f, 8.0f), (value, e) => ((BuildingCodePropertiesIBC)value).EORProperties.FundamentalPeriodOfStructureTy = e.Value));
                    }

                    return fundamentalPeriodOfStructureList;
                },
             (c, value) => { });
            // Besides seismic being on, the periods appear only when UseApproximateNaturalPeriod
            // is true, so clearing that flag hides Tx and Ty.
            fundamentalPeriodSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true && ((BuildingCodePropertiesIBC)c).EORProperties.UseApproximateNaturalPeriod);
            fundamentalPeriodSetting.TypeConverter(typeof(TimeDisplayArrayConverter));
            categorySeismicLoading.AddAndUpdateProperty(fundamentalPeriodSetting);

            // The setting registered as NumberOfPodiumStories reads and writes
            // EORProperties.HeightOfPodiumLevels, wrapped in a Quantity with 0 and 3 passed
            // alongside the value.
            var podiumStoriesSetting = displaySettings.RegisterPseudoProperty<Quantity>("NumberOfPodiumStories",
             c => new Quantity(((BuildingCodePropertiesIBC)c).EORProperties.HeightOfPodiumLevels, 0, 3),
             (c, v) => ((BuildingCodePropertiesIBC)c).EORProperties.HeightOfPodiumLevels = v.Value);
            podiumStoriesSetting.BrowsableIf(c => ((BuildingCodePropertiesIBC)c).ConsiderSeismic == true);
            // Last addition to the seismic category; it follows the same register, visibility, add
            // order as the settings above.
            categorySeismicLoading.AddAndUpdateProperty(podiumStoriesSetting);

        }
    }
}
