using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Common.UI.CalendarScheduler
{
  /// <summary>
  /// Panel to paint the CalendarItems in Month View layout.
  /// </summary>
  public partial class MonthView : CalendarView
  {
    #region Dependency Properties

    /// <summary>
    /// Dependency property that notifies when the month view's header text changes.
    /// </summary>
    public static readonly DependencyProperty MonthViewHeaderTextProperty = DependencyProperty.Register("MonthViewHeaderText", typeof(string), typeof(MonthView), new PropertyMetadata());

    /// <summary>
    /// Dependency property that notifies when the first day of the date range changes.
    /// </summary>
    public static readonly DependencyProperty FirstDayOfDateRangeProperty = DependencyProperty.Register("FirstDayOfDateRange", typeof(DateTime), typeof(MonthView), new PropertyMetadata());

    /// <summary>
    /// Dependency property that notifies when the last day of the date range changes.
    /// </summary>
    public static readonly DependencyProperty LastDayOfDateRangeProperty = DependencyProperty.Register("LastDayOfDateRange", typeof(DateTime), typeof(MonthView), new PropertyMetadata());

    #endregion Dependency Properties

    #region Private Fields

    private DateTime _startDate = DateTime.Now;
    private DateTime _endDate = DateTime.Now.AddDays(34);

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Constructs a MonthView.
    /// </summary>
    public MonthView()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// The header of the month view.
    /// </summary>
    public string MonthViewHeaderText
    {
      get { return (string)GetValue(MonthViewHeaderTextProperty); }
      set { SetValue(MonthViewHeaderTextProperty, value); }
    }

    /// <summary>
    /// Gets the first day of the displayed date range.
    /// </summary>
    public DateTime FirstDayOfDateRange
    {
      get { return (DateTime)GetValue(FirstDayOfDateRangeProperty); }
      set { SetValue(FirstDayOfDateRangeProperty, value); }
    }

    /// <summary>
    /// Gets the last day of the displayed date range.
    /// </summary>
    public DateTime LastDayOfDateRange
    {
      get { return (DateTime)GetValue(LastDayOfDateRangeProperty); }
      set { SetValue(LastDayOfDateRangeProperty, value); }
    }


    /// <summary>
    /// Gets the view type of the CalendarView.
    /// </summary>
    public override CalendarViewType ViewType
    {
      get { return CalendarViewType.Month; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Calculates the start and end date of the current month view.
    /// </summary>
    /// <param name="firstStartDate">First start date of the current month.</param>
    /// <param name="startDate">Calculated start date of the current month view.</param>
    /// <param name="endDate">Calculated end date of the current month view.</param>
    public static void GetStartDateAndEndDate(DateTime firstStartDate, out DateTime startDate, out DateTime endDate)
    {
      // This backs up to the Sunday on or before the date, since the Sunday DayOfWeek value is 0.
      // It does not use FirstDayOfWeek.
      startDate = firstStartDate.Date.AddDays(-((int)firstStartDate.DayOfWeek));
      // The range is 35 days, which is five weeks of seven days.
      endDate = startDate.AddDays(34);

      // The range is extended to six weeks (42 days) only when the base date is the 1st and the
      // month runs past five weeks. For example, a 31-day month starting on a Saturday begins the
      // range 6 days earlier, so 35 days reach only the 29th and the 30th would be cut off.
      if (firstStartDate.Day == 1)
      {
        if (endDate.AddDays(1).Month == firstStartDate.Month)
        {
          endDate = startDate.AddDays(41);
        }
      }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Prepares the calendar items to display them in the current layout.
    /// </summary>
    protected override void CreateCalendarItems()
    {
      Dictionary<DateTime, List<LormeNix.Common.BusinessEntities.Interfaces.IScheduledItem>> scheduledItemsSource = CreateScheduledDictionary(this.ItemsSource);
      // The range fields must be set before the header is built, because GetMonthViewHeaderText
      // reads them.
      GetStartDateAndEndDate(BaseDate, out _startDate, out _endDate);

      MonthViewHeaderText = GetMonthViewHeaderText();

      SetTheMonthsInTheCalendar(_startDate, _endDate);
      FillCalendarItems(_startDate, _endDate, scheduledItemsSource);

      // The row count rounds up over the cells, so 35 items / 7 columns give 5 rows and 42 give 6.
      NumberOfRows = Convert.ToInt32(Math.Ceiling(((double)_calendarItemsToDisplay.Count) / NumberOfColumns));
      FillStartAndEndDateOfWeeks(_startDate);
      SetSelectedDateTo(SelectedDate);
      FirstDayOfDateRange = _startDate;
      LastDayOfDateRange = _endDate;
    }

    /// <summary>
    /// Selects the next date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted with a week's length.</param>
    protected override void SelectNextDates(bool isRollAWeek)
    {
      // Stepping back to the 1st is followed by AddMonths(1). For example, March 15 plus -14 gives
      // March 1, then April 1.
      int daysCountTillNextMonth = (1 - BaseDate.Day);
      BaseDate = isRollAWeek
                   ? BaseDate.AddDays(7)
                   : BaseDate.AddDays(daysCountTillNextMonth).AddMonths(1);

      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollAWeek
                     ? SelectedDate.Value.AddDays(7)
                     : SelectedDate.Value.AddMonths(1);
        }
      }
    }

    /// <summary>
    /// Selects the prior date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted backwards with a week's length.</param>
    protected override void SelectPriorDates(bool isRollAWeek)
    {
      int daysCountTillNextMonth = (1 - BaseDate.Day);
      BaseDate = isRollAWeek ? BaseDate.AddDays(-7) : BaseDate.AddDays(daysCountTillNextMonth).AddMonths(-1);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollAWeek ? SelectedDate.Value.AddDays(-7) : SelectedDate.Value.AddMonths(-1);
        }
      }

    }

    /// <summary>
    /// Method to be called to get the month view's header text.
    /// </summary>
    /// <returns>The month view's header text.</returns>
    private string GetMonthViewHeaderText()
    {
      string headerText = string.Empty;

      // If the last displayed week lies entirely inside the end month, that month names the
      // header.
      if (_endDate.AddDays(-6).Month == _endDate.Month)
      {
        headerText = _endDate.ToString("MMMM yyyy");
      }

      // If the first displayed week lies entirely inside the start month, that month is added in
      // front.
      if (_startDate.AddDays(6).Month == _startDate.Month)
      {
        if (string.IsNullOrWhiteSpace(headerText))
        {
          headerText = _startDate.ToString("MMMM yyyy");
        }
        else
        {
          // The start year is written only when it differs from the end year, as in "December 2023
          // - January 2024".
          headerText = string.Format("{0} - {1}", _startDate.Year != _endDate.Year ? _startDate.ToString("MMMM yyyy") : _startDate.ToString("MMMM"), headerText);
        }
      }
      else
        if (string.IsNullOrWhiteSpace(headerText))
        {
          // When neither edge week lies inside a single month, the month after the start date is
          // used.
          headerText = _startDate.AddMonths(1).ToString("MMMM yyyy");
        }

      return headerText;
    }

    #endregion Protected Methods
  }
}
