namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers
{
	using System.Collections.Generic;

	/// <summary>
	/// Ranks designs whose supported depth minus hanger height is smallest but not negative, within
	/// Units.ToleranceDistance, ahead of the others.
	/// </summary>
	public class MatchSupportedMemberDepthComparer : IComparer<ConnectorDesign>
	{
		private readonly HangerDesignSortOrder _sortOrder;

		public MatchSupportedMemberDepthComparer(HangerDesignSortOrder sortOrder)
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
				// Compare the supported depths.
				float xDepth = x.SupportedMemberDepth - x.HangerHeight;
				float yDepth = y.SupportedMemberDepth - y.HangerHeight;

				// Exact float inequality lets nearly equal gaps fall through to the tolerance
				// test. Swapping x and y does not always flip the result, so sorts may be
				// unstable.
				if(xDepth != yDepth) // They do not match.
				{
					// Check to see if xDepth is less than y depth.
					if(xDepth.IsLessThanOrEqual(yDepth, Units.ToleranceDistance) && xDepth.IsGreaterThanOrEqual(0f, Units.ToleranceDistance))
					{
						// Set the result to -1 so that x sorts before y.
						result = -1;
					}
					else
					{
						// Set the result to 1 so that x sorts after y.
						result = 1;
					}
				}
			}

			return result;
		}
	}
}
