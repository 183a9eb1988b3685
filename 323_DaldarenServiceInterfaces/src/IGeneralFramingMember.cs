/*
 * An entity with a settable linear general framing detail and a read-only parent general framing
 * container.
 */
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces;

public interface IGeneralFramingMember : IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID
{
    ILinearGeneralFramingDetail GeneralFramingDetail { get; set; }
    IContainGeneralFramingMembers ParentGeneralFramingContainer { get; }
}
