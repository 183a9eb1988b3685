/*
 * Lets the user reorder a design report's pages on a copy and applies the new order only on OK.
 * The constructor copies the report's pages into an ObservableCollection. The up and down commands
 * move SelectedReportPage within that copy, so the report is untouched until OkCmd calls
 * CommitChanges and then closes with true. Each command is a nested class that its property
 * creates on first access and then reuses.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Reports;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class ArrangeDesignReportPagesViewModel : BaseViewModel
	{
		#region Private Data Members
		private ICommand _okCommand;
		private ICommand _moveReportPageUpCommand;
		private ICommand _moveReportPageDownCommand;
		private DesignReportPage _selectedReportPage;
		private ObservableCollection<DesignReportPage> _reportPages;
		private DesignReport _designReport;
		#endregion // Private Data Members

		public ArrangeDesignReportPagesViewModel(DesignReport designReport)
		{
			_designReport = designReport;
			// A copy is used so that closing without OK leaves the report's page order as it was.
			_reportPages = new ObservableCollection<DesignReportPage>(designReport.DesignReportPages);
		}

		#region Accessors
		public DesignReportPage SelectedReportPage
		{
			get { return _selectedReportPage; }
			set
			{
				if (_selectedReportPage != value)
				{
					_selectedReportPage = value;
					OnPropertyChanged("SelectedReportPage");
				}
			}
		}

		public ObservableCollection<DesignReportPage> ReportPages
		{
			get { return _reportPages; }
		}

		#endregion // Accessors

		#region Commands

		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
					_okCommand = new OkCmd(this);
				return _okCommand;
			}
		}

		public ICommand MoveReportPageUpCommand
		{
			get
			{
				if (_moveReportPageUpCommand == null)
					_moveReportPageUpCommand = new MoveReportPageUpCmd(this);
				return _moveReportPageUpCommand;
			}
		}

		public ICommand MoveReportPageDownCommand
		{
			get
			{
				if (_moveReportPageDownCommand == null)
					_moveReportPageDownCommand = new MoveReportPageDownCmd(this);
				return _moveReportPageDownCommand;
			}
		}
		#endregion

		#region Command Implementations

		/// <summary>
		/// The report's page list is cleared and refilled with the same page objects in the copy's
		/// order. For example, a copy [P3,P1,P2] becomes the report order P3, P1, P2, with no pages
		/// added or removed.
		/// </summary>
		private void CommitChanges()
		{
			_designReport.DesignReportPages.Clear();
			foreach (DesignReportPage page in _reportPages)
				_designReport.DesignReportPages.Add(page);
		}

		#region OkCmd
		internal class OkCmd : BaseCommand<ArrangeDesignReportPagesViewModel>
		{

			public OkCmd(ArrangeDesignReportPagesViewModel viewModel)
				: base(viewModel)
			{
			}

			public override void Execute(Object parameter)
			{
				ViewModel.CommitChanges();
				ViewModel.Close(true);
			}
		}
		#endregion

		#region MoveReportPageUpCmd
		internal class MoveReportPageUpCmd : BaseCommand<ArrangeDesignReportPagesViewModel>
		{

			public MoveReportPageUpCmd(ArrangeDesignReportPagesViewModel viewModel)
				: base(viewModel)
			{
			}

			/// <summary>
			/// This returns false when nothing is selected or when the selected page is already
			/// first.
			/// </summary>
			public override bool CanExecute(Object parameter)
			{
				if (ViewModel.SelectedReportPage != null)
					return (ViewModel.ReportPages.IndexOf(ViewModel.SelectedReportPage) > 0);
				return false;
			}

			public override void Execute(Object parameter)
			{
				// The index is checked again here, so an Execute call made without CanExecute
				// cannot move index 0 or a page that is not in the list.
				int currentIndex = ViewModel.ReportPages.IndexOf(ViewModel.SelectedReportPage);
				if (currentIndex > 0)
				{
					// Move shifts the page in place. For [a,b,c] with c selected, index 2 moves to
					// 1, giving [a,c,b].
					ViewModel.ReportPages.Move(currentIndex, currentIndex - 1);
					// The selected page itself is unchanged; the notification only tells bindings
					// to check it again after the reorder.
					ViewModel.OnNonEntityPropertyChanged("SelectedReportPage");
				}
			}
		}
		#endregion

		#region MoveReportPageDownCmd
		internal class MoveReportPageDownCmd : BaseCommand<ArrangeDesignReportPagesViewModel>
		{

			public MoveReportPageDownCmd(ArrangeDesignReportPagesViewModel viewModel)
				: base(viewModel)
			{
			}

			public override bool CanExecute(Object parameter)
			{
				if (ViewModel.SelectedReportPage != null)
				{
					int currentIndex = ViewModel.ReportPages.IndexOf(ViewModel.SelectedReportPage);
					int lastItemPosition = ViewModel.ReportPages.Count - 1;
					// A value of -1 means the selected page is not in the list. With three pages,
					// only indexes 0 and 1 can move down.
					if (currentIndex > -1 && currentIndex < lastItemPosition)
					{
						return true;
					}
				}
				return false;
			}

			public override void Execute(Object parameter)
			{
				int currentIndex = ViewModel.ReportPages.IndexOf(ViewModel.SelectedReportPage);
				int lastItemPosition = ViewModel.ReportPages.Count - 1;

				if (currentIndex > -1 && currentIndex < lastItemPosition)
				{
					// For [a,b,c] with a selected, index 0 moves to 1, giving [b,a,c].
					ViewModel.ReportPages.Move(currentIndex, currentIndex + 1);
					ViewModel.OnNonEntityPropertyChanged("SelectedReportPage");
				}
			}
		}
		#endregion

		#endregion // Command Implementations
	}
}
