using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LormeNix.Settings;

namespace Daldaren.Shared
{
    /// <summary>
    /// The setting types the program stores (the settings classes of its loaded assemblies) and the
    /// storage ID of each.
    /// </summary>
    public static partial class RuntimeSettingTypes
    {
        /// <summary>
        /// The facility settings classes of the loaded assemblies.
        /// </summary>
        public static IEnumerable<Type> FacilitySettingsTypes
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                    .Where(type => type.IsClass && !type.IsAbstract && IsOfKind(type, typeof(ICommonFacilitySettings)));
            }
        }

        /// <summary>
        /// The ID a setting type is stored under (read from an instance on which no constructor
        /// ran); empty for a type that is no stored setting.
        /// </summary>
        public static Guid GetSettingTypeID(Type type)
        {
            var setting = FormatterServices.GetUninitializedObject(type) as ISettingStorageIdentification;
            return setting == null ? Guid.Empty : setting.SettingsID;
        }

        /// <summary>
        /// Whether the type is of the kind; a type that can't be loaded (a field of a type the runtime
        /// lacks, as WPF's under Mono) is skipped as none.
        /// </summary>
        private static bool IsOfKind(Type type, Type kind)
        {
            try
            {
                return kind.IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }
    }
}
