/*
 * Reads a database version script and pulls two version strings out of it. It finds the first line
 * that holds each marker text and keeps the last token of that line.
 */
using System.Linq;

namespace LormeNix.Infrastructure.Core {
    public static class CoreUtils {
        public static bool GetDatabaseVersion(string dbVersionFilePath, out string dbVersion, out string minSupportedDbVersion) {
            if (System.IO.File.Exists(dbVersionFilePath)) {
                var lines = System.IO.File.ReadLines(dbVersionFilePath);
                // ReadLines is lazy, so each First call reads the file again from the start. First
                // throws if no line contains the marker, so a file missing either marker raises an
                // exception instead of returning false.
                var minVersionItem = lines.First(line => line.Contains("Latest version that requires a drop"));
                minSupportedDbVersion = GetVersion(minVersionItem);
                var dbVersionItem = lines.First(line => line.Contains("SET @NewVersion"));
                dbVersion = GetVersion(dbVersionItem);
                return true;
            }
            dbVersion = string.Empty;
            minSupportedDbVersion = string.Empty;
            return false;
        }

        private static string GetVersion(string line) {
            // Example: "SET @NewVersion = '5.2.1'" splits on spaces and '=' with empty pieces
            // kept, so the last piece is "'5.2.1'" and trimming the quotes gives "5.2.1".
            var textParts = line.Split(' ', '=');
            var text = textParts[textParts.Length - 1];
            return text.Trim('\'');
        }

    }
}
