/*
 * Keeps one earlier status entry of an order transaction: which status was set, at which facility
 * and by which user, with a reference, a sequence number and an optional insertion order. The
 * owning order transaction's Guid and database id are readonly, fixed by the full constructors,
 * and ParentId exposes that Guid. The other properties are settable and raise OnPropertyChanged.
 * Assigning the TransactionStatus object also keeps its id field in step.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Common;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    [Serializable]
    public class PreviousOrderTransactionStatus : BaseEntity, IParentId
    {
        #region Fields
        Guid _facilityId;
        string _reference;
        Guid _transactionStatusesId;
        string _sequenceNumber;
        Nullable<short> _insertedOrder;
        string _userId;
        /// <summary>
        /// Only the full constructors set these two fields. The parameterless and id-only
        /// constructors leave them at Guid.Empty and 0, and nothing can change them later.
        /// </summary>
        readonly Guid _orderTransactionId;
        readonly long _orderTransactionDbId;
        /// <summary>
        /// The Associate attribute ties this object to _transactionStatusesId, which the
        /// TransactionStatus setter keeps equal to the object's Id.
        /// </summary>
        [Associate("_transactionStatusesId")]
        TransactionStatus _transactionStatus;
        #endregion

        #region Properties
        public Guid FacilityId
        {
            get { return _facilityId; }
            // This setter, like those of Reference, TransactionStatusesId, SequenceNumber and
            // InsertedOrder, raises OnPropertyChanged on every assignment, even when the value is
            // unchanged.
            set
            {
                _facilityId = value;
                OnPropertyChanged("FacilityId");
            }
        }
        public string Reference
        {
            get { return _reference; }
            set
            {
                _reference = value;
                OnPropertyChanged("Reference");
            }
        }
        public Guid TransactionStatusesId
        {
            get { return _transactionStatusesId; }
            // Changing only the id leaves _transactionStatus untouched, so afterwards the object
            // and the id can point to different statuses.
            set
            {
                _transactionStatusesId = value;
                OnPropertyChanged("TransactionStatusesId");
            }
        }

        public TransactionStatus TransactionStatus
        {
            get { return _transactionStatus; }
            set
            {
                // On a change, the object and its Id are stored together before the notification.
                // Only TransactionStatus is announced, not TransactionStatusesId.
                if (_transactionStatus != value)
                {
                    _transactionStatus = value;
                    _transactionStatusesId = value.Id;
                    OnPropertyChanged("TransactionStatus");
                }
            }
        }

        public string SequenceNumber
        {
            get { return _sequenceNumber; }
            set
            {
                _sequenceNumber = value;
                OnPropertyChanged("SequenceNumber");
            }
        }
        public Nullable<short> InsertedOrder
        {
            get { return _insertedOrder; }
            set
            {
                _insertedOrder = value;
                OnPropertyChanged("InsertedOrder");
            }
        }

        public string UserId
        {
            get { return _userId; }
            set
            {
                // Unlike the setters above, UserId notifies only when the string actually differs.
                if (_userId != value)
                {
                    _userId = value;
                    OnPropertyChanged("UserId");
                }
            }
        }

        public Guid OrderTransactionId => _orderTransactionId;

        public long OrderTransactionDbId => _orderTransactionDbId;
        #endregion

        #region Constructors
        public PreviousOrderTransactionStatus()
        { }

        public PreviousOrderTransactionStatus(Guid id) : base(id)
        { }
        /// <summary>
        /// Sets every field straight from the arguments, with facilitiesId stored as FacilityId.
        /// TimeStamp and the database id are left to the longer overload.
        /// </summary>
        public PreviousOrderTransactionStatus(
            Guid id,
            string reference,
            Guid transactionStatusesId,
            string sequenceNumber,
            Nullable<short> insertedOrder,
            Guid facilitiesId,
            string userId,
            Guid orderTransactionId,
            long orderTransactionDbId) : base(id) {
            _reference = reference;
            _transactionStatusesId = transactionStatusesId;
            _sequenceNumber = sequenceNumber;
            _insertedOrder = insertedOrder;
            _facilityId = facilitiesId;
            _userId = userId;
            _orderTransactionId = orderTransactionId;
            _orderTransactionDbId = orderTransactionDbId;
        }
        public PreviousOrderTransactionStatus(
            Guid id,
            string reference,
            Guid transactionStatusesId,
            string sequenceNumber,
            Nullable<short> insertedOrder,
            Guid facilitiesId,
            string userId,
            Guid orderTransactionId,
            SqlBinary timeStamp,
            long orderTransactionDbId,
            long databaseId) : this(id, reference, transactionStatusesId, sequenceNumber, insertedOrder, facilitiesId, userId, orderTransactionId, orderTransactionDbId)
        {
            // These two assignments run after the chained constructor, so the base database id and
            // TimeStamp are all this overload adds to the shorter one.
            _databaseId = databaseId;
            TimeStamp = timeStamp;
        }

        public Guid ParentId => _orderTransactionId;

        #endregion
    }
}
