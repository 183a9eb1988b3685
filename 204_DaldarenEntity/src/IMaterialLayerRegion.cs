/*
 * A simply modifiable entity with settable material layer properties and plan polygon, plus its
 * parent wood wall.
 */
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    public interface IMaterialLayerRegion : IEntity, ISimpleModify
    {
        MaterialLayerProperties Properties { get; set; }
        IWoodWall ParentWall { get; }
        PolygonN PlanPolygon { get; set; }
    }
}
