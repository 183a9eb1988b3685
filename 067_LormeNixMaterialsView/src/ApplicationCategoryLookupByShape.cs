/*
 * Caches, per ShapeItem, the application category ids of its predefined material category and
 * checks a given id against them. Entries are added on first query and never refreshed.
 */
using System;
using System.Collections.Generic;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
	public static class ApplicationCategoryLookupByShape
	{
		#region Fields 
		static Dictionary<ShapeItem, HashSet<Guid>> _lookup;
		#endregion Fields

		#region Constructors
		static ApplicationCategoryLookupByShape()
		{
			_lookup = new Dictionary<ShapeItem, HashSet<Guid>>();
		}
		#endregion Constructors

		#region Methods
		public static bool IsApplicable(ShapeItem shapeItem, Guid appCatId)
		{
			HashSet<Guid> ids;
			if (!_lookup.TryGetValue(shapeItem, out ids))
			{
				var mat = MMSController.DataHandle.MaterialCategoryCollection.Find(shapeItem.PredefinedMaterialCategoryId)
					as UserDefinedMaterialCategoryHandle;
				// A missing category, or one that is not user-defined, caches an empty set, so
				// that shape always answers false.
				if (mat != null)
				{
					ids = new HashSet<Guid>(mat.ApplicationMaterialCategoryIDs);
				}
				else
				{
					ids = new HashSet<Guid>();
				}
				_lookup.Add(shapeItem, ids);
			}
			return ids.Contains(appCatId);
		}
		#endregion Methods
	}
}
