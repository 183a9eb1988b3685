using System;

namespace Daldaren.Configuration
{
    /// <summary>
    /// The program's folders: ProgramPath is the folder the suite runs from, where its plug-ins
    /// find their default preference files (parts 101, 171) and the program its help.
    /// </summary>
    public static class ConfigPathInfo
    {
        public static string ProgramPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
