/*
 * Holds the view models for the current report page's header, body and footer and for the page
 * canvas, and tracks which of these four is selected. InitializeLayoutDesignViewModels must run
 * each time the current page changes. It moves the property-change handler from the old page's
 * parts to the new page's parts and builds fresh part and canvas view models. The selection flags
 * have public setters and nothing in this class writes them. The select commands only ask the main
 * view model's selection manager to select something, and their CanExecute copies the flags back
 * onto checkable ribbon buttons. The lookup helpers map the flags, or a design item, to the
 * matching part view model.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DesignerViewModel : BaseViewModel
    {
		#region Fields

        /// <summary>
        /// Shared with every part view model and the canvas view model. The commands reach the
        /// selection manager and the current page through it.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;
        /// <summary>
        /// One flag for each of the three parts, plus one for the page. Nothing stops more than one
        /// from being true, so the part lookups settle ties by checking body first, then header,
        /// then footer.
        /// </summary>
        private bool _headerItemSelected;
        private bool _footerItemSelected;
        private bool _bodyItemSelected;
        private bool _pageItemSelected;
        private LayoutDesignControlViewModel _headerLayoutDesignViewModel;
        private LayoutDesignControlViewModel _bodyLayoutDesignViewModel;
        private LayoutDesignControlViewModel _footerLayoutDesignViewModel;
        /// <summary>
        /// InitializeLayoutDesignViewModels disposes the previous instance before it assigns a new
        /// one.
        /// </summary>
        private ReportPageLayoutCanvasViewModel _reportPageDesignViewModel;
        
        /// <summary>
        /// These three are created lazily by their property getters and then cached.
        /// </summary>
        private ICommand _selectHeaderCommand;
        private ICommand _selectBodyCommand;
        private ICommand _selectFooterCommand;

        #endregion

        #region Properties

        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
        }
        public bool HeaderItemSelected
        {
            get { return _headerItemSelected; }
            set
            {
                // The change notification fires only when the value actually changes, so writing
                // the same value twice raises nothing. The other setters below follow the same
                // pattern, comparing references for the view model properties.
                if (value != _headerItemSelected)
                {
                    _headerItemSelected = value;
                    OnPropertyChanged("HeaderItemSelected");
                }
            }
        }
        public bool FooterItemSelected
        {
            get { return _footerItemSelected; }
            set
            {
                if (value != _footerItemSelected)
                {
                    _footerItemSelected = value;
                    OnPropertyChanged("FooterItemSelected");
                }
            }
        }
        public bool BodyItemSelected
        {
            get { return _bodyItemSelected; }
            set
            {
                if (value != _bodyItemSelected)
                {
                    _bodyItemSelected = value;
                    OnPropertyChanged("BodyItemSelected");
                }
            }
        }
        public bool PageItemSelected
        {
            get { return _pageItemSelected; }
            set
            {
                if (value != _pageItemSelected)
                {
                    _pageItemSelected = value;
                    OnPropertyChanged("PageItemSelected");
                }
            }
        }
        public ReportPageLayoutCanvasViewModel ReportPageDesignViewModel
        {
            get { return _reportPageDesignViewModel; }
            set
            {
                if (_reportPageDesignViewModel != value)
                {
                    _reportPageDesignViewModel = value;
                    OnPropertyChanged("ReportPageDesignViewModel");
                }
            }
        }
        public LayoutDesignControlViewModel HeaderLayoutDesignViewModel
        {
            get { return _headerLayoutDesignViewModel; }
            set
            {
                if (_headerLayoutDesignViewModel != value)
                {
                    _headerLayoutDesignViewModel = value;
                    OnPropertyChanged("HeaderLayoutDesignViewModel");
                }
            }
        }
        
        public LayoutDesignControlViewModel BodyLayoutDesignViewModel
        {
            get { return _bodyLayoutDesignViewModel; }
            set
            {
                if (_bodyLayoutDesignViewModel != value)
                {
                    _bodyLayoutDesignViewModel = value;
                    OnPropertyChanged("BodyLayoutDesignViewModel");
                }
            }
        }
        public LayoutDesignControlViewModel FooterLayoutDesignViewModel
        {
            get { return _footerLayoutDesignViewModel; }
            set
            {
                if (_footerLayoutDesignViewModel != value)
                {
                    _footerLayoutDesignViewModel = value;
                    OnPropertyChanged("FooterLayoutDesignViewModel");
                }
            }
        }

        #endregion

        #region Commands

        #region SelectHeaderCommand

        /// <summary>
        /// Nested command that reaches the owning view model through ViewModel. The body and footer
        /// commands below differ only in which part they select and which flag they report.
        /// </summary>
        internal class SelectHeaderCmd : BaseCommand<DesignerViewModel>
        {
            public SelectHeaderCmd(DesignerViewModel viewModel)
                : base(viewModel)
            {
            }

            #region ICommand

            public override bool CanExecute(object parameter)
            {
                // The cast succeeds only when a checkable ribbon control queries the command. For
                // any other caller, the checked state is left alone and the command still reports
                // that it can run.
                ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter icommandParameter = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
                if (icommandParameter != null)
                {
                    // Marks the query handled and makes the button appear checked exactly while
                    // HeaderItemSelected is true. The command itself is always enabled.
                    icommandParameter.Handled = true;
                    icommandParameter.IsChecked = ViewModel.HeaderItemSelected;
                }
                return true;
            }

            public override void Execute(object parameter)
            {
                // Insert mode is switched off before the selection request is made.
                ViewModel.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                // Selects the header of whichever page is current at the moment of execution. The
                // HeaderItemSelected flag is not changed here.
                ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(ViewModel.DesignerMainViewModel.CurrentDesignReportPage.PageHeader);
            }

            #endregion
        }

        #endregion

        #region SelectBodyCommand

        /// <summary>
        /// Same pattern as SelectHeaderCmd, but it selects the body and reports BodyItemSelected.
        /// </summary>
        internal class SelectBodyCmd : BaseCommand<DesignerViewModel>
        {
            public SelectBodyCmd(DesignerViewModel viewModel)
                : base(viewModel)
            {
            }

            #region ICommand

            public override bool CanExecute(object parameter)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter icommandParameter = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
                if (icommandParameter != null)
                {
                    icommandParameter.Handled = true;
                    icommandParameter.IsChecked = ViewModel.BodyItemSelected;
                }
                return true;
            }

            public override void Execute(object parameter)
            {
                ViewModel.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(ViewModel.DesignerMainViewModel.CurrentDesignReportPage.Body);
            }

            #endregion
        }

        #endregion

        #region SelectFooterCommand

        /// <summary>
        /// Same pattern as SelectHeaderCmd, but it selects the page footer and reports
        /// FooterItemSelected.
        /// </summary>
        internal class SelectFooterCmd : BaseCommand<DesignerViewModel>
        {
            public SelectFooterCmd(DesignerViewModel viewModel)
                : base(viewModel)
            {
            }

            #region ICommand

            public override bool CanExecute(object parameter)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter icommandParameter = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
                if (icommandParameter != null)
                {
                    icommandParameter.Handled = true;
                    icommandParameter.IsChecked = ViewModel.FooterItemSelected;
                }
                return true;
            }

            public override void Execute(object parameter)
            {
                ViewModel.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                ViewModel.DesignerMainViewModel.SelectionManager.SelectItem(ViewModel.DesignerMainViewModel.CurrentDesignReportPage.PageFooter);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Built on first read and cached, so every binding receives the same command instance.
        /// </summary>
        public ICommand SelectHeaderCommand
        {
            get
            {
                if (_selectHeaderCommand == null)
                {
                    _selectHeaderCommand = new SelectHeaderCmd(this);
                }
                return _selectHeaderCommand;
            }
        }
        public ICommand SelectBodyCommand
        {
            get
            {
                if (_selectBodyCommand == null)
                {
                    _selectBodyCommand = new SelectBodyCmd(this);
                }
                return _selectBodyCommand;
            }
        }
        public ICommand SelectFooterCommand
        {
            get
            {
                if (_selectFooterCommand == null)
                {
                    _selectFooterCommand = new SelectFooterCmd(this);
                }
                return _selectFooterCommand;
            }
        }
        /// <summary>
        /// Unlike the three lazily built commands above, this one is created in the constructor and
        /// wraps the private SelectPage and CanExecuteSelectPage methods.
        /// </summary>
        public DelegateCommand SelectPageCommand
        {
            get;
            private set;
        }

        #endregion

        #region Constructor

        public DesignerViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;

            SelectPageCommand = new DelegateCommand(SelectPage, CanExecuteSelectPage);
        }
		#endregion

        #region Methods
        
        /// <summary>
        /// Rewires the designer from one page to another. Either argument may be null; pass null as
        /// the old page on the first call.
        /// </summary>
        internal void InitializeLayoutDesignViewModels(DesignReportPage oldDesignReportPage, DesignReportPage newDesignReportPage)
        {
            #region Handle previous ones

            if (oldDesignReportPage != null)
            {
                // Removing with a newly created delegate works because delegates compare equal
                // when they have the same target and method. Without these removals, the old
                // page's parts would keep calling OnReportPartPropertyChanged.
                oldDesignReportPage.PageHeader.PropertyChanged -= new PropertyChangedEventHandler(OnReportPartPropertyChanged);
                oldDesignReportPage.Body.PropertyChanged -= new PropertyChangedEventHandler(OnReportPartPropertyChanged);
                oldDesignReportPage.PageFooter.PropertyChanged -= new PropertyChangedEventHandler(OnReportPartPropertyChanged);
            }
            #endregion

            // When the new page is null, the old handlers are detached but all four view model
            // properties keep pointing at the old objects.
            if (newDesignReportPage != null)
            {
                #region Header
                newDesignReportPage.PageHeader.PropertyChanged += new PropertyChangedEventHandler(OnReportPartPropertyChanged);

                HeaderLayoutDesignViewModel = new Designer.LayoutDesignControlViewModel(newDesignReportPage.PageHeader, this, DesignerMainViewModel);
                #endregion

                #region Body
                newDesignReportPage.Body.PropertyChanged += new PropertyChangedEventHandler(OnReportPartPropertyChanged);

                BodyLayoutDesignViewModel = new Designer.LayoutDesignControlViewModel(newDesignReportPage.Body, this, DesignerMainViewModel);

                #endregion

                #region Footer
                newDesignReportPage.PageFooter.PropertyChanged += new PropertyChangedEventHandler(OnReportPartPropertyChanged);

                FooterLayoutDesignViewModel = new Designer.LayoutDesignControlViewModel(newDesignReportPage.PageFooter, this, DesignerMainViewModel);
                #endregion

                // The property is null on the first call, so there is nothing to dispose then.
                if (ReportPageDesignViewModel != null)
                    ReportPageDesignViewModel.Dispose();

                ReportPageDesignViewModel = new ReportPageLayoutCanvasViewModel(newDesignReportPage, this, DesignerMainViewModel);
            }
        }

        /// <summary>
        /// Forwards the refresh to each part view model that exists. Before the first page is set
        /// up, all three are null and the call does nothing.
        /// </summary>
        internal void OnUpdateSelectionFilterState()
        {
            if (HeaderLayoutDesignViewModel != null)
                HeaderLayoutDesignViewModel.OnUpdateSelectionFilterState();

            if (BodyLayoutDesignViewModel != null)
                BodyLayoutDesignViewModel.OnUpdateSelectionFilterState();

            if (FooterLayoutDesignViewModel != null)
                FooterLayoutDesignViewModel.OnUpdateSelectionFilterState();
        }

        /// <summary>
        /// Picks by flag in the order body, header, footer. For example, with body false and both
        /// header and footer true, it returns the header view model. It returns null when no part
        /// flag is set, including when only PageItemSelected is true.
        /// </summary>
        internal LayoutDesignControlViewModel GetSelectedPartControlModel()
        {
            if (_bodyItemSelected)
                return _bodyLayoutDesignViewModel;
            else if (_headerItemSelected)
                return _headerLayoutDesignViewModel;
            else if (_footerItemSelected)
                return _footerLayoutDesignViewModel;

            return null;
        }
        /// <summary>
        /// Uses the same order as GetSelectedPartControlModel, but skips a flag whose view model is
        /// null and falls through to the next one. For example, if body is flagged but has no view
        /// model and header is flagged, the header's part is returned. The result is null when no
        /// match is found.
        /// </summary>
        internal DesignReportPart GetSelectedReportPart()
        {
            DesignReportPart designReportPart = null;
            if (_bodyItemSelected && _bodyLayoutDesignViewModel != null)
                designReportPart = _bodyLayoutDesignViewModel.ReportPart;
            else if (_headerItemSelected && _headerLayoutDesignViewModel != null)
                designReportPart = _headerLayoutDesignViewModel.ReportPart;
            else if (_footerItemSelected && _footerLayoutDesignViewModel != null)
                designReportPart = _footerLayoutDesignViewModel.ReportPart;

            return designReportPart;
        }
        /// <summary>
        /// Returns a page only while the page flag is set and a canvas view model exists. Otherwise
        /// it returns null.
        /// </summary>
        internal DesignReportPage GetSelectedReportPage()
        {
            if (PageItemSelected && _reportPageDesignViewModel != null)
                return _reportPageDesignViewModel.ReportPage;

            return null;
        }
        
        /// <summary>
        /// If the item is itself a part, the type check short-circuits, so TryFindAncestor is never
        /// called and itemToScan remains the item. Otherwise itemToScan becomes the part ancestor
        /// found by TryFindAncestor. The part is then matched by reference against the three part
        /// view models; an item from some other page's part gives null.
        /// </summary>
        internal LayoutDesignControlViewModel GetPartControlModelFromItem(ObservableItem item)
        {
            ObservableItem itemToScan=item;
            if (item is DesignReportPart ||item.TryFindAncestor(typeof(DesignReportPart),out itemToScan))
            {
                if(itemToScan==_headerLayoutDesignViewModel.ReportPart)
                {
                    return this._headerLayoutDesignViewModel;
                }
                else if (itemToScan == _bodyLayoutDesignViewModel.ReportPart)
                {
                    return this._bodyLayoutDesignViewModel;
                }
                else if (itemToScan == _footerLayoutDesignViewModel.ReportPart)
                {
                    return this._footerLayoutDesignViewModel;
                }
            }

            return null;
        }
        /// <summary>
        /// Finds which part the root belongs to by comparing against the current page's parts, then
        /// strips the root and its descendants from that part's view model. If no part ancestor
        /// matches, nothing is removed.
        /// </summary>
        internal void RemoveVisualItemHierarchy(VisualDesignItem root)
        {
            DesignReportPage designReportPage = this.DesignerMainViewModel.CurrentDesignReportPage;
            LayoutDesignControlViewModel viewModel = null;
            ObservableItem itemToScan = null;
            if (root.TryFindAncestor(typeof(DesignReportPart), out itemToScan))
            {
                if (itemToScan == designReportPage.PageHeader)
                    viewModel = _headerLayoutDesignViewModel;
                else if (itemToScan == designReportPage.Body)
                    viewModel = _bodyLayoutDesignViewModel;
                else if (itemToScan == designReportPage.PageFooter)
                    viewModel = _footerLayoutDesignViewModel;

                if (viewModel != null)
                    RemoveVisualItemRecursive(viewModel, root);
            }
        }
        /// <summary>
        /// Post-order removal: children are removed before their parent. For a root A with children
        /// B and C, where B has child D, the removals happen in the order D, B, C, A.
        /// </summary>
        private void RemoveVisualItemRecursive(LayoutDesignControlViewModel partViewModel, VisualDesignItem item)
        {
            foreach (VisualDesignItem child in item.VisualChildren)
            {
                RemoveVisualItemRecursive(partViewModel, child);
            }
            partViewModel.DesignItems.Remove(item);
        }

        #region Event Handling

        /// <summary>
        /// Reacts only to the currently selected part, as found by GetSelectedReportPart, and only
        /// to changes in its canvas size. For example, a CanvasHeight change on the footer while
        /// the body is selected is ignored.
        /// </summary>
        private void OnReportPartPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignReportPart part = GetSelectedReportPart();
            if (sender == part)
            {
                if (e.PropertyName == "CanvasWidth" || e.PropertyName == "CanvasHeight")
                {
                    _designerMainViewModel.UpdateZoomState();
                }
            }
        }


        #endregion

        #region Select Page Member Functions
        /// <summary>
        /// Mirrors PageItemSelected onto a checkable ribbon parameter. The page command is always
        /// enabled.
        /// </summary>
        private bool CanExecuteSelectPage(object parameter)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter icommandParameter = parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ICheckableCommandParameter;
            if (icommandParameter != null)
            {
                icommandParameter.Handled = true;
                
                icommandParameter.IsChecked = this.PageItemSelected;
            }
            return true;
        }

        /// <summary>
        /// Selects the current page object itself rather than one of its parts, with insert mode
        /// cleared first as the part commands do.
        /// </summary>
        private void SelectPage(object parameter)
        {
            DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

            DesignerMainViewModel.SelectionManager.SelectItem(DesignerMainViewModel.CurrentDesignReportPage);
        }

        #endregion


        #endregion
    }
}
