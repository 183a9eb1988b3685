using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A material of the catalogue, with the facility part code it was picked by where there is
	/// one. It has a product where the catalogue holds its material; it is a stock length material
	/// where its material category is.
	/// </summary>
	public class DisplayInventoryMaterial : DisplayMaterial
	{
		private readonly IMaterialModel _material;
		private readonly string _partCode;

		public DisplayInventoryMaterial(IMaterialModel material)
			: this(material, string.Empty)
		{
		}

		public DisplayInventoryMaterial(IMaterialModel material, string partCode)
		{
			_material = material ?? throw new ArgumentNullException(nameof(material));
			_partCode = partCode ?? string.Empty;
		}

		public override string Name { get { return _material.Name; } }
		public override string PartCode { get { return _partCode; } }
		public override Guid Id { get { return _material.Id; } }
		public override IMaterialProduct Material { get { return _material.Entity; } }
		public override bool HasProduct { get { return _material.Entity != null; } }
		public override IMaterialModel MaterialModel { get { return _material; } }
		public override MaterialKey Key { get { return _material.MaterialKey; } }
		public override Guid? MaterialCategoriesId { get { return _material.MaterialCategoryId; } }
		public override bool IsComposite { get { return _material.IsComposite; } }

		public override bool HasStockLength
		{
			get
			{
				var category = DataModel.Instance.MaterialCategoryCache[_material.MaterialCategoryId];
				return category != null && category.IsStockLength;
			}
		}
	}
}
