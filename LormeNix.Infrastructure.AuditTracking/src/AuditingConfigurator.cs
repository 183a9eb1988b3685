using Unity.Extension;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The container extension that the common dialogs' container (part 233's SuiteDialogService)
    /// adds for audit tracking. The audit services it would register (the audit manager, the
    /// auditor and the tracking configuration provider) stand in no part yet, and nothing that
    /// container resolves asks for one, so it registers nothing.
    /// </summary>
    public class AuditingConfigurator : UnityContainerExtension
    {
        protected override void Initialize()
        {
        }
    }
}
