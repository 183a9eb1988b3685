using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Common.UI.CalendarScheduler;

namespace LormeNix.Scheduling.UI.Controls
{
    public sealed class DayViewScrollViewer : ScrollViewer
    {
        #region Methods

        /// <summary>
        /// The wheel only changes weeks when there is no visible vertical scroll bar to consume it.
        /// Otherwise normal scrolling happens.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            //Vertical ScrollBar is not visible and the scroll action has been detected
            if (ComputedVerticalScrollBarVisibility != Visibility.Visible)
            {
                //Acquire the CalendarView which is suppose to handle the navigation between weeks
                var calendarView = GetCalendarViewParent();

                if (calendarView != null)
                {
                    //Scroll Up
                    if (e.Delta > 0)
                    {
                        // Returning here skips base handling, so the wheel step only pages the
                        // week. A zero delta falls through to base.
                        CalendarView.PriorWeekCommand.Execute(null, calendarView);
                        return;
                    }
                    //Scroll Down
                    else if (e.Delta < 0)
                    {
                        CalendarView.NextWeekCommand.Execute(null, calendarView);
                        return;
                    }
                }
            }

            //Default is to call base which will compute the defined scrolling animations
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Walks up the visual tree to the nearest CalendarView. It returns null when there is
        /// none, for example before the control is loaded.
        /// </summary>
        private CalendarView GetCalendarViewParent()
        {
            DependencyObject parentView = this;

            while (parentView != null && !(parentView is CalendarView))
            {
                parentView = VisualTreeHelper.GetParent(parentView);
            }

            return parentView as CalendarView;
        }

        #endregion
    }
}
