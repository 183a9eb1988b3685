/*
 * Serializable clipboard snapshot of a product cost that also remembers the id of the parent
 * material it was copied under.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
	[Serializable]
	internal sealed class ClipboardAggregateProductCostItem : ClipboardProductCostItem
	{
		private readonly Guid _parentMaterialId;

		public Guid ParentMaterialId
		{
			get { return _parentMaterialId; }
		}

		public ClipboardAggregateProductCostItem(ProductCostHandle productCost, Guid parentMaterialId)
			: base(productCost)
		{
			_parentMaterialId = parentMaterialId;
		}
	}
}
