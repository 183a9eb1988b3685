using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.UI.Utilities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Libraries.UI
{
	/// <summary>
	/// Removes the selected trusses of the current library through the view model.
	/// </summary>
	public class DeleteTrussCommand : ICommand
	{
		#region Private Variables
		private TrussLibraryViewModel viewModel;
		#endregion

		#region Constructors
		public DeleteTrussCommand(TrussLibraryViewModel viewModel)
		{
			this.viewModel = viewModel;
		}
		#endregion

		#region Public Methods
		public void Execute(object parameter)
		{
			List<TrussMetaData> selectedTrusses = viewModel.SelectedTrusses;
			if (selectedTrusses.Count > 0)
			{
				WaitCursor.Enabled = true;

				// Set the SelectedItemHasChanged to 'false', as we don't want to prompt the user,
				// unless they return to that Truss.
				viewModel.Trusses_SelectionChanged(null);

				// If all of them are selected, it's faster to call the delete on the library
				if (selectedTrusses.Count == viewModel.TrussesFilteredByLibrary.Count)
				{
					// A selection count equal to the library's filtered count means every truss in
					// the library is selected.
					viewModel.RemoveAllTrusses();
				}
				else
				{
					foreach (TrussMetaData selectedTruss in selectedTrusses)
					{
						viewModel.RemoveTruss(selectedTruss);
					}
				}

				// Done
				WaitCursor.Enabled = false;
			}
		}

		public bool CanExecute(object parameter)
		{
			// Disables the command while nothing is selected; Execute checks the count again
			// itself.
			return (viewModel.SelectedTrusses.Count > 0);
		}
		#endregion

		public event System.EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}
	}
}
