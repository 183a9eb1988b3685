/*
 * A labelled entity parent made of polygons, carrying material layer zone properties; CreateLabel
 * takes an integer index.
 */
using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public interface ILayerZone : IEntity, IEntityLabel, IEntityParent
    {
        List<PolygonN> Polygons { get; }
        MaterialLayerZoneProperties Properties { get; }
        void CreateLabel(int index);
    }
}
