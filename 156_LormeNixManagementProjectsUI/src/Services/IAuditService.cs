/*
 * Declares auditing of a property change, given a rollback service and target, and resolving the
 * current facility identifier.
 */
using System;
using LormeNix.Infrastructure.AuditTracking;

namespace LormeNix.Management.Projects.UI.Services
{
    public interface IAuditService
    {
        bool AuditChange(IPropertyAuditContext auditContext, IAuditRollbackService rollbackService, AuditManager auditManager, object rollbackTarget, long ownerId);
        Guid ResolveFacilityId();
    }
}
