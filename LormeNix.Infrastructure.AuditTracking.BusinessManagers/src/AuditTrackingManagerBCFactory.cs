using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.AuditTracking.BusinessManagers
{
    /// <summary>
    /// The audit-tracking manager controllers' factory, which part 261's start-up registers; like the
    /// other manager factories it maps the manager controllers of its own assembly (ManagerBCFactoryBase).
    /// </summary>
    public class AuditTrackingManagerBCFactory : ManagerBCFactoryBase
    {
    }
}
