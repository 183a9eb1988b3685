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
        // The names the job conversion (part 287) reads them by.
        SheathingZone = Sheathing,
        Roughopening = OpeningAssembly,
        // The kinds the changeover value screens (part 135) name; appended.
        AdminChangeoverValue = 21,
        PanelBase = 22,
        PanelBoard = 23,
        PanelMember = 24,
        Undefined = 25
    }

}
