/*
 * Process-wide settings read by the help UI: the service URL, the programs folder holding help
 * files, the region type and the version. Each string setter trims its value and turns null into
 * empty, so readers never get null.
 */
using System;

namespace LormeNix.Foundation.OnlineHelpClient.UI
{
    public static class OnlineHelpConfiguration
    {
        private static string _updateURL = string.Empty;
        private static string _programsPath = string.Empty;
        private static byte _regionType = 0;
        private static string _version = string.Empty;
        
        public static string UpdateURL
        {
            get { return _updateURL; }
            set { _updateURL = value?.Trim() ?? string.Empty; }
        }
        
        public static string ProgramsPath
        {
            get { return _programsPath; }
            set { _programsPath = value?.Trim() ?? string.Empty; }
        }

        public static byte RegionType
        {
            get { return _regionType; }
            set { _regionType = value; }
        }

        public static string Version
        {
            get { return _version; }
            set { _version = value?.Trim() ?? string.Empty; }
        }
    }
}
