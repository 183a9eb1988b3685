using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    /// <summary>
    /// Base for audit operation records. It holds the entity being saved and its reference, so the
    /// database id can be read back after saving.
    /// </summary>
    public class GenericOperationWrapper : BaseEntity
    {
        #region fields
        protected BaseEntity _entity;

        private string _reference;

        private string _auditDescription;

        private byte? _ownerType;

        private Guid _facilityId;

        private string _delete;
        #endregion fields

        public GenericOperationWrapper()
        {
        }

        #region properties

        /// <summary>
        /// Gets or sets the unique reference of element
        /// </summary>
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        /// <summary>
        /// Gets or sets entity type of the element
        /// </summary>
        public byte? OwnerType
        {
            get { return _ownerType; }
            set { _ownerType = value; }
        }

        /// <summary>
        /// Gets or sets facility owner Id
        /// </summary>
        public Guid FacilityId
        {
            get { return _facilityId; }
            set { _facilityId = value; }
        }

        /// <summary>
        /// Gets or sets information about deleted element
        /// </summary>
        public string Delete
        {
            get { return _delete; }
            set
            {
                _delete = value;
            }
        }

        /// <summary>
        /// All the derived entity will update this entity.
        /// This will be used to get the database ID while saving.
        /// </summary>
        public BaseEntity Entity
        {
            get
            {
                return _entity;
            }
        }

        /// <summary>
        /// Gets or sets audit description of the element
        /// </summary>
        public string AuditDescription
        {
            get { return _auditDescription; }
            set { _auditDescription = value; }
        }
        #endregion properties

        /// <summary>
        /// This function sets audit tracking parameter
        /// </summary>
        /// <param name="entity">entity which will be saved</param>
        /// <param name="databaseId">database id</param>
        /// <param name="reference">reference of the entity</param>
        /// <param name="facilityId">facility Id</param>
        public void SetAuditTrackingInfo(BaseEntity entity, long? databaseId, string reference, Guid? facilityId = null)
        {
            _entity = entity;
            this._databaseId = databaseId;
            // The audit description always starts equal to the reference and can be overwritten
            // afterwards.
            _reference = _auditDescription = reference;
            // A null facility id keeps the facility already set, so callers can omit it on later
            // calls.
            if (facilityId != null)
                _facilityId = facilityId.Value;
        }
    }
}
