using LormeNix.Common.BusinessLogic;
using LormeNix.Common.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Starts the common business layer once: after the logon component, it registers the common
    /// data access, business and manager controllers' factories.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        public Initializer()
        {
            AddInitializer<Infrastructure.LogonComponent.Initializer>();
        }

        protected override void DoComponentInitialization()
        {
            DACFactory.Instance.AddFactories(new CommonDACFactory());
            BCFactory.Instance.AddFactories(new CommonBCFactory());
            ManagerBCFactory.Instance.AddFactories(new CommonManagerBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new CommonNonEntityBCFactory());
        }
    }

    /// <summary>
    /// Maps the manager controllers of this assembly, as the other manager factories do.
    /// </summary>
    public class CommonManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
