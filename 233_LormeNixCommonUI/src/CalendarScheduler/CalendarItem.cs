using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Common.UI.CalendarScheduler
{
    /// <summary>
    /// Manage details about a date
    /// </summary>
    public class CalendarItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The collection is read-only and has no setter, so items are changed in place. Bindings
        /// track those changes through collection events, not PropertyChanged.
        /// </summary>
        private readonly ObservableCollection<IScheduledItem> _scheduledItems = new ObservableCollection<IScheduledItem>();

        private readonly DateTime _date;


        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarItem" /> class.
        /// </summary>
        /// <param name="date">The date.</param>
        public CalendarItem(DateTime date)
        {
            // The time of day is dropped and the Kind is kept. For example, 14:30 on a day and
            // 09:00 on the same day both give that day's midnight.
            _date = date.Date;
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date
        {
            get
            {
                return _date;
            }
        }

        /// <summary>
        /// Gets the scheduled items.
        /// </summary>
        /// <value>The scheduled items.</value>
        public ObservableCollection<IScheduledItem> ScheduledItems
        {
            get
            {
                return _scheduledItems;
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Notify the binding that a property changed
        /// </summary>
        /// <param name="e">Event args</param>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The event is null when nothing has subscribed, and then nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raised when a property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
