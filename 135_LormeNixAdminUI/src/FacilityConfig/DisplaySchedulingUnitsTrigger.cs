/*
 * Holds a list of calendars for a display trigger and the calendar selected from it, defaulting to
 * the first entry, or null when the list is empty.
 */
using LormeNix.Administration.BusinessEntities;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class DisplaySchedulingUnitsTrigger : DisplayTrigger
    {
        #region Private Fields

        private CalendarModel _calendar;
        private readonly IEnumerable<CalendarModel> _calendars = new List<CalendarModel>();

        #endregion

        #region Constructors

        public DisplaySchedulingUnitsTrigger(IEnumerable<CalendarModel> calendars)
        {
            _calendars = calendars;
            // Writes the field directly rather than through Calendar, so the default selection
            // makes no Set call.
            _calendar = _calendars.FirstOrDefault();
        }

        public DisplaySchedulingUnitsTrigger(IEnumerable<CalendarModel> calendars, CalendarModel calendar)
            : this(calendars)
        {
            // Goes through the setter and overrides the default picked by the chained constructor.
            Calendar = calendar;
        }

        #endregion

        #region Public Properties

        public CalendarModel Calendar
        {
            get { return _calendar; }
            set
            {
                Set(ref _calendar, value, () => Calendar);
            }
        }

        public IEnumerable<CalendarModel> Calendars
        {
            get { return _calendars; }
        }

        #endregion
    }
}
