using System;

namespace LormeNix.Common.UI.CalendarScheduler
{
  /// <summary>
  /// Class to hold the start date and the end date of a week.
  /// </summary>
  public class StartAndEndDateOfWeek
  {
    #region Private Fields

    private readonly DateTime _startDate;
    private readonly DateTime _endDate;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Constructs a StartAndEndDateOfWeek.
    /// </summary>
    /// <param name="startDate">Start date of the week.</param>
    /// <param name="endDate">End date of the week.</param>
    public StartAndEndDateOfWeek(DateTime startDate, DateTime endDate)
    {
      // Times are stripped so week bounds compare by calendar day.
      this._startDate = startDate.Date;
      this._endDate = endDate.Date;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets the start date of the week.
    /// </summary>
    public DateTime StartDate
    {
      get { return this._startDate; }
    }

    /// <summary>
    /// Gets the end date of the week.
    /// </summary>
    public DateTime EndDate
    {
      get { return this._endDate; }
    }
    #endregion Public Properties
  }
}
