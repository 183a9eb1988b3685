/*
 * Holds one process-wide data directory override, which is settable only through SetDataDirectory.
 */
namespace NorreDex.Core.Helpers
{
    public static class DataDirectoryHelper
    {
        public static string OverridePath { get; private set; }

        public static void SetDataDirectory(string path)
        {
            OverridePath = path;
        }
    }
}
