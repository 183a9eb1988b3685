/*
 * Holds the option set for designing one item and moves it through reset, copy and serialization.
 * Initialize gives every option its default and creates the nested option objects. The
 * deserialization constructor runs Initialize before the serialization helper fills fields, so
 * anything missing from the stream keeps its default. OnDeserialization then turns the legacy
 * per-foot self-weight entries into internal units. Clone and Copy both leave the two instances
 * with separate nested objects and bow tables, and GetObjectData stores an empty part-number list
 * as null before the helper writes the fields.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

using LormeNix.Foundation.Units;


namespace LormeNix.Defaults
{
    /// <summary>
    /// specify design options to be used when designing the item
    /// </summary>
    [Serializable]
    public class DesignInfo : AlmedexDesignInfo<GeneralPreferences>, ISerializable
    {
        /// <summary>
        /// Public limits with the same values as the private MAX_DEFLN_LOAD_SETS (38) and
        /// MAX_DEFLN_PARAMS (10) below, so code outside this class can read them.
        /// </summary>
        public const int MaximumDeflectionLoadSets = 38;
        public const int MaximumDeflectionParameters = 10;

        public const int MaximumNumberOfCSIRanges = 5;
        private const int MAX_DEFLN_LOAD_SETS = 38;    // maximum deflection load sets
        /// <summary>
        /// Sets the second dimension of the AllowableBows table that Initialize allocates: 6 rows
        /// by 10 columns, 60 cells in all.
        /// </summary>
        private const int MAX_DEFLN_PARAMS = 10;    // maximum deflection parameters
        private const int MAX_NO_PARTS = 10;

        /// <summary>
        /// Initialize creates this object and Clone replaces it with a clone. Copy copies into the
        /// existing object instead of replacing it, so Copy needs it to be non-null.
        /// </summary>
        private BracingOptions _bracingOptions;
        public BracingOptions BracingOptions
        {
            get { return _bracingOptions; }
            set { _bracingOptions = value; }
        }

        private BearingOptions _bearingOptions;
        public BearingOptions BearingOptions
        {
            get { return _bearingOptions; }
            set { _bearingOptions = value; }
        }

        private ProfessionalOptions _professionalOptions;
        public ProfessionalOptions ProfessionalOptions
        {
            get { return _professionalOptions; }
            set { _professionalOptions = value; }
        }

        /// <summary>
        /// Initialize resets it to 0, and Copy carries it across.
        /// </summary>
        private int _nailingChoiceID;
        public int NailingChoiceID
        {
            get { return _nailingChoiceID; }
            set { _nailingChoiceID = value; }
        }

        /// <summary>
        /// Backs DesignMethodUsed. Initialize resets it to AnalysisType.Truss.
        /// </summary>
        private AnalysisType designMethodUsed;
        private HeelDesignMoment heelDesignMomentSelected;
        private bool includeShearDeflection;
        private bool includeFirstOrderP_DeltaEffects;
        private bool includeJointDisplacementEffects;

        /// <summary>
        /// The four solver settings below (tolerance, load steps, overload factor and iteration
        /// limit) all start at 0 after Initialize.
        /// </summary>
        private float convergenceTolerance;
        private int numberOfLoadSteps;
        private float overloadFactor;
        private int maxIterations;
        /// <summary>
        /// Initialize sets CODE_INTERPRETATION.CI_MODERATE.
        /// </summary>
        private CODE_INTERPRETATION codeInterpretation;
        private float creepFactorUsed;
        private bool systemEffectsActive;
        private bool useTestedTrussTables;
        private bool nsMaredLumber;
        /// <summary>
        /// Initialize sets 0, which its comment there calls wet service.
        /// </summary>
        private int serviceClass;
        /// <summary>
        /// Backs BucklingAtJoints and is separate from _noBucklingAtJoints. Initialize and Copy set
        /// only the other field, so this one changes only through BucklingAtJoints or the
        /// serialization helper, and Copy does not carry it to the target.
        /// </summary>
        private bool noBucklingAtJoints;
        private int settingsLevel;
        private bool cycleLeftHeelSolution;
        private bool cycleRightHeelSolution;
        private bool bearingsAreSPForBetter;
        private bool reinforceTrimEndsAllowed;
        /// <summary>
        /// The setter ignores null, so once Initialize has assigned an instance this reference
        /// stays non-null. Clone and Copy both call methods on it and rely on that.
        /// </summary>
        private GussetRepairOptions gussetRepairOptions;
        /// <summary>
        /// Same null-ignoring setter as gussetRepairOptions, with the same reliance in Clone and
        /// Copy.
        /// </summary>
        private RepairOptions repairOptions;
        private float atticFloorDeflnLimit;



        private float atticFloorDeflnLimitWind;

        /// <summary>
        /// Initialize resets the reaction-check difference to 0 and leaves the check off.
        /// </summary>
        private float reactionCheckMaxDiff;
        private float topChordLiveLoadSub;
        private bool reactionCheckFlag;
        /// <summary>
        /// Initialize does not reset this flag, so a reused instance keeps its last value. Copy
        /// does carry it.
        /// </summary>
        private bool panelLoadingErrorCheckFlag;
        private bool selfweightCheckFlag;
        /// <summary>
        /// Held in internal units. When a stream has a legacy "selfweightPLF" entry,
        /// OnDeserialization overwrites this field with that value converted from pounds per lineal
        /// foot.
        /// </summary>
        private float selfweightPerUnitLength;
        /// <summary>
        /// Same legacy handling as selfweightPerUnitLength, but for the "selfweightTotalDeadPLF"
        /// entry.
        /// </summary>
        private float selfWeighTotalDeadPerUnitLength;

        /// <summary>
        /// Defaults are 18 and 10, and Initialize assigns them twice with the same values.
        /// </summary>
        private float minSliderLength;         // min. length of continuous slider plates
        private float minSliderPct;            // min. pct. of total panel length replaced by continuous slider plates

        /// <summary>
        /// The dado limits and the develop force all start at 12, and the combine distance starts
        /// at 1.
        /// </summary>
        private float fDADOToMemberInsideTruss;  // limiting thickness for dado; for member inside truss
        private float fDADOToPlateOutsideTruss;   // limiting thickness for dado; for plate outside truss
        private float fDEVELOPForce;             // plate to pick up 12 # load
        private float fCOMBINEPoints;           // maximum distance between points that may be combined

        /// <summary>
        /// Initialize sets 16.
        /// </summary>
        private int numOfQCPolyPoints;          // number of polygon sides when displaying curved plates
        /// <summary>
        /// Initialize sets 30 for floor trusses and 60 for roof trusses, with both warnings on.
        /// </summary>
        private float fDetailFloorTrussMaxPanel;         // Maximum panel length of floor trusses in Detail mode
        private float fDetailRoofTrussMaxPanel;          // Maximum panel length of roof Trusses in Detail mode
        private bool bDetailFloorTrussMaxPanelWarning;
        private bool bDetailRoofTrussMaxPanelWarning;

        /// <summary>
        /// Initialize sets 1.0.
        /// </summary>
        private float MAXEffWidthTensionSplice;         // Maximum effective width for a tension splice in a UFP chord.  
        /// <summary>
        /// Holds one of the codes listed in Initialize: 0, 1 or 2.
        /// </summary>
        private int tPI2007PinJointMomChkForFlat;
        private int ufpRippedLumberBF;                  // UFP ripped lumber bending factor

        /// <summary>
        /// Initialize allocates this as [6, MAX_DEFLN_PARAMS]. Clone and Copy give the target its
        /// own copy of the array by calling Clone on it, so both need the array to be non-null.
        /// </summary>
        private float[,] fAllowableBows;  // allowable bows and deflections for design comparison

        /// <summary>
        /// Initialize sets 1.0.
        /// </summary>
        private float brgPlateComprPerpGrainIncrease;
        // allow greater shortcuts at 90 degrees to grain in brgplate compression check.

        private int girderHeelTenPerpGrainBiteIncrease;

        /// <summary>
        /// The field initializer sets 0.75, and Initialize does not reset it. A new or deserialized
        /// object therefore starts at 0.75 unless it is set or read from the stream. Copy copies it
        /// together with OverrideFlatRoofPart9Factor.
        /// </summary>
        private float flatRoofPart9Factor = 0.75f;
        /// <summary>
        /// Limits the maximum deflection on a flat roof design.
        /// </summary>
        public float FlatRoofPart9Factor
        {
            get { return flatRoofPart9Factor; }
            set { flatRoofPart9Factor = value; }
        }

        private int alternateShearBuckling;
        // 0 == no alternate calc, 
        // 1 == calcs based on limited testimony, 
        // 2 == calcs based on some testing and lit.review 
        // 3 == local plate buckling based on some testing and lit.review.


        private float heelPPMomentSawn;          // Sawn lumber pressure plate moment
        /// <summary>
        /// Initialize sets 1.3 for the sawn value above and 1.1 for this SCL value.
        /// </summary>
        private float heelPPMomentSCL;           // SCL pressure plate moment

        private bool relaxHingeGapLimits;

        /// <summary>
        /// Initialize does not reset this flag. Copy carries it together with FlatRoofPart9Factor.
        /// </summary>
        private bool overrideFlatRoofPart9Factor;

        /// <summary>
        /// Initialize sets 500.
        /// </summary>
        private float endGrainBrgMaxReactionWithoutShearPlate;

        // Binary compatible items
        private FixityModel _analogFixityInfo;

        /// <summary>
        /// Every field from here to _userChoseRedesign is reset in Initialize and copied in Copy,
        /// except _userChoseRedesign, which is only reset and copied.
        /// </summary>
        private bool _deflectionComposite;
        private bool _pinnedSplicesAtJoints;
        private bool _checkOverhangExtension;

        /// <summary>
        /// All three start at 0.
        /// </summary>
        private float _posiTempE;
        private float _posiTempArea;
        private float _posiTempIxx;

        private bool _currentTrussIsTested;
        private bool _approvedConstruction;

        private bool _discardLoadingFromLayout;

        /// <summary>
        /// Initialize switches vertical webs off and sets each girder vertical limit below to 0,
        /// along with orientation code 0.
        /// </summary>
        private bool _addVerticalWebs;
        private float _girderVerticalMemberMinimumDepth;
        private float _girderVerticalMaxWebAngle;
        private float _girderVerticalMemberMovableTolerance;

        // 0 == default, 1 == parallel to girder, 2 == parallel to end
        private int _girderVerticalWebsOrientation;
        private float _girderVerticalWebsSlendernessRatio;

        private bool _usePlyReduction;

        private bool _allowDifferentThicknessTimber;

        /// <summary>
        /// Initialize resets it to false, and Copy carries it.
        /// </summary>
        private bool _designAsPortik;
        //Create Bracing Use NoBucklingAtJoints

        private bool _noBucklingAtJoints;

        private bool _useBearingSpanLimits;
        private bool _modifyWideBearingsForShearChecks;

        /// <summary>
        /// Initialize sets 150, and 180 for the ASCE_710 variant below.
        /// </summary>
        private float _UFPMaxAltSpacingWindSpeed;
        private float _UFPMaxAltSpacingWindSpeedASCE_710;
        /// <summary>
        /// An int rather than a bool. Initialize sets 1.
        /// </summary>
        private int _highlightMixedWidthMaterials;

        private bool _retainAnalysisLumber;
        private bool _retainAnalysisPlates;
        /// <summary>
        /// Marked NonSerialized, unlike its neighbours. Initialize clears it, and because the
        /// deserialization constructor runs Initialize first, it starts false after a load. Copy
        /// still carries it between instances.
        /// </summary>
        [NonSerialized]
        private bool _userChoseRedesign;

        public HeelDesignMoment HeelDesignMomentSelected
        {
            get { return heelDesignMomentSelected; }
            set { heelDesignMomentSelected = value; }
        }

        public bool IncludeShearDeflection
        {
            get { return includeShearDeflection; }
            set { includeShearDeflection = value; }
        }

        public bool IncludeFirstOrderP_DeltaEffects
        {
            get { return includeFirstOrderP_DeltaEffects; }
            set { includeFirstOrderP_DeltaEffects = value; }
        }

        public bool IncludeJointDisplacementEffects
        {
            get { return includeJointDisplacementEffects; }
            set { includeJointDisplacementEffects = value; }
        }

        public float ConvergenceTolerance
        {
            get { return convergenceTolerance; }
            set { convergenceTolerance = value; }
        }

        public int NumberOfLoadSteps
        {
            get { return numberOfLoadSteps; }
            set { numberOfLoadSteps = value; }
        }

        public float OverloadFactor
        {
            get { return overloadFactor; }
            set { overloadFactor = value; }
        }

        public int MaxIterations
        {
            get { return maxIterations; }
            set { maxIterations = value; }
        }

        public AnalysisType DesignMethodUsed
        {
            get { return designMethodUsed; }
            set { designMethodUsed = value; }
        }

        public CODE_INTERPRETATION CodeInterpretation
        {
            get { return codeInterpretation; }
            set { codeInterpretation = value; }
        }

        public float CreepFactorUsed
        {
            get { return creepFactorUsed; }
            set { creepFactorUsed = value; }
        }

        public bool SystemEffectsActive
        {
            get { return systemEffectsActive; }
            set { systemEffectsActive = value; }
        }

        public bool UseTestedTrussTables
        {
            get { return useTestedTrussTables; }
            set { useTestedTrussTables = value; }
        }

        /// <summary>
        /// Backs the nsMaredLumber field.
        /// </summary>
        public bool MaredLumber
        {
            get { return nsMaredLumber; }
            set { nsMaredLumber = value; }
        }

        public int ServiceClass
        {
            get { return serviceClass; }
            set { serviceClass = value; }
        }

        /// <summary>
        /// Reads and writes noBucklingAtJoints exactly as stored, with no negation. It is
        /// independent of the NoBucklingAtJoints property further down.
        /// </summary>
        public bool BucklingAtJoints
        {
            get { return noBucklingAtJoints; }
            set { noBucklingAtJoints = value; }
        }

        public int SettingsLevel
        {
            get { return settingsLevel; }
            set { settingsLevel = value; }
        }

        public bool CycleLeftHeelSolution
        {
            get { return cycleLeftHeelSolution; }
            set { cycleLeftHeelSolution = value; }
        }

        public bool CycleRightHeelSolution
        {
            get { return cycleRightHeelSolution; }
            set { cycleRightHeelSolution = value; }
        }

        public bool BearingsAreSPForBetter
        {
            get { return bearingsAreSPForBetter; }
            set { bearingsAreSPForBetter = value; }
        }

        public bool ReinforceTrimEndsAllowed
        {
            get { return reinforceTrimEndsAllowed; }
            set { reinforceTrimEndsAllowed = value; }
        }

        /// <summary>
        /// A null assignment is ignored and the previous object kept, so callers can't clear this
        /// option.
        /// </summary>
        public GussetRepairOptions GussetRepairOptions
        {
            get { return gussetRepairOptions; }
            set
            {
                if (value != null)
                {
                    gussetRepairOptions = value;
                }
            }
        }

        /// <summary>
        /// Same null-ignoring rule as GussetRepairOptions.
        /// </summary>
        public RepairOptions RepairOptions
        {
            get { return repairOptions; }
            set
            {
                if (value != null)
                {
                    repairOptions = value;
                }
            }
        }

        public float AtticFloorDeflnLimit
        {
            get { return atticFloorDeflnLimit; }
            set { atticFloorDeflnLimit = value; }
        }

        public float ReactionCheckMaxDiff
        {
            get { return reactionCheckMaxDiff; }
            set { reactionCheckMaxDiff = value; }
        }

        public float TopChordLiveLoadSub
        {
            get { return topChordLiveLoadSub; }
            set { topChordLiveLoadSub = value; }
        }

        public bool ReactionCheckFlag
        {
            get { return reactionCheckFlag; }
            set { reactionCheckFlag = value; }
        }

        public bool PanelLoadingErrorCheckFlag
        {
            get { return panelLoadingErrorCheckFlag; }
            set { panelLoadingErrorCheckFlag = value; }
        }

        public bool SelfWeightCheckFlag
        {
            get { return selfweightCheckFlag; }
            set { selfweightCheckFlag = value; }
        }

        public float SelfWeightPerUnitLength
        {
            get { return selfweightPerUnitLength; }
            set { selfweightPerUnitLength = value; }
        }

        public float SelfWeightTotalDeadPerUnitLength
        {
            get { return selfWeighTotalDeadPerUnitLength; }
            set { selfWeighTotalDeadPerUnitLength = value; }
        }

        /// <summary>
        /// Has no field of its own and reads GeneralPreferences, which Initialize creates. It needs
        /// GeneralPreferences to be non-null.
        /// </summary>
        public bool IsMultiPointAnalog
        {
            get { return GeneralPreferences.UsingMultiPointAnalog; }
        }

        /// <summary>
        /// Property and field differ only in letter case. Initialize sets 12.
        /// </summary>
        public float fDadoToMemberInsideTruss
        {
            get { return fDADOToMemberInsideTruss; }
            set { fDADOToMemberInsideTruss = value; }
        }

        public float fDadoToPlateOutsideTruss
        {
            get { return fDADOToPlateOutsideTruss; }
            set { fDADOToPlateOutsideTruss = value; }
        }

        public float fDevelopForce
        {
            get { return fDEVELOPForce; }
            set { fDEVELOPForce = value; }
        }

        public float fCombinePoints
        {
            get { return fCOMBINEPoints; }
            set { fCOMBINEPoints = value; }
        }

        public float MinSliderLength
        {
            get { return minSliderLength; }
            set { minSliderLength = value; }
        }

        public float MinSliderPct
        {
            get { return minSliderPct; }
            set { minSliderPct = value; }
        }

        public int NumOfQCPolyPoints
        {
            get { return numOfQCPolyPoints; }
            set { numOfQCPolyPoints = value; }
        }

        public float DetailFloorTrussMaxPanel
        {
            get { return fDetailFloorTrussMaxPanel; }
            set { fDetailFloorTrussMaxPanel = value; }
        }

        public float DetailRoofTrussMaxPanel
        {
            get { return fDetailRoofTrussMaxPanel; }
            set { fDetailRoofTrussMaxPanel = value; }
        }

        public bool DetailFloorTrussMaxPanelWarning
        {
            get { return bDetailFloorTrussMaxPanelWarning; }
            set { bDetailFloorTrussMaxPanelWarning = value; }
        }

        public bool DetailRoofTrussMaxPanelWarning
        {
            get { return bDetailRoofTrussMaxPanelWarning; }
            set { bDetailRoofTrussMaxPanelWarning = value; }
        }

        public float MaxEffWidthTensionSplice
        {
            get { return MAXEffWidthTensionSplice; }
            set { MAXEffWidthTensionSplice = value; }
        }

        public int TPI2007PinJointMomChkForFlat
        {
            get { return tPI2007PinJointMomChkForFlat; }
            set { tPI2007PinJointMomChkForFlat = value; }
        }

        public int UFPRippedLumberBF
        {
            get { return ufpRippedLumberBF; }
            set { ufpRippedLumberBF = value; }
        }

        /// <summary>
        /// Returns the stored array itself, so writes through the getter change this instance's
        /// table directly. Only Clone and Copy make separate arrays.
        /// </summary>
        public float[,] AllowableBows
        {
            get { return fAllowableBows; }
            set { fAllowableBows = value; }
        }

        public float BrgPlateComprPerpGrainIncrease
        {
            get { return brgPlateComprPerpGrainIncrease; }
            set { brgPlateComprPerpGrainIncrease = value; }
        }

        public int GirderHeelTenPerpGrainBiteIncrease
        {
            get { return girderHeelTenPerpGrainBiteIncrease; }
            set { girderHeelTenPerpGrainBiteIncrease = value; }
        }

        public int AlternateShearBuckling
        {
            get { return alternateShearBuckling; }
            set { alternateShearBuckling = value; }
        }

        public float HeelPPMomentSawn
        {
            get { return heelPPMomentSawn; }
            set { heelPPMomentSawn = value; }
        }

        public float HeelPPMomentSCL
        {
            get { return heelPPMomentSCL; }
            set { heelPPMomentSCL = value; }
        }

        public bool RelaxHingeGapLimits
        {
            get { return relaxHingeGapLimits; }
            set { relaxHingeGapLimits = value; }
        }

        public bool OverrideFlatRoofPart9Factor
        {
            get { return overrideFlatRoofPart9Factor; }
            set { overrideFlatRoofPart9Factor = value; }
        }

        public float AtticFloorDeflnLimitWind
        {
            get { return atticFloorDeflnLimitWind; }
            set { atticFloorDeflnLimitWind = value; }
        }

        public bool DeflectionComposite
        {
            get { return _deflectionComposite; }
            set { _deflectionComposite = value; }
        }

        public bool PinnedSplicesAtJoints
        {
            get { return _pinnedSplicesAtJoints; }
            set { _pinnedSplicesAtJoints = value; }
        }

        public bool CheckOverhangExtension
        {
            get { return _checkOverhangExtension; }
            set { _checkOverhangExtension = value; }
        }

        public float PosiTempE
        {
            get { return _posiTempE; }
            set { _posiTempE = value; }
        }

        public float PosiTempArea
        {
            get { return _posiTempArea; }
            set { _posiTempArea = value; }
        }

        public float PosiTempIxx
        {
            get { return _posiTempIxx; }
            set { _posiTempIxx = value; }
        }

        public bool CurrentTrussIsTested
        {
            get { return _currentTrussIsTested; }
            set { _currentTrussIsTested = value; }
        }

        public bool ApprovedConstruction
        {
            get { return _approvedConstruction; }
            set { _approvedConstruction = value; }
        }

        public bool DiscardLoadingFromLayout
        {
            get { return _discardLoadingFromLayout; }
            set { _discardLoadingFromLayout = value; }
        }

        public bool AddVerticalWebs
        {
            get { return _addVerticalWebs; }
            set { _addVerticalWebs = value; }
        }

        public float GirderVerticalMemberMinimumDepth
        {
            get { return _girderVerticalMemberMinimumDepth; }
            set { _girderVerticalMemberMinimumDepth = value; }
        }

        public float GirderVerticalMaxWebAngle
        {
            get { return _girderVerticalMaxWebAngle; }
            set { _girderVerticalMaxWebAngle = value; }
        }

        public float GirderVerticalMemberMovableTolerance
        {
            get { return _girderVerticalMemberMovableTolerance; }
            set { _girderVerticalMemberMovableTolerance = value; }
        }

        public int GirderVerticalWebsOrientation
        {
            get { return _girderVerticalWebsOrientation; }
            set { _girderVerticalWebsOrientation = value; }
        }

        public float GirderVerticalWebsSlendernessRatio
        {
            get { return _girderVerticalWebsSlendernessRatio; }
            set { _girderVerticalWebsSlendernessRatio = value; }
        }

        public bool UsePlyReduction
        {
            get { return _usePlyReduction; }
            set { _usePlyReduction = value; }
        }

        public bool AllowDifferentThicknessTimber
        {
            get { return _allowDifferentThicknessTimber; }
            set { _allowDifferentThicknessTimber = value; }
        }

        public bool DesignAsPortik
        {
            get { return _designAsPortik; }
            set { _designAsPortik = value; }
        }

        public bool NoBucklingAtJoints
        {
            get { return _noBucklingAtJoints; }
            set { _noBucklingAtJoints = value; }
        }

        public bool UseBearingSpanLimits
        {
            get { return _useBearingSpanLimits; }
            set { _useBearingSpanLimits = value; }
        }

        public bool ModifyWideBearingsForShearChecks
        {
            get { return _modifyWideBearingsForShearChecks; }
            set { _modifyWideBearingsForShearChecks = value; }
        }

        public float EndGrainBrgMaxReactionWithoutShearPlate
        {
            get { return endGrainBrgMaxReactionWithoutShearPlate; }
            set { endGrainBrgMaxReactionWithoutShearPlate = value; }
        }

        /// <summary>
        /// Ignores null like the repair options. This lets Initialize and Copy call methods on the
        /// current object without a null check.
        /// </summary>
        public FixityModel AnalogFixityInfo
        {
            get { return _analogFixityInfo; }
            set
            {
                if (value != null)
                {
                    _analogFixityInfo = value;
                }
            }
        }

        public float UFPMaxAltSpacingWindSpeed
        {
            get { return _UFPMaxAltSpacingWindSpeed; }
            set { _UFPMaxAltSpacingWindSpeed = value; }
        }

        public float UFPMaxAltSpacingWindSpeedASCE_710
        {
            get { return _UFPMaxAltSpacingWindSpeedASCE_710; }
            set { _UFPMaxAltSpacingWindSpeedASCE_710 = value; }
        }

        public int HighlightMixedWidthMaterials
        {
            get { return _highlightMixedWidthMaterials; }
            set { _highlightMixedWidthMaterials = value; }
        }

        /// <summary>
        /// Has no field in this class; the value lives in NADesignInfo. Initialize and Copy here do
        /// not touch it.
        /// </summary>
        public bool OverHangExposedToWind
        {
            get { return NADesignInfo.OverHangExposedToWind; }
            set { NADesignInfo.OverHangExposedToWind = value; }
        }

        public bool RetainAnalysisLumber
        {
            get { return _retainAnalysisLumber; }
            set { _retainAnalysisLumber = value; }
        }

        public bool RetainAnalysisPlates
        {
            get { return _retainAnalysisPlates; }
            set { _retainAnalysisPlates = value; }
        }

        public bool UserChoseRedesign
        {
            get { return _userChoseRedesign; }
            set { _userChoseRedesign = value; }
        }

        /// <summary>
        /// Initialize and Copy use this field directly rather than the property, which has the same
        /// effect.
        /// </summary>
        private bool _usePre2019AxialShearCombinationRules;

        /// <summary>
        /// Indicates if the 2019 changes to the CalculatedShearXBiaxialBending should be used or the old pre 2019 calculations.
        /// Started with R25, removed from the Project Settings.
        /// </summary>
        public bool UsePre2019AxialShearCombinationRules
        {
            get { return _usePre2019AxialShearCombinationRules; }
            set { _usePre2019AxialShearCombinationRules = value; }
        }

        /// <summary>
        /// Initialize clears it, and Copy carries it.
        /// </summary>
        private bool _needsReview;

        public bool NeedsReview
        {
            get { return _needsReview; }
            set { _needsReview = value; }
        }

        /// <summary>
        /// constructor for DesignInfo
        /// </summary>
        public DesignInfo()
        {
        }

        /// <summary>
        /// Initializes this class to a default state
        /// </summary>
        public override void Initialize()
        {
            // The base reset runs first, and this class's fields are set after it.
            // PanelLoadingErrorCheckFlag, FlatRoofPart9Factor, OverrideFlatRoofPart9Factor and
            // noBucklingAtJoints are not touched here, so on a reused instance they keep their
            // last values.
            base.Initialize();

            // IsMultiPointAnalog reads this object, so it has to exist before anything queries
            // that property.
            GeneralPreferences = new GeneralPreferences();

            // Fresh objects replace any existing ones. Anything holding a reference to the old
            // option objects stops seeing changes made through this instance.
            BracingOptions = new BracingOptions();     //new AIR (tr.4028-3079)
            BearingOptions = new BearingOptions();
            ProfessionalOptions = new ProfessionalOptions();
            NailingChoiceID = 0;                                 //(tr.4151 - 3079) nailing options need to be saved in blob
            DesignMethodUsed = AnalysisType.Truss;
            HeelDesignMomentSelected = HeelDesignMoment.HEEL_MOM_BASIC;
            IncludeShearDeflection = false;
            IncludeFirstOrderP_DeltaEffects = false;
            IncludeJointDisplacementEffects = false;
            // The solver controls and the creep factor all start at 0.
            ConvergenceTolerance = 0;
            NumberOfLoadSteps = 0;
            OverloadFactor = 0;
            MaxIterations = 0;
            CodeInterpretation = CODE_INTERPRETATION.CI_MODERATE;
            CreepFactorUsed = 0;
            SystemEffectsActive = false;
            UseTestedTrussTables = false;
            MaredLumber = false;
            ServiceClass = 0;   // wet service
            NoBucklingAtJoints = false;
            SettingsLevel = 0;          // user

            CycleLeftHeelSolution = false;
            CycleRightHeelSolution = false;
            BearingsAreSPForBetter = false;     // temporary; reinit is OK

            ReinforceTrimEndsAllowed = false;

            // These new objects pass the non-null checks in the setters, so the assignments always
            // replace the old ones.
            GussetRepairOptions = new GussetRepairOptions();       //repair gusset stress info
            RepairOptions = new RepairOptions();                   //repair related parameters

            AtticFloorDeflnLimit = 0;             // d/l + l/l for roof and floor attics
            AtticFloorDeflnLimitWind = 0;         // any load for roof and floor attics

            ReactionCheckMaxDiff = 0;           // reaction check maximum difference
            // The only non-zero default in this group: 1.0.
            TopChordLiveLoadSub = 1.0f;         // top chord: live/snow/roof loading sub percentage

            ReactionCheckFlag = false;          // unselect by default
            SelfWeightCheckFlag = false;        // false by default
            SelfWeightPerUnitLength = 0.0F;     // 0 plf
            SelfWeightTotalDeadPerUnitLength = 0.0F;
            // These same two values are assigned again further down, and the result is the same.
            MinSliderLength = 18.0F;
            MinSliderPct = 10.0F;

            fDadoToMemberInsideTruss = 12f;      // limiting thickness for dado; for member inside truss
            fDadoToPlateOutsideTruss = 12f;      // limiting thickness for dado; for plate outside truss
            fDevelopForce = 12f;                     // plate to pick up 12 # load
            fCombinePoints = 1f;              // maximum distance between points that may be combined

            // Initialize sets 16.
            NumOfQCPolyPoints = 16;
            DetailFloorTrussMaxPanel = 30.0f;     // Maximum panel length of floor trusses in Detail mode
            DetailRoofTrussMaxPanel = 60.0f;      // Maximum panel length of roof Trusses in Detail mode
            DetailFloorTrussMaxPanelWarning = true;
            DetailRoofTrussMaxPanelWarning = true;

            MaxEffWidthTensionSplice = 1.0f;      // Maximum effective width for a tension splice in a UFP chord.
            TPI2007PinJointMomChkForFlat = 0;    //Indicator used to indicate TPI 2007 Pinned Joint Moment Check  
            //Used if pinned joint note 6b or 6c is not specified   
            //0...Not applicable
            //1...for flats
            //2...for all

            UFPRippedLumberBF = 0;  //  UFP ripped lumber bending factor

            // A new float array already starts zeroed, so the loop below re-writes 0 into each of
            // the 60 cells without changing anything.
            AllowableBows = new float[6, MAX_DEFLN_PARAMS];
            // allowable bows and deflections for design comparison
            for (int i = 0; i < 6; i++)
            {
                // The outer bound is the literal 6 and the inner bound is MAX_DEFLN_PARAMS. Both
                // must match the allocation above or indexing throws.
                for (int j = 0; j < MAX_DEFLN_PARAMS; j++)
                {
                    AllowableBows[i, j] = 0.0f;
                }
            }


            // Initialize sets 1.0.
            BrgPlateComprPerpGrainIncrease = 1.000f;
            // allow greater shortcuts at 90 degrees to grain in brgplate compression check.

            GirderHeelTenPerpGrainBiteIncrease = 1;

            // Starts at code 0, the first option in the list.
            AlternateShearBuckling = 0;
            // 0 == no alternate calc, 
            // 1 == calcs based on limited testimony, 
            // 2 == calcs based on some testing and lit.review 
            // 3 == local plate buckling based on some testing and lit.review.


            HeelPPMomentSawn = 1.3f;    // Sawn lumber pressure plate moment
            // Initialize sets 1.3 for sawn lumber and 1.1 for SCL.
            HeelPPMomentSCL = 1.1f;     // SCL pressure plate moment

            RelaxHingeGapLimits = false;

            // Repeats the slider defaults with the same values, 18 and 10.
            MinSliderLength = 18.0F;
            MinSliderPct = 10.0F;

            //Binary compatible items
            DeflectionComposite = false;
            // Resets the composite, splice and overhang flags to false.
            PinnedSplicesAtJoints = false;
            CheckOverhangExtension = false;

            // The three values here all start at 0.
            PosiTempE = 0f;
            PosiTempArea = 0f;
            PosiTempIxx = 0f;

            CurrentTrussIsTested = false;
            ApprovedConstruction = false;

            DiscardLoadingFromLayout = false;

            // Switches vertical webs off, with every girder vertical limit at 0 and orientation
            // code 0 (default).
            AddVerticalWebs = false;
            GirderVerticalMemberMinimumDepth = 0f;
            GirderVerticalMaxWebAngle = 0f;
            GirderVerticalMemberMovableTolerance = 0f;
            GirderVerticalWebsOrientation = 0;
            GirderVerticalWebsSlendernessRatio = 0f;

            UsePlyReduction = false;

            AllowDifferentThicknessTimber = false;

            DesignAsPortik = false;

            // NoBucklingAtJoints was already cleared above, so this second assignment changes
            // nothing.
            NoBucklingAtJoints = false;
            UseBearingSpanLimits = false;
            // Initialize sets 500.
            EndGrainBrgMaxReactionWithoutShearPlate = 500f;

            ModifyWideBearingsForShearChecks = false;

            // Initialize sets 150 for the first value and 180 for the ASCE_710 variant.
            UFPMaxAltSpacingWindSpeed = 150f;
            UFPMaxAltSpacingWindSpeedASCE_710 = 180f;

            // On the first call the object is null and a new one is created. On a later call the
            // existing object is reset in place rather than replaced, so references held to it
            // elsewhere remain valid.
            if (AnalogFixityInfo == null)
            {
                AnalogFixityInfo = new FixityModel();
            }
            else
            {
                AnalogFixityInfo.Initialize();
            }

            // Initialize sets 1, the only non-zero default among the trailing settings.
            HighlightMixedWidthMaterials = 1;

            RetainAnalysisPlates = false;
            RetainAnalysisLumber = false;
            UserChoseRedesign = false;
            // These two are set through their fields rather than their properties, with the same
            // result.
            _usePre2019AxialShearCombinationRules = false;
            _needsReview = false;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        protected DesignInfo(SerializationInfo info, StreamingContext context)
        {
            // Runs the full reset before the helper reads the stream, so fields absent from an
            // older stream keep their defaults. It also means the nested option objects exist
            // before anything refers to them.
            Initialize();

            // SerializationHelper writes this object's fields from the values stored in info.
            SerializationHelper.SetFields(this, info, context);

            // Keeps info until OnDeserialization, because the legacy self-weight entries are
            // converted there rather than here.
            _serializationInfo = info;
        }

        public override void OnDeserialization(object sender)
        {
            // The base callback runs before the legacy conversion below.
            base.OnDeserialization(sender);

            // Null when the object was not built by the deserialization constructor, or when this
            // callback has already run. In either case there is nothing to convert.
            if (_serializationInfo != null)
            {
                // Only streams that contain the legacy per-foot name take this branch. The
                // converted value replaces whatever the helper put in the field.
                if (SerializationHelper.ContainsName(_serializationInfo, "selfweightPLF"))
                {
                    float value = _serializationInfo.GetSingle("selfweightPLF");
                    // UnitsAPI.ConvertToInternal turns the stored pounds-per-lineal-foot number
                    // into the unit the rest of the program reads from SelfWeightPerUnitLength.
                    SelfWeightPerUnitLength = UnitsAPI.ConvertToInternal(value, LineLoadMeasurementUnit.PoundsPerLinealFoot);
                }

                // Same conversion for the total dead self-weight entry. Each entry is checked on
                // its own, so a stream may hold either one, both or neither.
                if (SerializationHelper.ContainsName(_serializationInfo, "selfweightTotalDeadPLF"))
                {
                    float value = _serializationInfo.GetSingle("selfweightTotalDeadPLF");
                    SelfWeightTotalDeadPerUnitLength = UnitsAPI.ConvertToInternal(value, LineLoadMeasurementUnit.PoundsPerLinealFoot);
                }
                // Clearing info makes a second call skip the conversion, so a value is never
                // converted twice. It also drops the reference to info.
                _serializationInfo = null;
            }
        }

        /// <summary>
        /// Kept out of serialization. It lives only from the deserialization constructor until
        /// OnDeserialization clears it.
        /// </summary>
        [NonSerialized]
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// make a copy (including a new AnalogFixityInfo)
        /// </summary>
        /// <returns>a copy (deep copy) of the current instance</returns>
        public override object Clone()
        {
            // The clone that base.Clone returns is then given its own copies of every
            // reference-type option here, so edits to the clone never reach this instance.
            DesignInfo defaults = (DesignInfo)base.Clone();

            // Each nested object must be non-null at this point. Initialize and the null-ignoring
            // setters ensure that for an instance that has been initialized.
            defaults.BracingOptions = (BracingOptions)this.BracingOptions.Clone();
            defaults.BearingOptions = (BearingOptions)this.BearingOptions.Clone();
            defaults.ProfessionalOptions = (ProfessionalOptions)this.ProfessionalOptions.Clone();
            // These two are assigned through their fields, bypassing the null-ignoring setters.
            // The values are fresh clones, so nothing differs.
            defaults.gussetRepairOptions = (GussetRepairOptions)gussetRepairOptions.Clone();
            defaults.repairOptions = (RepairOptions)repairOptions.Clone();
            // Clone on a float[,] returns a new array with the same 60 values, so the two tables
            // can change independently.
            defaults.AllowableBows = (float[,])this.AllowableBows.Clone();
            // Clones from the field, so the copy gets its own FixityModel rather than sharing this
            // one.
            defaults.AnalogFixityInfo = (FixityModel)_analogFixityInfo.Clone();

            return defaults;
        }

        /// <summary>
        /// perform a deep copy for the given instance
        /// </summary>
        /// <param name="from">the instance to copy</param>
        public override void Copy(AlmedexDesignInfo<GeneralPreferences> from)
        {
            // A null source leaves this instance unchanged.
            if (null == from)
            {
                return;
            }

            // Copying from the same instance would only re-assign values onto themselves, so it
            // returns early.
            if (this == from)
            {
                return;
            }

            // The base options are copied for any AlmedexDesignInfo source. The fields below are
            // copied only when the source is a DesignInfo.
            base.Copy(from);

            // When the source is only an AlmedexDesignInfo, the base part is copied and every
            // field below keeps this instance's value. BucklingAtJoints is not copied in either
            // case.
            DesignInfo source = from as DesignInfo;
            if (source != null)
            {
                // Copies into this instance's existing nested objects rather than replacing them,
                // so outside references to them stay valid. This needs them to be non-null.
                this.BracingOptions.Copy(source.BracingOptions);    //new AIR
                this.BearingOptions.Copy(source.BearingOptions);
                this.ProfessionalOptions.Copy(source.ProfessionalOptions);
                NailingChoiceID = source.NailingChoiceID;                         //new AIR (tr.4151 - 3079) nailing options need to be saved in blob
                DesignMethodUsed = source.DesignMethodUsed;
                HeelDesignMomentSelected = source.HeelDesignMomentSelected;
                IncludeShearDeflection = source.IncludeShearDeflection;
                IncludeFirstOrderP_DeltaEffects = source.IncludeFirstOrderP_DeltaEffects;
                IncludeJointDisplacementEffects = source.IncludeJointDisplacementEffects;
                ConvergenceTolerance = source.ConvergenceTolerance;
                NumberOfLoadSteps = source.NumberOfLoadSteps;
                OverloadFactor = source.OverloadFactor;
                MaxIterations = source.MaxIterations;
                CodeInterpretation = source.CodeInterpretation;
                CreepFactorUsed = source.CreepFactorUsed;
                SystemEffectsActive = source.SystemEffectsActive;
                UseTestedTrussTables = source.UseTestedTrussTables;
                MaredLumber = source.MaredLumber;
                ServiceClass = source.ServiceClass;
                // NoBucklingAtJoints is copied again further down from the same source value, with
                // no further effect.
                NoBucklingAtJoints = source.NoBucklingAtJoints;
                SettingsLevel = source.SettingsLevel;
                CycleLeftHeelSolution = source.CycleLeftHeelSolution;
                CycleRightHeelSolution = source.CycleRightHeelSolution;
                BearingsAreSPForBetter = source.BearingsAreSPForBetter;
                ReinforceTrimEndsAllowed = source.ReinforceTrimEndsAllowed;
                AtticFloorDeflnLimit = source.AtticFloorDeflnLimit;
                AtticFloorDeflnLimitWind = source.AtticFloorDeflnLimitWind;
                ReactionCheckMaxDiff = source.ReactionCheckMaxDiff;
                TopChordLiveLoadSub = source.TopChordLiveLoadSub;
                // Reads the source's field directly. The value is the same one its property
                // returns.
                ReactionCheckFlag = source.reactionCheckFlag;
                PanelLoadingErrorCheckFlag = source.PanelLoadingErrorCheckFlag;
                SelfWeightCheckFlag = source.SelfWeightCheckFlag;
                SelfWeightPerUnitLength = source.SelfWeightPerUnitLength;
                SelfWeightTotalDeadPerUnitLength = source.SelfWeightTotalDeadPerUnitLength;
                MinSliderLength = source.MinSliderLength;
                MinSliderPct = source.MinSliderPct;
                fDadoToMemberInsideTruss = source.fDadoToMemberInsideTruss;
                fDadoToPlateOutsideTruss = source.fDadoToPlateOutsideTruss;
                fDevelopForce = source.fDevelopForce;
                fCombinePoints = source.fCombinePoints;
                NumOfQCPolyPoints = source.NumOfQCPolyPoints;
                DetailFloorTrussMaxPanel = source.DetailFloorTrussMaxPanel;
                DetailRoofTrussMaxPanel = source.DetailRoofTrussMaxPanel;
                DetailFloorTrussMaxPanelWarning = source.DetailFloorTrussMaxPanelWarning;
                DetailRoofTrussMaxPanelWarning = source.DetailRoofTrussMaxPanelWarning;
                MaxEffWidthTensionSplice = source.MaxEffWidthTensionSplice;
                TPI2007PinJointMomChkForFlat = source.TPI2007PinJointMomChkForFlat;
                UFPRippedLumberBF = source.UFPRippedLumberBF;

                BrgPlateComprPerpGrainIncrease = source.BrgPlateComprPerpGrainIncrease;
                GirderHeelTenPerpGrainBiteIncrease = source.GirderHeelTenPerpGrainBiteIncrease;
                AlternateShearBuckling = source.AlternateShearBuckling;

                HeelPPMomentSawn = source.HeelPPMomentSawn;
                HeelPPMomentSCL = source.HeelPPMomentSCL;
                RelaxHingeGapLimits = source.RelaxHingeGapLimits;
                // The override flag and the factor are copied together, although Initialize resets
                // neither.
                OverrideFlatRoofPart9Factor = source.OverrideFlatRoofPart9Factor;
                FlatRoofPart9Factor = source.FlatRoofPart9Factor;

                DeflectionComposite = source.DeflectionComposite;
                PinnedSplicesAtJoints = source.PinnedSplicesAtJoints;
                CheckOverhangExtension = source.CheckOverhangExtension;

                PosiTempE = source.PosiTempE;
                PosiTempArea = source.PosiTempArea;
                PosiTempIxx = source.PosiTempIxx;

                CurrentTrussIsTested = source.CurrentTrussIsTested;
                ApprovedConstruction = source.ApprovedConstruction;

                DiscardLoadingFromLayout = source.DiscardLoadingFromLayout;

                AddVerticalWebs = source.AddVerticalWebs;
                GirderVerticalMemberMinimumDepth = source.GirderVerticalMemberMinimumDepth;
                GirderVerticalMaxWebAngle = source.GirderVerticalMaxWebAngle;
                GirderVerticalMemberMovableTolerance = source.GirderVerticalMemberMovableTolerance;
                GirderVerticalWebsOrientation = source.GirderVerticalWebsOrientation;
                GirderVerticalWebsSlendernessRatio = source.GirderVerticalWebsSlendernessRatio;

                UsePlyReduction = source.UsePlyReduction;

                AllowDifferentThicknessTimber = source.AllowDifferentThicknessTimber;

                DesignAsPortik = source.DesignAsPortik;

                NoBucklingAtJoints = source.NoBucklingAtJoints;
                UseBearingSpanLimits = source.UseBearingSpanLimits;
                EndGrainBrgMaxReactionWithoutShearPlate = source.EndGrainBrgMaxReactionWithoutShearPlate;

                ModifyWideBearingsForShearChecks = source.ModifyWideBearingsForShearChecks;

                // Copies into the existing FixityModel. Its non-null setter means this instance
                // always has one after Initialize.
                AnalogFixityInfo.Copy(source.AnalogFixityInfo);

                // Copies into the existing repair option objects only when they are present,
                // rather than replacing them.
                if (this.GussetRepairOptions != null)
                    this.GussetRepairOptions.Copy(source.GussetRepairOptions);

                if (this.RepairOptions != null)
                    this.RepairOptions.Copy(source.RepairOptions);

                // Takes a new array rather than sharing the source's, so later edits to either
                // table stay separate. The source table must be non-null.
                AllowableBows = (float[,])source.AllowableBows.Clone();

                UFPMaxAltSpacingWindSpeed = source.UFPMaxAltSpacingWindSpeed;
                UFPMaxAltSpacingWindSpeedASCE_710 = source.UFPMaxAltSpacingWindSpeedASCE_710;

                HighlightMixedWidthMaterials = source.HighlightMixedWidthMaterials;
                RetainAnalysisLumber = source.RetainAnalysisLumber;
                RetainAnalysisPlates = source.RetainAnalysisPlates;
                // UserChoseRedesign is NonSerialized, but Copy still carries it between live
                // instances.
                UserChoseRedesign = source.UserChoseRedesign;
                // Reads the source's private field directly, which is the same value as its
                // property.
                UsePre2019AxialShearCombinationRules = source._usePre2019AxialShearCombinationRules;
                NeedsReview = source.NeedsReview;
            }
        }

        /// <summary>
        /// Serializes the object data.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty part-number list is set to null before writing, so the stream stores null
            // instead of an empty collection. This changes the live object too: after serializing,
            // PartNumbersInTruss on this instance is null.
            if ((this.PartNumbersInTruss != null) && (this.PartNumbersInTruss.Count == 0))
            {
                this.PartNumbersInTruss = null;
            }

            // SerializationHelper writes the fields into info, and the protected deserialization
            // constructor later reads them back with SetFields.
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
