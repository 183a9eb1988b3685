// The Interactive enumerations of the frame images, with the values their callers name.
using System;

namespace LormeNix.Reporting.FrameImageHelper.Interactive
{
    public enum ArtefactType
    {
        Unknown,
        AnalogBearing,
        AnalogFixity,
        AnalogMember,
        AngleDimension,
        Annotation,
        Beam,
        Bearing,
        Bracing,
        CadAnnotation,
        CadCircle,
        CadLine,
        Dimension,
        Hanger,
        JackVariant,
        Jig,
        Joint,
        MomentConnection,
        NailCluster,
        Notch,
        PWAnalogMember,
        PWAnalogNode,
        PlywoodSheet,
        PolygonGroup,
        ScabJointConnection,
        kPlateArtefact,
        Section,
        WireFrameDimension,
    }
}
