using System;

namespace LormeNix.Foundation.Utilities
{
	public static partial class DeveloperUtils
	{
		/// <summary>
		/// Gets whether a CLR profiler is attached to this process: the runtime loads one when the
		/// COR_ENABLE_PROFILING environment variable is 1.
		/// </summary>
		public static bool IsProfiling
		{
			get { return Environment.GetEnvironmentVariable("COR_ENABLE_PROFILING") == "1"; }
		}
	}
}
