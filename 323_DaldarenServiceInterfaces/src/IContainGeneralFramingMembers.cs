/*
 * A parent entity of general framing members that answers, as a bool, whether a given linear
 * general framing detail intersects it.
 */
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces;

public interface IContainGeneralFramingMembers : IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID, IEntityParent
{
    bool DoesGeneralFramingDetailIntersect(ILinearGeneralFramingDetail detail);
}
