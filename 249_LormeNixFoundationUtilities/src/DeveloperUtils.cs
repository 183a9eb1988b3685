namespace LormeNix.Foundation.Utilities
{
	/// <summary>Facts about the build that developers' checks depend on.</summary>
	public static partial class DeveloperUtils
	{
		/// <summary>Gets whether this is a debug build of the suite (built with the DEBUG symbol).</summary>
		public static bool IsDebugBuild
		{
			get
			{
#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}
	}
}
