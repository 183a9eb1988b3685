namespace Daldaren.Family
{
    /// <summary>
    /// The universal family codes of the framing members that the panel exports write (part 021's
    /// BoardObj.GetFamilyMember maps a member kind to one; InvalidMember for a kind with none).
    /// No file of the suite gives the codes' numbers: the values are listed in the order that
    /// mapping first names them, numbered from 0.
    /// </summary>
    public enum universalFamilyMember
    {
        SingleBtmPlate,
        PlateBuiltJoist,
        SBSJoist,
        MetalTruss,
        WoodTruss,
        HeaderBoard,
        Girder,
        LadderBlock,
        WebStiffener,
        IntersectCripple,
        Cripple,
        Strap,
        LetInBrace,
        Blocking,
        DraftStop,
        RimBoard,
        UFP,
        NailPlate,
        SpokeHeader,
        HeaderProtection,
        SourceBlock,
        AddStud,
        Receiver,
        Tail,
        SetBack,
        SlipSill,
        MechanicalWall,
        GypDoor,
        TopTrack,
        LowProfileTrack,
        OpeningHeaderTrack,
        MultiStackTrack,
        ClipAngle,
        TieStrapTBack,
        HeaderSupport,
        PaperTubeSupport,
        OpeningQtyField,
        InvalidMember,
        ThermalBreakingInsulation
    }
}
