namespace LormeNix.Support
{
    // The kinds of bearing a design engine reads (part 071). The calculation's converter (part 009,
    // FromFramer) maps several of them to its own by name, so those names are kept as it reads them.

    /// <summary>
    /// What supports the member: a wall, beam or post analog, or one ply of a multi-ply member.
    /// </summary>
    public enum SupportType
    {
        WallAnalog,
        BeamAnalog,
        PostAnalog,
        Wall,
        Beam,
        Post,
        FirstPly,
        SecondPly,
    }

    /// <summary>
    /// How the member's end is cut or held at the bearing.
    /// </summary>
    public enum SupportCondition
    {
        None,
        Notch,
        Beveled,
        Birdsmouth,
        Connector,
        Pocket,
        HangerModel,
        InstalledLater,
        SupportPreinstalled,
    }

    /// <summary>
    /// Where the member bears on the support.
    /// </summary>
    public enum SupportConfigurationType
    {
        Flush,
        Top,
        Bottom,
        Side,
        Vertical,
    }

    /// <summary>
    /// Whether the bearing length is the one expected, or a longer one with or without a hanging ply.
    /// </summary>
    public enum BearingLengthCondition
    {
        Expected,
        UnexpectedLengthWithoutHangingPly,
        UnexpectedLengthWithHangingPly,
    }

    /// <summary>
    /// The compressive strength of the supporting material perpendicular to grain.
    /// </summary>
    public enum CompressiveStrengthType
    {
        User,
        DF_SW_SP_Per,
        HF_SPF,
        SPF,
        MasonryWall29,
        MasonryWall36,
        MasonryWall73,
    }

    /// <summary>
    /// The family of the supporting member's material.
    /// </summary>
    public enum SupportMaterialType
    {
        Unknown,
        Dimensional,
        LVL_Glulam,
    }
}
