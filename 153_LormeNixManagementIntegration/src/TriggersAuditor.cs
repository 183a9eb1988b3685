using LormeNix.Infrastructure.AuditTracking;

namespace LormeNix.Management.Integration
{
    /// <summary>
    /// The auditor of the integration's changes: the history records of tracked properties, by the
    /// audit tracking configurations that <see cref="TriggersConfigurator"/> registers.
    /// </summary>
    public class TriggersAuditor : Auditor
    {
        public TriggersAuditor(IAuditTrackingConfigurationProvider provider)
            : base(provider)
        {
        }
    }
}
