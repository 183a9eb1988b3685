namespace Daldaren.Shared.DisplayProperties
{
    // The shear panel and wall input choices that no part declares, written from their callers
    // (this part's shear panel properties and wall input settings; part 204's wall components read
    // them from this namespace) with only the values they use.

    /// <summary>
    /// What a shear assembly is: a manufactured shear panel or a framed shear or brace panel.
    /// </summary>
    public enum ShearAssemblyType
    {
        Shear,
        Framed_Shear,
        Framed_Brace,
        // The kinds part 204's shear panel component tells apart; its frame shear panel is the
        // manufactured panel (Shear), which it sizes from the panel material.
        MetalPanel,
        Intermittent,
        // Part 204: no shear assembly, and a rigid panel (after Intermittent).
        None = Intermittent + 1,
        Rigid
    }

    /// <summary>
    /// How a manufactured shear panel is set on its support.
    /// </summary>
    public enum PlacementType
    {
        Nut,
        DoubleNut,
        SillPlate,
        TopOfConcrete,
        TopOfDecking,
        // The placements part 204's shear panels and portals tell apart.
        BelowExteriorBottomTrimOnDeadLevel,
        AboveInspectableFoundation,
        HangingDown,
        OnFoundation,
        Grouted,
        Foam,
        Tight,
        Embedded,
        // A shear panel's place on the wall (part 204): at its top, at its bottom, or exactly at
        // its elevation offset.
        Top,
        Bottom,
        Exactly
    }

    /// <summary>
    /// Where a shear panel's strapping is attached.
    /// </summary>
    public enum StrappingAttachment
    {
        Factory,
        // Part 185 compares a shear panel's strapping attachment by name with these: strapping
        // applied over strapping or over sheathing.
        Strapping,
        Sheathing
    }

    /// <summary>
    /// The kinds of a HardyFrame panel (no caller here names a value).
    /// </summary>
    public enum HFPanelType
    {
    // Part 185's kinds: a HardyFrame panel, and a strap panel.
    HF,
    Strap
    }

    /// <summary>
    /// How a shear panel's or header's material is made.
    /// </summary>
    public enum PanelMaterialFabricationType
    {
        FabricatedLVL,
        // Part 204: a panel made of scabbed members.
        Scab,
        // Part 186: a header built up of plies, and a sandwich (flitch) header.
        BuiltUp,
        Sandwich
    }

    /// <summary>
    /// The wall side a member is set to (or the wall's centre).
    /// </summary>
    public enum MemberJustification
    {
        Primary,
        Secondary,
        Centerline,
    }

    /// <summary>
    /// At which ends of a shear panel studs are placed.
    /// </summary>
    public enum StudPlacement
    {
        None,
        Both
    }

    /// <summary>
    /// How a framed shear assembly is put into a wall: where the user picks, or by the program
    /// from the wall selected.
    /// </summary>
    public enum ShearInputMethod
    {
        CenterOfShear,
        WallSelection,
        // Part 204: a panel placed by its own reference location and justification.
        Panel
    }

    /// <summary>
    /// The line of a shear component that its input points give.
    /// </summary>
    public enum ShearComponentLineJustification
    {
        Center
    }

    /// <summary>
    /// How a component is placed at the point the user picks.
    /// </summary>
    public enum InputStyle
    {
        CenteredAtPoint
    }

    /// <summary>
    /// The makers of a wall's shear panels and portals (part 330's shear panel settings and part
    /// 204's components name them in this namespace).
    /// </summary>
    public enum Manufacturer
    {
        TrusJoist,
        HardyFrame,
        // Both spellings are part 204's.
        Simpson,
        Lormenix,
        LormeNix = Lormenix,
        // Part 204: the panel claw shear panels' maker (after Lormenix).
        Panelclaw = Lormenix + 1
    }
}
