/*
 * Holds a Task Scheduler schedule as serializable, observable settings and turns it into library
 * Trigger objects. Subclasses supply the trigger type and DoCreateTrigger. CreateTriggers then
 * adds the shared start date, execute time or times, and optional end date, making one trigger per
 * execute time. XmlSerializer skips the TimeSpan properties; times are written as xs:duration
 * strings instead, with several times joined by '|'. IsEquivalentTo compares these settings with a
 * trigger already registered, and Clone returns a copy whose time list is separate from the
 * original's.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32.TaskScheduler;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using System.Collections.ObjectModel;

namespace LormeNix.DataManager.Scheduling
{
    /// <summary>
    /// Represents a task trigger in the Task Scheduler.
    /// </summary>
    [XmlInclude(typeof(SingleOccuranceTriggerInfo))]
    [XmlInclude(typeof(DailyTriggerInfo))]
    [XmlInclude(typeof(WeeklyTriggerInfo))]
    [XmlInclude(typeof(MonthlyTriggerInfo))]
    [XmlInclude(typeof(MonthlyDOWTriggerInfo))]
    public abstract class TriggerInfo : ObservableObject
    {
        #region Fields
        
        /// <summary>
        /// This time of day is added to _startDate to form the start boundary when only one execute
        /// time is used. It is zero while multiple times are on.
        /// </summary>
        private TimeSpan _executeTime;
        private bool _hasMultipleExecuteTimes;
        /// <summary>
        /// Each entry is a time of day added to _startDate, and each gives its own trigger while
        /// _hasMultipleExecuteTimes is set.
        /// </summary>
        private ObservableCollection<TimeSpan> _multipleExecuteTimes = new();
        
        private DateTime _startDate;
        private DateTime? _endDate;
        #endregion

        #region Properties

        [XmlIgnore]
        public abstract ScheduleTriggerTypes TriggerType { get; }

        [XmlIgnore]
        public abstract bool SupportsMultipleExecuteTimes { get; }

        [XmlIgnore]
        public TimeSpan ExecuteTime
        {
            get { return _executeTime; }
            set { this.Set(ref _executeTime, value); }
        }

        /// <summary>
        /// The TimeSpan is stored as an xs:duration string through XmlConvert, so 9 h 30 min
        /// becomes PT9H30M. The setter writes the field directly and bypasses Set.
        /// </summary>
        [XmlElement("ExecuteTime", DataType = "duration")]
        public string XmlExecuteTime
        {
            get { return XmlConvert.ToString(_executeTime); }
            set { _executeTime = XmlConvert.ToTimeSpan(value); }
        }

        public bool HasMultipleExecuteTimes
        {
            get { return _hasMultipleExecuteTimes; }
            set
            {
                // The stored flag becomes true only when the subclass supports multiple times, so
                // setting true on a single-time trigger leaves it false. When Set reports a
                // change, turning the flag on moves the single time into the list and resets it to
                // zero. Turning it off moves the first listed time back (zero if the list is
                // empty) and clears the list.
                if (this.Set(ref _hasMultipleExecuteTimes, value && this.SupportsMultipleExecuteTimes))
                {
                    if (_hasMultipleExecuteTimes)
                    {
                        this.MultipleExecuteTimes.Add(this.ExecuteTime);
                        this.ExecuteTime = new TimeSpan(0, 0, 0);
                    }
                    else
                    {
                        this.ExecuteTime = this.MultipleExecuteTimes.FirstOrDefault();
                        this.MultipleExecuteTimes.Clear();
                    }
                }
            }
        }

        [XmlIgnore]
        public ObservableCollection<TimeSpan> MultipleExecuteTimes
        {
            get { return _multipleExecuteTimes; }
            set { this.Set(ref _multipleExecuteTimes, value); }
        }

        [XmlElement("MultipleExecuteTimes")]
        public string XmlMultipleExecuteTimes
        {
            // Times are joined with '|', so 8:00 and 17:00 become "PT8H|PT17H". The setter splits
            // the same form, treats null or whitespace as an empty list, and replaces the field
            // without going through Set.
            get { return string.Join("|", _multipleExecuteTimes.Select(t => XmlConvert.ToString(t))); }
            set
            {
                _multipleExecuteTimes = string.IsNullOrWhiteSpace(value)
                    ? new ObservableCollection<TimeSpan>()
                    : new ObservableCollection<TimeSpan>(value.Split('|')
                        .Select(t => XmlConvert.ToTimeSpan(t)));
            }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { this.Set(ref _startDate, value); }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set { this.Set(ref _endDate, value); }
        }

        /// <summary>
        /// XmlSerializer reads this Specified flag, so a null EndDate leaves the EndDate element
        /// out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool EndDateSpecified => _endDate.HasValue;

        #endregion

        #region Public Methods

        public IEnumerable<Trigger> CreateTriggers()
        {
            var triggers = new List<Trigger>();
            var trigger = this.DoCreateTrigger();

            // The end boundary is set before any cloning, so every per-time copy shares it.
            if (_endDate.HasValue)
            {
                trigger.EndBoundary = _endDate.Value;
            }

            if (!this.HasMultipleExecuteTimes)
            {
                // For example, midnight of the start date plus an execute time of 2:00 gives a
                // start boundary of 02:00 on that day.
                trigger.StartBoundary = _startDate.Add(_executeTime);
                triggers.Add(trigger);
            }
            else
            {
                // Add a trigger for each execute time
                foreach (TimeSpan time in this.MultipleExecuteTimes)
                {
                    // The prototype from DoCreateTrigger is only cloned here and never added
                    // itself, so an empty time list yields no triggers at all.
                    var newTrigger = (Trigger) trigger.Clone();
                    newTrigger.StartBoundary = _startDate.Add(time);
                    triggers.Add(newTrigger);
                }
            }
            
            return triggers;
        }

        public virtual TriggerInfo Clone()
        {
            var clone = (TriggerInfo) this.MemberwiseClone();

            // MemberwiseClone would leave both objects sharing one collection, so the list is
            // copied before the clone is returned.
            clone.MultipleExecuteTimes = new ObservableCollection<TimeSpan>(this.MultipleExecuteTimes);

            return clone;
        }

        /// <summary>
        /// Determines whether this trigger is equivalent to the specified trigger.
        /// </summary>
        /// <param name="trigger">The trigger to determine equivalence to.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="trigger"/> is equivalent; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsEquivalentTo(Trigger trigger)
        {
            if (trigger is null)
                return false;

            // With a single time, the start boundary must equal the start date plus the execute
            // time. With multiple times, it only has to match one of them, because
            // ScheduledTasksManager.Load passes just the first registered trigger.
            if (!_hasMultipleExecuteTimes && _startDate.Add(_executeTime) != trigger.StartBoundary ||
                (_hasMultipleExecuteTimes && !_multipleExecuteTimes.Select(t => _startDate.Add(t)).Contains(trigger.StartBoundary)))
            {
                return false;
            }

            // With no end date, the trigger's EndBoundary is not checked at all.
            if (_endDate.HasValue && _endDate.Value != trigger.EndBoundary)
                return false;

            return true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// When overridden in a derived class, creates a <see cref="Trigger"/>.
        /// </summary>
        /// <returns></returns>
        protected abstract Trigger DoCreateTrigger();

        #endregion
   }
}
