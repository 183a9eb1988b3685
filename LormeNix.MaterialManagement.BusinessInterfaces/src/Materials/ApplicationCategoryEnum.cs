namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The application categories that the suite itself requires; the database lists each with
    /// its id and this value (a byte).
    /// </summary>
    public enum ApplicationCategoryEnum : byte
    {
        Beams,
        BeamConnectors,
        Content,
        Connectors,
        // The categories by which the older materials API (part 079) fills truss lumber defaults.
        RoofTrusses,
        FloorTrusses,
        WoodWallPanels,
        MTSWebTemplate,
        Hangers,
        Undetermined,
        // Read by the North American building codes (part 226) under these names.
        Wood,
        // Read by the truss defaults (part 276) under these names.
        AtticWeb,
        Bearing,
        Bracing,
        FasteningAngles,
        ForeignItemTrussLinked,
        Lateral_Bracing,
        Lumber,
        LumberSettings,
        RoofFAndCRafters,
        RoofRafters,
        TrussPlating,
        // Read by the bearings (part 072): the inventory a bearing's steel comes from.
        SteelInventory,
        // Read by part 108 (connection design of a truss's hangers).
        HangerConsider,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Truss = 24,
        // Read by the job settings (part 167) for the panel length consider lists: a new value.
        ConsiderLists,
        // Read by the truss repair gusset's properties (part 215) under the repairs configuration.
        RepairSheathing,
        // Read by the repair gusset's display properties (part 215) under the layout configuration.
        PlacementSheathing,
    }
}
