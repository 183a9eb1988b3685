using System.IO;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Writes diagnostic files into the folder of their kind (trace files under
    /// TraceFileHelper.GetTraceFilePath).
    /// </summary>
    public static class FileWriter
    {
        public enum ContentType
        {
            Trace
        }

        /// <summary>
        /// The full path of a file of the kind; the folder is created when missing.
        /// </summary>
        public static string GetPath(ContentType contentType, string fileName)
        {
            string folder = TraceFileHelper.GetTraceFilePath;
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// Writes text as the whole content of the file, replacing an earlier one.
        /// </summary>
        public static void Write(ContentType contentType, string fileName, string text)
        {
            File.WriteAllText(GetPath(contentType, fileName), text);
        }
    }
}
