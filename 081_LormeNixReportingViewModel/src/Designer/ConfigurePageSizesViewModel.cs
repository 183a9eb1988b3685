using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Printing;
using System.Windows.Data;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This is the view model for configuring standard and custom page sizes.
    /// </summary>
    public class ConfigurePageSizesViewModel: BaseViewModel
    {
        private ReportingRequiredPageSize _selectedPageSize;
        private ObservableCollection<ReportingRequiredPageSize> _pageSizes;
        private bool _isMetricUnit;
        private bool _isLormeNixUser;
        private ICollectionView _availablePages;
        private SortedDictionary<PageMediaSizeName, PageMediaSize> _availableStandardPageSizes;

        /// <summary>
        /// Gets or sets the selected page size.
        /// </summary>
        /// <value>The selected page size.</value>
        public ReportingRequiredPageSize SelectedPageSize
        {
            get
            {
                return _selectedPageSize;
            }
            set
            {
                if (_selectedPageSize != value)
                {
                    _selectedPageSize = value;
                    OnPropertyChanged("SelectedPageSize");
                }
            }
        }


        /// <summary>
        /// Gets the available page sizes.
        /// </summary>
        /// <value>The available pages.</value>
        public ICollectionView AvailablePages
        {
            get
            {
                return _availablePages;
            }
        }

        /// <summary>
        /// Gets the new page size command.
        /// </summary>
        /// <value>The new page size command.</value>
        public DelegateCommand NewPageSizeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the add standard page command.
        /// </summary>
        /// <value>The add standard page command.</value>
        public DelegateCommand AddStandardPageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the edit page size command.
        /// </summary>
        /// <value>The edit page size command.</value>
        public DelegateCommand EditPageSizeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the delete page size command.
        /// </summary>
        /// <value>The delete page size command.</value>
        public DelegateCommand DeletePageSizeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurePageSizesViewModel"/> class.
        /// </summary>
        public ConfigurePageSizesViewModel(bool isMetricUnit)
        {
            _isMetricUnit = isMetricUnit;
            _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;
            _pageSizes = new ObservableCollection<ReportingRequiredPageSize>();
            _availableStandardPageSizes = new SortedDictionary<PageMediaSizeName, PageMediaSize>();

            // populate the list of standard page sizes
            PrintQueue queue = LocalPrintServer.GetDefaultPrintQueue();
            if (queue != null)
            {
                PrintCapabilities capabilities = queue.GetPrintCapabilities();
                if (capabilities != null)
                {
                    foreach (PageMediaSize pageMedia in capabilities.PageMediaSizeCapability)
                    {
                        // Sizes without a standard name cannot be keys, so they are skipped.
                        if (pageMedia.PageMediaSizeName.HasValue)
                        {
                            // If the printer reports the same media name twice, the last one is kept.
                            _availableStandardPageSizes[pageMedia.PageMediaSizeName.Value] = pageMedia;
                        }
                    }
                }
            }

            foreach (ReportingRequiredPageSize pageSize in ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingRequiredPageSizes())
            {
                // Stored sizes that are missing a height or width are not listed at all.
                if (pageSize.Height != null)
                {
                    if (pageSize.Width != null)
                    {
                        _pageSizes.Add(pageSize);
                        if (pageSize.MediaSize != null)
                        {
                            // A standard size that has already been saved is removed from the ones
                            // that can still be added, so it cannot be added a second time.
                            _availableStandardPageSizes.Remove((PageMediaSizeName)pageSize.MediaSize);
                        }
                    }
                }
            }
            _availablePages = CollectionViewSource.GetDefaultView(_pageSizes);
            // The sort is applied to the view, so items added later also appear in order by name.
            _availablePages.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));

            this.NewPageSizeCommand = new DelegateCommand(OnNewPageSize);
            this.AddStandardPageCommand = new DelegateCommand(OnAddStandardPage, CanAddStandardPageSize);
            this.EditPageSizeCommand = new DelegateCommand(OnEditPageSize, CanEditPageSize);
            this.DeletePageSizeCommand = new DelegateCommand(OnDeletePageSize, CanDeletePageSize);
        }

        private bool CanEditPageSize(object parameter)
        {
            // Users may only change their own sizes, but the LormeNix user flag allows changing
            // any size.
            return SelectedPageSize != null && (SelectedPageSize.IsUserDefined || _isLormeNixUser);
        }

        private bool CanDeletePageSize(object parameter)
        {
            return SelectedPageSize != null && (SelectedPageSize.IsUserDefined || _isLormeNixUser);
        }

        private bool CanAddStandardPageSize(object parameter)
        {
            return _availableStandardPageSizes.Count > 0;
        }

        /// <summary>
        /// Handles the NewPageSize command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void OnNewPageSize(object parameter)
        {
            ReportingRequiredPageSize newPageSize = new ReportingRequiredPageSize();
            newPageSize.DisplayNameKey = string.Empty;
            newPageSize.DescriptionKey = string.Empty;
            EditCustomPageSizeViewModel viewModel = new EditCustomPageSizeViewModel(newPageSize, EditMode.AddNew, _isMetricUnit);
            if(new EditCustomPageSizeWindow { DataContext = viewModel }.ShowDialog().GetValueOrDefault())
            {
                _pageSizes.Add(viewModel.Entity);
                SelectedPageSize = viewModel.Entity;
            }
        }

        /// <summary>
        /// Handles the EditPageSize command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void OnEditPageSize(object parameter)
        {
            if (CanEditPageSize(parameter))
            {
                // A clone is edited so that cancelling the dialog leaves the listed size as it
                // was.
                EditCustomPageSizeViewModel viewModel = new EditCustomPageSizeViewModel(_selectedPageSize.Clone() as ReportingRequiredPageSize, EditMode.Edit, _isMetricUnit);
                if(new EditCustomPageSizeWindow { DataContext = viewModel }.ShowDialog().GetValueOrDefault())
                {
                    // On OK the listed item is swapped for the edited copy, which keeps the view
                    // sorted and in step.
                    _pageSizes.Remove(_selectedPageSize);
                    _pageSizes.Add(viewModel.Entity);
                    SelectedPageSize = viewModel.Entity;
                }
            }
        }

        /// <summary>
        /// Handles the DeletePageSize command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void OnDeletePageSize(object parameter)
        {
            // There is no CanDelete check here; the command's can-execute check ensures a size is
            // selected.
            if (WindowHelper.ShowDeleteConfirmationMessage(string.Format(ReportingResourceHelper.GetResourceString("StandardPage_Delete_Confirmation"), _selectedPageSize.DisplayName)))
            {
                List<BrokenRule> errors = ((RootEntityManagerBC<ReportingRequiredPageSize, ReportingRequiredPageSizeManagerBC>)ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>()).Delete(_selectedPageSize);
                if (errors == null || errors.Count == 0)
                {
                    // If the page size is a standard one, we want to add it to the list of standard pages sizes that are available to the user.
                    if (_selectedPageSize.MediaSize != null)
                    {
                        // The size is rebuilt from its stored width and height, so it can be
                        // picked again from the standard list.
                        PageMediaSize pageMedia = new PageMediaSize((PageMediaSizeName)_selectedPageSize.MediaSize, (double)_selectedPageSize.Width, (double)_selectedPageSize.Height);
                        // Add throws if the same media name is already offered.
                        _availableStandardPageSizes.Add((PageMediaSizeName)_selectedPageSize.MediaSize, pageMedia);
                    }
                    _pageSizes.Remove(_selectedPageSize);
                    SelectedPageSize = null;
                }
                else
                {
                    ShowErrorMessages(errors);
                }
            }
        }

        /// <summary>
        /// Handles the AddStandardPage command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void OnAddStandardPage(object parameter)
        {
            SelectStandardPageSizeViewModel viewModel = new SelectStandardPageSizeViewModel(_availableStandardPageSizes.Values, _isMetricUnit);
            if (new SelectStandardPageSizeWindow { DataContext = viewModel }.ShowDialog().GetValueOrDefault() == true)
            {
                _pageSizes.Add(viewModel.StandardReportingPageSize);
                SelectedPageSize = viewModel.StandardReportingPageSize;
                // The name is read from the new selection, which was set on the line above, so
                // this statement has to stay after that assignment.
                _availableStandardPageSizes.Remove((PageMediaSizeName)_selectedPageSize.MediaSize);
            }
        }
    }
}
