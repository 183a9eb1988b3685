using System;
using System.Linq;
using LormeNix.Settings;

namespace Daldaren.Shared
{
    public static partial class RuntimeSettingTypes
    {
        /// <summary>
        /// The stored setting type of the loaded assemblies whose ID is the one given (a plane's
        /// step detail schemes are those of that type); null when none is loaded.
        /// </summary>
        public static Type GetSettingType(Guid settingTypeID)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(type => type.IsClass && !type.IsAbstract && typeof(ISettingStorageIdentification).IsAssignableFrom(type))
                .FirstOrDefault(type => GetSettingTypeID(type) == settingTypeID);
        }
    }
}
