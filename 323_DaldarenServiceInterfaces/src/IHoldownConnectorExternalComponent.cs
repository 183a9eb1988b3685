/*
 * An external wood wall component for holdown connectors that holds child entities, exposes
 * component properties, returns the assembly stud type for an entity, and offers cleanup and
 * mirroring of holdowns.
 */
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces;

public interface IHoldownConnectorExternalComponent : IExternalWoodWallComponent, IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID,
                                                      IEntityContainer, IEntityParent
{
    HoldownConnectorComponentProperties HoldownConnectorExternalComponentProperties { get; }
    HoldownAssemblyStudType GetHoldownAssemblyStudType(IEntity entity);
    void CleanUpHoldownComponentData();
    void MirrorHoldowns();
}
