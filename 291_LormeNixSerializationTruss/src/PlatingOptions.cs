/*
 * Holds a flat set of plating settings, each stored as a nullable value, so any one of them can be
 * present or absent regardless of the others. The class has no methods and does no work itself: it
 * has only auto-properties and two constructors. An instance can be created empty and filled
 * through the public setters, or filled in one call through the positional constructor. That
 * constructor copies each argument into the property of the same name, in declaration order.
 * Nothing validates, clamps or derives a value, instances stay mutable, and they are compared by
 * reference.
 */
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Sealed, so no subclass can add state. Equals and GetHashCode are not overridden, so two
    /// instances holding identical settings are still unequal under == and Equals, and a hash set
    /// or dictionary keyed on them treats each instance separately. Every setter is public, so any
    /// code holding a reference can change a setting after construction, and callers that share one
    /// instance see each other's changes.
    /// </summary>
    public sealed class PlatingOptions
    {
        /// <summary>
        /// Every property from here down is declared nullable or as a string, so a setting that was
        /// never assigned reads as null rather than as zero or false. Code that reads these must
        /// handle null, for example with GetValueOrDefault or a null check, before using the value
        /// in arithmetic or a condition.
        /// </summary>
        public System.Guid? ConsiderListID { get; set; }
        /// <summary>
        /// MinPlateRatioX and MinPlateRatioY share a type and sit next to each other in the
        /// constructor's parameter list. Swapping them in a positional call therefore compiles and
        /// silently stores each value in the other; the same holds for StepSizeX and StepSizeY
        /// further down.
        /// </summary>
        public float? MinPlateRatioX { get; set; }
        public float? MinPlateRatioY { get; set; }
        /// <summary>
        /// GripFactor, TensionFactor and ShearFactor are three adjacent float? values. Nothing here
        /// ties them together or limits their range, so each is kept exactly as assigned, including
        /// zero, negative values or NaN.
        /// </summary>
        public float? GripFactor { get; set; }
        public float? TensionFactor { get; set; }
        public float? ShearFactor { get; set; }
        public float? DistanceOnSliders { get; set; }
        public float? GripFactorForGreenLumber { get; set; }
        public float? LeftHeelFactor { get; set; }
        public float? RightHeelFactor { get; set; }
        public float ? NetSectionCoverage { get; set; }
        public bool? AsymmetricPlating { get; set; }
        public float? EndDistance { get; set; }
        public float? EdgeDistance { get; set; }
        public float? PlatingTolerance { get; set; }
        public bool? BlockedSpliceTension { get; set; }
        /// <summary>
        /// Declared as a plain int? with no named values in this class, so any integer, negative
        /// ones included, is accepted and stored. Which number selects what is left to the code
        /// that reads the property.
        /// </summary>
        public int? BlockSplicingOptions { get; set; }
        public float? MinHandlingForce { get; set; }
        public float? MinBiteForWebs { get; set; }
        public float? MaxUncoveredPart { get; set; }
        public float? SliderFactor { get; set; }
        public float? MinBiteWebsParallelToChord { get; set; }
        public float? MaxSizeOfDennyTriangle { get; set; }
        public float? MinBiteIntoWeb { get; set; }
        public float? MaxUncoveredLenAtPeak { get; set; }
        public float? MaxUncoveredLenAtHeel { get; set; }
        public bool? OrientPlates { get; set; }
        public int? OverhangPlating { get; set; }
        public float? MaxPlateLengthAtHeel { get; set; }
        public float? AddOneWedgePlateLength { get; set; }
        public float? AddTwoWedgePlateLength { get; set; }
        public bool? IncludeNonStockPlates { get; set; }
        public float? LenBetweenTopAndBottomChord { get; set; }
        public float? DistanceBetweenBlockTiePlates { get; set; }
        public bool? PlateInventoryOnly { get; set; }
        public bool? PlateUseOpenAreas { get; set; }
        public bool? PlumbPlateForSymmetricPeak { get; set; }
        public bool? SplitPlateBeforeGauge { get; set; }
        public int? ConvertForcesB4Reduction { get; set; }
        public bool? AsymmetricB4Gauge { get; set; }
        public float? AreaSavedB4NonCentredPlate { get; set; }
        public bool? OptimisePlateTolLoss { get; set; }
        public float? MaxPartOfHeelAllowedToUnplated { get; set; }
        public bool? OverlappingPlates { get; set; }
        public float? LoadToGrainStep { get; set; }
        public float? LoadToPlateStep { get; set; }
        public int? SpanRangesForMinPlates { get; set; }
        public int? ChordSizeRangesForMinPlates { get; set; }
        public float? MinBotChordLenOverBearing { get; set; }
        public float? MinTopChordLenOverBearing { get; set; }
        public bool? PlateForHandling { get; set; }
        public int? ReduceShearLines { get; set; }
        public float? MinBearingCoverage { get; set; }
        public float? MinConnectionCoverage { get; set; }
        public float? MinSpanForLargeTruss { get; set; }
        public float? MinHanForceForLargeTrusses { get; set; }
        public bool? TensionCheckToGrain { get; set; }
        public float? CheckLimitOnShearArea { get; set; }
        public bool? MarkupPlateCost { get; set; }
        public float? TensionStepAngle { get; set; }
        public float? ShearStepAngle { get; set; }
        /// <summary>
        /// This property and the others typed after their own setting types below
        /// (PlateTrussSymmetric, NonStructMemberOptions, UseTPlates, GripFactorType, UseAPlates,
        /// EndGrainReinforcementType, PersistedPropertiesFlags) are plain auto-properties, so no
        /// check is made on the value assigned.
        /// </summary>
        public PerimViolations? PerimeterViolations { get; set; }
        public float? MaxStackChordSpacing { get; set; }
        public float? StackedChordIntertiaFactor { get; set; }
        public PlateTrussSymmetric ?  PlateSymmetric { get; set; }
        public float? AmsGripFactor { get; set; }
        public float? SqCutWebsTensionFactor { get; set; }
        public float? SqCutWebsCompressionFactor { get; set; }
        public float? MinPlateSizeTolerance { get; set; }
        public float? MaxStackPlateFlat { get; set; }
        public float? MaxStackPlateEdge { get; set; }
        public float? MaxStackPlateCant { get; set; }
        public int? DefaultPlateType { get; set; }
        public bool? PlateOverstressed { get; set; }
        public float? MinPosiStrutForce { get; set; }
        public float? MaxWidthVertArea { get; set; }
        public bool? ApplyMinBite { get; set; }
        public NonStructMemberOptions? NonStructuralMemberOptions { get; set; }
        public float? TiePlateRibbonBlock { get; set; }
        public int? NumDefaultPlateLabel { get; set; }
        public bool? SplitJoint { get; set; }
        public float? MinDistPlateTruss { get; set; }
        public bool? ShearPlateGirderHeels { get; set; }
        public bool? SplitPlate { get; set; }
        public bool? UseBiggerPlate { get; set; }
        public float? StepSizeX { get; set; }
        public float? StepSizeY { get; set; }
        public bool? MinBiteForConcentratedLoads { get; set; }
        public bool? PerpMemberReduction { get; set; }
        public bool? GrossAreaMethod { get; set; }
        public bool? BearingPlateCheck { get; set; }
        public bool? PlasticMetalCheck { get; set; }
        public float? MaxPlateExtension { get; set; }
        public float? TimePerJoint { get; set; }
        public float? EccentricJointMoment { get; set; }
        public float? MomentAreaFactor { get; set; }
        public float? MomentAreaMemberFactor { get; set; }
        public float? MomentAreaPerpFactor { get; set; }
        public bool? MetalShearCheck { get; set; }
        public UseTPlates? UseOfTPlates { get; set; }
        public float? MinTPlateCoverage { get; set; }
        public bool? AntiSplitPlates { get; set; }
        public bool? StackPlateBearings { get; set; }
        public bool? JointCentersPlateLocations { get; set; }
        public bool? PlateToleranceHeelJoint { get; set; }
        public float? PlateToleranceHeelPlate { get; set; }
        public bool? ExcludeSpanFactor { get; set; }
        public float? TurbOWebFactor { get; set; }
        public bool? DoNotPlateCorner { get; set; }
        public float? GripReductionAddtlFactor { get; set; }
        public float? TensionReductionAddtlFactor { get; set; }
        public float? ShearReductionAddtlFactor { get; set; }
        public float? MinSpanHandlingForce { get; set; }
        /// <summary>
        /// Settings with a year in their names come in separate groups with different casing:
        /// Tpi2002 here, TPI2007 and TPI2014 below. C# names are case-sensitive, so code that
        /// refers to these properties must use each spelling exactly as declared.
        /// </summary>
        public float? Tpi2002Tolerance { get; set; }
        public int? Tpi2002MomentEquations { get; set; }
        public float? FireRetardentGreenLumber { get; set; }
        public float? FireRetardentDryLumber { get; set; }
        public float? GripFactorPreservativeLumber { get; set; }
        public float? PreservativeIncisedLumber { get; set; }
        public float? QualityControlFactor { get; set; }
        public float? FlatPlateQualityControlFactor { get; set; }
        public float? IncrementQualityControlFactor { get; set; }
        public int? AddHingeShearPlate { get; set; }
        public bool? CenterHinglePlate { get; set; }
        public float? OffsetHingePlate { get; set; }
        public float? UserJSI { get; set; }
        public bool ? PrintRequiredTeethOnPPM { get; set; }
        public int? MinimumPlateSizeTrussType { get; set; }
        public float? MinimumPlateSizeWidth { get; set; }
        public float? MinimumPlateSizeLength { get; set; }
        public float? QrFactor { get; set; }
        public bool? JackRabbiT { get; set; }
        public float? JackRabbitPlateWidth { get; set; }
        public float? JackRabbitMinPlateLength { get; set; }
        public float? JackRabbitMaxPlateLength { get; set; }
        public float? JackRabbitMaxJackSpan { get; set; }
        public bool ? RetainIgnoredPlate { get; set; }
        public float ? UserJSIMetal { get; set; }
        public bool ? UseHigherTensionValues { get; set; }
        public float ? PerpMemberRedFactor { get; set; }
        public bool ? TPI2007UseCompFactor { get; set; }
        public int ? TPI2007MomentEquations { get; set; }
        public int ? InsetHeelPlates { get; set; }
        public float? InsetPlateRes { get; set; }
        public float? InsetPlateCom { get; set; }
        public float? InsetPlateAg { get; set; }
        public float? InsetPlateEss { get; set; }
        public bool? AvoidFacePlate { get; set; }
        public bool? UseSimplifiedMomentCheck { get; set; }
        /// <summary>
        /// The chord and web grip settings share the GripFactorType type. A positional call can
        /// therefore swap them without a compile error.
        /// </summary>
        public GripFactorType? GripFactorForChords { get; set; }
        public GripFactorType? GripFactorForWebs { get; set; }
        public bool? SeatPlate { get; set; }
        public float? MinCrossSectionForWebs { get; set; }
        public UseAPlates? UseOfAPlates { get; set; }
        public bool? UnblockedDiaphramJoints { get; set; }
        public bool? UseSinglePassRollerPress { get; set; }
        public bool? UseLowerNBCPlateValues { get; set; }
        public float? PerpMemberRedFactorTPI2014 { get; set; }
        public bool? TPI2014UseCompFactor { get; set; }
        public float? MinThresholdForHangerFlushPlate { get; set; }
        public bool? ApplyShallowHeelsReinforcement { get; set; }
        public EndGrainReinforcementType? ApplyEndGrainReinforcement { get; set; }
        public float? ReinforcementPlateHeight { get; set; }
        public float? EndVerticalLengthThreshold { get; set; }
        public float? EndVerticalPlateCoverage { get; set; }
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        /// <summary>
        /// SettingName is the only string property. It defaults to null after the parameterless
        /// constructor and is stored without trimming or any length check.
        /// </summary>
        public string SettingName { get; set; }
        /// <summary>
        /// Like the other bool? switches, Unique has three states: true, false, and null when never
        /// set. A check written as Unique == true treats null the same as false.
        /// </summary>
        public bool? Unique { get; set; }


        /// <summary>
        /// Leaves all 168 properties null. Object-initializer syntax depends on it: new
        /// PlatingOptions { GripFactor = 0.8f } runs this constructor and then sets GripFactor
        /// alone, leaving the other 167 properties null.
        /// </summary>
        public PlatingOptions()
        {

        }

        /// <summary>
        /// Takes one parameter per property, in the order the properties are declared, and assigns
        /// each argument unchanged. No parameter has a default value, so a positional call must
        /// supply all 168 arguments. Passing null for an argument gives the same result as never
        /// setting that property. If a property is added to the class, it is not set here unless a
        /// matching parameter and assignment are added as well; otherwise it stays null after this
        /// constructor runs.
        /// </summary>
        public PlatingOptions(System.Guid? considerListID, float? minPlateRatioX, float? minPlateRatioY, float? gripFactor, float? tensionFactor, float? shearFactor, float? distanceOnSliders, float? gripFactorForGreenLumber, float? leftHeelFactor, float? rightHeelFactor, float? netSectionCoverage, bool? asymmetricPlating, float? endDistance, float? edgeDistance, float? platingTolerance, bool? blockedSpliceTension, int? blockSplicingOptions, float? minHandlingForce, float? minBiteForWebs, float? maxUncoveredPart, float? sliderFactor, float? minBiteWebsParallelToChord, float? maxSizeOfDennyTriangle, float? minBiteIntoWeb, float? maxUncoveredLenAtPeak, float? maxUncoveredLenAtHeel, bool? orientPlates, int? overhangPlating, float? maxPlateLengthAtHeel, float? addOneWedgePlateLength, float? addTwoWedgePlateLength, bool? includeNonStockPlates, float? lenBetweenTopAndBottomChord, float? distanceBetweenBlockTiePlates, bool? plateInventoryOnly, bool? plateUseOpenAreas, bool? plumbPlateForSymmetricPeak, bool? splitPlateBeforeGauge, int? convertForcesB4Reduction, bool? asymmetricB4Gauge, float? areaSavedB4NonCentredPlate, bool? optimisePlateTolLoss, float? maxPartOfHeelAllowedToUnplated, bool? overlappingPlates, float? loadToGrainStep, float? loadToPlateStep, int? spanRangesForMinPlates, int? chordSizeRangesForMinPlates, float? minBotChordLenOverBearing, float? minTopChordLenOverBearing, bool? plateForHandling, int? reduceShearLines, float? minBearingCoverage, float? minConnectionCoverage, float? minSpanForLargeTruss, float? minHanForceForLargeTrusses, bool? tensionCheckToGrain, float? checkLimitOnShearArea, bool? markupPlateCost, float? tensionStepAngle, float? shearStepAngle, PerimViolations? perimeterViolations, float? maxStackChordSpacing, float? stackedChordIntertiaFactor, PlateTrussSymmetric? plateSymmetric, float? amsGripFactor, float? sqCutWebsTensionFactor, float? sqCutWebsCompressionFactor, float? minPlateSizeTolerance, float? maxStackPlateFlat, float? maxStackPlateEdge, float? maxStackPlateCant, int? defaultPlateType, bool? plateOverstressed, float? minPosiStrutForce, float? maxWidthVertArea, bool? applyMinBite, NonStructMemberOptions? nonStructuralMemberOptions, float? tiePlateRibbonBlock, int? numDefaultPlateLabel, bool? splitJoint, float? minDistPlateTruss, bool? shearPlateGirderHeels, bool? splitPlate, bool? useBiggerPlate, float? stepSizeX, float? stepSizeY, bool? minBiteForConcentratedLoads, bool? perpMemberReduction, bool? grossAreaMethod, bool? bearingPlateCheck, bool? plasticMetalCheck, float? maxPlateExtension, float? timePerJoint, float? eccentricJointMoment, float? momentAreaFactor, float? momentAreaMemberFactor, float? momentAreaPerpFactor, bool? metalShearCheck, UseTPlates? useOfTPlates, float? minTPlateCoverage, bool? antiSplitPlates, bool? stackPlateBearings, bool? jointCentersPlateLocations, bool? plateToleranceHeelJoint, float? plateToleranceHeelPlate, bool? excludeSpanFactor, float? turbOWebFactor, bool? doNotPlateCorner, float? gripReductionAddtlFactor, float? tensionReductionAddtlFactor, float? shearReductionAddtlFactor, float? minSpanHandlingForce, float? tpi2002Tolerance, int? tpi2002MomentEquations, float? fireRetardentGreenLumber, float? fireRetardentDryLumber, float? gripFactorPreservativeLumber, float? preservativeIncisedLumber, float? qualityControlFactor, float? flatPlateQualityControlFactor, float? incrementQualityControlFactor, int? addHingeShearPlate, bool? centerHinglePlate, float? offsetHingePlate, float? userJSI, bool? printRequiredTeethOnPPM, int? minimumPlateSizeTrussType, float? minimumPlateSizeWidth, float? minimumPlateSizeLength, float? qrFactor, bool? jackRabbiT, float? jackRabbitPlateWidth, float? jackRabbitMinPlateLength, float? jackRabbitMaxPlateLength, float? jackRabbitMaxJackSpan, bool? retainIgnoredPlate, float? userJSIMetal, bool? useHigherTensionValues, float? perpMemberRedFactor, bool? tPI2007UseCompFactor, int? tPI2007MomentEquations, int? insetHeelPlates, float? insetPlateRes, float? insetPlateCom, float? insetPlateAg, float? insetPlateEss, bool? avoidFacePlate, bool? useSimplifiedMomentCheck, GripFactorType? gripFactorForChords, GripFactorType? gripFactorForWebs, bool? seatPlate, float? minCrossSectionForWebs, UseAPlates? useOfAPlates, bool? unblockedDiaphramJoints, bool? useSinglePassRollerPress, bool? useLowerNBCPlateValues, float? perpMemberRedFactorTPI2014, bool? tPI2014UseCompFactor, float? minThresholdForHangerFlushPlate, bool? applyShallowHeelsReinforcement, EndGrainReinforcementType? applyEndGrainReinforcement, float? reinforcementPlateHeight, float? endVerticalLengthThreshold, float? endVerticalPlateCoverage, PersistedPropertiesFlags? settingFlags, string settingName, bool? unique)
        {
            // The assignments run in declaration order, and none of them reads another property,
            // so their order does not affect the result. No argument is checked, so NaN, infinity
            // or negative floats are stored as given.
            ConsiderListID = considerListID;
            MinPlateRatioX = minPlateRatioX;
            MinPlateRatioY = minPlateRatioY;
            GripFactor = gripFactor;
            TensionFactor = tensionFactor;
            ShearFactor = shearFactor;
            DistanceOnSliders = distanceOnSliders;
            GripFactorForGreenLumber = gripFactorForGreenLumber;
            LeftHeelFactor = leftHeelFactor;
            RightHeelFactor = rightHeelFactor;
            NetSectionCoverage = netSectionCoverage;
            AsymmetricPlating = asymmetricPlating;
            EndDistance = endDistance;
            EdgeDistance = edgeDistance;
            PlatingTolerance = platingTolerance;
            BlockedSpliceTension = blockedSpliceTension;
            BlockSplicingOptions = blockSplicingOptions;
            MinHandlingForce = minHandlingForce;
            MinBiteForWebs = minBiteForWebs;
            MaxUncoveredPart = maxUncoveredPart;
            SliderFactor = sliderFactor;
            MinBiteWebsParallelToChord = minBiteWebsParallelToChord;
            // Each float? argument in this run goes straight into its property, with no conversion
            // of units or rounding.
            MaxSizeOfDennyTriangle = maxSizeOfDennyTriangle;
            MinBiteIntoWeb = minBiteIntoWeb;
            MaxUncoveredLenAtPeak = maxUncoveredLenAtPeak;
            MaxUncoveredLenAtHeel = maxUncoveredLenAtHeel;
            OrientPlates = orientPlates;
            OverhangPlating = overhangPlating;
            MaxPlateLengthAtHeel = maxPlateLengthAtHeel;
            AddOneWedgePlateLength = addOneWedgePlateLength;
            AddTwoWedgePlateLength = addTwoWedgePlateLength;
            IncludeNonStockPlates = includeNonStockPlates;
            LenBetweenTopAndBottomChord = lenBetweenTopAndBottomChord;
            DistanceBetweenBlockTiePlates = distanceBetweenBlockTiePlates;
            PlateInventoryOnly = plateInventoryOnly;
            PlateUseOpenAreas = plateUseOpenAreas;
            PlumbPlateForSymmetricPeak = plumbPlateForSymmetricPeak;
            SplitPlateBeforeGauge = splitPlateBeforeGauge;
            // Integer selector arguments such as this one are copied as they are, so any integer
            // passed in is what later readers of the property see.
            ConvertForcesB4Reduction = convertForcesB4Reduction;
            AsymmetricB4Gauge = asymmetricB4Gauge;
            AreaSavedB4NonCentredPlate = areaSavedB4NonCentredPlate;
            OptimisePlateTolLoss = optimisePlateTolLoss;
            MaxPartOfHeelAllowedToUnplated = maxPartOfHeelAllowedToUnplated;
            OverlappingPlates = overlappingPlates;
            LoadToGrainStep = loadToGrainStep;
            LoadToPlateStep = loadToPlateStep;
            SpanRangesForMinPlates = spanRangesForMinPlates;
            ChordSizeRangesForMinPlates = chordSizeRangesForMinPlates;
            MinBotChordLenOverBearing = minBotChordLenOverBearing;
            MinTopChordLenOverBearing = minTopChordLenOverBearing;
            PlateForHandling = plateForHandling;
            ReduceShearLines = reduceShearLines;
            MinBearingCoverage = minBearingCoverage;
            MinConnectionCoverage = minConnectionCoverage;
            MinSpanForLargeTruss = minSpanForLargeTruss;
            MinHanForceForLargeTrusses = minHanForceForLargeTrusses;
            TensionCheckToGrain = tensionCheckToGrain;
            CheckLimitOnShearArea = checkLimitOnShearArea;
            MarkupPlateCost = markupPlateCost;
            TensionStepAngle = tensionStepAngle;
            ShearStepAngle = shearStepAngle;
            // Here the parameter and property are named perimeterViolations and
            // PerimeterViolations, while the type is PerimViolations. A named-argument call must
            // use the parameter name, not the type name; the same applies to
            // nonStructuralMemberOptions, useOfTPlates and useOfAPlates below.
            PerimeterViolations = perimeterViolations;
            MaxStackChordSpacing = maxStackChordSpacing;
            StackedChordIntertiaFactor = stackedChordIntertiaFactor;
            PlateSymmetric = plateSymmetric;
            AmsGripFactor = amsGripFactor;
            SqCutWebsTensionFactor = sqCutWebsTensionFactor;
            SqCutWebsCompressionFactor = sqCutWebsCompressionFactor;
            MinPlateSizeTolerance = minPlateSizeTolerance;
            MaxStackPlateFlat = maxStackPlateFlat;
            MaxStackPlateEdge = maxStackPlateEdge;
            MaxStackPlateCant = maxStackPlateCant;
            DefaultPlateType = defaultPlateType;
            PlateOverstressed = plateOverstressed;
            MinPosiStrutForce = minPosiStrutForce;
            MaxWidthVertArea = maxWidthVertArea;
            ApplyMinBite = applyMinBite;
            NonStructuralMemberOptions = nonStructuralMemberOptions;
            TiePlateRibbonBlock = tiePlateRibbonBlock;
            NumDefaultPlateLabel = numDefaultPlateLabel;
            SplitJoint = splitJoint;
            MinDistPlateTruss = minDistPlateTruss;
            ShearPlateGirderHeels = shearPlateGirderHeels;
            SplitPlate = splitPlate;
            UseBiggerPlate = useBiggerPlate;
            StepSizeX = stepSizeX;
            StepSizeY = stepSizeY;
            MinBiteForConcentratedLoads = minBiteForConcentratedLoads;
            PerpMemberReduction = perpMemberReduction;
            GrossAreaMethod = grossAreaMethod;
            BearingPlateCheck = bearingPlateCheck;
            PlasticMetalCheck = plasticMetalCheck;
            MaxPlateExtension = maxPlateExtension;
            TimePerJoint = timePerJoint;
            EccentricJointMoment = eccentricJointMoment;
            MomentAreaFactor = momentAreaFactor;
            MomentAreaMemberFactor = momentAreaMemberFactor;
            MomentAreaPerpFactor = momentAreaPerpFactor;
            MetalShearCheck = metalShearCheck;
            UseOfTPlates = useOfTPlates;
            MinTPlateCoverage = minTPlateCoverage;
            AntiSplitPlates = antiSplitPlates;
            StackPlateBearings = stackPlateBearings;
            JointCentersPlateLocations = jointCentersPlateLocations;
            PlateToleranceHeelJoint = plateToleranceHeelJoint;
            PlateToleranceHeelPlate = plateToleranceHeelPlate;
            ExcludeSpanFactor = excludeSpanFactor;
            TurbOWebFactor = turbOWebFactor;
            DoNotPlateCorner = doNotPlateCorner;
            GripReductionAddtlFactor = gripReductionAddtlFactor;
            TensionReductionAddtlFactor = tensionReductionAddtlFactor;
            ShearReductionAddtlFactor = shearReductionAddtlFactor;
            MinSpanHandlingForce = minSpanHandlingForce;
            // The parameter names follow each property's casing: tpi2002Tolerance here, but
            // tPI2007UseCompFactor and tPI2014UseCompFactor later. A named-argument call must
            // match those exact spellings or it will not compile.
            Tpi2002Tolerance = tpi2002Tolerance;
            Tpi2002MomentEquations = tpi2002MomentEquations;
            FireRetardentGreenLumber = fireRetardentGreenLumber;
            FireRetardentDryLumber = fireRetardentDryLumber;
            GripFactorPreservativeLumber = gripFactorPreservativeLumber;
            PreservativeIncisedLumber = preservativeIncisedLumber;
            QualityControlFactor = qualityControlFactor;
            FlatPlateQualityControlFactor = flatPlateQualityControlFactor;
            IncrementQualityControlFactor = incrementQualityControlFactor;
            AddHingeShearPlate = addHingeShearPlate;
            CenterHinglePlate = centerHinglePlate;
            OffsetHingePlate = offsetHingePlate;
            UserJSI = userJSI;
            PrintRequiredTeethOnPPM = printRequiredTeethOnPPM;
            MinimumPlateSizeTrussType = minimumPlateSizeTrussType;
            MinimumPlateSizeWidth = minimumPlateSizeWidth;
            MinimumPlateSizeLength = minimumPlateSizeLength;
            QrFactor = qrFactor;
            // A named-argument call must use the exact parameter name jackRabbiT for this switch,
            // while the related width, length and span parameters are spelled jackRabbit.
            JackRabbiT = jackRabbiT;
            JackRabbitPlateWidth = jackRabbitPlateWidth;
            JackRabbitMinPlateLength = jackRabbitMinPlateLength;
            JackRabbitMaxPlateLength = jackRabbitMaxPlateLength;
            JackRabbitMaxJackSpan = jackRabbitMaxJackSpan;
            RetainIgnoredPlate = retainIgnoredPlate;
            UserJSIMetal = userJSIMetal;
            UseHigherTensionValues = useHigherTensionValues;
            PerpMemberRedFactor = perpMemberRedFactor;
            TPI2007UseCompFactor = tPI2007UseCompFactor;
            TPI2007MomentEquations = tPI2007MomentEquations;
            InsetHeelPlates = insetHeelPlates;
            InsetPlateRes = insetPlateRes;
            InsetPlateCom = insetPlateCom;
            InsetPlateAg = insetPlateAg;
            InsetPlateEss = insetPlateEss;
            AvoidFacePlate = avoidFacePlate;
            UseSimplifiedMomentCheck = useSimplifiedMomentCheck;
            // Both grip arguments have the same type and sit side by side in the parameter list.
            // Only their position decides which one goes to chords and which one goes to webs.
            GripFactorForChords = gripFactorForChords;
            GripFactorForWebs = gripFactorForWebs;
            SeatPlate = seatPlate;
            MinCrossSectionForWebs = minCrossSectionForWebs;
            UseOfAPlates = useOfAPlates;
            UnblockedDiaphramJoints = unblockedDiaphramJoints;
            UseSinglePassRollerPress = useSinglePassRollerPress;
            UseLowerNBCPlateValues = useLowerNBCPlateValues;
            PerpMemberRedFactorTPI2014 = perpMemberRedFactorTPI2014;
            TPI2014UseCompFactor = tPI2014UseCompFactor;
            MinThresholdForHangerFlushPlate = minThresholdForHangerFlushPlate;
            ApplyShallowHeelsReinforcement = applyShallowHeelsReinforcement;
            ApplyEndGrainReinforcement = applyEndGrainReinforcement;
            ReinforcementPlateHeight = reinforcementPlateHeight;
            EndVerticalLengthThreshold = endVerticalLengthThreshold;
            EndVerticalPlateCoverage = endVerticalPlateCoverage;
            // The last three arguments fill the three properties that end the declaration list.
            // settingName is the only reference-typed parameter, so null passed there stays a null
            // string rather than an empty Nullable value.
            SettingFlags = settingFlags;
            SettingName = settingName;
            Unique = unique;
        }
    }
}
