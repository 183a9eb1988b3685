/*
 * Describes a trigger that repeats every WeeklyInterval weeks on the days in DaysOfTheWeek,
 * starting from the base class's start date and time. It supports a single execute time only. Both
 * weekly settings go into the WeeklyTrigger it creates and are compared in IsEquivalentTo.
 */
using Microsoft.Win32.TaskScheduler;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
    public class WeeklyTriggerInfo : TriggerInfo
    {
        #region Fields

        /// <summary>
        /// Defaults to 1, which fires every week; a value of 2 fires every other week.
        /// </summary>
        private short _weeklyInterval = 1;
        private DaysOfTheWeek _daysOfTheWeek;

        #endregion

        #region Properties

        [XmlIgnore]
        public override ScheduleTriggerTypes TriggerType
        {
            get { return ScheduleTriggerTypes.Weekly; }
        }

        [XmlIgnore]
        public override bool SupportsMultipleExecuteTimes
        {
            get { return false; }
        }
		
        public short WeeklyInterval
        {
            get { return _weeklyInterval; }
            set { this.Set(ref _weeklyInterval, value, () => this.WeeklyInterval); }
        }
		
        public DaysOfTheWeek DaysOfTheWeek
        {
            get { return _daysOfTheWeek; }
            set { this.Set(ref _daysOfTheWeek, value, () => this.DaysOfTheWeek); }
        }
        #endregion

        #region Public Methods

        public override bool IsEquivalentTo(Trigger trigger)
        {
            // The weekly fields are compared along with the base boundaries. A registered trigger
            // with the same start time but different days or interval therefore counts as changed,
            // and ScheduledTasksManager.Load re-saves it.
            return trigger is WeeklyTrigger weeklyTrigger &&
                _weeklyInterval == weeklyTrigger.WeeksInterval &&
                _daysOfTheWeek == weeklyTrigger.DaysOfWeek &&
                base.IsEquivalentTo(trigger);
        }
        #endregion
        #region Protected Methods

        protected override Trigger DoCreateTrigger()
        {
            return new WeeklyTrigger(_daysOfTheWeek, _weeklyInterval);
        }

        #endregion
    }
}
