using System.Collections.Generic;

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
    }
}
