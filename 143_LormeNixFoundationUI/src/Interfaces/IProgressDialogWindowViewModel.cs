using System.ComponentModel;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// The view model of the progress dialog. Work usually runs on BackgroundWorker;
    /// StartExternalProgress and EndExternalProgress bracket work done elsewhere and must be called
    /// in pairs. Do not combine external progress with the TaskCompleted event, as that closes the
    /// dialog too early. CurrentProgress is expected to stay between MinProgress and MaxProgress,
    /// so with 0 to 200 a value of 50 shows one quarter. StatusText is shown only while
    /// IsIndeterminate is true.
    /// </summary>
    public interface IProgressDialogWindowViewModel
    {
        #region Public Methods & Properties

        /// <summary>
        /// View that is associated with this view model
        /// </summary>
        IProgressDialogWindow View { get; }

        /// <summary>
        /// Provides a worker thread that other threads can plug into to publish progress to this dialog window
        /// </summary>
        BackgroundWorker BackgroundWorker { get; }

        /// <summary>
        /// Status Text (provides notification to user of current state) Only used when <see cref="IsIndeterminate"/> is <c>true</c>.
        /// </summary>
        /// <value>
        /// The status text.
        /// </value>
        string StatusText { get; set; }

        /// <summary>
        /// Gets the minimum progress.
        /// </summary>
        /// <value>
        /// The minimum progress.
        /// </value>
        int MinProgress { get; }

        /// <summary>
        /// Gets the maximum progress.
        /// </summary>
        /// <value>
        /// The maximum progress.
        /// </value>
        int MaxProgress { get; }

        /// <summary>
        /// Current progress
        /// </summary>
        int CurrentProgress { get; set; }

        /// <summary>
        /// Should the cancel button be enabled
        /// </summary>
        bool IsCancelEnabled { get; set; }

        /// <summary>
        /// Should the progress bar show progress or simply show it's running Indeterminate, <c>True</c> for Indeterminate progress bar, <c>False</c> to show progress.
        /// </summary>
        bool IsIndeterminate { get; set; }

        /// <summary>
        /// Cancel command
        /// </summary>
        ICommand CancelCommand { get; }

        /// <summary>
        /// Closing command
        /// </summary>
        ICommand ClosingCommand { get; }

        /// <summary>
        /// Initializes the View Model with the initialization arg container
        /// </summary>
        /// <param name="initArgs">The container for the initialization</param>
        void Initialize(IProgressDialogWindowViewModelInitArgs initArgs);

        /// <summary>
        /// Start an external (eg, in a method such as an event processor, rather than the Background Worker) progress instance.  It should be closed with a call 
        /// to <see cref="EndExternalProgress"/>
        /// 
        /// Note: This method cannot be used if you are using the TaskCompleted event.  It will cause the dialog box to close prematurely.
        /// </summary>
        void StartExternalProgress();

        /// <summary>
        /// End an external (eg, in a method such as an event processor, rather than the Background Worker) progress instance.
        /// </summary>
        void EndExternalProgress();

        #endregion
    }
}
