using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The external material mapping of the catalogue: the ids outside systems give materials.
    /// </summary>
    public class ExternalMaterialLookup
    {
        private readonly IEnumerable<ExternalMaterialMapping> _mappings;

        public IEnumerable<ExternalMaterialMapping> Mappings => _mappings;

        public ExternalMaterialLookup(IEnumerable<ExternalMaterialMapping> mappings)
        {
            _mappings = mappings;
        }

        /// <summary>
        /// The mapping that the outside system (mapping code) gives this id, or null.
        /// </summary>
        public ExternalMaterialMapping ByMappingId(string externalMappingId, Guid externalMappingCode)
        {
            return _mappings.FirstOrDefault(m => m.ExternalMappingCode == externalMappingCode && m.ExternalMappingId == externalMappingId);
        }

        /// <summary>
        /// The outside system's (mapping code) mapping of the material, or null.
        /// </summary>
        public ExternalMaterialMapping ByMaterialId(Guid materialId, Guid externalMappingCode)
        {
            return _mappings.FirstOrDefault(m => m.ExternalMappingCode == externalMappingCode && m.MaterialId == materialId);
        }
    }
}
