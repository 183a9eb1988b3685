/*
 * Records one audit event: the audit-tracking configuration it relates to, the database id of the
 * changed entity, the event time, user name, reason, description and the serialized values before
 * and after the change. Ids, owner type and facility are plainly assigned fields, while the
 * descriptive and value properties go through the base class's Set and SetString helpers.
 * Description, Reason and UserName start empty and turn a null assignment into an empty string,
 * whereas OldValue and NewValue start null and keep null.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BusinessEntities.AuditTracking
{
    [Serializable]
    public class HistoryRecord : CacheableEntity
    {
        #region Fields

        private Guid _auditTrackingConfigurationId;
        private string _description = string.Empty;
        /// <summary>
        /// The initializer runs for each new instance, so a record is stamped with the current UTC
        /// time from TimeProvider when it is constructed; set EventTime to record a different
        /// moment.
        /// </summary>
        private DateTime _eventTime = TimeProvider.Current.UtcNow;
        private long _changedEntityDbId;

        private string _oldValue;
        private string _newValue;

        private string _reason = string.Empty;
        private string _userName = string.Empty;
        private byte? _ownerType;
        private Guid _facilityId;

        #endregion

        #region Constructors

        public HistoryRecord()
        { }

        /// <summary>
        /// Builds a record that already has both an entity id and a database id; DatabaseId is a
        /// base-class member.
        /// </summary>
        public HistoryRecord(Guid id, long dbId)
            : base(id)
        {
            DatabaseId = dbId;
        }

        #endregion

        /// <summary>
        /// Gets and sets AuditTrackingPropertyConfigurationId or AuditTrackingObjectConfigurationId, depends on what the event concerns.
        /// </summary>
        public Guid AuditTrackingConfigurationId
        {
            get
            {
                return _auditTrackingConfigurationId;
            }
            set
            {
                // Plain assignment that bypasses the base-class Set helper used by the properties
                // further down.
                _auditTrackingConfigurationId = value;
            }
        }

        public long ChangedEntityDbId
        {
            get
            {
                return _changedEntityDbId;
            }
            set
            {
                _changedEntityDbId = value;
            }
        }

        /// <summary>
        /// Nullable, so a record can carry no owner type; it stays null unless assigned.
        /// </summary>
        public byte? OwnerType
        {
            get
            {
                return _ownerType;
            }
            set
            {
                _ownerType = value;
            }
        }

        public Guid FacilityId
        {
            get
            {
                return _facilityId;
            }
            set
            {
                _facilityId = value;
            }
        }

        #region Properties

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Null is replaced with an empty string before SetString, so this setter never
                // makes Description null.
                value = value ?? string.Empty;
                SetString(ref _description, value, true, "Description");
            }
        }

        /// <summary>
        /// Gets and sets Time of event
        /// </summary>
        public DateTime EventTime
        {
            get
            {
                return _eventTime;
            }
            set
            {
                Set(ref _eventTime, value, "EventTime");
            }
        }

        /// <summary>
        /// Gets and sets the value of modified property before the change, model: XML serialized business objects
        /// </summary>
        public string OldValue
        {
            get
            {
                return _oldValue;
            }
            set
            {
                // Unlike the text properties, null is passed through here, so OldValue and
                // NewValue can be null and readers must allow for that.
                Set(ref _oldValue, value, "OldValue");
            }
        }

        /// <summary>
        /// Gets and sets the value of modified property after the change model: XML serialized business objects
        /// </summary>
        public string NewValue
        {
            get
            {
                return _newValue;
            }
            set
            {
                Set(ref _newValue, value, "NewValue");
            }
        }

        /// <summary>
        /// Gets and sets the reason of changing property
        /// </summary>
        public string Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                value = value ?? string.Empty;
                SetString(ref _reason, value, true, "Reason");
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                value = value ?? string.Empty;
                Set(ref _userName, value, "UserName");
            }
        }

        #endregion
    }
}
