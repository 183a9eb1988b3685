/*
 * Maps a saved query with its owner, content, visibility and type bytes, plus an optional gadget
 * and its calculated values. The byte columns FilterType and PortalType get enum views through the
 * unmapped QueryType and PortalTypeEnum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Projects.EntityFramework.Models.Query
{
	[Table("BusinessMgmt.NewQueries")]
	public class QueryModel
	{
		[Key]
		public Guid QueriesId { get; set; }

		public Guid UsersId { get; set; }

		public Guid BusinessObjectMetaDataId { get; set; }

		public string? QueryContent { get; set; }

		public bool IsPublic { get; set; }

		public byte FilterType { get; set; }

		public GadgetModel? GadgetModel { get; set; }

		/// <summary>
		/// Starts as an empty set, so a new query never exposes a null collection.
		/// </summary>
		public ICollection<CalculatedValueModel> CalculatedValues { get; set; } = new HashSet<CalculatedValueModel>();

		public string? QueryName { get; set; }

		public byte PortalType { get; set; }

		[NotMapped]
		public FilterType QueryType => (FilterType)FilterType;

		[NotMapped]

		public PortalType PortalTypeEnum => (PortalType) PortalType;
	}
}
