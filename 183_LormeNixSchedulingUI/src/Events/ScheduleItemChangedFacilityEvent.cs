using System;
using Prism.Events;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Events
{
	/// <summary>
	/// Event for schedule item changed facility.
	/// </summary>
	public sealed class ScheduleItemChangedFacilityEvent : PubSubEvent<ScheduleItemChangedFacilityEventArgs>
	{
	}

	/// <summary>
	/// Event for schedule item changed facility event args
	/// </summary>
	public sealed class ScheduleItemChangedFacilityEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduleItemChangedFacilityEventArgs"/> class.
		/// </summary>
		/// <param name="scheduleItemInfo">The schedule item information.</param>
		/// <param name="currentFacilityId">The current facility identifier.</param>
		/// <param name="previousFacilityId">The previous facility identifier.</param>
		public ScheduleItemChangedFacilityEventArgs(IScheduleItemInfo scheduleItemInfo, Guid currentFacilityId, Guid previousFacilityId)
		{
			CalendarId = scheduleItemInfo.CalendarID;
			OwnerId = scheduleItemInfo.OwnerID;
			// The current and previous ids are stored as passed; nothing checks that they differ.
			CurrentFacilityId = currentFacilityId;
			PreviousFacilityId = previousFacilityId;
		}

		/// <summary>
		/// Gets the calendar identifier.
		/// </summary>
		/// <value>
		/// The calendar identifier.
		/// </value>
		public Guid CalendarId
		{
			get;
		}

		/// <summary>
		/// Gets the current facility identifier.
		/// </summary>
		/// <value>
		/// The current facility identifier.
		/// </value>
		public Guid CurrentFacilityId
		{
			get;
		}

		/// <summary>
		/// Gets the owner identifier.
		/// </summary>
		/// <value>
		/// The owner identifier.
		/// </value>
		public Guid OwnerId
		{
			get;
		}

		/// <summary>
		/// Gets the previous facility identifier.
		/// </summary>
		/// <value>
		/// The previous facility identifier.
		/// </value>
		public Guid PreviousFacilityId
		{
			get;
		}
	}
}
