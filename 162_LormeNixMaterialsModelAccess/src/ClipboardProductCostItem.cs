/*
 * Serializable snapshot of a product's cost, built either from a SingleCostInfo or from a
 * ProductCostHandle; the handle route can also capture the product's length costs as nested
 * ClipboardLengthCostItem snapshots.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	[Serializable]
	internal class ClipboardProductCostItem : ClipboardCostItem
	{
		private readonly Guid _id;

		public Guid Id
		{
			get { return _id; }
		}

		private readonly List<ClipboardLengthCostItem> _lengthCosts = new List<ClipboardLengthCostItem>();

		public List<ClipboardLengthCostItem> LengthCosts
		{
			get { return _lengthCosts; }
		}

		public ClipboardProductCostItem(SingleCostInfo item)
			: base(item.Cost, item.Price, item.UnitBase.Type, item.IsStocked, item.IsUsedForCosting, item.CostingMethod)
		{
			_id = item.Id;
		}

		public ClipboardProductCostItem(ProductCostHandle productCost)
			: base(productCost.Cost, productCost.Price, productCost.UnitBaseType, productCost.IsStocked, productCost.IsUsedForCosting, productCost.CostingMethod)
		{
			_id = productCost.MaterialID;

			// Length costs are copied only for the StockLength costing method. For any other
			// method, and always in the SingleCostInfo constructor, LengthCosts stays an empty
			// list rather than null.
			if (productCost.CostingMethod == CostingMethod.StockLength)
			{
				foreach (LengthCostHandle lengthCost in productCost.LengthCostCollection)
				{
					this._lengthCosts.Add(new ClipboardLengthCostItem(lengthCost));
				}
			}
		}
	}
}
