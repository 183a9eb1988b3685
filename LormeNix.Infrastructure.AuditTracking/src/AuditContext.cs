using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// The older way in to a property's audit: a context over one entity (and the target its
    /// records are about, where that differs), from which the context of each audited property is
    /// taken before the edit. Kept for the screens that still build their property contexts so.
    /// </summary>
    [Obsolete]
    public sealed class AuditContext
    {
        private readonly IAuditableEntity _entity;

        private readonly object _auditTarget;

        private AuditContext(IAuditableEntity entity, object auditTarget)
        {
            _entity = entity;
            _auditTarget = auditTarget;
        }

        /// <summary>
        /// A context over the entity; null when there is no entity to audit.
        /// </summary>
        public static AuditContext CreateContext(IAuditableEntity entity, object auditTarget = null)
        {
            return entity == null ? null : new AuditContext(entity, auditTarget);
        }

        /// <summary>
        /// The property's context (a dotted path from the entity), holding the value it has now;
        /// null when no path is given.
        /// </summary>
        public PropertyAuditContext GetPropertyAuditContext(string propertyPath, Guid? dynamicObjectId = null)
        {
            if (string.IsNullOrEmpty(propertyPath))
            {
                return null;
            }

            return new PropertyAuditContext(_entity, propertyPath, _auditTarget, dynamicObjectId);
        }
    }
}
