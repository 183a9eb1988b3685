/*
 * Wraps the formula builder user-control view model for use in a window. The constructor
 * subscribes to its lock-status event, builds the save-and-close and closing commands, and then
 * initializes it. HasChanges, SaveCommand and the save command's can-execute check all delegate to
 * the inner view model. Lock-status messages it raises are copied into StatusBarMessage. Cleanup
 * removes the constructor's handler before cleaning up the inner view model.
 */
namespace LormeNix.Common.UI.Formulas
{
	using System;
	using System.ComponentModel;
	using System.Windows.Input;
	using LormeNix.Common.UI.Events;
	using LormeNix.Common.UI.UserControls.Formulas;
	using LormeNix.Foundation.UI.Interfaces;
	using LormeNix.Foundation.UI.ViewModel;
	using Prism.Commands;

	/// <summary>
	/// The view model for the formula builder window.
	/// </summary>
	public class FormulaBuilderWindowViewModel : EmptyViewModel, IChangeable, ICleanupable
	{
		#region Data Members

		private readonly FormulaBuilderUCViewModel _formulaBuilderViewModel;
		private readonly DelegateCommand _saveAndCloseCommand;
		private readonly DelegateCommand<CancelEventArgs> _closingCommand;

		/// <summary>
		/// Backing field for the property
		/// </summary>
		private string _statusBarMessage;

		#endregion Data Members

		#region Constructor

		public FormulaBuilderWindowViewModel(FormulaBuilderUCViewModel userControlViewModel)
		{
			_formulaBuilderViewModel = userControlViewModel;
			userControlViewModel.DisplayLockStatus += userControlViewModel_DisplayLockStatus;
			_closingCommand = new DelegateCommand<CancelEventArgs>(Closing);
			// The inner view model's CanSave decides whether SaveAndCloseCommand is enabled.
			_saveAndCloseCommand = new DelegateCommand(SaveAndClose, FormulaBuilderViewModel.CanSave);
			FormulaBuilderViewModel.Initialize();
		}

		#endregion Constructor

		#region Public Properties

		public Boolean HasChanges
		{
			get
			{
				return FormulaBuilderViewModel.HasChanges;
			}
			set
			{
				FormulaBuilderViewModel.HasChanges = value;
			}
		}
		public FormulaBuilderUCViewModel FormulaBuilderViewModel
		{
			get { return _formulaBuilderViewModel; }
		}
		#endregion Public Properties

		#region ICommands

		public ICommand SaveAndCloseCommand
		{
			get { return _saveAndCloseCommand; }
		}

		public ICommand ClosingCommand
		{
			get { return _closingCommand; }
		}

		public String StatusBarMessage
		{
			get { return _statusBarMessage; }
			private set { Set(ref _statusBarMessage, value, "StatusBarMessage"); }
		}

		public ICommand SaveCommand
		{
			get { return FormulaBuilderViewModel.SaveCommand; }
		}
		#endregion ICommands

		#region Public Functions

		public void Cleanup()
		{
			// Removes the handler added in the constructor before the inner view model is cleaned
			// up.
			FormulaBuilderViewModel.DisplayLockStatus -= userControlViewModel_DisplayLockStatus;
			FormulaBuilderViewModel.Cleanup();
		}

		#endregion Public Functions

		#region Private Methods

		/// <summary>
		/// Vetoes the window close only when CancelChanges returns true. Any other result lets the
		/// close go ahead.
		/// </summary>
		private void Closing(CancelEventArgs e)
		{
			if (FormulaBuilderViewModel.CancelChanges() == true)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Requests the close only when Save returns true, so a failed save leaves the window open.
		/// </summary>
		private void SaveAndClose()
		{
			if (FormulaBuilderViewModel.Save() == true)
			{
				OnRequestClose();
			}
		}

		#endregion Private Methods

		#region Event Handlers

		private void userControlViewModel_DisplayLockStatus(Object sender, DisplayStatusBarMessageEventArgs e)
		{
			StatusBarMessage = e.Message;
		}

		#endregion Event Handlers
	}
}
