using System;
using System.Reflection;
using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
    /// <summary>
    /// Saving display properties into a settings container (a job's template) by their own type
    /// (parts 020, 033, 325).
    /// </summary>
    public static class SettingsContainerExtensions
    {
        /// <summary>
        /// Sets the properties as the container's settings of their type; false when the container
        /// or properties are null, or the container does not take them.
        /// </summary>
        public static bool SavePropertiesType<U>(this ISettingsContainer<U> container, DisplayPropertiesBase properties)
        {
            if (container == null || properties == null || !(properties is U))
            {
                return false;
            }
            MethodInfo setSettings = typeof(ISettingsContainer<U>).GetMethod("SetSettings").MakeGenericMethod(properties.GetType());
            return (bool)setSettings.Invoke(container, new object[] { properties });
        }
    }
}
