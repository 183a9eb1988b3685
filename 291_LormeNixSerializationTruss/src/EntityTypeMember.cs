/*
 * Classifies the pieces a model holds by a stored integer. Truss members take values below 300,
 * wall-framing pieces start at 300, and bracing, sheathing and strapping start at 400. Explicit
 * values pin the start of several runs, and the members after each one count up by one. Adding a
 * member inside a run shifts every later implicit value up to the next pinned one, which changes
 * the numbers those members store.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EntityTypeMember
    {
        None = 0,
        TopChord,
        BottomChord,
        Web,
        HorizontalTopChord,
        TailBearingTopChord,
        InteriorChord,
        CantileverStrut,
        EndVertical,
        /// <summary>
        /// Pinned at 10, so 9 is skipped after EndVertical at 8; FillerChord through NibBlock
        /// follow as 11 to 16.
        /// </summary>
        Block = 10,
        FillerChord,
        FillerWeb,
        ReinforcingWeb,
        Scab,
        TrimmableEnd,
        NibBlock,
        /// <summary>
        /// Pinned at 19 after NibBlock at 16, so CollarTie, WallMember and MetalWeb are 20 to 22.
        /// </summary>
        TurboWeb = 19,
        CollarTie,
        WallMember,
        MetalWeb,
        /// <summary>
        /// Pinned at 25; this run continues up to OutsideGableStud at 37.
        /// </summary>
        PosiBlock = 25,
        CeilingChord,
        OtherMember,
        TrimmableWeb,
        BearingBlock,
        LeftReinforcingMember,
        LeftWedge,
        RightReinforcingMember,
        RightWedge,
        GableStud,
        Ledger,
        SpliceBlock,
        OutsideGableStud,
        /// <summary>
        /// RibbonBlock is 47, and EndFireCutVertical starts a new run at 55 that ends with
        /// AdditionalBottomChord at 60.
        /// </summary>
        RibbonBlock = 47,
        EndFireCutVertical = 55,
        IntermediateVertical,
        LeftChaseVertical,
        RightChaseVertical,
        AdditionalTopChord,
        AdditionalBottomChord,
        /// <summary>
        /// StrongbackVertical is 62, and this run ends with Parapet at 74.
        /// </summary>
        StrongbackVertical = 62,
        AdditionalTopChordVertical,
        TailBearingBottomChord,
        LowerChord, //Not used in TRUSS, Going to be used in Spantek
        UpperChord, //Not used in TRUSS, Going to be used in Spantek
        RippedBlock,//Block created after ripping TPCD into pieces
        FillerBlock,
        BackerBlock,
        JoistWebStiffener,
        Ribbon,
        Post,
        RakingTopChord,
        Parapet,
        //Framing
        Stud = 300,
        CriticalStud,
        TrimStud,
        UnderStud,
        JunctionStud,
        TopPlate,
        BottomPlate,
        VeryTopPlate,
        VeryBottomPlate,
        /// <summary>
        /// Header is 311 and Nog is 317; Packer then restarts at 319, and that run ends with
        /// BottomPlatePacker at 342.
        /// </summary>
        Header = 311,
        WindowSill,
        PanelBlock,
        FlatBlock,
        FlatStud,
        HeaderSill,
        Nog,
        Packer = 319,
        PackingStud,
        Pad,
        HeaderTopNailer,
        HeaderBottomNailer,
        HeaderCripple,
        HeaderCap,
        HeaderBacker,
        HeaderPlate,
        FillerTopNailer,
        FillerBottomNailer,
        FillerCripple,
        SillNailer,
        SillCripple,
        SillPlate,
        Cap,
        Rung,
        Angle45DegStud,
        AngledStud,
        RippedStud,
        SafetyRail,
        ShearPanel,
        StudTie,
        BottomPlatePacker,
        //Bracing & Strapping
        StripBracing = 400,
        RoofBracing,
        ExternalSheathing,
        InternalSheathing,
        StrongbackBracing,
        ExteriorWallSheathing,
        InteriorWallSheathing,
        FloorSheathing,
        SpecialFloorSheathing,
        Battens,
        CappingPlate,
        Strapping,
        TopStudFiller,
        BottomStudFiller,
        RimBeam,
        BeamCappingPlate,
        TemporarySheetSeamNailer,
        SheetZoneFasteners,
        MetalStrapping,
        HardyFrames,
        TiePlates,
        EndPadding,
    }
}
