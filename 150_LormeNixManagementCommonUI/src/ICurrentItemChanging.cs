/*
 * Declares a callback that takes old and new handles and returns an integer.
 */
namespace LormeNix.Management.Common.UI
{
	public interface ICurrentItemChanging
	{
		int OnCurrentItemChanging(int oldHandle, int newHandle);
	}
}
