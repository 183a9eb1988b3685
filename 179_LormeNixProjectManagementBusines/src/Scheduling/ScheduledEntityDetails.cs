using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    /// <summary>
    /// Container for collecting Scheduled Entity timing information
    /// </summary>
    public sealed class ScheduledEntityDetails
    {
        #region fields
        /// <summary>
        /// This is the schedule entity's database id, kept apart from both the owner's database id
        /// (_owner_Id) and the owner's Guid (_ownerId).
        /// </summary>
        private readonly long _scheduledEntity_Id;
        private readonly Guid _workStationId;
        private readonly string _ownerReference;
        private readonly BusinessObjectType _ownerType;
        private readonly Guid _ownerId;
        private readonly long _owner_Id;
        #endregion fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scheduledEntity_Id">Id to the schedule entity</param>
        /// <param name="workStationId">Id of the work station</param>
        /// <param name="ownerReference">Reference of the owner</param>
        /// <param name="ownerType">Type of the owner</param>
        /// <param name="ownerId">Id of the owner</param>
        /// <param name="owner_Id">DbId of the owner</param>
        public ScheduledEntityDetails(long scheduledEntity_Id, Guid workStationId, string ownerReference, BusinessObjectType ownerType, Guid ownerId, long owner_Id)
        {
            _scheduledEntity_Id = scheduledEntity_Id;
            _workStationId = workStationId;
            _ownerReference = ownerReference;
            _ownerType = ownerType;
            _ownerId = ownerId;
            _owner_Id = owner_Id;
        }
        #endregion Constructors

        #region properties

        /// <summary>
        /// Gets DbId to the schedule entity
        /// </summary>
        public long ScheduledEntity_Id
        {
            get { return _scheduledEntity_Id; }
        }

        /// <summary>
        /// Gets Id of the work station
        /// </summary>
        public Guid WorkStationId
        {
            get { return _workStationId; }
        }

        /// <summary>
        /// Gets the reference of the owner.
        /// </summary>
        public string OwnerReference
        {
            get { return _ownerReference; }
        }

        /// <summary>
        /// Gets the type of the owner entity
        /// </summary>
        public BusinessObjectType OwnerType
        {
            get { return _ownerType; }
        }

        /// <summary>
        /// Gets the owner unique identifier
        /// </summary>
        public Guid OwnerId
        {
            get { return _ownerId; }
        }

        /// <summary>
        /// Gets the owner-database identifier
        /// </summary>
        public long Owner_Id
        {
            get { return _owner_Id; }
        }

        #endregion properties
    }
}
