using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.Triggers;
using Unity;

namespace LormeNix.Management.Integration
{
    /// <summary>
    /// Registers what the integration's triggers and their auditing need: the triggers service that
    /// runs the trigger configurations a change sets off, and the audit tracking configurations
    /// (read from the database by their manager) that the auditor writes history records by.
    /// </summary>
    public class TriggersConfigurator : Unity.Extension.UnityContainerExtension
    {
        protected override void Initialize()
        {
            Container
                .RegisterType<ITriggersService, TriggersService>()
                .RegisterInstance<IAuditTrackingConfigurationProvider>(
                    ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>());
        }
    }
}
