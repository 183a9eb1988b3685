/*
 * A read-only entity contract for strapping, giving its non-design material selection, a
 * primary-layer flag, its layer number and a loose-end-member flag.
 */
using Daldaren.Geometry;
using Daldaren.Material.Layering;
using Daldaren.Shared;
using Daldaren.Member;
using Daldaren.Geometry.Objects;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    public interface IStrappingEntity : IEntity
    {
        NonDesignMaterialSelection MaterialSelection { get; }
        bool IsPrimaryLayer { get; }
        int LayerNumber { get; }
        bool IsLooseEndMember { get; }
    }
}
