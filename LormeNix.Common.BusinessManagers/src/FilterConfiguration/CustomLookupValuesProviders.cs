using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// A source of the values some business properties may take (their lookup), which a program
    /// registers for those properties in place of the metadata's own lookup.
    /// </summary>
    public interface IBusinessPropertyLookupValuesProvider
    {
        object GetLookupValues(BusinessPropertyMetadata property);
    }

    public sealed partial class BusinessPropertyLookupValuesProvider
    {
        private readonly ConcurrentDictionary<Guid, IBusinessPropertyLookupValuesProvider> _customProviders = new ConcurrentDictionary<Guid, IBusinessPropertyLookupValuesProvider>();

        /// <summary>
        /// Takes the values of the properties (by id) from the provider; a later registration of a
        /// property replaces an earlier one.
        /// </summary>
        public void RegisterCustomProvider(IBusinessPropertyLookupValuesProvider provider, params Guid[] businessPropertyIds)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            foreach (var id in businessPropertyIds ?? new Guid[0])
            {
                _customProviders[id] = provider;
            }
        }

        /// <summary>
        /// The provider registered for the property, or for the property it takes its values from.
        /// </summary>
        private bool TryGetCustomProvider(BusinessPropertyMetadata property, out IBusinessPropertyLookupValuesProvider provider)
        {
            return _customProviders.TryGetValue(property.Id, out provider)
                || (property.SourcePropertyId != Guid.Empty && _customProviders.TryGetValue(property.SourcePropertyId, out provider));
        }
    }
}
