using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tract
{
	/// <summary>
	/// This is the top level PTM entity.  A TractMasterOptionModel will have 0 or more TractOptionElevationModels (sometimes referred to as 'configured models') associated with it.
	/// Each TractOptionElevationModel will have exactly 1 TractOptionModel.
	/// </summary>
	[Table("BusinessMgmt.TractOptionModel")]
	public sealed class TractMasterOptionModel
	{
		/// <summary>
		/// Identity key: the database assigns it on insert, so it is left zero on new rows.
		/// </summary>
		[Column("TractOptionModel_Id")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long TractMasterOptionId { get; set; }

		public string? ReleaseGroups { get; set; }

		[Timestamp]
		[Column("RecordVersion")] public byte[]? RecordVersion { get; private set; }
		/// <summary>
		/// Pairs with TractOptionElevationModel.ConfiguredModels as a many-to-many. It starts empty
		/// so adding needs no null check.
		/// </summary>
		public ICollection<TractOptionElevationModel> Options { get; set; } = new HashSet<TractOptionElevationModel>();
	}
}
