/*
 * Sets up the materials API component by building on the shared initializer base. The constructor
 * adds the Common business managers initializer. Component initialization then registers the
 * engineering-properties data-access and business-controller factories and two resource managers.
 * Last, it registers a materials scheme group and places a defaults tile in it, using the group
 * handle returned by the first registration.
 */
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.EngineeringProperties.BusinessLogic;
using LormeNix.EngineeringProperties.DataAccess;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.MaterialManagement.Resources;
using Resources = LormeNix.Foundation.Units.Properties.Resources;

namespace LormeNix.Materials.API
{
    /// <summary>
    /// Initializer class.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {

        #region Constructor

        ///<summary>
        ///Initializer Constructor.
        ///</summary>
        public Initializer()
        {
            // Adds the Common business managers initializer to this initializer through the base
            // class's AddInitializer.
            AddInitializer<LormeNix.Common.BusinessManagers.Initializer>();
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// This function is invoked by the parent to initialize the component.
        /// </summary>
        protected override void DoComponentInitialization()
        {
            // Factories are registered before the resource and scheme registrations that follow.
            RegisterFactories();
            // Register the resource managers
            GlobalResources.RegisterResourceManager(LormeNix.Foundation.Units.Properties.Resources.ResourceManager);
            // Resource is the MaterialManagement resource class, so it must be registered for the
            // display names below to resolve.
            GlobalResources.RegisterResourceManager(Resource.ResourceManager);
            //
            // Create the materials functional area group
            //
            var materialsGroupBuilder = new RegisteredSchemesetGroupBuilder() { DisplayName = Resource.MaterialFunctionalArea_Materials };
            // Keeps the returned group handle because the tile registration needs it.
            IRegisteredSchemesetGroup materialsGroup = SchemeManager.Instance.RegisterGroup(materialsGroupBuilder);

            // Create the tile for materials defaults
            RegisteredSchemesetBuilder tileBuilder = new RegisteredSchemesetBuilder() { DisplayName = Resource.MaterialDefaults_Title };
            // Places the defaults tile inside the materials group registered just above.
            SchemeManager.Instance.RegisterItem(tileBuilder, materialsGroup);
        }

        private void RegisterFactories()
        {
            // Wraps the single engineering-properties data-access factory in an array, because
            // AddFactories takes a collection of factories.
            DACFactory.Instance.AddFactories
                (new IFactory<IDataAccessController>[]
               {
                   new EngineeringPropertiesDACFactory(),
               });

            // Registers the engineering-properties factory for business controllers that are not
            // tied to an entity.
            NonEntityBCCompositeFactory.Instance.AddFactories
                (new IFactory<LormeNix.Infrastructure.BC.IBusinessController>[]
               {
                    new EngineeringPropertiesNonEntityBCFactory()
               });
        }
        #endregion
    }
}
