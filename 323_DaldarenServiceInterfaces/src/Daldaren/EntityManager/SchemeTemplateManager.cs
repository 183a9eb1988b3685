using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The schemes saved for each settings type (by its full type name) and facility.
    /// </summary>
    public static partial class SchemeTemplateManager
    {
        private static readonly Dictionary<Tuple<string, Guid>, List<Scheme>> schemes = new Dictionary<Tuple<string, Guid>, List<Scheme>>();

        /// <summary>
        /// The schemes of a settings type saved for a facility, in the order they were saved; an
        /// empty list when there are none.
        /// </summary>
        /// <summary>
        /// The schemes of the organization's facility (part 062 passes the job's organization).
        /// </summary>
        public static ArrayList GetSchemeListForFacility(string settingsTypeName, LormeNix.Common.IOrganization organization)
        {
            return GetSchemeListForFacility(settingsTypeName, organization.Id);
        }

        public static ArrayList GetSchemeListForFacility(string settingsTypeName, Guid facilityID)
        {
            lock (schemes)
            {
                List<Scheme> saved;
                return schemes.TryGetValue(Tuple.Create(settingsTypeName, facilityID), out saved) ? new ArrayList(saved) : new ArrayList();
            }
        }

        /// <summary>
        /// The schemes of a structure job settings type saved for the organization's facility,
        /// keyed like the other callers by the display settings type's name.
        /// </summary>
        public static IEnumerable<Scheme> GetStructureSchemes(Type displaySettingsType, LormeNix.Common.IOrganization organization)
        {
            foreach (Scheme scheme in GetSchemeListForFacility(displaySettingsType.ToString(), organization))
            {
                yield return scheme;
            }
        }

        /// <summary>
        /// The display settings a scheme holds, made for the facility: its settings type showing a
        /// copy of its properties (part 324's scheme comparison cache casts them to that type), or
        /// null when the scheme names no type that takes its properties.
        /// </summary>
        public static DisplayPropertiesBase PropertiesFactory(Scheme scheme, IFacilityAccessor facility)
        {
            DisplayPropertiesBase setting = CreateDisplaySetting(scheme?.SchemeType, scheme?.Properties);
            setting?.RecursivelySetFacilityAccessor(facility);
            return setting;
        }

        /// <summary>
        /// Display settings of the type showing a copy of the properties (the type takes them in
        /// its constructor), or null when the type takes no such properties.
        /// </summary>
        public static DisplayPropertiesBase CreateDisplaySetting(Type displayType, PropertiesBase properties)
        {
            if (displayType == null || properties == null)
                return null;
            ConstructorInfo constructor = displayType.GetConstructor(new[] { properties.GetType() });
            return constructor?.Invoke(new object[] { properties.Clone() }) as DisplayPropertiesBase;
        }
    }
}
