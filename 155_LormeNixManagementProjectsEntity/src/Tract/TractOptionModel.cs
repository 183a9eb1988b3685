/*
 * Maps a tract option with a name, code and price. An option can nest under a parent option, which
 * forms a tree through ParentOptionId and SubOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tract
{
	[Table("BusinessMgmt.TractOption")]
	public sealed class TractOptionModel
	{
		[Column("TractOption_Id")]
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public long DatabaseId { get; set; }

		[Column("Projects_Id")]
		public long ProjectsId { get; set; }

		[Column("Name")]
		[Required]
		[StringLength(100)]
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Starts empty rather than null, the same as Name.
		/// </summary>
		[Column("Code")]
		[StringLength(100)]
		public string? Code { get; set; } = string.Empty;

		[Column("Price")]
		public decimal Price { get; set; }

		/// <summary>
		/// Null marks a top-level option, while a value points to another row of the same table.
		/// </summary>
		[Column("ParentTractOption_Id")]
		[ForeignKey(nameof(ParentOption))]
		public long? ParentOptionId { get; set; }

		[InverseProperty(nameof(SubOptions))]
		public TractOptionModel? ParentOption { get; private set; }

		[Timestamp]
		[Column("RecordVersion")] public byte[]? RecordVersion { get; private set; }

		public ICollection<TractOptionModel> SubOptions { get; set; } = new HashSet<TractOptionModel>();

		/// <summary>
		/// Defaults to the UTC time at construction. The Range check keeps validated values within
		/// what a smalldatetime column can hold.
		/// </summary>
		[Column("CreatedDate", TypeName = "smalldatetime")]
		[Range(typeof(DateTime), "1/1/1900", "6/6/2079")]
		public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
		
		[InverseProperty(nameof(TractOptionElevationModel.TractOption))]
		public ICollection<TractOptionElevationModel>? TractElevationOptions { get; set; } = new HashSet<TractOptionElevationModel>();
	}
}
