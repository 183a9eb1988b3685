/*
 * Carries a large set of truss design values as public nullable properties and has no behaviour of
 * its own. An instance is filled in one of two ways: the parameterless constructor followed by
 * property setters, or the positional constructor, which copies each argument into its matching
 * property with no checking, defaulting or conversion. Grouped settings such as
 * GeneralPreferences, BracingOptions, BearingOptions and RepairOptions are held as their own
 * types, so a full design record is a tree of objects. Nullable value types let null mean "not
 * given", which stays distinct from zero or false.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Sealed, so no derived class can add members or change how these properties behave.
    /// </summary>
    public sealed class DesignInfo
    {
        /// <summary>
        /// Leaves every nullable property, the List and the array at null, for code that fills
        /// properties one by one afterwards.
        /// </summary>
        public DesignInfo()
        {

        }
        /// <summary>
        /// Arguments reach their properties only by position, and long runs of neighbouring
        /// parameters share a type (bool? and float?). Two swapped arguments therefore compile and
        /// silently land in each other's properties; named arguments at the call site avoid this. A
        /// property added to the class is not set here unless a matching parameter and assignment
        /// are added too, so callers of this constructor would leave it null.
        /// </summary>
        public DesignInfo(GeneralPreferences generalPreferences, int? size, bool? memberFixity, bool? designStrength, bool? recutAtSizeChange, bool? recompStiffAtGradeChange, bool? designShear, FixityToken fixityBraceToken, float? maxCsi, float? maxSsi, float? maxBearingStressIndex, float? eiChange, bool? addVerticalWebRefLinesOnly, int? failCategory, int? failType, List<int> partNumbersInTruss, bool? tryAllTimberSizesForDeflection, Guid? nailingChoiceID, BracingOptions bracingOptions, BearingOptions bearingOptions, ProfessionalOptions professionalOptions, AnalysisType? designMethodUsed, HeelDesignMoment? heelDesignMomentSelected, bool? includeShearDeflection, bool? includeFirstOrderP_DeltaEffects, bool? includeJointDisplacementEffects, float? convergenceTolerance, int? numberOfLoadSteps, float? overloadFactor, int? maxIterations, CODE_INTERPRETATION? codeInterpretation, float? creepFactorUsed, bool? systemEffectsActive, bool? useTestedTrussTables, bool? nsMaredLumber, int? serviceClass, bool? noBucklingAtJoints, int? settingsLevel, bool? cycleLeftHeelSolution, bool? cycleRightHeelSolution, bool? bearingsAreSPForBetter, bool? reinforceTrimEndsAllowed, GussetRepairOptions gussetRepairOptions, RepairOptions repairOptions, float? atticFloorDeflnLimit, float? atticFloorDeflnLimitWind, float? reactionCheckMaxDiff, float? topChordLiveLoadSub, bool? reactionCheckFlag, bool? selfweightCheckFlag, float? selfweightPerUnitLength, float? selfWeighTotalDeadPerUnitLength, float? minSliderLength, float? minSliderPct, float? fDADOToMemberInsideTruss, float? fDADOToPlateOutsideTruss, float? fDEVELOPForce, float? fCOMBINEPoints, int? numOfQCPolyPoints, float? fDetailFloorTrussMaxPanel, float? fDetailRoofTrussMaxPanel, bool? bDetailFloorTrussMaxPanelWarning, bool? bDetailRoofTrussMaxPanelWarning, float? maxEffWidthTensionSplice, int? tpi2007PinJointMomChkForFlat, int? ufpRippedLumberBF, float[,] fAllowableBows, float? brgPlateComprPerpGrainIncrease, int? girderHeelTenPerpGrainBiteIncrease, int? alternateShearBuckling, float? heelPPMomentSawn, float? heelPPMomentSCL, bool? relaxHingeGapLimits, bool? overrideFlatRoofPart9Factor, float? flatRoofPart9Factor, float? endGrainBrgMaxReactionWithoutShearPlate, FixityModel analogFixityInfo, bool? deflectionComposite, bool? pinnedSplicesAtJoints, bool? checkOverhangExtension, float? posiTempE, float? posiTempArea, float? posiTempIxx, bool? currentTrussIsTested, bool? approvedConstruction, bool? discardLoadingFromLayout, bool? addVerticalWebs, float? girderVerticalMemberMinimumDepth, float? girderVerticalMaxWebAngle, float? girderVerticalMemberMovableTolerance, int? girderVerticalWebsOrientation, float? girderVerticalWebsSlendernessRatio, bool? usePlyReduction, bool? allowDifferentThicknessTimber, bool? designAsPortik, bool? useBearingSpanLimits, bool? modifyWideBearingsForShearChecks, float? ufpMaxAltSpacingWindSpeed, float? ufpMaxAltSpacingWindSpeedASCE_710, int? highlightMixedWidthMaterials, bool? retainAnalysisLumber, bool? retainAnalysisPlates, bool? usePre2019AxialShearCombinationRules, bool? needsReview)
        {
            // Each assignment copies one argument unchanged. For the List and the array only the
            // reference is stored, so the caller and this object share the same instance.
            GeneralPreferences = generalPreferences;
            Size = size;
            MemberFixity = memberFixity;
            DesignStrength = designStrength;
            RecutAtSizeChange = recutAtSizeChange;
            RecompStiffAtGradeChange = recompStiffAtGradeChange;
            DesignShear = designShear;
            FixityBraceToken = fixityBraceToken;
            MaxCsi = maxCsi;
            MaxSsi = maxSsi;
            MaxBearingStressIndex = maxBearingStressIndex;
            EiChange = eiChange;
            AddVerticalWebRefLinesOnly = addVerticalWebRefLinesOnly;
            FailCategory = failCategory;
            FailType = failType;
            // Stores the caller's list itself, so adding to or clearing that list later changes
            // what PartNumbersInTruss returns.
            PartNumbersInTruss = partNumbersInTruss;
            TryAllTimberSizesForDeflection = tryAllTimberSizesForDeflection;
            NailingChoiceID = nailingChoiceID;
            BracingOptions = bracingOptions;
            BearingOptions = bearingOptions;
            ProfessionalOptions = professionalOptions;
            DesignMethodUsed = designMethodUsed;
            HeelDesignMomentSelected = heelDesignMomentSelected;
            IncludeShearDeflection = includeShearDeflection;
            IncludeFirstOrderP_DeltaEffects = includeFirstOrderP_DeltaEffects;
            IncludeJointDisplacementEffects = includeJointDisplacementEffects;
            ConvergenceTolerance = convergenceTolerance;
            NumberOfLoadSteps = numberOfLoadSteps;
            OverloadFactor = overloadFactor;
            MaxIterations = maxIterations;
            CodeInterpretation = codeInterpretation;
            CreepFactorUsed = creepFactorUsed;
            SystemEffectsActive = systemEffectsActive;
            UseTestedTrussTables = useTestedTrussTables;
            NsMaredLumber = nsMaredLumber;
            ServiceClass = serviceClass;
            NoBucklingAtJoints = noBucklingAtJoints;
            SettingsLevel = settingsLevel;
            CycleLeftHeelSolution = cycleLeftHeelSolution;
            CycleRightHeelSolution = cycleRightHeelSolution;
            BearingsAreSPForBetter = bearingsAreSPForBetter;
            ReinforceTrimEndsAllowed = reinforceTrimEndsAllowed;
            GussetRepairOptions = gussetRepairOptions;
            RepairOptions = repairOptions;
            AtticFloorDeflnLimit = atticFloorDeflnLimit;
            AtticFloorDeflnLimitWind = atticFloorDeflnLimitWind;
            ReactionCheckMaxDiff = reactionCheckMaxDiff;
            TopChordLiveLoadSub = topChordLiveLoadSub;
            ReactionCheckFlag = reactionCheckFlag;
            SelfweightCheckFlag = selfweightCheckFlag;
            SelfweightPerUnitLength = selfweightPerUnitLength;
            SelfWeighTotalDeadPerUnitLength = selfWeighTotalDeadPerUnitLength;
            MinSliderLength = minSliderLength;
            MinSliderPct = minSliderPct;
            FDADOToMemberInsideTruss = fDADOToMemberInsideTruss;
            FDADOToPlateOutsideTruss = fDADOToPlateOutsideTruss;
            FDEVELOPForce = fDEVELOPForce;
            FCOMBINEPoints = fCOMBINEPoints;
            NumOfQCPolyPoints = numOfQCPolyPoints;
            FDetailFloorTrussMaxPanel = fDetailFloorTrussMaxPanel;
            FDetailRoofTrussMaxPanel = fDetailRoofTrussMaxPanel;
            BDetailFloorTrussMaxPanelWarning = bDetailFloorTrussMaxPanelWarning;
            BDetailRoofTrussMaxPanelWarning = bDetailRoofTrussMaxPanelWarning;
            // Three parameters differ from their properties by more than the first letter's case:
            // maxEffWidthTensionSplice and MAXEffWidthTensionSplice, tpi2007PinJointMomChkForFlat
            // and TPI2007PinJointMomChkForFlat, and the two ufpMaxAlt pairs. Any code that pairs
            // constructor parameters with properties by name must therefore compare
            // case-insensitively.
            MAXEffWidthTensionSplice = maxEffWidthTensionSplice;
            TPI2007PinJointMomChkForFlat = tpi2007PinJointMomChkForFlat;
            UfpRippedLumberBF = ufpRippedLumberBF;
            // The two-dimensional array is kept as passed and its bounds are never checked.
            // Readers get its sizes from GetLength(0) and GetLength(1), not from any fixed shape.
            FAllowableBows = fAllowableBows;
            BrgPlateComprPerpGrainIncrease = brgPlateComprPerpGrainIncrease;
            GirderHeelTenPerpGrainBiteIncrease = girderHeelTenPerpGrainBiteIncrease;
            AlternateShearBuckling = alternateShearBuckling;
            HeelPPMomentSawn = heelPPMomentSawn;
            HeelPPMomentSCL = heelPPMomentSCL;
            RelaxHingeGapLimits = relaxHingeGapLimits;
            OverrideFlatRoofPart9Factor = overrideFlatRoofPart9Factor;
            FlatRoofPart9Factor = flatRoofPart9Factor;
            EndGrainBrgMaxReactionWithoutShearPlate = endGrainBrgMaxReactionWithoutShearPlate;
            AnalogFixityInfo = analogFixityInfo;
            DeflectionComposite = deflectionComposite;
            PinnedSplicesAtJoints = pinnedSplicesAtJoints;
            CheckOverhangExtension = checkOverhangExtension;
            PosiTempE = posiTempE;
            PosiTempArea = posiTempArea;
            PosiTempIxx = posiTempIxx;
            CurrentTrussIsTested = currentTrussIsTested;
            ApprovedConstruction = approvedConstruction;
            DiscardLoadingFromLayout = discardLoadingFromLayout;
            AddVerticalWebs = addVerticalWebs;
            GirderVerticalMemberMinimumDepth = girderVerticalMemberMinimumDepth;
            GirderVerticalMaxWebAngle = girderVerticalMaxWebAngle;
            GirderVerticalMemberMovableTolerance = girderVerticalMemberMovableTolerance;
            GirderVerticalWebsOrientation = girderVerticalWebsOrientation;
            GirderVerticalWebsSlendernessRatio = girderVerticalWebsSlendernessRatio;
            UsePlyReduction = usePlyReduction;
            AllowDifferentThicknessTimber = allowDifferentThicknessTimber;
            DesignAsPortik = designAsPortik;
            UseBearingSpanLimits = useBearingSpanLimits;
            ModifyWideBearingsForShearChecks = modifyWideBearingsForShearChecks;
            UFPMaxAltSpacingWindSpeed = ufpMaxAltSpacingWindSpeed;
            UFPMaxAltSpacingWindSpeedASCE_710 = ufpMaxAltSpacingWindSpeedASCE_710;
            HighlightMixedWidthMaterials = highlightMixedWidthMaterials;
            RetainAnalysisLumber = retainAnalysisLumber;
            RetainAnalysisPlates = retainAnalysisPlates;
            UsePre2019AxialShearCombinationRules = usePre2019AxialShearCombinationRules;
            // After this last assignment every property holds its argument, null arguments
            // included; nothing is filled in on the caller's behalf.
            NeedsReview = needsReview;
        }

        /// <summary>
        /// Every property has a public getter and setter, so any holder of the object can change
        /// any value at any time. Nothing in the class keeps related-looking values consistent with
        /// one another.
        /// </summary>
        public GeneralPreferences GeneralPreferences { get; set; }
        public int? Size { get; set; }
        public bool? MemberFixity { get; set; }
        public bool? DesignStrength { get; set; }
        public bool? RecutAtSizeChange { get; set; }
        public bool? RecompStiffAtGradeChange { get; set; }
        public bool? DesignShear { get; set; }
        public FixityToken FixityBraceToken { get; set; }
        /// <summary>
        /// The float? limits carry no range rules. Reading MaxCsi, MaxSsi or MaxBearingStressIndex
        /// returns whatever was set, including null, a negative number or NaN.
        /// </summary>
        public float? MaxCsi { get; set; }
        public float? MaxSsi { get; set; }
        public float? MaxBearingStressIndex { get; set; }
        public float? EiChange { get; set; }
        public bool? AddVerticalWebRefLinesOnly { get; set; }
        public int? FailCategory { get; set; }
        public int? FailType { get; set; }
        /// <summary>
        /// Null unless set, because the parameterless constructor creates no list. Check for null
        /// before reading Count or iterating.
        /// </summary>
        public List<int> PartNumbersInTruss { get; set; }
        public bool? TryAllTimberSizesForDeflection { get; set; }
        /// <summary>
        /// A null NailingChoiceID is a different value from Guid.Empty. Code that looks for "no
        /// choice" must test for both if it treats them alike.
        /// </summary>
        public Guid? NailingChoiceID { get; set; }
        public BracingOptions BracingOptions { get; set; }
        public BearingOptions BearingOptions { get; set; }
        public ProfessionalOptions ProfessionalOptions { get; set; }
        public AnalysisType? DesignMethodUsed { get; set; }
        public HeelDesignMoment? HeelDesignMomentSelected { get; set; }
        public bool? IncludeShearDeflection { get; set; }
        public bool? IncludeFirstOrderP_DeltaEffects { get; set; }
        public bool? IncludeJointDisplacementEffects { get; set; }
        /// <summary>
        /// ConvergenceTolerance, NumberOfLoadSteps, OverloadFactor and MaxIterations are only
        /// stored here. Zero or negative values are not rejected, so any loop bounded by them must
        /// guard itself.
        /// </summary>
        public float? ConvergenceTolerance { get; set; }
        public int? NumberOfLoadSteps { get; set; }
        public float? OverloadFactor { get; set; }
        public int? MaxIterations { get; set; }
        public CODE_INTERPRETATION? CodeInterpretation { get; set; }
        public float? CreepFactorUsed { get; set; }
        public bool? SystemEffectsActive { get; set; }
        public bool? UseTestedTrussTables { get; set; }
        public bool? NsMaredLumber { get; set; }
        public int? ServiceClass { get; set; }
        public bool? NoBucklingAtJoints { get; set; }
        public int? SettingsLevel { get; set; }
        public bool? CycleLeftHeelSolution { get; set; }
        public bool? CycleRightHeelSolution { get; set; }
        public bool? BearingsAreSPForBetter { get; set; }
        public bool? ReinforceTrimEndsAllowed { get; set; }
        public GussetRepairOptions GussetRepairOptions { get; set; }
        public RepairOptions RepairOptions { get; set; }
        public float? AtticFloorDeflnLimit { get; set; }
        public float? AtticFloorDeflnLimitWind { get; set; }
        public float? ReactionCheckMaxDiff { get; set; }
        public float? TopChordLiveLoadSub { get; set; }
        /// <summary>
        /// ReactionCheckFlag and SelfweightCheckFlag have three states: true, false, and null for
        /// "not given". A plain if on .Value throws when the flag is null.
        /// </summary>
        public bool? ReactionCheckFlag { get; set; }
        public bool? SelfweightCheckFlag { get; set; }
        public float? SelfweightPerUnitLength { get; set; }
        public float? SelfWeighTotalDeadPerUnitLength { get; set; }
        public float? MinSliderLength { get; set; }
        public float? MinSliderPct { get; set; }
        public float? FDADOToMemberInsideTruss { get; set; }
        public float? FDADOToPlateOutsideTruss { get; set; }
        public float? FDEVELOPForce { get; set; }
        public float? FCOMBINEPoints { get; set; }
        public int? NumOfQCPolyPoints { get; set; }
        public float? FDetailFloorTrussMaxPanel { get; set; }
        public float? FDetailRoofTrussMaxPanel { get; set; }
        public bool? BDetailFloorTrussMaxPanelWarning { get; set; }
        public bool? BDetailRoofTrussMaxPanelWarning { get; set; }
        public float? MAXEffWidthTensionSplice { get; set; }
        public int? TPI2007PinJointMomChkForFlat { get; set; }
        public int? UfpRippedLumberBF { get; set; }
        /// <summary>
        /// A rectangular float array rather than a jagged one, so every row has the same length,
        /// and the whole property may be null.
        /// </summary>
        public float[,] FAllowableBows { get; set; }
        public float? BrgPlateComprPerpGrainIncrease { get; set; }
        public int? GirderHeelTenPerpGrainBiteIncrease { get; set; }
        public int? AlternateShearBuckling { get; set; }
        public float? HeelPPMomentSawn { get; set; }
        public float? HeelPPMomentSCL { get; set; }
        public bool? RelaxHingeGapLimits { get; set; }
        /// <summary>
        /// OverrideFlatRoofPart9Factor and FlatRoofPart9Factor are independent. Setting one neither
        /// changes nor requires the other.
        /// </summary>
        public bool? OverrideFlatRoofPart9Factor { get; set; }
        public float? FlatRoofPart9Factor { get; set; }
        public float? EndGrainBrgMaxReactionWithoutShearPlate { get; set; }
        public FixityModel AnalogFixityInfo { get; set; }
        public bool? DeflectionComposite { get; set; }
        public bool? PinnedSplicesAtJoints { get; set; }
        public bool? CheckOverhangExtension { get; set; }
        public float? PosiTempE { get; set; }
        public float? PosiTempArea { get; set; }
        public float? PosiTempIxx { get; set; }
        public bool? CurrentTrussIsTested { get; set; }
        public bool? ApprovedConstruction { get; set; }
        public bool? DiscardLoadingFromLayout { get; set; }
        public bool? AddVerticalWebs { get; set; }
        public float? GirderVerticalMemberMinimumDepth { get; set; }
        public float? GirderVerticalMaxWebAngle { get; set; }
        public float? GirderVerticalMemberMovableTolerance { get; set; }
        public int? GirderVerticalWebsOrientation { get; set; }
        public float? GirderVerticalWebsSlendernessRatio { get; set; }
        public bool? UsePlyReduction { get; set; }
        public bool? AllowDifferentThicknessTimber { get; set; }
        public bool? DesignAsPortik { get; set; }
        public bool? UseBearingSpanLimits { get; set; }
        public bool? ModifyWideBearingsForShearChecks { get; set; }
        public float? UFPMaxAltSpacingWindSpeed { get; set; }
        public float? UFPMaxAltSpacingWindSpeedASCE_710 { get; set; }
        /// <summary>
        /// HighlightMixedWidthMaterials is an int?, not a bool?, so values other than 0 and 1 can
        /// be stored and come back unchanged.
        /// </summary>
        public int? HighlightMixedWidthMaterials { get; set; }
        public bool? RetainAnalysisLumber { get; set; }
        public bool? RetainAnalysisPlates { get; set; }
        public bool? UsePre2019AxialShearCombinationRules { get; set; }
        /// <summary>
        /// NeedsReview is stored like any other property; nothing in this class works it out from
        /// the other values.
        /// </summary>
        public bool? NeedsReview { get; set; }
    }
}
