using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// A contact assigned to an order transaction or a structure, in a role, and whether it is the
    /// owner's primary contact.
    /// </summary>
    [Serializable]
    public class AssignedContact : CacheableEntity
    {
        /// <summary>
        /// The kind of owner, as it is stored.
        /// </summary>
        public enum OwnerTypeEnum : byte
        {
            OrderTransaction = 0,
            Structure = 1
        }

        private Guid _contactsId;
        private Guid _ownerId;
        private BusinessEntities.InquiriesQuotesOrders.OwnerType _ownerType;
        private string _role;
        private long _ownerDbId;
        private bool _isPrimary;

        public AssignedContact()
        {
        }

        public AssignedContact(Guid id)
            : base(id)
        {
        }

        public AssignedContact(Guid id, Guid contactsId, Guid ownerId, byte ownerType, string role, long ownerDbId, long databaseId, bool isPrimary, SqlBinary timeStamp)
            : base(id)
        {
            _contactsId = contactsId;
            _ownerId = ownerId;
            _ownerType = (BusinessEntities.InquiriesQuotesOrders.OwnerType)ownerType;
            _role = role;
            _ownerDbId = ownerDbId;
            DatabaseId = databaseId;
            _isPrimary = isPrimary;
            TimeStamp = timeStamp;
        }

        public Guid ContactsId
        {
            get { return _contactsId; }
            set { Set(ref _contactsId, value); }
        }

        public Guid OwnerId
        {
            get { return _ownerId; }
            set { Set(ref _ownerId, value); }
        }

        public BusinessEntities.InquiriesQuotesOrders.OwnerType OwnerType
        {
            get { return _ownerType; }
            set { Set(ref _ownerType, value); }
        }

        public string Role
        {
            get { return _role; }
            set { Set(ref _role, value); }
        }

        public long OwnerDbId
        {
            get { return _ownerDbId; }
            set { Set(ref _ownerDbId, value); }
        }

        public bool IsPrimary
        {
            get { return _isPrimary; }
            set { Set(ref _isPrimary, value); }
        }

        /// <summary>
        /// The contact assigned: the one set, else the cached contact of <see cref="ContactsId"/>.
        /// Setting a contact also assigns its id.
        /// </summary>
        public LormeNix.Administration.BusinessEntities.UserManagement.Contact Contact
        {
            get
            {
                if (_contact == null || _contact.Id != _contactsId)
                {
                    _contact = _contactsId == Guid.Empty
                        ? null
                        : EntityCacheFactory.Instance.GetCache<LormeNix.Administration.BusinessEntities.UserManagement.Contact>().GetValue(_contactsId);
                }

                return _contact;
            }
            set
            {
                _contact = value;
                if (value != null)
                {
                    ContactsId = value.Id;
                }
            }
        }

        [NonSerialized]
        private LormeNix.Administration.BusinessEntities.UserManagement.Contact _contact;
    }
}
