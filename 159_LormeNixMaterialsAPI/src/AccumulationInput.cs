/*
 * Immutable description of one item to accumulate: its material, its length and count (whose
 * product the rules treat as its total length), the calculators used by range-rule formula checks,
 * and the cost category used to look up stock lengths.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Materials.API
{
	public class AccumulationInput
	{
		public AccumulationInput(Guid itemId, Guid materialId, float length, float quantity, IEnumerable<IDynamicPropertyCalculator> calculators, Guid materialCostCategoryId)
		{
			ItemId = itemId;
			MaterialId = materialId;
			Length = length;
			Quantity = quantity;
			Calculators = calculators;
			MaterialCostCategoryId = materialCostCategoryId;
		}

		public Guid ItemId { get; }

		public Guid MaterialId { get; }

		public float Length { get; }

		public float Quantity { get; }

		public IEnumerable<IDynamicPropertyCalculator> Calculators { get; }

		public Guid MaterialCostCategoryId { get; }
	}
}
