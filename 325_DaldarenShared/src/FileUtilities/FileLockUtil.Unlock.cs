using System.IO;

namespace Daldaren.Shared.FileUtilities
{
    public static partial class FileLockUtil
    {
        /// <summary>
        /// Releases what keeps the job file from being opened for writing that the program can
        /// release (part 020 does so for a job left behind by a crash): the file's read-only mark.
        /// A file another program holds open stays locked. True when the file is free afterwards
        /// (a missing file is free).
        /// </summary>
        public static bool UnlockFile(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileAttributes attributes = File.GetAttributes(fileName);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(fileName, attributes & ~FileAttributes.ReadOnly);
                }
            }
            return !IsFileLocked(fileName);
        }
    }
}
