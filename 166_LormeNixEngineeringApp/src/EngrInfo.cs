/*
 * Holds one set of engineering design settings behind plain get/set properties: flags, numeric
 * factors and limits, buckling enum choices, and several owned helper objects. The constructor
 * calls Initialize. Initialize sets almost every value to false, zero or BM_TRICHE, gives the
 * panel racking limits nonzero defaults, and creates fresh helper objects, a five-slot CSI array
 * and an empty sheathing list. Copy overwrites an existing instance from another one: it assigns
 * scalars, clones the chord modes and system effects, rebuilds the sheathing list, and fills the
 * web shear, stress factor and panel length objects already held here in place. Clone starts from
 * MemberwiseClone and then gives the result its own copy of each reference member. Both Copy and
 * Clone expect the reference members that Initialize creates to still be non-null.
 */
using System;

namespace LormeNix.EngineeringApp
{
    /// <summary>
    /// Contains all needed information regarding the specific design/engineering criteria
    /// </summary>
    public class EngrInfo : ICloneable
    {
        /// <summary>
        /// This flag is backed by _bRepStress, which is declared among the later fields next to
        /// GirdConnFailIsDsnPrblm rather than with the other flags. Initialize sets it false. Copy
        /// assigns it near the end of its scalar block, and Clone carries it over through
        /// MemberwiseClone.
        /// </summary>
        public bool bRepStress
        {
            get
            {
                return _bRepStress;
            }
            set
            {
                _bRepStress = value;
            }
        }

        /// <summary>
        /// Every bool, float, int and enum property from here down stores exactly what it is given.
        /// No setter checks range, sign or consistency with other settings, so zero, negative or
        /// contradictory values are accepted here unchanged.
        /// </summary>
        public bool UseCompSecFactorForStackedMbrs
        {
            get { return _useCompSecFactorForStackedMbrs; }
            set { _useCompSecFactorForStackedMbrs = value; }
        }
        /// <summary>
        /// A new scalar setting needs two matching lines to behave like its neighbours: one in
        /// Initialize so it is reset, and one in Copy so it is transferred. Clone needs no change
        /// for value types because MemberwiseClone already copies them.
        /// </summary>
        public bool UseCompSecFactorForPlies
        {
            get { return _useCompSecFactorForPlies; }
            set { _useCompSecFactorForPlies = value; }
        }
        /// <summary>
        /// The X and Y bending flags and the axial flag below are independent switches. Initialize
        /// sets all three false, and Copy transfers each one on its own line.
        /// </summary>
        public bool UseScabBendingStiffX
        {
            get { return _useScabBendingStiffX; }
            set { _useScabBendingStiffX = value; }
        }
        public bool UseScabBendingStiffY
        {
            get { return _useScabBendingStiffY; }
            set { _useScabBendingStiffY = value; }
        }
        public bool UseScabAxialStiff
        {
            get { return _useScabAxialStiff; }
            set { _useScabAxialStiff = value; }
        }
        /// <summary>
        /// Initialize leaves this factor and fIyyFactr at 0.0f rather than 1.0f, so code that reads
        /// them before real settings are loaded sees zero.
        /// </summary>
        public float fIxxFactr
        {
            get { return _fIxxFactr; }
            set { _fIxxFactr = value; }
        }
        public float fIyyFactr
        {
            get { return _fIyyFactr; }
            set { _fIyyFactr = value; }
        }
        /// <summary>
        /// Initialize sets this flag false. Copy assigns it directly, so a copied instance matches
        /// the source without sharing any object.
        /// </summary>
        public bool PinnedSplices
        {
            get { return _pinnedSplices; }
            set { _pinnedSplices = value; }
        }
        public bool CheckTCDeflnPath
        {
            get { return _checkTCDeflnPath; }
            set { _checkTCDeflnPath = value; }
        }
        public bool UpLumberBC
        {
            get { return _upLumberBC; }
            set { _upLumberBC = value; }
        }
        /// <summary>
        /// The tension and compression limits here and fMaxCompLoverDforElim further down are
        /// separate values. Each starts at 0.0f, and nothing in this class relates one to another.
        /// </summary>
        public float MaxTensLoverD
        {
            get { return _maxTensLoverD; }
            set { _maxTensLoverD = value; }
        }
        public float MaxCompLoverD
        {
            get { return _maxCompLoverD; }
            set { _maxCompLoverD = value; }
        }
        /// <summary>
        /// The base buckling length factors (this, WebBuklLenFactr and the fO, fPR, fPP and fIP
        /// factors) each have a matching Alt property further down. Initialize zeroes both sets,
        /// and Copy transfers them one by one with no link between a base value and its Alt.
        /// </summary>
        public float BuklLenFactr
        {
            get { return _buklLenFactr; }
            set { _buklLenFactr = value; }
        }
        public float WebBuklLenFactr
        {
            get { return _webBuklLenFactr; }
            set { _webBuklLenFactr = value; }
        }
        /// <summary>
        /// No check keeps MinimumUnbrLen at or below MaximumUnbrLen, or relates either to
        /// MaxCompUnbrLen. All three start at 0.0f.
        /// </summary>
        public float MaximumUnbrLen
        {
            get { return _maximumUnbrLen; }
            set { _maximumUnbrLen = value; }
        }
        public float MinimumUnbrLen
        {
            get { return _minimumUnbrLen; }
            set { _minimumUnbrLen = value; }
        }
        public float MaxCompUnbrLen
        {
            get { return _maxCompUnbrLen; }
            set { _maxCompUnbrLen = value; }
        }
        /// <summary>
        /// The in-plane and out-of-plane scab flags are independent of
        /// UseCompSecFactorForStackedMbrs and UseCompSecFactorForPlies. All four start false.
        /// </summary>
        public bool UseScabCompSecFactorInPlane
        {
            get { return _useScabCompSecFactorInPlane; }
            set { _useScabCompSecFactorInPlane = value; }
        }
        public bool UseScabCompSecFactorOutOfPlane
        {
            get { return _useScabCompSecFactorOutOfPlane; }
            set { _useScabCompSecFactorOutOfPlane = value; }
        }
        /// <summary>
        /// The scab Ixx and Iyy factors here and the two load-sharing efficiency factors below are
        /// plain floats. Each starts at 0.0f.
        /// </summary>
        public float fScabIxxFactr
        {
            get { return _fScabIxxFactr; }
            set { _fScabIxxFactr = value; }
        }
        public float fScabIyyFactr
        {
            get { return _fScabIyyFactr; }
            set { _fScabIyyFactr = value; }
        }
        public float fScabIxxLoadSharingEfficiencyFactr
        {
            get { return _fScabIxxLoadSharingEfficiencyFactr; }
            set { _fScabIxxLoadSharingEfficiencyFactr = value; }
        }
        public float fScabAxLoadSharingEfficiencyFactr
        {
            get { return _fScabAxLoadSharingEfficiencyFactr; }
            set { _fScabAxLoadSharingEfficiencyFactr = value; }
        }

        /// <summary>
        /// This is one of four separate parallel-axis flags: in-plane and out-of-plane, each for
        /// main members and for scabs. All four start false, and none is derived from another.
        /// </summary>
        public bool IncludeInPlaneParallelAxisTermsForMainMbrs
        {
            get { return _includeInPlaneParallelAxisTermsForMainMbrs; }
            set { _includeInPlaneParallelAxisTermsForMainMbrs = value; }
        }

        public bool IncludeOutOfPlaneParallelAxisTermsForMainMbrs
        {
            get { return _includeOutOfPlaneParallelAxisTermsForMainMbrs; }
            set { _includeOutOfPlaneParallelAxisTermsForMainMbrs = value; }
        }

        public bool IncludeInPlaneParallelAxisTermsForScabs
        {
            get { return _includeInPlaneParallelAxisTermsForScabs; }
            set { _includeInPlaneParallelAxisTermsForScabs = value; }
        }

        public bool IncludeOutOfPlaneParallelAxisTermsForScabs
        {
            get { return _includeOutOfPlaneParallelAxisTermsForScabs; }
            set { _includeOutOfPlaneParallelAxisTermsForScabs = value; }
        }

