/*
 * Orders connector designs by whether they are top-mount, with false before true in bool ordering.
 * The Top order negates that so top-mount designs lead; any other order, NA included, puts them
 * after the rest.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using Daldaren.Shared.DisplayProperties;
	using System.Collections.Generic;

	public class MountTypeComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public MountTypeComparer(HangerDesignSortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		private HangerDesignSortOrder SortOrder
		{
			get { return _sortOrder; }
		}

		public int Compare(ConnectorDesign x, ConnectorDesign y)
		{
			bool xTop = x.ConnectorType == ConnectorType.TopMount;
			bool yTop = y.ConnectorType == ConnectorType.TopMount;

			int result = (SortOrder == HangerDesignSortOrder.Top ? -1 : 1) * xTop.CompareTo(yTop);

			return result;
		}
	}
}
