using System;
using System.Collections.Generic;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    [System.Diagnostics.DebuggerNonUserCode]
    class FileItem : IFileItem
    {
        private readonly FileInfo info;

        public FileItem(string fileName)
        {
            // The full, lower-cased path is the cache key, so "Job.ofs" and ".\job.OFS" resolve to
            // the same entry.
            this.FileName = Path.GetFullPath(fileName).ToLowerInvariant();
            info = new FileInfo(FileName);
            // Refresh reads the file state now, so Exists and LastWriteTime reflect the moment the
            // item was created.
            info.Refresh();
        }

        public string FileName { get; set; }

        public DateTime LastUpdateTime { get { return info.LastWriteTime; } }

        public bool Exists { get { return info.Exists; } }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    class FileItemFactory : IFileItemFactory
    {
        public IFileItem CreateFileItem(string fileName)
        {
            return new FileItem(fileName);
        }
    }

    public class FileInfo<T>
    {
        public T Data { get; set; }
        internal DateTime lastUpdated;
        public DateTime LastUpdated { get { return this.lastUpdated; } }
    }

    /// <summary>
    /// This information is about the whole file that we have read.
    /// Specifically, its the XML file read by the LayoutSheetIncludeFile.
    /// We must store the time when we last read the file so we can figure out if the file has changed and we should read it in again.
    /// </summary>
    public class FileInfoCache<T>
    {
        /// <summary>
        /// Settable so another factory can supply file items, for example from a test.
        /// </summary>
        public IFileItemFactory FileItemFactory { get; set; }

        public FileInfoCache()
        {
            this.FileItemFactory = new FileItemFactory();
        }

        /// <summary>
        /// Entries are weak, so cached job data can be collected once nothing holds the FileInfo.
        /// </summary>
        private IDictionary<string, WeakReference> cache = new Dictionary<string, WeakReference>();
        //we're passing in the fileName of the xml file to read in.
        //if we have already read in this file and have its data cached, use the cached data
        public FileInfo<T> Get(string fileName)
        {
            // Locks on the instance; every Get, including pruning, runs one caller at a time.
            lock (this)
            {
                // we want to remove entries whose information has already been collected.
                IList<string> keysToRemove = new List<string>();
                // Keys are gathered first and removed afterwards because removing while
                // enumerating the dictionary would throw.
                foreach (string key in cache.Keys)
                {
                    if (cache[key].Target == null)
                        keysToRemove.Add(key);
                }
                foreach (string key in keysToRemove)
                    cache.Remove(key);

                //Get basic information about the file
                IFileItem fileItem = FileItemFactory.CreateFileItem(fileName);
                // A missing file gives null rather than an entry, and nothing is cached for it.
                if (!fileItem.Exists)
                {
                    return null;
                }

                FileInfo<T> info;
                WeakReference target = null;
                // if we find the file in our cache
                if (cache.TryGetValue(fileItem.FileName, out target))
                {
                    //then we'll want to return basic information about it
                    info = target.Target as FileInfo<T>;
                    // The weak entry survived but its target was collected, so a fresh FileInfo is
                    // attached to the same entry.
                    if (info == null)
                    {
                        info = new FileInfo<T>();
                        target.Target = info;
                    }
                    else if (info.lastUpdated != fileItem.LastUpdateTime)
                    {
                        // A changed write time drops the cached data, so the caller sees null Data
                        // and reloads.
                        info.Data = default(T);
                    }
                }
                else
                {
                    //if we haven't recorded the file info yet, set it up for first use
                    info = new FileInfo<T>();
                    target = new WeakReference(info);
                    cache[fileItem.FileName] = target;
                }
                // Stamped on every hit, so the next Get compares against the time seen now.
                info.lastUpdated = fileItem.LastUpdateTime;
                // Holds a strong reference to the most recent entry only, so at least that one is
                // not collected between calls.
                keepAlive = info;
                return info;
            }
        }

        FileInfo<T> keepAlive = null;

    }
}
