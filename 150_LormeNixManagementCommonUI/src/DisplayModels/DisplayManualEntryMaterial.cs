/*
 * A material built from a name and an optional category. It reports itself as a manual entry item
 * and reads its category id and stock-length flag from the category.
 */
using System;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public class DisplayManualEntryMaterial : DisplayMaterial
	{
		private readonly string _name;
		private readonly DisplayCategory _category;

		public override string Name { get { return _name; } }

		public override bool IsManualEntryItem
		{
			get { return true; }
		}
		public override Guid? MaterialCategoriesId
		{
			get
			{
				// The id is given only when the category wraps a MaterialCategoryModel. A null
				// category or any other kind yields null.
				if (_category == null || !(_category.Category is MaterialCategoryModel)) return null;
				return _category.Id;
			}
		}
		public override bool HasStockLength
		{
			get
			{
				// True only when the category is a MaterialCategoryModel whose IsStockLength is
				// set.
				return _category != null && (_category.Category is MaterialCategoryModel) && ((MaterialCategoryModel)_category.Category).IsStockLength;
			}
		}

		public DisplayManualEntryMaterial(string materialName, DisplayCategory category)
		{
			_name = materialName;
			_category = category;
		}
	}
}
