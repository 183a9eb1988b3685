using System.Diagnostics;

namespace LormeNix.Foundation.Utilities
{
	public static partial class DeveloperUtils
	{
		/// <summary>
		/// Reports a broken assumption to developers: in a debug build the assertion fails with the
		/// message and its detail; a release build goes on.
		/// </summary>
		public static void Fail(string message, string detailMessage)
		{
			Debug.Fail(message, detailMessage);
		}
	}
}
