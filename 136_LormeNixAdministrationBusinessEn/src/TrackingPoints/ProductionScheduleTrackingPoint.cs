/*
 * A serializable entity that links a tracking point definition id and a facility id to a business
 * object type, with a row timestamp. It comes from the full constructor, the copy constructor or,
 * for serialization, the empty one. The two id setters go through the base Set helper. The
 * facility id also serves as the IParentId parent.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessEntities.TrackingPoints
{
    /// <summary>
    /// Represents an instance of a Tracking Point assigned for a schedule
    /// </summary>
    [Serializable]
    public class ProductionScheduleTrackingPoint : BaseEntity, IParentId
    {
        // private fields
        private BusinessObjectType _businessObjectType;
        private Guid _trackingPointDefinitionId;
        private Guid _facilityId;

        #region constructors
        //no argument constructor for serialization
        public ProductionScheduleTrackingPoint()
        {
        }

        /// <summary>
        /// Full constructor: the id goes to the base entity, and TimeStamp is assigned last, after
        /// the three fields.
        /// </summary>
        public ProductionScheduleTrackingPoint(Guid id, BusinessObjectType businessObjectType, Guid trackingPointDefinitionId, Guid facilityId, SqlBinary timeStamp)
            : base(id)
        {
            _businessObjectType = businessObjectType;
            _trackingPointDefinitionId = trackingPointDefinitionId;
            _facilityId = facilityId;
            this.TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copies only the business object type, definition id and facility id from source. Id and
        /// TimeStamp are not taken from source, and a null source throws NullReferenceException on
        /// the first property read.
        /// </summary>
        public ProductionScheduleTrackingPoint(ProductionScheduleTrackingPoint source)
        {
            _businessObjectType = source.BusinessObjectType;
            _trackingPointDefinitionId = source.TrackingPointDefinitionId;
            _facilityId = source.FacilityId;
        }
        #endregion constructors

        #region properties
        public BusinessObjectType BusinessObjectType
        {
            get { return _businessObjectType; }
            // This setter writes the field directly and does not call Set as the other two setters
            // do, so no "BusinessObjectType" change notification is raised.
            set { _businessObjectType = value; }
        }

        public Guid TrackingPointDefinitionId
        {
            get { return _trackingPointDefinitionId; }
            set { Set(ref _trackingPointDefinitionId, value, "TrackingPointDefinitionId"); }
        }

        public Guid FacilityId
        {
            get { return _facilityId; }
            set { Set(ref _facilityId, value, "FacilityId"); }
        }

        /// <summary>
        /// The facility is the parent reported through IParentId, so changing FacilityId changes
        /// ParentId as well.
        /// </summary>
        public Guid ParentId => _facilityId;

        #endregion properties
    }
}
