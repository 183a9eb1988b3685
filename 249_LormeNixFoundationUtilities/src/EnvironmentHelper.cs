using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using LormeNix.Foundation.Utilities.Win32;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Provides additional methods for obtain information related to the environment.
    /// </summary>
    public static class EnvironmentHelper
    {
        #region Machine Methods

        /// <summary>
        /// Determines whether the environment that the application is running under is running under a terminal server.
        /// </summary>
        /// <returns>True if the environment is terminal server, otherwise false.</returns>
        public static bool IsTerminalServerEnvironment()
        {
            // A nonzero metric means the process runs in a remote session.
            return Win32API.GetSystemMetrics(SystemMetric.SM_REMOTESESSION) != 0;
        }


        /// <summary>
        /// Obtains the current windows directory.
        /// </summary>
     
        public static string WindowsDirectory
        {
            get
            {
                var path = new StringBuilder(255);
                // The call returns the number of characters written, so the string is cut there. A
                // zero return gives an empty string.
                int length = (int) Win32API.GetWindowsDirectory(path, 255);
                return path.ToString(0, length);
            }
        }


        /// <summary>
        /// Retrieves the value of a specified environment variable.
        /// </summary>
        /// <param name="variable">The requested variable.</param>
        /// <returns>Returns the value of the required variable.</returns>
        public static string GetEnvironmentVariable(string variable)
        {
            // An unset variable and an empty one both come back as an empty string.
            return Environment.GetEnvironmentVariable(variable) ?? string.Empty;
        }

        #endregion


        #region IniFile Methods


        public static string GetPrivateProfileString(string section, string key, string defaultValue, string file)
        {
            // Existence is checked before the arguments, so a missing file is reported first.
            if (!File.Exists(file))
            {
                throw new ArgumentException("File " + file + " does not exist!");
            }


            if (section == null || key == null || defaultValue == null)
            {
                throw new ArgumentException("Section, key and default value cannot be null!");
            }


            // The API truncates longer values to fit this 500-character buffer, leaving room for
            // the terminator.
            var buffer = new StringBuilder(500);
            Win32API.GetPrivateProfileString(section, key, defaultValue, buffer, (uint)buffer.Capacity, file);
            return buffer.ToString();
        }


        public static void WritePrivateProfileString(string section, string key, string value, string file)
        {
            // The API itself would create the file. This check restricts writes to files that
            // already exist.
            if (!File.Exists(file))
            {
                throw new ArgumentException("File " + file + " does not exist!");
            }


            if (section == null || key == null || value == null)
            {
                throw new ArgumentException("Section, key and default value cannot be null!");
            }


            // Write the section info to the ini
            if (!Win32API.WritePrivateProfileString(section, key, value, file))
            {
                // The error code is formatted in hexadecimal.
                throw new SystemException(string.Format("WritePrivateProfileString fails with error {0}", Win32API.GetLastError().ToString("X")));
            }
        }
        #endregion


        /// <summary>
        /// Required to make sure the AddIns sub-directory is added to the AppDomain load path.
        /// </summary>
        /// <remarks>Call this as early as possible to avoid issues with assemblies not being found.</remarks>
        public static void SetupAssemblyLoadPath()
        {
            const string addInsDirectoryName = "AddIns";


            var domain = AppDomain.CurrentDomain;
            // PrivateBinPath is a semicolon-separated list relative to the application base
            // directory.
            var paths = domain.SetupInformation.PrivateBinPath;


            var needsPathAdding = true;
            if (!String.IsNullOrEmpty(paths))
            {
                // Entries are trimmed and compared case-insensitively, so " addins" counts as
                // present and is not appended twice.
                needsPathAdding = !paths.Split(';').Any(path => 
                path.Trim().Equals(addInsDirectoryName, StringComparison.InvariantCultureIgnoreCase));
            }


            if (needsPathAdding)
            {
                // This affects only assemblies not yet resolved, which is why it should run before
                // any add-in is loaded.
                domain.AppendPrivatePath(addInsDirectoryName); 
            }
        }
    }
}
