using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.DataAccess;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessManagers
{
    /// <summary>
    /// Describes the initialization required to use the in RM components.
    /// </summary>
    public class Initializer : InitializerBase
    {
        /// <summary>
        /// The constructor to the RM initializer.  It will bring in the initialization for the common components.
        /// </summary>
        public Initializer()
        {
            // The common initializer is registered as a dependency here, so the reporting setup
            // builds on the common components.
            AddInitializer<LormeNix.Common.BusinessManagers.Initializer>();
        }

        /// <summary>
        /// Performs the initialization to use the RM portion of the assembly.  That will include interactions with RM specific factories and its own 'ResourceHelper'
        /// </summary>
        protected override void DoComponentInitialization()
        {
            // Factories are registered before the resource manager, so the data access, business
            // logic and manager factories are in place first.
            RegisterFactories();
            // Adds the reporting resources to the global set so lookups can reach reporting
            // strings.
            GlobalResources.RegisterResourceManager(ReportingResourceHelper.GetResourceManager());
        }

        /// <summary>
        /// Registers the factories that will be used to find and create objects that require them.
        /// </summary>
        private static void RegisterFactories()
        {
            //Register DataAccessController factories
            DACFactory.Instance.AddFactories(new ReportingDACFactory());
            //Register BusinessLogic factories
            BCFactory.Instance.AddFactories(new ReportingBCFactory());
            //Register Managers factories
            ManagerBCFactory.Instance.AddFactories(new ReportingManagerBCFactory());
        }
    }
}
