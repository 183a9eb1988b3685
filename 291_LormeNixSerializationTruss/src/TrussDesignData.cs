/*
 * Carries the stored design results and state of one truss: spans, review message collections,
 * camber, joint and panel arrays, load-case counts, status flags, deflection tables, and snow and
 * pressure-zone values. The class computes nothing. Each value is written either by the long
 * constructor or one at a time through the setters after the parameterless constructor. The long
 * constructor takes fifty-six arguments in the order the properties are declared. Counts such as
 * NLoadcases, ILCInfoAlloc and NLCsAlloc are stored values, not derived from any list here, so
 * code that changes a list has to update any related count itself.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class TrussDesignData
    {
        public TrussDesignData() { }

        /// <summary>
        /// Assigns every argument unchanged, storing lists and message collections by reference.
        /// Eight ReviewMessageCollection parameters are spread through the list, so swapping two of
        /// them compiles but puts messages under the wrong property.
        /// </summary>
        public TrussDesignData(List<TrussSpan> deflnSpan, ReviewMessageCollection reviewMessages, CAMdeflection camber, float? braceBayLength, int? iJntNo, int? nLoadcases, bool? bDesignLoadCases, float? fSpan, float? fCenter, float? fHandlingForce, float? fWetServiceFactGrn, float? fWetServiceFactDry, List<PJoint> pJoint, 
            JntMem firstJointMember, ReviewMessageCollection prmlMain, DurationOfLoadFactors smFactsEdt, TrussTypeEnum? trussType, string selectedTypeTruss, string parentEFrameFile, bool? bUnstableStructure, bool? bIllconditionedMatrix, bool? bFlatUse, bool? bParallelChordTruss, ReviewMessageCollection prmlLoading, ReviewMessageCollection prmlAnalysisBuild, ReviewMessageCollection prmlAnalysisLoadCase, 
            ReviewMessageCollection prmlLumberDesign, ReviewMessageCollection prmlPlating, ReviewMessageCollection prmlAnalog, bool? bLumOnFlat, HangersData hangersData, DesignDataFlags sDesignDataFlag, List<string> productionTrussReactionInfo, List<ConnectionJoint> jointArray, List<ConnectionPanel> panelArray, int? analysisResult, bool? bTrussDesigned, bool? bAllJointsPlated, 
            SaveDesignDataMode saveDesignDataMode, int? iLCInfoAlloc, int? nLCsAlloc, bool? bAnalogBuildFailure, bool? bAnalogBuildWarning, bool? bReadOnly, bool? bDadoCut, HeelStatus? heelStatus, bool? bPart9FlatRoofFactorNeeded, List<List<DeflectionInfo>> deflectionInfo, double? minSnow, double? minSnowUnbal, double? flatRoofSnowLoad, double? minFlatRoofSnowLoad, 
            bool? minFlatRoofSnowLoadControls, bool? minRoofLiveLoadApplied, bool? flatRoofSnowLoadRainSurchargeApplied, List<EngPressureZoneData> pressureZoneData)
        {
            DeflnSpan = deflnSpan;
            ReviewMessages = reviewMessages;
            Camber = camber;
            BraceBayLength = braceBayLength;
            IJntNo = iJntNo;
            NLoadcases = nLoadcases;
            BDesignLoadCases = bDesignLoadCases;
            FSpan = fSpan;
            FCenter = fCenter;
            FHandlingForce = fHandlingForce;
            FWetServiceFactGrn = fWetServiceFactGrn;
            FWetServiceFactDry = fWetServiceFactDry;
            PJoint = pJoint;
            FirstJointMember = firstJointMember;
            PrmlMain = prmlMain;
            SmFactsEdt = smFactsEdt;
            TrussType = trussType;
            SelectedTypeTruss = selectedTypeTruss;
            ParentEFrameFile = parentEFrameFile;
            BUnstableStructure = bUnstableStructure;
            BIllconditionedMatrix = bIllconditionedMatrix;
            BFlatUse = bFlatUse;
            BParallelChordTruss = bParallelChordTruss;
            PrmlLoading = prmlLoading;
            PrmlAnalysisBuild = prmlAnalysisBuild;
            PrmlAnalysisLoadCase = prmlAnalysisLoadCase;
            PrmlLumberDesign = prmlLumberDesign;
            PrmlPlating = prmlPlating;
            PrmlAnalog = prmlAnalog;
            BLumOnFlat = bLumOnFlat;
            HangersData = hangersData;
            SDesignDataFlag = sDesignDataFlag;
            ProductionTrussReactionInfo = productionTrussReactionInfo;
            JointArray = jointArray;
            PanelArray = panelArray;
            AnalysisResult = analysisResult;
            BTrussDesigned = bTrussDesigned;
            BAllJointsPlated = bAllJointsPlated;
            SaveDesignDataMode = saveDesignDataMode;
            ILCInfoAlloc = iLCInfoAlloc;
            NLCsAlloc = nLCsAlloc;
            BAnalogBuildFailure = bAnalogBuildFailure;
            BAnalogBuildWarning = bAnalogBuildWarning;
            BReadOnly = bReadOnly;
            BDadoCut = bDadoCut;
            HeelStatus = heelStatus;
            BPart9FlatRoofFactorNeeded = bPart9FlatRoofFactorNeeded;
            DeflectionInfo = deflectionInfo;
            MinSnow = minSnow;
            MinSnowUnbal = minSnowUnbal;
            FlatRoofSnowLoad = flatRoofSnowLoad;
            MinFlatRoofSnowLoad = minFlatRoofSnowLoad;
            MinFlatRoofSnowLoadControls = minFlatRoofSnowLoadControls;
            MinRoofLiveLoadApplied = minRoofLiveLoadApplied;
            FlatRoofSnowLoadRainSurchargeApplied = flatRoofSnowLoadRainSurchargeApplied;
            PressureZoneData = pressureZoneData;
        }

        public List<TrussSpan> DeflnSpan { get; set; }

        /// <summary>
        /// This is one of eight ReviewMessageCollection properties. Each is a separate slot, and
        /// none is merged into another here.
        /// </summary>
        public ReviewMessageCollection ReviewMessages { get; set; }

        public CAMdeflection Camber { get; set; }

        public float? BraceBayLength { get; set; }

        public int? IJntNo { get; set; }

        /// <summary>
        /// NLoadcases is a stored count only and is not checked against any list in this class.
        /// </summary>
        public int? NLoadcases { get; set; }

        public bool? BDesignLoadCases { get; set; }

        public float? FSpan { get; set; }

        public float? FCenter { get; set; }

        public float? FHandlingForce { get; set; }

        public float? FWetServiceFactGrn { get; set; }

        public float? FWetServiceFactDry { get; set; }

        public List<PJoint> PJoint { get; set; }

        public JntMem FirstJointMember { get; set; }

        public ReviewMessageCollection PrmlMain { get; set; }

        public DurationOfLoadFactors SmFactsEdt { get; set; }

        public TrussTypeEnum? TrussType { get; set; }

        public string SelectedTypeTruss { get; set; }

        public string ParentEFrameFile { get; set; }

        public bool? BUnstableStructure { get; set; }

        public bool? BIllconditionedMatrix { get; set; }

        public bool? BFlatUse { get; set; }

        public bool? BParallelChordTruss { get; set; }

        public ReviewMessageCollection PrmlLoading { get; set; }

        public ReviewMessageCollection PrmlAnalysisBuild { get; set; }

        public ReviewMessageCollection PrmlAnalysisLoadCase { get; set; }

        public ReviewMessageCollection PrmlLumberDesign { get; set; }

        public ReviewMessageCollection PrmlPlating { get; set; }

        public ReviewMessageCollection PrmlAnalog { get; set; }

        public bool? BLumOnFlat { get; set; }

        public HangersData HangersData { get; set; }

        public DesignDataFlags SDesignDataFlag { get; set; }

        public List<string> ProductionTrussReactionInfo { get; set; }

        /// <summary>
        /// JointArray and PanelArray are independent lists, and nothing links their lengths to
        /// IJntNo or to the PJoint list.
        /// </summary>
        public List<ConnectionJoint> JointArray { get; set; }

        public List<ConnectionPanel> PanelArray { get; set; }

        /// <summary>
        /// AnalysisResult is a raw int whose values are not interpreted anywhere in this class.
        /// </summary>
        public int? AnalysisResult { get; set; }

        public bool? BTrussDesigned { get; set; }

        public bool? BAllJointsPlated { get; set; }

        /// <summary>
        /// SaveDesignDataMode, like SDesignDataFlag, is not declared nullable, so it can be null
        /// only if its type is a class.
        /// </summary>
        public SaveDesignDataMode SaveDesignDataMode { get; set; }

        public int? ILCInfoAlloc { get; set; }

        public int? NLCsAlloc { get; set; }

        public bool? BAnalogBuildFailure { get; set; }

        public bool? BAnalogBuildWarning { get; set; }

        public bool? BReadOnly { get; set; }

        public bool? BDadoCut { get; set; }

        /// <summary>
        /// Being nullable, an unset heel status stays null rather than taking the default value of
        /// its type.
        /// </summary>
        public HeelStatus? HeelStatus { get; set; }

        public bool? BPart9FlatRoofFactorNeeded { get; set; }

        /// <summary>
        /// This is a list of lists. The outer list, each inner list and each entry can be null, and
        /// inner lists may differ in length, since nothing here enforces a shape.
        /// </summary>
        public List<List<DeflectionInfo>> DeflectionInfo { get; set; }

        /// <summary>
        /// The snow values from here on are double, while most earlier measures are float, so
        /// moving them into float fields needs a cast that can lose precision.
        /// </summary>
        public double? MinSnow { get; set; }

        public double? MinSnowUnbal { get; set; }

        public double? FlatRoofSnowLoad { get; set; }

        public double? MinFlatRoofSnowLoad { get; set; }

        /// <summary>
        /// These three flags are stored beside the snow loads and not derived from them. For
        /// example, MinFlatRoofSnowLoadControls keeps whatever was set even if MinFlatRoofSnowLoad
        /// later exceeds FlatRoofSnowLoad.
        /// </summary>
        public bool? MinFlatRoofSnowLoadControls { get; set; }

        public bool? MinRoofLiveLoadApplied { get; set; }

        public bool? FlatRoofSnowLoadRainSurchargeApplied { get; set; }

        public List<EngPressureZoneData> PressureZoneData { get; set; }
    }
}
