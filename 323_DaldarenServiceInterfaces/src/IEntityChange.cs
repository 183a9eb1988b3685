/*
 * An entity change token that also records the change type, the view type and a group primitive
 * buffer.
 */
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces;

public interface IEntityChange : IEntityChangeToken, IEntityChangeTokenUI
{
    EntityChangeType ChangeType { get; set; }
    ViewType ViewType { get; set; }
    GroupPrimitive PrimitiveBuffer { get; set; }
}
