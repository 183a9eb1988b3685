using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Enumeration to determine where to trim the value
    /// </summary>
    [Flags]
    internal enum TrimHint
    {
        /// <summary>
        /// No trimming
        /// </summary>
        None = 0,

        /// <summary>
        /// Trim at the start 
        /// </summary>
        Start = 1,

        /// <summary>
        /// Trim in the middle
        /// </summary>
        Middle = 2,

        /// <summary>
        /// Trim at the end
        /// </summary>
        End = 4
    }
}
