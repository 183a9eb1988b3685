using System.Diagnostics;
using System.Resources;

namespace LormeNix.Reporting.CommonCris.Resources
{
	/// <summary>
	/// The strings of the common report items (gallery names, property names, enum names).
	/// </summary>
	public static class CommonCriResourceHelper
	{
		private static readonly ResourceManager _resourceManager =
			new ResourceManager("LormeNix.Reporting.CommonCris.Resources.CommonCriResources", typeof(CommonCriResourceHelper).Assembly);

		/// <summary>
		/// Never returns null or empty: a missing or empty resource is traced and the key is
		/// returned instead.
		/// </summary>
		public static string GetResourceString(string resourceKey)
		{
			string value = _resourceManager.GetString(resourceKey);
			if (string.IsNullOrEmpty(value))
			{
				Trace.WriteLine(string.Format("Missing string resource: {0}", resourceKey));
				value = resourceKey;
			}
			return value;
		}
	}
}
