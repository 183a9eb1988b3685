/*
 * Orders connector designs by their BackerBlocks value. NA makes every pair equal, Yes reverses
 * the ascending order so greater values come first, and any other order keeps ascending.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using System.Collections.Generic;

	public class BackerBlockComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public BackerBlockComparer(HangerDesignSortOrder sortOrder)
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

			if(SortOrder != HangerDesignSortOrder.NA)
			{
				result = x.BackerBlocks.CompareTo(y.BackerBlocks);

				if(SortOrder == HangerDesignSortOrder.Yes)
				{
					result = -result;
				}
			}

			return result;
		}
	}
}
