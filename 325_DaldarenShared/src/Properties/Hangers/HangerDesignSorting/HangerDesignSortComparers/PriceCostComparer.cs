/*
 * Orders connector designs by CostPrice, lowest first, and flips the sign for the Descending
 * order. Every other order, NA included, keeps ascending.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using System.Collections.Generic;

	public class PriceCostComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public PriceCostComparer(HangerDesignSortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		private HangerDesignSortOrder SortOrder
		{
			get { return _sortOrder; }
		}

		public int Compare(ConnectorDesign x, ConnectorDesign y)
		{
			int result = x.CostPrice.CompareTo(y.CostPrice);

			if(SortOrder == HangerDesignSortOrder.Descending)
			{
				result = -result;
			}

			return result;
		}
	}
}
