/*
 * Holds one contact together with the role, owner id and owner type it is assigned under. The
 * contact is fixed at construction, while the other three values can be changed later.
 */
namespace LormeNix.Management.Reporting.Entities.DataItems
{
    public class AssignedContactData
    {
        #region Fields
        
        private string _role;
        private long? _ownerId;
        private int _ownerType;
        private ContactData _contactData;
        
        #endregion

        public AssignedContactData(ContactData contactData, string role, long? ownerId, int ownerType)
        {
            _contactData = contactData;
            _role = role;
            _ownerId = ownerId;
            _ownerType = ownerType;
        }

        /// <summary>
        /// Read-only: the contact can only be supplied through the constructor, so a different
        /// contact needs a new instance.
        /// </summary>
        public ContactData ContactData
        {
            get { return _contactData; }
        }

        public string Role
        {
            get { return _role; }
            set { _role = value; }
        }

        public long? OwnerId
        {
            get { return _ownerId; }
            set { _ownerId = value; }
        }

        public int OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }
    }
}