        /// <summary>
        /// The four EC5 gamma values cover deflection and strength, each in X and Y. They start at
        /// 0.0f and are copied individually, so setting one leaves the other three unchanged.
        /// </summary>
        public float fEC5GammaDeflX
        {
            get { return _fEC5GammaDeflX; }
            set { _fEC5GammaDeflX = value; }
        }
        public float fEC5GammaDeflY
        {
            get { return _fEC5GammaDeflY; }
            set { _fEC5GammaDeflY = value; }
        }
        public float fEC5GammaStrengthX
        {
            get { return _fEC5GammaStrengthX; }
            set { _fEC5GammaStrengthX = value; }
        }
        public float fEC5GammaStrengthY
        {
            get { return _fEC5GammaStrengthY; }
            set { _fEC5GammaStrengthY = value; }
        }
        /// <summary>
        /// The backing field _useCompSectFactorForStackedMbrsAlt keeps the same spelling as this
        /// property. The Alt factors fIxxFactrAlt and fSxxFactrAlt below start at 0.0f alongside
        /// it.
        /// </summary>
        public bool UseCompSectFactorForStackedMbrsAlt
        {
            get { return _useCompSectFactorForStackedMbrsAlt; }
            set { _useCompSectFactorForStackedMbrsAlt = value; }
        }
        public float fIxxFactrAlt
        {
            get { return _fIxxFactrAlt; }
            set { _fIxxFactrAlt = value; }
        }
        public float fSxxFactrAlt
        {
            get { return _fSxxFactrAlt; }
            set { _fSxxFactrAlt = value; }
        }
        /// <summary>
        /// This stacked-rafter flag and its two factors are a separate group from the
        /// stacked-member Alt settings above. Initialize and Copy handle each value individually.
        /// </summary>
        public bool UseAltCompSecFactorForStackedRafters
        {
            get { return _useAltCompSecFactorForStackedRafters; }
            set { _useAltCompSecFactorForStackedRafters = value; }
        }
        public float fIxxFactrAltStackedRafters
        {
            get { return _fIxxFactrAltStackedRafters; }
            set { _fIxxFactrAltStackedRafters = value; }
        }
        public float fSxxFactrAltStackedRafters
        {
            get { return _fSxxFactrAltStackedRafters; }
            set { _fSxxFactrAltStackedRafters = value; }
        }
        /// <summary>
        /// This is a bool, stored separately from the float fPanelEndZone. Initialize sets it false
        /// and fPanelEndZone to 0.0f.
        /// </summary>
        public bool PanelEndZonePercent
        {
            get { return _panelEndZonePercent; }
            set { _panelEndZonePercent = value; }
        }
        /// <summary>
        /// The flat purlin factor, the offset and the maximum spacing are three independent floats.
        /// Each starts at 0.0f.
        /// </summary>
        public float fFlatPurlinAdjFactor
        {
            get { return _fFlatPurlinAdjFactor; }
            set { _fFlatPurlinAdjFactor = value; }
        }
        public float fFlatPurlinAdjOffset
        {
            get { return _fFlatPurlinAdjOffset; }
            set { _fFlatPurlinAdjOffset = value; }
        }
        public float fMaxSpacingForFlatPurlins
        {
            get { return _fMaxSpacingForFlatPurlins; }
            set { _fMaxSpacingForFlatPurlins = value; }
        }
        public float fPanelEndZone
        {
            get { return _fPanelEndZone; }
            set { _fPanelEndZone = value; }
        }
        public float fMaxCompLoverDforElim
        {
            get { return _fMaxCompLoverDforElim; }
            set { _fMaxCompLoverDforElim = value; }
        }
        public float fOBuklLenFactr
        {
            get { return _fOBuklLenFactr; }
            set { _fOBuklLenFactr = value; }
        }
        public float fPRBuklLenFactr
        {
            get { return _fPRBuklLenFactr; }
            set { _fPRBuklLenFactr = value; }
        }
        public float fPPBuklLenFactr
        {
            get { return _fPPBuklLenFactr; }
            set { _fPPBuklLenFactr = value; }
        }
        public float fIPBuklLenFactr
        {
            get { return _fIPBuklLenFactr; }
            set { _fIPBuklLenFactr = value; }
        }
        /// <summary>
        /// This group of Alt buckling factors, including fMinBukLenFactrAlt, fPROPBuklLenFactrAlt
        /// and fRROPBuklLenFactrAlt, has more members than the base set above. Initialize and Copy
        /// list each one.
        /// </summary>
        public float fBuklLenFactrAlt
        {
            get { return _fBuklLenFactrAlt; }
            set { _fBuklLenFactrAlt = value; }
        }
        public float fWBuklLenFactrAlt
        {
            get { return _fWBuklLenFactrAlt; }
            set { _fWBuklLenFactrAlt = value; }
        }
        public float fOBuklLenFactrAlt
        {
            get { return _fOBuklLenFactrAlt; }
            set { _fOBuklLenFactrAlt = value; }
        }
        public float fPRBuklLenFactrAlt
        {
            get { return _fPRBuklLenFactrAlt; }
            set { _fPRBuklLenFactrAlt = value; }
        }
        public float fPPBuklLenFactrAlt
        {
            get { return _fPPBuklLenFactrAlt; }
            set { _fPPBuklLenFactrAlt = value; }
        }
        public float fIPBuklLenFactrAlt
        {
            get { return _fIPBuklLenFactrAlt; }
            set { _fIPBuklLenFactrAlt = value; }
        }
        public float fMinBukLenFactrAlt
        {
            get { return _fMinBukLenFactrAlt; }
            set { _fMinBukLenFactrAlt = value; }
        }
        public float fPROPBuklLenFactrAlt
        {
            get { return _fPROPBuklLenFactrAlt; }
            set { _fPROPBuklLenFactrAlt = value; }
        }
        public float fRROPBuklLenFactrAlt
        {
            get { return _fRROPBuklLenFactrAlt; }
            set { _fRROPBuklLenFactrAlt = value; }
        }
        /// <summary>
        /// Initialize sets both this and BucklingLengthCalcMethod to BM_TRICHE. Copy assigns the
        /// enum values separately, so changing one never changes the other.
        /// </summary>
        public BuckleMethod BucklingLengthCalcMethodAlt
        {
            get { return _bucklingLengthCalcMethodAlt; }
            set { _bucklingLengthCalcMethodAlt = value; }
        }
        /// <summary>
        /// Copy does not replace this reference. It calls Copy on the MaxWebShear instance already
        /// held here, so any other holder of that instance sees the new values. The value must stay
        /// non-null on both instances for Copy, and on this instance for Clone.
        /// </summary>
        public MaxWebShear MaxWebShearTension
        {
            get { return _maxWebShearTension; }
            set { _maxWebShearTension = value; }
        }
        /// <summary>
        /// The compression object follows the same rule as MaxWebShearTension. Initialize creates a
        /// separate instance for each, so the two never start out shared.
        /// </summary>
        public MaxWebShear MaxWebShearCompression
        {
            get { return _maxWebShearCompression; }
            set { _maxWebShearCompression = value; }
        }
        /// <summary>
        /// These four framing flags all start false and are copied by value.
        /// </summary>
        public bool StayTrussWithPntLds
        {
            get { return _stayTrussWithPntLds; }
            set { _stayTrussWithPntLds = value; }
        }
        public bool FrameForGirderJacks
        {
            get { return _frameForGirderJacks; }
            set { _frameForGirderJacks = value; }
        }
        public bool FrameForGirderTruss
        {
            get { return _frameForGirderTruss; }
            set { _frameForGirderTruss = value; }
        }
        public bool FrameIfScabs
        {
            get { return _frameIfScabs; }
            set { _frameIfScabs = value; }
        }
        /// <summary>
        /// The roof, floor and floor-warning span/depth ratios are independent floats. Each starts
        /// at 0.0f, and no check orders the warning value against the floor value.
        /// </summary>
        public float fMaxSpanDepthRatioRoof
        {
            get { return _fMaxSpanDepthRatioRoof; }
            set { _fMaxSpanDepthRatioRoof = value; }
        }
        public float fMaxSpanDepthRatioFloor
        {
            get { return _fMaxSpanDepthRatioFloor; }
            set { _fMaxSpanDepthRatioFloor = value; }
        }
        public float fMaxSpanDepthRatioFloorForWarning
        {
            get { return _fMaxSpanDepthRatioFloorForWarning; }
            set { _fMaxSpanDepthRatioFloorForWarning = value; }
        }
        public BuckleMethod BucklingLengthCalcMethod
        {
            get { return _bucklingLengthCalcMethod; }
            set { _bucklingLengthCalcMethod = value; }
        }
        /// <summary>
        /// This flag and the heel panel settings below start as false and 0.0f. They are stored
        /// independently of which BuckleMethod is selected.
        /// </summary>
        public bool ApplyFrmMomAndBuckLenReductions
        {
            get { return _applyFrmMomAndBuckLenReductions; }
            set { _applyFrmMomAndBuckLenReductions = value; }
        }
        public bool ModifyHeelPnlBucklingLengthForFrameMethod
        {
            get { return _modifyHeelPnlBucklingLengthForFrameMethod; }
            set { _modifyHeelPnlBucklingLengthForFrameMethod = value; }
        }
        public float fMaxHeelPnlBucklingLenModForFrame
        {
            get { return _fMaxHeelPnlBucklingLenModForFrame; }
            set { _fMaxHeelPnlBucklingLenModForFrame = value; }
        }
        public float fMaxHeelPnlAngleBetweenChordsForBucklingLenMod
        {
            get { return _fMaxHeelPnlAngleBetweenChordsForBucklingLenMod; }
            set { _fMaxHeelPnlAngleBetweenChordsForBucklingLenMod = value; }
        }
        /// <summary>
        /// The stressed-volume flag and the seven factors that follow (the three fK_m values and
        /// two factor pairs, one pair with the LSL suffix) all reset to false or 0.0f.
        /// </summary>
        public bool AccountForStressedVolume
        {
            get { return _accountForStressedVolume; }
            set { _accountForStressedVolume = value; }
        }
        public float fK_m11_StrVol
        {
            get { return _fK_m11_StrVol; }
            set { _fK_m11_StrVol = value; }
        }
        public float fK_m15_StrVol
        {
            get { return _fK_m15_StrVol; }
            set { _fK_m15_StrVol = value; }
        }
        public float fK_m25_StrVol
        {
            get { return _fK_m25_StrVol; }
            set { _fK_m25_StrVol = value; }
        }
        public float fFactor1_StrVol
        {
            get { return _fFactor1_StrVol; }
            set { _fFactor1_StrVol = value; }
        }
        public float fFactor2_StrVol
        {
            get { return _fFactor2_StrVol; }
            set { _fFactor2_StrVol = value; }
        }
        public float fFactor1_StrVolLSL
        {
            get { return _fFactor1_StrVolLSL; }
            set { _fFactor1_StrVolLSL = value; }
        }
        public float fFactor2_StrVolLSL
        {
            get { return _fFactor2_StrVolLSL; }
            set { _fFactor2_StrVolLSL = value; }
        }
        /// <summary>
        /// ModifyPnlMom and fPnlPntMomFactor are stored separately. Initialize sets them to false
        /// and 0.0f.
        /// </summary>
        public bool ModifyPnlMom
        {
            get { return _modifyPnlMom; }
            set { _modifyPnlMom = value; }
        }
        public float fPnlPntMomFactor
        {
            get { return _fPnlPntMomFactor; }
            set { _fPnlPntMomFactor = value; }
        }
        public float fMinDOLForMaxL_D
        {
            get { return _fMinDOLForMaxL_D; }
            set { _fMinDOLForMaxL_D = value; }
        }
        public float fPurlinSwitchTrussSpac
        {
            get { return _fPurlinSwitchTrussSpac; }
            set { _fPurlinSwitchTrussSpac = value; }
        }
        /// <summary>
        /// The three bracing values start at 0.0f and are copied by value.
        /// </summary>
        public float fBracingEndOffset
        {
            get { return _fBracingEndOffset; }
            set { _fBracingEndOffset = value; }
        }
        public float fBracingHeelHeight
        {
            get { return _fBracingHeelHeight; }
            set { _fBracingHeelHeight = value; }
        }
        public float fBracingJntSpliceTol
        {
            get { return _fBracingJntSpliceTol; }
            set { _fBracingJntSpliceTol = value; }
        }
        /// <summary>
        /// This spacing, MinPlyForRepStress (an int starting at 0) and bRepStress are kept as
        /// unrelated fields. Nothing here enforces a combination between them.
        /// </summary>
        public float fMaxSpacingForRepStress
        {
            get { return _fMaxSpacingForRepStress; }
            set { _fMaxSpacingForRepStress = value; }
        }
        public int MinPlyForRepStress
        {
            get { return _minPlyForRepStress; }
            set { _minPlyForRepStress = value; }
        }
        public bool GirdConnFailIsDsnPrblm
        {
            get { return _girdConnFailIsDsnPrblm; }
            set { _girdConnFailIsDsnPrblm = value; }
        }
        /// <summary>
        /// The net section tension value and its end limit start at 0.0f. No ordering between them
        /// is checked.
        /// </summary>
        public float fMaxNetSectionTension
        {
            get { return _fMaxNetSectionTension; }
            set { _fMaxNetSectionTension = value; }
        }
        public float fMaxNetSectionTensionEndLimit
        {
            get { return _fMaxNetSectionTensionEndLimit; }
            set { _fMaxNetSectionTensionEndLimit = value; }
        }
        public float fMaxLoadSharePurlinSpacing
        {
            get { return _fMaxLoadSharePurlinSpacing; }
            set { _fMaxLoadSharePurlinSpacing = value; }
        }
        public float fScabDevelopmentLength
        {
            get { return _fScabDevelopmentLength; }
            set { _fScabDevelopmentLength = value; }
        }
        public float fMinimumScabLength
        {
            get { return _fMinimumScabLength; }
            set { _fMinimumScabLength = value; }
        }
        public float fMaxInteriorJointBraceDist
        {
            get { return _fMaxInteriorJointBraceDist; }
            set { _fMaxInteriorJointBraceDist = value; }
        }
        /// <summary>
        /// No check keeps the minimum nailing angle at or below the maximum angle. Both start at
        /// 0.0f.
        /// </summary>
        public float fMinVertPlyToPlyNailingAngle
        {
            get { return _fMinVertPlyToPlyNailingAngle; }
            set { _fMinVertPlyToPlyNailingAngle = value; }
        }
        public float fMaxVertPlyToPlyNailingAngle
        {
            get { return _fMaxVertPlyToPlyNailingAngle; }
            set { _fMaxVertPlyToPlyNailingAngle = value; }
        }
        public float fMaxPlyToPlyNailingVertMbrDist
        {
            get { return _fMaxPlyToPlyNailingVertMbrDist; }
            set { _fMaxPlyToPlyNailingVertMbrDist = value; }
        }
        public float fBearingBlockLength
        {
            get { return _fBearingBlockLength; }
            set { _fBearingBlockLength = value; }
        }
        public float fDoubleHingeGap
        {
            get { return _fDoubleHingeGap; }
            set { _fDoubleHingeGap = value; }
        }
        /// <summary>
        /// This int is backed by _nCSIRanges and is stored apart from the fCSIRanges array.
        /// Initialize sets it to 0 while the array already has five slots, so its value is not the
        /// array length.
        /// </summary>
        public int CSIRanges
        {
            get { return _nCSIRanges; }
            set { _nCSIRanges = value; }
        }
        /// <summary>
        /// The setter stores the caller's array itself, so later writes to that array show through
        /// here. Copy writes five elements into whatever array is held, so an array shorter than
        /// five throws IndexOutOfRangeException there. Clone copies the full length and throws
        /// NullReferenceException if the array is null.
        /// </summary>
        public float[] fCSIRanges
        {
            get { return _fCSIRanges; }
            set { _fCSIRanges = value; }
        }
        /// <summary>
        /// The repair distances and scab lengths below are independent floats starting at 0.0f. No
        /// check keeps a minimum connection length at or below the matching maximum.
        /// </summary>
        public float fRepairDistFromJoint
        {
            get { return _fRepairDistFromJoint; }
            set { _fRepairDistFromJoint = value; }
        }
        public float fJointsNearDamageDist
        {
            get { return _fJointsNearDamageDist; }
            set { _fJointsNearDamageDist = value; }
        }
        public float fRepairScabMinLength
        {
            get { return _fRepairScabMinLength; }
            set { _fRepairScabMinLength = value; }
        }
        public float fRepairScabMinLengthConnection
        {
            get { return _fRepairScabMinLengthConnection; }
            set { _fRepairScabMinLengthConnection = value; }
        }
        public float fRepairScabMaxLengthConnection
        {
            get { return _fRepairScabMaxLengthConnection; }
            set { _fRepairScabMaxLengthConnection = value; }
        }
        public float fRepairScabMaxAxialForceForScabOneSide
        {
            get { return _fRepairScabMaxAxialForceForScabOneSide; }
            set { _fRepairScabMaxAxialForceForScabOneSide = value; }
        }
        /// <summary>
        /// This int starts at 0, and Copy transfers it by value like the float repair settings
        /// around it.
        /// </summary>
        public int MaxRepairsOnTruss
        {
            get { return _maxRepairsOnTruss; }
            set { _maxRepairsOnTruss = value; }
        }
        /// <summary>
        /// The three gusset limits here start at 0.0f. RepairGussetDoMomentCheck starts false.
        /// </summary>
        public float fRepairGussetMaxDepthForStrengthChecking
        {
            get { return _fRepairGussetMaxDepthForStrengthChecking; }
            set { _fRepairGussetMaxDepthForStrengthChecking = value; }
        }
        public float fRepairGussetMaxDennyTriangle
        {
            get { return _fRepairGussetMaxDennyTriangle; }
            set { _fRepairGussetMaxDennyTriangle = value; }
        }
        public float fRepairGussetMinThicknessForFloorTruss
        {
            get { return _fRepairGussetMinThicknessForFloorTruss; }
            set { _fRepairGussetMinThicknessForFloorTruss = value; }
        }
        public bool RepairGussetDoMomentCheck
        {
            get { return _repairGussetDoMomentCheck; }
            set { _repairGussetDoMomentCheck = value; }
        }
        /// <summary>
        /// This ratio and fMaxAtticFloorSpanDepthRatioForWarning further down are separate values.
        /// Both start at 0.0f.
        /// </summary>
        public float fMaxAtticFloorSpanDepthRatio
        {
            get { return _fMaxAtticFloorSpanDepthRatio; }
            set { _fMaxAtticFloorSpanDepthRatio = value; }
        }
        /// <summary>
        /// Copy and Clone both treat this value as a AlmedexStressModificationFactors, so any value
        /// assigned here must be of that type.
        /// </summary>
        public LormeNix.Defaults.StressModificationFactors smFacts
        {
            get { return _smFacts; }
            set { _smFacts = value; }
        }
        /// <summary>
        /// The semi-rigid pitch-break factor starts at 0.0f and is copied by value.
        /// </summary>
        public float fSemiRigidPitchBreakEfficiencyFactor
        {
            get { return _fSemiRigidPitchBreakEfficiencyFactor; }
            set { _fSemiRigidPitchBreakEfficiencyFactor = value; }
        }
        /// <summary>
        /// The panel racking relative limit and its wind counterpart are each stored separately.
        /// Changing the non-wind value does not update the wind value.
        /// </summary>
        public float fPanelRackingRelativeDeflectionLimit
        {
            get { return _fPanelRackingRelativeDeflectionLimit; }
            set { _fPanelRackingRelativeDeflectionLimit = value; }
        }
        public float fPanelRackingAbsoluteMinimumDeflectionLimit
        {
            get { return _fPanelRackingAbsoluteMinimumDeflectionLimit; }
            set { _fPanelRackingAbsoluteMinimumDeflectionLimit = value; }
        }
        /// <summary>
        /// The deflection length factor has no wind counterpart. Both the wind and non-wind racking
        /// checks share this single value wherever they read it.
        /// </summary>
        public float fPanelRackingDeflectionLengthFactor
        {
            get { return _fPanelRackingDeflectionLengthFactor; }
            set { _fPanelRackingDeflectionLengthFactor = value; }
        }
        public float fPanelRackingRelativeDeflectionLimitWind
        {
            get { return _fPanelRackingRelativeDeflectionLimitWind; }
            set { _fPanelRackingRelativeDeflectionLimitWind = value; }
        }
        public float fPanelRackingAbsoluteMinimumDeflectionLimitWind
        {
            get { return _fPanelRackingAbsoluteMinimumDeflectionLimitWind; }
            set { _fPanelRackingAbsoluteMinimumDeflectionLimitWind = value; }
        }
        public float fMaxAtticFloorSpanDepthRatioForWarning
        {
            get { return _fMaxAtticFloorSpanDepthRatioForWarning; }
            set { _fMaxAtticFloorSpanDepthRatioForWarning = value; }
        }
        /// <summary>
        /// The added-creep span/depth ratio starts at 0.0f and is copied by value.
        /// </summary>
        public float fMinSpanDepthRatioForAddedCreep
        {
            get { return _fMinSpanDepthRatioForAddedCreep; }
            set { _fMinSpanDepthRatioForAddedCreep = value; }
        }
        /// <summary>
        /// Copy fills the table already held here instead of replacing it, so this reference must
        /// be non-null on both instances. Clone replaces it with the table's own Clone result.
        /// </summary>
        public MaximumPanelLengthTable MaxPanelLengthTable
        {
            get { return _maxPanelLengthTable; }
            set { _maxPanelLengthTable = value; }
        }
        /// <summary>
        /// Copy and Clone both store a clone of the source's chord mode object. The value must be
        /// non-null on the instance being read, or the Clone call throws.
        /// </summary>
        public ElasticModulusModes TopChord
        {
            get { return _topChord; }
            set { _topChord = value; }
        }
        public ElasticModulusModes BotChord
        {
            get { return _botChord; }
            set { _botChord = value; }
        }
        public ElasticModulusModes WebChord
        {
            get { return _webChord; }
            set { _webChord = value; }
        }
        /// <summary>
        /// SystemEffects follows the same clone-on-copy rule as the chord modes, so a copied
        /// instance never shares this settings object with its source.
        /// </summary>
        public SystemEffectsSettings SystemEffects
        {
            get { return _systemEffects; }
            set { _systemEffects = value; }
        }
        public float fSemiRigidAxialTransfer
        {
            get { return _fSemiRigidAxialTransfer; }
            set { _fSemiRigidAxialTransfer = value; }
        }
        /// <summary>
        /// The advanced analog efficiency and axial transfer values, the semi-rigid axial transfer
        /// value and the two fictive modulus values all start at 0.0f.
        /// </summary>
        public float fAdvancedAnalogJointEfficiency
        {
            get { return _fAdvancedAnalogJointEfficiency; }
            set { _fAdvancedAnalogJointEfficiency = value; }
        }
        public float fAdvancedAnalogAxialTransfer
        {
            get { return _fAdvancedAnalogAxialTransfer; }
            set { _fAdvancedAnalogAxialTransfer = value; }
        }
        public float fFictiveModulusE1
        {
            get { return _fFictiveModulusE1; }
            set { _fFictiveModulusE1 = value; }
        }
        public float fFictiveModulusE2
        {
            get { return _fFictiveModulusE2; }
            set { _fFictiveModulusE2 = value; }
        }

