/*
 * When the user picks another company in the companies grid, it decides which company the detail
 * grid shows. Leaving a company with unsaved edits asks the view model's save/cancel prompt first.
 * If the prompt returns false, focus goes back to the old row and its unsaved data stays on
 * screen. The view model is injected by Unity and is stored as the view's DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities;
using Unity;

namespace LormeNix.TransferCenter.Logic.UI
{
	[ExcludeFromCodeCoverage]
	public partial class AdminCompaniesView : TabItem
	{
		public AdminCompaniesView()
		{
			InitializeComponent();
		}
		[Dependency]
		internal AdminCompaniesViewModel ViewModel
		{
			get => DataContext as AdminCompaniesViewModel;
			set => DataContext = value;
		}
		private void OnCompaniesGrid_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
		{
			// With no previous selection there is nothing unsaved, so the details bind straight to
			// the new item with no prompt.
			if(e.OldItem == null)
			{
				_companyInfoGrid.DataContext = e.NewItem;
			}
			else
			{
				var newSelectedCompanyIndex = _companiesGrid.FindRow(e.NewItem);
				var invalidCompanyIndex = _companiesGrid.FindRow(e.OldItem);

				// The cast assumes every grid row is a UserRegisteredCompanyEditItem and throws
				// for any other item type.
				if (((AdminCompaniesViewModel.UserRegisteredCompanyEditItem)e.OldItem).HasChanges)
				{
					if (ViewModel.PromptSaveCancelDialog())
					{
						_companiesGridView.FocusedRowHandle = _companiesGrid.GetRowHandleByListIndex(newSelectedCompanyIndex);
						_companyInfoGrid.DataContext = e.NewItem;
					}
					else
					{
						// The prompt refused to leave, so focus goes back to the old row and the
						// change of selection is undone.
						_companiesGridView.FocusedRowHandle = _companiesGrid.GetRowHandleByListIndex(invalidCompanyIndex);
						_companyInfoGrid.DataContext = e.OldItem;
					}
				}
				else
				{
					_companiesGridView.FocusedRowHandle = _companiesGrid.GetRowHandleByListIndex(newSelectedCompanyIndex);
					_companyInfoGrid.DataContext = e.NewItem;
				}
			}
		}
	}
}
