using System.Collections.Generic;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace LormeNix.Admin.UI.Shared.Attachments
{
    /// <summary>
    /// File operations done the way the Windows shell does them.
    /// </summary>
    public static class NativeFileOperationMethods
    {
        /// <summary>
        /// Sends the files and folders to the recycle bin (the shell shows its own errors); a path
        /// that no longer exists is passed over.
        /// </summary>
        public static void SendToRecycleBin(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                if (Directory.Exists(path))
                {
                    FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
                }
                else if (File.Exists(path))
                {
                    FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
                }
            }
        }
    }
}
