using System;
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;

namespace LormeNix.EngineeringProperties
{
    public class EngineeringPropertiesProviderMetadata
    {
        private readonly Type _providerType;
        private readonly bool _isReadOnly;
        private readonly SupportsDesignStandardsAttribute _supportsDesignStandards;

        /// <summary>
        /// Throws when the type is null, is not an IBasicProvider, or lacks
        /// SupportsDesignStandardsAttribute, so a built instance always has a non-null attribute.
        /// </summary>
        public EngineeringPropertiesProviderMetadata(Type providerType)
        {
            if (providerType == null)
            {
                throw new ArgumentNullException("providerType");
            }
            if (!typeof(IBasicProvider).IsAssignableFrom(providerType))
            {
                throw new ArgumentException("The submitted type must derive from 'IBasicProvider'.", "providerType");
            }

            _providerType = providerType;
            _isReadOnly = !typeof(IBasicModifiableProvider).IsAssignableFrom(providerType); //we assume that if it's not modifyable, then it's readonly.
            // The attribute may be inherited from a base class.
            _supportsDesignStandards = ReflectionHelper.GetCustomAttribute<SupportsDesignStandardsAttribute>(providerType, true);
            //the provider must specify the design standards that it supports
            if (_supportsDesignStandards == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' does not supply the 'SupportsDesignStandardsAttribute'.", providerType.Name));
            }
        }

        public Type ProviderType {get { return _providerType; }}

        /// <summary>
        /// if a provider is not read only, we assume that it will be Modifyable because most of the providers come from the DB.
        /// returns true if the type supplied does not implement 'IBasicModifiableProvider'
        /// </summary>
        public bool IsReadOnly { get { return _isReadOnly; } }

        public IEnumerable<DesignStandard> SupportedDesignStandards
        {
            get
            {
                return _supportsDesignStandards.DesignStandards;
            }
        }

        public bool SupportsDesignStandard(DesignStandard designStandard)
        {
            return _supportsDesignStandards.SupportsDesignStandard(designStandard);
        }
    }
}
