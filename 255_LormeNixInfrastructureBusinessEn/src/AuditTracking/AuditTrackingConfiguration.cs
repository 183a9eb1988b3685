/*
 * Holds the shared audit-tracking settings for one business object: which business object they
 * belong to, whether its changes are tracked, and whether a change reason is required, optional or
 * not asked for. The business object id is fixed at construction. IsTracked and AuditSelection can
 * be changed later through the base class's Set helper. Object-level and property-level subclasses
 * add what the setting applies to.
 */
using System;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BusinessEntities.AuditTracking
{
    /// <summary>
    /// This class stores configuration
    /// of Audit Tracking on database level
    /// </summary>
    [Serializable]
    public abstract class AuditTrackingConfiguration : CacheableEntity
    {
        #region Fields

        private readonly Guid _businessObjectId;
        private AuditReasonSelections _auditSelection;
        private bool _isTracked;

        #endregion

        protected AuditTrackingConfiguration()
        {
        }

        protected AuditTrackingConfiguration(Guid id, Guid businessObjectId)
            : base(id)
        {
            _businessObjectId = businessObjectId;
        }

        /// <summary>
        /// Generates a fresh Guid for the entity id, so each call yields a distinct configuration
        /// even for the same business object.
        /// </summary>
        protected AuditTrackingConfiguration(Guid businessObjectId)
            : this(Guid.NewGuid(), businessObjectId)
        {
        }

        #region Properties

        public Guid BusinessObjectId
        {
            get
            {
                return _businessObjectId;
            }
        }

        public bool IsTracked
        {
            get
            {
                return _isTracked;
            }
            set
            {
                Set(ref _isTracked, value, "IsTracked");
            }
        }

        public AuditReasonSelections AuditSelection
        {
            get
            {
                return _auditSelection;
            }
            set
            {
                Set(ref _auditSelection, value, "AuditSelection");
            }
        }

        #endregion

    }
}
