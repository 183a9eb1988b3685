namespace Daldaren.Entity
{
    /// <summary>
    /// The kind of a wood wall component (its <c>ComponentTypeName</c>): part 204 picks a wall's
    /// components, their label settings and their framing-model kind by it.
    /// </summary>
    public enum WoodWallComponent
    {
        None,
        Subassembly,
        BeamPocket,
        AccessoryBlocking,
        CommonStuds,
        CriticalStud,
        StartStud,
        EndStud,
        Junction,
        Opening,
        PitchBreak,
        TopPlate,
        BottomPlate,
        BottomPlatePacker,
        Portal,
        ShearPanel,
        Sheathing,
        StripBrace,
        CavityFiller,
        StudTie,
        TiePlate,
        MetalTiePlate,
        GangBoxComponent,
        ManuallyAddedPieces,
        ExternalComponent,
        ExternalInterferenceComponent,
        // Part 204's brickwork veneer laid outside a wall.
        Brickwork,
        // Part 186: a component report's row that only carries column headings.
        HeadingOnly,
        // Part 283 (the ShopNet EHX export) codes these kinds of component, which no component
        // of part 204 is yet: a sole plate row (passed over, as the bottom plate), and the header
        // components (coded as user hardware).
        Sole,
        Header,
        BearingHeader,
        WindowHeader,
        // Part 103 (the CDT export) codes these kinds of component, which no component of part 204
        // is yet: the removable header (a header subassembly), the flooring (a double-ply one), and
        // the sheathing nailers and temporary sheathing nailers (neither a subassembly nor an edge
        // piece).
        RemovableHeader,
        Flooring,
        SheathingNailers,
        TempSheathingNailer
    }
}
