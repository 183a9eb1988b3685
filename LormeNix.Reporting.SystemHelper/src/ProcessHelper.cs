using System;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Facts about the machine the process runs on.
    /// </summary>
    public static class ProcessHelper
    {
        /// <summary>The major version number the operating system reports (6 for Vista to 8.1, 10 for 10).</summary>
        public static int GuessWindowsMajorVersion()
        {
            return Environment.OSVersion.Version.Major;
        }
    }
}
