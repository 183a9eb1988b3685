/*
 * Carries a settable flag that marks whether the implementer was loaded shallowly.
 */
namespace LormeNix.Infrastructure.Entity
{
	public interface IShallowLoadable
	{
		bool ShallowLoaded { get; set; }
	}
}
