/*
 * Hardware kinds with implicit values, so each member's number is its position: None is 0,
 * BoltDown 1 and DriverBit 30. Adding or removing a member in the middle renumbers every member
 * after it.
 */
namespace LormeNix.Materials.Common
{
    /// <summary>Enumeration of general hardware types. This will be deprecated eventually.</summary>

    public enum GeneralHardwareType
    {
        /// <summary>Undefined.</summary>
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
        DriverBit
    }
}
