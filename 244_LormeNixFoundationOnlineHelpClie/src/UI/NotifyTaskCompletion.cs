/*
 * Wraps a task so WPF bindings to Result update when it ends. Result returns the default value
 * until the task has run to completion. One PropertyChanged for "Result" is raised after the task
 * completes, faults or is cancelled.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace LormeNix.Foundation.OnlineHelpClient.UI
{
    public sealed class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        #region Public Members

        #region Properties

        public Task<TResult> Task { get; private set; }

        public TResult Result
        {
            get
            {
                return (Task.Status == TaskStatus.RanToCompletion) ?
                    Task.Result : default(TResult);
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        public NotifyTaskCompletion(Task<TResult> task)
        {
            if (task == null)
            {
                throw new System.ArgumentNullException(nameof(task));
            }

            Task = task;
            // An already finished task raises no event, because a binding reads Result directly.
            if (!task.IsCompleted)
            {
                WatchTaskAsync(task);
            }
        }

        #endregion

        #endregion

        #region Helpers

        /// <summary>
        /// Runs unobserved from the constructor; faults are swallowed, so Result stays default for
        /// a failed task.
        /// </summary>
        private async Task WatchTaskAsync(Task task)
        {
            try
            {
                await task;
            }
            catch { }

            PropertyChangedEventHandler changed = PropertyChanged;

            if (changed == null)
                return;

            changed(this, new PropertyChangedEventArgs("Result"));
        }

        #endregion
    }
}
