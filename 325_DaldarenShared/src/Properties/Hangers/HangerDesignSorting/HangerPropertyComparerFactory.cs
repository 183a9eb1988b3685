/*
 * Turns one criteria and sort-order pair into the matching design comparer, building a new
 * instance on each call.
 */
namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
	using Daldaren.Shared.Properties.Hangers.HangerDesignSorting.HangerDesignSortComparers;
	using System.Collections.Generic;

	internal class HangerPropertyComparerFactory
	{
		/// <summary>
		/// Each comparer copies SelectedSortOrder into a readonly field when built, so a later
		/// change to the pair takes effect only after a new call.
		/// </summary>
		public IComparer<ConnectorDesign> DetermineSortComparer(HangerDesignCriteriaSubCategoryPair pair)
		{
			switch(pair.SortCriteria)
			{
				case HangerDesignListSortCriteria.Filler:
					return new FillerComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.BackerBlocks:
					return new BackerBlockComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.FlangeType:
					return new FlangeTypeComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.MatchSupportedMemberDepth:
					return new MatchSupportedMemberDepthComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.MountType:
					return new MountTypeComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.PriceCost:
					return new PriceCostComparer(pair.SelectedSortOrder);

				case HangerDesignListSortCriteria.WebStiffener:
					return new WebStiffenerComparer(pair.SelectedSortOrder);
			}

			// Any criteria value without a case yields null, so callers must check the result
			// before sorting with it.
			return null;
		}
	}
}
