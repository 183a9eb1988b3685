/*
 * Pairs a material cost with a quantity and exposes the cost's material directly. The constructor
 * rejects a null cost, so Material always has a cost to read from.
 */
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;

using System;

namespace LormeNix.Materials.API
{
	public class AggregateCostInfo
	{
		private readonly int _quantity;
		private readonly MaterialCost _materialCost;

		public int Quantity => _quantity;
		public IMaterialModel Material => _materialCost.Material;
		public MaterialCost MaterialCost => _materialCost;
		
		public AggregateCostInfo(MaterialCost matCost, int quantity)
		{
			if (matCost == null) throw new ArgumentNullException("matCost");
			_quantity = quantity;
			_materialCost = matCost;
		}
	}
}
