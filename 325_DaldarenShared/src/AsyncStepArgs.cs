/*
 * Carries the progress reporter and cancellation token handed to an AsyncStep function.
 */
using System;
using System.Threading;

namespace Daldaren.Shared
{
    public class AsyncStepArgs
    {
        #region Properties

        public IProgress<ProgressChangedArgs> Progress { get; set; }

        public CancellationToken Token { get; set; }

        #endregion
    }
}