        /// <summary>
        /// This flag starts false. Copy and Clone transfer it by value, the same as the analysis
        /// settings.
        /// </summary>
        public bool ShowAdvancedAnalysisMethodOption
        {
            get { return _showAdvancedAnalysisMethodOption; }
            set { _showAdvancedAnalysisMethodOption = value; }
        }

        #region "Limiting Structural Sheathing"
        /// <summary>
        /// The list may be null: Copy and Clone both keep null as null. Otherwise they build a new
        /// list holding the same IMaterial references, so adding or removing items in one list
        /// leaves the other unchanged, but a change to a material object shows in both.
        /// </summary>
        public System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> StructuralSheathing
        {
            get { return _structuralSheathing; }
            set { _structuralSheathing = value; }
        }
        #endregion

        #region "Private Variables"
        /// <summary>
        /// No field has an initializer. Initialize assigns every field listed here, so it, not the
        /// declarations, defines the default state.
        /// </summary>
        bool _useCompSecFactorForStackedMbrs;
        bool _useCompSecFactorForPlies;
        bool _useScabBendingStiffX;
        bool _useScabBendingStiffY;
        bool _useScabAxialStiff;
        float _fIxxFactr;
        float _fIyyFactr;
        bool _pinnedSplices;
        bool _checkTCDeflnPath;
        bool _upLumberBC;
        float _maxTensLoverD;
        float _maxCompLoverD;
        float _maximumUnbrLen;
        float _minimumUnbrLen;
        float _maxCompUnbrLen;
        bool _useScabCompSecFactorInPlane;
        bool _useScabCompSecFactorOutOfPlane;
        float _fScabIxxFactr;
        float _fScabIyyFactr;
        float _fScabIxxLoadSharingEfficiencyFactr;
        float _fScabAxLoadSharingEfficiencyFactr;
        bool _includeInPlaneParallelAxisTermsForMainMbrs;
        bool _includeOutOfPlaneParallelAxisTermsForMainMbrs;
        bool _includeInPlaneParallelAxisTermsForScabs;
        bool _includeOutOfPlaneParallelAxisTermsForScabs;
        float _fEC5GammaDeflX;
        float _fEC5GammaDeflY;
        float _fEC5GammaStrengthX;
        float _fEC5GammaStrengthY;
        bool _useCompSectFactorForStackedMbrsAlt;
        float _fIxxFactrAlt;
        float _fSxxFactrAlt;
        bool _useAltCompSecFactorForStackedRafters;
        float _fIxxFactrAltStackedRafters;
        float _fSxxFactrAltStackedRafters;
        bool _panelEndZonePercent;
        float _fFlatPurlinAdjFactor;
        float _fFlatPurlinAdjOffset;
        float _fMaxSpacingForFlatPurlins;
        float _fPanelEndZone;
        float _fMaxCompLoverDforElim;
        float _buklLenFactr;
        float _webBuklLenFactr;
        float _fOBuklLenFactr;
        float _fPRBuklLenFactr;
        float _fPPBuklLenFactr;
        float _fIPBuklLenFactr;
        float _fBuklLenFactrAlt;
        float _fWBuklLenFactrAlt;
        float _fOBuklLenFactrAlt;
        float _fPRBuklLenFactrAlt;
        float _fPPBuklLenFactrAlt;
        float _fIPBuklLenFactrAlt;
        float _fMinBukLenFactrAlt;
        float _fPROPBuklLenFactrAlt;
        float _fRROPBuklLenFactrAlt;
        BuckleMethod _bucklingLengthCalcMethodAlt;
        MaxWebShear _maxWebShearTension;
        MaxWebShear _maxWebShearCompression;
        bool _stayTrussWithPntLds;
        bool _frameForGirderJacks;
        bool _frameForGirderTruss;
        bool _frameIfScabs;
        float _fMaxSpanDepthRatioRoof;
        float _fMaxSpanDepthRatioFloor;
        float _fMaxSpanDepthRatioFloorForWarning;
        BuckleMethod _bucklingLengthCalcMethod;
        bool _applyFrmMomAndBuckLenReductions;
        bool _modifyHeelPnlBucklingLengthForFrameMethod;
        float _fMaxHeelPnlBucklingLenModForFrame;
        float _fMaxHeelPnlAngleBetweenChordsForBucklingLenMod;
        bool _accountForStressedVolume;
        float _fK_m11_StrVol;
        float _fK_m15_StrVol;
        float _fK_m25_StrVol;
        float _fFactor1_StrVol;
        float _fFactor2_StrVol;
        float _fFactor1_StrVolLSL;
        float _fFactor2_StrVolLSL;
        bool _modifyPnlMom;
        float _fPnlPntMomFactor;
        float _fMinDOLForMaxL_D;
        float _fPurlinSwitchTrussSpac;
        float _fBracingEndOffset;
        float _fBracingHeelHeight;
        float _fBracingJntSpliceTol;
        float _fMaxSpacingForRepStress;
        int _minPlyForRepStress;
        bool _girdConnFailIsDsnPrblm;
        /// <summary>
        /// This is the backing field for bRepStress, placed away from the other flag fields.
        /// </summary>
        bool _bRepStress;
        float _fMaxNetSectionTension;
        float _fMaxNetSectionTensionEndLimit;
        float _fMaxLoadSharePurlinSpacing;
        float _fScabDevelopmentLength;
        float _fMinimumScabLength;
        float _fMaxInteriorJointBraceDist;
        float _fMinVertPlyToPlyNailingAngle;
        float _fMaxVertPlyToPlyNailingAngle;
        float _fMaxPlyToPlyNailingVertMbrDist;
        float _fBearingBlockLength;
        float _fDoubleHingeGap;
        /// <summary>
        /// This is the backing field for the CSIRanges count. Its name differs from the property it
        /// backs.
        /// </summary>
        int _nCSIRanges;
        /// <summary>
        /// This array is replaced by Initialize and Clone, but Copy only overwrites its elements in
        /// place.
        /// </summary>
        float[] _fCSIRanges;
        float _fRepairDistFromJoint;
        float _fJointsNearDamageDist;
        float _fRepairScabMinLength;
        float _fRepairScabMinLengthConnection;
        float _fRepairScabMaxLengthConnection;
        float _fRepairScabMaxAxialForceForScabOneSide;
        int _maxRepairsOnTruss;
        float _fRepairGussetMaxDepthForStrengthChecking;
        float _fRepairGussetMaxDennyTriangle;
        float _fRepairGussetMinThicknessForFloorTruss;
        bool _repairGussetDoMomentCheck;
        float _fMaxAtticFloorSpanDepthRatio;
        /// <summary>
        /// Copy never reassigns this field. It copies into the existing object, so that object
        /// keeps its identity across Copy.
        /// </summary>
        LormeNix.Defaults.StressModificationFactors _smFacts;
        float _fSemiRigidPitchBreakEfficiencyFactor;
        float _fPanelRackingRelativeDeflectionLimit;
        float _fPanelRackingAbsoluteMinimumDeflectionLimit;
        float _fPanelRackingDeflectionLengthFactor;
        float _fPanelRackingRelativeDeflectionLimitWind;
        float _fPanelRackingAbsoluteMinimumDeflectionLimitWind;
        float _fMaxAtticFloorSpanDepthRatioForWarning;
        float _fMinSpanDepthRatioForAddedCreep;
        MaximumPanelLengthTable _maxPanelLengthTable;
        ElasticModulusModes _topChord;
        ElasticModulusModes _botChord;
        ElasticModulusModes _webChord;
        SystemEffectsSettings _systemEffects;
        float _fSemiRigidAxialTransfer;
        float _fAdvancedAnalogJointEfficiency;
        float _fAdvancedAnalogAxialTransfer;
        float _fFictiveModulusE1;
        float _fFictiveModulusE2;
        bool _showAdvancedAnalysisMethodOption;
        /// <summary>
        /// This field is null only if a caller or Copy/Clone sets it so. Initialize always creates
        /// an empty list.
        /// </summary>
        System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> _structuralSheathing;
        #endregion

