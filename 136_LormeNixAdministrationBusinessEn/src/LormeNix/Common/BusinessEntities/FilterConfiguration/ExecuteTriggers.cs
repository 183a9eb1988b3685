using System;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Describes when a filter should execute
    /// </summary>
	[Flags]
    public enum ExecuteTriggers
    {
		/// <summary>
        /// Never execute the filter
        /// </summary>
        ExecuteOnNone = 0,

        /// <summary>
        /// Execute filter when it is set
        /// </summary>
		ExecuteOnSet = 1,

        /// <summary>
        /// Execute filter when it changes
        /// </summary>
		ExecuteOnChange = 2
    }
}
