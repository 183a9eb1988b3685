/*
 * Bundles a progress reporter with a cancellation token so that both can be passed together into
 * long-running work.
 */
using System;
using System.Threading;

namespace Daldaren.Shared
{
    public class ReportProgressArgs
    {
        /// <summary>
        /// The parameterless constructor leaves the default token in place, which can never be
        /// cancelled.
        /// </summary>
        private readonly CancellationToken _cancelToken = new CancellationToken();

        public ReportProgressArgs(IProgress<ProgressChangedArgs> reportProgress, CancellationToken cancelToken)
        {
            ReportProgress = reportProgress;
            _cancelToken = cancelToken;
        }

        public ReportProgressArgs()
        {
            // Default reporter: a new Progress instance with no handler attached.
            ReportProgress = new Progress<ProgressChangedArgs>();
        }

        public IProgress<ProgressChangedArgs> ReportProgress { get; }

        public CancellationToken CancelToken
        {
            get { return _cancelToken; }
        }
    }
}
