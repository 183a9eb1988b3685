using System;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Whether the program may show windows (progress windows and messages): as the process
    /// starts, unless a command line turns it off (a scheduled task, a dataset listing,
    /// /progress:No).
    /// </summary>
    public sealed class AppEnvironment
    {
        private AppEnvironment()
        {
        }

        public static AppEnvironment Instance { get; } = new AppEnvironment();

        public bool UserInteractive { get; set; } = Environment.UserInteractive;
    }
}