        #region "Constructors"
        /// <summary>
        /// The constructor calls the virtual Initialize. An override in a derived class therefore
        /// runs before that class's constructor body has executed.
        /// </summary>
        public EngrInfo() 
	    {
            Initialize();
	    }
        #endregion

        #region "Methods"
        /// <summary>
        /// This method can be called again at any time to reset the instance. Each call creates new
        /// helper objects, a new CSI array and a new sheathing list, so references taken before the
        /// call no longer reflect this object's state.
        /// </summary>
        public virtual void Initialize()
        {
            // The scalars below can be set in any order because every setter just stores its
            // value. No setting depends on another having been set first.
            UseCompSecFactorForStackedMbrs = false;
            UseCompSecFactorForPlies = false;
            UseScabBendingStiffX = false;
            UseScabBendingStiffY = false;
            UseScabAxialStiff = false;
            fIxxFactr = 0.0f;
            fIyyFactr = 0.0f;
            PinnedSplices = false;
            CheckTCDeflnPath = false;
            UpLumberBC = false;
            MaxTensLoverD = 0.0f;
            MaxCompLoverD = 0.0f;
            BuklLenFactr = 0.0f;
            WebBuklLenFactr = 0.0f;
            MaximumUnbrLen = 0.0f;
            MinimumUnbrLen = 0.0f;
            MaxCompUnbrLen = 0.0f;
            bRepStress = false;
            UseScabCompSecFactorInPlane = false;
            UseScabCompSecFactorOutOfPlane = false;
            fScabIxxFactr = 0.0f;
            fScabIyyFactr = 0.0f;
            fScabIxxLoadSharingEfficiencyFactr = 0.0f;
            fScabAxLoadSharingEfficiencyFactr = 0.0f;
            IncludeInPlaneParallelAxisTermsForMainMbrs = false;
            IncludeOutOfPlaneParallelAxisTermsForMainMbrs = false;
            IncludeInPlaneParallelAxisTermsForScabs = false;
            IncludeOutOfPlaneParallelAxisTermsForScabs = false;
            fEC5GammaDeflX = 0.0f;
            fEC5GammaDeflY = 0.0f;
            fEC5GammaStrengthX = 0.0f;
            fEC5GammaStrengthY = 0.0f;
            UseCompSectFactorForStackedMbrsAlt = false;
            fIxxFactrAlt = 0.0f;
            fSxxFactrAlt = 0.0f;
            UseAltCompSecFactorForStackedRafters = false;
            fIxxFactrAltStackedRafters = 0.0f;
            fSxxFactrAltStackedRafters = 0.0f;
            PanelEndZonePercent = false;
            fFlatPurlinAdjFactor = 0.0f;
            fFlatPurlinAdjOffset = 0.0f;
            fMaxSpacingForFlatPurlins = 0.0f;
            fPanelEndZone = 0.0f;
            fMaxCompLoverDforElim = 0.0f;
            fOBuklLenFactr = 0.0f;
            fPRBuklLenFactr = 0.0f;
            fPPBuklLenFactr = 0.0f;
            fIPBuklLenFactr = 0.0f;
            fBuklLenFactrAlt = 0.0f;
            fWBuklLenFactrAlt = 0.0f;
            fOBuklLenFactrAlt = 0.0f;
            fPRBuklLenFactrAlt = 0.0f;
            fPPBuklLenFactrAlt = 0.0f;
            fIPBuklLenFactrAlt = 0.0f;
            fMinBukLenFactrAlt = 0.0f;
            fPROPBuklLenFactrAlt = 0.0f;
            fRROPBuklLenFactrAlt = 0.0f;
            this.BucklingLengthCalcMethodAlt = BuckleMethod.BM_TRICHE;
            // A separate MaxWebShear is created for tension and for compression. Copy later fills
            // these same instances, so they must exist before Copy is used.
            this.MaxWebShearTension = new MaxWebShear();
            this.MaxWebShearCompression = new MaxWebShear();
            this.StayTrussWithPntLds = false;
            this.FrameForGirderJacks = false;
            this.FrameForGirderTruss = false;
            this.FrameIfScabs = false;
            this.fMaxSpanDepthRatioRoof = 0.0f;
            this.fMaxSpanDepthRatioFloor = 0.0f;
            this.fMaxSpanDepthRatioFloorForWarning = 0.0f;
            this.BucklingLengthCalcMethod = BuckleMethod.BM_TRICHE;
            this.ApplyFrmMomAndBuckLenReductions = false;
            this.ModifyHeelPnlBucklingLengthForFrameMethod = false;
            this.fMaxHeelPnlBucklingLenModForFrame = 0.0f;
            this.fMaxHeelPnlAngleBetweenChordsForBucklingLenMod = 0.0f;
            this.AccountForStressedVolume = false;
            this.fK_m11_StrVol = 0.0f;
            this.fK_m15_StrVol = 0.0f;
            this.fK_m25_StrVol = 0.0f;
            this.fFactor1_StrVol = 0.0f;
            this.fFactor2_StrVol = 0.0f;
            this.fFactor1_StrVolLSL = 0.0f;
            this.fFactor2_StrVolLSL = 0.0f;
            this.ModifyPnlMom = false;
            this.fPnlPntMomFactor = 0.0f;
            this.fMinDOLForMaxL_D = 0.0f;
            this.fPurlinSwitchTrussSpac = 0.0f;
            this.fBracingEndOffset = 0.0f;
            this.fBracingHeelHeight = 0.0f;
            this.fBracingJntSpliceTol = 0.0f;
            this.fMaxSpacingForRepStress = 0.0f;
            // The int settings start at 0, the same as the floats.
            this.MinPlyForRepStress = 0;
            this.GirdConnFailIsDsnPrblm = false;
            this.fMaxNetSectionTension = 0.0f;
            this.fMaxNetSectionTensionEndLimit = 0.0f;
            this.fMaxLoadSharePurlinSpacing = 0.0f;
            this.fScabDevelopmentLength = 0.0f;
            this.fMinimumScabLength = 0.0f;
            this.fMaxInteriorJointBraceDist = 0.0f;
            this.fMinVertPlyToPlyNailingAngle = 0.0f;
            this.fMaxVertPlyToPlyNailingAngle = 0.0f;
            this.fMaxPlyToPlyNailingVertMbrDist = 0.0f;
            this.fBearingBlockLength = 0.0f;
            this.fDoubleHingeGap = 0.0f;
            // The count is set to 0 while the array below gets five slots. The two values are not
            // kept in step anywhere in this class.
            this.CSIRanges = 0;
            // After this loop all five slots hold 0.0f. Copy depends on this array having at least
            // five entries.
            this.fCSIRanges = new float[5];
            for (int x = 0; x < 5; x++)
                this.fCSIRanges[x] = 0.0f;
            this.fRepairDistFromJoint = 0.0f;
            this.fJointsNearDamageDist = 0.0f;
            this.fRepairScabMinLength = 0.0f;
            this.fRepairScabMinLengthConnection = 0.0f;
            this.fRepairScabMaxLengthConnection = 0.0f;
            this.fRepairScabMaxAxialForceForScabOneSide = 0.0f;
            this.MaxRepairsOnTruss = 0;
            this.fRepairGussetMaxDepthForStrengthChecking = 0.0f;
            this.fRepairGussetMaxDennyTriangle = 0.0f;
            this.fRepairGussetMinThicknessForFloorTruss = 0.0f;
            this.RepairGussetDoMomentCheck = false;
            this.fMaxAtticFloorSpanDepthRatio = 0.0f;
            // StressModificationFactors derives from AlmedexStressModificationFactors, the type
            // that Copy and Clone cast smFacts to.
            this.smFacts = new LormeNix.Defaults.StressModificationFactors();
            // The semi-rigid and fictive modulus values reset to 0.0f before the nonzero panel
            // racking defaults are set.
            this.fSemiRigidPitchBreakEfficiencyFactor = 0.0f;
            this.fSemiRigidAxialTransfer = 0.0f;
            this.fAdvancedAnalogJointEfficiency = 0.0f;
            this.fAdvancedAnalogAxialTransfer = 0.0f;
            this.fFictiveModulusE1 = 0.0f;
            this.fFictiveModulusE2 = 0.0f;
            // These are the only numeric settings Initialize sets to nonzero values: 120 for both
            // relative limits, 0.50 for both absolute minimums, and 2.0 for the length factor.
            this.fPanelRackingRelativeDeflectionLimit = 120.0f;
            this.fPanelRackingAbsoluteMinimumDeflectionLimit = 0.50f;
            this.fPanelRackingDeflectionLengthFactor = 2.0f;
            this.fPanelRackingRelativeDeflectionLimitWind = 120.0f;
            this.fPanelRackingAbsoluteMinimumDeflectionLimitWind = 0.50f;
            this.fMaxAtticFloorSpanDepthRatioForWarning = 0.0f;
            this.fMinSpanDepthRatioForAddedCreep = 0.0f;
            // From here on the backing fields are written directly rather than through properties.
            // Because the setters only store their value, the result is the same.
            this._maxPanelLengthTable = new MaximumPanelLengthTable();
            this._topChord = new ElasticModulusModes();
            this._botChord = new ElasticModulusModes();
            this._webChord = new ElasticModulusModes();
            this._systemEffects = new SystemEffectsSettings();
            this._showAdvancedAnalysisMethodOption = false;
            // The sheathing list starts empty, not null, so code reading it right after
            // construction can enumerate it without a null check.
            this._structuralSheathing = new System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial>();
        }

