using System;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Events
{
	/// <summary>
	/// Event args for the CalendarChanged flag.
	/// </summary>
	public class CalendarChangedEventArgs : EventArgs
	{
		private readonly Calendar _previousCalendar;
		private readonly bool _resetWorkStations;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarChangedEventArgs"/> class.
		/// </summary>
		/// <param name="previousCalendar">The previous calendar.</param>
		/// <param name="resetWorkStations">if set to <c>true</c> [reset work stations].</param>
		public CalendarChangedEventArgs(Calendar previousCalendar, bool resetWorkStations)
		{
			_previousCalendar = previousCalendar;
			_resetWorkStations = resetWorkStations;
		}

		/// <summary>
		/// Gets the previous calendar.
		/// </summary>
		/// <value>The previous calendar.</value>
		public Calendar PreviousCalendar
		{
			get
			{
				return _previousCalendar;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether [reset work stations].
		/// </summary>
		/// <value><c>true</c> if [reset work stations]; otherwise, <c>false</c>.</value>
		public bool ResetWorkStations
		{
			get
			{
				return _resetWorkStations;
			}
		}
	}
}
