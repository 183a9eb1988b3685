using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.WorkStations;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// Holds the information for setting the capacities
    /// </summary>
    public class SetCapacityArgs
    {
        #region Fields

        private DateTime _startDate;
        private DateTime _endDate;
        private decimal?[] _dayCapacityArray;
        private IList<WorkStation> _selectedWorkStations;
        private bool _isConfigFixedDay;
        private bool _isWorkStationSelected;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetCapacityArgs"/> class.
        /// </summary>
        public SetCapacityArgs()
        {
        }

        /// <summary>
        /// Set whether the user selects 'Schedulable By Selected Work Stations', or 'Schedulable By All Work Stations'
        /// </summary>
        /// <param name="isConfigFixedDay"></param>
        public SetCapacityArgs(bool isConfigFixedDay)
        {
            // This flag can only be set here; the parameterless constructor leaves it false.
            _isConfigFixedDay = isConfigFixedDay;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Read-only so the mode chosen at construction cannot change while the capacities are
        /// being applied.
        /// </summary>
        public bool IsConfigFixedDay
        {
            get { return _isConfigFixedDay; }
        }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        /// <summary>
        /// Gets or sets the day capacities.
        /// </summary>
        /// <value>The day capacities.</value>
        public decimal?[] DayCapacities
        {
            // The array is exposed directly, so callers share it; a null entry means no capacity
            // was given for that position.
            get { return _dayCapacityArray; }
            set { _dayCapacityArray = value; }
        }

        /// <summary>
        /// Gets or sets the work station id.
        /// </summary>
        /// <value>The work station id.</value>
        public IList<WorkStation> SelectedWorkStations
        {
            get { return _selectedWorkStations; }
            set { _selectedWorkStations = value; }
        }

        /// <summary>
        /// Settable independently of SelectedWorkStations; nothing here keeps the two consistent.
        /// </summary>
        public bool IsWorkStationSelected
        {
            get { return _isWorkStationSelected; }
            set { _isWorkStationSelected = value; }
        }
        #endregion Properties
    }
}
