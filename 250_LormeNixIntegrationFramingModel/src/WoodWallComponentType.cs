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
        Undefined = 25,
        // The kinds part 204's wall design groups name: posts, caps and pitch break studs are new;
        // the others are the kinds above under the names the groups use.
        Post = 26,
        Cap = 27,
        PitchBreakStud = 28,
        SubAssembly = Subassembly,
        CommonStud = CommonStuds,
        CriticalStud = CriticalStuds,
        EndStud = EndStuds,
        Opening = OpeningAssembly,
        PitchBreak = PitchBreaks,
        TopPlate = TopPlates,
        BottomPlate = BottomPlates,
        ShearPanel = SheerPanel,
        StripBrace = StripBracing,
        Unknown = Miscellaneous,
        // Part 185's name: a library's assemblies are its subassemblies.
        Assembly = Subassembly
    }

}
