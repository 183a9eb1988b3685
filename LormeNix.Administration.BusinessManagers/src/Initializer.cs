using LormeNix.Administration.BusinessLogic;
using LormeNix.Administration.DataAccess;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;

namespace LormeNix.Administration.BusinessManagers
{
    /// <summary>
    /// Initializes the administration components on top of the common ones: the administration
    /// DACs' and business controllers' factories.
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
            NonEntityBCCompositeFactory.Instance.AddFactories(new AdministrationNonEntityBCFactory());
        }
    }
}
