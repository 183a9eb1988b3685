using LormeNix.Common.BusinessLogic;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Initializes the common components on top of the infrastructure and the logon component: the
    /// common data access, business logic and manager controllers' factories and the configuration
    /// blocks' controllers.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        public Initializer()
        {
            AddInitializer<Infrastructure.InfrastructureAPI.Initializer>();
            AddInitializer<Infrastructure.LogonComponent.Initializer>();
        }

        protected override void DoComponentInitialization()
        {
            DACFactory.Instance.AddFactories(new CommonDACFactory());
            BCFactory.Instance.AddFactories(new CommonBCFactory());
            ManagerBCFactory.Instance.AddFactories(new CommonManagerBCFactory(), new ConfigurationBlocksManagerBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new CommonNonEntityBCFactory(), new ConfigurationBlocksNonEntityBCFactory());
        }
    }

    /// <summary>
    /// Maps the manager controllers of this assembly, as the other manager factories do.
    /// </summary>
    public class CommonManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
