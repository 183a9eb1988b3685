namespace LormeNix.Integration.FramingModel
{
    public enum WoodWallComponentType
    {
        /// <summary>
        /// Miscellaneous is the default value 0; new kinds must be appended after SillPlates so
        /// stored numbers keep their meaning.
        /// </summary>
        Miscellaneous,
        Subassembly,
        BeamPocket,
        AccessoryBlocking,
        SeamBlocking,
        CommonStuds,
        CriticalStuds,
        EndStuds,
        Junction,
        OpeningAssembly,
        Header,
        PitchBreaks,
        TopPlates,
        BottomPlates,
        Portal,
        SheerPanel,
        Sheathing,
        StripBracing,
        CavityFiller,
        Custom,
        SillPlates,
        // The kinds the changeover value screens (part 135) name; appended.
        AdminChangeoverValue = 21,
        PanelBase = 22,
        PanelBoard = 23,
        PanelMember = 24,
        Undefined = 25,
        // The kinds part 204's wall design groups name that have none above: posts, caps and pitch
        // break studs.
        Post = 26,
        Cap = 27,
        PitchBreakStud = 28,
    }

}
