using System.Collections;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.InfrastructureAPI;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// This class provides instances of properties that are defined using external sources.
    /// </summary>
    public sealed class DynamicPropertyProviderFactory : IDynamicPropertyProviderFactory
    {
        /// <summary>
        /// Static constructor
        /// </summary>
        static DynamicPropertyProviderFactory()
        {
            // Runs once per process, before the first use of the factory, so providers it creates
            // find the system already initialized.
            SystemInitializer.Initialize<Initializer>();
        }

        /// <summary>
        /// Gets an enumerator for all the property providers.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IDynamicPropertyProvider> CreateDynamicPropertyProviders()
        {
            // Iterator: a new provider instance is created on every enumeration.
            yield return new MaterialPropertyDynamicPropertyProvider();
        }
    }
}
