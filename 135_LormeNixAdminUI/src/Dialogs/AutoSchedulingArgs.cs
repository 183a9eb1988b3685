/*
 * Carries auto-scheduling settings to and from the auto-scheduling dialog. The constructor copies
 * every value out of an AutoScheduleSettings, the window view model edits its own copies and
 * writes them back here on OK, and the caller then reads the results from the properties. The
 * scheduling level and calendar list are set once and are read-only; all other values are
 * settable.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AutoSchedulingArgs
    {
        /// <summary>
        /// Calendars offered for chaining, kept as the given sequence; the window enumerates it
        /// once when it fills its own collection.
        /// </summary>
        private readonly IEnumerable<Calendar> _calendars;

        #region "Private Fields"

        private readonly BusinessObjectType _schedulingLevel;
        private short _cutOff;
        private bool _isEnabled;
        private bool _useDeliveryRules;
        private short _offset;
        private bool _closeGapWithChainedCalendar;
        private Guid? _selectedFacilityCalendarId;
        private AutoScheduleStartingPoint _startingPoint;
        private bool _areConditionsEnabled;
        private string _conditions;
        private short _conditionsLimit;
        #endregion
    
        /// <summary>
        /// settings is dereferenced for every value, so it must not be null; calendars and
        /// schedulingLevel are stored as given, without checks.
        /// </summary>
        public AutoSchedulingArgs(AutoScheduleSettings settings, BusinessObjectType schedulingLevel, IEnumerable<Calendar> calendars)
        {
            _isEnabled = settings.IsEnabled;
            _offset = settings.Offset;
            _cutOff = settings.CutOff;
            _startingPoint = settings.StartingPoint;
            _closeGapWithChainedCalendar = settings.CloseGapWithChainedCalendar;
            _useDeliveryRules = settings.UseDeliveryRules;
            _selectedFacilityCalendarId = settings.ChainedFacilityCalendarId;
            _schedulingLevel = schedulingLevel;
            _calendars = calendars;
            _areConditionsEnabled = settings.AreConditionsEnabled;
            _conditionsLimit = settings.ConditionsLimit;
            _conditions = settings.Conditions;
        }

        public IEnumerable<Calendar> Calendars
        {
            get { return _calendars; }
        }

        public short CutOff
        {
            get { return _cutOff; }
            set { _cutOff = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public short Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public bool CloseGapWithChainedCalendar
        {
            get { return _closeGapWithChainedCalendar; }
            set { _closeGapWithChainedCalendar = value; }
        }

        public bool UseDeliveryRules
        {
            get { return _useDeliveryRules; }
            set { _useDeliveryRules = value; }
        }

        /// <summary>
        /// Holds a facility calendar Id, not a Calendar Id. The window maps it to the Calendar that
        /// owns a facility calendar with this Id, and null leaves no calendar selected.
        /// </summary>
        public Guid? SelectedFacilityCalendarId
        {
            get { return _selectedFacilityCalendarId; }
            set { _selectedFacilityCalendarId = value; }
        }

        public AutoScheduleStartingPoint StartingPoint
        {
            get { return _startingPoint; }
            set { _startingPoint = value; }
        }

        public bool AreConditionsEnabled
        {
            get { return _areConditionsEnabled; }
            set { _areConditionsEnabled = value; }
        }

        public string Conditions
        {
            get { return _conditions; }
            set { _conditions = value; }
        }

        public short ConditionsLimit
        {
            get { return _conditionsLimit; }
            set { _conditionsLimit = value; }
        }

        /// <summary>
        /// Passed by the window to the calendar service to find which business object's metadata
        /// the conditions builder works against.
        /// </summary>
        public BusinessObjectType SchedulingLevel
        {
            get { return _schedulingLevel; }
        }
    }
}
