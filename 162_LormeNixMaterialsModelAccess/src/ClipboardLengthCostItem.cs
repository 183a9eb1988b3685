/*
 * Serializable snapshot of a single length cost, adding the stock length and its usage to the
 * shared cost values.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	[Serializable]
	internal sealed class ClipboardLengthCostItem : ClipboardCostItem
	{
		private readonly float _stockLength;
		private readonly StockLengthUsageTypes _usage;

		public float StockLength
		{
			get { return _stockLength; }
		}

		public StockLengthUsageTypes Usage
		{
			get { return _usage; }
		}

		/// <summary>
		/// The shared values are copied from the handle, but the costing method is always set to
		/// StockLength rather than read from the handle.
		/// </summary>
		public ClipboardLengthCostItem(LengthCostHandle lengthCost)
			: base(lengthCost.Cost, lengthCost.Price, lengthCost.UnitBaseType, lengthCost.IsStocked, lengthCost.IsUsedForCosting, CostingMethod.StockLength)
		{
			_stockLength = lengthCost.StockLength;
			_usage = lengthCost.Usage;
		}
	}
}
