using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The design regions of the materials of a material category, by material id.
    /// </summary>
    public class DesignRegionLookup
    {
        private readonly IDictionary<Guid, DesignRegion> _regions;

        public IDictionary<Guid, DesignRegion> Regions => _regions;

        public DesignRegionLookup(IDictionary<Guid, DesignRegion> regions)
        {
            _regions = regions;
        }
    }
}
