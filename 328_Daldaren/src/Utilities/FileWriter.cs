using System.IO;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Writes diagnostic files into the folder of their kind (trace files, and the chronological
    /// dumps the geometry writes, under TraceFileHelper.GetTraceFilePath).
    /// </summary>
    public static partial class FileWriter
    {
        public enum ContentType
        {
            Trace,
            Chrono,
            Debug,
            // Part 066's export files.
            File,
            // Part 329's report files made for one run (in the temporary folder): a value of its own.
            TemporaryFile = Debug + 1,
            // Part 088's auto-frame log: a value of its own.
            Log = TemporaryFile + 1,
            // Part 185: the system folder's files.
            System = 7
        }

        /// <summary>
        /// The indentation of a trace line at the level (one tab a level; none at 0 or below; one when
        /// no level is given).
        /// </summary>
        public static string Indent(int level = 1)
        {
            return level > 0 ? new string('\t', level) : string.Empty;
        }

        /// <summary>
        /// The folder that files of the kind go to (not created here).
        /// </summary>
        public static string GetPath(ContentType contentType)
        {
            if (contentType == ContentType.TemporaryFile)
                return Path.GetTempPath();
            return TraceFileHelper.GetTraceFilePath;
        }

        /// <summary>
        /// The full path of a file of the kind; the folder is created when missing.
        /// </summary>
        public static string GetPath(ContentType contentType, string fileName)
        {
            string folder = GetPath(contentType);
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

        /// <summary>
        /// Adds text at the end of the file, creating it when missing.
        /// </summary>
        public static void Append(ContentType contentType, string fileName, string text)
        {
            File.AppendAllText(GetPath(contentType, fileName), text);
        }
    }
}
