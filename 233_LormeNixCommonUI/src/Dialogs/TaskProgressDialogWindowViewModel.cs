/*
 * Drives a progress dialog for a Task. The constructor registers itself as the window's view
 * model. Initialize sets the texts, starts an optional minimum-time delay, schedules the
 * completion handler on the calling synchronization context, and starts the task if it is not yet
 * running. When the task ends, the dialog waits out any remaining delay and closes the window.
 * Initialize needs a current synchronization context, such as the UI thread, or
 * FromCurrentSynchronizationContext throws.
 */
using System;
using System.Threading.Tasks;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.UI.Dialogs
{
    public sealed class TaskProgressDialogWindowViewModel : ObservableObject
    {
        #region private members

        private readonly TaskProgressDialogWindow _view;

        private string _statusText;
        private string _dialogTitleText;

        private Task _task;
        private Task _delayTask;

        #endregion private members

        #region public properties

        public TaskProgressDialogWindowViewModel(TaskProgressDialogWindow view)
        {
            _view = view;
            _view.ViewModel = this;
        }

        public string DialogTitleText
        {
            get { return _dialogTitleText; }
            private set { Set(ref _dialogTitleText, value); }
        }

        public Task Task
        {
            get { return _task; }
        }

        public string StatusText
        {
            get { return _statusText; }
            set { Set(ref _statusText, value); }
        }


        public TaskProgressDialogWindow View
        {
            get { return _view; }
        }
        
        #endregion public properties

        #region public methods

        public void Initialize(Task task, string dialogTitleText, string statusText, int minimumRunTime)
        {
            DialogTitleText = dialogTitleText;
            StatusText = statusText;
            if (minimumRunTime > 0)
            {
                // The value is in milliseconds. For example, 500 keeps the dialog up at least 500
                // ms after Initialize, even if the task ends in 100.
                _delayTask = Task.Delay(minimumRunTime);
            }
            _task = task;
            // The continuation runs on the captured context, so _view.Close runs on the UI thread.
            _task.ContinueWith(originalTask => TaskCompleted(), TaskScheduler.FromCurrentSynchronizationContext());
            // Only a not-yet-started task is started. A running or finished task is left as it is.
            if (_task.Status == TaskStatus.Created)
            {
                _task.Start();
            }
        }

        #endregion public methods

        #region private methods

        private async Task TaskCompleted()
        {
            // A faulted or canceled task skips the wait, so the window closes at once without
            // honouring the minimum delay.
            if (_task.Status == TaskStatus.RanToCompletion || _task.Status == TaskStatus.Running)
            {
                if (_delayTask != null)
                {
                    await Task.WhenAll(_task, _delayTask);
                }
                else
                {
                    await _task;
                }
            }
            // Closing runs the window's OnClosing, which blocks only if the task still reports
            // Running.
            _view.Close();
        }

        #endregion private methods
    }
}
