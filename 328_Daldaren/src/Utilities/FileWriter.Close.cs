using System.IO;

namespace Daldaren.Utilities
{
    public static partial class FileWriter
    {
        /// <summary>
        /// Ends the writing of a file (part 020's seals log, closed just before the program exits):
        /// Append holds no file open, so what is left is to make sure the appended text has reached
        /// the disk. A file never written is left alone.
        /// </summary>
        public static void Close(ContentType contentType, string fileName)
        {
            string path = Path.Combine(GetPath(contentType), fileName);
            if (!File.Exists(path))
                return;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
            {
                stream.Flush(true);
            }
        }
    }
}
