/*
 * A view model for a progress dialog that is paired with an IProgressDialogWindow. The constructor
 * registers itself on the view and creates a BackgroundWorker that reports progress and supports
 * cancellation. Callers call Initialize to set the title, status text, range and flags, then run
 * their work on BackgroundWorker. Percentages reported by the worker are mapped into the Min..Max
 * range. Closing is vetoed while the worker is busy or while StartExternalProgress has locked the
 * dialog. EndExternalProgress, which also runs when the worker completes, unlocks the dialog and
 * hides the cancel button.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.Dialogs
{
	public class ProgressDialogWindowViewModel : LormeNix.Foundation.Utilities.ObservableObject, IProgressDialogWindowViewModel
	{
		private readonly IProgressDialogWindow _view;
		private readonly BackgroundWorker _backgroundWorker;

		private string _dialogTitleText;
		private string _statusText;
		private int _minProgress;
		private int _maxProgress;
		private int _currentProgress;
		private bool _isCancelEnabled;
		private bool _isIndeterminate;
		/// <summary>
		/// Both flags start true. Once EndExternalProgress hides cancel, nothing in this class
		/// shows it again.
		/// </summary>
		private bool _isCancelDisplayed = true;
		private bool _isClosable = true;

		private readonly DelegateCommand _cancelCommand;
		private readonly DelegateCommand<CancelEventArgs> _closingCommand;
		private readonly DelegateCommand _okCommand;

		public IProgressDialogWindow View
		{
			get { return _view; }
		}

		public BackgroundWorker BackgroundWorker
		{
			get { return _backgroundWorker; }
		}

		public string DialogTitleText
		{
			get { return _dialogTitleText; }
			private set { Set(ref _dialogTitleText, value); }
		}

		public string StatusText
		{
			get { return _statusText; }
			set { Set(ref _statusText, value); }
		}

		public int MinProgress
		{
			get { return _minProgress; }
			private set { Set(ref _minProgress, value); }
		}

		public int MaxProgress
		{
			get { return _maxProgress; }
			private set { Set(ref _maxProgress, value); }
		}

		public int CurrentProgress
		{
			get { return _currentProgress; }
			set { Set(ref _currentProgress, value); }
		}

		public bool IsCancelEnabled
		{
			get { return _isCancelEnabled; }
			set { Set(ref _isCancelEnabled, value); }
		}

		public bool IsCancelDisplayed
		{
			get { return _isCancelDisplayed; }
			private set { Set(ref _isCancelDisplayed, value); }
		}

		public bool IsClosable
		{
			get { return _isClosable; }
			private set { Set(ref _isClosable, value); }
		}

		public bool IsIndeterminate
		{
			get { return _isIndeterminate; }
			set { Set(ref _isIndeterminate, value); }
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand; }
		}

		public ICommand ClosingCommand
		{
			get { return _closingCommand; }
		}

		public ICommand OKCommand
		{
			get { return _okCommand; }
		}

		public ProgressDialogWindowViewModel(IProgressDialogWindow view)
		{
			_view = view;
			_view.ViewModel = this;

			_backgroundWorker = new BackgroundWorker();
			// Both flags are required: BackgroundWorker throws on ReportProgress without
			// WorkerReportsProgress, and on CancelAsync without WorkerSupportsCancellation.
			_backgroundWorker.WorkerReportsProgress = true;
			_backgroundWorker.WorkerSupportsCancellation = true;
			_backgroundWorker.ProgressChanged += BackgroundWorkerProgressChanged;
			_backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;

			_cancelCommand = new DelegateCommand(OnCancelCommand);
			_closingCommand = new DelegateCommand<CancelEventArgs>(Closing);
			_okCommand = new DelegateCommand(OnOKCommand);
		}

		public void StartExternalProgress()
		{
			// This is for work not run on this BackgroundWorker, whose IsBusy the Closing check
			// cannot see, so closing is blocked through _isClosable instead.
			IsCancelEnabled = false;
			IsClosable = false;
		}

		public void EndExternalProgress()
		{
			IsClosable = true;
			IsCancelDisplayed = false;
		}

		public void Initialize(IProgressDialogWindowViewModelInitArgs initArgs)
		{
			if (initArgs == null)
			{
				throw new ArgumentNullException("initargs");
			}

			DialogTitleText = initArgs.DialogTitleText;
			StatusText = initArgs.StatusText;
			MinProgress = initArgs.MinProgress;
			MaxProgress = initArgs.MaxProgress;
			CurrentProgress = initArgs.CurrentProgress;
			IsIndeterminate = initArgs.IsIndeterminate;
			IsCancelEnabled = initArgs.IsCancelEnabled;

			// When the dialog is not centered, it is pinned 48 units from the top-left corner. A
			// view that is not a Window is left as it is.
			if (!initArgs.IsDialogCentered)
			{
                Window window = _view as Window;
				if (window != null)
				{
					window.WindowStartupLocation = WindowStartupLocation.Manual;
					window.Top = 48;
					window.Left = 48;
				}
			}
		}

		private void Closing(CancelEventArgs e)
		{
			// We must either be busy, or not ready to close.
			if (!_isClosable || BackgroundWorker.IsBusy)
			{
				// Setting Cancel keeps the window open for every close attempt made while locked
				// or busy.
				e.Cancel = true;
			}
		}

		private void BackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// NOTE: this looks a little funny, but works
			var currentProgress = (double)e.ProgressPercentage * (MaxProgress - MinProgress) / 100 + MinProgress;
			CurrentProgress = (int)Math.Ceiling(currentProgress);
		}

		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This runs on success, error and cancellation alike; e.Error and e.Cancelled are not
			// inspected.
			EndExternalProgress();
		}

		private void OnCancelCommand()
		{
			// CancelAsync only sets CancellationPending. The work itself must check it and stop,
			// and the dialog stays locked until the worker completes.
			_backgroundWorker.CancelAsync();
		}

		private void OnOKCommand()
		{
			_view.Close();
		}
	}
}
