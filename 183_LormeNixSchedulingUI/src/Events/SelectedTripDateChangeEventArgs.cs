using System;

namespace LormeNix.Scheduling.UI.Events
{
	/// <summary>
	/// Event for when the selected trip date is changed.
	/// </summary>
	public class SelectedTripDateChangeEventArgs : EventArgs
	{
		private readonly DateTime _newDate;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedTripDateChangeEventArgs"/> class.
		/// </summary>
		/// <param name="newDate">The new baseDate.</param>
		public SelectedTripDateChangeEventArgs(DateTime newDate)
		{
			_newDate = newDate;
		}

		/// <summary>
		/// Gets the new date.
		/// </summary>
		/// <value>The new baseDate.</value>
		public DateTime NewDate
		{
			get
			{
				return _newDate;
			}
		}
	}
}
