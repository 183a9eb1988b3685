/*
 * Manages general framing: it names its container type, builds detail properties from defaults or
 * from a base, and applies container update arguments.
 */
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces;

public interface IManageGeneralFramingMembers
{
    string GetGeneralFramingContainerTypeName();
    DisplayPropertiesBase CreateDefaultGeneralFramingDetailProperties();
    DisplayPropertiesBase CreateGeneralFramingDetailPropertiesFromBase(IPropertiesBase baseProperties);
    void UpdateGeneralFraming(IGeneralFramingContainerUpdateArgs args);
}
