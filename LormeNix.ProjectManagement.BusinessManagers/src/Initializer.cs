using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessLogic;
using LormeNix.ProjectManagement.DataAccess;

namespace LormeNix.ProjectManagement.BusinessManagers
{
    /// <summary>
    /// Initializes the project management components on top of the administration ones: the
    /// project management DACs', business controllers' and manager controllers' factories.
    /// </summary>
    public sealed class Initializer : InitializerBase
    {
        public Initializer()
        {
            AddInitializer<Administration.BusinessManagers.Initializer>();
        }

        protected override void DoComponentInitialization()
        {
            DACFactory.Instance.AddFactories(new ProjectManagementDACFactory());
            BCFactory.Instance.AddFactories(new ProjectManagementBCFactory());
            NonEntityBCCompositeFactory.Instance.AddFactories(new ProjectManagementNonEntityBCFactory());
            ManagerBCFactory.Instance.AddFactories(new ProjectManagementManagerBCFactory());
        }
    }

    /// <summary>
    /// Maps the manager controllers of this assembly, as the other manager factories do.
    /// </summary>
    public class ProjectManagementManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
