/*
 * Holds the outcome of accumulating one material: the ids of the items that fed it and a list of
 * entries, each giving a length, a stock length and a quantity.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Materials.API
{
	public class AccumulationResult
	{
		public AccumulationResult(Guid materialId, List<Guid> accumulatedItems)
		{
			MaterialId = materialId;
			AccumulatedItems = accumulatedItems;
		}

		/// <summary>
		/// Starts the list with a single entry, while the shorter constructor leaves it empty for
		/// callers that fill it later.
		/// </summary>
		public AccumulationResult(Guid materialId, double length, double stockLength, int quantity, List<Guid> accumulatedItems) : this(materialId, accumulatedItems)
		{
			LengthsAndQuantities.Add(new LengthsAndQuantity{ Length = length, StockLength = stockLength, Quantity = quantity});
		}

		public Guid MaterialId { get; }

		public List<Guid> AccumulatedItems { get; }
		public List<LengthsAndQuantity> LengthsAndQuantities { get; set; } = new List<LengthsAndQuantity>();
	}
}
