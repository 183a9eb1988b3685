/*
 * Collects dependency records into a private list and admits only items whose runtime type is
 * exactly one of three supported types. AddCustomDependency builds a CustomDependencyData and
 * sends it through the same check in Add. GetItems hands out a read-only view of the list.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public sealed class DependenciesBuilder
    {
        private List<DependencyData> _dependencies = new List<DependencyData>();

        public static IEnumerable<Type> SupportedDependencyTypes
        {
            get
            {
                // A new array is built on each get, so a caller cannot change the supported set.
                return new[] { typeof(DependencyData), typeof(SchemeDependencyData), typeof(CustomDependencyData) };
            }
        }

        public void Clear()
        {
            _dependencies.Clear();
        }

        public void Add(DependencyData item)
        {
            if (item is null)
            {
                throw new ArgumentNullException("item");
            }

            Type dependencyType = item.GetType();
            bool found = false;

            // The match is by exact type equality, not assignability, so a subclass of a supported
            // type is rejected.
            foreach (Type type in SupportedDependencyTypes)
            {
                if (dependencyType == type)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                throw new ArgumentException(string.Format("Dependency type {0} is not supported", dependencyType), "item");
            }

            _dependencies.Add(item);
        }

        public void AddCustomDependency(DependencyArea depArea, Guid providerId, Guid dataId)
        {
            // The provider id goes into Id and the data id is stored as its string form; DepType
            // is always CustomData.
            CustomDependencyData customData = new CustomDependencyData
            {
                DepType = DependencyType.CustomData,
                DepArea = depArea,
                Id = providerId,
                DataId = dataId.ToString()
            };

            Add(customData);
        }

        public IEnumerable<DependencyData> GetItems()
        {
            // The wrapper is a live view, so later Add or Clear calls show through to anyone
            // holding it.
            return _dependencies.AsReadOnly();
        }
    }
}
