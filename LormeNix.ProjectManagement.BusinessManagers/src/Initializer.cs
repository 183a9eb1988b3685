using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.ProjectManagement.DataAccess;

namespace LormeNix.ProjectManagement.BusinessManagers
{
    /// <summary>
    /// Initializes the project management components on top of the administration ones: the
    /// project management DACs' factory.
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
        }
    }
}
