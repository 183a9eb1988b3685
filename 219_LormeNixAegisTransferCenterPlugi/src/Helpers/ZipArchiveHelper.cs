/*
 * Writes entries into an open ZipArchive, either by copying a file from disk or by encoding a
 * string as UTF-8. Each method checks its arguments first, then creates the entry and sets its
 * timestamp. It then writes the bytes through the entry's stream, which is closed before the
 * method returns.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace LormeNix.Aegis.TransferCenterPlugin.Helpers
{
    internal static class ZipArchiveHelper
    {
        private const int CopyBufferSize = 4096;

        /// <summary>
        /// Adds a file to the zip archive
        /// </summary>
        public static void AddFileToZip(ZipArchive zipArchive, string filePath, string subDirectory, string aliasFileName = "")
        {
            if (zipArchive == null)
            {
                throw new ArgumentNullException("zipArchive");
            }

            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The file does not exist", filePath);
            }

            // A null folder becomes empty, so Path.Combine yields the bare file name; a non-empty
            // folder is joined with the platform directory separator, so "docs" and "a.txt" give
            // "docs\a.txt" on Windows.
            if (subDirectory == null)
            {
                subDirectory = string.Empty;
            }

            if (string.IsNullOrEmpty(aliasFileName))
            {
                aliasFileName = Path.GetFileName(filePath);
            }

            FileInfo fileInfo = new FileInfo(filePath);

            ZipArchiveEntry entry = zipArchive.CreateEntry(Path.Combine(subDirectory, aliasFileName));
            // The entry keeps the source file's local modification time rather than the time of
            // zipping.
            entry.LastWriteTime = fileInfo.LastWriteTime;

            using (Stream entryStream = entry.Open())
            using (FileStream fs = File.OpenRead(filePath))
            {
                fs.CopyTo(entryStream, ZipArchiveHelper.CopyBufferSize);
            }
        }

        /// <summary>
        /// Adds a string as a file in the zip archive
        /// </summary>
        public static void AddStringAsFileToZip(ZipArchive zipArchive, string content, string zipFileName)
        {
            if (zipArchive == null)
            {
                throw new ArgumentNullException("zipArchive");
            }

            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            if (string.IsNullOrEmpty(zipFileName))
            {
                throw new ArgumentNullException("zipFileName");
            }

            // Encoding.UTF8.GetBytes emits no byte order mark, so the entry holds only the encoded
            // text.
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            ZipArchiveEntry entry = zipArchive.CreateEntry(zipFileName);
            // Unlike file entries, string entries are stamped with the current local time.
            entry.LastWriteTime = DateTime.Now;

            using (Stream entryStream = entry.Open())
            {
                entryStream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
