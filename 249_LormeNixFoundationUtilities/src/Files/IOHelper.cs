/*
 * Wraps a few file-system queries and a XAML text extractor as static helpers. EnumerateFiles
 * lists files under a directory by wildcard and then filters them again against a regular
 * expression built from the same pattern. GetNormalizedPath resolves a path to an absolute form
 * without trailing separators. XamlParse pulls plain text out of a flow document, or hands its
 * input back unchanged when the XAML cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Foundation.Utilities.Files
{
    public static class IOHelper
    {
        /// <summary>
        /// Returns false for a directory path, because only files count.
        /// </summary>
        public static Boolean Exists(String fileName)
        {
            return File.Exists(fileName);
        }

        /// <summary>
        /// Gets the normalized path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static String GetNormalizedPath(this String path)
        {
            // Relative paths resolve against the current directory, and every trailing separator
            // is trimmed, so "C:\Data\Logs\" gives "C:\Data\Logs".
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);
        }

        public static IEnumerable<String> EnumerateFiles(String basePath, String filePattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            if (String.IsNullOrEmpty(basePath))
            {
                throw new ArgumentNullOrEmptyException("basePath");
            }
            if (String.IsNullOrEmpty(filePattern))
            {
                throw new ArgumentNullOrEmptyException("filePattern");
            }

            if (!Directory.Exists(basePath))
            {
                // A missing base directory yields an empty sequence rather than an exception.
                return Enumerable.Empty<String>();
            }

            var allFiles = Directory.EnumerateFiles(basePath, filePattern, searchOption);
            // The pattern is escaped and then * and ? are turned back into wildcards, so "*.txt"
            // becomes ^.*\.txt$ and must match the whole file name, ignoring case. This drops
            // extra names the platform search may also return, such as a.txtx for that pattern.
            var regex = new Regex(
                "^" + Regex.Escape(filePattern).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Filtering is deferred, so the directory is read only when the result is enumerated.
            return allFiles.Where(item => regex.IsMatch(Path.GetFileName(item)));
        }

        /// <summary>
        /// Parse out the contents of a contructured XAML document.
        /// </summary>
        /// <param name="xamlDoc">The string containing the XAML to parse.</param>
        /// <returns>The text contents of the XAML.</returns>
        public static String XamlParse(String xamlDoc)
        {
            StringBuilder sb = new StringBuilder();

            XmlReader xmlReader = XmlReader.Create(new StringReader(xamlDoc));
            try
            {
                // A root that is not a FlowDocument gives null here, and the method then returns
                // an empty string.
                FlowDocument doc = XamlReader.Load(xmlReader) as FlowDocument;
                if (doc != null)
                {
                    foreach(Block block in doc.Blocks)
                    {
                        TextRange textRange = new TextRange(block.ContentStart, block.ContentEnd);
                        sb.Append(textRange.Text);
                        // Each top-level block's text is followed by one space, so adjacent blocks
                        // do not run together.
                        sb.Append(" ");
                    }
                }
                return sb.ToString();
            }
            catch (XamlParseException)
            {
                //  Quiet
            }

            //  Failed to process as a text document; just return the string.
            return xamlDoc;
        }
    }
}
