/*
 * Collects facts about the running process once, when the class is first used, and exposes them as
 * read-only static values. The static constructor sets placeholder defaults first.
 * LookupCurrentProcessInfo then overwrites each default only when the process query returns a
 * non-empty value, so callers never get null. The role flags come from the process base name, and
 * GetApplicationInformation joins the cached values with live environment queries into one
 * comma-separated line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace LormeNix.Management.Diagnostics
{
    public static class AppEnvironment
    {
        private const string UNKNOWN = "_unknown_";

        private const string UNKNOWN_VERSION = "0.0.0.0";
        private static string _currentProcessBaseName;
        private static string _currentProcessFilePath;
        private static string _currentProcessVersion;
        private static bool _isManagement;
        private static bool _isMessengerService;
        private static bool _isWorkingDirectorySystem32;

        /// <summary>
        /// Defaults are assigned before the lookup so that any value the lookup cannot obtain keeps
        /// its placeholder.
        /// </summary>
        static AppEnvironment()
        {
            _currentProcessBaseName = UNKNOWN;
            _currentProcessFilePath = UNKNOWN;
            _currentProcessVersion = UNKNOWN_VERSION;
            _isManagement = false;
            _isMessengerService = false;
            _isWorkingDirectorySystem32 = false;
            LookupCurrentProcessInfo();
        }

        // Public properties
        public static string CurrentProcessFilePath => _currentProcessFilePath;

        public static string CurrentProcessVersion => _currentProcessVersion;

        public static string CurrentProcessBaseName => _currentProcessBaseName;

        public static bool IsManagement => _isManagement;

        public static bool IsMessengerService => _isMessengerService;

        public static bool IsWorkingDirectorySystem32 => _isWorkingDirectorySystem32;

        // Public methods
        public static string GetApplicationInformation()
        {
            // The cached process values are appended outside the try, so they appear even if a
            // later environment query throws.
            StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("Version=" + CurrentProcessVersion + ",");
            sb.Append("FilePath=" + CurrentProcessFilePath + ",");
            sb.Append(string.Format("{0}={1},", nameof(IsManagement), IsManagement));
            sb.Append(string.Format("{0}={1},", nameof(IsMessengerService), IsMessengerService));
            sb.Append(string.Format("{0}={1},", nameof(IsWorkingDirectorySystem32), IsWorkingDirectorySystem32));
            // An exception here drops the remaining pairs but keeps those already appended.
            try
            {
                sb.Append("WorkingDirectory=" + System.Environment.CurrentDirectory + ",");
                sb.Append("MachineName=" + System.Environment.MachineName + ",");
                sb.Append(string.Format("{0}={1},", nameof(System.Environment.OSVersion), System.Environment.OSVersion));
                sb.Append(string.Format("{0}={1},", nameof(System.Environment.ProcessorCount), System.Environment.ProcessorCount));
                // Reports the bitness of the operating system, not of the current process, so a
                // 32-bit process on a 64-bit OS still shows "AMD64".
                var arc = (System.Environment.Is64BitOperatingSystem) ? "AMD64" : "x86";
                sb.Append("ProcessorArchitecture=" + arc);
            }
            catch { }

            return sb.ToString();
        }

        // Private methods
        private static void LookupCurrentProcessInfo()
        {
            // Lookup the current running process
            Process process = System.Diagnostics.Process.GetCurrentProcess();

            // Lookup path
            var path = process?.MainModule?.FileName;
            // Null-conditional access and the empty check leave the placeholder in place when the
            // module or its file name is unavailable.
            if (!string.IsNullOrEmpty(path))
            {
                _currentProcessFilePath = path;
            }

            // Lookup version
            var version = process?.MainModule?.FileVersionInfo.FileVersion;
            if (!string.IsNullOrEmpty(version))
            {
                _currentProcessVersion = version;
            }

            // This does not have the ".exe" extension
            var name = process?.ProcessName;
            if (!string.IsNullOrEmpty(name))
            {
                _currentProcessBaseName = name;
            }

            // Both flags are case-insensitive prefix tests on a base name without ".exe"; with the
            // placeholder name both stay false.
            _isManagement = _currentProcessBaseName.ToLowerInvariant().StartsWith("management");
            _isMessengerService = _currentProcessBaseName.ToLowerInvariant().StartsWith("lormenix.integration.messengerservice");
            // Reflects the current directory at the moment the class is initialised; a later
            // directory change does not update it.
            _isWorkingDirectorySystem32 = LookupWorkingDirectoryIsSystem32();
        }

        /// <summary>
        /// Compares, ignoring case, so "C:\WINDOWS\System32" matches "C:\Windows\system32"; a
        /// trailing separator on one side makes them differ, and any exception yields false.
        /// </summary>
        private static bool LookupWorkingDirectoryIsSystem32()
        {
            try
            {
                var windowsPath = GetEnvironmentVariable("windir", string.Empty);
                var system32 = Path.Combine(windowsPath, "system32");
                return string.Equals(Directory.GetCurrentDirectory(), system32, StringComparison.InvariantCultureIgnoreCase);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// An empty but set variable is returned as is; defaultValue is used only when the variable
        /// is unset or reading it throws.
        /// </summary>
        private static string GetEnvironmentVariable(string name, string defaultValue)
        {
            try
            {
                var path = System.Environment.GetEnvironmentVariable(name);
                if (path != null)
                {
                    return path;
                }
            }
            catch { }

            return defaultValue;
        }
    }
}
