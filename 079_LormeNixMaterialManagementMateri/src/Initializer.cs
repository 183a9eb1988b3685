/*
 * Sets up this materials API by declaring the common business managers initializer as a dependency
 * and, when component initialization runs, adding the engineering-properties factories to the
 * shared data-access and non-entity business controller singletons, then registering this
 * assembly's resource manager globally.
 */
using LormeNix.Common.BusinessManagers;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.Resources;
using LormeNix.EngineeringProperties.BusinessLogic;
using LormeNix.EngineeringProperties.DataAccess;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Initializer class - this will initialize this API only
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Initializer()
        {
            // Added in the constructor, so the dependency is in place before any override on this
            // instance runs.
            AddInitializer<Common.BusinessManagers.Initializer>();
        }

        /// <summary>
        /// Initializes the necessary components
        /// </summary>
        protected override void DoComponentInitialization()
        {
            RegisterFactories();
            GlobalResources.RegisterResourceManager(Resource.ResourceManager);
        }

        //Init all these things in a factory-ish looking way.
        private void RegisterFactories()
        {
            // DACFactory.Instance is shared process-wide, so this factory becomes available to
            // every caller of that singleton.
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[]
                {
                    // Materials Factories
                    new EngineeringPropertiesDACFactory()
                });

            // Also a shared singleton, populated here together with the data-access factory.
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
                {
                    new EngineeringPropertiesNonEntityBCFactory()
                });
        }
    }
}
