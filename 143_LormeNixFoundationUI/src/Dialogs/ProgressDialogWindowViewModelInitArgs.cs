using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// Provides arguments for initializing a ProgressDialogWindowViewModel.
	/// </summary>
	public class ProgressDialogWindowViewModelInitArgs : IProgressDialogWindowViewModelInitArgs
	{
		private string _dialogTitleText;
		private string _statusText;
		private int _minProgress;
		private int _maxProgress;
		private int _currentProgress;
		private bool _isIndeterminate;
		private bool _isCancelEnabled;
		/// <summary>
		/// Centered by default; set false to have Initialize place the window at the top-left
		/// offset.
		/// </summary>
		private bool _isDialogCentered = true;

		public string DialogTitleText
		{
			get { return _dialogTitleText; }
		}

		public string StatusText
		{
			get { return _statusText; }
		}

		public int MinProgress
		{
			get { return _minProgress; }
		}

		public int MaxProgress
		{
			get { return _maxProgress; }
		}

		public int CurrentProgress
		{
			get { return _currentProgress; }
		}

		public bool IsIndeterminate
		{
			get { return _isIndeterminate; }
		}

		public bool IsCancelEnabled
		{
			get { return _isCancelEnabled; }
		}

		public bool IsDialogCentered
		{
			get { return _isDialogCentered; }
			set { _isDialogCentered = value; }
		}

		/// <summary>
		/// Range and position default to 0, so a determinate dialog needs an explicit maxProgress,
		/// or every reported percentage maps to 0. A dialog offers no cancel unless asked.
		/// </summary>
		public ProgressDialogWindowViewModelInitArgs(string dialogTitleText, string statusText, bool isIndeterminate, bool isCancelEnabled = false, int minProgress = 0, int maxProgress = 0, int currentProgress = 0)
		{
			_dialogTitleText = dialogTitleText;
			_statusText = statusText;
			_isIndeterminate = isIndeterminate;
			_isCancelEnabled = isCancelEnabled;
			_minProgress = minProgress;
			_maxProgress = maxProgress;
			_currentProgress = currentProgress;
		}

		/// <summary>
		/// A dialog for work that reports no progress (the tract release builder's creation of the
		/// releases): indeterminate, with no cancel.
		/// </summary>
		public ProgressDialogWindowViewModelInitArgs(string dialogTitleText, string statusText)
			: this(dialogTitleText, statusText, true)
		{
		}
	}
}
