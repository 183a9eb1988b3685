/*
 * An entity with settable start and end attachment flags, an elevation polygon and a shortable
 * flag.
 */
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface IShortPlus : IEntity
    {
        bool IsAttachedEnd { get; set; }
        bool IsAttachedStart { get; set; }
        PolygonN ElevationPolygon { get; }
        bool IsShortable { get; }
    }

}
