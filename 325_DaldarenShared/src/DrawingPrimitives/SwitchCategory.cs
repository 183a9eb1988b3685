namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The categories of display switches; a group of primitives is shown under one (held here,
    /// below part 323, since part 325's groups carry it).
    /// </summary>
    public enum SwitchCategory
    {
        Tag,
        Plan,
        CategoryText,
        // The roof lines' (part 127) member details and print options.
        MemberDetails,
        PrintOptions,
        // The auto-frame entities' labels and graphics (part 004).
        Text,
        Graphics,
        // The truss design engine's repair and additional lines (part 215).
        Repair,
        Additional,
        // The concrete add-in's label line (part 195).
        Lines,
        // The wood wall's elevation, lock, label and cut-back switches (part 204).
        Elevations,
        SetLocks,
        LabelsCategory,
        CutBacksCategory,
        // The nodes of part 020's switch tree: the switch schemes, the levels, the groups, the
        // framing primitives and entities, and the assemblies.
        Schemes,
        Level,
        Groups,
        FramingPrimitives,
        FramingEntities,
        Assemblies,
        // The switch tree's own categories, in its default order (part 020's TriStateSwitchTreeNode).
        Length,
        Size,
        Other,
        BasicOptions,
        Sizes,
        Selection,
        Camber,
        Layout,
        Framing,
        LeftBearing,
        RightBearing,
        Advanced,
        // Part 020's job tree: a primitive that is a display switch of its own (its node sits at
        // the top of the tree, not under its parent's node).
        SWITCH
    }

    // Beside SwitchCategory (moved here from part 323) so that the drawing data (RuntimeDrawingData,
    // Shared.dll) can carry its switch's subcategory for part 020's switch tree.
    /// <summary>
    /// The subcategories of display switches.
    /// </summary>
    public enum SwitchSubCategory
    {
        BundleTag,
        SubcategoryNone,
        RoofBeam,
        // The auto-frame entities (part 004).
        AutoFrame,
        // The truss design engine's repair items, sheeting shortcuts and connection forces (part 215).
        RepairItems,
        SheetingShortCuts,
        ConnectionForces,
        // The concrete add-in's label line (part 195).
        TrusServices,
        // The wood wall's bottom plate view, gang box and design tag switches (part 204).
        Other,
        GangBox,
        DesignTag
    }
}
