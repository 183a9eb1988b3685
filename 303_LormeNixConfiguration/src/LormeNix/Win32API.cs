namespace LormeNix
{
    /// <summary>
    /// The profile-file write the configuration API calls by this name.
    /// </summary>
    internal static class Win32API
    {
        /// <summary>
        /// Writes key=value under [section] of the given INI file; true on success.
        /// </summary>
        internal static bool WriteStringToINI(string section, string key, string value, string iniFilePath)
        {
            return IniFile.IniWriteValue(section, key, value, iniFilePath) > 0;
        }
    }
}
