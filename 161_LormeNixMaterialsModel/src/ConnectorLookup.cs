using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The connector mapping of the catalogue: which connector stands for which, by region.
    /// </summary>
    public class ConnectorLookup
    {
        private readonly IEnumerable<IConnectorMapping> _mappings;

        public IEnumerable<IConnectorMapping> Mappings => _mappings;

        public ConnectorLookup(IEnumerable<IConnectorMapping> mappings)
        {
            _mappings = mappings;
        }

        /// <summary>
        /// The mappings of the connector in the region.
        /// </summary>
        public IEnumerable<IConnectorMapping> ByMaterialKey(MaterialKey materialKey, RegionalLormeNixMapType region)
        {
            return _mappings.Where(m => m.Region == region && m.MaterialKey.Equals(materialKey)).ToList();
        }
    }
}
