/*
 * Maps a configured tracking point's display flags, order and name, and links it to its group
 * through TrackingPointGroupsId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tracking
{
	/// <summary>
	/// Represents a BusinessMgmt.ConfigureTrackingPoints
	/// (CQRS for TrackingPointConfiguration consumer) 
	/// </summary>
	[Table("BusinessMgmt.ConfigureTrackingPoints")]
	public sealed class ConfigureTrackingPointModel
	{
		/// <summary>
		/// Every setter here is private except those of Name and IsJobRestrictor, so only those two
		/// can be assigned from outside the class.
		/// </summary>
		[Column("ConfigureTrackingPointsId")]
		[Key]
		public Guid Id { get; private set; }

		[Column("IsActive")]
		public bool IsActive { get; private set; }

		[Column("IsCompletedShown")]
		public bool IsCompletedShown { get; private set; }

		[Column("IsDateShown")]
		public bool IsDateShown { get; private set; }

		[Column("IsReadOnly")]
		public bool IsReadOnly { get; private set; }

		[Column("IsWeekCommencingShown")]
		public bool IsWeekCommencingShown { get; private set; }

		/// <summary>
		/// Stored as short, while TrackingPointGroupModel keeps its own ListOrder as byte.
		/// </summary>
		[Column("ListOrder")]
		public short ListOrder { get; private set; }

		[Column("Name")]
		public string? Name { get; set; }

		/// <summary>
		/// Names the TrackingPointGroup navigation as the other end of this foreign key.
		/// </summary>
		[Column("TrackingPointGroupsId")]
		[ForeignKey(nameof(TrackingPointGroup))]
		public Guid TrackingPointGroupsId { get; private set; }

		[Column("IsJobRestrictor")]
		public bool IsJobRestrictor { get; set; }
		public TrackingPointGroupModel? TrackingPointGroup { get; private set; }
	}
}
