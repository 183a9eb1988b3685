using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel
{
	/// <summary>
	/// Handles the updating of a progress window content
	/// </summary>
	public class ProgressViewModel : BaseObservable
	{
		/// <summary>
		/// Both fields start at default values: no cancel, and an empty status.
		/// </summary>
		private bool _canCancel;
		private string _currentTaskStatus;

		/// <summary>
		/// Initializes this Progress Window
		/// </summary>
		public ProgressViewModel()
		{
			// Initialize the Cancellation option
			_canCancel = false;

			// Initialize the Task Status message
			_currentTaskStatus = string.Empty;
		}

		/// <summary>
		/// Gets or sets the current status of the task in progress
		/// </summary>
		public string TaskStatusMessage
		{
			get { return _currentTaskStatus; }
			// The name string must match the property name, or bindings will not see the change.
			set { UpdateProperty("TaskStatusMessage", ref _currentTaskStatus, value); }
		}

		/// <summary>
		/// Gets or sets whether this pop can be cancelled
		/// </summary>
		public bool CanCancel
		{
			get { return _canCancel; }
			set { UpdateProperty("CanCancel", ref _canCancel, value); }
		}
	}
}
