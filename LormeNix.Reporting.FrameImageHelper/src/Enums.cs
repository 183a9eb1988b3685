// The enumerations of the frame images that sit in the helper's root namespace, with the values their callers name.
using System;

namespace LormeNix.Reporting.FrameImageHelper
{

    public enum DiagramFocus
    {
        BackAndFront,
        Blowup,
        CvrBlowup,
        Diagram,
        Front,
        JointBlowupPanelAndTruss,
        JointPlates,
        JointSubset,
        LeftBearingBlowupPanelAndTruss,
        PlanDiagram,
        Plate,
        RightBearingBlowupPanelAndTruss,
        SavedCloseupsOnTrussDue2Resizing,
        ScabBlowup,
        Stack,
        StackChord,
        TrussPlot,
        Joint,
        Plan,
        EntireFrame,
        // The structure's frame dimensions (part 196): the panel.
        Panel,
        // No part singled out: the whole frame (the frame view report item, part 123).
        None,
        Frames
    }

    public enum MeasurementType
    {
        Actual,
        AngleDegrees,
        Dimensional,
        Distance,
        Length,
        Plate,
        Weight
    }

    public enum MarkerStyle
    {
        Circle,
        Cross,
        Line,
        Round,
        Triangle
    }

    public enum ColourEntity
    {
        AboveStudColour,
        AccidentColour,
        AnalogAccidentColour,
        AnalogColour,
        AnnotationColour,
        BaseLoadColour,
        BaseLoadOutlineColour,
        BelowStudColour,
        BottomChordBracingColour,
        ChevronBracingColour,
        DefaultHorizontalMemberFill,
        DefaultVerticalMemberFill,
        DimBoxColour,
        DimEndColour,
        DimLineColour,
        DimTextColour,
        DimTickColour,
        EliminatorMemberBracingColour,
        EliminatorMemberBracingOutlineColour,
        ExternalBearingColour,
        ExternalJigPointColour,
        ExternalPlateColour,
        ExternalPlateHighlightColour,
        FarPosiColour,
        FullStudColour,
        HiddenMemberColour,
        HighestCSIShearLineColour,
        IStiffenerMemberBracingColour,
        IStiffenerMemberBracingOutlineColour,
        InternalBearingColour,
        InternalJigPointColour,
        InternalPlateColour,
        InternalPlateHighlightColour,
        JackVariantsColour,
        JointReferencePointFillColour,
        JointReferencePointLineColour,
        LoadDiagramTextColour,
        MemberColour,
        MemberOutlineColour,
        MemberReductionColour,
        MemberReductionOutlineColour,
        NailClusterColour,
        NailClusterOutlineColour,
        NearPosiColour,
        NonStructuralExternalPlateColour,
        NonStructuralInternalPlateColour,
        OriginMarkColour,
        PlateReferencePointFillColour,
        PlateReferencePointLineColour,
        PlywoodColour,
        PosiOutlineColour,
        PosiWebColour,
        PurlinBracingColour,
        RafterBracingColour,
        ScabBoltColour,
        ScabColour,
        ScabConnectorCentroidColour,
        ScabNailColour,
        ScabNutColour,
        ScabOutlineColour,
        ScabScrewColour,
        ScabToothPlateColour,
        ScabWasherColour,
        TBraceColour,
        TStiffenerMemberBracingColour,
        TStiffenerMemberBracingOutlineColour,
        TopChordBracingColour,
        TurboWebOverlayFillColour,
        TurboWebOverlayOutlineColour,
        WebBracingColour
    }
}
