/*
 * Lets the user pick one of a supplied set of standard print media sizes and turns the choice into
 * a new required page size record. The constructor wraps each PageMediaSize in a
 * StandardPageDescription, which works out the display name, the description and the formatted
 * dimensions up front, and shows them through a view sorted by name. The OK command is enabled
 * only while a page is selected. Running it builds the record in Validation and rejects it when
 * its display name key is already in use; otherwise it hands the record to the custom page size
 * edit dialog before closing with a positive result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Globalization;
using System.Printing;
using System.Windows.Data;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// ViewModel for Select standard page size window.
    /// </summary>
    public class SelectStandardPageSizeViewModel : BaseViewModel
    {
        #region Inner Structure

        /// <summary>
        /// StandardPageDescription.
        /// </summary>
        public class StandardPageDescription
        {
            private string _name;
            private string _dimension;
            private string _description;
            private PageMediaSize _pageSize;

            /// <summary>
            /// Returns visual dimension of the standard page.
            /// </summary>
            public string Dimension
            {
                get { return _dimension; }
            }

            /// <summary>
            /// Returns visual name of the standard page.
            /// </summary>
            public string Name
            {
                get { return _name; }
            }

            public string Description
            {
                get { return _description; }
            }

            public PageMediaSize PageSize
            {
                get { return _pageSize; }
            }

            /// <summary>
            /// Constructor for StandardPageDescription.
            /// </summary>
            /// <param name="useMetricUnit">if true; the units are cm,else inch</param>
            public StandardPageDescription(PageMediaSize pageSize, bool useMetricUnit)
            {
                _pageSize = pageSize;
                // The media size name enum value, as text, becomes the full description.
                _description = _pageSize.PageMediaSizeName.ToString();
                // Name is the description cut to at most 25 characters, and Math.Min keeps
                // Substring in range for shorter text: a 10-character description is kept whole,
                // while a 30-character one loses its last 5.
                _name = _description.Substring(0, Math.Min(_description.Length, 25));
                // A size without both width and height gets no dimension text, so Dimension stays
                // null for it.
                if (_pageSize.Width != null && _pageSize.Height != null)
                {
                    RSizeUnit sizeUnit = RSizeUnit.Inches;
                    if (useMetricUnit)
                        sizeUnit = RSizeUnit.Centimetres;

                    // Width and height arrive in 1/96-inch units and are converted to inches, or
                    // centimetres when metric units were requested.
                    string width = RSize.Format(_pageSize.Width.Value, RSizeUnit.WpfUnits, sizeUnit,
                                                 CultureInfo.CurrentCulture);
                    string height = RSize.Format(_pageSize.Height.Value, RSizeUnit.WpfUnits, sizeUnit,
                                                 CultureInfo.CurrentCulture);
                    // Joins the two formatted values as "width x height".
                    _dimension = string.Format("{0} x {1}", width, height);
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Sorted view over the descriptions that are built once in the constructor.
        /// </summary>
        private ListCollectionView _availableStandardPageSizes;
        private StandardPageDescription _selectedStandardPage;
        /// <summary>
        /// Kept so the follow-on edit dialog shows sizes in the same unit as this list.
        /// </summary>
        private bool _isMetricUnit;
        /// <summary>
        /// Set each time Validation runs with a selection; the OK handler and callers read it
        /// through StandardReportingPageSize.
        /// </summary>
        private ReportingRequiredPageSize _standardReportingPageSize;

        #endregion

        #region Properties

        /// <summary>
        /// Available standard page sizes.
        /// </summary>
        public ListCollectionView AvailableStandardPageSizes
        {
            get { return _availableStandardPageSizes; }
        }

        /// <summary>
        /// Gets or sets selected standard page size.
        /// </summary>
        public StandardPageDescription SelectedStandardPage
        {
            get { return _selectedStandardPage; }
            set
            {
                // The change notification is raised only when a different object is assigned.
                if (_selectedStandardPage != value)
                {
                    _selectedStandardPage = value;
                    OnPropertyChanged("SelectedStandardPage");
                }
            }
        }

        /// <summary>
        /// Gets standard ReportingRequiredPageSize.
        /// </summary>
        public ReportingRequiredPageSize StandardReportingPageSize
        {
            get { return _standardReportingPageSize; }
        }

        public DelegateCommand OkCommand { get; private set; }

        #endregion

        /// <summary>
        /// Constructor for SelectStandardPageSizeViewModel.
        /// </summary>
        public SelectStandardPageSizeViewModel(ICollection<PageMediaSize> standardPageSizes, bool isMetricUnit)
        {
            _isMetricUnit = isMetricUnit;
            List<StandardPageDescription> standardPageDescriptions = new List<StandardPageDescription>();
            foreach (PageMediaSize standardPageSize in standardPageSizes)
            {
                standardPageDescriptions.Add(new StandardPageDescription(standardPageSize, isMetricUnit));
            }
            _availableStandardPageSizes = new ListCollectionView(standardPageDescriptions);
            // Sorting by Name orders entries by their truncated names, not by the order of the
            // input collection.
            _availableStandardPageSizes.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            // AllowOkCommand gates OnOkCommand, so the handler runs only while a page is selected.
            OkCommand = new DelegateCommand(OnOkCommand, AllowOkCommand);
        }

        private List<BrokenRule> Validation()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (_selectedStandardPage != null)
            {
                // Builds a fresh record with a new Guid on each run. Width and height stay in WPF
                // units and are cast to float, the media size enum becomes its integer value, and
                // the binary field is left empty. The name, width and height must have values
                // here, since Value is read on each.
                _standardReportingPageSize = new ReportingRequiredPageSize(Guid.NewGuid(), _selectedStandardPage.Name,
                                             _selectedStandardPage.Description,
                                             (int)_selectedStandardPage.PageSize.PageMediaSizeName.Value, (float)_selectedStandardPage.PageSize.Width.Value,
                                             (float)_selectedStandardPage.PageSize.Height.Value, new SqlBinary(), true, true);
                // A clash on the display name key is reported as a broken rule rather than thrown,
                // and the record stays assigned in the field either way.
                if (!ReportingRequiredPageSizeManagerBC.IsDisplayNameKeyUnique(_standardReportingPageSize))
                {
                    brokenRules.Add(new BrokenRule(_standardReportingPageSize, "DisplayNameKey", "ReportingRequiredPageSize_Error_NameNotUnique", new string[] { _standardReportingPageSize.DisplayNameKey }));
                }
            }
            return brokenRules;
        }

        private bool AllowOkCommand(object parameter)
        {
            return _selectedStandardPage != null ? true : false;
        }

        #region comamands

        private void OnOkCommand(object parameter)
        {
            List<BrokenRule> brokenRules = Validation();
            // Only a record that passed validation goes to the edit dialog, which opens in add-new
            // mode with the same unit setting.
            if (brokenRules == null || brokenRules.Count == 0)
            {
                EditCustomPageSizeViewModel viewModel = new EditCustomPageSizeViewModel(_standardReportingPageSize, EditMode.AddNew, _isMetricUnit);
                EditCustomPageSizeWindow editPageSizeWindow = new EditCustomPageSizeWindow();
                editPageSizeWindow.DataContext = viewModel;
                // Cancelling the edit dialog leaves this window open with its selection, so the
                // user can pick again.
                if (editPageSizeWindow.ShowDialog() != true)
                    return;
            }
            // A duplicate name key shows the errors and keeps the window open instead of closing
            // it.
            if (brokenRules != null && brokenRules.Count > 0)
            {
                ShowErrorMessages(brokenRules);
                return;
            }
            // Reached only when validation passed and the edit dialog was confirmed.
            Close(true);
        }

        #endregion
    }
}
