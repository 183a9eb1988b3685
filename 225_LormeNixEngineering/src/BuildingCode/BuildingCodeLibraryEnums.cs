/*
 * Defines the shared vocabulary of the building-code layer: enums for codes, code families,
 * loading standards, material filters, wind directions, solar options and bearing-stress choices,
 * and interfaces through which a selected code exposes loads, deflection limits, load-duration
 * factors, lateral bracing factors and setting ranges. Most enum members carry a localized
 * display-name attribute keyed by a BuildingCodeStrings entry. Explicit numbers fix stored values,
 * and members added after the last explicit one count on from it. The deflection interfaces form a
 * set: a provider builds plain and display deflection properties, and the display wrapper hands
 * back the plain ones for comparison.
 */
using System;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    // The display property attributes and types of LormeNix.DisplayProperties.dll, not the namespace LormeNix.Engineering.DisplayProperties.
    using DisplayProperties = LormeNix.DisplayProperties;

    /// <summary>
    /// Marked serializable, so the numbers 0 to 2 are what a serialized value holds; renumbering a
    /// member would change how existing stored data reads back.
    /// </summary>
    [Serializable]
    public enum BearingStressMaterialType
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.ModeledMember)]
        ModeledMember = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.DefaultJobValues)]
        DefaultJobValues = 1,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NoDesignSupporting)]
        NoDesignSupporting = 2
    }

    /// <summary>
    /// Carries no display-name attributes, unlike the neighbouring enums, so any label shown for
    /// these two values has to come from elsewhere.
    /// </summary>
    [Serializable]
    public enum BearingStressValueType
    {
        Factored = 0,
        Specified = 1
    }

    /// <summary>
    /// Three families against the many members of BuildingCodeType; IBuildingCode exposes both, and
    /// this enum does not fix which code belongs to which family.
    /// </summary>
    public enum BuildingCodeFamily
    {
        IBC = 0,
        NBCC = 1,
        AP = 2
    }

    /// <summary>
    /// Values 0 to 60 are numbered explicitly and are not in chronological or family order, so
    /// later additions keep earlier numbers stable; sort or group by display name or family rather
    /// than by numeric value.
    /// </summary>
    public enum BuildingCodeType
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2000)]
        IBC2000 = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2003)]
        IBC2003 = 1,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2006)]
        IBC2006 = 2,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_NBCC1995)]
        NBCC1995 = 3,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_NBCC2005)]
        NBCC2005 = 4,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_NBCC2010)]
        NBCC2010 = 5,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2009)]
        IBC2009 = 6,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2012)]
        IBC2012 = 7,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2009)]
        IRC2009 = 8,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2012)]
        IRC2012 = 9,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.BCA2011)]
        BCA2011 = 10,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NewZealand2021)]
        NewZealand2021 = 11,
        /// <summary>
        /// Obsolete members keep their explicit numbers so a stored value such as 12 still converts
        /// to a named member; referencing one in code raises a compiler warning, and none carries a
        /// display-name attribute.
        /// </summary>
        [Obsolete] BSEN1990 = 12,
        [Obsolete] IBC2000_FBC2001 = 13,
        [Obsolete] IBC2000_WISC = 14,
        [Obsolete] IBC2003_FBC2004 = 15,
        [Obsolete] IBC2003_OBC = 16,
        [Obsolete] IBC2006_FBC2007 = 17,
        [Obsolete] IBC2006_OBC2007 = 18,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2006_WISC)]
        IBC2006_WISC = 19,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2009_FBC2010)]
        IBC2009_FBC2010 = 20,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2009_OBC2011)]
        IBC2009_OBC2011 = 21,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2009_OBC2013)]
        IBC2009_OBC2013 = 22,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2009_WISC)]
        IBC2009_WISC = 23,
        [Obsolete] IRC2000 = 24,
        [Obsolete] IRC2000_WISC = 25,
        [Obsolete] IRC2003 = 26,
        [Obsolete] IRC2003_FRC2004 = 27,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2003_MNSRC)]
        IRC2003_MNSRC = 28,
        [Obsolete] IRC2003_ORC = 29,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2006)]
        IRC2006 = 30,
        [Obsolete] IRC2006_FRC2007 = 31,
        [Obsolete] IRC2006_ORC2007 = 32,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2006_WISC)]
        IRC2006_WISC = 33,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2009_FRC2010)]
        IRC2009_FRC2010 = 34,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2009_ORC2011)]
        IRC2009_ORC2011 = 35,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2009_ORC2013)]
        IRC2009_ORC2013 = 36,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2012_MNSRC)]
        IRC2012_MNSRC = 37,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2012_FBC2013)]
        IBC2012_FBC2013 = 38,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2012_FRC2013)]
        IRC2012_FRC2013 = 39,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2015)]
        IBC2015 = 40,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2015)]
        IRC2015 = 41,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_NBCC2015)]
        NBCC2015 = 42,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_BCA2016)]
        BCA2016 = 43,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2012_FBC2017)]
        IBC2012_FBC2017 = 44,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2012_FRC2017)]
        IRC2012_FRC2017 = 45,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2018)]
        IBC2018 = 46,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2018)]
        IRC2018 = 47,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2015_WISC)]
        IBC2015_WISC = 48,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_HUD)]
        HUD = 49,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2018_FBC2020)]
        IBC2018_FBC2020 = 50,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2018_FRC2020)]
        IRC2018_FRC2020 = 51,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IBC2021)]
        IBC2021 = 52,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_IRC2021)]
        IRC2021 = 53,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Building_Code_Name_NBCC2020)]
        NBCC2020 = 54,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NewZealand2022)]
        NewZealand2022 = 55,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrIBC2021FBC2023)]
        IBC2021_FBC2023 = 56,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrIRC2021FRC2023)]
        IRC2021_FRC2023 = 57,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrIBC2024)]
        IBC2024 = 58,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrIRC2024)]
        IRC2024 = 59,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrHUD2024)]
        HUD2024 = 60,
        // Read by the North American building codes (part 226) under these names.
        BC5_NBCC2015Bulletin,
        /// <summary>
        /// Members from BC5_NBCC2015Bulletin on have no explicit numbers, so each is one more than
        /// the previous: BC5_NBCC2015Bulletin is 61 after HUD2024 = 60, NBCC2025 is 62, and
        /// FRC_2026 ends the list at 95. Inserting a member anywhere in this run shifts every later
        /// value, so new members belong at the end.
        /// </summary>
        NBCC2025,
        CA_OBC2012,
        NBCC_1995_BC,
        NBCC_BC_2000,
        NBCC2015_Northwest_PEG,
        NBCC2020_Northwest_PEG,
        ACSC2019_Northwest_PEG,
        /// <summary>
        /// These appended members carry no display-name attribute, so none of them has a localized
        /// label the way the explicitly numbered codes do.
        /// </summary>
        ASCE7_98,
        ASCE7_2002,
        ASCE7_05,
        ASCE7_10,
        ASCE7_16,
        ASCE7_22,
        SBC_2001,
        SBC_2007,
        SBC_2010,
        SBC_2013,
        MBC_2014_RES,
        MBC_2014_COM,
        MBC_2015_RES,
        MBC_2015_COM,
        AWC_SDPWS_2015,
        DADE_2017,
        CONNSBC_2018,
        NDS_2005,
        NDS_2015,
        NCSEA_2022,
        UBC_1997,
        SEAOC_1999,
        SEAOC_2008,
        CBC_2016,
        TPIC_2014,
        FBC_2026,
        FRC_2026,
    }

    /// <summary>
    /// After the two explicit values, Joists takes 2 and Rational takes 3; the same rule about
    /// appending at the end applies here.
    /// </summary>
    public enum CVCCalculationMethod
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Description_Definition_CSA086_14)]
        CSA086_14 = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Description_Definition_CSA086_19)]
        CSA086_19 = 1,
        // Read by the North American building codes (part 226) under these names.
        Joists,
        Rational,
    }

    /// <summary>
    /// Groups span limits and their L-over ratios for live and total load, but only ratios for
    /// cantilevers, with no cantilever limit value. ValidData reports whether the numbers are
    /// usable, and UserAltered is the only writable member. RefreshUserAlteredState takes a
    /// deflection provider, the same type that can build fresh deflection properties and that
    /// exposes the input ranges.
    /// </summary>
    public interface IAllowSMDEDeflections
    {
        bool ValidData { get; }
        float SpanLiveLoadLimit { get; }
        float SpanLiveLoadLOverRatio { get; }
        float SpanTotalLoadLimit { get; }
        float SpanTotalLoadLOverRatio { get; }
        float CantLiveLoadLOverRatio { get; }
        float CantTotalLoadLOverRatio { get; }
        ISolidDeflectionProperties ContainedDeflections { get; }

        bool UserAltered
        {
            get;
            set;
        }

        void RefreshUserAlteredState(ISolidDeflectionProvider deflectionProvider);
    }

    /// <summary>
    /// Exposes bearing-stress settings both as a plain on/off flag and as a
    /// BearingStressMaterialType choice, alongside separate stress values for each bearing kind and
    /// two flags for secondary loading on joists and trusses.
    /// </summary>
    public interface IBearingStressProvider
    {
        EngineeringInterfaces.DesignStandard DesignStandard { get; }
        bool BearingStressUseMaterial { get; }
        BearingStressMaterialType BearingStressUseMaterialEnum { get; }
        float BearingStressBeamSCL { get; }
        float BearingStressBeamDimension { get; }
        float BearingStressBeamUDM { get; }
        float BearingStressOther { get; }
        float BearingStressPlate { get; }
        float BearingStressSolidWallPocket { get; }
        float BearingStressVerticalMember { get; }
        bool ConsiderBeamSecondaryLoadingJoist { get; }
        bool ConsiderBeamSecondaryLoadingTruss { get; }
    }

    /// <summary>
    /// The full set of values a selected building code supplies: default dead and live loads per
    /// roof, floor, attic and wall plane, the material behind each plane, and deflection ratios and
    /// limits grouped by member kind (the FJ, FB, Header and Roof prefixes).
    /// </summary>
    public interface IBuildingCode
    {
        BuildingCodeType Code { get; }
        BuildingCodeFamily CodeFamily { get; }
        string Name { get; }
        string Description { get; }
        float RoofTopChordLiveLoad { get; }
        float RoofBottomChordLiveLoad { get; }
        float RoofTopChordDeadLoad { get; }
        float RoofBottomChordDeadLoad { get; }
        float RoofMassDeadLoad { get; }
        Engineering.Loading.MaterialLoadingProperties RoofPlaneMaterial { get; }
        Engineering.Loading.MaterialLoadingProperties RoofOverhangMaterial { get; }
        Engineering.Loading.MaterialLoadingProperties CeilingPlaneMaterial { get; }
        MaterialTypeFilter FloorCeilingMaterialType { get; }
        Engineering.Loading.MaterialLoadingProperties FloorCeilingPlaneMaterial { get; }
        float FloorCeilingPlaneMaterialDeadLoad { get; }
        Engineering.Loading.MaterialLoadingProperties GablePlaneMaterial { get; }
        float FloorTopChordDeadLoad { get; }
        Engineering.Loading.LoadingCategoryProperties FloorLiveLoadCategory { get; }
        /// <summary>
        /// Unlike the fixed FloorLiveLoadCategory, the balcony category is a method taking a span,
        /// so the result can differ from one span to the next.
        /// </summary>
        Engineering.Loading.LoadingCategoryProperties AssociatedBalconyLiveLoadProperty(float span);
        float FloorLiveLoad { get; }
        float FloorConcentratedLiveLoad { get; }
        float FloorBottomChordDeadLoad { get; }
        float FloorMassDeadLoad { get; }
        Engineering.Loading.MaterialLoadingProperties FloorPlaneMaterial { get; }
        Engineering.Loading.MaterialLoadingProperties AtticFloorMaterial { get; }
        float AtticFloorDeadLoad { get; }
        Engineering.Loading.LoadingCategoryProperties AtticFloorLiveLoadCategory { get; }
        float AtticFloorConcentratedLiveLoad { get; }
        float AtticFloorLiveLoad { get; }
        MaterialTypeFilter WallMaterialType { get; }
        Engineering.Loading.MaterialLoadingProperties WallMaterial { get; }
        float WallDeadLoad { get; }
        MaterialTypeFilter AtticCeilingMaterialType { get; }
        Engineering.Loading.MaterialLoadingProperties AtticCeilingMaterial { get; }
        float AtticCeilingDeadLoad { get; }
        MaterialTypeFilter AtticWallMaterialType { get; }
        Engineering.Loading.MaterialLoadingProperties AtticWallMaterial { get; }
        float AtticWallDeadLoad { get; }
        float FJLiveDeflectionRatio { get; }
        float FJLiveDeflectionLimit { get; }
        float FJTotalDeflectionRatio { get; }
        float FJTotalDeflectionLimit { get; }
        float FJLiveCantileverDeflectionRatio { get; }
        float FJTotalCantileverDeflectionRatio { get; }
        float FJDefinitionContinuousSpanCVCCalculation { get; }
        /// <summary>
        /// Only the FJ and FB groups expose an allowable cantilever deflection; the Header and Roof
        /// groups stop at cantilever ratios.
        /// </summary>
        float FJAllowableCantileverDeflection { get; }
        float FJMaximumVibrationLimit { get; }
        VibrationSpanOptions FJVibrationSpanOptions { get; }
        CVCCalculationMethod FJCVCCalculationMethod { get; }
        float FBLiveDeflectionRatio { get; }
        float FBLiveDeflectionLimit { get; }
        float FBTotalDeflectionRatio { get; }
        float FBTotalDeflectionLimit { get; }
        float FBLiveCantileverDeflectionRatio { get; }
        float FBTotalCantileverDeflectionRatio { get; }
        float FBAllowableCantileverDeflection { get; }
        float HeaderLiveDeflectionRatio { get; }
        float HeaderLiveDeflectionLimit { get; }
        float HeaderTotalDeflectionRatio { get; }
        float HeaderTotalDeflectionLimit { get; }
        float HeaderLiveCantileverDeflectionRatio { get; }
        float HeaderTotalCantileverDeflectionRatio { get; }
        float RoofLiveDeflectionRatio { get; }
        float RoofLiveDeflectionLimit { get; }
        float RoofTotalDeflectionRatio { get; }
        float RoofTotalDeflectionLimit { get; }
        float RoofLiveCantileverDeflectionRatio { get; }
        float RoofTotalCantileverDeflectionRatio { get; }
        LoadingStandardProperties LoadingStandardProperties { get; }
        bool ConsiderSeismic { get; }
        /// <summary>
        /// Both results are out parameters that are always set, so the caller has to read them
        /// after a job is loaded: one reports whether settings changed, the other whether the job
        /// must be invalidated.
        /// </summary>
        void CleanUpAfterJobLoad(out bool dataUpdated, out bool jobInvalidationRequired);
    }

    /// <summary>
    /// Adds the lateral-loading checks. Seismic and wind bracing requirements each come as three
    /// methods, one for each storey case (roof only, roof and one floor, roof and two floors), and
    /// all six share the same signature.
    /// </summary>
    public interface IBuildingCodeWithLateralLoading : IBuildingCode
    {
        bool ValidSettingsForStructureChecks { get; }
        bool IgnoreSeismicChecks { get; }
        float AllowedSpacingBetweenLines { get; }
        bool ShouldCheckForBracingVariations { get; }
        bool CheckAmountOfBracingProvidedAlongBraceLine { get; }
        float WindSpeed { get; }
        /// <summary>
        /// Results come back through out parameters, the required bracing and its factor, for the
        /// named bracing method; failedCheck reports failure, so read it together with the other
        /// two values.
        /// </summary>
        void RequiredSeismicBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
        void RequiredSeismicBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
        void RequiredSeismicBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
        DisplayProperties.DirectionalEnums ExposureCategories { get; }
        /// <summary>
        /// The three flags select the same storey cases as the bracing methods, and failed reports
        /// whether a modifier could be found for the combination passed in.
        /// </summary>
        float StoneMasonryVeneerModifier(out bool failed, bool roofOnly, bool roofAndFloor, bool roofAndTwoFloor);
        float WorstPlaneDeadLoad { get; }
        void RequiredWindBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
        void RequiredWindBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
        void RequiredWindBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck);
    }

    public interface IExposesBuildingCodeRanges
    {
        /// <summary>
        /// Returns the same BuildingCodeSettingRanges type as ISolidDeflectionProvider.InputRanges,
        /// so one object can serve both.
        /// </summary>
        BuildingCodeSettingRanges Ranges { get; }
    }

    /// <summary>
    /// One factor per load kind (dead, live, roof live, snow, wind and seismic), for codes that
    /// scale capacity by load duration.
    /// </summary>
    public interface ILoadDurationFactorProvider
    {
        float LoadDurationFactorDead { get; }
        float LoadDurationFactorLive { get; }
        float LoadDurationFactorRoofLive { get; }
        float LoadDurationFactorSnow { get; }
        float LoadDurationFactorWind { get; }
        float LoadDurationFactorSeismic { get; }
    }

    /// <summary>
    /// The only interface here with writable members throughout, and the only one to use double
    /// rather than float; its three dimensions set the size of the moving roof load.
    /// </summary>
    public interface IRoofMovingLoad
    {
        bool ConsiderRoofTrussMovingLoad { get; set; }
        bool ConsiderRoofBeamMovingLoad { get; set; }
        double MovingLoadRoof { get; set; }
        double MovingLoadLengthRoof { get; set; }
        double MovingLoadWidthRoof { get; set; }
    }

    /// <summary>
    /// Wraps a set of deflection properties for display; ContainedProperties is the route back to
    /// the plain properties that comparison and copying work on.
    /// </summary>
    public interface ISolidDeflectionDisplayProperties
    {
        ISolidDeflectionProperties ContainedProperties { get; }
    }

    public interface ISolidDeflectionProperties
    {
        ISolidDeflectionProperties GetCopy();
        /// <summary>
        /// Two overloads allow a comparison against plain properties or directly against a display
        /// wrapper, without unwrapping it first.
        /// </summary>
        bool DeflectionsMatch(ISolidDeflectionProperties p);
        bool DeflectionsMatch(ISolidDeflectionDisplayProperties p);
    }

    public interface ISolidDeflectionProvider
    {
        /// <summary>
        /// CreateSolidDeflectionProperties builds properties for a SolidForDeflection, and
        /// CreateDisplaySolidDeflectionProperties wraps given properties for that same solid for
        /// display; InputRanges supplies the permitted bounds for those inputs.
        /// </summary>
        ISolidDeflectionDisplayProperties CreateDisplaySolidDeflectionProperties(SolidForDeflection s, ISolidDeflectionProperties props);
        ISolidDeflectionProperties CreateSolidDeflectionProperties(SolidForDeflection s);
        BuildingCodeSettingRanges InputRanges { get; }
    }

    /// <summary>
    /// Byte-backed, so values must stay within 0 to 255. Several members share one display string:
    /// AS2002 and NZS2002 both use StrAS44241445, and the four NBCC residential years share one
    /// name, as do the commercial ones. A displayed label therefore cannot be mapped back to a
    /// single value.
    /// </summary>
    public enum LoadingStandardType : byte
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Null)]
        Null = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.ASCE702_Name)]
        ASCE702 = 1,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.ASCE705_Name)]
        ASCE705 = 2,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrAS44241445)]
        AS2002 = 3,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrAS44241445)]
        NZS2002 = 4,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCResidential_Name)]
        NBCCResidential2005 = 5,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCCommercial_Name)]
        NBCCCommercial2005 = 6,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCFarm_Name)]
        NBCCFarm = 7,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCResidential_Name)]
        NBCCResidential2010 = 8,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCCommercial_Name)]
        NBCCCommercial2010 = 9,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.ASCE710_Name)]
        ASCE710 = 10,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCResidential_Name)]
        NBCCResidential2015 = 11,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCCommercial_Name)]
        NBCCCommercial2015 = 12,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.ASCE716_Name)]
        ASCE716 = 13,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.HUD_Name)]
        HUD = 14,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCResidential_Name)]
        NBCCResidential2020 = 15,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.NBCCCommercial_Name)]
        NBCCCommercial2020 = 16,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrASCE722)]
        ASCE722 = 17,
        // Read by the North American building codes (part 226) under these names.
        C1,
        /// <summary>
        /// Counting on from ASCE722 = 17, C1 is 18, ASCE7 is 19 and NBCC_NA_Canada_LRFD is 29; CRIB
        /// comes after it at 30, since the comment between them does not affect numbering.
        /// </summary>
        ASCE7,
        FBC2026Properties,
        HFP,
        HFPRSA,
        CA_NBCC95,
        NBCCResidential2025,
        NBCCCommercial2025,
        NBCC_NA_2020_ASD,
        NBCC_NA_2020_LRFD,
        NBCC_NA_Canada_ASD,
        NBCC_NA_Canada_LRFD,
        // Read by the North American building codes (part 226) under these names.
        CRIB,
    }

    /// <summary>
    /// None is 4, not 0, so a default-initialized MaterialTypeFilter holds Battens rather than
    /// None.
    /// </summary>
    public enum MaterialTypeFilter
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_MaterialTypeFilter_Battens)]
        Battens = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_MaterialTypeFilter_Decking)]
        Decking = 1,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_MaterialTypeFilter_Suspended)]
        Suspended = 2,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_MaterialTypeFilter_Clipped)]
        Clipped = 3,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_MaterialTypeFilter_None)]
        None = 4
    }

    /// <summary>
    /// Explicit values do not match the counts in the names: Four is 0 and Eight is 1, and the
    /// appended One and Two become 2 and 3. Casting a member to int does not give a number of wind
    /// directions.
    /// </summary>
    public enum NumberOfWindDirections
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Four)]
        Four = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.Eight)]
        Eight = 1,
        // Read by the North American building codes (part 226) under these names.
        One,
        Two,
    }

    /// <summary>
    /// Numbering starts at 1, so X1 through X4 equal their multipliers, and a zero-initialized
    /// field holds no named member.
    /// </summary>
    public enum SolarConnectionPerpendicularSpacings
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrX1)]
        X1 = 1,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrX2)]
        X2 = 2,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrX3)]
        X3 = 3,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.StrX4)]
        X4 = 4
    }

    /// <summary>
    /// Yes is 0, so a default-initialized SolarConsiderationOptions means Yes.
    /// </summary>
    public enum SolarConsiderationOptions
    {
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.YES)]
        Yes = 0,
        [DisplayProperties.LocDisplayName(BuildingCodeStrings.No)]
        No = 1
    }
}
