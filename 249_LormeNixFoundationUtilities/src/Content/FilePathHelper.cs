using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace LormeNix.Foundation.Utilities.Content
{
    /// <summary>
    /// Names the output files of one run: a folder, a name, an optional date or sequence suffix
    /// and an extension. The dates all come from the one time stamp the helper was made with.
    /// </summary>
    public class FilePathHelper
    {
        private readonly DateTime _timeStamp;
        private readonly HashSet<string> _allocatedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public FilePathHelper(DateTime timeStamp)
        {
            _timeStamp = timeStamp;
        }

        /// <summary>
        /// Builds the path. A date format appends the time stamp in that format; a sequenced name
        /// appends the first four-digit number from 0001 whose path this helper has not handed out
        /// and no file holds. A provisional path (a staged file, named again when it is delivered)
        /// is not kept as handed out.
        /// </summary>
        public string GeneratePath(string folder, string fileName, string extension, string dateFormat, bool sequenced, bool provisional)
        {
            string baseName = fileName + (dateFormat == null ? string.Empty : _timeStamp.ToString(dateFormat, CultureInfo.InvariantCulture));
            string suffix = string.IsNullOrEmpty(extension) ? string.Empty : "." + extension;
            string path = Path.Combine(folder ?? string.Empty, baseName + suffix);
            for (int sequence = 1; sequenced && (sequence == 1 || _allocatedPaths.Contains(path) || File.Exists(path)); sequence++)
            {
                path = Path.Combine(folder ?? string.Empty, baseName + sequence.ToString("D4", CultureInfo.InvariantCulture) + suffix);
            }
            if (!provisional)
            {
                _allocatedPaths.Add(path);
            }
            return path;
        }
    }
}
