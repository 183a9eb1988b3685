using System.Collections.Generic;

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
    }
}
