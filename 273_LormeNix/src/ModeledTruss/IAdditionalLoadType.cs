/*
 * An extra load of one load case component, with a single value or starting and ending values,
 * that can be cloned as is or negated.
 */
using LormeNix.Loading;

namespace LormeNix.ModeledTruss
{
	public interface IAdditionalLoadType
	{
		LoadCaseComponent LoadType { get; }

		float LoadValue { get; }

		float StartingLoadValue { get; }

		float EndingLoadValue { get; }

		IAdditionalLoadType NegateAndClone();

		IAdditionalLoadType Clone();
	}
}
