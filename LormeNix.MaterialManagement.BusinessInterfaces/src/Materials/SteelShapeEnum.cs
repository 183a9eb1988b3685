namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The section shape of a steel member.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum SteelShapeEnum
    {
        CShape,
        ChannelSection,
        ChannelBracingMember,
        AngleLShape,
        UAngleLShape,
        AngleLShapeUnequalTipSharpened,
        CFStudLShape,
        DoubleAngleShapeOpposite,
        BeamIShape,
        BeamHotRolledIShape,
        BeamColdRolledIShape,
        StudIShape,
        PurlinsPurlarsIShape,
        StructuralTeeShapeTShape,
        WTeeShape,
        RaftersTShape,
        RaftSpandrelTShape,
        PipeHollowSection,
        RectangularTubeHollowSectionOrBox,
        CircularBarRod,
        SquareBarRod,
    }
}
