/*
 * Picks a concrete external component from the runtime type of the properties.
 * HoldownComponentProperties yields a HoldownExternalComponent, and any other type, or null,
 * yields null.
 */
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using System.Collections.Generic;

namespace Daldaren.Entity
{
    public class ExternalWoodWallComponentFactory
    {
        public static IExternalWoodWallComponent NewIMemberInstance(PropertiesBase woodWallComponentProperties, List<IExternalWoodWallMember> entities)
        {
            if (woodWallComponentProperties is HoldownComponentProperties)
            {
                return new HoldownExternalComponent(woodWallComponentProperties as HoldownComponentProperties, entities);
            }

            return null;
        }
    }
}
