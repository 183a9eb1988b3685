using System.Collections.Generic;
using System;

namespace LormeNix.Common.UI.CalendarScheduler
{
  /// <summary>
  /// Panel to paint the CalendarItems in Day View layout.
  /// </summary>
  public partial class DayView : CalendarView
  {
    #region Constructors

    /// <summary>
    /// Constructs a DayView.
    /// </summary>
    public DayView()
    {
      InitializeComponent();

      NumberOfRows = 1;
      NumberOfColumns = 1;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets the view type of the CalendarView.
    /// </summary>
    public override CalendarViewType ViewType
    {
      get { return CalendarViewType.Day; }
    }

    #endregion Public Properties

    #region Public Methods
    /// <summary>
    /// Calculates the start and end date of the current view.
    /// </summary>
    /// <param name="baseStartDate">Base start date of the current week.</param>
    /// <param name="startDate">Calculated start date depending on the base date.</param>
    /// <param name="endDate">Calculated end date depending on the base date.</param>
    public static void GetStartDateAndEndDate(DateTime baseStartDate, out DateTime startDate, out DateTime endDate)
    {
      // Start and end are the same date, so the range is one day. The time of day is dropped so
      // the range compares by date only.
      startDate = baseStartDate.Date;
      endDate = baseStartDate.Date;
    }
    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Prepares the calendar items to display them in the current layout.
    /// </summary>
    protected override void CreateCalendarItems()
    {
      Dictionary<DateTime, List<LormeNix.Common.BusinessEntities.Interfaces.IScheduledItem>> scheduledItemsSource = CreateScheduledDictionary(this.ItemsSource);
      this._calendarItems.Clear();
      // The day range runs from BaseDate to BaseDate, matching the one row and one column set in
      // the constructor.
      SetTheMonthsInTheCalendar(this.BaseDate, this.BaseDate);
      FillCalendarItems(this.BaseDate, this.BaseDate, scheduledItemsSource);
      SetSelectedDateTo(SelectedDate);

      if (this.IsVisible)
      {
        // The selection is deferred until the dispatcher is idle, so it runs after the current
        // layout work. It is only queued while the view is visible.
        Dispatcher.BeginInvoke(new Action(delegate
        {
          SelectedDate = this.BaseDate;
        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
      }
    }

    /// <summary>
    /// Selects the next date range.
    /// </summary>
    /// <param name="isRollADay">If the base date is shifted with a day's length instead of a week's length.</param>
    protected override void SelectNextDates(bool isRollADay)
    {
      // The selected date moves by the same step as BaseDate, so it keeps its offset inside the
      // displayed range.
      BaseDate = isRollADay ? BaseDate.AddDays(1) : BaseDate.AddDays(7);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollADay ? SelectedDate.Value.AddDays(1) : SelectedDate.Value.AddDays(7);
        }
      }
    }

    /// <summary>
    /// Selects the prior date range.
    /// </summary>
    /// <param name="isRollADay">If the base date is shifted backwards with a day's length instead of a week's length.</param>
    protected override void SelectPriorDates(bool isRollADay)
    {
      BaseDate = isRollADay ? BaseDate.AddDays(-1) : BaseDate.AddDays(-7);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollADay ? SelectedDate.Value.AddDays(-1) : SelectedDate.Value.AddDays(-7);
        }
      }
    }

    #endregion Protected Methods
  }
}
