namespace LormeNix.Reporting.SystemHelper
{
    public static partial class ShellHelper
    {
        /// <summary>
        /// True for a network path in UNC form (\\server\share\…), such as a shared folder or a
        /// shared printer's name.
        /// </summary>
        public static bool IsUNCNetworkPath(string path)
        {
            return !string.IsNullOrEmpty(path) && (path.StartsWith(@"\\") || path.StartsWith("//"));
        }
    }
}
