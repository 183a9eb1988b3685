using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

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

        /// <summary>
        /// The first running process started from the given program file; false when none runs.
        /// </summary>
        public static bool TryGetFirstProcessByExeFile(string exePath, out Process process)
        {
            process = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath))
                .FirstOrDefault(candidate => IsStartedFrom(candidate, exePath));
            return process != null;
        }

        private static bool IsStartedFrom(Process process, string exePath)
        {
            try
            {
                return string.Equals(Path.GetFullPath(process.MainModule.FileName), Path.GetFullPath(exePath), StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception || ex is NotSupportedException)
            {
                // The process has ended or its modules cannot be read.
                return false;
            }
        }
    }
}
