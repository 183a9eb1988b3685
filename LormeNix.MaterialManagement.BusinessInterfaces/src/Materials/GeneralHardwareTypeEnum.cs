namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The kind of a general hardware item; the values are those of the catalogue's GeneralHardwareType.
    /// </summary>
    [ApplicableToEnumTypeProperty]
    public enum GeneralHardwareTypeEnum
    {
        None,
        BoltDown,
        Bracket,
        Bridging,
        Clip,
        ClosetRod,
        CornerTie,
        DeckClip,
        DeckPostTie,
        DeckJoistTie,
        DryWallClip,
        FenceBracket,
        FramingClip,
        HoistPlate,
        InsulationSupport,
        MendingPlate,
        NailPlate,
        PipeRailTie,
        PlasticPostCap,
        PlywoodClip,
        ProtectionPlate,
        ShelfBracket,
        SpeedMender,
        SpeedPost,
        StairAngle,
        StepFlashing,
        StudShoe,
        TopPlate,
        UClip,
        DeckTieBack,
        DriverBit,
    }
}
