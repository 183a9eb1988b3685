/*
 * Orders connector designs by whether either flange is inverted, using bool ordering where false
 * precedes true.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using LormeNix.Utilities;
	using Daldaren.Shared.DisplayProperties;
	using System.Collections.Generic;

	public class FlangeTypeComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public FlangeTypeComparer(HangerDesignSortOrder sortOrder)
		{
			_sortOrder = sortOrder;
		}

		private HangerDesignSortOrder SortOrder
		{
			get { return _sortOrder; }
		}

		public int Compare(ConnectorDesign x, ConnectorDesign y)
		{
			bool xInverted = x.LeftFlangeIsInverted || x.RightFlangeIsInverted;
			bool yInverted = y.LeftFlangeIsInverted || y.RightFlangeIsInverted;

			// Only Inverted negates the result; NA gets no special case. Example: x inverted and y
			// not gives CompareTo 1, which becomes -1 under Inverted, so x sorts first.
			int result = (SortOrder == HangerDesignSortOrder.Inverted ? -1 : 1) * xInverted.CompareTo(yInverted);

			return result;
		}
	}
}
