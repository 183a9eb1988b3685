using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared
{
    /// <summary>
    /// The stored setting types by kind (job, level, library, user, facility), as the settings' defaults
    /// initializer groups them for the schemes and settings registrars.
    /// </summary>
    public static partial class RuntimeSettingTypes
    {
        /// <summary>
        /// A stored setting type: its type, storage ID, name and category.
        /// </summary>
        public sealed class SettingTypeInfo
        {
            internal SettingTypeInfo(Type type, ISettingStorageIdentification setting)
            {
                Type = type;
                ID = setting.SettingsID;
                Name = type.Name;
                Category = (setting as IDisplayPropertiesCategorized)?.SettingDefaultCategory;
            }

            public Type Type { get; }

            public Guid ID { get; }

            public string Name { get; }

            public SettingCategory Category { get; }

            /// <summary>
            /// The information of a stored setting type, as RuntimeSettingTypes.GetSettingInfo gives
            /// it (part 185's model app asks the info type itself).
            /// </summary>
            public static SettingTypeInfo GetSettingInfo(Type type)
            {
                return RuntimeSettingTypes.GetSettingInfo(type);
            }
        }

        /// <summary>
        /// The stored setting classes of the loaded assemblies.
        /// </summary>
        public static IEnumerable<Type> AllStoredSettingsTypes
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
                    .Where(type => type.IsClass && !type.IsAbstract && IsOfKind(type, typeof(ISettingStorageIdentification)));
            }
        }

        /// <summary>
        /// The information of a stored setting type (read from an instance on which no constructor
        /// ran); null for a type that is no stored setting.
        /// </summary>
        public static SettingTypeInfo GetSettingInfo(Type type)
        {
            var setting = FormatterServices.GetUninitializedObject(type) as ISettingStorageIdentification;
            return setting == null ? null : new SettingTypeInfo(type, setting);
        }

        public static bool IsJobSettings(Type type)
        {
            return typeof(ICommonJobSettings).IsAssignableFrom(type);
        }

        public static bool IsLevelSettings(Type type)
        {
            return typeof(ICommonLevelSettings).IsAssignableFrom(type);
        }

        public static bool IsLibraryData(Type type)
        {
            return typeof(ILibraryData).IsAssignableFrom(type);
        }

        public static bool IsUserSettings(Type type)
        {
            return typeof(IUserSettings).IsAssignableFrom(type);
        }

        public static bool IsFacilitySettings(Type type)
        {
            return typeof(ICommonFacilitySettings).IsAssignableFrom(type);
        }
    }
}
