using System;
using System.IO;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class PathHelper
    {
        /// <summary>True when the folder exists.</summary>
        public static bool CheckDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>Creates the folder with its parents; false when it cannot be made.</summary>
        public static bool TryCreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return false;
            }
        }
    }
}
