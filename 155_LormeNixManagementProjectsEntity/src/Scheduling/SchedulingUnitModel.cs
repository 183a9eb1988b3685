using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Management.Projects.EntityFramework.Models.Scheduling
{
	/// <summary>
	/// Represents a BusinessMgmt.CalendarUnits
	/// (CQRS for Scheduling consumer)
	/// </summary>
	[Table("BusinessMgmt.CalendarUnits")]
	public sealed class SchedulingUnitModel
	{
		/// <summary>
		/// Filled only when loaded; CalendarId holds the link.
		/// </summary>
		public CalendarModel? Calendar { get; private set; }

		[Column("ConfigureCalendarsId")]
		[ForeignKey(nameof(Calendar))]
		public Guid CalendarId{ get; private set; }

		[Column("CalendarUnits_Id")]
		[Key]
		public long DatabaseId { get; private set; }

		[Column("EstimatedUnitSize")]
		public decimal EstimatedUnitSize { get; private set; }

		/// <summary>
		/// Owner_Id and OwnerType together identify the owner. No navigation is mapped, so EF does
		/// not check the pair.
		/// </summary>
		[Column("Owner_Id")]
		public long OwnerDatabaseId { get; internal set; }

		[Column("OwnerType")]
		public byte OwnerTypeByte { get; internal set; }

		[NotMapped]
		public SchedulingUnitType SchedulingUnitType => (SchedulingUnitType)SchedulingUnitTypeByte;

		[Column("SchedulingUnitType")]
		public byte SchedulingUnitTypeByte { get; internal set; }

		[NotMapped]
		public SchedulingUnitSizeCalculationType UnitSizeCalculationType=> (SchedulingUnitSizeCalculationType)UnitSizeCalculationTypeByte;

		[Column("UnitSizeCalculationType")]
		public byte UnitSizeCalculationTypeByte { get; private set; }

		/// <summary>
		/// The only member with a public setter.
		/// </summary>
		[Column("UnitSize")] 
		public decimal UnitSize { get; set; }

		/// <summary>
		/// True only for the user-override calculation type, Overridden. Any other stored byte,
		/// including one outside the enum, gives false. Get-only, so EF does not map it.
		/// </summary>
		public bool IsUnitSizeOverridden =>
			SchedulingUnitSizeCalculationType.Overridden == UnitSizeCalculationType;
	}
}
