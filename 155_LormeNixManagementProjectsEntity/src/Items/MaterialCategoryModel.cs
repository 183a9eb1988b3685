/*
 * Holds a material category's Guid and name, plus the materials that point back to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
	/// <summary>
	/// Provides Category definition info for materials.
	/// </summary>
	[Table("MaterialMgmt.MaterialCategories")]
	public sealed class MaterialCategoryModel
	{
		[Column("MaterialCategoriesId")]
		public Guid Id { get; private set; }

		[Column("MaterialCategoryName")]
		public string MaterialCategoryName { get; internal set; }

		/// <summary>
		/// Starts as an empty list, so it is non-null even before Entity Framework fills it.
		/// </summary>
		[InverseProperty("MaterialCategory")]
		internal ICollection<MaterialModel> Materials { get; } = new List<MaterialModel>();
	}
}
