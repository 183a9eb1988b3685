using System;
using Daldaren.Geometry;

// What part 021's floor panel export reads of a floor container and its decking container.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IFloorContainer
    {
        /// <summary>The container's entities of the type, searched into when recursive (an
        /// entity's GetAllEntitiesOfType).</summary>
        EntityCollection GetAllEntitiesOfType(Type type, bool recursive);
    }
}

namespace Daldaren.Entity
{
    public partial class FloorDeckingContainer
    {
        /// <summary>The decking region's outline in plan, as the floor panel that holds it sets it.</summary>
        public PolygonN PlanPolygon { get; set; }
    }
}
