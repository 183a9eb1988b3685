/*
 * A linear general framing detail with a 3D reference line, its framing members, and input
 * properties looked up by container type name.
 */
using Daldaren.Geometry;
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces;

public interface ILinearGeneralFramingDetail : IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID
{
    LineSeg3D ReferenceLine { get; }
    EntityCollection FramingMembers { get; }
    LormeNix.DisplayProperties.IPropertiesBase GetDetailInputProperties(string GeneralFramingContainerTypeName);
}
