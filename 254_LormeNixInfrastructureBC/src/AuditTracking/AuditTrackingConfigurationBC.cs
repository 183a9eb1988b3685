using LormeNix.Infrastructure.DataAccess.AuditTracking;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Infrastructure.BC.AuditTracking
{
    // Defines the business layer for functionality operating on AuditTrackingConfiguration entities.
    public class AuditTrackingConfigurationBC : RootEntityBC<AuditTrackingConfiguration>
    {
    }
}
