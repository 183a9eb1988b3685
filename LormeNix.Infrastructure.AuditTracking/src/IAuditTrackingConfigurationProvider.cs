using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The stored audit tracking configurations (the audit tracking configuration manager
    /// controller): all of them, and saving them back.
    /// </summary>
    public interface IAuditTrackingConfigurationProvider
    {
        IEnumerable<AuditTrackingConfiguration> GetConfigurations();

        IEnumerable<BrokenRule> SaveConfigurations(IEnumerable<AuditTrackingConfiguration> configurations);
    }
}
