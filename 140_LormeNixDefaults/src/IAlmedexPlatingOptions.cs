/*
 * Declares the option enums for heel, connector, chord end fixity, perimeter and symmetry choices,
 * and AlmedexPlatingOptions, a flat holder of plate-design settings that implements
 * IPlatingOptions. Both constructors first call Initialize, which sets every setting to 0, false
 * or an enum's zero member. The serialization constructor then has SerializationHelper.SetFields
 * fill the fields from a SerializationInfo, and GetObjectData passes the object to
 * SerializationHelper.GetFieldData. The settings are plain get/set pairs with no checks. The
 * ConsiderList setter keeps the consider list and its Guid in step, and only the list object is
 * marked [NonSerialized].
 */
using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Members carry explicit numbers, so a stored or cast int keeps its meaning only while those
    /// numbers stay fixed; CT_GEOMETRY, at 0, is what default(ChangeHeelType) gives.
    /// </summary>
    [Serializable]
    public enum ChangeHeelType
    {
        CT_GEOMETRY = 0,
        CT_PLATE_INCR = 1,
        CT_PLATE_ADD = 2,
        CT_DESIGN_RQST = 3,
        CT_MDSM_SLIDER = 4
    }

	/// <summary>
	/// Numbers start at 6101, not 0, so default(DetailedHeelType) is 0 and names no member; Default
	/// is an ordinary member at 6101, not the type's default value.
	/// </summary>
	[Serializable]
	public enum DetailedHeelType 
	{ 
		Default = 6101,
		Wedge = 6102,
		TopMember = 6103,
		BottomMember = 6104,
		TopWeb = 6105,
		BottomWeb = 6106,
		EndWeb = 6107,
		EndOnly = 6108,
		/// <summary>
		/// EndColumn below has no explicit number, so it takes the next value, 6110.
		/// </summary>
		VerticalWeb = 6109,
		// Read by the truss defaults (part 276) under these names.
		EndColumn,
	}

	/// <summary>
	/// These numbers overlap DetailedHeelType's: Shortest is 6109 like VerticalWeb, and Top is 6110
	/// like EndColumn, so casting through int between the two enums maps one member onto the other.
	/// default(DefaultHeelType) is 0, which none of these names.
	/// </summary>
	[Serializable]
	public enum DefaultHeelType
	{
		Shortest = 6109,
		Top = 6110,
		Bottom = 6111
	}
    	
    /// <summary>
    /// SolveBoth is 0, so a HeelSolveOption field left at its default reads as SolveBoth, not
    /// SolveNone.
    /// </summary>
    [Serializable]
    public enum HeelSolveOption
    {
        SolveBoth = 0,
        SolveLeft = 1,
        SolveRight = 2,
        SolveNone = 3,
    } 
    
    // Connector types
    [Serializable]
    public enum ConnectorType
    {
        /// <summary>
        /// NONE is 0, so an unset ConnectorType field reads as NONE.
        /// </summary>
        NONE = 0,
        NAIL = 1,
        SCREW = 2,
        BOLT = 3 
    }

    // Heel type
    [Serializable]
    public enum HeelType
    { 
        /// <summary>
        /// HT_UNKNOWN is -1, below HT_NONE, so default(HeelType) and any zeroed field read as
        /// HT_NONE rather than HT_UNKNOWN; a heel type that has not been worked out must be set to
        /// HT_UNKNOWN explicitly for that to show.
        /// </summary>
        HT_UNKNOWN = -1,
        HT_NONE = 0,
        HT_WEDGE_MEMBER = 1,
        HT_RNFRMBR_MEMBER = 2,
        HT_RNFRWEB_MEMBER = 3,
        HT_END_VERT_WEB = 4,
        HT_INADEQUATE = 5,
        HT_ORIGPLTSZNF = 6,
        HT_RAFTER_CUT_END = 7,
        HT_VERT_WEB = 8	
    }
    
    /// <summary>
    /// The numbers run from 0 to 5 with no gaps; CEF_PIN_ALL_PITCH_BREAKS, at 0, is what an unset
    /// ChordEndFixities field holds.
    /// </summary>
    [Serializable]
    public enum ChordEndFixities
    {
        CEF_PIN_ALL_PITCH_BREAKS = 0,
        CEF_FIX_HEELS = 1,
        CEF_FIX_ALL_PITCH_BREAKS = 2,
        CEF_FIX_ALL_PANELS = 3,
        CEF_SEMIRIGID_PITCH_BREAKS_WITH_FIXED_HEELS = 4,
        CEF_SEMIRIGID_PITCH_BREAKS_INCLUDING_HEELS = 5
    }
    
    /// <summary>
    /// NotAllowed, at 0, is also what AlmedexPlatingOptions.Initialize puts in perimeterViolations.
    /// </summary>
    [Serializable]
    public enum PerimViolations
    {
        NotAllowed = 0,
        UseJointTypeSettings = 1,
        DisregardJointTypeSettings = 2,
        TryEachOrientationSettingFirst = 3
    }
    
    /// <summary>
    /// None, at 0, is what Initialize puts in plateSymmetric; the other members run from 1 to 4.
    /// </summary>
    [Serializable]
    public enum PlateTrussSymmetric
    {
        None = 0,
        TrussSymmetric = 1,
        ExcludeOverhangsExtensions = 2,
        IgnoreSplices = 3,
        IgnoreSplicesOverhangsExtensions = 4
    }
    
    /// <summary>
    /// CI_LIBERAL is 0, so an unset CodeInterpretation reads as CI_LIBERAL, not CI_CONSERVATIVE.
    /// </summary>
    [Serializable]
    public enum CodeInterpretation
    {
        CI_LIBERAL = 0,
        CI_MODERATE = 1,
        CI_CONSERVATIVE = 2
    }
    
    /// <summary>
    /// PlateStructual is 0 and is what Initialize puts in nonStructuralMemberOptions.
    /// </summary>
    [Serializable]
    public enum NonStructMemberOptions
    {
        PlateStructual = 0,
        NoPlate = 1,
        PlateSeperately = 2
    }

    /// <summary>
    /// Initialize, Copy and the serialization path each handle only the fields declared in this
    /// class, so a derived class with its own fields needs its own overrides of these virtual
    /// methods to reset, copy or save them.
    /// </summary>
    [Serializable]
    public class AlmedexPlatingOptions : IPlatingOptions, ICloneable, ISerializable
    {
        /// <summary>
        /// The list object is marked [NonSerialized] while the Guid next to it is not; the
        /// ConsiderList setter keeps them in step, with the Guid set to the list's Id or to
        /// Guid.Empty.
        /// </summary>
        [NonSerialized]
        private IConsiderList _considerList;
        /// <summary>
        /// Can hold an Id while the list is null, because Copy and the protected ConsiderListID
        /// setter write it directly and bypass the ConsiderList setter.
        /// </summary>
        private Guid _considerListID;

        /// <summary>
        /// Every setting field from here down is named again in Initialize and in Copy. A new field
        /// needs a line in both, or Initialize leaves it holding its old value and Copy leaves the
        /// target's old value in place.
        /// </summary>
        private float minPlateRatioX;
        private float minPlateRatioY;
        private float gripFactor;
        private float tensionFactor;
        private float shearFactor;
        private float distanceOnSliders;
        private float gripFactorForGreenLumber;
        private float leftHeelFactor;
        private float rightHeelFactor;
        private float netSectionCoverage;
        private bool asymmetricPlating;
        private float endDistance;
        private float edgeDistance;
        private float platingTolerance;
        private bool blockedSpliceTension;
        /// <summary>
        /// blockSplicingOptions, overhangPlating, convertForcesB4Reduction, spanRangesForMinPlates
        /// and similar settings are plain ints with no enum; nothing in this class limits their
        /// range.
        /// </summary>
        private int blockSplicingOptions;
        private float minHandlingForce;
        private float minBiteForWebs;
        private float maxUncoveredPart;
        private float sliderFactor;
        private float minBiteWebsParallelToChord;
        private float maxSizeOfDennyTriangle;
        private float minBiteIntoWeb;
        private float maxUncoveredLenAtPeak;
        private float maxUncoveredLenAtHeel;
        private bool orientPlates;
        private int overhangPlating;
        private float maxPlateLengthAtHeel;
        private float addOneWedgePlateLength;
        private float addTwoWedgePlateLength;
        private bool includeNonStockPlates;
        private float lenBetweenTopAndBottomChord;
        private float distanceBetweenBlockTiePlates;
        private bool plateInventoryOnly;
        private bool plateUseOpenAreas;
        private bool plumbPlateForSymmetricPeak;
        private bool splitPlateBeforeGauge;
        private int convertForcesB4Reduction;
        private bool asymmetricB4Gauge;
        private float areaSavedB4NonCentredPlate;
        private bool optimisePlateTolLoss;
        private float maxPartOfHeelAllowedToUnplated;
        private bool overlappingPlates;
        private float loadToGrainStep;
        private float loadToPlateStep;
        private int spanRangesForMinPlates;
        private int chordSizeRangesForMinPlates;
        private float minBotChordLenOverBearing;
        private float minTopChordLenOverBearing;
        private bool plateForHandling;
        private int reduceShearLines;
        private float minBearingCoverage;
        private float minConnectionCoverage;
        private float minSpanForLargeTruss;
        private float minHanForceForLargeTrusses;
        private bool tensionCheckToGrain;
        private float checkLimitOnShearArea;
        private bool markupPlateCost;
        private float tensionStepAngle;
        private float shearStepAngle;
        /// <summary>
        /// perimeterViolations, plateSymmetric and nonStructuralMemberOptions are the only settings
        /// typed by the enums declared in this file.
        /// </summary>
        private PerimViolations perimeterViolations;
        private float maxStackChordSpacing;
        private float stackedChordIntertiaFactor;
        private PlateTrussSymmetric plateSymmetric;
        private float amsGripFactor;
        private float sqCutWebsTensionFactor;
        private float sqCutWebsCompressionFactor;
        private float minPlateSizeTolerance;
        private float maxStackPlateFlat;
        private float maxStackPlateEdge;
        private float maxStackPlateCant;
        private int defaultPlateType;
        private bool plateOverstressed;
        private float minPosiStrutForce;
        private float maxWidthVertArea;
        private bool applyMinBite;
        private NonStructMemberOptions nonStructuralMemberOptions;
        private float tiePlateRibbonBlock;
        private int numDefaultPlateLabel;
        private bool splitJoint;
        private float minDistPlateTruss;
        private bool shearPlateGirderHeels;
        private bool splitPlate;
        private bool useBiggerPlate;
        private float stepSizeX;
        private float stepSizeY;

        /// <summary>
        /// A new instance holds Initialize's values: ConsiderList null, ConsiderListID Guid.Empty,
        /// every number 0 and every flag false.
        /// </summary>
        public AlmedexPlatingOptions()
        {
            Initialize();
        }

        /// <summary>
        /// Deserialization constructor, reached through the ISerializable pattern; being protected,
        /// a derived class's own deserialization constructor can chain to it.
        /// </summary>
        protected AlmedexPlatingOptions(SerializationInfo info, StreamingContext context)
        {
            // Runs the reset first, so the values SetFields applies from info land on top of the
            // reset state and are not wiped by it afterwards.
            Initialize();
            // Hands this object and the received info to SerializationHelper; the GetObjectData
            // path passes the object to its GetFieldData counterpart.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Virtual, and called from both Initialize and Copy, so an override also changes how those
        /// two handle the list.
        /// </summary>
        public virtual IConsiderList ConsiderList
        {
            get { return _considerList; }
            set
            {
                // A null list clears the Guid as well, so ConsiderListID then reads Guid.Empty.
                if (value == null)
                {
                    _considerList = null;
                    _considerListID = Guid.Empty;
                }
                else
                {
                    // The Id is read once, here. ConsiderListID does not follow any later change
                    // to the list's Id until the setter runs again.
                    _considerList = value;
                    _considerListID = _considerList.Id;
                }
            }
        }

        /// <summary>
        /// Read-only to outside callers, but a derived class can set it without a list object, so
        /// the Id and ConsiderList can disagree.
        /// </summary>
        public Guid ConsiderListID
        {
            get { return _considerListID; }
            protected set { _considerListID = value; }
        }

        /// <summary>
        /// All of the properties from here down wrap one field each. They have no range check and
        /// no change notice, and any value, including a negative number or a float NaN, is stored
        /// as given.
        /// </summary>
        public float MinPlateRatioX { get { return minPlateRatioX; } set { minPlateRatioX = value; } }
        public float MinPlateRatioY { get { return minPlateRatioY; } set { minPlateRatioY = value; } }
        public float GripFactor { get { return gripFactor; } set { gripFactor = value; } }
        public float TensionFactor { get { return tensionFactor; } set { tensionFactor = value; } }
        public float ShearFactor { get { return shearFactor; } set { shearFactor = value; } }
        public float DistanceOnSliders { get { return distanceOnSliders; } set { distanceOnSliders = value; } }
        public float GripFactorForGreenLumber { get { return gripFactorForGreenLumber; } set { gripFactorForGreenLumber = value; } }
        public float LeftHeelFactor { get { return leftHeelFactor; } set { leftHeelFactor = value; } }
        public float RightHeelFactor { get { return rightHeelFactor; } set { rightHeelFactor = value; } }
        public float NetSectionCoverage { get { return netSectionCoverage; } set { netSectionCoverage = value; } }
        public bool AsymmetricPlating { get { return asymmetricPlating; } set { asymmetricPlating = value; } }
        public float EndDistance { get { return endDistance; } set { endDistance = value; } }
        public float EdgeDistance { get { return edgeDistance; } set { edgeDistance = value; } }
        public float PlatingTolerance { get { return platingTolerance; } set { platingTolerance = value; } }
        public bool BlockedSpliceTension { get { return blockedSpliceTension; } set { blockedSpliceTension = value; } }
        public int BlockSplicingOptions { get { return blockSplicingOptions; } set { blockSplicingOptions = value; } }
        public float MinHandlingForce { get { return minHandlingForce; } set { minHandlingForce = value; } }
        public float MinBiteForWebs { get { return minBiteForWebs; } set { minBiteForWebs = value; } }
        public float MaxUncoveredPart { get { return maxUncoveredPart; } set { maxUncoveredPart = value; } }
        public float SliderFactor { get { return sliderFactor; } set { sliderFactor = value; } }
        public float MinBiteWebsParallelToChord { get { return minBiteWebsParallelToChord; } set { minBiteWebsParallelToChord = value; } }
        public float MaxSizeOfDennyTriangle { get { return maxSizeOfDennyTriangle; } set { maxSizeOfDennyTriangle = value; } }
        public float MinBiteIntoWeb { get { return minBiteIntoWeb; } set { minBiteIntoWeb = value; } }
        public float MaxUncoveredLenAtPeak { get { return maxUncoveredLenAtPeak; } set { maxUncoveredLenAtPeak = value; } }
        public float MaxUncoveredLenAtHeel { get { return maxUncoveredLenAtHeel; } set { maxUncoveredLenAtHeel = value; } }
        public bool OrientPlates { get { return orientPlates; } set { orientPlates = value; } }
        public int OverhangPlating { get { return overhangPlating; } set { overhangPlating = value; } }
        public float MaxPlateLengthAtHeel { get { return maxPlateLengthAtHeel; } set { maxPlateLengthAtHeel = value; } }
        public float AddOneWedgePlateLength { get { return addOneWedgePlateLength; } set { addOneWedgePlateLength = value; } }
        public float AddTwoWedgePlateLength { get { return addTwoWedgePlateLength; } set { addTwoWedgePlateLength = value; } }
        public bool IncludeNonStockPlates { get { return includeNonStockPlates; } set { includeNonStockPlates = value; } }
        public float LenBetweenTopAndBottomChord { get { return lenBetweenTopAndBottomChord; } set { lenBetweenTopAndBottomChord = value; } }
        public float DistanceBetweenBlockTiePlates { get { return distanceBetweenBlockTiePlates; } set { distanceBetweenBlockTiePlates = value; } }
        public bool PlateInventoryOnly { get { return plateInventoryOnly; } set { plateInventoryOnly = value; } }
        public bool PlateUseOpenAreas { get { return plateUseOpenAreas; } set { plateUseOpenAreas = value; } }
        public bool PlumbPlateForSymmetricPeak { get { return plumbPlateForSymmetricPeak; } set { plumbPlateForSymmetricPeak = value; } }
        public bool SplitPlateBeforeGauge { get { return splitPlateBeforeGauge; } set { splitPlateBeforeGauge = value; } }
        public int ConvertForcesB4Reduction { get { return convertForcesB4Reduction; } set { convertForcesB4Reduction = value; } }
        public bool AsymmetricB4Gauge { get { return asymmetricB4Gauge; } set { asymmetricB4Gauge = value; } }
        public float AreaSavedB4NonCentredPlate { get { return areaSavedB4NonCentredPlate; } set { areaSavedB4NonCentredPlate = value; } }
        public bool OptimisePlateTolLoss { get { return optimisePlateTolLoss; } set { optimisePlateTolLoss = value; } }
        public float MaxPartOfHeelAllowedToUnplated { get { return maxPartOfHeelAllowedToUnplated; } set { maxPartOfHeelAllowedToUnplated = value; } }
        public bool OverlappingPlates { get { return overlappingPlates; } set { overlappingPlates = value; } }
        public float LoadToGrainStep { get { return loadToGrainStep; } set { loadToGrainStep = value; } }
        public float LoadToPlateStep { get { return loadToPlateStep; } set { loadToPlateStep = value; } }
        public int SpanRangesForMinPlates { get { return spanRangesForMinPlates; } set { spanRangesForMinPlates = value; } }
        public int ChordSizeRangesForMinPlates { get { return chordSizeRangesForMinPlates; } set { chordSizeRangesForMinPlates = value; } }
        public float MinBotChordLenOverBearing { get { return minBotChordLenOverBearing; } set { minBotChordLenOverBearing = value; } }
        public float MinTopChordLenOverBearing { get { return minTopChordLenOverBearing; } set { minTopChordLenOverBearing = value; } }
        public bool PlateForHandling { get { return plateForHandling; } set { plateForHandling = value; } }
        public int ReduceShearLines { get { return reduceShearLines; } set { reduceShearLines = value; } }
        public float MinBearingCoverage { get { return minBearingCoverage; } set { minBearingCoverage = value; } }
        public float MinConnectionCoverage { get { return minConnectionCoverage; } set { minConnectionCoverage = value; } }
        public float MinSpanForLargeTruss { get { return minSpanForLargeTruss; } set { minSpanForLargeTruss = value; } }
        public float MinHanForceForLargeTrusses { get { return minHanForceForLargeTrusses; } set { minHanForceForLargeTrusses = value; } }
        public bool TensionCheckToGrain { get { return tensionCheckToGrain; } set { tensionCheckToGrain = value; } }
        public float CheckLimitOnShearArea { get { return checkLimitOnShearArea; } set { checkLimitOnShearArea = value; } }
        public bool MarkupPlateCost { get { return markupPlateCost; } set { markupPlateCost = value; } }
        public float TensionStepAngle { get { return tensionStepAngle; } set { tensionStepAngle = value; } }
        public float ShearStepAngle { get { return shearStepAngle; } set { shearStepAngle = value; } }
        public PerimViolations PerimeterViolations { get { return perimeterViolations; } set { perimeterViolations = value; } }
        public float MaxStackChordSpacing { get { return maxStackChordSpacing; } set { maxStackChordSpacing = value; } }
        public float StackedChordIntertiaFactor { get { return stackedChordIntertiaFactor; } set { stackedChordIntertiaFactor = value; } }
        public PlateTrussSymmetric PlateSymmetric { get { return plateSymmetric; } set { plateSymmetric = value; } }
        public float AMSGripFactor { get { return amsGripFactor; } set { amsGripFactor = value; } }
        public float SqCutWebsTensionFactor { get { return sqCutWebsTensionFactor; } set { sqCutWebsTensionFactor = value; } }
        public float SqCutWebsCompressionFactor { get { return sqCutWebsCompressionFactor; } set { sqCutWebsCompressionFactor = value; } }
        public float MinPlateSizeTolerance { get { return minPlateSizeTolerance; } set { minPlateSizeTolerance = value; } }
        public float MaxStackPlateFlat { get { return maxStackPlateFlat; } set { maxStackPlateFlat = value; } }
        public float MaxStackPlateEdge { get { return maxStackPlateEdge; } set { maxStackPlateEdge = value; } }
        public float MaxStackPlateCant { get { return maxStackPlateCant; } set { maxStackPlateCant = value; } }
        public int DefaultPlateType { get { return defaultPlateType; } set { defaultPlateType = value; } }
        public bool PlateOverstressed { get { return plateOverstressed; } set { plateOverstressed = value; } }
        public float MinPosiStrutForce { get { return minPosiStrutForce; } set { minPosiStrutForce = value; } }
        public float MaxWidthVertArea { get { return maxWidthVertArea; } set { maxWidthVertArea = value; } }
        public bool ApplyMinBite { get { return applyMinBite; } set { applyMinBite = value; } }
        public NonStructMemberOptions NonStructuralMemberOptions { get { return nonStructuralMemberOptions; } set { nonStructuralMemberOptions = value; } }
        public float TiePlateRibbonBlock { get { return tiePlateRibbonBlock; } set { tiePlateRibbonBlock = value; } }
        public int NumDefaultPlateLabel { get { return numDefaultPlateLabel; } set { numDefaultPlateLabel = value; } }
        public bool SplitJoint { get { return splitJoint; } set { splitJoint = value; } }
        public float MinDistPlateTruss { get { return minDistPlateTruss; } set { minDistPlateTruss = value; } }
        public bool ShearPlateGirderHeels { get { return shearPlateGirderHeels; } set { shearPlateGirderHeels = value; } }
        public bool SplitPlate { get { return splitPlate; } set { splitPlate = value; } }
        public bool UseBiggerPlate { get { return useBiggerPlate; } set { useBiggerPlate = value; } }
        public float StepSizeX { get { return stepSizeX; } set { stepSizeX = value; } }
        public float StepSizeY { get { return stepSizeY; } set { stepSizeY = value; } }

        /// <summary>
        /// Both constructors call this. Because it is virtual, an override runs before a derived
        /// constructor's body. It can also be called later to reset an instance already in use.
        /// </summary>
        public virtual void Initialize()
        {
            // Goes through the ConsiderList setter, which already clears the Guid when given null.
            ConsiderList = null;
            // Clears the Guid directly too, since ConsiderList is virtual and an override of its
            // setter need not clear it.
            _considerListID = Guid.Empty;

            // Each value set here equals its type's default (0, false or the enum's zero member),
            // so a fresh instance reads the same before and after this call; the assignments
            // matter when an existing object is reset.
            minPlateRatioX = 0f;
            minPlateRatioY = 0f;
            gripFactor = 0f;
            tensionFactor = 0f;
            shearFactor = 0f;
            distanceOnSliders = 0f;
            gripFactorForGreenLumber = 0f;
            leftHeelFactor = 0f;
            rightHeelFactor = 0f;
            netSectionCoverage = 0f;
            asymmetricPlating = false;
            endDistance = 0f;
            edgeDistance = 0f;
            platingTolerance = 0f;
            blockedSpliceTension = false;
            blockSplicingOptions = 0;
            minHandlingForce = 0f;
            minBiteForWebs = 0f;
            maxUncoveredPart = 0f;
            sliderFactor = 0f;
            minBiteWebsParallelToChord = 0f;
            maxSizeOfDennyTriangle = 0f;
            minBiteIntoWeb = 0f;
            maxUncoveredLenAtPeak = 0f;
            maxUncoveredLenAtHeel = 0f;
            orientPlates = false;
            overhangPlating = 0;
            maxPlateLengthAtHeel = 0f;
            addOneWedgePlateLength = 0f;
            addTwoWedgePlateLength = 0f;
            includeNonStockPlates = false;
            lenBetweenTopAndBottomChord = 0f;
            distanceBetweenBlockTiePlates = 0f;
            plateInventoryOnly = false;
            plateUseOpenAreas = false;
            plumbPlateForSymmetricPeak = false;
            splitPlateBeforeGauge = false;
            convertForcesB4Reduction = 0;
            asymmetricB4Gauge = false;
            areaSavedB4NonCentredPlate = 0f;
            optimisePlateTolLoss = false;
            maxPartOfHeelAllowedToUnplated = 0f;
            overlappingPlates = false;
            loadToGrainStep = 0f;
            loadToPlateStep = 0f;
            spanRangesForMinPlates = 0;
            chordSizeRangesForMinPlates = 0;
            minBotChordLenOverBearing = 0f;
            minTopChordLenOverBearing = 0f;
            plateForHandling = false;
            reduceShearLines = 0;
            minBearingCoverage = 0f;
            minConnectionCoverage = 0f;
            minSpanForLargeTruss = 0f;
            minHanForceForLargeTrusses = 0f;
            tensionCheckToGrain = false;
            checkLimitOnShearArea = 0f;
            markupPlateCost = false;
            tensionStepAngle = 0f;
            shearStepAngle = 0f;
            // NotAllowed is the zero member of PerimViolations, as PlateTrussSymmetric.None and
            // NonStructMemberOptions.PlateStructual are for theirs.
            perimeterViolations = PerimViolations.NotAllowed;
            maxStackChordSpacing = 0f;
            stackedChordIntertiaFactor = 0f;
            plateSymmetric = PlateTrussSymmetric.None;
            amsGripFactor = 0f;
            sqCutWebsTensionFactor = 0f;
            sqCutWebsCompressionFactor = 0f;
            minPlateSizeTolerance = 0f;
            maxStackPlateFlat = 0f;
            maxStackPlateEdge = 0f;
            maxStackPlateCant = 0f;
            defaultPlateType = 0;
            plateOverstressed = false;
            minPosiStrutForce = 0f;
            maxWidthVertArea = 0f;
            applyMinBite = false;
            nonStructuralMemberOptions = NonStructMemberOptions.PlateStructual;
            tiePlateRibbonBlock = 0f;
            numDefaultPlateLabel = 0;
            splitJoint = false;
            minDistPlateTruss = 0f;
            shearPlateGirderHeels = false;
            splitPlate = false;
            useBiggerPlate = false;
            stepSizeX = 0f;
            stepSizeY = 0f;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy of the object's runtime type, derived fields
        /// included. Value fields are duplicated, but _considerList is copied as a reference, so
        /// the clone and the original share one IConsiderList.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Overwrites this object's settings with those of from, field by field; only the fields
        /// declared in this class are copied.
        /// </summary>
        public virtual void Copy(AlmedexPlatingOptions from)
        {
            // A null source leaves this object unchanged, and copying onto itself is skipped.
            if (from == null || ReferenceEquals(this, from))
                return;

            // Both objects then point at the same IConsiderList. The setter also sets
            // _considerListID from that list's Id, or to Guid.Empty when from has no list.
            ConsiderList = from.ConsiderList;
            // The source's own Guid then overrides whatever the setter derived. Example: from has
            // no list but an ID X set through the protected ConsiderListID setter; the setter call
            // leaves Guid.Empty, and this assignment restores X.
            _considerListID = from._considerListID;

            // The remaining values are read from from's private fields, not its properties, so any
            // property override in a derived source is bypassed.
            minPlateRatioX = from.minPlateRatioX;
            minPlateRatioY = from.minPlateRatioY;
            gripFactor = from.gripFactor;
            tensionFactor = from.tensionFactor;
            shearFactor = from.shearFactor;
            distanceOnSliders = from.distanceOnSliders;
            gripFactorForGreenLumber = from.gripFactorForGreenLumber;
            leftHeelFactor = from.leftHeelFactor;
            rightHeelFactor = from.rightHeelFactor;
            netSectionCoverage = from.netSectionCoverage;
            asymmetricPlating = from.asymmetricPlating;
            endDistance = from.endDistance;
            edgeDistance = from.edgeDistance;
            platingTolerance = from.platingTolerance;
            blockedSpliceTension = from.blockedSpliceTension;
            blockSplicingOptions = from.blockSplicingOptions;
            minHandlingForce = from.minHandlingForce;
            minBiteForWebs = from.minBiteForWebs;
            maxUncoveredPart = from.maxUncoveredPart;
            sliderFactor = from.sliderFactor;
            minBiteWebsParallelToChord = from.minBiteWebsParallelToChord;
            maxSizeOfDennyTriangle = from.maxSizeOfDennyTriangle;
            minBiteIntoWeb = from.minBiteIntoWeb;
            maxUncoveredLenAtPeak = from.maxUncoveredLenAtPeak;
            maxUncoveredLenAtHeel = from.maxUncoveredLenAtHeel;
            orientPlates = from.orientPlates;
            overhangPlating = from.overhangPlating;
            maxPlateLengthAtHeel = from.maxPlateLengthAtHeel;
            addOneWedgePlateLength = from.addOneWedgePlateLength;
            addTwoWedgePlateLength = from.addTwoWedgePlateLength;
            includeNonStockPlates = from.includeNonStockPlates;
            lenBetweenTopAndBottomChord = from.lenBetweenTopAndBottomChord;
            distanceBetweenBlockTiePlates = from.distanceBetweenBlockTiePlates;
            plateInventoryOnly = from.plateInventoryOnly;
            plateUseOpenAreas = from.plateUseOpenAreas;
            plumbPlateForSymmetricPeak = from.plumbPlateForSymmetricPeak;
            splitPlateBeforeGauge = from.splitPlateBeforeGauge;
            convertForcesB4Reduction = from.convertForcesB4Reduction;
            asymmetricB4Gauge = from.asymmetricB4Gauge;
            areaSavedB4NonCentredPlate = from.areaSavedB4NonCentredPlate;
            optimisePlateTolLoss = from.optimisePlateTolLoss;
            maxPartOfHeelAllowedToUnplated = from.maxPartOfHeelAllowedToUnplated;
            overlappingPlates = from.overlappingPlates;
            loadToGrainStep = from.loadToGrainStep;
            loadToPlateStep = from.loadToPlateStep;
            spanRangesForMinPlates = from.spanRangesForMinPlates;
            chordSizeRangesForMinPlates = from.chordSizeRangesForMinPlates;
            minBotChordLenOverBearing = from.minBotChordLenOverBearing;
            minTopChordLenOverBearing = from.minTopChordLenOverBearing;
            plateForHandling = from.plateForHandling;
            reduceShearLines = from.reduceShearLines;
            minBearingCoverage = from.minBearingCoverage;
            minConnectionCoverage = from.minConnectionCoverage;
            minSpanForLargeTruss = from.minSpanForLargeTruss;
            minHanForceForLargeTrusses = from.minHanForceForLargeTrusses;
            tensionCheckToGrain = from.tensionCheckToGrain;
            checkLimitOnShearArea = from.checkLimitOnShearArea;
            markupPlateCost = from.markupPlateCost;
            tensionStepAngle = from.tensionStepAngle;
            shearStepAngle = from.shearStepAngle;
            perimeterViolations = from.perimeterViolations;
            maxStackChordSpacing = from.maxStackChordSpacing;
            stackedChordIntertiaFactor = from.stackedChordIntertiaFactor;
            plateSymmetric = from.plateSymmetric;
            amsGripFactor = from.amsGripFactor;
            sqCutWebsTensionFactor = from.sqCutWebsTensionFactor;
            sqCutWebsCompressionFactor = from.sqCutWebsCompressionFactor;
            minPlateSizeTolerance = from.minPlateSizeTolerance;
            maxStackPlateFlat = from.maxStackPlateFlat;
            maxStackPlateEdge = from.maxStackPlateEdge;
            maxStackPlateCant = from.maxStackPlateCant;
            defaultPlateType = from.defaultPlateType;
            plateOverstressed = from.plateOverstressed;
            minPosiStrutForce = from.minPosiStrutForce;
            maxWidthVertArea = from.maxWidthVertArea;
            applyMinBite = from.applyMinBite;
            nonStructuralMemberOptions = from.nonStructuralMemberOptions;
            tiePlateRibbonBlock = from.tiePlateRibbonBlock;
            numDefaultPlateLabel = from.numDefaultPlateLabel;
            splitJoint = from.splitJoint;
            minDistPlateTruss = from.minDistPlateTruss;
            shearPlateGirderHeels = from.shearPlateGirderHeels;
            splitPlate = from.splitPlate;
            useBiggerPlate = from.useBiggerPlate;
            stepSizeX = from.stepSizeX;
            stepSizeY = from.stepSizeY;
        }

        /// <summary>
        /// Explicit interface implementation through which serialization reaches the object; it
        /// forwards to the protected virtual method, which a derived class can override.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectData(info, context);
        }

        /// <summary>
        /// Passes the whole object to SerializationHelper.GetFieldData to fill info; the protected
        /// constructor passes the received info to SetFields.
        /// </summary>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
