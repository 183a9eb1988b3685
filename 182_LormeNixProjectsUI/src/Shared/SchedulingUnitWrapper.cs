/*
 * Pairs one scheduling unit with its calendar for a single grid row; both setters are plain
 * assignments that raise no change notification.
 */
namespace LormeNix.Projects.UI.Shared
{
	using LormeNix.Administration.BusinessEntities;
	using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
	using LormeNix.Infrastructure.Entity;

	public class SchedulingUnitWrapper : Notifiable
	{
        #region Members

		private CalendarModel _calendarModel;
		private SchedulingUnit _schedulingUnit;

		#endregion

		#region Properties

		public SchedulingUnit SchedulingUnit
		{
			get { return _schedulingUnit; }
			set { _schedulingUnit = value; }
		}

		public CalendarModel CalendarModel
		{
			get { return _calendarModel; }
			set { _calendarModel = value; }
		}

		#endregion
	}
}
