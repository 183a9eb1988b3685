/*
 * Holds display settings for a saved query's gadget. Its key is also the foreign key to
 * QueryModel, so each query has at most one gadget row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using GadgetType = LormeNix.Common.BusinessEntities.FilterConfiguration.GadgetType;

namespace LormeNix.Management.Projects.EntityFramework.Models.Query
{
	[Table("BusinessMgmt.GadgetProperties")]
	public class GadgetModel
	{
		[Key]
		[ForeignKey(nameof(QueryModel))]
		public Guid QueriesId { get; set; }

		public QueryModel? QueryModel { get; set; }
		public byte GadgetType { get; set; }

		/// <summary>
		/// Casts the byte to the enum, and bytes with no matching member pass through unchecked.
		/// </summary>
		[NotMapped]
		public GadgetType DisplayType => (GadgetType) GadgetType;

		public bool IsInteractive { get; set; }
		public bool IsEditable { get; set; }
		public bool IsSortable { get; set; }
	}
}
