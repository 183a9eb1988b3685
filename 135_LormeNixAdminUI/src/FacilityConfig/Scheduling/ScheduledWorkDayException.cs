using LormeNix.Common.BusinessEntities.Interfaces;
using System;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// The work day configuration for the facility
    /// </summary>
    public sealed class ScheduledWorkDayException : IScheduledItem
    {
        #region Fields

        /// <summary>
        /// The date when the facility is not schedulable
        /// </summary>
        private readonly DateTime _exceptionDate;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The date this exception applies to, as passed to the constructor with no time or kind
        /// adjustment.
        /// </summary>
        public DateTime ScheduledDate
        {
            get { return _exceptionDate; }
        }

        /// <summary>
        /// Gets the scheduled priority. Higher numbers are evaluated later for schedule and capacity information.
        /// </summary>
        /// <remarks>
        /// The priority creates tiers of scheduled items based on priority.
        /// The first tier, which startds at priority 0, indicates whether the day is a working day. Priority one indicates capacities.
        /// </remarks>
        public int ScheduledPriority
        {
            // Priority 0 places this item in the working-day tier, so it is evaluated before
            // capacity items at priority 1.
            get { return 0; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduledWorkDayException"/> class.
        /// </summary>
        /// <param name="dayOff">The day that is an exception to the norm.</param>
        public ScheduledWorkDayException(DateTime dayOff)
        {
            _exceptionDate = dayOff;
        }

        #endregion Constructors
    }
}
