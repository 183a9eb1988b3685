namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using System.Collections.Generic;

	/// <summary>
	/// Yes is the inverted order here, so designs with filler come
	/// first only when Yes is chosen.
	/// </summary>
	public class FillerComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public FillerComparer(HangerDesignSortOrder sortOrder)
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
				result = x.Filler.CompareTo(y.Filler);

				if(SortOrder == HangerDesignSortOrder.Yes)
				{
					result = -result;
				}
			}

			return result;
		}
	}	
}
