/*
 * Orders connector designs by their WebStiffeners value in the same way as the backer block
 * comparer. NA treats every pair as equal, Yes puts greater values first, and any other order
 * sorts ascending.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using System.Collections.Generic;

	public class WebStiffenerComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public WebStiffenerComparer(HangerDesignSortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		private HangerDesignSortOrder SortOrder
		{
			get { return _sortOrder; }
		}

		public int Compare(ConnectorDesign x, ConnectorDesign y)
		{
			int result = 0;

			if (SortOrder != HangerDesignSortOrder.NA)
			{
				result = x.WebStiffeners.CompareTo(y.WebStiffeners);

				// Check to see if we need to invert.
				if (SortOrder == HangerDesignSortOrder.Yes)
				{
					result = -result;
				}
			}

			return result;
		}
	}
}
