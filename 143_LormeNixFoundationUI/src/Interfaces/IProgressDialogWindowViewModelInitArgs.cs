namespace LormeNix.Foundation.UI.Interfaces
{
    /// <summary>
    /// Initialization arguments for initializing the progress view model
    /// </summary>
    public interface IProgressDialogWindowViewModelInitArgs
    {
        /// <summary>
        /// Gets the dialog title text that will be used for the <see cref="System.Windows.Window.Title"/>.
        /// </summary>
        string DialogTitleText { get; }

        /// <summary>
        /// Gets the status text that will be used to identify current status of the operation being processed.  This is viewable when the value of <see cref="IsIndeterminate"/> is
        /// Indeterminate
        /// </summary>
        /// <value>The status text.</value>
        string StatusText { get; }

        /// <summary>
        /// Gets the minimum progress value.
        /// </summary>
        /// <value>The minimum progress.</value>
        int MinProgress { get; }

        /// <summary>
        /// Gets the maximum progress value.
        /// </summary>
        /// <value>The maximum progress.</value>
        int MaxProgress { get; }

        /// <summary>
        /// Gets value of the current progress.
        /// </summary>
        /// <value>The current progress.</value>
        int CurrentProgress { get; }

        /// <summary>
        /// Gets a value indicating whether the progress bar will show an indeterminable progress.  If this is set to Indeterminate, then the status text (<see cref="StatusText"/>) will be
        /// visible to provide animated user interaction or <c>False</c> if the progress bar will show per <see cref="CurrentProgress"/> vs <see cref="MaxProgress"/>.
        /// </summary>
        /// <value><c>true</c> if this is an indeterminate progress; otherwise, <c>false</c>.</value>
        bool IsIndeterminate { get; }

        /// <summary>
        /// Gets a value indicating whether this instance can cancel.
        /// </summary>
        /// <value><c>true</c> if this instance can cancel; otherwise, <c>false</c>.</value>
        bool IsCancelEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a dialog window centered.
        /// </summary>
        /// <value><c>true</c> if this instance is dialog centered; otherwise, <c>false</c>.</value>
        bool IsDialogCentered { get; set; }
    }
}
