using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.AuditTracking.BusinessManagers
{
    /// <summary>
    /// The manager controller of the stored audit tracking configurations (part 259's DAC): all of
    /// them, and each one saved back.
    /// </summary>
    public class AuditTrackingConfigurationManagerBC : RootEntityManagerBC<AuditTrackingConfiguration, AuditTrackingConfigurationManagerBC>, IAuditTrackingConfigurationProvider
    {
        public IEnumerable<AuditTrackingConfiguration> GetConfigurations()
        {
            return GetAllItems().Cast<AuditTrackingConfiguration>().ToList();
        }

        public IEnumerable<BrokenRule> SaveConfigurations(IEnumerable<AuditTrackingConfiguration> configurations)
        {
            return configurations.SelectMany(Update).ToList();
        }

        protected override bool Realize(AuditTrackingConfiguration entity)
        {
            return true;
        }
    }
}
