using System.Windows;
using LormeNix.Foundation.Utilities.UI;

namespace LormeNix.Foundation.Utilities.Extensions
{
	/// <summary>
	/// Extension forms of the UI helpers.
	/// </summary>
	public static class ObjectExtensions
	{
		public static bool IsControlVisible(this DependencyObject dpo)
		{
			return UIHelper.IsControlVisible(dpo);
		}

		public static bool IsDisconnectedSource(this object dataContext)
		{
			return UIHelper.IsDisconnectedSource(dataContext);
		}
	}
}
