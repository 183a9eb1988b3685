/*
 * Exposes the model and engineering application plug-ins from PluginProvider and caches whether
 * each one can be loaded. A static constructor starts two background tasks, each fetching a
 * plug-in with false. On success a continuation writes the result to a static flag on the
 * synchronization context captured at first use of the type. On failure the exception goes to
 * ExceptionHelper. Both flags read false until their continuations run, and they stay false if a
 * lookup faults.
 */
namespace LormeNix.Projects.UI.Services
{
    using LormeNix.EngineeringApp.Interfaces;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Management.ApplicationFramework;
    using LormeNix.ModelApp.Interfaces;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The service responsible for managing the plug-ins.
    /// </summary>
    public sealed class PlugInService : IPlugInService
    {
        /// <summary>
        /// Shared by all instances and written only by the static constructor's continuations.
        /// </summary>
        private static bool _isModelApplicationPlugInAvailable;
        private static bool _isEngineeringApplicationPlugInAvailable;

        #region Constructors

        static PlugInService()
        {
            // Only whether the returned plug-in is non-null is kept.
            var modelTask = Task.Factory
                .StartNew(() => PluginProvider.GetModelApplicationPlugIn(false) != null);
            modelTask.ContinueWith(t => ExceptionHelper.Instance.ProcessException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            // FromCurrentSynchronizationContext captures the context of the thread that triggers
            // the static constructor. The type must therefore first be used on a thread that has
            // one, since the call throws otherwise.
            modelTask.ContinueWith(t => _isModelApplicationPlugInAvailable = t.Result, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

            var engineeringTask = Task.Factory
                .StartNew(() => PluginProvider.GetEngineeringApplicationPlugIn(false) != null);
            engineeringTask.ContinueWith(t => ExceptionHelper.Instance.ProcessException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            engineeringTask.ContinueWith(t => _isEngineeringApplicationPlugInAvailable = t.Result, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion Constructors

        public bool IsModelApplicationPlugInAvailable => _isModelApplicationPlugInAvailable;
        public bool IsEngineeringApplicationPlugInAvailable => _isEngineeringApplicationPlugInAvailable;

        /// <summary>
        /// Delegates straight to PluginProvider, passing the caller's alternate-design-path choice
        /// instead of the false used for the availability checks.
        /// </summary>
        public IEngineeringApp GetEngineeringApplicationPlugIn(bool useAlternateDesignPath)
        {
            return PluginProvider.GetEngineeringApplicationPlugIn(useAlternateDesignPath);
        }

        public IModelApp GetModelApplicationPlugIn(bool useAlternateDesignPath)
        {
            return PluginProvider.GetModelApplicationPlugIn(useAlternateDesignPath);
        }
    }
}
