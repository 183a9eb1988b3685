using LormeNix.Common.BusinessLogic;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Initializes the common components on top of the infrastructure: the common data access and
    /// business logic factories and the configuration blocks' controllers.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        public Initializer()
        {
            AddInitializer<Infrastructure.InfrastructureAPI.Initializer>();
        }

        protected override void DoComponentInitialization()
        {
            DACFactory.Instance.AddFactories(new CommonDACFactory());
            BCFactory.Instance.AddFactories(new CommonBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new CommonNonEntityBCFactory(), new ConfigurationBlocksNonEntityBCFactory());
        }
    }
}
