/*
 * Declares the delegate types used in scheme comparison. One returns display properties for a
 * given parent display-settings object, and the other returns a string key to group display
 * settings by.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.EntityManager
{
    public delegate IEnumerable<DisplayPropertiesBase> SchemeComparisonCustomEnumerate<T>(T parentDisplaySettings)
        where T : DisplayPropertiesBase, IModelInstantiatedSettings;

    public delegate string SchemeComparisonCustomGroupBy(DisplayPropertiesBase displaySettings);
}
