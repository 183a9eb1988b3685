/*
 * Wraps one AuditNotification for the dialogs, keeping the wrapped notification fixed while the
 * associated object id and type and the old and new audit history values sit beside it and can be
 * filled in later. The inherited ShouldDelete flag comes from NotificationWrapper, and every
 * settable property here goes through the same Set helper as that base class.
 */
namespace LormeNix.Dashboard.UI.Dialogs
{
    using Administration.BusinessEntities.TrackingPoints;
    using Administration.BusinessEntities.UserManagement;
    using System;

    public sealed class AuditNotificationWrapper : NotificationWrapper
    {
        /// <summary>
        /// Assigned only in the constructor, which stores the argument as passed, null included.
        /// </summary>
        readonly AuditNotification _auditNotification;
        /// <summary>
        /// These four fields start as null and change only through their property setters.
        /// </summary>
        Guid? _associatedObjectId;
        BusinessObjectType? _associatedObjectType;
        string _auditHistoryOldValue;
        string _auditHistoryNewValue;

        public AuditNotificationWrapper(AuditNotification auditNotification)
        {
            _auditNotification = auditNotification;
        }

        public AuditNotification AuditNotification
        {
            get { return _auditNotification; }
        }

        public Guid? AssociatedObjectId
        {
            get { return _associatedObjectId; }
            set { this.Set(ref _associatedObjectId, value, () => AssociatedObjectId); }
        }

        public BusinessObjectType? AssociatedObjectType
        {
            get { return _associatedObjectType; }
            set { this.Set(ref _associatedObjectType, value, () => AssociatedObjectType); }
        }

        public string AuditHistoryOldValue
        {
            get { return _auditHistoryOldValue; }
            set { this.Set(ref _auditHistoryOldValue, value, () => AuditHistoryOldValue); }
        }

        public string AuditHistoryNewValue
        {
            get { return _auditHistoryNewValue; }
            set { this.Set(ref _auditHistoryNewValue, value, () => AuditHistoryNewValue); }
        }
    }
}
