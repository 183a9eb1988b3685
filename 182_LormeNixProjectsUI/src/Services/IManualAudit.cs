/*
 * Declares manual auditing against an IAuditManager, as a bool or as an AuditResult.
 */
using LormeNix.Infrastructure.AuditTracking;

namespace LormeNix.Projects.UI.Services
{
	public interface IManualAudit
	{
		bool PerformManualAudit(IAuditManager auditManager);
		/// <summary>
		/// askReasonRequired defaults to true.
		/// </summary>
		AuditResult PerformManualAuditResult(IAuditManager auditManager, bool askReasonRequired = true);
	}
}
