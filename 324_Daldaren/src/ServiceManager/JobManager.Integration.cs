using System;
using System.Collections.Generic;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The jobs an integration (part 185's framing model export) opens: through the program's
    /// services, each under an application id of its own, and kept in a cache of open jobs when the
    /// caller asks for it, so that the same file asked for again is not read again until the cache
    /// is released (before the open job is closed).
    /// </summary>
    public static partial class JobManager
    {
        private static readonly object openJobCacheLock = new object();

        private static readonly Dictionary<string, IJob> openJobCache = new Dictionary<string, IJob>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The job of the file, opened as the options say; a job the cache holds for the file when
        /// the options allow the cache. No failure dialog is shown (an integration runs unattended);
        /// null when the program's services are not there or the job did not open.
        /// </summary>
        public static IJob IntegrationOpenJob(string fileName, OpenJobOptions options)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));
            options = options ?? new OpenJobOptions();
            string key = Path.GetFullPath(fileName);

            if (options.UseCacheForJobOpening)
            {
                lock (openJobCacheLock)
                {
                    if (openJobCache.TryGetValue(key, out IJob cached))
                        return cached;
                }
            }

            options.IsFailureDialogEnabled = false;
            IServices services = Daldaren.ServicesFactory.Services(null);
            IJob job = services?.OpenJob(Guid.NewGuid().ToString(), fileName, options)?.JobPortalEx()?.Job;

            if (job != null && options.UseCacheForJobOpening)
            {
                lock (openJobCacheLock)
                {
                    openJobCache[key] = job;
                }
            }

            return job;
        }

        /// <summary>
        /// Empties the cache of open jobs (to be called before an open job is closed): a job asked
        /// for after it is read from its file again.
        /// </summary>
        public static void ReleaseCache()
        {
            lock (openJobCacheLock)
            {
                openJobCache.Clear();
            }
        }
    }
}
