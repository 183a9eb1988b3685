/*
 * Adds a view to a Prism region and activates it at once, returning the result of Add.
 */
using Prism.Regions;

namespace LormeNix.Management.Common.UI.Helpers
{
	public static class RegionExtensions
	{
		public static IRegionManager AddAndActivateView(this IRegion region, object view)
		{
			var result = region.Add(view);
			region.Activate(view);
			return result;
		}
	}
}
