using System.Diagnostics.CodeAnalysis;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Libraries.DataAccess;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Common.DataAccess;
using LormeNix.Common.BusinessLogic;
using MaterialsInitializer = LormeNix.MaterialManagement.MaterialsAPI.Initializer;

namespace LormeNix.Libraries.BusinessManagers
{
    /// <summary>
    /// Initializes the Libraries component API with respect to the client.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Initializer"/> class.
        /// </summary>
        public Initializer()
        {
            AddInitializer<MaterialsInitializer>();
        }

        /// <summary>
        /// Does initialization specific to a concrete <see cref="IComponentInitializer"/> type.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "RegisterFactories method is unavoidably coupled to many classes.")]
        protected override void DoComponentInitialization()
        {
            RegisterFactories();

            GlobalResources.RegisterResourceManager(Resource.ResourceManager);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "RegisterFactories method is unavoidably coupled to many classes.")]
        private void RegisterFactories()
        {
            // Data Access Factories
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[]
            {
                new LibrariesDACFactory(),
				new CommonDACFactory()
            });
            // Entity Business Controller Factories
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
            {
                new LibrariesBCFactory(),
				new CommonBCFactory()
            });

            // POD (non-entity based) Business Controller Factories
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[]
            {
                new TrussLibraryNonEntityBCFactory()
            });
        }
    }
}
