using System.IO;

namespace Daldaren.Shared.FileUtilities
{
    /// <summary>
    /// Whether a job file is held by another program (part 185's model app asks before it opens a
    /// job; part 020 asks when it recovers a job after a crash).
    /// </summary>
    public static partial class FileLockUtil
    {
        /// <summary>
        /// True when the file exists and cannot be opened for reading and writing without sharing,
        /// because another holder has it open (or it is read-only); a missing file is not locked.
        /// </summary>
        public static bool IsFileLocked(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return false;

            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
            catch (System.UnauthorizedAccessException)
            {
                return true;
            }
        }
    }
}
