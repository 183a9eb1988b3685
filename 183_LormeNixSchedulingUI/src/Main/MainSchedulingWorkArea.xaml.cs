/*
 * Hosts the scheduling work area as a WPF user control whose view model arrives through Unity
 * property injection; setting the view model makes it the DataContext and gives it a callback that
 * returns this control's calendar view for a requested view type.
 */
using System.Windows.Controls;
using LormeNix.Common.UI.CalendarScheduler;
using Unity;

namespace LormeNix.Scheduling.UI.Main
{
    public partial class MainSchedulingWorkArea : UserControl
    {
        public MainSchedulingWorkArea()
        {
            InitializeComponent();
        }

        [Dependency]
        public MainSchedulingWorkAreaViewModel ViewModel
        {
            get
            {
                return (MainSchedulingWorkAreaViewModel)DataContext;
            }
            set
            {
                // A null value or the instance already set is ignored, so the callback is not
                // reinstalled and this setter never clears DataContext.
                if (value != DataContext && value != null)
                {
                    DataContext = value;
                    value.GetCurrentCalendarViewFunc = delegate(CalendarViewType calendarViewType)
                    {
                        if (calendarViewType == CalendarViewType.Month)
                        {
                            return _monthView;
                        }
                        if (calendarViewType == CalendarViewType.TwoWeek)
                        {
                            return _twoWeekView;
                        }
                        if (calendarViewType == CalendarViewType.Week)
                        {
                            return _weekView;
                        }
                        // Any other view type, Day included, falls back to the day view.
                        return (CalendarView)_dayView;
                    };
                }
            }
        }
    }
}
