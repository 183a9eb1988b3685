/*
 * Backs a dialog that asks whether an imported truss or item is skipped or overwritten, and
 * whether that choice applies to all the rest. The caller sets Title and IsProcessTrussOnly, then
 * reads IsSkipTruss, IsOverwriteTruss and IsApplyToAll once the dialog closes. Apply-to-all and OK
 * both close with true, while Cancel closes with OnRequestClose's default argument.
 */
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs
{
	public class ImportTrussOptionsViewModel : EmptyViewModel
	{
		private bool _isSkipTruss;
		private bool _isOverwriteTruss;
		private bool _isApplyToAll;

		private readonly DelegateCommand _applyToAllCommand;
		private readonly DelegateCommand _okCommand;
		private readonly DelegateCommand _cancelCommand;

		private string _title;
		private bool _isProcessTrussOnly;

		public ImportTrussOptionsViewModel()
		{
			// Overwrite is the preselected choice until the view changes it.
			this._isOverwriteTruss = true;

			this._applyToAllCommand = new DelegateCommand(() =>
			{
				// The backing field is set directly because IsApplyToAll has no setter, so no
				// change notification is raised. It is set before the close so the caller can read
				// it.
				_isApplyToAll = true;
				OnRequestClose(true);
			});

			this._okCommand = new DelegateCommand(() =>
			{
				OnRequestClose(true);
			});

			this._cancelCommand = new DelegateCommand(() =>
			{
				OnRequestClose();
			});
		}

		public string SkipOptionText
		{
			// For example, with IsProcessTrussOnly true this returns the truss-specific skip text,
			// and otherwise the generic item text.
			get { return this.IsProcessTrussOnly ? Resource.ImportTrussOptions_SkipTruss: Resource.ImportTrussOptions_SkipItem; }
		}

		public string OverwriteOptionText
		{
			get { return this.IsProcessTrussOnly ? Resource.ImportTrussOptions_OverwriteTruss: Resource.ImportTrussOptions_OverwriteItem; }
		}

		public bool IsProcessTrussOnly
		{
			get { return this._isProcessTrussOnly; }
			// Notifications go out for the two option texts, whose wording depends on this flag.
			// None is raised for IsProcessTrussOnly itself.
			set
			{
				this._isProcessTrussOnly = value;
				OnPropertyChanged(() => this.SkipOptionText);
				OnPropertyChanged(() => this.OverwriteOptionText);
			}
		}

		public bool IsSkipTruss
		{
			get { return _isSkipTruss; }
			set { Set(ref _isSkipTruss, value); }
		}

		public bool IsOverwriteTruss
		{
			get { return _isOverwriteTruss; }
			set { Set(ref _isOverwriteTruss, value); }
		}

		/// <summary>
		/// Read-only, and set to true only by ApplyToAllCommand.
		/// </summary>
		public bool IsApplyToAll
		{
			get { return _isApplyToAll; }
		}

		public string Title
		{
			get { return this._title; }
			set { Set(ref this._title, value); }
		}

		public ICommand ApplyToAllCommand
		{
			get { return this._applyToAllCommand; }
		}

		public ICommand OKCommand
		{
			get { return this._okCommand; }
		}

		public ICommand CancelCommand
		{
			get { return this._cancelCommand; }
		}
	}
}
