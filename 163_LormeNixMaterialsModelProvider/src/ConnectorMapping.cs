using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// One row of the connector mapping, as the mapping reader fills it.
    /// </summary>
    internal sealed class ConnectorMapping : IConnectorMapping
    {
        public MaterialKey MaterialKey { get; set; }
        public MaterialKey ReferencedMaterialKey { get; set; }
        public RegionalLormeNixMapType Region { get; set; }
        public bool IsLormeNixToCompetitive { get; set; }
    }
}
