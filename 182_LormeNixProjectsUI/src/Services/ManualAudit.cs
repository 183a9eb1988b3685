using System;
using System.Linq;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Audits, by hand, the change that an audit manager's current property context holds (the
    /// value set through an audit wrapper), as the remote user service does for its check-outs: the
    /// context's value is read again and the auditor writes the record of the change.
    /// </summary>
    public class ManualAudit : IManualAudit
    {
        public bool PerformManualAudit(IAuditManager auditManager)
        {
            return PerformManualAuditResult(auditManager).IsSuccess;
        }

        /// <summary>
        /// With no current property context there is nothing to audit (AuditResult.None). Where a
        /// reason is asked for and the record's configuration requires one that the record does not
        /// carry, the record is rolled back and the audit fails.
        /// </summary>
        public AuditResult PerformManualAuditResult(IAuditManager auditManager, bool askReasonRequired = true)
        {
            if (auditManager == null)
            {
                throw new ArgumentNullException(nameof(auditManager));
            }

            IPropertyAuditContext context = auditManager.CurrentPropertyContext;
            if (context == null)
            {
                return AuditResult.None;
            }

            context.UpdateCurrentValue();
            AuditResult result = auditManager.Auditor.AuditPropertyChanged(context, indicateChanged: true, changeAuditStatus: true, servicePropertyChanged: false);

            if (askReasonRequired && result.IsSuccess && result.Record != null && string.IsNullOrEmpty(result.Record.Reason))
            {
                var configuration = auditManager.GetConfigurations().FirstOrDefault(c => c.Id == result.Record.AuditTrackingConfigurationId);
                if (configuration != null && configuration.AuditSelection == AuditReasonSelections.Required)
                {
                    auditManager.Auditor.RollBack();
                    return new AuditResult(false);
                }
            }

            return result;
        }
    }
}
