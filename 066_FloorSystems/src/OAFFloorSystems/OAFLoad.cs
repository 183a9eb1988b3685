/*
 * Adapts a FEMDeckLoad to IOAFLoad: the constructor passes its load type, points and values
 * straight to the base, and the explicit interface members return the base's LoadType, Points and
 * Values.
 */
using LormeNix.LoadingDefinitions;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FloorSystems;
using System.Collections.Generic;

namespace FloorSystems.OAFFloorSystems
{
    public class OAFLoad : FEMDeckLoad, IOAFLoad
    {
        public OAFLoad(LoadType lcc, List<FEMPoint> points, List<float> values)
            : base(lcc, points, values)
        {
        }

        LoadType IOAFLoad.LoadType => this.LoadType;

        List<FEMPoint> IOAFLoad.Points => this.Points;

        List<float> IOAFLoad.Values => this.Values;
    }
}
