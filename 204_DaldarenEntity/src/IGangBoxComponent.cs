/*
 * An entity parent that exposes its interactive wood wall.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface IGangBoxComponent : IEntityParent
    {
        IInteractiveWoodWall InteractiveWall { get; }
    }
}
