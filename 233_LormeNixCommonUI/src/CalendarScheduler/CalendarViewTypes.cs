namespace LormeNix.Common.UI.CalendarScheduler
{
    /// <summary>
    /// The span a calendar view shows.
    /// </summary>
    public enum CalendarViewType
    {
        Day,
        Week,
        TwoWeek,
        Month,
    }

    /// <summary>
    /// How a calendar names the days of the week.
    /// </summary>
    public enum CalendarDaysOfTheWeekDisplayFormat
    {
        FullDay,
        AbbreviatedDay,
    }
}
