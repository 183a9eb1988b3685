/*
 * Read-only view of one mapping between a material key and the key it references, with a regional
 * map type and a flag for the mapping's direction.
 */
using LormeNix.Materials.Common;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Connector part to LormeNix part mapping.
    /// </summary>
    public interface IConnectorMapping
    {
        MaterialKey MaterialKey { get; }
        MaterialKey ReferencedMaterialKey { get; }
        RegionalLormeNixMapType Region { get; }
        bool IsLormeNixToCompetitive { get; }
    }
}    
