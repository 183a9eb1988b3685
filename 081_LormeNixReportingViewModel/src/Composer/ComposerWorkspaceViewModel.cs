/*
 * Acts as the view model for the report composer's layout surface, tracking which composer item is
 * selected and which page of the composed report is shown, and exposing the commands the workspace
 * and property grid bind to. Page changes are clamped to the report's page count and pushed to the
 * owning ComposerMainViewModel and the ContextGroupsViewModel through RequestInvalidateRequery.
 * Drag and drop runs one routine in a validate-only pass and an execute pass. That routine turns
 * dropped report blocks into stacked containers, page-level floating blocks or alternates. Each
 * edit to the report model is wrapped in the report's DeferUpdates scope. Property-grid commands
 * open modal dialogs and write the result back only when the dialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Base;
using LormeNix.Reporting.View.Composer;
using LormeNix.Reporting.View.RibbonWidgets;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Composer
{
    /// <summary>
    /// The parent ComposerMainViewModel is required at construction and is dereferenced without
    /// null checks throughout, while the ContextGroupsViewModel is created here with this instance
    /// as its owner, so the two views share the same page and selection state.
    /// </summary>
    public class ComposerWorkspaceViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Owner supplied to the constructor; it provides ComposedReport and receives invalidation
        /// requests whenever selection, page or floating-block visibility changes.
        /// </summary>
        private ComposerMainViewModel _composerMainViewModel;

        /// <summary>
        /// Created once in the constructor and never replaced; it receives every property name
        /// passed to RequestInvalidateRequery, plus "StackedBlocks" after blocks are stacked,
        /// unstacked or added to the body.
        /// </summary>
        private ContextGroupsViewModel _contextGroupsViewModel;

        /// <summary>
        /// Starts true, so page-level floating blocks are visible until the user turns them off.
        /// </summary>
        private bool _showPageFloatingBlocks = true;

        /// <summary>
        /// Backing field shared by SelectedItem and SelectedObject; it may hold the ComposedReport
        /// itself, a container, or a block instance.
        /// </summary>
        private ComposerItem _selectedItem;

        /// <summary>
        /// Zero-based page index, kept within 0 to PageCount - 1 by the CurrentPage setter.
        /// </summary>
        private int _currentPage = 0;

        /// <summary>
        /// Help key derived from the selected item's runtime type; recomputed on every selection
        /// change.
        /// </summary>
        private string _selectedItemHelpContext;

        #endregion

        #region Properties

        public ComposerMainViewModel ComposerMainViewModel
        {
            get { return _composerMainViewModel; }
        }

        public ContextGroupsViewModel ContextGroupsViewModel
        {
            get { return _contextGroupsViewModel; }
        }

        /// <summary>
        /// Toggling visibility notifies bindings and forwards the same name to the main view model
        /// so its commands and views requery.
        /// </summary>
        public bool ShowPageFloatingBlocks
        {
            get
            {
                return _showPageFloatingBlocks;
            }
            set
            {
                if (_showPageFloatingBlocks != value)
                {
                    _showPageFloatingBlocks = value;
                    OnNonEntityPropertyChanged("ShowPageFloatingBlocks");
                    this.ComposerMainViewModel.RequestInvalidateRequery("ShowPageFloatingBlocks");
                }
            }
        }

        /// <summary>
        /// Untyped alias of SelectedItem for bindings that deal in object; assigning anything that
        /// is not a ComposerItem, including null, clears the selection.
        /// </summary>
        public object SelectedObject
        {
            get { return _selectedItem; }
            set
            {
                ComposerItem newItem = value as ComposerItem;

                if (newItem != _selectedItem)
                {
                    SelectedItem = newItem;
                }
            }
        }

        public ComposerItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Reference comparison, so reassigning the same item raises no notifications and
                // does not move the page.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    // The field must be assigned first because GenerateSelectionHelpContext reads
                    // SelectedItem, which returns this field.
                    SelectedItemHelpContext = GenerateSelectionHelpContext();
                    OnNonEntityPropertyChanged("SelectedItem");
                    OnNonEntityPropertyChanged("SelectedObject");
                    _composerMainViewModel.RequestInvalidateRequery("SelectedItem");
                    // Moving to the item's page comes last, so the page change notifications
                    // follow the selection notifications.
                    GoToPageContainingItem(_selectedItem);
                }
            }
        }

        public int CurrentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                // Clamps the requested page to [0, PageCount - 1], with PageCount treated as 1
                // when there is no report. For example, with 3 pages a value of 5 becomes min(2,
                // 5) = 2, and -1 becomes max(-1, 0) = 0; with no report every value becomes 0.
                int newPage = Math.Max(Math.Min(((_composerMainViewModel.ComposedReport == null) ? 1 : _composerMainViewModel.ComposedReport.PageCount) - 1, value), 0);

                if (_currentPage != newPage)
                {
                    _currentPage = newPage;
                    OnNonEntityPropertyChanged("CurrentPage");
                    // PageButtonText and IsMultiPageReport are derived, so they are re-announced
                    // alongside CurrentPage.
                    OnNonEntityPropertyChanged("PageButtonText");
                    OnNonEntityPropertyChanged("IsMultiPageReport");
                    _composerMainViewModel.RequestInvalidateRequery("CurrentPage");
                    _contextGroupsViewModel.RequestInvalidateRequery("CurrentPage");
                }
            }
        }

        public int PageCount
        {
            get
            {
                // Reports 1 when no report is loaded, so page text and clamping never divide the
                // range down to zero pages.
                return (_composerMainViewModel.ComposedReport == null) ? 1 : _composerMainViewModel.ComposedReport.PageCount;
            }
        }

        public bool IsMultiPageReport
        {
            // False when no report is loaded, even though PageCount then returns 1.
            get { return _composerMainViewModel.ComposedReport != null && _composerMainViewModel.ComposedReport.PageCount > 1; }
        }

        public string PageButtonText
        {
            // Shows the page one-based: page index 0 of a 3-page report is formatted with
            // arguments 1 and 3 into the resource string.
            get { return string.Format(ReportingResourceHelper.GetResourceString("StatusBar_PageYofN"), CurrentPage + 1, PageCount); }
        }

        public string SelectedItemHelpContext
        {
            get
            {
                return _selectedItemHelpContext;
            }
            set
            {
                if (_selectedItemHelpContext != value)
                {
                    _selectedItemHelpContext = value;
                    OnNonEntityPropertyChanged("SelectedItemHelpContext");
                }
            }
        }

        #endregion

        #region Commands

        public DelegateCommand CanvasDragThumbDeltaCommand { get; private set; }

        public DelegateCommand DragToWorkspaceCommand { get; private set; }

        public DelegateCommand DragMoveItemCommand { get; private set; }

        public DelegateCommand GotoPageCommand { get; private set; }

        public DelegateCommand NextPageCommand { get; private set; }

        public DelegateCommand PreviousPageCommand { get; private set; }

        public DelegateCommand ToggleIsStackedCommand { get; private set; }

        public DelegateCommand EditBlockFiltersCommand { get; private set; }

        public DelegateCommand EditContextFiltersCommand { get; private set; }

        public DelegateCommand EditContextSortsCommand { get; private set; }

        public DelegateCommand EditSharedImageCommand { get; private set; }

        public DelegateCommand EditCategoriesCommand { get; private set; }

        public DelegateCommand EditPageSizeCommand { get; private set; }

        public DelegateCommand EditAllowedContextTypesCommand { get; private set; }

        public DelegateCommand EditCriSettingCommand { get; private set; }

        public DelegateCommand EditSettingsCommand { get; private set; }

        public DelegateCommand ChangeSecurityCommand { get; private set; }

        public DelegateCommand ConfigureDynamicMarginsCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Each command is bound to a handler and, where the action depends on the parameter or
        /// current state, to a CanExecute predicate of the same name.
        /// </summary>
        public ComposerWorkspaceViewModel(
            ComposerMainViewModel composerMainViewModel)
        {
            _composerMainViewModel = composerMainViewModel;

            _contextGroupsViewModel = new ContextGroupsViewModel(this);

            CanvasDragThumbDeltaCommand = new DelegateCommand(OnCanvasDragThumbDelta);
            // Both the CanExecute and Execute sides of the drag command run InnerDragToWorkspace,
            // the first with validateOnly set, so acceptance and the actual drop use identical
            // rules.
            DragToWorkspaceCommand = new DelegateCommand(OnDragToWorkspace, CanDragToWorkspace);
            DragMoveItemCommand = new DelegateCommand(OnDragMove, CanDragMove);
            GotoPageCommand = new DelegateCommand(OnGoToPage);
            NextPageCommand = new DelegateCommand(OnNextPage, CanExecuteNextPage);
            PreviousPageCommand = new DelegateCommand(OnPreviousPage, CanExecutePreviousPage);
            ToggleIsStackedCommand = new DelegateCommand(OnToggleIsStacked);
            EditBlockFiltersCommand = new DelegateCommand(OnEditBlockFilters, CanEditBlockFilters);
            EditContextFiltersCommand = new DelegateCommand(OnEditContextFilters, CanEditContextFilters);
            EditContextSortsCommand = new DelegateCommand(OnEditContextSorts, CanEditContextSorts);
            EditSharedImageCommand = new DelegateCommand(OnEditSharedImage);
            EditCategoriesCommand = new DelegateCommand(OnEditCategories);
            EditPageSizeCommand = new DelegateCommand(OnEditPageSize);
            EditAllowedContextTypesCommand = new DelegateCommand(OnEditAllowedContextTypes, CanEditAllowedContextTypes);
            EditSettingsCommand = new DelegateCommand(OnEditBlockSettings, CanExecuteEditBlockSettings);
            ChangeSecurityCommand = new DelegateCommand(OnChangeSecurity);
            ConfigureDynamicMarginsCommand = new DelegateCommand(OnConfigureDynamicMargins);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Entry point through which the main view model reports changed report properties. Some
        /// names adjust page and selection here; every name, handled or not, is then forwarded to
        /// the context groups view model.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            switch (propertyName)
            {
                case "ComposedReport":
                    // A new report always starts on its first page with the report itself
                    // selected; selecting the report does not change the page afterwards because
                    // GoToPageContainingItem leaves the page alone for a ComposedReport.
                    this.CurrentPage = 0;
                    this.SelectedItem = this.ComposerMainViewModel.ComposedReport;
                    this.OnNonEntityPropertyChanged("PageButtonText");
                    this.OnNonEntityPropertyChanged("IsMultiPageReport");
                    break;
                case "PageCount":
                    if (_composerMainViewModel.ComposedReport != null)
                    {
                        // Keeps the current page but pulls it back inside the new page count; for
                        // example, dropping from 5 pages to 3 while on index 4 moves to index 2.
                        this.CurrentPage = Math.Max(Math.Min(CurrentPage, this.PageCount - 1), 0);
                        this.OnNonEntityPropertyChanged("PageButtonText");
                        this.OnNonEntityPropertyChanged("IsMultiPageReport");
                    }
                    else
                    {
                        // With no report the setter clamps to 0 anyway; the explicit assignment
                        // makes the intent of the no-report case direct.
                        this.CurrentPage = 0;
                    }
                    break;
                case "PageNumbering":
                    // Page numbering changes can move the selected item to another page, so the
                    // view follows it; in a single-page report the only valid page is 0.
                    if (this.SelectedItem != null)
                    {
                        if (this.IsMultiPageReport)
                        {
                            GoToPageContainingItem(this.SelectedItem);
                        }
                        else
                        {
                            this.CurrentPage = 0;
                        }
                    }
                    break;
            }

            _contextGroupsViewModel.RequestInvalidateRequery(propertyName);
        }

        /// <summary>
        /// Delegates to the properties panel of the main view model so its editors re-evaluate
        /// their enabled and visible states.
        /// </summary>
        internal void RefreshPropertyStates()
        {
            this.ComposerMainViewModel.PropertiesUCViewModel.RefreshPropertyStates();
        }

        /// <summary>
        /// Moves the view to the page on which the item is laid out. Context groups are ignored,
        /// selecting the whole report keeps the current page, body items go to the page of their
        /// top-level block container, and anything in the header or footer goes to page 0.
        /// </summary>
        private void GoToPageContainingItem(ComposerBase item)
        {
            if ((item == null) || (item is ContextGroup))
            {
                return;
            }

            ComposedReport report = item as ComposedReport;
            if (report == null)
            {
                // The part and report are found by walking up from the item, so this assumes a
                // non-report item always lives inside some report part.
                ComposedReportPart reportPart = ComposedReportPart.GetReportPart(item);
                report = ComposedReport.GetReport(reportPart);

                if (reportPart == report.Body)
                {
                    // Only the outermost container in the body has a page number, so nested
                    // selections are resolved to it before reading the page.
                    ReportBlockContainer parentContainer = ReportBlockContainer.GetTopBlockContainer(SelectedItem);
                    if (parentContainer != null)
                    {
                        this.CurrentPage = parentContainer.PageNumber;
                    }
                }
                else
                {
                    CurrentPage = 0;  //Don't show pagination in header or footer
                }
            }
        }

        private void OnGoToPage(object parameter)
        {
            if (_composerMainViewModel.ComposedReport != null)
            {
                GoToWindow window = new GoToWindow();
                // The dialog works in one-based page numbers, so the current index is passed as
                // CurrentPage + 1 and the result is converted back below.
                GoToViewModel viewModel = new GoToViewModel(CurrentPage + 1, this.PageCount, GoToViewModel.GoToMode.ComposerPage);
                window.DataContext = viewModel;
                bool? result = window.ShowDialog();
                if (result == true)
                {
                    // No further range check is needed because the CurrentPage setter clamps
                    // out-of-range numbers.
                    this.CurrentPage = viewModel.Number - 1;
                }
            }
        }

        private void OnNextPage(object parameter)
        {
            if (_composerMainViewModel.ComposedReport != null)
            {
                // Guarded separately from CanExecuteNextPage so that invoking the handler directly
                // on the last page does nothing.
                int maxPage = this.PageCount - 1;
                int currentPage = this.CurrentPage;

                if (currentPage < maxPage)
                {
                    this.CurrentPage = currentPage + 1;
                }
            }
        }

        private bool CanExecuteNextPage(object parameter)
        {
            // With no report PageCount is 1, so this is 0 < 0 and the command stays disabled.
            return this.CurrentPage < (this.PageCount - 1);
        }

        private void OnPreviousPage(object parameter)
        {
            int currentPage = this.CurrentPage;

            if (currentPage > 0)
            {
                this.CurrentPage = currentPage - 1;
                this.OnNonEntityPropertyChanged("PageButtonText");
            }
        }

        private bool CanExecutePreviousPage(object parameter)
        {
            // Disabled on the first page; the handler repeats the check for direct calls.
            return this.CurrentPage > 0;
        }

        /// <summary>
        /// Handles dragging of the four page-margin thumbs on the canvas. The dragged object is
        /// compared by reference with each margin of the report, and the new margin is clamped so
        /// it is never negative and never eats into the space the report's content needs. Changes
        /// are made inside DeferUpdates, so the report sees one update per drag step.
        /// </summary>
        private void OnCanvasDragThumbDelta(object parameter)
        {
            CanvasDragThumbDelta dragThumbDelta = parameter as CanvasDragThumbDelta;
            if ((dragThumbDelta != null) && (_composerMainViewModel != null) && (_composerMainViewModel.ComposedReport != null) && (dragThumbDelta.DraggedObject != null))
            {
                ComposedReport report = _composerMainViewModel.ComposedReport;
                using (report.DeferUpdates())
                {
                    if (dragThumbDelta.DraggedObject == report.LeftPageMargin)
                    {
                        // Dragging the left thumb right widens the left margin, so the horizontal
                        // delta is added.
                        double margin = report.LeftPageMargin.PhysicalSizeOrDefault + dragThumbDelta.HorizontalChange;
                        // Upper limit for the left margin is the page width minus the right margin
                        // minus the widest floating-block extent across the parts. For example,
                        // page 850, right margin 50 and needed width 600 give 200, so dragging a
                        // 100 margin by 150 to 250 is cut back to 200.
                        double minumimUsableWidth = report.PhysicalPageWidth - report.RightPageMargin.PhysicalSizeOrDefault - CalculateMinimumUsableReportWidth(report);
                        // The limit itself never drops below 32, even when the content already
                        // needs more width than the page has.
                        minumimUsableWidth = Math.Max(minumimUsableWidth, 32);
                        report.LeftPageMargin.PhysicalSize = Math.Min(minumimUsableWidth, Math.Max(margin, 0));
                    }
                    else if (dragThumbDelta.DraggedObject == report.RightPageMargin)
                    {
                        // Dragging the right thumb right narrows the right margin, so the
                        // horizontal delta is subtracted here.
                        double margin = report.RightPageMargin.PhysicalSizeOrDefault - dragThumbDelta.HorizontalChange;
                        double minimumUsableWidth = report.PhysicalPageWidth - report.LeftPageMargin.PhysicalSizeOrDefault - CalculateMinimumUsableReportWidth(report);
                        minimumUsableWidth = Math.Max(minimumUsableWidth, 32);
                        report.RightPageMargin.PhysicalSize = Math.Min(minimumUsableWidth, Math.Max(margin, 0));
                    }
                    else if (dragThumbDelta.DraggedObject == report.TopPageMargin)
                    {
                        // Dragging the top thumb down enlarges the top margin, so the vertical
                        // delta is added.
                        double margin = report.TopPageMargin.PhysicalSizeOrDefault + dragThumbDelta.VerticalChange;
                        // The top margin may grow until the remaining height just holds the bottom
                        // margin, header, footer and the body's minimum height. For example, page
                        // 1100, bottom 50, header 100, footer 80 and body minimum 600 leave 270 as
                        // the largest top margin.
                        double minimumUsableHeight = report.PhysicalPageHeight;
                        minimumUsableHeight -= report.BottomPageMargin.PhysicalSizeOrDefault;
                        minimumUsableHeight -= report.Header.PhysicalHeight;
                        minimumUsableHeight -= report.Footer.PhysicalHeight;
                        minimumUsableHeight -= CalculateMinimumPartHeight(report.Body);
                        // Unlike the width limit, the height limit floors at 0, so a page already
                        // overfull allows only a zero top margin.
                        minimumUsableHeight = Math.Max(minimumUsableHeight, 0);
                        report.TopPageMargin.PhysicalSize = Math.Min(minimumUsableHeight, Math.Max(margin, 0));
                    }
                    else if (dragThumbDelta.DraggedObject == report.BottomPageMargin)
                    {
                        // Dragging the bottom thumb down shrinks the bottom margin, so the
                        // vertical delta is subtracted.
                        double margin = report.BottomPageMargin.PhysicalSizeOrDefault - dragThumbDelta.VerticalChange;
                        double minimumUsableHeight = report.PhysicalPageHeight;
                        minimumUsableHeight -= report.TopPageMargin.PhysicalSizeOrDefault;
                        minimumUsableHeight -= report.Header.PhysicalHeight;
                        minimumUsableHeight -= report.Footer.PhysicalHeight;
                        minimumUsableHeight -= CalculateMinimumPartHeight(report.Body);
                        minimumUsableHeight = Math.Max(minimumUsableHeight, 0);
                        report.BottomPageMargin.PhysicalSize = Math.Min(minimumUsableHeight, Math.Max(margin, 0));
                    }
                }
            }
        }

        private bool CanDragToWorkspace(object parameter)
        {
            return InnerDragToWorkspace(parameter as WorkspaceDragDropInfo, true);
        }

        private void OnDragToWorkspace(object parameter)
        {
            InnerDragToWorkspace(parameter as WorkspaceDragDropInfo, false);
        }

        /// <summary>
        /// Shared drop logic for a block dragged from the block library. With validateOnly it only
        /// answers whether the drop is allowed; otherwise it also modifies the report. It tries, in
        /// order, a floating drop into a stacked floating container, then an alternate added to an
        /// existing alternate container, then a drop into a report region, redirecting to the
        /// region the block targets.
        /// </summary>
        private bool InnerDragToWorkspace(WorkspaceDragDropInfo dragDropInfo, bool validateOnly)
        {
            bool canDrag = false;

            if (dragDropInfo != null)
            {
                // Only composer items are valid drop targets; any other drop context leaves
                // canDrag false.
                ComposerBase dropTarget = dragDropInfo.DropTargetContext as ComposerItem;

                if (dropTarget != null)
                {
                    ReportBlock block = dragDropInfo.DroppedItem as ReportBlock;
                    if (block != null)
                    {
                        FloatingBlockContainer floatingContainer = dropTarget as FloatingBlockContainer;
                        Point dropPosition = dragDropInfo.DropTargetPosition;

                        if (floatingContainer != null)
                        {
                            ComposedReportPart part = ComposedReportPart.GetReportPart(floatingContainer);
                            // A floating container accepts only floating blocks whose target
                            // region allows the part the container sits in.
                            if ((block.BlockType == BlockLayoutType.Floating) && CanDropInRegion(block, part))
                            {
                                canDrag = true;
                                if (!validateOnly)
                                {
                                    // The drop point is measured from the container's top edge,
                                    // while floating offsets inside it start below its top
                                    // spacing, so the spacing is removed before placing the block.
                                    dropPosition.Y -= floatingContainer.TopSpacing.PhysicalSizeOrDefault;
                                    AddBlockToFloatingContainer(block, floatingContainer, dropPosition);
                                }
                            }
                            else  //The block can't go in the parent container, so try to drop it in the page instead.
                            {
                                // When the container refuses the block, the drop is retried
                                // against the whole part, so the container-relative point is
                                // shifted into page coordinates first.
                                Point pageOffset = GetBlockContainerPageOrigin(floatingContainer);

                                dropTarget = part;
                                dropPosition.X += pageOffset.X;
                                dropPosition.Y += pageOffset.Y;
                            }
                        }

                        if (!canDrag)
                        {
                            ComposedReportPart part = ComposedReportPart.GetReportPart(dropTarget);

                            AlternateBlockContainer alternateBlock = dropTarget as AlternateBlockContainer;
                            if (alternateBlock != null)
                            {
                                part = ComposedReportPart.GetReportPart(alternateBlock);

                                // An alternate must match the container's layout: floating blocks
                                // may only join floating alternate containers and non-floating
                                // blocks only stacked ones.
                                canDrag = CanDropInRegion(block, part) && (alternateBlock.IsFloating == (block.BlockType == BlockLayoutType.Floating));
                                if (canDrag && !validateOnly)
                                {
                                    AddAlternateBlock(block, alternateBlock);
                                }
                            }
                            else if (part != null)
                            {
                                // Any block can be dropped on a part; a block tied to a specific
                                // region is sent to that region even if it was dropped on a
                                // different part, so validation here always succeeds.
                                ComposedReportPart dropRegion = GetDropRegion(block, part);
                                canDrag = true;

                                if (!validateOnly)
                                {
                                    AddBlockToRegion(block, dropRegion, dropPosition, dragDropInfo.InsertAfter as ReportBlockContainer);
                                }
                            }
                        }
                    }
                }
            }

            return canDrag;
        }

        /// <summary>
        /// Maps the block's target region to the matching part of the report; for AnyRegion, or any
        /// other value, the part that received the drop is kept.
        /// </summary>
        private static ComposedReportPart GetDropRegion(ReportBlock block, ComposedReportPart dropPart)
        {
            ComposedReport report = ComposedReport.GetReport(dropPart);
            ComposedReportPart dropRegion = dropPart;

            switch (block.TargetRegion)
            {
                case TargetRegion.PageHeader:
                    dropRegion = report.Header;
                    break;
                case TargetRegion.Body:
                    dropRegion = report.Body;
                    break;
                case TargetRegion.PageFooter:
                    dropRegion = report.Footer;
                    break;
            }

            return dropRegion;
        }

        /// <summary>
        /// Decides whether a block may go into a given part: AnyRegion blocks fit everywhere,
        /// header, body and footer blocks fit only their own part, and a part that is none of the
        /// report's three parts accepts nothing.
        /// </summary>
        private static bool CanDropInRegion(ReportBlock block, ComposedReportPart reportPart)
        {
            bool canDrop;

            ComposedReport report = ComposedReport.GetReport(reportPart);

            if (block.TargetRegion == TargetRegion.AnyRegion)
            {
                canDrop = true;
            }
            else if (reportPart == report.Header)
            {
                canDrop = (block.TargetRegion == TargetRegion.PageHeader);
            }
            else if (reportPart == report.Body)
            {
                canDrop = (block.TargetRegion == TargetRegion.Body);
            }
            else if (reportPart == report.Footer)
            {
                canDrop = (block.TargetRegion == TargetRegion.PageFooter);
            }
            else
            {
                canDrop = false;
            }

            return canDrop;
        }

        /// <summary>
        /// Builds the nesting a floating block needs inside a stacked floating container: the
        /// floating block, its alternate container, and the block instance inside it. The block is
        /// added to the container before positioning because ConstrainFloatingBlockPosition looks
        /// up the parent container of the block.
        /// </summary>
        private void AddBlockToFloatingContainer(ReportBlock block, FloatingBlockContainer container, Point position)
        {
            ComposedReport report = ComposedReport.GetReport(container);
            ComposerItem selectedItem = null;

            using (report.DeferUpdates())
            {
                FloatingBlock floatingBlock = new FloatingBlock(container);
                AlternateBlockContainer alternateBlock = new AlternateBlockContainer(floatingBlock);
                ReportBlockInstance blockInstance = new ReportBlockInstance(alternateBlock, block);
                alternateBlock.ReportBlocks.Add(blockInstance);

                floatingBlock.AlternateBlock = alternateBlock;
                container.FloatingBlocks.Add(floatingBlock);

                Point constrainedPosition = ConstrainFloatingBlockPosition(floatingBlock, position);

                floatingBlock.FloatingLeft.PhysicalSize = constrainedPosition.X;
                floatingBlock.FloatingTop.PhysicalSize = constrainedPosition.Y;

                // The new alternate container becomes the selection only after the deferred update
                // scope closes.
                selectedItem = floatingBlock.AlternateBlock;
            }

            SelectedItem = selectedItem;
        }

        /// <summary>
        /// Places a library block into a report part. Spanning blocks become a new stacked
        /// alternate container; floating blocks become a page-level floating block. Either is added
        /// only when ComposedReportHelper.IsBlockContextValid accepts the new instance; otherwise
        /// the report is unchanged and nothing new is selected.
        /// </summary>
        private void AddBlockToRegion(ReportBlock block, ComposedReportPart reportPart, Point position, ReportBlockContainer insertBefore)
        {
            ComposedReport report = ComposedReport.GetReport(reportPart);
            ReportBlockContainer lastContainer = null;
            ComposerItem selectedItem = null;

            using (report.DeferUpdates())
            {
                if (block.BlockType == BlockLayoutType.Spanning)
                {
                    ComposerCollection<ReportBlockContainer> stackedContainers = reportPart.StackedContainers;
                    AlternateBlockContainer alternateBlock = new AlternateBlockContainer(reportPart);

                    ReportBlockInstance blockInstance = new ReportBlockInstance(alternateBlock, block);
                    if (ComposedReportHelper.IsBlockContextValid(blockInstance))
                    {
                        alternateBlock.ReportBlocks.Add(blockInstance);

                        // Insertion index: just before insertBefore when it is in the list;
                        // otherwise before the first container on a page after the current one.
                        // For example, with container pages [0, 0, 1, 2] and CurrentPage 1, index
                        // is 3 and the new block ends page 1.
                        int index = -1;
                        if (insertBefore != null)
                        {
                            index = stackedContainers.IndexOf(insertBefore);
                        }

                        if (index < 0)
                        {
                            for (int i = 0; i < stackedContainers.Count; i++)
                            {
                                if (stackedContainers[i].PageNumber > CurrentPage)
                                {
                                    index = i;
                                    break;
                                }
                            }
                        }

                        // When no later page exists the index stays -1 and the container is
                        // appended at the end of the part.
                        if ((index >= 0) && (index < stackedContainers.Count))
                        {
                            stackedContainers.Insert(index, alternateBlock);
                        }
                        else
                        {
                            stackedContainers.Add(alternateBlock);
                        }

                        lastContainer = alternateBlock;
                        selectedItem = alternateBlock;
                    }
                }
                else if (block.BlockType == BlockLayoutType.Floating)
                {
                    // Page-level floating blocks belong to the part's PageBlocks container rather
                    // than to a stacked container.
                    FloatingBlock floatingBlock = new FloatingBlock(reportPart.PageBlocks);
                    AlternateBlockContainer alternateBlock = new AlternateBlockContainer(floatingBlock);
                    ReportBlockInstance blockInstance = new ReportBlockInstance(alternateBlock, block);
                    if (ComposedReportHelper.IsBlockContextValid(blockInstance))
                    {
                        alternateBlock.ReportBlocks.Add(blockInstance);

                        floatingBlock.AlternateBlock = alternateBlock;
                        reportPart.PageBlocks.FloatingBlocks.Add(floatingBlock);

                        Point constrainedPosition = ConstrainFloatingBlockPosition(floatingBlock, position);

                        floatingBlock.FloatingLeft.PhysicalSize = constrainedPosition.X;
                        floatingBlock.FloatingTop.PhysicalSize = constrainedPosition.Y;

                        selectedItem = floatingBlock.AlternateBlock;

                        //The new floating block will go to the current page, so toggle on the floating blocks visibility if not already visible.
                        ShowPageFloatingBlocks = true;
                    }
                }
            }

            // Page number is read after the deferred scope has closed, and the view jumps to the
            // page holding the new stacked container.
            if (lastContainer != null)
            {
                this.CurrentPage = lastContainer.PageNumber;
                if (lastContainer.Parent == report.Body)
                {
                    // Only stacked containers added to the body need the context groups refreshed.
                    ContextGroupsViewModel.RequestInvalidateRequery("StackedBlocks");
                }
            }

            if (selectedItem != null)
            {
                this.SelectedItem = selectedItem;
            }
        }

        /// <summary>
        /// Adds the dropped block as another alternate inside an existing alternate container,
        /// provided its context is valid, and selects the new instance.
        /// </summary>
        private void AddAlternateBlock(ReportBlock block, AlternateBlockContainer alternateBlock)
        {
            ComposedReport report = ComposedReport.GetReport(alternateBlock);
            ReportBlockInstance blockInstance = null;

            using (report.DeferUpdates())
            {
                blockInstance = new ReportBlockInstance(alternateBlock, block);
                if (ComposedReportHelper.IsBlockContextValid(blockInstance))
                {
                    ComposerCollection<ReportBlockInstance> collection = alternateBlock.ReportBlocks;
                    collection.Add(blockInstance);

                    // The collection is reset when the second instance is added, that is, when the
                    // container first holds more than one alternate.
                    if (collection.Count == 2)
                    {
                        collection.Reset();
                    }
                }
            }

            // blockInstance is set even when the context check fails, so only an instance that
            // was added to the container becomes the selection.
            if ((blockInstance != null) && (alternateBlock.ReportBlocks.IndexOf(blockInstance) >= 0))
            {
                this.SelectedItem = blockInstance;
            }
        }

        /// <summary>
        /// Two kinds of move are recognised: a positional drag delta, allowed only for floating
        /// blocks on a target, and a reorder within a collection, which is always allowed here.
        /// </summary>
        private bool CanDragMove(object parameter)
        {
            WorkspaceDragDropInfo dragDropInfo = parameter as WorkspaceDragDropInfo;

            ComposerBase itemToMove = dragDropInfo.DroppedItem as ComposerBase;
            ComposerBase itemContainer = dragDropInfo.DropTargetContext as ComposerBase;

            if (itemToMove != null)
            {
                if (dragDropInfo.Action == WorkspaceDragAction.LocalDragDelta)
                {
                    if (itemContainer != null)
                    {
                        return CanMove(itemToMove, itemContainer, dragDropInfo.DropTargetPosition);
                    }
                }
                else if (dragDropInfo.Action == WorkspaceDragAction.CollectionItemDrag)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies a drag: positional deltas move floating blocks, collection drags reorder block
        /// instances or stacked containers; the target context is the item to insert before, or
        /// null for the end.
        /// </summary>
        private void OnDragMove(object parameter)
        {
            WorkspaceDragDropInfo dragDropInfo = parameter as WorkspaceDragDropInfo;

            ComposerBase itemToMove = dragDropInfo.DroppedItem as ComposerBase;
            ComposerBase itemContainer = dragDropInfo.DropTargetContext as ComposerBase;

            if (itemToMove != null)
            {
                if ((dragDropInfo.Action == WorkspaceDragAction.LocalDragDelta) &&
                    (itemContainer != null))
                {
                    DoMove(itemToMove, itemContainer, dragDropInfo.DropTargetPosition);
                }
                else if (dragDropInfo.Action == WorkspaceDragAction.CollectionItemDrag)
                {
                    DoReorderCollection(itemToMove, itemContainer);
                }
            }
        }

        /// <summary>
        /// Only floating blocks can be moved freely; the container and position are not consulted.
        /// </summary>
        private bool CanMove(ComposerBase itemToMove, ComposerBase itemContainer, Point position)
        {
            if (itemToMove is FloatingBlock)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Position here is a delta: it is added to the block's current left and top before the
        /// result is constrained to the parent container. For example, a block at (40, 60) dragged
        /// by (-50, 10) asks for (-10, 70) and ends at (0, 70).
        /// </summary>
        private void DoMove(ComposerBase itemToMove, ComposerBase itemContainer, Point position)
        {
            using (ComposedReport.GetReport(itemToMove).DeferUpdates())
            {
                FloatingBlock floatingBlockInstance = itemToMove as FloatingBlock;
                if (floatingBlockInstance != null)
                {
                    Point updatePosition = new Point(floatingBlockInstance.FloatingLeft.PhysicalSizeOrDefault + position.X,
                                                      floatingBlockInstance.FloatingTop.PhysicalSizeOrDefault + position.Y);

                    Point constrainedPosition = ConstrainFloatingBlockPosition(floatingBlockInstance, updatePosition);

                    floatingBlockInstance.FloatingLeft.PhysicalSize = constrainedPosition.X;
                    floatingBlockInstance.FloatingTop.PhysicalSize = constrainedPosition.Y;
                }
            }
        }

        /// <summary>
        /// Reorders an alternate within its container, or a stacked container within its part. Both
        /// branches refuse to move an item next to a target with a different parent, except when no
        /// target is given, which means dropping at the end.
        /// </summary>
        private void DoReorderCollection(ComposerBase itemToMove, ComposerBase insertBeforeItem)
        {
            using (ComposedReport.GetReport(itemToMove).DeferUpdates())
            {
                //Block instance inserts
                ReportBlockInstance blockInstance = itemToMove as ReportBlockInstance;
                if (blockInstance != null)
                {
                    AlternateBlockContainer alternateBlockContainer = AlternateBlockContainer.GetContainer(blockInstance);
                    ReportBlockInstance blockInstanceTarget = insertBeforeItem as ReportBlockInstance;

                    if ((blockInstance != null) &&
                        (alternateBlockContainer != null) &&
                        ((blockInstanceTarget == null) || //If dropping into an empty container, don't check for different parents
                         (insertBeforeItem.Parent == blockInstance.Parent)))
                    {
                        ComposerCollection<ReportBlockInstance> collection = alternateBlockContainer.ReportBlocks;

                        int indexToMove = collection.IndexOf(blockInstance);
                        // Without a target the move goes to the end of the alternates, so toIndex
                        // is the collection count.
                        int toIndex = (insertBeforeItem == null) ? collection.Count : collection.IndexOf(blockInstanceTarget);

                        if ((indexToMove >= 0) && (toIndex >= 0))
                        {
                            // Move removes before inserting, so a move towards the end uses
                            // toIndex - 1 to land just before the target. For example, in [A, B,
                            // C, D] moving A before C gives toIndex 2 and Move(0, 1), producing
                            // [B, A, C, D].
                            if(indexToMove >= toIndex)
                            {
                                collection.Move(indexToMove, toIndex);
                            }
                            else
                            {
                                collection.Move(indexToMove, toIndex - 1);
                            }
                        }
                    }
                }
                else //block container moves
                {
                    ReportBlockContainer blockContainer = itemToMove as ReportBlockContainer;
                    if (blockContainer != null)
                    {
                        ComposedReportPart reportPart = ComposedReportPart.GetReportPart(blockContainer);
                        ReportBlockContainer blockContainerTarget = insertBeforeItem as ReportBlockContainer;

                        if ((blockContainer != null) &&
                            (reportPart != null) &&
                            ((blockContainerTarget == null) || //If dropping into an empty container, don't check for different parents
                             (blockContainerTarget.Parent == blockContainer.Parent)))
                        {
                            ComposerCollection<ReportBlockContainer> collection = reportPart.StackedContainers;

                            int indexToMove = collection.IndexOf(blockContainer);

                            int toIndex;
                            // Dropping at the end of the list means the end of the container's own
                            // page, not of the whole part.
                            if(insertBeforeItem == null) //dropped to the end of the list
                            {
                                //Put new container at the end of the list of containers for the page
                                toIndex = indexToMove + 1;
                                // Scans forward past every container on the same or an earlier
                                // page. With pages [0, 0, 1, 1] and the first container moving,
                                // toIndex stops at 2 and Move(0, 1) places it last on page 0.
                                while (toIndex < collection.Count)
                                {
                                    if (collection[toIndex].PageNumber > blockContainer.PageNumber)
                                    {
                                        break;
                                    }
                                    toIndex++;
                                }
                                if (toIndex > collection.Count)
                                {
                                    toIndex = collection.Count;
                                }
                            }
                            else  //dropped onto another container, insert
                            {
                                // A target that is not in this part's list yields -1 and the move
                                // is skipped.
                                toIndex = collection.IndexOf(blockContainerTarget);
                            }

                            if ((indexToMove >= 0) && (toIndex >= 0))
                            {
                                if (indexToMove >= toIndex)
                                {                                
                                    collection.Move(indexToMove, toIndex);
                                }
                                else 
                                {
                                    collection.Move(indexToMove, toIndex - 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Context Menus

        /// <summary>
        /// Toggles a floating block between the two homes it can have: a floating block inside a
        /// stacked floating container is lifted to the page level, and one at the page level, or
        /// without a container, is placed into the stack.
        /// </summary>
        private void OnToggleIsStacked(object parameter)
        {
            FloatingBlock floatingBlock = parameter as FloatingBlock;

            if (floatingBlock != null)
            {
                FloatingBlockContainer container = FloatingBlockContainer.GetFloatingContainer(floatingBlock);

                if ((container != null) && !container.IsPageBlockContainer)
                {
                    MakeStackedBlockFloat(floatingBlock);
                }
                else
                {
                    MakeFloatingBlockStacked(floatingBlock);
                }
            }
        }

        /// <summary>
        /// Filter editing is enabled only for a filter collection that sits inside both a report
        /// part and a report. Parts that are the header or footer always allow it, while the body
        /// requires a primary context manager and a block context type other than OnePer.
        /// </summary>
        private bool CanEditBlockFilters(object parameter)
        {
            var composerProperty = parameter as IComposerProperty;

            if (composerProperty != null)
            {
                var filterCollection = composerProperty.RawValue as ComposerCollection<InclusionFilter>;
                ComposedReportPart filterParentPart;
                ComposedReport parentReport;
                if ((filterCollection != null) &&
                    filterCollection.TryGetAncestor(out filterParentPart) &&
                    filterCollection.TryGetAncestor(out parentReport))
                {
                    return (filterParentPart == parentReport.Header) || 
                           (filterParentPart == parentReport.Footer) ||
                           ((parentReport.PrimaryContextManager != null) && (parentReport.BlockContextType != DataContextType.OnePer));
                }
            }
            return false;
        }

        /// <summary>
        /// Hands the filter collection itself to the shared editor, so edits are made directly on
        /// the collection.
        /// </summary>
        private void OnEditBlockFilters(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                ComposerCollection<InclusionFilter> inclusionFilterCollection = property.RawValue as ComposerCollection<InclusionFilter>;

                if (inclusionFilterCollection != null)
                {
                    ComposedReportHelper.EditInclusionFilters(inclusionFilterCollection);
                }
            }
        }

        private void OnEditContextFilters(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                // The variable holds context filters, passed to the filter editor.
                ComposerCollection<ContextFilter> sortCollection = property.RawValue as ComposerCollection<ContextFilter>;

                if (sortCollection != null)
                {
                    ComposedReportHelper.EditContextFilters(sortCollection);
                }
            }
        }

        /// <summary>
        /// Context filters need a primary context manager and a block context type other than
        /// OnePer on the report the collection belongs to.
        /// </summary>
        private bool CanEditContextFilters(object parameter)
        {
            IComposerProperty composerProperty = parameter as IComposerProperty;

            if (composerProperty != null)
            {
                var groups = composerProperty.RawValue as ComposerCollection<ContextFilter>;
                ComposedReport report;
                if ((groups != null) && groups.TryGetAncestor(out report))
                {
                    return ((report.PrimaryContextManager != null) && (report.BlockContextType != DataContextType.OnePer));
                }
            }
            return false;
        }

        private void OnEditContextSorts(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                ComposerCollection<ContextSort> sortCollection = property.RawValue as ComposerCollection<ContextSort>;

                if (sortCollection != null)
                {
                    ComposedReportHelper.EditContextSorts(sortCollection);
                }
            }
        }

        /// <summary>
        /// Same rule as CanEditContextFilters, applied to a collection of context sorts.
        /// </summary>
        private bool CanEditContextSorts(object parameter)
        {
            IComposerProperty composerProperty = parameter as IComposerProperty;

            if (composerProperty != null)
            {
                var groups = composerProperty.RawValue as ComposerCollection<ContextSort>;
                ComposedReport report;
                if ((groups != null) && groups.TryGetAncestor(out report))
                {
                    return ((report.PrimaryContextManager != null) && (report.BlockContextType != DataContextType.OnePer));
                }
            }
            return false;
        }

        /// <summary>
        /// Opens the shared image picker, preselecting the current image when there is one; the
        /// chosen image is written back only on OK.
        /// </summary>
        private void OnEditSharedImage(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                SharedImage sharedImage = property.RawValue as SharedImage;
                SelectSharedImageWindow window = new SelectSharedImageWindow();
                SharedImageViewModel viewModel = new SharedImageViewModel();
                if (sharedImage != null)
                {
                    viewModel.SetInitialSelection(sharedImage);
                }
                window.DataContext = viewModel;
                bool? result = window.ShowDialog();
                if (result == true)
                {
                    property.RawValue = viewModel.CurrentSharedImage;
                }
            }
        }

        /// <summary>
        /// Edits the report categories on a copy: the list constructor copies the collection so
        /// cancelling the dialog leaves it intact. On OK the original collection is cleared and
        /// refilled, and "Value" is raised because the collection object itself does not change.
        /// </summary>
        public void OnEditCategories(object parameter)
        {
            ReflectedComposerProperty property = parameter as ReflectedComposerProperty;

            if (property != null)
            {
                ComposedReportCategories categories = property.RawValue as ComposedReportCategories;

                if (categories != null)
                {
                    // Assumes a report is loaded, since ComposedReport.Entity is read without a
                    // check.
                    ReportCategoriesViewModel viewModel = new ReportCategoriesViewModel(new List<ReportDefinitionCategory>(categories), _composerMainViewModel.ComposedReport.Entity.IsUserDefined, true);
                    ReportCategoriesWindow window = new ReportCategoriesWindow { DataContext = viewModel };
                    bool? result = window.ShowDialog();

                    if (result == true)
                    {
                        categories.Clear();
                        categories.AddRange(viewModel.ReportCategories);

                        property.OnPropertyChanged("Value");
                    }
                }
            }
        }

        /// <summary>
        /// Edits the page size through a dialog, seeding it with the current size or, if the stored
        /// size lacks a width or height, with nothing plus the report's custom width and height.
        /// </summary>
        public void OnEditPageSize(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                ReportingRequiredPageSize pageSize = property.RawValue as ReportingRequiredPageSize;
                var report = this._composerMainViewModel.ComposedReport;

                if (pageSize != null)
                {
                    // A partial size, missing either dimension, is passed to the dialog as null so
                    // the custom width and height are used instead.
                    if (!pageSize.Width.HasValue || !pageSize.Height.HasValue)
                    {
                        pageSize = null;
                    }
                }

                EditPageSizeViewModel viewModel = new EditPageSizeViewModel(pageSize, report.CustomPageWidth.PhysicalSizeOrDefault, report.CustomPageHeight.PhysicalSizeOrDefault);
                EditPageSizeWindow window = new EditPageSizeWindow(EditPageSizeWindow.HelpContextKey.Composer) { DataContext = viewModel };
                bool? result = window.ShowDialog();

                if (result == true)
                {
                    pageSize = viewModel.SelectedPageSize;
                    // Only a selection with both dimensions is applied; otherwise the report is
                    // left as it was even though the dialog returned OK.
                    if (pageSize != null && pageSize.Width.HasValue && pageSize.Height.HasValue)
                    {
                        string portraitWidth = ComposedReportHelper.FormatSizeValue(pageSize.Width.Value);
                        string portraitHeight = ComposedReportHelper.FormatSizeValue(pageSize.Height.Value);

                        using (report.DeferUpdates())
                        {
                            // Sizes are stored in portrait terms; for landscape, width and height
                            // are passed swapped.
                            if (viewModel.PortraitOrientation)
                            {
                                report.UpdatePageSize(pageSize, portraitWidth, portraitHeight);
                            }
                            else
                            {
                                report.UpdatePageSize(pageSize, portraitHeight, portraitWidth);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled only for the report's own allowed-context-types property when the report's
        /// descriptor defines supported types.
        /// </summary>
        private bool CanEditAllowedContextTypes(object parameter)
        {
            AllowedContextTypesProperty contextTypesProperty = parameter as AllowedContextTypesProperty;

            if (contextTypesProperty != null)
            {
                ComposedReport composedReport = contextTypesProperty.Source as ComposedReport;

                if (composedReport != null)
                {
                    return (composedReport.ContextTypesDescriptor.HasSupportedTypesDefined());
                }
            }
            return false;
        }

        public void OnEditAllowedContextTypes(object parameter)
        {
            AllowedContextTypesProperty contextTypesProperty = parameter as AllowedContextTypesProperty;

            if (contextTypesProperty != null)
            {
                ComposedReport composedReport = contextTypesProperty.Source as ComposedReport;

                if (composedReport != null)
                {
                    EditMultiContextViewModel viewModel = new EditMultiContextViewModel(composedReport.ContextTypesDescriptor, false);
                    EditMultiContextWindow window = new EditMultiContextWindow(EditMultiContextWindow.HelpContextKey.Composer) { DataContext = viewModel };
                    bool result = window.ShowDialog().GetValueOrDefault();
                    if (result)
                    {
                        // The selected types are copied into a new list before assignment, so the
                        // property does not hold the dialog's collection.
                        contextTypesProperty.AllowedContextTypes = new List<DataContextType>(viewModel.SelectedContextTypes);
                    }
                }
            }
        }

        /// <summary>
        /// Block instances whose metadata has errors are editable only when they still reference
        /// shared settings; otherwise they need settings or customizable CRIs. The report is
        /// editable when it has dynamic margins or any block instance with shared settings, found
        /// by enumerating all instances.
        /// </summary>
        private bool CanExecuteEditBlockSettings(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                ReportBlockInstance blockInstance = property.Source as ReportBlockInstance;
                if (blockInstance != null)
                {
                    if (blockInstance.Metadata.HasErrors)
                    {
                        return (blockInstance.Metadata.SharedSettingIds.Count > 0);
                    }
                    else
                    {
                        return (blockInstance.Metadata.HasSettings || blockInstance.Metadata.HasCustomizableCris);
                    }
                }

                ComposedReport report = property.Source as ComposedReport;
                if (report != null)
                {
                    if (report.HasDynamicMargins)
                    {
                        return true;
                    }

                    foreach (ReportBlockInstance instance in ReportCompiler.EnumerateBlockInstances(report))
                    {
                        if (instance.Metadata.SharedSettingIds.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the settings dialog for a single block instance or for the whole report, and
        /// writes the edited values back only on OK.
        /// </summary>
        private void OnEditBlockSettings(object parameter)
        {
            IComposerProperty property = parameter as IComposerProperty;

            if (property != null)
            {
                ReportBlockInstance blockInstance = property.Source as ReportBlockInstance;
                if (blockInstance != null)
                {
                    // Unlike CanExecuteEditBlockSettings, this ignores metadata errors and
                    // requires settings or customizable CRIs.
                    if (blockInstance.Metadata.HasSettings || blockInstance.Metadata.HasCustomizableCris)
                    {
                        ComposedReport report = ComposedReport.GetReport(blockInstance);

                        blockInstance.Metadata.BlockDefinition.IsReportBlock = true; //Fool the editor into thinking this is a report

                        ReportDefinitionSettingsViewModel viewModel =
                                new ReportDefinitionSettingsViewModel(
                                        report.GetEditableBlockSettings(blockInstance),
                                        blockInstance.Metadata.BlockDefinition,
                                        false);
                        ReportDefinitionSettingsWindow window =
                                new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.ComposerBlock);
                        window.DataContext = viewModel;

                        blockInstance.Metadata.BlockDefinition.IsReportBlock = false; //Turn it back off.

                        bool? result = window.ShowDialog();

                        if (result == true)
                        {
                            report.UpdateBlockSettingValues(blockInstance, viewModel.SettingsByOwner);
                        }
                    }
                }
                else
                {
                    ComposedReport report = property.Source as ComposedReport;
                    if (report != null)
                    {
                        // Dynamic margin settings are refreshed first so the editable report
                        // settings reflect the current margin configuration.
                        report.RefreshDynamicMarginSettings();

                        ReportDefinitionSettingsViewModel viewModel =
                                new ReportDefinitionSettingsViewModel(
                                        report.GetEditableReportSettings(),
                                        ReportCompiler.CreateDummyReportForTranslations(report),
                                        false);

                        ReportDefinitionSettingsWindow window = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.ComposerReport)
                        {
                            DataContext = viewModel
                        };

                        bool? result = window.ShowDialog();

                        if (result == true)
                        {
                            report.UpdateSharedSettingValues(viewModel.SettingsByOwner);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inverts the report's restricted flag after the user confirms. RawValue must hold a bool,
        /// since it is unboxed with a direct cast.
        /// </summary>
        public void OnChangeSecurity(object parameter)
        {
            ReflectedComposerProperty property = parameter as ReflectedComposerProperty;

            if (property != null)
            {
                bool restricted = (bool)property.RawValue;
                ChangeReportSecurityWindow window = new ChangeReportSecurityWindow { DataContext = new ChangeReportSecurityViewModel(restricted) };
                bool result = window.ShowDialog().GetValueOrDefault(false);
                if (result)
                {
                    property.RawValue = !restricted;
                }
            }
        }

        /// <summary>
        /// Edits dynamic margins through the property's controller and applies the result to the
        /// report that owns the property, then raises "Value" so the grid refreshes.
        /// </summary>
        private void OnConfigureDynamicMargins(object parameter)
        {
            ReflectedComposerProperty property = parameter as ReflectedComposerProperty;

            if (property != null)
            {
                DynamicMarginsController marginsController = property.RawValue as DynamicMarginsController;

                if (marginsController != null)
                {
                    ComposedReport composedReport = property.Source as ComposedReport;
                    if (composedReport != null)
                    {
                        ConfigureDynamicMarginsWindow window = new ConfigureDynamicMarginsWindow();
                        ConfigureDynamicMarginsViewModel viewModel = new ConfigureDynamicMarginsViewModel(marginsController);
                        window.DataContext = viewModel;

                        bool result = window.ShowDialog().GetValueOrDefault(false);
                        if (result)
                        {
                            composedReport.UpdateDynamicMargins(viewModel.MarginsController);
                            property.OnPropertyChanged("Value");
                        }
                    }
                }
            }
        }

        #endregion

        #region Floating Block methods

        /// <summary>
        /// Returns a position that keeps the floating block inside its container: left is clamped
        /// into [0, container width - block width] and top into a height limit that depends on the
        /// part and container kind. For example, container width 500, block width 200 and left 400
        /// give right 600, so left becomes 300.
        /// </summary>
        private static Point ConstrainFloatingBlockPosition(FloatingBlock floatingBlock, Point updatePosition)
        {
            FloatingBlockContainer parentContainer = FloatingBlockContainer.GetFloatingContainer(floatingBlock);
            ComposedReport report = ComposedReport.GetReport(parentContainer);

            double left = updatePosition.X;
            double top = updatePosition.Y;

            double width = floatingBlock.AlternateBlock.PhysicalWidth;
            double height = floatingBlock.AlternateBlock.PhysicalHeight;

            double right = left + width;
            double bottom = top + height;

            if (left < 0)
            {
                left = 0;
            }
            else
            {
                double parentKeepInWidth = parentContainer.PhysicalWidth;
                if (right > parentKeepInWidth)
                {
                    // If the block is wider than the container, the Max keeps it at 0 rather than
                    // letting it go negative.
                    left = Math.Max(parentKeepInWidth - width, 0);
                }
            }

            if (top < 0)
            {
                top = 0;
            }
            else
            {
                ComposedReportPart reportPart = ComposedReportPart.GetReportPart(parentContainer);
                double parentKeepInHeight = reportPart.PhysicalHeight;

                // In the footer, a floating block inside a stacked container is limited to the
                // container's height below its top spacing. For example, container height 120,
                // spacing 20 and block height 40 cap top at 60.
                if (reportPart == report.Footer && !parentContainer.IsPageBlockContainer)  //keepin for container blocks should consider the height of the block container, unless it's a page block container (the floatings are ignored for sizing)
                {
                    double containerHeight = (parentContainer.PhysicalHeight - parentContainer.TopSpacing.PhysicalSizeOrDefault) ;

                    if (bottom > containerHeight)
                    {
                        top = Math.Max(containerHeight - height, 0);
                    }
                }
                else if (bottom > parentKeepInHeight)
                {
                    if (parentContainer.IsPageBlockContainer)
                    {
                        if (reportPart == report.Header)
                        {
                            // A page-level header block may extend over the whole usable page
                            // height, from top margin to bottom margin, not just the header's own
                            // height.
                            double parentKeepIn = report.PhysicalPageHeight - (report.TopPageMargin.PhysicalSizeOrDefault + report.BottomPageMargin.PhysicalSizeOrDefault);
                            if (bottom > parentKeepIn)
                            {
                                top = Math.Max(parentKeepIn - height, 0);
                            }
                        }
                        else
                        {
                            top = Math.Max(parentKeepInHeight - height, 0);
                        }
                    }
                    else
                    {
                        // Stacked containers outside the footer are limited to the largest height
                        // their part could reach, not the part's current height.
                        double marginKeepinHeight = CalculateMaximumReportPartHeight(reportPart);

                        if (bottom > marginKeepinHeight)
                        {
                            top = Math.Max(marginKeepinHeight - height, 0);
                        }
                    }
                }
                else
                {
                    double marginKeepinHeight = CalculateMaximumReportPartHeight(reportPart);

                    if (bottom > marginKeepinHeight)
                    {
                        top = Math.Max(marginKeepinHeight - height, 0);
                    }
                }
            }

            return new Point(left, top);
        }

        /// <summary>
        /// Calculates the maximum height for a report part based on the margins and other parts of the page.
        /// </summary>
        private static double CalculateMaximumReportPartHeight(ComposedReportPart reportPart)
        {
            // Starts from the usable page height between the top and bottom margins. For example,
            // page 1100 with margins 50 and 50 gives 1000; a header with footer 100 and tallest
            // body container 300 may then reach 600, while the body may use 1000 minus header and
            // footer.
            ComposedReport report = ComposedReport.GetReport(reportPart);

            double totalHeight = report.PhysicalPageHeight - (report.TopPageMargin.PhysicalSizeOrDefault + report.BottomPageMargin.PhysicalSizeOrDefault);

            double maxHeight = totalHeight;

            if ((reportPart == report.Header) || (reportPart == report.Footer))
            {
                // Only the tallest body container is reserved, because it is the most that must
                // fit on a single page.
                double maxBodyHeight = 0;
                foreach (ReportBlockContainer container in report.Body.StackedContainers)
                {
                    maxBodyHeight = Math.Max(maxBodyHeight, container.PhysicalHeight);
                }

                if (reportPart == report.Header)
                {
                    maxHeight = totalHeight - (report.Footer.PhysicalHeight + maxBodyHeight);
                }
                else if (reportPart == report.Footer)
                {
                    maxHeight = totalHeight - (report.Header.PhysicalHeight + maxBodyHeight);
                }
            }
            else if (reportPart == report.Body)
            {
                maxHeight = totalHeight - (report.Header.PhysicalHeight + report.Footer.PhysicalHeight);
            }

            return maxHeight;
        }

        /// <summary>
        /// Calculates the minimum height of a report part that must be left to allow blocks to fit in the part. 
        /// </summary>
        private static double CalculateMinimumPartHeight(ComposedReportPart reportPart)
        {
            // Body containers spread across pages, so only the tallest one must fit; in the header
            // and footer they stack on every page, so their heights add up. For example,
            // containers of 40 and 60 need 60 in the body but 100 in the footer.
            ComposedReport report = ComposedReport.GetReport(reportPart);

            bool containersStacked = false;
            bool checkFloatings = true;
            if (reportPart == report.Header)
            {
                // Page-level floating blocks in the header are not counted; in the body and footer
                // the lowest floating block bottom also sets the minimum.
                checkFloatings = false;
            }
            else if (reportPart == report.Body)
            {
                containersStacked = true;
            }

            double minHeight = 0;

            if (containersStacked)
            {
                foreach (ReportBlockContainer container in reportPart.StackedContainers)
                {
                    minHeight = Math.Max(container.PhysicalHeight, minHeight);
                }
            }
            else
            {
                foreach (ReportBlockContainer container in reportPart.StackedContainers)
                {
                    minHeight += container.PhysicalHeight;
                }
            }

            if (checkFloatings)
            {
                foreach (FloatingBlock floatingBlock in reportPart.PageBlocks.FloatingBlocks)
                {
                    double keepInHeight = floatingBlock.FloatingTop.PhysicalSizeOrDefault + floatingBlock.AlternateBlock.PhysicalHeight;
                    minHeight = Math.Max(minHeight, keepInHeight);
                }
            }

            return minHeight;
        }

        /// <summary>
        /// Calculates the minimum width needed by the report for the page and block layout for the current report.
        /// </summary>
        private static double CalculateMinimumUsableReportWidth(ComposedReport report)
        {
            // Takes the widest requirement of the three parts, starting from 0 so the result is
            // never negative.
            double minWidth = Math.Max(CalculateMiniumPartWidth(report.Header), 0);
            minWidth = Math.Max(CalculateMiniumPartWidth(report.Body), minWidth);
            minWidth = Math.Max(CalculateMiniumPartWidth(report.Footer), minWidth);

            return minWidth;
        }

        /// <summary>
        /// Width a part needs is the furthest right edge of any floating block, whether page-level
        /// or inside one of its stacked floating containers; stacked non-floating content adds
        /// nothing.
        /// </summary>
        private static double CalculateMiniumPartWidth(ComposedReportPart reportPart)
        {
            double width = 0;

            foreach (FloatingBlock floatingBlock in reportPart.PageBlocks.FloatingBlocks)
            {
                double keepInWidth = floatingBlock.FloatingLeft.PhysicalSizeOrDefault + floatingBlock.AlternateBlock.PhysicalWidth;
                width = Math.Max(width, keepInWidth);
            }

            foreach (ReportBlockContainer container in reportPart.StackedContainers)
            {
                FloatingBlockContainer floatingContainer = container as FloatingBlockContainer;
                if (floatingContainer != null)
                {
                    foreach (FloatingBlock floatingBlock in floatingContainer.FloatingBlocks)
                    {
                        double keepInWidth = floatingBlock.FloatingLeft.PhysicalSizeOrDefault + floatingBlock.AlternateBlock.PhysicalWidth;
                        width = Math.Max(width, keepInWidth);
                    }
                }
            }
            return width;
        }

        #endregion

        #region Stacking methods

        /// <summary>
        /// Lifts a floating block out of its stacked container onto the page level of the same
        /// part, converting its top from container-relative to page-relative.
        /// </summary>
        private void MakeStackedBlockFloat(FloatingBlock floatingBlock)
        {
            ComposedReport report = ComposedReport.GetReport(floatingBlock);
            using (report.DeferUpdates())
            {
                FloatingBlockContainer floatingContainer = FloatingBlockContainer.GetFloatingContainer(floatingBlock); 
                ComposedReportPart part = ComposedReportPart.GetReportPart(floatingContainer);

                if (part != null)
                {
                    // Page-relative top is the block's offset plus the container's top spacing
                    // plus the heights of earlier containers on the same page. For example, offset
                    // 10, spacing 5 and earlier containers of 100 and 50 give 165.
                    double top = floatingBlock.FloatingTop.PhysicalSizeOrDefault + floatingContainer.TopSpacing.PhysicalSizeOrDefault;

                    foreach (ReportBlockContainer container in part.StackedContainers)
                    {
                        if (container == floatingContainer)
                        {
                            break;
                        }
                        if (container.PageNumber == floatingContainer.PageNumber)
                        {
                            top += container.PhysicalHeight;
                        }
                    }

                    // The top is only rewritten if the page container actually accepts the block,
                    // so a refused import keeps the old offset.
                    if (part.PageBlocks.ImportFloatingBlock(floatingBlock))
                    {
                        floatingBlock.FloatingTop.PhysicalSize = top;
                    }
                }
            }

            ContextGroupsViewModel.RequestInvalidateRequery("StackedBlocks");
        }

        /// <summary>
        /// Moves a page-level floating block into the stack. It walks the stacked containers adding
        /// their heights until it reaches the container that the block's top falls within. If that
        /// container is floating the block joins it; otherwise a new floating container is inserted
        /// before it; if none is reached one is appended.
        /// </summary>
        private void MakeFloatingBlockStacked(FloatingBlock floatingBlock)
        {
            ComposedReport report = ComposedReport.GetReport(floatingBlock);

            using (report.DeferUpdates())
            {
                ComposedReportPart part = ComposedReportPart.GetReportPart(FloatingBlockContainer.GetFloatingContainer(floatingBlock));

                if (part != null)
                {
                    double prevTop = 0;
                    int topInsertPoint = -1;
                    FloatingBlockContainer topFloatingContainer = null;
                    foreach (ReportBlockContainer container in part.StackedContainers)
                    {
                        double top = prevTop + container.PhysicalHeight;

                        // Example: containers of 100 (not floating) and 80 (floating) with the
                        // block at top 130. The first gives 100, not past 130, so prevTop becomes
                        // 100; the second gives 180, so the block joins that floating container.
                        if (floatingBlock.FloatingTop.PhysicalSizeOrDefault < top)
                        {
                            topFloatingContainer = container as FloatingBlockContainer;
                            if (topFloatingContainer != null)
                            {
                                break;
                            }
                            else
                            {
                                topFloatingContainer = new FloatingBlockContainer(part, false);
                                topInsertPoint = part.StackedContainers.IndexOf(container);
                                break;
                            }
                        }

                        prevTop = top;
                    }

                    if (topFloatingContainer == null)
                    {
                        topFloatingContainer = new FloatingBlockContainer(part, false);
                        part.StackedContainers.Add(topFloatingContainer);
                    }
                    else if (topInsertPoint >= 0)
                    {
                        part.StackedContainers.Insert(topInsertPoint, topFloatingContainer);
                    }

                    // Offset inside the chosen container is the block's top minus the height of
                    // the containers above it, floored at 0; in the example above, 130 - 100 = 30.
                    double containerMargin = Math.Max(floatingBlock.FloatingTop.PhysicalSizeOrDefault - prevTop, 0);

                    if (topFloatingContainer.ImportFloatingBlock(floatingBlock))
                    {
                        floatingBlock.FloatingTop.PhysicalSize = containerMargin;
                    }
                }
            }

            ContextGroupsViewModel.RequestInvalidateRequery("StackedBlocks");
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Returns the offset of a container relative to its part: 0 for the page-level container,
        /// the parent's origin plus the floating offset for a floating alternate, and for a stacked
        /// container an offset summed from the heights of earlier containers on the same page.
        /// </summary>
        private static Point GetBlockContainerPageOrigin(ReportBlockContainer container)
        {
            FloatingBlockContainer floatingBlockContainer = container as FloatingBlockContainer;
            AlternateBlockContainer alternateBlockContainer = container as AlternateBlockContainer;

            if ((floatingBlockContainer != null) && floatingBlockContainer.IsPageBlockContainer)
            {
                return new Point(0, 0);
            }

            if ((alternateBlockContainer != null) && alternateBlockContainer.IsFloating)
            { 
                FloatingBlock floatingBlock = FloatingBlock.GetFloatingBlock(alternateBlockContainer);
                // Recursion walks outward through nested floating blocks until it reaches a
                // page-level or stacked container.
                Point pageOrigin = GetBlockContainerPageOrigin(FloatingBlockContainer.GetFloatingContainer(alternateBlockContainer));
                pageOrigin.X += floatingBlock.FloatingLeft.PhysicalSizeOrDefault;
                pageOrigin.Y += floatingBlock.FloatingTop.PhysicalSizeOrDefault;
                return pageOrigin;
            }

            else //Calculate page position of stacked block container
            {
                double physicalX = 0;
                double physicalY = 0;

                ComposedReportPart part = ComposedReportPart.GetReportPart(container);
                ComposedReport report = ComposedReport.GetReport(part);

                foreach (ReportBlockContainer blockContainer in part.StackedContainers)
                {
                    if (blockContainer == container)
                    {
                        // physicalX captures the running height at the moment the container is
                        // reached, which is its top offset; it is returned as the Y coordinate
                        // below.
                        physicalX = physicalY;
                        physicalY += blockContainer.PhysicalHeight;
                    }
                    else if (blockContainer.PageNumber == container.PageNumber)
                    {
                        physicalY += blockContainer.PhysicalHeight;
                    }
                    else if (blockContainer.PageNumber > container.PageNumber)
                    {
                        break;
                    }
                }

                if (part == report.Footer)
                {
                    // Footer containers are measured from the bottom: the unused part height above
                    // the stacked containers of this page is added to the offset.
                    physicalX += part.PhysicalHeight - physicalY;
                }

                return new Point(0, physicalX);
            }
        }

        /// <summary>
        /// Builds the help key from the runtime type name of the selection, prefixed with
        /// "Floating" for floating alternate containers (for example
        /// "FloatingAlternateBlockContainer"); with nothing selected it is an empty string.
        /// </summary>
        private string GenerateSelectionHelpContext()
        {
            string selectionContext = string.Empty;

            if (SelectedItem != null)
            {
                AlternateBlockContainer alternateBlock = SelectedItem as AlternateBlockContainer;
                if((alternateBlock != null) && alternateBlock.IsFloating)
                {
                    selectionContext = "Floating" + SelectedItem.GetType().Name;
                }
                else
                {
                    selectionContext = SelectedItem.GetType().Name;
                }
            }

            return selectionContext;
        }
        #endregion
    }
}
