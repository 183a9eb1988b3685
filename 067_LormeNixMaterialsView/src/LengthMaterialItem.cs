/*
 * Pairs one material's display with its product cost so length-based cost state can be read and
 * edited through one object. Create asks the selected category for a display, then stores a new
 * item in that display's Tag, so the item and its display point at each other.
 * IsCycleToNextMaterial reads and writes a flag on the over-length cost entry, adding that entry
 * only when the flag is first set to true. HasCost and HasZeroCost summarize the cost values in
 * the length cost collection.
 */
using LormeNix.Materials.ModelAccess;
using System.Linq;

namespace LormeNix.Materials.View
{
	public class LengthMaterialItem : HandleBase, IMaterialContainer
	{
		#region Private Fields
		private readonly MaterialDisplayHandle _display;
		private readonly ProductCostHandle _productCost;
		#endregion

		#region Public Properties

		public MaterialDisplayHandle Display { get { return _display; } }

		public MaterialHandle Material { get { return _display.Material; } }

		public ProductCostHandle ProductCost { get { return _productCost; } }

		public bool IsCycleToNextMaterial
		{
			get
			{
				var costHandle = _productCost.FindOverLengthCost();

				return (costHandle != null) && costHandle.IsCycleToNextMaterial;
			}
			set
			{
				// Returning early when the value is unchanged means setting false while no
				// over-length entry exists adds nothing and raises no change notification.
				if (value == this.IsCycleToNextMaterial) return;

				var costHandle = _productCost.FindOverLengthCost();
				if (costHandle == null)
				{
					// The new over-length entry uses regular stock usage and the product cost's
					// own unit base type.
					costHandle = new LengthCostHandle(LengthCostHandle.OverLengthFlag, LormeNix.Materials.Common.StockLengthUsageTypes.Regular, _productCost.UnitBaseType, true);
					_productCost.LengthCostCollection.AddCost(costHandle);
				}

				costHandle.IsCycleToNextMaterial = value;

				OnPropertyChanged("IsCycleToNextMaterial");
			}
		}

		public bool HasCost
		{
			get
			{
				return _productCost.LengthCostCollection.Any(item => item.Cost != 0f);
			}
		}

		/// <summary>
		/// HasCost and HasZeroCost can both be true: costs {0, 5} give true for each.
		/// </summary>
		public bool HasZeroCost
		{
			get
			{
				if (_productCost.LengthCostCollection.Any())
				{
					return _productCost.LengthCostCollection.Any(item => item.Cost == 0f);
				}
				// An empty collection counts as zero cost.
				return true;
			}
		}

		#endregion

		#region ctor
		private LengthMaterialItem(MaterialDisplayHandle display, ProductCostHandle productCost)
		{
			_display = display;
			_productCost = productCost;
		}

		/// <summary>
		/// Creates a material display whose tag is a new LengthMaterialItem
		/// </summary>
		/// <param name="data"></param>
		/// <param name="selectedMaterialCategory"></param>
		/// <param name="material"></param>
		/// <param name="productCost"></param>
		/// <returns></returns>
		public static MaterialDisplayHandle Create(DataHandle data, MaterialCategoryHandle selectedMaterialCategory,
			MaterialHandle material, ProductCostHandle productCost)
		{
			var item = selectedMaterialCategory.CreateMaterialDisplay(material, data, false);

			// Storing the item in Tag lets code holding only the display reach this item and its
			// product cost.
			item.Tag = new LengthMaterialItem(item, productCost);

			return item;
		}
		#endregion
	}
}