        /// <summary>
        /// This method overwrites this instance from another one and returns without changes when
        /// from is null or is this same object. Returning on the same object also keeps the nested
        /// Copy calls from reading and writing one object at once. This method is virtual, so a
        /// derived class can extend it to cover its own fields.
        /// </summary>
        public virtual void Copy(EngrInfo from)
        {
            //if in mem object
            if (from == null || ReferenceEquals(this, from))
                return;

            // The scalars are plain assignments. Their order does not matter, and each one
            // replaces the value Initialize or an earlier Copy left here.
            this.UseCompSecFactorForStackedMbrs = from.UseCompSecFactorForStackedMbrs;
            this.UseCompSecFactorForPlies = from.UseCompSecFactorForPlies;
            this.UseScabBendingStiffX = from.UseScabBendingStiffX;
            this.UseScabBendingStiffY = from.UseScabBendingStiffY;
            this.UseScabAxialStiff = from.UseScabAxialStiff;
            this.fIxxFactr = from.fIxxFactr;
            this.fIyyFactr = from.fIyyFactr;
            this.PinnedSplices = from.PinnedSplices;
            this.CheckTCDeflnPath = from.CheckTCDeflnPath;
            this.UpLumberBC = from.UpLumberBC;
            this.MaxTensLoverD = from.MaxTensLoverD;
            this.MaxCompLoverD = from.MaxCompLoverD;
            this.BuklLenFactr = from.BuklLenFactr;
            this.WebBuklLenFactr = from.WebBuklLenFactr;
            this.MaximumUnbrLen = from.MaximumUnbrLen;
            this.MinimumUnbrLen = from.MinimumUnbrLen;
            this.MaxCompUnbrLen = from.MaxCompUnbrLen;
            this.UseScabCompSecFactorInPlane = from.UseScabCompSecFactorInPlane;
            this.UseScabCompSecFactorOutOfPlane = from.UseScabCompSecFactorOutOfPlane;
            this.fScabIxxFactr = from.fScabIxxFactr;
            this.fScabIyyFactr = from.fScabIyyFactr;
            this.fScabIxxLoadSharingEfficiencyFactr = from.fScabIxxLoadSharingEfficiencyFactr;
            this.fScabAxLoadSharingEfficiencyFactr = from.fScabAxLoadSharingEfficiencyFactr;
            this.IncludeInPlaneParallelAxisTermsForMainMbrs = from.IncludeInPlaneParallelAxisTermsForMainMbrs;
            this.IncludeOutOfPlaneParallelAxisTermsForMainMbrs = from.IncludeOutOfPlaneParallelAxisTermsForMainMbrs;
            this.IncludeInPlaneParallelAxisTermsForScabs = from.IncludeInPlaneParallelAxisTermsForScabs;
            this.IncludeOutOfPlaneParallelAxisTermsForScabs = from.IncludeOutOfPlaneParallelAxisTermsForScabs;
            this.fEC5GammaDeflX = from.fEC5GammaDeflX;
            this.fEC5GammaDeflY = from.fEC5GammaDeflY;
            this.fEC5GammaStrengthX = from.fEC5GammaStrengthX;
            this.fEC5GammaStrengthY = from.fEC5GammaStrengthY;
            this.UseCompSectFactorForStackedMbrsAlt = from.UseCompSectFactorForStackedMbrsAlt;
            this.fIxxFactrAlt = from.fIxxFactrAlt;
            this.fSxxFactrAlt = from.fSxxFactrAlt;
            this.UseAltCompSecFactorForStackedRafters = from.UseAltCompSecFactorForStackedRafters;
            this.fIxxFactrAltStackedRafters = from.fIxxFactrAltStackedRafters;
            this.fSxxFactrAltStackedRafters = from.fSxxFactrAltStackedRafters;
            this.PanelEndZonePercent = from.PanelEndZonePercent;
            this.fFlatPurlinAdjFactor = from.fFlatPurlinAdjFactor;
            this.fFlatPurlinAdjOffset = from.fFlatPurlinAdjOffset;
            this.fMaxSpacingForFlatPurlins = from.fMaxSpacingForFlatPurlins;
            this.fPanelEndZone = from.fPanelEndZone;
            this.fMaxCompLoverDforElim = from.fMaxCompLoverDforElim;
            this.fOBuklLenFactr = from.fOBuklLenFactr;
            this.fPRBuklLenFactr = from.fPRBuklLenFactr;
            this.fPPBuklLenFactr = from.fPPBuklLenFactr;
            this.fIPBuklLenFactr = from.fIPBuklLenFactr;
            this.fBuklLenFactrAlt = from.fBuklLenFactrAlt;
            this.fWBuklLenFactrAlt = from.fWBuklLenFactrAlt;
            this.fOBuklLenFactrAlt = from.fOBuklLenFactrAlt;
            this.fPRBuklLenFactrAlt = from.fPRBuklLenFactrAlt;
            this.fPPBuklLenFactrAlt = from.fPPBuklLenFactrAlt;
            this.fIPBuklLenFactrAlt = from.fIPBuklLenFactrAlt;
            this.fMinBukLenFactrAlt = from.fMinBukLenFactrAlt;
            this.fPROPBuklLenFactrAlt = from.fPROPBuklLenFactrAlt;
            this.fRROPBuklLenFactrAlt = from.fRROPBuklLenFactrAlt;
            // The enum is copied as a value, so a later change on either instance does not affect
            // the other.
            this.BucklingLengthCalcMethodAlt = from.BucklingLengthCalcMethodAlt;
            this.StayTrussWithPntLds = from.StayTrussWithPntLds;
            this.FrameForGirderJacks = from.FrameForGirderJacks;
            this.FrameForGirderTruss = from.FrameForGirderTruss;
            this.FrameIfScabs = from.FrameIfScabs;
            this.fMaxSpanDepthRatioRoof = from.fMaxSpanDepthRatioRoof;
            this.fMaxSpanDepthRatioFloor = from.fMaxSpanDepthRatioFloor;
            this.fMaxSpanDepthRatioFloorForWarning = from.fMaxSpanDepthRatioFloorForWarning;
            this.BucklingLengthCalcMethod = from.BucklingLengthCalcMethod;
            this.ApplyFrmMomAndBuckLenReductions = from.ApplyFrmMomAndBuckLenReductions;
            this.ModifyHeelPnlBucklingLengthForFrameMethod = from.ModifyHeelPnlBucklingLengthForFrameMethod;
            this.fMaxHeelPnlBucklingLenModForFrame = from.fMaxHeelPnlBucklingLenModForFrame;
            this.fMaxHeelPnlAngleBetweenChordsForBucklingLenMod = from.fMaxHeelPnlAngleBetweenChordsForBucklingLenMod;
            this.AccountForStressedVolume = from.AccountForStressedVolume;
            this.fK_m11_StrVol = from.fK_m11_StrVol;
            this.fK_m15_StrVol = from.fK_m15_StrVol;
            this.fK_m25_StrVol = from.fK_m25_StrVol;
            this.fFactor1_StrVol = from.fFactor1_StrVol;
            this.fFactor2_StrVol = from.fFactor2_StrVol;
            this.fFactor1_StrVolLSL = from.fFactor1_StrVolLSL;
            this.fFactor2_StrVolLSL = from.fFactor2_StrVolLSL;
            this.ModifyPnlMom = from.ModifyPnlMom;
            this.fPnlPntMomFactor = from.fPnlPntMomFactor;
            this.fMinDOLForMaxL_D = from.fMinDOLForMaxL_D;
            this.fPurlinSwitchTrussSpac = from.fPurlinSwitchTrussSpac;
            this.fBracingEndOffset = from.fBracingEndOffset;
            this.fBracingHeelHeight = from.fBracingHeelHeight;
            this.fBracingJntSpliceTol = from.fBracingJntSpliceTol;
            this.fMaxSpacingForRepStress = from.fMaxSpacingForRepStress;
            this.MinPlyForRepStress = from.MinPlyForRepStress;
            this.GirdConnFailIsDsnPrblm = from.GirdConnFailIsDsnPrblm;
            this.fMaxNetSectionTension = from.fMaxNetSectionTension;
            this.fMaxNetSectionTensionEndLimit = from.fMaxNetSectionTensionEndLimit;
            this.fMaxLoadSharePurlinSpacing = from.fMaxLoadSharePurlinSpacing;
            this.fScabDevelopmentLength = from.fScabDevelopmentLength;
            this.fMinimumScabLength = from.fMinimumScabLength;
            this.fMaxInteriorJointBraceDist = from.fMaxInteriorJointBraceDist;
            this.fMinVertPlyToPlyNailingAngle = from.fMinVertPlyToPlyNailingAngle;
            this.fMaxVertPlyToPlyNailingAngle = from.fMaxVertPlyToPlyNailingAngle;
            this.fMaxPlyToPlyNailingVertMbrDist = from.fMaxPlyToPlyNailingVertMbrDist;
            this.fBearingBlockLength = from.fBearingBlockLength;
            this.fDoubleHingeGap = from.fDoubleHingeGap;
            // Only the count is assigned here. The array elements are copied by the loop further
            // down.
            this.CSIRanges = from.CSIRanges;
            this.fRepairDistFromJoint = from.fRepairDistFromJoint;
            this.fJointsNearDamageDist = from.fJointsNearDamageDist;
            this.fRepairScabMinLength = from.fRepairScabMinLength;
            this.fRepairScabMinLengthConnection = from.fRepairScabMinLengthConnection;
            this.fRepairScabMaxLengthConnection = from.fRepairScabMaxLengthConnection;
            this.fRepairScabMaxAxialForceForScabOneSide = from.fRepairScabMaxAxialForceForScabOneSide;
            this.MaxRepairsOnTruss = from.MaxRepairsOnTruss;
            this.fRepairGussetMaxDepthForStrengthChecking = from.fRepairGussetMaxDepthForStrengthChecking;
            this.fRepairGussetMaxDennyTriangle = from.fRepairGussetMaxDennyTriangle;
            this.fRepairGussetMinThicknessForFloorTruss = from.fRepairGussetMinThicknessForFloorTruss;
            this.RepairGussetDoMomentCheck = from.RepairGussetDoMomentCheck;
            this.fMaxAtticFloorSpanDepthRatio = from.fMaxAtticFloorSpanDepthRatio;
            this.fSemiRigidPitchBreakEfficiencyFactor = from.fSemiRigidPitchBreakEfficiencyFactor;
            this.fSemiRigidAxialTransfer = from.fSemiRigidAxialTransfer;
            this.fAdvancedAnalogJointEfficiency = from.fAdvancedAnalogJointEfficiency;
            this.fAdvancedAnalogAxialTransfer = from.fAdvancedAnalogAxialTransfer;
            this.fFictiveModulusE1 = from.fFictiveModulusE1;
            this.fFictiveModulusE2 = from.fFictiveModulusE2;
            this.bRepStress = from.bRepStress;
            this.fPanelRackingRelativeDeflectionLimit = from.fPanelRackingRelativeDeflectionLimit;
            this.fPanelRackingAbsoluteMinimumDeflectionLimit = from.fPanelRackingAbsoluteMinimumDeflectionLimit;
            this.fPanelRackingDeflectionLengthFactor = from.fPanelRackingDeflectionLengthFactor;
            this.fPanelRackingRelativeDeflectionLimitWind = from.fPanelRackingRelativeDeflectionLimitWind;
            this.fPanelRackingAbsoluteMinimumDeflectionLimitWind = from.fPanelRackingAbsoluteMinimumDeflectionLimitWind;
            this.fMaxAtticFloorSpanDepthRatioForWarning = from.fMaxAtticFloorSpanDepthRatioForWarning;
            this.fMinSpanDepthRatioForAddedCreep = from.fMinSpanDepthRatioForAddedCreep;
            // These assignments store clones, so the chord modes and system effects are not shared
            // with the source.
            this.TopChord = (ElasticModulusModes)from.TopChord.Clone();
            this.BotChord = (ElasticModulusModes)from.BotChord.Clone();
            this.WebChord = (ElasticModulusModes)from.WebChord.Clone();
            this.SystemEffects = (SystemEffectsSettings)from.SystemEffects.Clone();
            this.ShowAdvancedAnalysisMethodOption = from.ShowAdvancedAnalysisMethodOption;
            // A null source list stays null. Otherwise a new list is built from the same IMaterial
            // references, so the two instances can change membership independently but still share
            // the material objects.
            this.StructuralSheathing = from.StructuralSheathing == null ? null : new System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial>(from.StructuralSheathing);

            // The loop bound is fixed at 5 rather than either array's length. With a seven-entry
            // source, indexes 5 and 6 are not copied. With a three-entry array on either side, the
            // loop throws at index 3 after all scalar assignments above have already run, leaving
            // this instance partly updated.
            for (int x = 0; x < 5; x++)
                this.fCSIRanges[x] = from.fCSIRanges[x];

            //copy contained objects
            this.MaxWebShearTension.Copy(from.MaxWebShearTension);
            // The web shear objects are copied into in place rather than replaced, so this
            // instance keeps its own MaxWebShear instances. Each one must be non-null on both
            // sides, or a NullReferenceException is raised partway through Copy.
            this.MaxWebShearCompression.Copy(from.MaxWebShearCompression);
            ((LormeNix.Defaults.AlmedexStressModificationFactors)this.smFacts).Copy((LormeNix.Defaults.AlmedexStressModificationFactors)from.smFacts);
            // The panel length table is copied into this instance's own table.
            this.MaxPanelLengthTable.Copy(from.MaxPanelLengthTable);            
        }

