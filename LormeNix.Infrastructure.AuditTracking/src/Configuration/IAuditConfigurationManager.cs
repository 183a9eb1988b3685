using System.Collections.Generic;
using LormeNix.Foundation.Validation;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// The audit tracking configurations as the screens list and save them.
    /// </summary>
    public interface IAuditConfigurationManager
    {
        IEnumerable<AuditConfigurationInfo> GetConfigurations();

        IEnumerable<BrokenRule> SaveConfigurations(IEnumerable<AuditConfigurationInfo> configurations);
    }
}
