using System;
using System.Collections.Generic;
using LormeNix.LoadingDefinitions;

namespace Daldaren.ServiceInterfaces.FloorSystems
{
    /// <summary>
    /// A load on a floor's decking, as the floor system assemblers take it from a sheet: its kind,
    /// the points of its outline and its intensities (part 066's OAFLoad exports it).
    /// </summary>
    [Serializable]
    public class FEMDeckLoad
    {
        public FEMDeckLoad(LoadType loadType, List<FEMPoint> points, List<float> values)
        {
            this.LoadType = loadType;
            this.Points = points;
            this.Values = values;
        }

        public LoadType LoadType { get; }

        public List<FEMPoint> Points { get; }

        public List<float> Values { get; }
    }
}
