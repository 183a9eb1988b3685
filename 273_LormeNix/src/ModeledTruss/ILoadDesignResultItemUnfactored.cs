/*
 * Extends a load result row with unfactored forms of its two value strings.
 */
using LormeNix.Geometry;
using LormeNix.Loading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UIControl;

namespace LormeNix.ModeledTruss
{
	public interface ILoadDesignResultItemUnfactored : ILoadDesignResultItem
	{
		string Value1Unfactored { get; }
		string Value2Unfactored { get; }
	}
}
