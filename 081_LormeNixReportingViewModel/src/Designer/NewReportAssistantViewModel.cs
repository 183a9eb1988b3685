/*
 * Backs the dialog where a new report's name, image, categories, data context and first-page
 * layout are set. Page size, orientation, margins and section heights are read from and written
 * straight into the report's first DesignReportPage, while private string fields keep the text
 * last entered for each. Validate compares those strings with what the page then reports and flags
 * any difference. Choosing a page size or orientation asks the designer view model for new
 * dimensions and pushes them back through the width and height setters, which then look up the
 * matching predefined size. OkCmd runs Validate, then CommitChanges, then closes; the other two
 * commands open modal pickers and write the chosen value onto the report.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ProjectModel;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Style;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class NewReportAssistantViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// Designer that owns the report being set up; it supplies DesignReport, the page-dimension
        /// calculation and the data summary that CommitChanges refreshes.
        /// </summary>
        DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// This dialog's own summary view model, created in the constructor with context menus
        /// turned off.
        /// </summary>
        DataSummaryUCViewModel _dataSummaryViewModel;
        /// <summary>
        /// Kept as a field so UpdatePageSize can change it without going through the setter, which
        /// would recalculate the page dimensions again.
        /// </summary>
        private bool _isPortraitOrientation = false;

        /// <summary>
        /// Text last entered for each page measure, seeded from the page in the constructor and
        /// updated by the matching setters; Validate reports an invalid size for any of these that
        /// no longer equals the page's current text.
        /// </summary>
        private string _pageWidth;
        private string _pageHeight;
        private string _pageLeftMargin;
        private string _pageTopMargin;
        private string _pageRightMargin;
        private string _pageBottomMargin;
        private string _pageBodyHeight;
        private string _pageHeaderHeight;
        private string _pageFooterHeight;

        private ICommand _okCommand;
        private ICommand _selectReportImageCommand;
        private ICommand _selectReportCategoryCommand;

        /// <summary>
        /// First page of the report; every page property in this dialog reads and writes this page
        /// only.
        /// </summary>
        private DesignReportPage _initialReportPage;

        #region Public Properties

        public DataSummaryUCViewModel DataSummaryViewModel
        {
            get { return _dataSummaryViewModel; }
        }

        /// <summary>
        /// Null only when no designer view model is held; the constructor always sets one, so after
        /// construction this follows the designer's DesignReport.
        /// </summary>
        public DesignReport Report
        {
            get
            {
                if (_designerMainViewModel != null)
                    return _designerMainViewModel.DesignReport;
                else
                    return null;
            }
        }

        /// <summary>
        /// Builds a new list and view on every read, keeping only active sizes that have both a
        /// width and a height, sorted by DisplayName.
        /// </summary>
        public ListCollectionView PageSizes
        {
            get
            {
                List<ReportingRequiredPageSize> reportPageSizes = new List<ReportingRequiredPageSize>();
                
                foreach (ReportingRequiredPageSize onePageSize in ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingRequiredPageSizes())
                {
                    if (onePageSize.IsActive == true && onePageSize.Height.HasValue == true && onePageSize.Width.HasValue == true)
                        reportPageSizes.Add(onePageSize);
                }

                ListCollectionView listCollectionView = new ListCollectionView(reportPageSizes);
                listCollectionView.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayName", System.ComponentModel.ListSortDirection.Ascending));
                return listCollectionView;
            }
        }

        /// <summary>
        /// Text form of the report's categories, null without a report; SelectReportCategoryCmd
        /// raises the change for this property after replacing the collection.
        /// </summary>
        public string ReportCategories
        {
            get
            {
                if (Report != null)
                {
                    return Report.ReportCategories.ToString();
                }

                return null;
            }
        }

        /// <summary>
        /// The getter reads the page, while the setter also records the entered text in the
        /// snapshot field; the other margin and height properties follow the same pattern.
        /// </summary>
        public string LeftPageMargin
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.LeftPageMargin.DisplayOriginal;
                }

                return null;
            }
            set
            {
                // The comparison is against the last entered text, not the page value, so entering
                // the same text again does nothing.
                if (_initialReportPage != null && _pageLeftMargin != value)
                {
                    _pageLeftMargin = value;

                    _initialReportPage.LeftPageMargin.DisplayOriginal = value;

                    OnPropertyChanged("LeftPageMargin");
                }
            }
        }

        public string RightPageMargin
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.RightPageMargin.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageRightMargin != value)
                {
                    _pageRightMargin = value;

                    _initialReportPage.RightPageMargin.DisplayOriginal = value;

                    OnPropertyChanged("RightPageMargin");
                }
            }
        }

        public string TopPageMargin
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.TopPageMargin.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageTopMargin != value)
                {
                    _pageTopMargin = value;

                    _initialReportPage.TopPageMargin.DisplayOriginal = value;

                    OnPropertyChanged("TopPageMargin");
                }
            }
        }

        public string BottomPageMargin
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.BottomPageMargin.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageBottomMargin != value)
                {
                    _pageBottomMargin = value;

                    _initialReportPage.BottomPageMargin.DisplayOriginal = value;

                    OnPropertyChanged("BottomPageMargin");
                }
            }
        }

        public string BodyHeight
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.Body.BodyHeight.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageBodyHeight != value)
                {
                    _pageBodyHeight = value;

                    _initialReportPage.Body.BodyHeight.DisplayOriginal = value;

                    OnPropertyChanged("BodyHeight");
                }
            }
        }

        /// <summary>
        /// Reads and writes the header's DynamicHeight expression; the snapshot it updates is
        /// compared in Validate against PageHeader.Height.DisplayOriginal.
        /// </summary>
        public string PageHeaderHeight
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.PageHeader.DynamicHeight.Expression;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageHeaderHeight != value)
                {
                    _pageHeaderHeight = value;

                    _initialReportPage.PageHeader.DynamicHeight.Expression = value;

                    OnPropertyChanged("PageHeaderHeight");
                }
            }
        }

        public string PageFooterHeight
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.PageFooter.DynamicHeight.Expression;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageFooterHeight != value)
                {
                    _pageFooterHeight = value;

                    _initialReportPage.PageFooter.DynamicHeight.Expression = value;

                    OnPropertyChanged("PageFooterHeight");
                }
            }
        }

        public string InitialPageWidth
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.PageWidth.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageWidth != value)
                {
                    // The finally block runs the size lookup and the notification even if
                    // assigning DisplayOriginal throws, so the selected size and the binding still
                    // refresh.
                    try
                    {
                        _pageWidth = value;

                        _initialReportPage.PageWidth.DisplayOriginal = value;
                    }
                    finally
                    {
                        UpdatePageSize();

                        OnPropertyChanged("InitialPageWidth");
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as InitialPageWidth: record the text, assign it to the page, then run the size
        /// lookup in finally.
        /// </summary>
        public string InitialPageHeight
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.PageHeight.DisplayOriginal;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && _pageHeight != value)
                {
                    try
                    {
                        _pageHeight = value;

                        _initialReportPage.PageHeight.DisplayOriginal = value;
                    }
                    finally
                    {
                        UpdatePageSize();

                        OnPropertyChanged("InitialPageHeight");
                    }
                }
            }
        }

        /// <summary>
        /// A change recalculates width and height for the current page size through the designer
        /// and writes them back through the dimension setters.
        /// </summary>
        public bool IsPortraitOrientation
        {
            get { return _isPortraitOrientation; }
            set
            {
                if (_isPortraitOrientation != value)
                {
                    _isPortraitOrientation = value;

                    UpdatePageDimensions();

                    OnPropertyChanged("IsPortraitOrientation");
                }
            }
        }

        /// <summary>
        /// Storing a size on the page recalculates the dimensions; the width and height setters
        /// then run UpdatePageSize, which sets PageSize again from the lookup for the new layout
        /// values.
        /// </summary>
        public ReportingRequiredPageSize InitialPageSize
        {
            get
            {
                if (_initialReportPage != null)
                {
                    return _initialReportPage.PageSize;
                }

                return null;
            }
            set
            {
                if (_initialReportPage != null && (_initialReportPage.PageSize != value))
                {
                    _initialReportPage.PageSize = value;

                    UpdatePageDimensions();

                    OnPropertyChanged("InitialPageSize");
                }
            }
        }
        #endregion

        /// <summary>
        /// Fixed limits exposed for binding: 50 characters for the name, 200 for the description.
        /// </summary>
        public int NameMaxLength
        {
            get { return 50; }
        }

        public int DescriptionMaxLength
        {
            get { return 200; }
        }

        /// <summary>
        /// Binds the base view model to the report entity in Edit mode; the report must already
        /// have at least one page, because page 0 becomes the page this dialog edits.
        /// </summary>
        public NewReportAssistantViewModel(DesignerMainViewModel viewModel)
            : base(viewModel.DesignReport.ReportEntity, EditMode.Edit)
        {
            _designerMainViewModel = viewModel;

            // Points the dialog's summary at the same report; CommitChanges refreshes the
            // designer's summary, not this one.
            _dataSummaryViewModel = new DataSummaryUCViewModel(viewModel);
            _dataSummaryViewModel.DesignReport = Report;
            _dataSummaryViewModel.ShowContextMenus = false;

            OnPropertyChanged("DataSummaryViewModel");

            _initialReportPage = Report.DesignReportPages[0];

            // The initial orientation comes from the designer settings, not from the page's
            // dimensions; UpdatePageSize adjusts it once a matching predefined size is found.
            _isPortraitOrientation = (ReportDesignerSettings.Instance.DefaultPortraitOrientation == true) ? true : false;

            // Snapshots start equal to the page's current text, so a dialog that changes nothing
            // passes the size checks in Validate.
            _pageWidth = _initialReportPage.PageWidth.DisplayOriginal;
            _pageHeight = _initialReportPage.PageHeight.DisplayOriginal;
            _pageLeftMargin = _initialReportPage.LeftPageMargin.DisplayOriginal;
            _pageTopMargin = _initialReportPage.TopPageMargin.DisplayOriginal;
            _pageRightMargin = _initialReportPage.RightPageMargin.DisplayOriginal;
            _pageBottomMargin = _initialReportPage.BottomPageMargin.DisplayOriginal;
            _pageBodyHeight = _initialReportPage.Body.BodyHeight.DisplayOriginal;
            _pageHeaderHeight = _initialReportPage.PageHeader.Height.DisplayOriginal;
            _pageFooterHeight = _initialReportPage.PageFooter.Height.DisplayOriginal;
        }

        #region ICommands

        /// <summary>
        /// Each command is created on first read and reused afterwards.
        /// </summary>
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

        public ICommand SelectReportImageCommand
        {
            get
            {
                if (_selectReportImageCommand == null)
                {
                    _selectReportImageCommand = new SelectReportImageCmd(this);
                }

                return _selectReportImageCommand;
            }
        }

        public ICommand SelectReportCategoryCommand
        {
            get
            {
                if (_selectReportCategoryCommand == null)
                {
                    _selectReportCategoryCommand = new SelectReportCategoryCmd(this);
                }

                return _selectReportCategoryCommand;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the error list from scratch: base rules, a required and unique name, the page
        /// measures and the primary data context.
        /// </summary>
        public override void Validate()
        {
            this.Errors.Clear();

            base.Validate();

            // A null, empty or whitespace-only name is a required-field error; for example "   "
            // passes the first test but fails after Trim.
            if (string.IsNullOrEmpty(Report.Name) == true)
                this.Errors.Add(new BrokenRule(Entity, "Name", "ReportDefinition_FieldRequired"));
            else if (string.IsNullOrEmpty(Report.Name.Trim()) == true)
                this.Errors.Add(new BrokenRule(Entity, "Name", "ReportDefinition_FieldRequired"));
            else
            {
                // The name lookup finds this report itself when its name is unchanged; comparing
                // Ids keeps that case from being reported as a duplicate.
                Guid id = this.Entity.Id;

                ReportDefinition existingReportDefinition = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetByName(Report.Name);

                if (existingReportDefinition != null && id != existingReportDefinition.Id)
                    this.Errors.Add(new BrokenRule(Entity, "Name", "ReportDefinition_Name_NotUnique"));
            }

            // Each setter stores the typed text and assigns it to the page; if the page then
            // reports different text, that field is flagged as an invalid size.
            if (_initialReportPage.PageWidth.DisplayOriginal != _pageWidth)
                this.Errors.Add(new BrokenRule(this.Entity, "PageWidth", "DesignRSize_InvalidSize"));

            if (_pageHeight != _initialReportPage.PageHeight.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "PageHeight", "DesignRSize_InvalidSize"));

            if (_pageLeftMargin != _initialReportPage.LeftPageMargin.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "LeftPageMargin", "DesignRSize_InvalidSize"));

            if (_pageTopMargin != _initialReportPage.TopPageMargin.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "TopPageMargin", "DesignRSize_InvalidSize"));

            if (_pageRightMargin != _initialReportPage.RightPageMargin.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "RightPageMargin", "DesignRSize_InvalidSize"));

            if (_pageBottomMargin != _initialReportPage.BottomPageMargin.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "BottomPageMargin", "DesignRSize_InvalidSize"));

            if (_pageBodyHeight != _initialReportPage.Body.BodyHeight.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "Body", "DesignRSize_InvalidSize"));

            if (_pageHeaderHeight != _initialReportPage.PageHeader.Height.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "PageHeader", "DesignRSize_InvalidSize"));

            if (_pageFooterHeight != _initialReportPage.PageFooter.Height.DisplayOriginal)
                this.Errors.Add(new BrokenRule(this.Entity, "PageFooter", "DesignRSize_InvalidSize"));

            // A report with no primary context is checked as if it used Project; the error is
            // added when that type is not selectable in the report's descriptor.
            LormeNix.Reporting.ReportEngine.DataContext.DataContextType primaryContextType = Report.PrimaryContextType;

            if (primaryContextType == LormeNix.Reporting.ReportEngine.DataContext.DataContextType.None)
                primaryContextType = LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Project;

            if (ContextTypesDescriptor.IsContextTypeSelectable(Report.ContextTypesDescriptor, primaryContextType) == false)
            {
                this.Errors.Add(new BrokenRule(Entity, "PrimaryContextType", "PrimaryContextType_ErrorMessage_Required"));
            }
        }

        /// <summary>
        /// Closing with a false result is always allowed; only closes with a true result go through
        /// the base checks.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            if (closeResult == false)
                return true;

            return base.CanClose(closeResult);
        }

        /// <summary>
        /// Lets the designer set the page's width and height for the orientation, then routes the
        /// new values through the property setters so the snapshots, the size lookup and the
        /// bindings all update.
        /// </summary>
        private void UpdatePageDimensions()
        {
            _designerMainViewModel.DefineReportPageWidthAndHeight(_initialReportPage, IsPortraitOrientation);

            this.InitialPageHeight = _initialReportPage.PageHeight.DisplayOriginal;
            this.InitialPageWidth = _initialReportPage.PageWidth.DisplayOriginal;
        }

        /// <summary>
        /// The lookup runs only when both entered texts equal the page text; a found size also sets
        /// the orientation, portrait when width is less than height (width 210, height 297 gives
        /// portrait). Otherwise the page gets no predefined size.
        /// </summary>
        private void UpdatePageSize()
        {
            if (_pageWidth == _initialReportPage.PageWidth.DisplayOriginal && _pageHeight == _initialReportPage.PageHeight.DisplayOriginal)
            {
                _initialReportPage.PageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(_initialReportPage.PageWidth.LayoutValue, _initialReportPage.PageHeight.LayoutValue);

                if (_initialReportPage.PageSize != null)
                {
                    // Set on the field, not the property, so UpdatePageDimensions is not
                    // re-entered from inside the dimension setters.
                    _isPortraitOrientation = (_initialReportPage.PageWidth.LayoutValue < _initialReportPage.PageHeight.LayoutValue);

                    this.OnPropertyChanged("IsPortraitOrientation");
                }
            }
            else
                _initialReportPage.PageSize = null;

            OnPropertyChanged("InitialPageSize");
        }

        /// <summary>
        /// Applies the dialog's edits to the designer: refreshes the designer's data summary,
        /// copies each margin's Original value into its dynamic expression, and raises change
        /// notifications on the page parts so bound views reload.
        /// </summary>
        private void CommitChanges()
        {
            _designerMainViewModel.DataSummaryUCViewModel.UpdateItems();

            _initialReportPage.DynamicLeftPageMargin.Expression = _initialReportPage.LeftPageMargin.Original;
            _initialReportPage.DynamicRightPageMargin.Expression = _initialReportPage.RightPageMargin.Original;
            _initialReportPage.DynamicTopPageMargin.Expression = _initialReportPage.TopPageMargin.Original;
            _initialReportPage.DynamicBottomPageMargin.Expression = _initialReportPage.BottomPageMargin.Original;

            _initialReportPage.Body.OnPropertyChanged("BodyHeight");

            _initialReportPage.PageHeader.OnPropertyChanged("Height");
            _initialReportPage.PageFooter.OnPropertyChanged("Height");
            _initialReportPage.OnPropertyChanged("LeftPageMargin");
            _initialReportPage.OnPropertyChanged("RightPageMargin");
            _initialReportPage.OnPropertyChanged("TopPageMargin");
            _initialReportPage.OnPropertyChanged("BottomPageMargin");
            _initialReportPage.OnPropertyChanged("PageHeight");
            _initialReportPage.OnPropertyChanged("PageWidth");

            //To ensure that the Undo/Redo history is completely
            //clear after a change to the page properties.
            Report.UndoRedo.Clear();
        }

        #region Commands

        /// <summary>
        /// Commits and closes only when Validate leaves no errors; otherwise the dialog stays open
        /// with the errors shown.
        /// </summary>
        internal class OkCmd : BaseCommand<NewReportAssistantViewModel>
        {
            public OkCmd(NewReportAssistantViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                ViewModel.Validate();

                if (ViewModel.HasErrors == false)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
            }
        }

        /// <summary>
        /// Opens the shared-image picker as a modal dialog over the active window with the current
        /// image preselected; the report image is replaced only when the dialog returns true.
        /// </summary>
        internal class SelectReportImageCmd : BaseCommand<NewReportAssistantViewModel>
        {
            public SelectReportImageCmd(NewReportAssistantViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                SelectSharedImageWindow window = new SelectSharedImageWindow();

                SharedImageViewModel viewModel = new SharedImageViewModel();

                window.Owner = WindowHelper.GetActiveWindow();
                window.DataContext = viewModel;

                viewModel.SetInitialSelection(ViewModel.Report.Image);

                bool? flag = window.ShowDialog();
                
                if (flag == true)
                {
                    ViewModel.Report.Image = viewModel.CurrentSharedImage;
                }
            }
        }

        /// <summary>
        /// A null or false dialog result leaves the categories untouched; OK replaces the
        /// collection with a new one built from the dialog's list and raises the change for
        /// ReportCategories.
        /// </summary>
        internal class SelectReportCategoryCmd : BaseCommand<NewReportAssistantViewModel>
        {
            public SelectReportCategoryCmd(NewReportAssistantViewModel viewModel) : base(viewModel) { }

            public override void Execute(object parameter)
            {
                ReportCategoriesViewModel viewModel = new ReportCategoriesViewModel(ViewModel.Report.ReportCategories, true);

                ReportCategoriesWindow window = new ReportCategoriesWindow();

                window.DataContext = viewModel;

                bool? result = window.ShowDialog();

                if (result.GetValueOrDefault(false) == true)
                {
                    ViewModel.Report.ReportCategories = new ReportCategoryCollection(viewModel.ReportCategories);
                    ViewModel.OnPropertyChanged("ReportCategories");
                }
            }
        }
        #endregion
    }
}
