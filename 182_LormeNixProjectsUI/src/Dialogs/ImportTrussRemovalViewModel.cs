/*
 * Backs a dialog that reports a truss removal during import by showing its path in the structure
 * and its path in the model. The caller fills Title and both paths, and the view can toggle
 * IsApplyToAll, which the caller reads after the dialog closes.
 */
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs
{
	public class ImportTrussRemovalViewModel : EmptyViewModel
	{
		private bool _isApplyToAll;
		private string _title;
		private string _pathInStructure;
		private string _pathInModel;

		private readonly DelegateCommand _okCommand;

		public ImportTrussRemovalViewModel()
		{
			// OK is the only command here, and it closes with true.
			this._okCommand = new DelegateCommand(() =>
			{
				OnRequestClose(true);
			});
		}

		public bool IsApplyToAll
		{
			get { return _isApplyToAll; }
			set { Set(ref _isApplyToAll, value); }
		}

		public string Title
		{
			get { return this._title; }
			set { Set(ref this._title, value); }
		}

		public string PathInStructure
		{
			get { return this._pathInStructure; }
			set { Set(ref this._pathInStructure, value); }
		}

		public string PathInModel
		{
			get { return this._pathInModel; }
			set { Set(ref this._pathInModel, value); }
		}

		public ICommand OKCommand
		{
			get { return this._okCommand; }
		}
	}
}
