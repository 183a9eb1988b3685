using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Common.UI.CalendarScheduler
{
  /// <summary>
  /// Panel to paint the CalendarItems in Two-Week View layout.
  /// </summary>
  public partial class TwoWeekView : CalendarView
  {
    #region Dependency Properties

    /// <summary>
    /// Dependency property that notifies when the first day of the date range changes.
    /// </summary>
    public static readonly DependencyProperty FirstDayOfDateRangeProperty = DependencyProperty.Register("FirstDayOfDateRange", typeof(DateTime), typeof(TwoWeekView), new PropertyMetadata());

    /// <summary>
    /// Dependency property that notifies when the last day of the date range changes.
    /// </summary>
    public static readonly DependencyProperty LastDayOfDateRangeProperty = DependencyProperty.Register("LastDayOfDateRange", typeof(DateTime), typeof(TwoWeekView), new PropertyMetadata());

    #endregion Dependency Properties

    #region Constructors

    /// <summary>
    /// Constructs a TwoWeekView.
    /// </summary>
    public TwoWeekView()
    {
      InitializeComponent();

      NumberOfRows = 2;
    }

    #endregion Constructors

    #region Public Properties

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
      get { return CalendarViewType.TwoWeek; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Calculates the start and end date of the current two week view.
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
      // The date moves back to the nearest first day of the week on or before it. For example,
      // with Monday first, a Sunday base goes back to the Monday six days earlier.
      while (startDate.DayOfWeek < firstDayOfWeek)
      {
        startDate = startDate.AddDays(-1);
      }

      while (startDate.DayOfWeek != firstDayOfWeek)
      {
        startDate = startDate.AddDays(-1);
      }

      // The second row holds weekLength days after a full first week. With length 7 the end is 13
      // days after the start; with length 5 it is 11 days after.
      endDate = startDate.AddDays((7 + clampedWeekLength) - 1);
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Prepares the calendar items to display them in the current layout.
    /// </summary>
    protected override void CreateCalendarItems()
    {
      // The column count is clamped before use, so the columns and the computed range agree.
      NumberOfColumns = CalendarView.ClampWeekLength(NumberOfColumns);
      DateTime endDate;
      DateTime startDate;
      Dictionary<DateTime, List<LormeNix.Common.BusinessEntities.Interfaces.IScheduledItem>> scheduledItemsSource = CreateScheduledDictionary(this.ItemsSource);
      GetStartDateAndEndDate(BaseDate, FirstDayOfWeek, NumberOfColumns, out startDate, out endDate);
      SetTheMonthsInTheCalendar(startDate, endDate);
      FillCalendarItems(startDate, endDate, scheduledItemsSource);
      FillStartAndEndDateOfWeeks(startDate);
      SetSelectedDateTo(SelectedDate);
      FirstDayOfDateRange = startDate;
      LastDayOfDateRange = endDate;
    }

    /// <summary>
    /// Selects the next date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted with a week's length.</param>
    protected override void SelectNextDates(bool isRollAWeek)
    {
      BaseDate = isRollAWeek ? BaseDate.AddDays(7) : BaseDate.AddDays(14);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollAWeek ? SelectedDate.Value.AddDays(7) : SelectedDate.Value.AddDays(14);
        }
      }
    }

    /// <summary>
    /// Selects the prior date range.
    /// </summary>
    /// <param name="isRollAWeek">If the base date is shifted backwards with a week's length.</param>
    protected override void SelectPriorDates(bool isRollAWeek)
    {
      BaseDate = isRollAWeek ? BaseDate.AddDays(-7) : BaseDate.AddDays(-14);
      if (ChangeSelectedDateWhenDateRangeChanges)
      {
        if (SelectedDate.HasValue)
        {
          SelectedDate = isRollAWeek ? SelectedDate.Value.AddDays(-7) : SelectedDate.Value.AddDays(-14);
        }
      }
    }

    #endregion Protected Methods
  }
}
