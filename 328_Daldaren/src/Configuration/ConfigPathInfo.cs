using System;

namespace Daldaren.Configuration
{
    /// <summary>
    /// The program's folders: ProgramPath is the folder the suite runs from, where its plug-ins
    /// find their default preference files (parts 101, 171) and the program its help;
    /// DefaultLormenixJobsPath is the current configuration's jobs folder, where the output
    /// plug-ins (parts 171, 103, 058) write when a scheme names no destination.
    /// </summary>
    public static partial class ConfigPathInfo
    {
        public static string ProgramPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string DefaultLormenixJobsPath
        {
            get { return LormeNix.Configuration.ConfigLibrary.GetCurrentConfigurationData(LormeNix.Configuration.Keys.JobPath); }
        }
    }
}
