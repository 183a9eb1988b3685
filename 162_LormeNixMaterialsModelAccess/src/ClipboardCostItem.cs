/*
 * Immutable, serializable snapshot of the cost values that every clipboard cost item shares: cost,
 * price, unit base type, the stocking and costing flags, and the costing method. The constructor
 * fixes each value, and the getters only read them, so an item cannot change after it is captured.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	[Serializable]
	internal class ClipboardCostItem
	{
		private readonly float _cost;
		private readonly float _price;
		private readonly CostingUnitBaseType _unitBaseType;
		private readonly bool _isStocked;
		private readonly bool _isUsedForCosting;
		private readonly CostingMethod _costingMethod;

		public float Cost
		{
			get { return _cost; }
		}

		public float Price
		{
			get { return _price; }
		}

		public CostingUnitBaseType UnitBaseType
		{
			get { return _unitBaseType; }
		}

		public bool IsStocked
		{
			get { return _isStocked; }
		}

		public bool IsUsedForCosting
		{
			get { return _isUsedForCosting; }
		}

		public CostingMethod CostingMethod
		{
			get { return _costingMethod; }
		}

		public ClipboardCostItem(float cost, float price, CostingUnitBaseType unitBaseType, bool isStocked, bool isUsedForCosting, CostingMethod costingMethod)
		{
			_cost = cost;
			_price = price;
			_unitBaseType = unitBaseType;
			_isStocked = isStocked;
			_isUsedForCosting = isUsedForCosting;
			_costingMethod = costingMethod;
		}
	}
}
