using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Administration.BusinessEntities.Scheduling
{
	/// <summary>
	/// IScheduleItemInfo
	/// </summary>
	public interface IScheduleItemInfo
	{
		/// <summary>
		/// The unique calendar id that this item will be scheduled against.
		/// </summary>
		Guid CalendarID { get; }

		/// <summary>
		/// The unit size of the fabrication item.
		/// </summary>
		decimal UnitSize { get; set; }

		/// <summary>
		/// The unique id of the object that owns this fabrication item.
		/// </summary>
		Guid OwnerID { get; }

		/// <summary>
		/// The unique facility id where this fabrication item should be scheduled (typically Production facility).
		/// </summary>
		Guid? FacilitiesID { get; }
        
        /// <summary>
		/// The unique legacy id of the object that owns this fabrication item.
		/// </summary>
		long OwnerDbId { get; set; }

        /// <summary>
        /// The business object type that owns this item
        /// </summary>
        BusinessObjectType OwnerType { get; set; }
        /// <summary>
        /// Specified how the unit size was calculated.
        /// </summary>
        SchedulingUnitSizeCalculationType UnitSizeCalculationType { get; set; }
	}
}
