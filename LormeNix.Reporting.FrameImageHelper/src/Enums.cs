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
        TrussPlot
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
}
