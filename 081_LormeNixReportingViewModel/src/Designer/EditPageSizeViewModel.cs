/*
 * Lets the user pick a page size and orientation. The constructor takes the current size and sets
 * portrait when height exceeds width, so 210 by 297 is portrait while a square such as 300 by 300
 * is not. OK only closes with true; SelectedPageSize and PortraitOrientation carry the choice.
 */
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ViewModel.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class EditPageSizeViewModel : BaseViewModel
	{
		private ICommand _okCommand;
		private ReportingRequiredPageSize _selectedPageSize;
		private bool _portraitOrientation;

		public EditPageSizeViewModel(ReportingRequiredPageSize pageSize, double width, double height)
		{
			_selectedPageSize = pageSize;
			_portraitOrientation = height > width;
		}

		/// <summary>
		/// Every get queries the manager again and returns a new view, so each binding refresh
		/// rebuilds the list.
		/// </summary>
		public ListCollectionView AvailablePageSizes
		{
			get
			{
				ReadOnlyObservableCollection<ReportingRequiredPageSize> results = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingRequiredPageSizes();
				List<ReportingRequiredPageSize> fileReadyResults = new List<ReportingRequiredPageSize>();
				foreach (ReportingRequiredPageSize item in results)
				{
					// Comparing to true also drops entries whose IsActive is null; sizes missing
					// either dimension are dropped too.
					if (item.IsActive == true)
					{
						if (item.Height != null && item.Width != null)
							fileReadyResults.Add(item);
					}
				}

				ListCollectionView view = new ListCollectionView(fileReadyResults);
				// Sorted by DisplayName, ascending.
				view.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
				return view;
			}
		}

		public ReportingRequiredPageSize SelectedPageSize
		{
			get => _selectedPageSize;
			set
			{
				if (_selectedPageSize != value)
				{
					_selectedPageSize = value;
					OnPropertyChanged("SelectedPageSize");
				}
			}
		}

		public bool PortraitOrientation
		{
			get => _portraitOrientation;
			set
			{
				if (_portraitOrientation != value)
				{
					_portraitOrientation = value;
					OnPropertyChanged("PortraitOrientation");
				}
			}
		}

		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OkCmd(this);
				}

				return _okCommand;
			}
		}

		#region Commands

		internal class OkCmd : BaseCommand<EditPageSizeViewModel>
		{
			public OkCmd(EditPageSizeViewModel viewModel)
				: base(viewModel)
			{ }

			public override void Execute(object parameter)
			{
				ViewModel.Close(true);
			}
		}
		#endregion
	}
}
