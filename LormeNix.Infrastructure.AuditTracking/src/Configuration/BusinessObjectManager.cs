using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// The business objects known to auditing: the business object maps of the loaded assemblies,
    /// and the providers of the dynamic objects (such as tracking points) of the maps that make one.
    /// </summary>
    public static class BusinessObjectManager
    {
        /// <summary>
        /// Each business object map of the loaded assemblies that can be made with no arguments.
        /// </summary>
        public static IEnumerable<BusinessObjectMap> GetBusinessObjectMaps()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }

                foreach (Type type in types.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(BusinessObjectMap).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    yield return (BusinessObjectMap)Activator.CreateInstance(type);
                }
            }
        }

        /// <summary>
        /// The map of the business object with the id given; null when none declares it.
        /// </summary>
        public static BusinessObjectMap GetBusinessObject(Guid businessObjectId)
        {
            return GetBusinessObjectMaps().FirstOrDefault(m => m.BusinessObjectId == businessObjectId);
        }

        /// <summary>
        /// A provider of dynamic objects for each map whose objects are dynamic.
        /// </summary>
        public static IEnumerable<IDynamicObjectDataProvider> GetDataProviders()
        {
            return GetBusinessObjectMaps()
                .OfType<IDynamicObjectDataProviderFactory>()
                .Select(f => f.CreateProvider())
                .Where(p => p != null)
                .ToList();
        }
    }
}
