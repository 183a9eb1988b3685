using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers
{
    /// <summary>
    /// Initializes the administration components on top of the common ones: the administration
    /// DACs', business controllers' and manager controllers' factories.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        public Initializer()
        {
            AddInitializer<Common.BusinessManagers.Initializer>();
        }

        protected override void DoComponentInitialization()
        {
            DACFactory.Instance.AddFactories(new AdministrationDACFactory());
            BCFactory.Instance.AddFactories(new AdministrationBCFactory());
            ManagerBCFactory.Instance.AddFactories(new AdministrationManagerBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new AdministrationNonEntityBCFactory());
            ManagerBCFactory.Instance.AddFactories(new AdministrationManagerBCFactory());
        }
    }

    /// <summary>
    /// Maps the manager controllers of this assembly, as the other manager factories do.
    /// </summary>
    public class AdministrationManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
