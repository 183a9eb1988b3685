using System;
using System.IO;

namespace Daldaren.Configuration
{
    /// <summary>
    /// Where the program's help files are: the Help folder beside the program (part 066 opens its
    /// floor performance help there).
    /// </summary>
    public static class HelpPathInfo
    {
        public static string DefaultHelpPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help"); }
        }
    }
}
