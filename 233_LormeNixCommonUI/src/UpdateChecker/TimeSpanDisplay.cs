using System;

namespace LormeNix.Common.UI.UpdateChecker
{
    /// <summary>
    /// Pair of TimeSpan and string to indicate time interval such as "Day(s)"
    /// </summary>
    public class TimeSpanDisplay
    {
        /// <summary>
        /// Both members are plain settable values with no checks. A zero or negative TimeSpan and a
        /// null DisplayString are kept exactly as given.
        /// </summary>
        private TimeSpan _timeSpan;
        /// <summary>
        /// Timespan value
        /// </summary>
        public TimeSpan TimeSpan
        {
            get { return _timeSpan; }
            set
            {
                _timeSpan = value;
            }
        }
        private string _displayString;
        /// <summary>
        /// Text description of timespan such as "Day(s)"
        /// </summary>
        public string DisplayString
        {
            get { return _displayString; }
            set
            {
                _displayString = value;
            }
        }
        /// <summary>
        /// Initialize a new instance of TimeSpanDisplay
        /// </summary>
        public TimeSpanDisplay(TimeSpan timeSpan, string displayString)
        {
            _timeSpan = timeSpan;
            _displayString = displayString;
        }
    }
}
