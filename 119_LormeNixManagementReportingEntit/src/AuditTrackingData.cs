/*
 * Holds one audit history entry for reporting. The constructor passes the record id to the IntData
 * base and stores the rest: the configuration id, old and new value, reason, description, user
 * name, event time, owner id and type, and facility id. Every property declared here has only a
 * getter, so these values are fixed once the object is built.
 */
using System;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
	public class AuditTrackingData : IntData
	{
		#region "Fields"
		private Guid _auditTrackingConfigurationsId;
		private string _oldValue;
		private string _newValue;
		private string _reason;
		private string _description;
		private string _userName;
		private long _ownerId;
		private DateTime _eventTime;
		private CommonBusinessObjectType _ownerType;
		private Guid _facilityId;

		#endregion

		#region "Constructors"

		/// <summary>
		/// The parameter order differs from the field order: description sits between oldValue and
		/// newValue. Positional callers must follow this signature, or description and the new
		/// value get swapped without any compile error, since both are strings.
		/// </summary>
		public AuditTrackingData(long auditHistoryRecordsId, Guid auditTrackingConfigurationsId, string oldValue, string description, string newValue, string reason, string userName, DateTime eventTime, long ownerId, CommonBusinessObjectType ownerType, Guid facilityId)
			: base(auditHistoryRecordsId)
		{
			_auditTrackingConfigurationsId = auditTrackingConfigurationsId;
			_description = description;
			_oldValue = oldValue;
			_newValue = newValue;
			_reason = reason;
			_userName = userName;
			_eventTime = eventTime;
			_ownerId = ownerId;
			_ownerType = ownerType;
			_facilityId = facilityId;
		}
		#endregion

		#region "Properties"

		public Guid AuditTrackingConfigurationsId
		{
			get { return _auditTrackingConfigurationsId; }
		}

		public string OldValue { get { return _oldValue; } }

		public string Description { get { return _description; } }

		public string NewValue { get { return _newValue; } }

		public string Reason { get { return _reason; } }

		public string UserName { get { return _userName; } }

		public DateTime EventTime { get { return _eventTime; } }

		/// <summary>
		/// OwnerId is a plain number, and OwnerType says which kind of business object it refers
		/// to.
		/// </summary>
		public long OwnerId { get { return _ownerId; } }

		public CommonBusinessObjectType OwnerType { get { return _ownerType; } }
		public Guid FacilityId { get { return _facilityId; } }
		#endregion

	}
}
