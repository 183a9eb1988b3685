/*
 * Tracks one tracking point's state for an owner: completion, date and assigned personnel, tied to
 * its configuration. Date and IsCompleted pass changes through the inherited Set helper. The Guid
 * Id is the key, while the long DatabaseId is the value exposed to IAuditableEntity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tracking
{
	/// <summary>
	/// Represents a TrackingPointDetailsModel
	/// (CQRS for EmployeeTrackingPointConfiguration consumer)
	/// </summary>
	[Table("BusinessMgmt.TrackingPointDetails")]
	public class TrackingPointModel : ObservableObject, IAuditableEntity
	{
		private bool _isCompleted;
		private DateTime? _date;

		[Column("ConfigureTrackingPointsId")]
		[ForeignKey(nameof(ConfigureTrackingPoint))]
		public Guid ConfigureTrackingPointId { get; private set; }

		public ConfigureTrackingPointModel? ConfigureTrackingPoint { get; internal set; }

		[Column("TrackingPointDetails_Id")]
		public long DatabaseId { get; private set; }

		[Column("TrackingPointsDate")]
		public DateTime? Date
		{
			get => _date;
			// A null date skips both calls. Otherwise the value passes through SetKindUtc, then
			// through RoundToStart with a one-minute span, before Set stores it.
			set => Set(ref _date, value?
				.SetKindUtc()
				.RoundToStart(TimeSpan.TicksPerMinute)
			);
		}

		[Column("TrackingPointDetailsId")]
		[Key]
		public Guid Id { get; private set; }

		[Column("IsCompleted")]
		public bool IsCompleted
		{
			get=> _isCompleted;
			set=> Set(ref _isCompleted, value);
		}

		[Column("Owner_Id")]
		public long OwnerDatabaseId { get; private set; }

		[NotMapped]
		public BusinessObjectType OwnerType => (BusinessObjectType)OwnerTypeByte;

		[Column("OwnerType")]
		public byte OwnerTypeByte { get; private set; }

		[Column("PersonnelId")]
		public Guid? PersonnelId { get; set; } 

		/// <summary>
		/// An explicit bridge from the nullable interface id to the long column. Assigning null
		/// throws InvalidOperationException from Nullable.Value.
		/// </summary>
		long? IAuditableEntity.DatabaseId { get => DatabaseId; set => DatabaseId = value!.Value; }
	}
}
