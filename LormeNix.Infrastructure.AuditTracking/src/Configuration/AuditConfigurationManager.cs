using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// Reads the stored configurations and names each by its path: the business object's name (or
    /// the dynamic object's path), then the property's name, or Add/Delete for an object's. Names
    /// come from the business object maps of the loaded assemblies; an unmapped id is shown as is.
    /// </summary>
    public class AuditConfigurationManager : IAuditConfigurationManager
    {
        private readonly IAuditTrackingConfigurationProvider _provider;
        private readonly IEnumerable<IDynamicObjectDataProvider> _dynamicObjectDataProviders;

        public AuditConfigurationManager(IAuditTrackingConfigurationProvider provider, IEnumerable<IDynamicObjectDataProvider> dynamicObjectDataProviders)
        {
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
            _dynamicObjectDataProviders = dynamicObjectDataProviders ?? Enumerable.Empty<IDynamicObjectDataProvider>();
        }

        public IEnumerable<AuditConfigurationInfo> GetConfigurations()
        {
            Dictionary<Guid, BusinessObjectMap> maps = FindMaps().GroupBy(m => m.BusinessObjectId).ToDictionary(g => g.Key, g => g.First());
            List<DynamicObjectData> dynamicObjects = _dynamicObjectDataProviders.SelectMany(p => p.GetDynamicObjectData()).ToList();
            return _provider.GetConfigurations().Select(c => new AuditConfigurationInfo(c, GetPath(c, maps, dynamicObjects))).ToList();
        }

        public IEnumerable<BrokenRule> SaveConfigurations(IEnumerable<AuditConfigurationInfo> configurations)
        {
            return _provider.SaveConfigurations(configurations.Select(c => c.Configuration));
        }

        private static PropertyPath GetPath(AuditTrackingConfiguration configuration, IDictionary<Guid, BusinessObjectMap> maps, IEnumerable<DynamicObjectData> dynamicObjects)
        {
            maps.TryGetValue(configuration.BusinessObjectId, out BusinessObjectMap map);
            string objectName = map?.Name ?? configuration.BusinessObjectId.ToString();
            if (!(configuration is AuditTrackingPropertyConfiguration property))
            {
                return new PropertyPath(objectName, ((AuditTrackingObjectConfiguration)configuration).ChangeType.ToString());
            }

            BusinessPropertyMap propertyMap = map?.Properties.FirstOrDefault(p => p.Id == property.BusinessPropertyId);
            string propertyName = propertyMap?.DisplayName ?? propertyMap?.PropertyName ?? property.BusinessPropertyId.ToString();
            DynamicObjectData dynamicObject = property.DynamicId == null ? null : dynamicObjects.FirstOrDefault(
                d => d.BusinessObjectId == property.BusinessObjectId && property.DynamicId.Equals(d.DynamicId));
            IEnumerable<string> owner = dynamicObject != null ? dynamicObject.FullPath.Names : new[] { objectName };
            return new PropertyPath(owner.Concat(new[] { propertyName }).ToArray());
        }

        private static IEnumerable<BusinessObjectMap> FindMaps()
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
    }
}
