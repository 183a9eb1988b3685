using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Common.BusinessEntities.Interfaces;

namespace LormeNix.Common.UI.CalendarScheduler
{
  /// <summary>
  /// Panel to paint the CalendarItems in Week View layout.
  /// </summary>
  public partial class WeekView : CalendarView
  {
    #region Dependency Properties

    /// <summary>
    /// Dependency property that notifies when the first day of the current week changes.
    /// </summary>
    public static readonly DependencyProperty FirstDayOfCurrentWeekProperty =
      DependencyProperty.Register("FirstDayOfCurrentWeek",
      typeof(DateTime), typeof(WeekView), new PropertyMetadata());

    /// <summary>
    /// Dependency property that notifies when the last day of the current week changes.
    /// </summary>
    public static readonly DependencyProperty LastDateOfCurrentWeekProperty =
      DependencyProperty.Register("LastDayOfCurrentWeek",
      typeof(DateTime), typeof(WeekView), new PropertyMetadata());

    #endregion Dependency Properties

    #region Constructors

    /// <summary>
    /// Constructs a WeekView.
    /// </summary>
    public WeekView()
    {
      InitializeComponent();

      NumberOfRows = 1;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets the first day of the currently displayed week.
    /// </summary>
    public DateTime FirstDayOfCurrentWeek
    {
      get { return (DateTime)GetValue(FirstDayOfCurrentWeekProperty); }
      set { SetValue(FirstDayOfCurrentWeekProperty, value); }
    }

    /// <summary>
    /// Gets the last day of the currently displayed week.
    /// </summary>
    public DateTime LastDayOfCurrentWeek
    {
      get { return (DateTime)GetValue(LastDateOfCurrentWeekProperty); }
      set { SetValue(LastDateOfCurrentWeekProperty, value); }
    }

    /// <summary>
    /// Gets the view type of the CalendarView.
    /// </summary>
    public override CalendarViewType ViewType
    {
      get { return CalendarViewType.Week; }
    }

    #endregion Public Properties

    #region Public Methods
    /// <summary>
    /// Calculates the start and end date of the current week.
    /// </summary>
    /// <param name="baseStartDate">Base start date of the current week.</param>
    /// <param name="firstDayOfWeek">First day of the week.</param>
    /// <param name="weekLength">Number of days to be displayed in one week.</param>
    /// <param name="startDate">Calculated start date depending on the base date.</param>
    /// <param name="endDate">Calculated end date depending on the base date.</param>
    public static void GetStartDateAndEndDate(DateTime baseStartDate, DayOfWeek firstDayOfWeek, int weekLength, out DateTime startDate, out DateTime endDate)
    {
      int clampedWeekLength = CalendarView.ClampWeekLength(weekLength);
      startDate = baseStartDate.Date;
      // Step back to the first day of the week so the displayed week contains the base date.
      while (startDate.DayOfWeek < firstDayOfWeek)
      {
        startDate = startDate.AddDays(-1);
      }

      while (startDate.DayOfWeek != firstDayOfWeek)
      {
        startDate = startDate.AddDays(-1);
      }

      // The end is the start plus weekLength minus 1. With 7 days that is 6 days later; with 5
      // days it is 4.
      endDate = startDate.AddDays(clampedWeekLength - 1);
    }

    #endregion Public Methods
    #region Protected Methods

    /// <summary>
    /// Prepares the calendar items to display them in the current layout.
    /// </summary>
    protected override void CreateCalendarItems()
    {
      // The column count is clamped so the grid width matches the length of the date range.
      NumberOfColumns = CalendarView.ClampWeekLength(NumberOfColumns);
      DateTime endDate;
      DateTime startDate;
      Dictionary<DateTime, List<LormeNix.Common.BusinessEntities.Interfaces.IScheduledItem>> scheduledItemsSource = CreateScheduledDictionary(this.ItemsSource);
      GetStartDateAndEndDate(this.BaseDate, this.FirstDayOfWeek, this.NumberOfColumns, out startDate, out endDate);
      SetTheMonthsInTheCalendar(startDate, endDate);
      FillCalendarItems(startDate, endDate, scheduledItemsSource);
      SetSelectedDateTo(SelectedDate);
      FirstDayOfCurrentWeek = startDate;
      LastDayOfCurrentWeek = endDate;
    }

    /// <summary>
    /// Selects the next date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted with a week's length.</param>
    protected override void SelectNextDates(bool isRollAWeek)
    {
      // The flag is ignored here, so navigation always moves by one week.
      BaseDate = BaseDate.AddDays(7);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = SelectedDate.Value.AddDays(7);
        }
      }
    }

    /// <summary>
    /// Selects the prior date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted backwards with a week's length.</param>
    protected override void SelectPriorDates(bool isRollAWeek)
    {
      BaseDate = BaseDate.AddDays(-7);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = SelectedDate.Value.AddDays(-7);
        }
      }
    }

    #endregion Protected Methods
  }
}
