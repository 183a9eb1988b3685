using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.WorkStations
{

    /// <summary>
    /// Defines the auto assignment conditions for a workstation.
    /// </summary>
    [Serializable]
    public class WorkStationAutoAssignmentCondition : Notifiable, ICloneable
    {
        /// <summary>
        /// The calendar and station ids are read-only after construction; together they identify
        /// which station on which calendar the rule set belongs to.
        /// </summary>
        private Guid _facilityCalendarId;
        private Guid _workStationId;
        private string _autoAssignmentConditions;

        /// <summary>
        /// Gets the facility calendar ID with which the workstation is associated with.
        /// </summary>
        public Guid FacilityCalendarId { get { return _facilityCalendarId; } }
        /// <summary>
        /// Gets the workstation id.
        /// </summary>
        public Guid WorkStationId { get { return _workStationId; } }
        
        /// <summary>
        /// Gets or sets the facility calendar location aut approval rules.
        /// </summary>
        /// <value>The list of auto approval rules.</value>
        public string AutoAssignmentConditions
        {
            get { return _autoAssignmentConditions; }
            set
            {
                // Plain string comparison so that an unchanged value raises no event; null and
                // empty count as different.
                if (_autoAssignmentConditions != value)
                {
                    _autoAssignmentConditions = value;
                    OnPropertyChanged("AutoAssignmentConditions");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationAutoAssignmentCondition"/> class.
        /// </summary>
        /// <param name="facilityCalendarId">The facility calendar ID.</param>
        /// <param name="workStationId">The workstation identifier.</param>
        public WorkStationAutoAssignmentCondition(Guid facilityCalendarId, Guid workStationId)
        {
            _facilityCalendarId = facilityCalendarId;
            _workStationId = workStationId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkStationAutoAssignmentCondition"/> class.
        /// </summary>
        /// <param name="facilityCalendarId">The facility calendar ID.</param>
        /// <param name="workStationId">The workstation identifier.</param>
        /// <param name="autoAssignmentConditions">The auto assignment conditions in XML format.</param>
        public WorkStationAutoAssignmentCondition(Guid facilityCalendarId, Guid workStationId, string autoAssignmentConditions)
            : this(facilityCalendarId, workStationId)
        {
            _autoAssignmentConditions = autoAssignmentConditions;
        }

        /// <summary>
        /// Member-wise copy through the full constructor; strings are immutable, so the clone
        /// shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            var newItem = new WorkStationAutoAssignmentCondition(FacilityCalendarId, WorkStationId, AutoAssignmentConditions);
            return newItem;
        }
    }
}
