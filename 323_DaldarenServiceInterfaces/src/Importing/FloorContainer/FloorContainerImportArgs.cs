using System;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing.FloorContainer
{
    /// <summary>
    /// An imported floor container: its framing kind, decking, reference face and joist depth
    /// (depths in internal units).
    /// </summary>
    [Serializable]
    public class FloorContainerImportArgs : EntityImportArgs
    {
        public FloorContainerMaterialImportArgs DefaultMaterialProperties { get; set; }
        public FloorDeckingImportArgs DeckingMaterial { get; set; }
        public PropertiesLevel.JustificationFloorContainer ReferenceOffset { get; set; }
        public float JoistDepth { get; set; }
    }

    /// <summary>
    /// The floor container's material settings as imported.
    /// </summary>
    [Serializable]
    public class FloorContainerMaterialImportArgs
    {
        public FloorContainerType DefaultFloorType { get; set; }
    }

    /// <summary>
    /// The floor container's decking as imported.
    /// </summary>
    [Serializable]
    public class FloorDeckingImportArgs
    {
        public float Depth { get; set; }
    }
}
