using System;
using System.Collections.Generic;
using Daldaren.ExpressionParsing;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// Where a repeated run, a beam's run or a fascia ends: at a line, at a point, or at a line offset.
    /// </summary>
    public enum RepeaterEndingType
    {
        Line,
        point,
        lineOffset
    }

    /// <summary>
    /// What a template beam's elevation is taken from: the knee wall, or a plane.
    /// </summary>
    public enum BeamElevationReferenceStyles
    {
        KneeWall,
        Plane
    }

    public enum BeamVerticalJustification
    {
        Top,
        Bottom
    }

    /// <summary>
    /// What a template ledger's elevation is taken from: the linked entity, or a plane.
    /// </summary>
    public enum LedgerElevationReferenceStyles
    {
        Entity,
        Plane
    }

    public enum LedgerVerticalJustification
    {
        Top,
        Bottom
    }

    public enum LedgerOffsetDirection
    {
        Above,
        Below
    }

    /// <summary>
    /// The side of its reference line a member is justified to, seen from the reference point: centred,
    /// up or left of the line, or down or right of it.
    /// </summary>
    public enum JustificationType
    {
        Center,
        UpLeft,
        DownRight
    }

    /// <summary>
    /// The settings of a framing template entity (part 088's auto-frame reads them): each expression
    /// setting is kept as its text (<c>...Text</c>) and read as the expression the text parses to (null
    /// when the text is empty); the others are plain values.
    /// </summary>
    public partial class FramingTemplateEntityProperties
    {
        public string AltBottomChordPlaneListText { get; set; }

        public SimpleExpression AltBottomChordPlaneList
        {
            get { return ExpressionParser.CreateExpression(AltBottomChordPlaneListText); }
        }

        public string AltEndBottomChordText { get; set; }

        public SimpleExpression AltEndBottomChord
        {
            get { return ExpressionParser.CreateExpression(AltEndBottomChordText); }
        }

        public string AltEndTopChordText { get; set; }

        public SimpleExpression AltEndTopChord
        {
            get { return ExpressionParser.CreateExpression(AltEndTopChordText); }
        }

        public string AltStartBottomChordText { get; set; }

        public SimpleExpression AltStartBottomChord
        {
            get { return ExpressionParser.CreateExpression(AltStartBottomChordText); }
        }

        public string AltStartTopChordText { get; set; }

        public SimpleExpression AltStartTopChord
        {
            get { return ExpressionParser.CreateExpression(AltStartTopChordText); }
        }

        public string AltTopChordPlaneListText { get; set; }

        public SimpleExpression AltTopChordPlaneList
        {
            get { return ExpressionParser.CreateExpression(AltTopChordPlaneListText); }
        }

        public string AlwaysUseLastTrussPropertiesText { get; set; }

        public SimpleExpression AlwaysUseLastTrussProperties
        {
            get { return ExpressionParser.CreateExpression(AlwaysUseLastTrussPropertiesText); }
        }

        public string ApplyMaintainOverhangAtInternalCornersEndText { get; set; }

        public SimpleExpression ApplyMaintainOverhangAtInternalCornersEnd
        {
            get { return ExpressionParser.CreateExpression(ApplyMaintainOverhangAtInternalCornersEndText); }
        }

        public string ApplyMaintainOverhangAtInternalCornersStartText { get; set; }

        public SimpleExpression ApplyMaintainOverhangAtInternalCornersStart
        {
            get { return ExpressionParser.CreateExpression(ApplyMaintainOverhangAtInternalCornersStartText); }
        }

        public string ApplyOverlapResolutionText { get; set; }

        public SimpleExpression ApplyOverlapResolution
        {
            get { return ExpressionParser.CreateExpression(ApplyOverlapResolutionText); }
        }

        public string BCEndCutText { get; set; }

        public SimpleExpression BCEndCut
        {
            get { return ExpressionParser.CreateExpression(BCEndCutText); }
        }

        public string BCStartCutText { get; set; }

        public SimpleExpression BCStartCut
        {
            get { return ExpressionParser.CreateExpression(BCStartCutText); }
        }

        public string BeamCappingHeightText { get; set; }

        public SimpleExpression BeamCappingHeight
        {
            get { return ExpressionParser.CreateExpression(BeamCappingHeightText); }
        }

        public string BeamDepthText { get; set; }

        public SimpleExpression BeamDepth
        {
            get { return ExpressionParser.CreateExpression(BeamDepthText); }
        }

        public string BeamElevationOffsetText { get; set; }

        public SimpleExpression BeamElevationOffset
        {
            get { return ExpressionParser.CreateExpression(BeamElevationOffsetText); }
        }

        public string BeamElevationReferencePlaneText { get; set; }

        public SimpleExpression BeamElevationReferencePlane
        {
            get { return ExpressionParser.CreateExpression(BeamElevationReferencePlaneText); }
        }

        public string BeamEndOfRunLocationText { get; set; }

        public SimpleExpression BeamEndOfRunLocation
        {
            get { return ExpressionParser.CreateExpression(BeamEndOfRunLocationText); }
        }

        public string BeamExtendText { get; set; }

        public SimpleExpression BeamExtend
        {
            get { return ExpressionParser.CreateExpression(BeamExtendText); }
        }

        public string BeamFirstOffsetText { get; set; }

        public SimpleExpression BeamFirstOffset
        {
            get { return ExpressionParser.CreateExpression(BeamFirstOffsetText); }
        }

        public string BeamIncludeLastText { get; set; }

        public SimpleExpression BeamIncludeLast
        {
            get { return ExpressionParser.CreateExpression(BeamIncludeLastText); }
        }

        public string BeamJustificationText { get; set; }

        public SimpleExpression BeamJustification
        {
            get { return ExpressionParser.CreateExpression(BeamJustificationText); }
        }

        public string BeamJustificationRefPointText { get; set; }

        public SimpleExpression BeamJustificationRefPoint
        {
            get { return ExpressionParser.CreateExpression(BeamJustificationRefPointText); }
        }

        public string BeamLastPliesText { get; set; }

        public SimpleExpression BeamLastPlies
        {
            get { return ExpressionParser.CreateExpression(BeamLastPliesText); }
        }

        public string BeamLeftEndLocationText { get; set; }

        public SimpleExpression BeamLeftEndLocation
        {
            get { return ExpressionParser.CreateExpression(BeamLeftEndLocationText); }
        }

        public string BeamLeftEndOverhangText { get; set; }

        public SimpleExpression BeamLeftEndOverhang
        {
            get { return ExpressionParser.CreateExpression(BeamLeftEndOverhangText); }
        }

        public string BeamLeftEndTerminationText { get; set; }

        public SimpleExpression BeamLeftEndTermination
        {
            get { return ExpressionParser.CreateExpression(BeamLeftEndTerminationText); }
        }

        public string BeamLinkText { get; set; }

        public SimpleExpression BeamLink
        {
            get { return ExpressionParser.CreateExpression(BeamLinkText); }
        }

        public string BeamMiddlePliesText { get; set; }

        public SimpleExpression BeamMiddlePlies
        {
            get { return ExpressionParser.CreateExpression(BeamMiddlePliesText); }
        }

        public string BeamPliesText { get; set; }

        public SimpleExpression BeamPlies
        {
            get { return ExpressionParser.CreateExpression(BeamPliesText); }
        }

        public string BeamReferenceLineText { get; set; }

        public SimpleExpression BeamReferenceLine
        {
            get { return ExpressionParser.CreateExpression(BeamReferenceLineText); }
        }

        public string BeamRightEndLocationText { get; set; }

        public SimpleExpression BeamRightEndLocation
        {
            get { return ExpressionParser.CreateExpression(BeamRightEndLocationText); }
        }

        public string BeamRightEndOverhangText { get; set; }

        public SimpleExpression BeamRightEndOverhang
        {
            get { return ExpressionParser.CreateExpression(BeamRightEndOverhangText); }
        }

        public string BeamRightEndTerminationText { get; set; }

        public SimpleExpression BeamRightEndTermination
        {
            get { return ExpressionParser.CreateExpression(BeamRightEndTerminationText); }
        }

        public string BeamSpacingText { get; set; }

        public SimpleExpression BeamSpacing
        {
            get { return ExpressionParser.CreateExpression(BeamSpacingText); }
        }

        public string BeamTopChordPlaneText { get; set; }

        public SimpleExpression BeamTopChordPlane
        {
            get { return ExpressionParser.CreateExpression(BeamTopChordPlaneText); }
        }

        public string BeamWeightText { get; set; }

        public SimpleExpression BeamWeight
        {
            get { return ExpressionParser.CreateExpression(BeamWeightText); }
        }

        public string BeamWidthText { get; set; }

        public SimpleExpression BeamWidth
        {
            get { return ExpressionParser.CreateExpression(BeamWidthText); }
        }

        public string BottomChordLocationText { get; set; }

        public SimpleExpression BottomChordLocation
        {
            get { return ExpressionParser.CreateExpression(BottomChordLocationText); }
        }

        public string BottomChordPlaneListText { get; set; }

        public SimpleExpression BottomChordPlaneList
        {
            get { return ExpressionParser.CreateExpression(BottomChordPlaneListText); }
        }

        public string EndAdjustLineText { get; set; }

        public SimpleExpression EndAdjustLine
        {
            get { return ExpressionParser.CreateExpression(EndAdjustLineText); }
        }

        public string EndBottomChordText { get; set; }

        public SimpleExpression EndBottomChord
        {
            get { return ExpressionParser.CreateExpression(EndBottomChordText); }
        }

        public string EndBottomReverseBearingText { get; set; }

        public SimpleExpression EndBottomReverseBearing
        {
            get { return ExpressionParser.CreateExpression(EndBottomReverseBearingText); }
        }

        public string EndLocationText { get; set; }

        public SimpleExpression EndLocation
        {
            get { return ExpressionParser.CreateExpression(EndLocationText); }
        }

        public string EndRespectTrimToGirderText { get; set; }

        public SimpleExpression EndRespectTrimToGirder
        {
            get { return ExpressionParser.CreateExpression(EndRespectTrimToGirderText); }
        }

        public string EndTopChordText { get; set; }

        public SimpleExpression EndTopChord
        {
            get { return ExpressionParser.CreateExpression(EndTopChordText); }
        }

        public string EndTopReverseBearingText { get; set; }

        public SimpleExpression EndTopReverseBearing
        {
            get { return ExpressionParser.CreateExpression(EndTopReverseBearingText); }
        }

        public string FabricationTypeText { get; set; }

        public SimpleExpression FabricationType
        {
            get { return ExpressionParser.CreateExpression(FabricationTypeText); }
        }

        public string FasciaEndCutTypeText { get; set; }

        public SimpleExpression FasciaEndCutType
        {
            get { return ExpressionParser.CreateExpression(FasciaEndCutTypeText); }
        }

        public string FasciaEndLineText { get; set; }

        public SimpleExpression FasciaEndLine
        {
            get { return ExpressionParser.CreateExpression(FasciaEndLineText); }
        }

        public string FasciaEndPointText { get; set; }

        public SimpleExpression FasciaEndPoint
        {
            get { return ExpressionParser.CreateExpression(FasciaEndPointText); }
        }

        public string FasciaHorizontalOffsetText { get; set; }

        public SimpleExpression FasciaHorizontalOffset
        {
            get { return ExpressionParser.CreateExpression(FasciaHorizontalOffsetText); }
        }

        public string FasciaJustificationText { get; set; }

        public SimpleExpression FasciaJustification
        {
            get { return ExpressionParser.CreateExpression(FasciaJustificationText); }
        }

        public string FasciaPlaneText { get; set; }

        public SimpleExpression FasciaPlane
        {
            get { return ExpressionParser.CreateExpression(FasciaPlaneText); }
        }

        public string FasciaStartCutTypeText { get; set; }

        public SimpleExpression FasciaStartCutType
        {
            get { return ExpressionParser.CreateExpression(FasciaStartCutTypeText); }
        }

        public string FasciaStartLineText { get; set; }

        public SimpleExpression FasciaStartLine
        {
            get { return ExpressionParser.CreateExpression(FasciaStartLineText); }
        }

        public string FasciaStartPointText { get; set; }

        public SimpleExpression FasciaStartPoint
        {
            get { return ExpressionParser.CreateExpression(FasciaStartPointText); }
        }

        public string FirstForceGirderFlagText { get; set; }

        public SimpleExpression FirstForceGirderFlag
        {
            get { return ExpressionParser.CreateExpression(FirstForceGirderFlagText); }
        }

        public string FirstIsGirderText { get; set; }

        public SimpleExpression FirstIsGirder
        {
            get { return ExpressionParser.CreateExpression(FirstIsGirderText); }
        }

        public string FirstJustificationText { get; set; }

        public SimpleExpression FirstJustification
        {
            get { return ExpressionParser.CreateExpression(FirstJustificationText); }
        }

        public string FirstOffsetText { get; set; }

        public SimpleExpression FirstOffset
        {
            get { return ExpressionParser.CreateExpression(FirstOffsetText); }
        }

        public string FirstPliesText { get; set; }

        public SimpleExpression FirstPlies
        {
            get { return ExpressionParser.CreateExpression(FirstPliesText); }
        }

        public string GapText { get; set; }

        public SimpleExpression Gap
        {
            get { return ExpressionParser.CreateExpression(GapText); }
        }

        public string HipInfillSetdownTypeText { get; set; }

        public SimpleExpression HipInfillSetdownType
        {
            get { return ExpressionParser.CreateExpression(HipInfillSetdownTypeText); }
        }

        public string IncludeLastTrussText { get; set; }

        public SimpleExpression IncludeLastTruss
        {
            get { return ExpressionParser.CreateExpression(IncludeLastTrussText); }
        }

        public string InfillMethodText { get; set; }

        public SimpleExpression InfillMethod
        {
            get { return ExpressionParser.CreateExpression(InfillMethodText); }
        }

        public string JustificationText { get; set; }

        public SimpleExpression Justification
        {
            get { return ExpressionParser.CreateExpression(JustificationText); }
        }

        public string JustificationRefPointText { get; set; }

        public SimpleExpression JustificationRefPoint
        {
            get { return ExpressionParser.CreateExpression(JustificationRefPointText); }
        }

        public string LastForceGirderFlagText { get; set; }

        public SimpleExpression LastForceGirderFlag
        {
            get { return ExpressionParser.CreateExpression(LastForceGirderFlagText); }
        }

        public string LastIsGirderText { get; set; }

        public SimpleExpression LastIsGirder
        {
            get { return ExpressionParser.CreateExpression(LastIsGirderText); }
        }

        public string LastJustificationText { get; set; }

        public SimpleExpression LastJustification
        {
            get { return ExpressionParser.CreateExpression(LastJustificationText); }
        }

        public string LastPliesText { get; set; }

        public SimpleExpression LastPlies
        {
            get { return ExpressionParser.CreateExpression(LastPliesText); }
        }

        public string LedgerDepthText { get; set; }

        public SimpleExpression LedgerDepth
        {
            get { return ExpressionParser.CreateExpression(LedgerDepthText); }
        }

        public string LedgerElevationReferencePlaneText { get; set; }

        public SimpleExpression LedgerElevationReferencePlane
        {
            get { return ExpressionParser.CreateExpression(LedgerElevationReferencePlaneText); }
        }

        public string LedgerEndCutText { get; set; }

        public SimpleExpression LedgerEndCut
        {
            get { return ExpressionParser.CreateExpression(LedgerEndCutText); }
        }

        public string LedgerLinkedEntityText { get; set; }

        public SimpleExpression LedgerLinkedEntity
        {
            get { return ExpressionParser.CreateExpression(LedgerLinkedEntityText); }
        }

        public string LedgerPliesText { get; set; }

        public SimpleExpression LedgerPlies
        {
            get { return ExpressionParser.CreateExpression(LedgerPliesText); }
        }

        public string LedgerReferenceLineText { get; set; }

        public SimpleExpression LedgerReferenceLine
        {
            get { return ExpressionParser.CreateExpression(LedgerReferenceLineText); }
        }

        public string LedgerStartCutText { get; set; }

        public SimpleExpression LedgerStartCut
        {
            get { return ExpressionParser.CreateExpression(LedgerStartCutText); }
        }

        public string LedgerWeightText { get; set; }

        public SimpleExpression LedgerWeight
        {
            get { return ExpressionParser.CreateExpression(LedgerWeightText); }
        }

        public string LedgerWidthText { get; set; }

        public SimpleExpression LedgerWidth
        {
            get { return ExpressionParser.CreateExpression(LedgerWidthText); }
        }

        public string MiddlePliesText { get; set; }

        public SimpleExpression MiddlePlies
        {
            get { return ExpressionParser.CreateExpression(MiddlePliesText); }
        }

        public string OffsetDirectionText { get; set; }

        public SimpleExpression OffsetDirection
        {
            get { return ExpressionParser.CreateExpression(OffsetDirectionText); }
        }

        public string OffsetDistanceText { get; set; }

        public SimpleExpression OffsetDistance
        {
            get { return ExpressionParser.CreateExpression(OffsetDistanceText); }
        }

        public string OffsetMethodText { get; set; }

        public SimpleExpression OffsetMethod
        {
            get { return ExpressionParser.CreateExpression(OffsetMethodText); }
        }

        public string OverlapOffsetText { get; set; }

        public SimpleExpression OverlapOffset
        {
            get { return ExpressionParser.CreateExpression(OverlapOffsetText); }
        }

        public string OverlapToleranceText { get; set; }

        public SimpleExpression OverlapTolerance
        {
            get { return ExpressionParser.CreateExpression(OverlapToleranceText); }
        }

        public string PlaneText { get; set; }

        public SimpleExpression Plane
        {
            get { return ExpressionParser.CreateExpression(PlaneText); }
        }

        public string ProfileMethodText { get; set; }

        public SimpleExpression ProfileMethod
        {
            get { return ExpressionParser.CreateExpression(ProfileMethodText); }
        }

        public string RafterSpliceLocationText { get; set; }

        public SimpleExpression RafterSpliceLocation
        {
            get { return ExpressionParser.CreateExpression(RafterSpliceLocationText); }
        }

        public string ReferenceLineText { get; set; }

        public SimpleExpression ReferenceLine
        {
            get { return ExpressionParser.CreateExpression(ReferenceLineText); }
        }

        public string RespectPiggyBackPlaneExpressionText { get; set; }

        public SimpleExpression RespectPiggyBackPlaneExpression
        {
            get { return ExpressionParser.CreateExpression(RespectPiggyBackPlaneExpressionText); }
        }

        public string RetainEarsText { get; set; }

        public SimpleExpression RetainEars
        {
            get { return ExpressionParser.CreateExpression(RetainEarsText); }
        }

        public string SetdownChordEndCutText { get; set; }

        public SimpleExpression SetdownChordEndCut
        {
            get { return ExpressionParser.CreateExpression(SetdownChordEndCutText); }
        }

        public string SetdownFlatDistanceText { get; set; }

        public SimpleExpression SetdownFlatDistance
        {
            get { return ExpressionParser.CreateExpression(SetdownFlatDistanceText); }
        }

        public string SetdownMethodText { get; set; }

        public SimpleExpression SetdownMethod
        {
            get { return ExpressionParser.CreateExpression(SetdownMethodText); }
        }

        public string SetdownSlopeDistanceText { get; set; }

        public SimpleExpression SetdownSlopeDistance
        {
            get { return ExpressionParser.CreateExpression(SetdownSlopeDistanceText); }
        }

        public string SlopedChordEndsText { get; set; }

        public SimpleExpression SlopedChordEnds
        {
            get { return ExpressionParser.CreateExpression(SlopedChordEndsText); }
        }

        public string SpacingText { get; set; }

        public SimpleExpression Spacing
        {
            get { return ExpressionParser.CreateExpression(SpacingText); }
        }

        public string SpecifiedSetbackText { get; set; }

        public SimpleExpression SpecifiedSetback
        {
            get { return ExpressionParser.CreateExpression(SpecifiedSetbackText); }
        }

        public string StartAdjustLineText { get; set; }

        public SimpleExpression StartAdjustLine
        {
            get { return ExpressionParser.CreateExpression(StartAdjustLineText); }
        }

        public string StartBottomChordText { get; set; }

        public SimpleExpression StartBottomChord
        {
            get { return ExpressionParser.CreateExpression(StartBottomChordText); }
        }

        public string StartBottomReverseBearingText { get; set; }

        public SimpleExpression StartBottomReverseBearing
        {
            get { return ExpressionParser.CreateExpression(StartBottomReverseBearingText); }
        }

        public string StartPositionText { get; set; }

        public SimpleExpression StartPosition
        {
            get { return ExpressionParser.CreateExpression(StartPositionText); }
        }

        public string StartRespectTrimToGirderText { get; set; }

        public SimpleExpression StartRespectTrimToGirder
        {
            get { return ExpressionParser.CreateExpression(StartRespectTrimToGirderText); }
        }

        public string StartTopChordText { get; set; }

        public SimpleExpression StartTopChord
        {
            get { return ExpressionParser.CreateExpression(StartTopChordText); }
        }

        public string StartTopReverseBearingText { get; set; }

        public SimpleExpression StartTopReverseBearing
        {
            get { return ExpressionParser.CreateExpression(StartTopReverseBearingText); }
        }

        public string StepText { get; set; }

        public SimpleExpression Step
        {
            get { return ExpressionParser.CreateExpression(StepText); }
        }

        public string StepIntervalText { get; set; }

        public SimpleExpression StepInterval
        {
            get { return ExpressionParser.CreateExpression(StepIntervalText); }
        }

        public string TCEndCutText { get; set; }

        public SimpleExpression TCEndCut
        {
            get { return ExpressionParser.CreateExpression(TCEndCutText); }
        }

        public string TCStartCutText { get; set; }

        public SimpleExpression TCStartCut
        {
            get { return ExpressionParser.CreateExpression(TCStartCutText); }
        }

        public string TopChordPlaneListText { get; set; }

        public SimpleExpression TopChordPlaneList
        {
            get { return ExpressionParser.CreateExpression(TopChordPlaneListText); }
        }

        public string WorkLineEndPointText { get; set; }

        public SimpleExpression WorkLineEndPoint
        {
            get { return ExpressionParser.CreateExpression(WorkLineEndPointText); }
        }

        public string WorkLineHeightText { get; set; }

        public SimpleExpression WorkLineHeight
        {
            get { return ExpressionParser.CreateExpression(WorkLineHeightText); }
        }

        public string WorkLineReferenceLineText { get; set; }

        public SimpleExpression WorkLineReferenceLine
        {
            get { return ExpressionParser.CreateExpression(WorkLineReferenceLineText); }
        }

        public string WorkLineStartPointText { get; set; }

        public SimpleExpression WorkLineStartPoint
        {
            get { return ExpressionParser.CreateExpression(WorkLineStartPointText); }
        }

        public string WorkPointText { get; set; }

        public SimpleExpression WorkPoint
        {
            get { return ExpressionParser.CreateExpression(WorkPointText); }
        }

        /// <summary>
        /// Whether the entity repeats in a run (first, middle and last members).
        /// </summary>
        public bool Repeater { get; set; }

        /// <summary>
        /// Whether the beam repeats in a run.
        /// </summary>
        public bool BeamRepeater { get; set; }

        public bool IsRafter { get; set; }

        public bool IsStacked { get; set; }

        /// <summary>
        /// Whether the truss is defined by two edges.
        /// </summary>
        public bool TwoEdgeDefinition { get; set; }

        public bool IncludeTopChordNonIntersectedPlanes { get; set; }

        public bool IncludeBottomChordNonIntersectedPlanes { get; set; }

        /// <summary>
        /// The entity's place in the template's order of making (0 or less: not ordered).
        /// </summary>
        public int FabricationOrder { get; set; }

        /// <summary>
        /// Where a repeated run ends.
        /// </summary>
        public RepeaterEndingType EndLocationType { get; set; }

        public RepeaterEndingType BeamEndLocationType { get; set; }

        public RepeaterEndingType FasciaStartLocationType { get; set; }

        public RepeaterEndingType FasciaEndLocationType { get; set; }

        public EndpointCalculationType StartType { get; set; }

        public EndpointCalculationType EndType { get; set; }

        public AutoFrameBeamType BeamTypeEnum { get; set; }

        /// <summary>
        /// Where noggings sit in height.
        /// </summary>
        public MedialPosition BeamAlignment { get; set; }

        public BeamElevationReferenceStyles BeamElevationReferenceStyle { get; set; }

        public BeamVerticalJustification BeamVerticalJustification { get; set; }

        /// <summary>
        /// Whether the ledger is attached or loose.
        /// </summary>
        public Attachment AttachedOrLoose { get; set; }

        public EntityMaterialType LedgerType { get; set; }

        public LedgerElevationReferenceStyles LedgerElevationReference { get; set; }

        public LedgerVerticalJustification LedgerVerticalJustification { get; set; }

        public BottomChordAutoProfile BottomChordAutoProfile { get; set; }

        public TopChordAutoProfile TopChordAutoProfile { get; set; }

        public TrussProperties.RafterTypes RafterType { get; set; }

        public UserInputTrussType TrussType { get; set; }

        /// <summary>
        /// Takes every setting of the source (texts and plain values).
        /// </summary>
        private void CopySettings(FramingTemplateEntityProperties source)
        {
            AltBottomChordPlaneListText = source.AltBottomChordPlaneListText;
            AltEndBottomChordText = source.AltEndBottomChordText;
            AltEndTopChordText = source.AltEndTopChordText;
            AltStartBottomChordText = source.AltStartBottomChordText;
            AltStartTopChordText = source.AltStartTopChordText;
            AltTopChordPlaneListText = source.AltTopChordPlaneListText;
            AlwaysUseLastTrussPropertiesText = source.AlwaysUseLastTrussPropertiesText;
            ApplyMaintainOverhangAtInternalCornersEndText = source.ApplyMaintainOverhangAtInternalCornersEndText;
            ApplyMaintainOverhangAtInternalCornersStartText = source.ApplyMaintainOverhangAtInternalCornersStartText;
            ApplyOverlapResolutionText = source.ApplyOverlapResolutionText;
            BCEndCutText = source.BCEndCutText;
            BCStartCutText = source.BCStartCutText;
            BeamCappingHeightText = source.BeamCappingHeightText;
            BeamDepthText = source.BeamDepthText;
            BeamElevationOffsetText = source.BeamElevationOffsetText;
            BeamElevationReferencePlaneText = source.BeamElevationReferencePlaneText;
            BeamEndOfRunLocationText = source.BeamEndOfRunLocationText;
            BeamExtendText = source.BeamExtendText;
            BeamFirstOffsetText = source.BeamFirstOffsetText;
            BeamIncludeLastText = source.BeamIncludeLastText;
            BeamJustificationText = source.BeamJustificationText;
            BeamJustificationRefPointText = source.BeamJustificationRefPointText;
            BeamLastPliesText = source.BeamLastPliesText;
            BeamLeftEndLocationText = source.BeamLeftEndLocationText;
            BeamLeftEndOverhangText = source.BeamLeftEndOverhangText;
            BeamLeftEndTerminationText = source.BeamLeftEndTerminationText;
            BeamLinkText = source.BeamLinkText;
            BeamMiddlePliesText = source.BeamMiddlePliesText;
            BeamPliesText = source.BeamPliesText;
            BeamReferenceLineText = source.BeamReferenceLineText;
            BeamRightEndLocationText = source.BeamRightEndLocationText;
            BeamRightEndOverhangText = source.BeamRightEndOverhangText;
            BeamRightEndTerminationText = source.BeamRightEndTerminationText;
            BeamSpacingText = source.BeamSpacingText;
            BeamTopChordPlaneText = source.BeamTopChordPlaneText;
            BeamWeightText = source.BeamWeightText;
            BeamWidthText = source.BeamWidthText;
            BottomChordLocationText = source.BottomChordLocationText;
            BottomChordPlaneListText = source.BottomChordPlaneListText;
            EndAdjustLineText = source.EndAdjustLineText;
            EndBottomChordText = source.EndBottomChordText;
            EndBottomReverseBearingText = source.EndBottomReverseBearingText;
            EndLocationText = source.EndLocationText;
            EndRespectTrimToGirderText = source.EndRespectTrimToGirderText;
            EndTopChordText = source.EndTopChordText;
            EndTopReverseBearingText = source.EndTopReverseBearingText;
            FabricationTypeText = source.FabricationTypeText;
            FasciaEndCutTypeText = source.FasciaEndCutTypeText;
            FasciaEndLineText = source.FasciaEndLineText;
            FasciaEndPointText = source.FasciaEndPointText;
            FasciaHorizontalOffsetText = source.FasciaHorizontalOffsetText;
            FasciaJustificationText = source.FasciaJustificationText;
            FasciaPlaneText = source.FasciaPlaneText;
            FasciaStartCutTypeText = source.FasciaStartCutTypeText;
            FasciaStartLineText = source.FasciaStartLineText;
            FasciaStartPointText = source.FasciaStartPointText;
            FirstForceGirderFlagText = source.FirstForceGirderFlagText;
            FirstIsGirderText = source.FirstIsGirderText;
            FirstJustificationText = source.FirstJustificationText;
            FirstOffsetText = source.FirstOffsetText;
            FirstPliesText = source.FirstPliesText;
            GapText = source.GapText;
            HipInfillSetdownTypeText = source.HipInfillSetdownTypeText;
            IncludeLastTrussText = source.IncludeLastTrussText;
            InfillMethodText = source.InfillMethodText;
            JustificationText = source.JustificationText;
            JustificationRefPointText = source.JustificationRefPointText;
            LastForceGirderFlagText = source.LastForceGirderFlagText;
            LastIsGirderText = source.LastIsGirderText;
            LastJustificationText = source.LastJustificationText;
            LastPliesText = source.LastPliesText;
            LedgerDepthText = source.LedgerDepthText;
            LedgerElevationReferencePlaneText = source.LedgerElevationReferencePlaneText;
            LedgerEndCutText = source.LedgerEndCutText;
            LedgerLinkedEntityText = source.LedgerLinkedEntityText;
            LedgerPliesText = source.LedgerPliesText;
            LedgerReferenceLineText = source.LedgerReferenceLineText;
            LedgerStartCutText = source.LedgerStartCutText;
            LedgerWeightText = source.LedgerWeightText;
            LedgerWidthText = source.LedgerWidthText;
            MiddlePliesText = source.MiddlePliesText;
            OffsetDirectionText = source.OffsetDirectionText;
            OffsetDistanceText = source.OffsetDistanceText;
            OffsetMethodText = source.OffsetMethodText;
            OverlapOffsetText = source.OverlapOffsetText;
            OverlapToleranceText = source.OverlapToleranceText;
            PlaneText = source.PlaneText;
            ProfileMethodText = source.ProfileMethodText;
            RafterSpliceLocationText = source.RafterSpliceLocationText;
            ReferenceLineText = source.ReferenceLineText;
            RespectPiggyBackPlaneExpressionText = source.RespectPiggyBackPlaneExpressionText;
            RetainEarsText = source.RetainEarsText;
            SetdownChordEndCutText = source.SetdownChordEndCutText;
            SetdownFlatDistanceText = source.SetdownFlatDistanceText;
            SetdownMethodText = source.SetdownMethodText;
            SetdownSlopeDistanceText = source.SetdownSlopeDistanceText;
            SlopedChordEndsText = source.SlopedChordEndsText;
            SpacingText = source.SpacingText;
            SpecifiedSetbackText = source.SpecifiedSetbackText;
            StartAdjustLineText = source.StartAdjustLineText;
            StartBottomChordText = source.StartBottomChordText;
            StartBottomReverseBearingText = source.StartBottomReverseBearingText;
            StartPositionText = source.StartPositionText;
            StartRespectTrimToGirderText = source.StartRespectTrimToGirderText;
            StartTopChordText = source.StartTopChordText;
            StartTopReverseBearingText = source.StartTopReverseBearingText;
            StepText = source.StepText;
            StepIntervalText = source.StepIntervalText;
            TCEndCutText = source.TCEndCutText;
            TCStartCutText = source.TCStartCutText;
            TopChordPlaneListText = source.TopChordPlaneListText;
            WorkLineEndPointText = source.WorkLineEndPointText;
            WorkLineHeightText = source.WorkLineHeightText;
            WorkLineReferenceLineText = source.WorkLineReferenceLineText;
            WorkLineStartPointText = source.WorkLineStartPointText;
            WorkPointText = source.WorkPointText;
            Repeater = source.Repeater;
            BeamRepeater = source.BeamRepeater;
            IsRafter = source.IsRafter;
            IsStacked = source.IsStacked;
            TwoEdgeDefinition = source.TwoEdgeDefinition;
            IncludeTopChordNonIntersectedPlanes = source.IncludeTopChordNonIntersectedPlanes;
            IncludeBottomChordNonIntersectedPlanes = source.IncludeBottomChordNonIntersectedPlanes;
            FabricationOrder = source.FabricationOrder;
            EndLocationType = source.EndLocationType;
            BeamEndLocationType = source.BeamEndLocationType;
            FasciaStartLocationType = source.FasciaStartLocationType;
            FasciaEndLocationType = source.FasciaEndLocationType;
            StartType = source.StartType;
            EndType = source.EndType;
            BeamTypeEnum = source.BeamTypeEnum;
            BeamAlignment = source.BeamAlignment;
            BeamElevationReferenceStyle = source.BeamElevationReferenceStyle;
            BeamVerticalJustification = source.BeamVerticalJustification;
            AttachedOrLoose = source.AttachedOrLoose;
            LedgerType = source.LedgerType;
            LedgerElevationReference = source.LedgerElevationReference;
            LedgerVerticalJustification = source.LedgerVerticalJustification;
            BottomChordAutoProfile = source.BottomChordAutoProfile;
            TopChordAutoProfile = source.TopChordAutoProfile;
            RafterType = source.RafterType;
            TrussType = source.TrussType;
            TopChordLocationListText = source.TopChordLocationListText;
            SetbackOriginText = source.SetbackOriginText;
            SetbackMeasureAlongLineText = source.SetbackMeasureAlongLineText;
            UserSpecifiedSetbackText = source.UserSpecifiedSetbackText;
        }

        /// <summary>
        /// The reference point of the justification (under the name the truss runs read it).
        /// </summary>
        public SimpleExpression JustificationReferencePoint
        {
            get { return JustificationRefPoint; }
        }

        /// <summary>
        /// The top chord lines of a run, one expression for each line of the top chord location text
        /// (lines are separated by ';').
        /// </summary>
        public List<SimpleExpression> TopChordLocationList
        {
            get
            {
                List<SimpleExpression> list = new List<SimpleExpression>();
                if (!string.IsNullOrEmpty(TopChordLocationListText))
                {
                    foreach (string text in TopChordLocationListText.Split(';'))
                    {
                        SimpleExpression expression = ExpressionParser.CreateExpression(text.Trim());
                        if (expression != null)
                            list.Add(expression);
                    }
                }
                return list;
            }
        }

        public string TopChordLocationListText { get; set; }

        /// <summary>
        /// The trusses' top chord set-down: the setback expressions of a specified setback.
        /// </summary>
        public SimpleExpression SetbackOriginExpression
        {
            get { return ExpressionParser.CreateExpression(SetbackOriginText); }
        }

        public string SetbackOriginText { get; set; }

        public SimpleExpression SetbackMeasureAlongLineExpression
        {
            get { return ExpressionParser.CreateExpression(SetbackMeasureAlongLineText); }
        }

        public string SetbackMeasureAlongLineText { get; set; }

        public SimpleExpression UserSpecifiedSetbackExpression
        {
            get { return ExpressionParser.CreateExpression(UserSpecifiedSetbackText); }
        }

        public string UserSpecifiedSetbackText { get; set; }

        /// <summary>
        /// Whether the hip infill is set down generically or laid in as a gable (from its infill method).
        /// </summary>
        public bool IsInfillMethodGenericSetdown
        {
            get { return InfillMethodIs(InfillMethods.GenericSetdown); }
        }

        public bool IsInfillMethodLayinGable
        {
            get { return InfillMethodIs(InfillMethods.LayInGable); }
        }

        /// <summary>
        /// Whether the hip infill's set-down is other than the standard one, or a specified setback.
        /// </summary>
        public bool IsSetdownTypeNotStandardSetdown
        {
            get { return HipInfillSetdownTypeText != null && !SetdownTypeIs(SetdownType.StandardSetdown); }
        }

        public bool IsSetdownTypeSpecifiedSetback
        {
            get { return SetdownTypeIs(SetdownType.SpecifiedSetback); }
        }

        private bool InfillMethodIs(InfillMethods method)
        {
            SimpleExpression expression = InfillMethod;
            return expression != null && Convert.ToInt32(expression.Value) == (int)method;
        }

        private bool SetdownTypeIs(SetdownType type)
        {
            SimpleExpression expression = HipInfillSetdownType;
            return expression != null && Convert.ToInt32(expression.Value) == (int)type;
        }

        /// <summary>
        /// Whether the beam settings can be made into a beam: it needs its reference line.
        /// </summary>
        public bool VerifyBeamProperties()
        {
            return !string.IsNullOrEmpty(BeamReferenceLineText);
        }

        /// <summary>
        /// Whether the ledger settings can be made into a ledger: it needs its reference line and the
        /// entity it is linked to.
        /// </summary>
        public bool VerifyLedgerProperties()
        {
            return !string.IsNullOrEmpty(LedgerReferenceLineText) && !string.IsNullOrEmpty(LedgerLinkedEntityText);
        }

        /// <summary>
        /// Whether the hip infill settings can be made into a hip infill: it needs its plane and its infill
        /// method.
        /// </summary>
        public bool VerifyHipInfillProperties()
        {
            return !string.IsNullOrEmpty(PlaneText) && !string.IsNullOrEmpty(InfillMethodText);
        }
    }
}
