using System;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A category as a material is shown under it: one of the catalogue (its model), or one typed in
	/// by the user (DisplayManualEntryCategory), which has no model.
	/// </summary>
	public class DisplayCategory
	{
		private readonly ICategoryModel _category;

		public ICategoryModel Category { get { return _category; } }

		public Guid Id { get { return _category?.Id ?? Guid.Empty; } }

		public virtual string Name { get { return _category?.Name; } }

		public virtual bool IsManualEntry { get { return false; } }

		protected DisplayCategory()
		{
		}

		private DisplayCategory(ICategoryModel category)
		{
			_category = category ?? throw new ArgumentNullException("category");
		}

		public static DisplayCategory Create(string name)
		{
			return new DisplayManualEntryCategory(name);
		}

		public static DisplayCategory Create(ICategoryModel category)
		{
			return new DisplayCategory(category);
		}
	}
}
