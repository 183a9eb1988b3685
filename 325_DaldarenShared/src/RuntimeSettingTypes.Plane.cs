using System;
using System.Linq;
using LormeNix.Settings;

namespace Daldaren.Shared
{
    public static partial class RuntimeSettingTypes
    {
        /// <summary>
        /// The stored setting type of the loaded assemblies whose ID is the one given (a plane's
        /// step detail schemes are those of that type); null when none is loaded. A type is asked for
        /// its interfaces, which Mono reads without loading its fields' types (a WPF field type of a
        /// loaded assembly, which Mono lacks, fails IsAssignableFrom).
        /// </summary>
        public static Type GetSettingType(Guid settingTypeID)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                .Where(type => type.IsClass && !type.IsAbstract && type.GetInterfaces().Contains(typeof(ISettingStorageIdentification)))
                .FirstOrDefault(type => GetSettingTypeID(type) == settingTypeID);
        }
    }
}
