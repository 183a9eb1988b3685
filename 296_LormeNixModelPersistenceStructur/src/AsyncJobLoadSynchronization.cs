/*
 * Coordinates the section-loading tasks of one job read and exposes each section either as a
 * blocking property or as a task. Execute must run once, with all eight tasks, before any accessor
 * is used; it stores them and launches a background task that starts Defaults and BCC, then
 * Annotations, then Job. Reader threads report through the three percent callbacks, which fold
 * truss, design-result and job progress into one overall value and raise a flag. Blocking
 * accessors poll that flag while they wait and forward the value to the progress callback on the
 * waiting thread.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using static Daldaren.Serialization.SerializeHelper;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LormeNix.ModelPersistence.Structure
{
    internal class AsyncJobLoadSynchronization
    {
        /// <summary>
        /// Values of _hasPercentChanged. The flag is swapped with Interlocked.Exchange, so each
        /// change is reported at most once.
        /// </summary>
        const int PercentHasNotChanged = 0;
        const int PercentHasChanged = 1;

        /// <summary>
        /// These stay null until Execute runs. Any accessor used before that fails when it waits on
        /// a null task.
        /// </summary>
        private Task<IJob> _job;
        private Task<IEnumerable<IAnnotation>> _annotations;
        private Task<IEnumerable<IModelImage>> _images;
        private Task<ISettingsContainer<ICommonJobSettings>> _defaults;
        private Task<ITrussList> _trusses;
        private Task<ITrussDesignsResults> _trussDesignsResults;
        private Task<IUserEngineeringSettings> _userEngineeringSettings;
        private Task<IBCCModelData> _bccSection;
        private Task _jobSubTasks;
        private readonly PersistenceProgressCallback _progressCallback;
        private int _trussPercentComplete;
        private int _trussDesignResultsPercentComplete;
        private int _jobPercentComplete;
        private int _hasPercentChanged;
        private int _overallProgress;
        private readonly object _progressLock = new object();

        private string _progressMessage = string.Empty;

        public AsyncJobLoadSynchronization(PersistenceProgressCallback progressCallback)
        {
            _progressCallback = progressCallback;
        }

        public IJob Job => GetTaskResult(_job);
        public Task<IJob> JobAsTask => _job;

        /// <summary>
        /// Blocks until the Job task finishes and wraps a new StructureModel around it on every
        /// access.
        /// </summary>
        public IModel Model => new StructureModel(Job);
        /// <summary>
        /// Not asynchronous: it waits for the job on the calling thread, then returns an already
        /// completed task.
        /// </summary>
        public Task<IModel> ModelAsTask => Task.FromResult<IModel>(Model);

        public IEnumerable<IAnnotation> Annotations => GetEnumerableTaskResult(_annotations);
        public Task<IEnumerable<IAnnotation>> AnnotationsAsTask => _annotations;

        public IEnumerable<IModelImage> Images => GetEnumerableTaskResult(_images);
        public Task<IEnumerable<IModelImage>> ImagesAsTask => _images;

        public ISettingsContainer<ICommonJobSettings> Defaults => GetTaskResult(_defaults);
        public Task<ISettingsContainer<ICommonJobSettings>> DefaultsAsTask => _defaults;

        public IEnumerable<ITrussList> Trusses => GetTaskResult(_trusses);
        /// <summary>
        /// Like ModelAsTask, this waits synchronously and returns a completed task.
        /// </summary>
        public Task<IEnumerable<ITrussList>> TrussesAsTask => Task.FromResult(GetTaskResult(_trusses));

        public ITrussDesignsResults TrussDesignsResults => GetTaskResult(_trussDesignsResults);
        public Task<ITrussDesignsResults> TrussDesignsResultsAsTask => _trussDesignsResults;

        public IUserEngineeringSettings UserEngineeringSettings => GetTaskResult(_userEngineeringSettings);
        public Task<IUserEngineeringSettings> UserEngineeringSettingsAsTask => _userEngineeringSettings;

        public IBCCModelData BccSection => GetTaskResult(_bccSection);
        public Task<IBCCModelData> BccSectionAsTask => _bccSection;

        public void Execute(Task<IJob> job, Task<IEnumerable<IAnnotation>> annotations, Task<IEnumerable<IModelImage>> images,
            Task<ISettingsContainer<ICommonJobSettings>> defaults, Task<ITrussList> trusses,
            Task<ITrussDesignsResults> trussDesignsResults, Task<IUserEngineeringSettings> userEngineeringSettings,
            Task<IBCCModelData> bccSection)
        {
            // All eight tasks must be non-null. A null argument throws after the earlier fields
            // have already been assigned.
            _job = job ?? throw new ArgumentNullException(nameof(job));
            _annotations = annotations ?? throw new ArgumentNullException(nameof(annotations));
            _images = images ?? throw new ArgumentNullException(nameof(images));
            _defaults = defaults ?? throw new ArgumentNullException(nameof(defaults));
            _trusses = trusses ?? throw new ArgumentNullException(nameof(trusses));
            _trussDesignsResults = trussDesignsResults ?? throw new ArgumentNullException(nameof(trussDesignsResults));
            _userEngineeringSettings = userEngineeringSettings ?? throw new ArgumentNullException(nameof(userEngineeringSettings));
            _bccSection = bccSection ?? throw new ArgumentNullException(nameof(bccSection));

            _jobSubTasks = CreateJobSubTasks();
        }

        private Task CreateJobSubTasks()
        {
            // Order: Defaults and BCC run together, then Annotations, then Job. If an earlier task
            // fails, the Wait throws and the remaining tasks are still started so their readers return.
            return Task.Run(() =>
            {
                try
                {
                    StartTaskIfNotCompleted(_defaults);
                    StartTaskIfNotCompleted(_bccSection);
                    Task.WaitAll(_defaults, _bccSection);

                    StartTaskIfNotCompleted(_annotations);
                    _annotations.Wait();
                }
                finally
                {
                    // Calling this again is harmless because only tasks still in the Created state
                    // are started. It covers the case where waiting on Defaults or BCC threw
                    // before Annotations was reached.
                    StartTaskIfNotCompleted(_annotations);
                    StartTaskIfNotCompleted(_job);
                }
            });
        }

        /// <summary>
        /// Completed tasks, such as those from Task.FromResult for skipped sections, and tasks
        /// already running are left untouched.
        /// </summary>
        public void StartTaskIfNotCompleted(Task task)
        {
            // Attempt to start the task if it has not been completed
            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }
        }

        private T GetTaskResult<T>(Task<T> task)
        {
            WaitForCompletion(task);
            return task.Result;
        }

        /// <summary>
        /// A null result, which a skipped section yields as default(T), becomes an empty sequence.
        /// </summary>
        private IEnumerable<T> GetEnumerableTaskResult<T>(Task<IEnumerable<T>> task)
        {
            WaitForCompletion(task);
            return task.Result ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// This overload is more specific than the generic one, so it handles
        /// Task&lt;ITrussList&gt;. It wraps the result in a one-element array and substitutes a new
        /// TrussList when the result is null.
        /// </summary>
        private IEnumerable<ITrussList> GetTaskResult(Task<ITrussList> task)
        {
            WaitForCompletion(task);
            return new[] { _trusses.Result ?? new TrussList() };
        }

        /// <summary>
        /// Each loop pass reports any pending progress, then waits up to 1 ms. The callback
        /// therefore runs on the thread that asked for the result. A fault is rethrown as the first
        /// inner exception of the flattened AggregateException.
        /// </summary>
        private void WaitForCompletion<T>(Task<T> task)
        {
            try
            {
                do
                {
                    if (Interlocked.Exchange(ref _hasPercentChanged, PercentHasNotChanged) == PercentHasChanged)
                    {
                        _progressCallback?.Invoke(Volatile.Read(ref _overallProgress), Volatile.Read(ref _progressMessage));
                    }
                }
                while (task.Wait(1) == false);
            }
            catch (AggregateException ae)
            {
                foreach (Exception ex in ae.Flatten().InnerExceptions)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Values below 0 or at 99 and above become 100. For example, 99 becomes 100, -5 becomes
        /// 100 and 50 stays 50.
        /// </summary>
        private int PercentBounds(int percent)
        {
            const int highestPercentCompleteValue = 99;
            const int percentComplete = 100;

            return (percent < 0) || (percent >= highestPercentCompleteValue) ? percentComplete : percent;
        }

        public void TrussPercentCallback(int percent, string message)
        {
            Volatile.Write(ref _trussPercentComplete, PercentBounds(percent));
            UpdateOverallProgress(message);
        }

        public void TrussDesignResultsPercentCallback(int percent, string message)
        {
            Volatile.Write(ref _trussDesignResultsPercentComplete, PercentBounds(percent));
            UpdateOverallProgress(message);
        }

        public void JobPercentCallback(int percent, string message)
        {
            Volatile.Write(ref _jobPercentComplete, PercentBounds(percent));
            UpdateOverallProgress(message);
        }

        /// <summary>
        /// Averages the three tracked percentages with integer division. For example, 100 + 100 +
        /// 40 gives 240 / 3 = 80, which is published only if it is above the current overall value.
        /// </summary>
        public void UpdateOverallProgress(string message)
        {
            const int percentComplete = 100;
            const int errorProgress = -1;

            // Writes the value before the flag, so a poller that sees the flag also reads the new
            // value.
            void UpdateOverallProgress(int progress)
            {

                Volatile.Write(ref _overallProgress, progress);
                Volatile.Write(ref _hasPercentChanged, PercentHasChanged);
            }

            // Written outside the lock, so the message from the most recent caller wins.
            Volatile.Write(ref _progressMessage, message);

            // The lock makes the read, compare and update atomic across reader threads, which
            // keeps the overall value from moving backwards.
            lock (_progressLock)
            {
                int progress = Volatile.Read(ref _trussPercentComplete) + Volatile.Read(ref _trussDesignResultsPercentComplete) + Volatile.Read(ref _jobPercentComplete);
                progress /= 3;

                // Once all three sections reach 100, the overall value becomes -1. The else branch
                // never replaces -1 afterwards.
                if (progress >= percentComplete)
                {
                    UpdateOverallProgress(errorProgress);
                }
                else if ((progress > Volatile.Read(ref _overallProgress)) && (Volatile.Read(ref _overallProgress) != errorProgress))
                {
                    UpdateOverallProgress(progress);
                }
            }
        }
    }
}
