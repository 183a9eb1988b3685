/*
 * Describes a trigger that fires once. DoCreateTrigger returns a TimeTrigger, and the base class
 * sets its start and end boundaries. Multiple execute times are not supported, so
 * HasMultipleExecuteTimes can never be turned on.
 */
using Microsoft.Win32.TaskScheduler;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
    public class SingleOccuranceTriggerInfo : TriggerInfo
    {
        #region Properties

        [XmlIgnore]
        public override ScheduleTriggerTypes TriggerType
        {
            get { return ScheduleTriggerTypes.SingleOccurance; }
        }

        [XmlIgnore]
        public override bool SupportsMultipleExecuteTimes
        {
            get { return false; }
        }

        #endregion

        #region Public Methods

        public override bool IsEquivalentTo(Trigger trigger)
        {
            // The type must match before the base class checks boundaries, so a daily or weekly
            // trigger with the same start time is not equivalent.
            return trigger is TimeTrigger && base.IsEquivalentTo(trigger);
        }

        #endregion

        #region Protected Methods

        protected override Trigger DoCreateTrigger()
        {
            return new TimeTrigger();
        }

        #endregion
    }
}
