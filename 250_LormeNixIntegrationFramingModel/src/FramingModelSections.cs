using System;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Bit flags; combine with |. The value 1 is unused.
    /// </summary>
    [Flags]
    public enum FramingModelSections
    {
        FloorContainers = 2,
        FloorPanels = 4,
        FloorJoists = 8,
        Beams = 16,
        Posts = 32,
        WoodWalls = 64,
        SolidWalls = 128,
        Planes = 256,
        ModelRoofTrusses = 512,
        ModelFloorTrusses = 1024,
        Connectors = 2048,
        ReleaseGroups = 4096,
        DeliveryGroups = 8192,
        ProductionGroups = 16384,
        TrussPackages = 32768,
        ModelOnlyEntities = 65536,
        NonModelEntities = 131072,
        BoM = 262144,
        /// <summary>
        /// Sum of every flag from 2 to 262144: 2^19 - 2 = 524286.
        /// </summary>
        All = 524286,
        ReleaseData = 524288,
        ReleaseGroup = 1048576,
        /// <summary>The member pieces of each floor truss (the extractor exports them only when asked).</summary>
        BasicFloorTrussMembers = 2097152,
        /// <summary>The member pieces of each roof truss (the extractor exports them only when asked).</summary>
        BasicRoofTrussMembers = 4194304,
        /// <summary>The job's options (its elevations and option groups) with the model.</summary>
        PopulateOptions = 8388608,
        // Part 185's snap XML files: a bit of their own.
        SnapXmlFiles = 16777216
    }
}
