/*
 * Lets associated information report whether another instance is like it.
 */
namespace LormeNix.DisplayProperties
{
	public interface IAssociatedInfo
	{
		bool IsLikeInfo(IAssociatedInfo info);
	}
}
