/*
 * Base for material entries with neutral defaults: an empty part code and id, None usage, no
 * product or model, an empty key, no category, not a manual entry, no stock length and not
 * composite. Subclasses override only what they know. The Create overloads pick the inventory
 * wrapper for a material model, with or without a part code, or the manual-entry wrapper for a
 * typed name and category.
 */
using System;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public abstract class DisplayMaterial
	{
		public abstract string Name { get; }
		public virtual string PartCode { get { return string.Empty; } }
		public virtual Guid Id { get { return Guid.Empty; } }
		public virtual StockLengthUsageTypes Usage { get { return StockLengthUsageTypes.None; } }

		public virtual IMaterialProduct Material { get { return null; } }
		public virtual bool HasProduct { get { return false; } }
		public virtual IMaterialModel MaterialModel { get { return null; } }
		public virtual MaterialKey Key { get { return MaterialKey.Empty; } }

		public virtual bool IsManualEntryItem { get{ return false; } }
		public virtual Guid? MaterialCategoriesId { get { return null; } }
		public virtual bool HasStockLength { get { return false; } }
		public virtual bool IsComposite { get { return false; } }

		public override string ToString()
		{
			// A manual entry named "Steel" prints as "DisplayManualEntryMaterial - Steel".
			return string.Format("{0} - {1}", GetType().Name, Name);
		}

		public static DisplayMaterial Create(IMaterialModel material)
		{
			return new DisplayInventoryMaterial(material);
		}
		public static DisplayMaterial Create(string materialName, DisplayCategory category)
		{
			return new DisplayManualEntryMaterial(materialName, category);
		}
		public static DisplayMaterial Create(IMaterialModel material, string partCode)
		{
			return new DisplayInventoryMaterial(material, partCode);
		}
	}
}
