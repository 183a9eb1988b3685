using System.IO;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Where the report pictures (the metafiles of <see cref="ReportMetafileData"/>) are written:
    /// one folder a kind of picture under the report metafile folder in the temporary folder, a
    /// file an entity named after it. The report tables hold the path their picture is read from.
    /// Written from its callers (part 204's wall report data).
    /// </summary>
    public static class ReportMetaFileCreator
    {
        /// <summary>The folder of the walls' elevation pictures.</summary>
        public const string ElevationMetafileFolderName = "Elevations";

        /// <summary>The extension of the pictures (enhanced metafiles).</summary>
        public const string MetafileExtension = ".emf";

        /// <summary>The folder all report pictures go under.</summary>
        public static string MetafileRootFolder
        {
            get { return Path.Combine(Path.GetTempPath(), "Daldaren", "ReportMetafiles"); }
        }

        /// <summary>
        /// The full path of the picture file of the name in the folder (the characters a file name
        /// can't hold replaced by an underscore); the folder is not created here.
        /// </summary>
        public static string GetMetafileFullPathAndFilename(string folderName, string fileName)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            string safeName = new string((fileName ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
            return Path.Combine(MetafileRootFolder, folderName ?? string.Empty, safeName + MetafileExtension);
        }
    }
}