        /// <summary>
        /// This method returns a new object of this instance's runtime type, created by
        /// MemberwiseClone, so neither the constructor nor Initialize runs for it. Every scalar is
        /// copied by MemberwiseClone, and each reference member listed below is then replaced with
        /// a copy. Any reference fields a derived class adds stay shared unless an override handles
        /// them.
        /// </summary>
        public virtual object Clone()
        {
            // shallow copy all primitives
            EngrInfo deepCopy = (EngrInfo)this.MemberwiseClone();
            
            // copy all references
            deepCopy.fCSIRanges = new float[fCSIRanges.Length];
            // The array is rebuilt at the source's full length. For example, a five-entry array
            // gives five copied entries, and a null array throws NullReferenceException before any
            // other member is cloned.
            for (int i = 0; i < fCSIRanges.Length; ++i)
                deepCopy.fCSIRanges[i] = fCSIRanges[i];
            
            // Each web shear object is replaced by its own Clone result, so the copy and this
            // instance do not share a MaxWebShear.
            deepCopy.MaxWebShearTension = (MaxWebShear)MaxWebShearTension.Clone();
            deepCopy.MaxWebShearCompression = (MaxWebShear)MaxWebShearCompression.Clone();
            // The stored value must actually be a AlmedexStressModificationFactors. Otherwise this
            // cast throws InvalidCastException. The result passes through object because the clone
            // is converted back to the declared StressModificationFactors type.
            deepCopy.smFacts = (LormeNix.Defaults.StressModificationFactors)(object)((LormeNix.Defaults.AlmedexStressModificationFactors)smFacts).Clone();
            // The panel length table is cloned rather than shared, unlike Copy, which writes into
            // an existing table.
            deepCopy.MaxPanelLengthTable = (MaximumPanelLengthTable)MaxPanelLengthTable.Clone();            
            // The three chord mode objects are cloned, so changing one on the copy leaves this
            // instance unchanged.
            deepCopy.TopChord = (ElasticModulusModes)TopChord.Clone();
            deepCopy.BotChord = (ElasticModulusModes)BotChord.Clone();
            deepCopy.WebChord = (ElasticModulusModes)WebChord.Clone();
            // SystemEffects is cloned in the same way, and the same non-null requirement applies.
            deepCopy.SystemEffects = (SystemEffectsSettings)SystemEffects.Clone();
            // As in Copy, a null sheathing list stays null, and otherwise the new list holds the
            // same IMaterial references.
            deepCopy.StructuralSheathing = StructuralSheathing == null ? null : new System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial>(StructuralSheathing);

            // The returned object shares no array, helper object or list with this instance,
            // though the IMaterial elements in its sheathing list are still shared.
            return deepCopy;
        }
        #endregion
    }
}
