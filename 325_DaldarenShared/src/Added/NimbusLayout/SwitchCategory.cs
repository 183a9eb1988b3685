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
        Assemblies
    }
}
