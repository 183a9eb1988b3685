using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.WorkStations
{
    /// <summary>
    /// Defines each work station's capacity on a daily basis.
    /// </summary>    
    [Serializable]
    public class WorkStationCapacity : BaseEntity
    {        
        /// <summary>
        /// One record per work station, facility calendar and date.
        /// </summary>
        private Guid _workStationId;
        private Guid _facilityCalendarId;
        private DateTime _capacityDate;
        private decimal _setCapacity;

        /// <summary>
        /// Gets or sets the workstation ID.
        /// </summary>
        /// <value>The workstation ID.</value>
        public Guid WorkStationId
        {
            get { return _workStationId; }
            set
            {
                // Change notification is raised even when the value is unchanged, so listeners can
                // fire on every assignment.
                if (!_workStationId.Equals(value))
                {
                    _workStationId = value;
                }
                OnPropertyChanged("WorkStationId");
            }
        }

        /// <summary>
        /// Gets or sets the facility calendar location ID.
        /// </summary>
        /// <value>The facility calendar location ID.</value>
        public Guid FacilityCalendarId
        {
            get { return _facilityCalendarId; }
            set
            {
                if (!_facilityCalendarId.Equals(value))
                {
                    _facilityCalendarId = value;
                }
                // The event is raised under the property's own name, "FacilityCalendarId", so
                // listeners bound to it get notice.
                OnPropertyChanged("FacilityCalendarId");
            }
        }

        /// <summary>
        /// Gets or sets the capacity date.
        /// </summary>
        /// <value>The capacity date.</value>
        public DateTime CapacityDate
        {
            // Stored as given, including any time part; callers comparing days must strip the time
            // themselves.
            get { return _capacityDate; }
            set
            {
                _capacityDate = value;
                OnPropertyChanged("CapacityDate");
            }
        }

        /// <summary>
        /// Gets or sets the set capacity.
        /// </summary>
        /// <value>The set capacity.</value>
        public decimal SetCapacity
        {
            // No range check: negative or zero capacity is accepted as it stands.
            get { return _setCapacity; }
            set
            {
                _setCapacity = value;
                OnPropertyChanged("SetCapacity");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationCapacity"/> class.
        /// </summary>
        public WorkStationCapacity() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationCapacity"/> class.
        /// </summary>
        /// <param name="id">The workstation capacity identifier.</param>
        public WorkStationCapacity(Guid id)
            : this()
        {
            // Sets the id through the base entity's field since the base constructor with an id is
            // not used here.
            _id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationCapacity"/> class.
        /// </summary>
        /// <param name="id">The workstation capacity identifier.</param>
        /// <param name="workStationId">The workstation identifier.</param>
        /// <param name="facilityCalendarId">The Facility Calendar ID.</param>
        /// <param name="capacityDate">The capacity date.</param>
        /// <param name="setCapacity">The set capacity.</param>
        /// <param name="timeStamp">The workstation capacity timestamp.</param>
        public WorkStationCapacity(Guid id, Guid workStationId, Guid facilityCalendarId, DateTime capacityDate, decimal setCapacity, SqlBinary timeStamp)
            : this(id)
        {
            // Direct field writes, so loading stored values raises no events.
            _workStationId = workStationId;
            _facilityCalendarId = facilityCalendarId;
            _capacityDate = capacityDate;
            _setCapacity = setCapacity;
            TimeStamp = timeStamp;
        }        
    }
}
