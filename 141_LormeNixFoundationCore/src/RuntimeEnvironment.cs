/*
 * Computes, once per process, the executing assembly's directory, the LCID of the neutral UI
 * culture, and whether the user is in one of a fixed set of domains or virtual environments. It
 * also resolves INI file locations. All values are gathered in the private constructor, which the
 * static field initializer runs, so a failure there surfaces as a TypeInitializationException on
 * any later use of the type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace LormeNix.Foundation.Core
{
    public sealed class RuntimeEnvironment
    {
        private readonly string _runtimeDirectory;
        private readonly int _neutralLocaleId;
        private readonly bool _isLormeNixUser;

        private static readonly RuntimeEnvironment _instance = new RuntimeEnvironment();
        private RuntimeEnvironment()
        {
            // Initialize all runtime properties in constructor for exception safety.
            const string FILE_URI_SCHEME = "file:///";
            var codeBase = Assembly.GetExecutingAssembly().CodeBase;
            // The path after the scheme is absolute: on Windows it starts at the drive, elsewhere at "/".
            if (codeBase.StartsWith(FILE_URI_SCHEME)) { codeBase = codeBase.Substring(FILE_URI_SCHEME.Length - (Path.DirectorySeparatorChar == '/' ? 1 : 0)); }
            _runtimeDirectory = Path.GetDirectoryName(codeBase);
            _neutralLocaleId = GetNeutralLocaleId();
            _isLormeNixUser = IsLormeNixEnvironment();
        }

        public static RuntimeEnvironment Instance { get { return _instance; } }

        public string RuntimeDirectory { get { return _runtimeDirectory; } }
        public int NeutralLocaleId { get { return _neutralLocaleId; } }
        public bool IsLormeNixUser { get { return _isLormeNixUser; } }

        public string GetFullPathToIni(string fileName)
        {
            var iniPath = Path.Combine(_runtimeDirectory, fileName);
            // The search order is the runtime directory, then, on a terminal server, a
            // Windows-named folder under the user's home, and otherwise the Windows directory.
            // Callers get string.Empty, not null, when no location holds the file.
            if (!File.Exists(iniPath))
            {
                bool found = false;
                if (IsTerminalServer())
                {
                    var homeDrive = Environment.GetEnvironmentVariable("HOMEDRIVE");
                    var homePath = Environment.GetEnvironmentVariable("HOMEPATH");
                    var systemRoot = Environment.GetEnvironmentVariable("SystemRoot");
                    if (!string.IsNullOrEmpty(homeDrive) && !string.IsNullOrEmpty(homePath) && !string.IsNullOrEmpty(systemRoot))
                    {
                        // The last segment of SystemRoot names the folder. For example, HOMEDRIVE
                        // H:, HOMEPATH \Users\ab and SystemRoot C:\Windows give
                        // H:\Users\ab\Windows.
                        iniPath = Path.Combine(homeDrive + homePath, Path.GetFileNameWithoutExtension(systemRoot));
                        found = true;
                    }
                }

                // Default INI search behavior
                if (!found) { iniPath = Environment.ExpandEnvironmentVariables("%WinDir%"); }
                iniPath = Path.Combine(iniPath, fileName);
            }
            if (!File.Exists(iniPath)) { return string.Empty; }
            return iniPath;
        }

        // internal members -------------------
        private bool IsTerminalServer()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Terminal Server"))
                {
                    // A missing key makes key null, so this call throws and the catch returns
                    // false. A DWORD value of 1 also matches, because its ToString is "1".
                    return key.GetValue("TSAppCompat")?.ToString() == "1";
                }
            }
            catch (Exception)
            { } // ignored silently; a missing or unreadable key means no terminal server

            return false;
        }
        private int GetNeutralLocaleId()
        {
            // return the LCID of the culture which matches the OS language
            var culture = CultureInfo.CurrentUICulture;
            // Walks up the parent chain until it reaches a neutral culture; for example, en-US
            // becomes en. The invariant culture is its own parent, which ends the loop.
            while (!culture.IsNeutralCulture && culture.Parent != culture)
            {
                culture = culture.Parent;
            }
            return culture.LCID;
        }
        private bool IsLormeNixEnvironment()
        {
            // In a virtual environment, or when part of the LormeNix domain, it's always a LormeNix user.
            string[] lormeNixDomains = { "ENT.CORPNET.EXAMPLE", "EXT.PARTNERNET.EXAMPLE" };
            var userDomain = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
            // An unset USERDNSDOMAIN is null and matches no entry. The comparison ignores case.
            var isLormeNixUser = lormeNixDomains.Any(domain => string.Equals(userDomain, domain, StringComparison.InvariantCultureIgnoreCase));
            if (!isLormeNixUser)
            {
                isLormeNixUser = string.Equals(Environment.GetEnvironmentVariable("VmDomain"), "LormeNixAzure", StringComparison.InvariantCultureIgnoreCase);
            }

            return isLormeNixUser;
        }
    }
}
