/*
 * Links one user to one audit history record by their two Guids, both fixed at construction, and
 * holds the loaded HistoryRecord, which can be filled in later and raises a change notification
 * when set through ObservableObject.Set.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    [Serializable]
    public sealed class AuditNotification : ObservableObject
    {
        #region Fields

        private readonly Guid _auditHistoryRecordsId;
        private readonly Guid _usersId;
        private HistoryRecord _historyRecord;

        #endregion

        #region Constructor

        /// <summary>
        /// Arguments come user id first, then record id, the reverse of the property order below;
        /// swapping them still compiles because both are Guids.
        /// </summary>
        public AuditNotification(Guid usersId, Guid auditHistoryRecordsId)
        {
            _auditHistoryRecordsId = auditHistoryRecordsId;
            _usersId = usersId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the history records.
        /// </summary>
        /// <value>The history records.</value>
        public HistoryRecord HistoryRecord
        {
            get { return _historyRecord; }
            set { Set(ref _historyRecord, value); }
        }

        /// <summary>
        /// Gets the Audit History Record Id
        /// </summary>
        public Guid AuditHistoryRecordsId
        {
            get { return _auditHistoryRecordsId; }
        }

        /// <summary>
        /// Gets the User Id
        /// </summary>
        public Guid UsersId
        {
            get { return _usersId; }
        }

        #endregion
    }
}
