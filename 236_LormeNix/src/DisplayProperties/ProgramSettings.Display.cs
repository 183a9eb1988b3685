using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.DisplayProperties
{
    public static partial class ProgramSettings
    {
        /// <summary>
        /// The registered settings as the program settings grid shows them: for each setting
        /// registered with a display type, a display object of that type over a copy of it (the
        /// grid's edits apply only when the grid is accepted). Settings whose display type takes
        /// no such copy are left out.
        /// </summary>
        static public IEnumerable<DisplayPropertiesBase> CreateDisplaySettings()
        {
            foreach (TypedProperties typedProperties in GetProgramSettingsCollection())
            {
                Type displayType = typedProperties._displayType;
                if (displayType == null || displayType.IsAbstract || !typeof(DisplayPropertiesBase).IsAssignableFrom(displayType))
                {
                    continue;
                }
                PropertiesBase copy = (PropertiesBase)typedProperties._properties.Clone();
                ConstructorInfo constructor = displayType.GetConstructors().FirstOrDefault(c =>
                {
                    ParameterInfo[] parameters = c.GetParameters();
                    return parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(copy.GetType());
                });
                if (constructor != null)
                {
                    yield return (DisplayPropertiesBase)constructor.Invoke(new object[] { copy });
                }
            }
        }
    }
}
