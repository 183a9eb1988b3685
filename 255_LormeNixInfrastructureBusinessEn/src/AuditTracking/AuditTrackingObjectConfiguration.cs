/*
 * An audit-tracking setting at whole-object level, saying whether adding or deleting instances of
 * one business object is audited; the change type is fixed at construction, so each instance
 * covers exactly one change type.
 */
using System;

namespace LormeNix.Infrastructure.BusinessEntities.AuditTracking
{
    [Serializable]
    public class AuditTrackingObjectConfiguration : AuditTrackingConfiguration
    {
        #region Fields

        private readonly ChangeType _changeType;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the change type at its default, ChangeType.Add, and the business object id empty.
        /// </summary>
        public AuditTrackingObjectConfiguration()
        {
        }

        public AuditTrackingObjectConfiguration(Guid id, Guid businessObjectId, ChangeType changeType)
            : base(id, businessObjectId)
        {
            _changeType = changeType;
        }

        public AuditTrackingObjectConfiguration(Guid businessObjectId, ChangeType changeType)
            : this(Guid.NewGuid(), businessObjectId, changeType)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets type of auditted event 
        /// </summary>
        public ChangeType ChangeType 
        {
            get
            {
                return _changeType;
            }
        }

        #endregion
        
    }
}
