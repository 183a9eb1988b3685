/*
 * Message contract that returns a component reference and an extract location as headers and a zip
 * archive as a streamed body. Extract opens the stream as a read-only zip. An optional validation
 * callback can veto the whole archive, and an optional filter can narrow the entries. Each entry's
 * stream then goes to an action. The overload without an action requires a rooted location and
 * writes to disk through ExtractToDisk, which refuses entries that resolve outside that folder. A
 * failing pass is retried, and Dispose releases the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.ServiceModel;
using System.Threading;

namespace LormeNix.TransferCenter.SharedTypes.Search
{
    [Serializable]
    [MessageContract]
    public sealed class ArtifactsResponse : MessageResponseBase, IDisposable
    {
        private ComponentReference _componentReference;
        private string _extractLocation;
        private Stream _stream;

        [MessageHeader]
        public ComponentReference Component
        {
            get { return _componentReference; }
            set { SetObject(ref _componentReference, value, nameof(Component)); }
        }

        [MessageHeader]
        public string ExtractLocation
        {
            get { return _extractLocation; }
            set { Set(ref _extractLocation, value ?? string.Empty, nameof(ExtractLocation)); }
        }

        [MessageBodyMember]
        public Stream DataStream
        {
            get { return _stream; }
            set { SetObject(ref _stream, value, nameof(DataStream)); }
        }

        public void Extract(Func<IEnumerable<ZipArchiveEntry>, string, bool> validation = null,
            Func<IEnumerable<ZipArchiveEntry>, IEnumerable<ZipArchiveEntry>> filter = null)
        {
            if (string.IsNullOrEmpty(_extractLocation))
            {
                throw new InvalidOperationException("ExtractLocation is null or empty");
            }

            if (!Path.IsPathRooted(_extractLocation))
            {
                throw new InvalidOperationException("ExtractLocation is not rooted.");
            }

            Extract(ExtractToDisk, validation, filter);
        }

        public void Extract(Action<string, string, string, Stream> action,
            Func<IEnumerable<ZipArchiveEntry>, string, bool> validation = null,
            Func<IEnumerable<ZipArchiveEntry>, IEnumerable<ZipArchiveEntry>> filter = null)
        {
            // The whole pass over the entries is retried: with three attempts and a five-second
            // delay, a persistent failure sleeps twice, about ten seconds in all, and then
            // rethrows the third exception.
            int attemptAllowed = 3,
                attempt = 1;
            bool succeeded = false;
            TimeSpan delay = TimeSpan.FromSeconds(5);

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            // With no stream, nothing happens and no error is raised; the same is true when
            // validation returns false.
            if (_stream != null)
            {
                // Disposing the archive also closes the underlying stream, as ZipArchive does
                // without leaveOpen, so a response can be extracted only once.
                using (ZipArchive archive = new ZipArchive(_stream, ZipArchiveMode.Read))
                {
                    if (validation == null || validation(archive.Entries, _extractLocation))
                    {
                        while (!succeeded && attempt <= attemptAllowed)
                        {
                            try
                            {
                                if (filter != null)
                                {
                                    foreach (ZipArchiveEntry entry in filter(archive.Entries))
                                    {
                                        // For an entry "docs/a.pdf" this gives the directory
                                        // "docs" and the name "a.pdf"; for a top-level "a.pdf" the
                                        // directory is empty, and for a folder entry "docs/" the
                                        // name is empty.
                                        string directory = Path.GetDirectoryName(entry.FullName);
                                        using (Stream currentStream = entry.Open())
                                        {
                                            action(_extractLocation, directory, entry.Name, currentStream);
                                        }
                                    }
                                    // Set only after every entry was processed; an exception
                                    // midway leaves it false, and the next attempt starts again
                                    // from the first entry, so entries handled before the failure
                                    // are handled again.
                                    succeeded = true;
                                }
                                else
                                {
                                    foreach (ZipArchiveEntry entry in archive.Entries)
                                    {
                                        string directory = Path.GetDirectoryName(entry.FullName);
                                        using (Stream currentStream = entry.Open())
                                        {
                                            action(_extractLocation, directory, entry.Name, currentStream);
                                        }
                                    }
                                    succeeded = true;
                                }
                            }
                            catch
                            {
                                // We probably have an issue with the file extraction because of like when virus scanner is scanning it at the moment (Very often)
                                if (attempt == attemptAllowed)
                                {
                                    // Every exception is caught above, including the
                                    // outside-location IOException from ExtractToDisk, so that one
                                    // also surfaces only on the third attempt.
                                    throw;
                                }
                                Thread.Sleep(delay);
                                attempt++;
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                // The field is cleared after disposing so that a second Dispose call does nothing.
                _stream.Dispose();
                _stream = null;
            }
        }

        protected override void Init()
        {
            base.Init();

            ExtractLocation = null;
        }

        private void ExtractToDisk(string extractLocation, string directory, string fileName, Stream stream)
        {
            string combined = Path.Combine(extractLocation, directory);
            string target = Path.Combine(combined, fileName);
            // Both the entry's directory and its final file path are checked, so names containing
            // ".." or absolute paths cannot write outside extractLocation.
            if (!IsInsideFolder(extractLocation, combined) || !IsInsideFolder(extractLocation, target))
            {
                throw new IOException("Archive entry resolves outside of the extract location.");
            }

            // Created before the empty-name check so that folder entries still produce their
            // directory, though no file is written for them.
            if (!Directory.Exists(combined))
            {
                Directory.CreateDirectory(combined);
            }

            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            // File.Create overwrites an existing file, which lets a retried pass rewrite entries
            // written by an earlier attempt.
            using (FileStream fs = File.Create(target))
            {
                try
                {
                    stream.CopyTo(fs);
                }
                catch
                {
                    throw;
                }
            }
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Both paths are normalized, trimmed of trailing separators and given exactly one.
            // With base C:\out, the path C:\out\sub matches. C:\outside does not match despite the
            // shared prefix. C:\out\..\x resolves to C:\x\ and fails.
            string root = Path.GetFullPath(baseFolder).TrimEnd(separators) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path).TrimEnd(separators) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
