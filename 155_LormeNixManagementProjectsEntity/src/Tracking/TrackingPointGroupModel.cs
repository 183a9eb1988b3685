/*
 * Maps a named, ordered group that configured tracking points refer to through their
 * TrackingPointGroupsId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tracking
{
	/// <summary>
	/// Represents a BusinessMgmt.TrackingPointGroups
	/// (CQRS for TrackingPointConfiguration consumer)
	/// </summary>
	[Table("BusinessMgmt.TrackingPointGroups")]
	public sealed class TrackingPointGroupModel
	{
		[Column("TrackingPointGroupsId")]
		[Key]
		public Guid Id { get; private set; }

		[Column("ListOrder")]
		public byte ListOrder { get; private set; }

		[Column("Name")]
		public string? Name { get; private set; }

		/// <summary>
		/// Kept as a raw byte with no enum view and no Column attribute, so it maps by its property
		/// name.
		/// </summary>
		public byte BusinessObjectType { get; private set; }
	}
}
