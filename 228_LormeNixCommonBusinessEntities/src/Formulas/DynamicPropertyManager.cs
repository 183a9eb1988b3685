using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Handles retreiving validation descriptors, and the actual value instructions
    /// for formulas oriented around dynamic properties.
    /// </summary>
    public sealed class DynamicPropertyManager
    {
        /// <summary>
        /// Lazily filled once per process; no locking, so concurrent first access may run
        /// LoadProviders more than once.
        /// </summary>
        private static IDynamicPropertyProvider[] _propertyProviders;

        private readonly Dictionary<Guid, DynamicPropertyDescriptor> _idDictionary = new Dictionary<Guid, DynamicPropertyDescriptor>();
        private readonly Dictionary<string, DynamicPropertyDescriptor> _nameDictionary = new Dictionary<string, DynamicPropertyDescriptor>();
        private readonly MultiMap<Guid, DynamicPropertyDisplayName> _displayNameMap = new MultiMap<Guid, DynamicPropertyDisplayName>();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyManager"/> class.
        /// </summary>
        /// <param name="propertyProviders">An enumerator of dynamic propertiey providers.</param>
        public DynamicPropertyManager(IEnumerable<IDynamicPropertyProvider> propertyProviders)
        {
            // When ids repeat, the first provider to supply an id wins and later duplicates are
            // silently skipped.
            foreach (IDynamicPropertyProvider provider in propertyProviders)
            {
                foreach (DynamicPropertyData propertyData in provider.PropertyData)
                {
                    var descriptor = propertyData.PropertyDescriptor;
                    if (!_idDictionary.ContainsKey(descriptor.Id))
                    {
                        _idDictionary.Add(descriptor.Id, descriptor);
                        // Dictionary.Add throws ArgumentException if two different ids share a
                        // name, so names must be unique across all providers.
                        _nameDictionary.Add(descriptor.Name, descriptor);
                        _displayNameMap.AddRange(descriptor.Id, propertyData.DisplayNames);
                    }
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a sequence of all dynamic property descriptors.
        /// </summary>
        public IEnumerable<DynamicPropertyDescriptor> PropertyDescriptors
        {
            // Enumeration order follows the dictionary and is not guaranteed to match provider
            // order.
            get { return _nameDictionary.Values; }
        }

        /// <summary>
        /// Gets the set of default dynamic property providers, if any exist,
        /// or null if there are no dynamic property providers.
        /// </summary>
        public static IEnumerable<IDynamicPropertyProvider> DefaultPropertyProviders
        {
            get
            {
                // A null result from loading would be retried on each access; an empty array is
                // cached.
                if (_propertyProviders == null)
                {
                    _propertyProviders = LoadProviders();
                }

                return _propertyProviders;
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Retrieves the display names associated with a property having the given ID.
        /// </summary>
        /// <param name="propertyId"></param>
        /// <returns></returns>
        public IEnumerable<DynamicPropertyDisplayName> GetDisplayNames(Guid propertyId)
        {
            return _displayNameMap.GetValues(propertyId);
        }

        #region Find By Methods

        /// <summary>
        /// Finds a property descriptor by its ID.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The property descriptor, or null.</returns>
        public DynamicPropertyDescriptor FindById(Guid id)
        {
            DynamicPropertyDescriptor result;
            _idDictionary.TryGetValue(id, out result);
            return result;
        }


        /// <summary>
        /// Finds a property descriptor by its name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The property descriptor, or null.</returns>
        public DynamicPropertyDescriptor FindByName(string name)
        {
            DynamicPropertyDescriptor result;
            _nameDictionary.TryGetValue(name, out result);
            return result;
        }

        #endregion

        #region Private Static Methods

        private static IDynamicPropertyProvider[] LoadProviders()
        {
            // Search only the business manager, service interface and materials assemblies for factories.
            var providers = TypeSearcher.GetInstancesFromRootFolder<IDynamicPropertyProviderFactory>(new string[]
                {
                    "LormeNix*BusinessManagers.dll",
                    "ServiceInterfaces.dll",
                    "LormeNix.Materials.API.dll"
                }, TypeSearchOptions.IncludeDerivedTypes | TypeSearchOptions.ThrowExceptions)
                .AsParallel()
                .SelectMany(factory => factory.CreateDynamicPropertyProviders())
                .ToArray();

            return providers;
        }


        #endregion Static Methods

        #region Validation Helpers

        /// <summary>
        /// Compiled out of non-DEBUG builds: calls to this method are removed entirely.
        /// </summary>
        [Conditional("DEBUG")]
        private void ValidatePropertyDescriptors(IEnumerable<IDynamicPropertyProvider> propertyProviders)
        {
            var idMultiMap = new MultiMap<Guid, DynamicPropertyDescriptor>();
            var nameMultiMap = new MultiMap<string, DynamicPropertyDescriptor>();
            var formulaStringMultiMap = new MultiMap<DynamicPropertyDisplayName, DynamicPropertyDescriptor>();

            foreach (IDynamicPropertyProvider propertyProvider in propertyProviders)
            {
                foreach (DynamicPropertyData propertyData in propertyProvider.PropertyData)
                {
                    var descriptor = propertyData.PropertyDescriptor;
                    idMultiMap.Add(descriptor.Id, descriptor);
                    nameMultiMap.Add(descriptor.Name, descriptor);

                    foreach (DynamicPropertyDisplayName displayName in propertyData.DisplayNames)
                    {
                        formulaStringMultiMap.Add(displayName, descriptor);
                    }
                }
            }

            foreach (Guid id in idMultiMap.Keys)
            {
            }

            foreach (string name in nameMultiMap.Keys)
            {
            }

            foreach (DynamicPropertyDisplayName displayName in formulaStringMultiMap.Keys)
            {
            }
        }

        #endregion
    }
}
