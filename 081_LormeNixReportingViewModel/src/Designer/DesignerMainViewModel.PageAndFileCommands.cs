/*
 * Fills in and copies page layout, handles selection, docking and style events, and supplies the
 * designer's toggle, format painter and file commands. Page defaults come from
 * ReportDesignerSettings, and the page size is turned into display text in mm or inches for the
 * page width and height. Selection text, the live preview rebuild and the selection filter toggles
 * all go through SelectionManager. Nested commands wrap the view model and forward each action to
 * it. Page insertion is recorded in the report's UndoRedo so it can be undone. Disposal releases
 * the style manager and the design report once, guarded by _isDisposed.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataProviders.LormeNixModel;
using LormeNix.Reporting.BusinessEntities.Exceptions;
using LormeNix.Reporting.BusinessEntities.Queries;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.SelectionLists.ReportingItem;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.LormeNixModel;
using LormeNix.Reporting.BusinessManagers.Queries;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists.ReportingItem;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.Behaviors;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Drawing;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Operations;
using LormeNix.Reporting.DesignerModel.PropertyGrid;
using LormeNix.Reporting.DesignerModel.PropertyGrid.Behaviors;
using LormeNix.Reporting.DesignerModel.PropertyGrid.Commands;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Information;
using LormeNix.Reporting.Helper.Supportability;
using LormeNix.Reporting.LormeNixDataEngineClientProxy;
using LormeNix.Reporting.Queries;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ServiceManager.ServiceInstaller;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.SystemHelper.PrintingHelpers;
using LormeNix.Reporting.TextOutputDataProvider;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer.CTD;
using LormeNix.Reporting.ViewModel.Designer.Parameter;
using LormeNix.Reporting.ViewModel.Designer.Queries;
using LormeNix.Reporting.ViewModel.Designer.ReportDefinitions;
using LormeNix.Reporting.ViewModel.Designer.ReportPreview;
using LormeNix.Reporting.ViewModel.Designer.ReportPreview.Commands;
using LormeNix.Reporting.ViewModel.Designer.ReportPreview.Multistage;
using LormeNix.Reporting.ViewModel.Designer.SelectionLists;
using LormeNix.Reporting.ViewModel.Designer.Settings;
using LormeNix.Reporting.ViewModel.Tools;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Code;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.View.SettingDialogs;
using LormeNix.Reporting.View.Tools.TranslationBrowser;
using LormeNix.Reporting.ViewModel.Tools.ImportTranslation;
using LormeNix.Utilities.CriCommunicator;
using LormeNix.Reporting.View.ReportViewer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Utilities.Configuration;
using ManagerBCMapper = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        /// <summary>
        /// Resets the current page to the designer defaults. Each assignment is followed by
        /// OnParentPropertyChanged so that bound views pick up the new value. Page width and height
        /// are then worked out from the default page size and orientation.
        /// </summary>
        private void SetReportDefaultValues()
        {
            // Nothing happens while no page is current.
            if (null != CurrentDesignReportPage)
            {
                CurrentDesignReportPage.LeftPageMargin.Original = ReportDesignerSettings.Instance.DefaultPageLeftMargin;
                CurrentDesignReportPage.LeftPageMargin.OnParentPropertyChanged("LeftPageMargin");

                CurrentDesignReportPage.RightPageMargin.Original = ReportDesignerSettings.Instance.DefaultPageRightMargin;
                CurrentDesignReportPage.RightPageMargin.OnParentPropertyChanged("RightPageMargin");

                CurrentDesignReportPage.TopPageMargin.Original = ReportDesignerSettings.Instance.DefaultPageTopMargin;
                CurrentDesignReportPage.TopPageMargin.OnParentPropertyChanged("TopPageMargin");

                CurrentDesignReportPage.BottomPageMargin.Original = ReportDesignerSettings.Instance.DefaultPageBottomMargin;
                CurrentDesignReportPage.BottomPageMargin.OnParentPropertyChanged("BottomPageMargin");

                // The dynamic margin expressions get the same setting strings as the fixed
                // margins, so both forms start out equal.
                CurrentDesignReportPage.DynamicLeftPageMargin.Expression = ReportDesignerSettings.Instance.DefaultPageLeftMargin;
                CurrentDesignReportPage.LeftPageMargin.OnParentPropertyChanged("DynamicLeftPageMargin");

                CurrentDesignReportPage.DynamicRightPageMargin.Expression = ReportDesignerSettings.Instance.DefaultPageRightMargin;
                CurrentDesignReportPage.RightPageMargin.OnParentPropertyChanged("DynamicRightPageMargin");

                CurrentDesignReportPage.DynamicTopPageMargin.Expression = ReportDesignerSettings.Instance.DefaultPageTopMargin;
                CurrentDesignReportPage.TopPageMargin.OnParentPropertyChanged("DynamicTopPageMargin");

                CurrentDesignReportPage.DynamicBottomPageMargin.Expression = ReportDesignerSettings.Instance.DefaultPageBottomMargin;
                CurrentDesignReportPage.BottomPageMargin.OnParentPropertyChanged("DynamicBottomPageMargin");

                CurrentDesignReportPage.PageHeader.DynamicHeight.Expression = ReportDesignerSettings.Instance.DefaultHeaderHeight;
                CurrentDesignReportPage.PageHeader.DynamicHeight.OnParentPropertyChanged("DynamicHeight");

                CurrentDesignReportPage.Body.BodyHeight.Original = ReportDesignerSettings.Instance.DefaultBodyHeight;
                CurrentDesignReportPage.Body.BodyHeight.OnParentPropertyChanged("BodyHeight");

                CurrentDesignReportPage.PageFooter.DynamicHeight.Expression = ReportDesignerSettings.Instance.DefaultFooterHeight;
                CurrentDesignReportPage.PageFooter.DynamicHeight.OnParentPropertyChanged("DynamicHeight");


                double width = ReportDesignerSettings.Instance.DefaultRequiredPageSizeWidth;
                double height = ReportDesignerSettings.Instance.DefaultRequiredPageSizeHeight;

                // Looks up the stored page size that matches the default width and height.
                ReportingRequiredPageSize pageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(width, height);
                if (null != pageSize)
                {
                    // A size that is inactive or lacks either dimension is dropped. The page then
                    // gets a null PageSize, and DefineReportPageWidthAndHeight leaves PageWidth
                    // and PageHeight as they were.
                    if (!pageSize.IsActive || !pageSize.Height.HasValue || !pageSize.Width.HasValue)
                    {
                        pageSize = null;
                    }
                }
                CurrentDesignReportPage.PageSize = pageSize;

                // Orientation also comes from the settings, so the page is laid out portrait or
                // landscape to match.
                DefineReportPageWidthAndHeight(CurrentDesignReportPage, ReportDesignerSettings.Instance.DefaultPortraitOrientation);
            }
        }

        /// <summary>
        /// Writes PageWidth and PageHeight as text from PageSize. Nothing happens when the page,
        /// its PageSize or either dimension is null. Example: 816 x 1056 gives 8.5 in and 11 in, or
        /// 215.9 mm and 279.4 mm when the ruler is in centimeters. Portrait puts the short side in
        /// the width; landscape swaps the two.
        /// </summary>
        internal void DefineReportPageWidthAndHeight(DesignReportPage reportPage, bool isPortraitOrientation)
        {
            if (null != reportPage)
            {
                if (null != reportPage.PageSize)
                {
                    if (reportPage.PageSize.Width.HasValue)
                    {
                        if (reportPage.PageSize.Height.HasValue)
                        {
                            string measurementUnitOfRuler = ReportDesignerSettings.Instance.MeasurementUnitOfRuler;
                            // Taking min and max makes the result depend only on the orientation
                            // flag, not on the order in which the size stores width and height.
                            var shortSideInPixels = Math.Min(reportPage.PageSize.Width.Value, reportPage.PageSize.Height.Value);
                            var longSideInPixels = Math.Max(reportPage.PageSize.Width.Value, reportPage.PageSize.Height.Value);

                            // Converts to inches at 96 per inch; for example, 816 / 96 = 8.5.
                            double shortSideInUnits = shortSideInPixels / 96;
                            double longSideInUnits = longSideInPixels / 96;

                            string shortSide;
                            string longSide;

                            // The match against "Centimeters" is exact and case-sensitive. Any
                            // other value, null included, gives inches. The metric branch writes
                            // millimetres rounded to one decimal; inches are rounded to two.
                            if (measurementUnitOfRuler == "Centimeters")
                            {
                                // InvariantCulture keeps a '.' decimal separator whatever the UI
                                // culture is.
                                shortSide = string.Format(CultureInfo.InvariantCulture, "{0} mm", Math.Round(shortSideInUnits * 25.4, 1));
                                longSide = string.Format(CultureInfo.InvariantCulture, "{0} mm", Math.Round(longSideInUnits * 25.4, 1));
                            }
                            else
                            {
                                shortSide = string.Format(CultureInfo.InvariantCulture, "{0} in", Math.Round(shortSideInUnits, 2));
                                longSide = string.Format(CultureInfo.InvariantCulture, "{0} in", Math.Round(longSideInUnits, 2));
                            }

                            if (isPortraitOrientation)
                            {
                                reportPage.PageWidth.Original = shortSide;
                                reportPage.PageHeight.Original = longSide;
                            }
                            else
                            {
                                reportPage.PageWidth.Original = longSide;
                                reportPage.PageHeight.Original = shortSide;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the heading shown for the current selection. A non-null list must hold at least
        /// one item, because item 0 is read without a count check. A single item gives its
        /// ObjectTypeText alone.
        /// </summary>
        private string GenerateSelectionTitle()
        {
            string selectionTitle = string.Empty;

            if (null != this.SelectedDesignItems)
            {
                selectionTitle = this.SelectedDesignItems[0].ObjectTypeText;

                // With more than one item, the first item's type text is kept only if every item
                // has exactly the same runtime type. Otherwise the shared "multiple types" text is
                // used. The formatted count is then appended. Example: three items of one type
                // give "<type text> <count text for 3>".
                if (this.SelectedDesignItems.Count > 1)
                {
                    // GetType compares exact runtime types, so a subclass counts as a different
                    // type from its base.
                    Type firstItemType = this.SelectedDesignItems[0].GetType();

                    foreach (BaseDesignItem designItem in this.SelectedDesignItems)
                    {
                        if (designItem.GetType() != firstItemType)
                        {
                            selectionTitle = ReportingResourceHelper.GetResourceString("DesignMultipleTypes_TypeText");
                            break;
                        }
                    }

                    string countText = string.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString("SelectedItemsCount_Format"), this.SelectedDesignItems.Count);

                    selectionTitle = selectionTitle + " " + countText;
                }
            }
            return selectionTitle;
        }

        /// <summary>
        /// Works like GenerateSelectionTitle but returns a help context key and appends no count.
        /// Mixed types give the literal "MultipleTypes". A non-null list must again hold at least
        /// one item.
        /// </summary>
        private string GenerateSelectionHelpContext()
        {
            string helpContext = string.Empty;

            if (null != this.SelectedDesignItems)
            {
                helpContext = this.SelectedDesignItems[0].HelpContext;
                Type firstItemType = this.SelectedDesignItems[0].GetType();
                if (this.SelectedDesignItems.Count > 1)
                {
                    foreach (BaseDesignItem designItem in this.SelectedDesignItems)
                    {
                        if (designItem.GetType() != firstItemType)
                        {
                            helpContext = "MultipleTypes";
                            break;
                        }
                    }
                }
            }

            return helpContext;
        }

        /// <summary>
        /// Each opened window is passed on so the view tab can update its state for that window.
        /// </summary>
        private void OnDockSiteWindowsOpened(object sender, DockingWindowsEventArgs e)
        {
            foreach (DockingWindow window in e.Windows)
            {
                NotifyViewTabOfWindowChange(window);
            }
        }

        /// <summary>
        /// Closing takes the same path as opening, so the view tab sees both kinds of change.
        /// </summary>
        private void OnDockSiteWindowsClosed(object sender, DockingWindowsEventArgs e)
        {
            foreach (DockingWindow window in e.Windows)
            {
                NotifyViewTabOfWindowChange(window);
            }
        }

        /// <summary>
        /// Header, body and footer are constrained to the margins exactly when free dragging is
        /// off. This reads the backing field, so it does nothing until a page is current.
        /// </summary>
        private void SetConstrainToMarginsFlags()
        {
            if (null != _currentDesignReportPage)
            {
                _currentDesignReportPage.PageHeader.ConstrainToMargins = !this.AllowFreeDrag;
                _currentDesignReportPage.Body.ConstrainToMargins = !this.AllowFreeDrag;
                _currentDesignReportPage.PageFooter.ConstrainToMargins = !this.AllowFreeDrag;
            }
        }

        /// <summary>
        /// Adds a page after the existing ones. It gets a name that GenerateReportPageName derives
        /// from the current pages, and takes its layout from the last page. The add is recorded as
        /// an undoable change, and the selection then moves to the new page.
        /// </summary>
        private void NewReportPage()
        {
            string newReportPageName = DesignReportPage.GenerateReportPageName(_designReport.DesignReportPages);
            DesignReportPage newReportPage = DesignReportPage.CreateInstance(this._designReport, newReportPageName);

            // Add Margin of the last page
            int lastPageIndex = this._designReport.DesignReportPages.Count - 1;
            // With no pages yet, the new page keeps whatever CreateInstance gave it.
            if (lastPageIndex > -1)
            {
                DesignReportPage lastPage = this._designReport.DesignReportPages[lastPageIndex];

                // The new page is given the same PageSize object as the last page.
                newReportPage.PageSize = lastPage.PageSize;

                // Both the dynamic expressions and the fixed Original values of the margins are
                // carried over, so either form gives the same margins as on the previous page.
                newReportPage.DynamicLeftPageMargin.Expression = lastPage.DynamicLeftPageMargin.Expression;
                newReportPage.DynamicTopPageMargin.Expression = lastPage.DynamicTopPageMargin.Expression;
                newReportPage.DynamicBottomPageMargin.Expression = lastPage.DynamicBottomPageMargin.Expression;
                newReportPage.DynamicRightPageMargin.Expression = lastPage.DynamicRightPageMargin.Expression;

                newReportPage.LeftPageMargin.Original = lastPage.LeftPageMargin.Original;
                newReportPage.TopPageMargin.Original = lastPage.TopPageMargin.Original;
                newReportPage.BottomPageMargin.Original = lastPage.BottomPageMargin.Original;
                newReportPage.RightPageMargin.Original = lastPage.RightPageMargin.Original;

                // The header and footer carry over both their fixed and dynamic heights; the body
                // carries over only its fixed BodyHeight.
                newReportPage.PageHeader.Height.Original = lastPage.PageHeader.Height.Original;
                newReportPage.PageHeader.DynamicHeight.Expression = lastPage.PageHeader.DynamicHeight.Expression;
                newReportPage.PageFooter.Height.Original = lastPage.PageFooter.Height.Original;
                newReportPage.PageFooter.DynamicHeight.Expression = lastPage.PageFooter.DynamicHeight.Expression;
                newReportPage.Body.BodyHeight.Original = lastPage.Body.BodyHeight.Original;

                // The width and height text is copied as it stands instead of being worked out
                // again by DefineReportPageWidthAndHeight.
                newReportPage.PageWidth.Original = lastPage.PageWidth.Original;
                newReportPage.PageHeight.Original = lastPage.PageHeight.Original;
            }

            // Do not change the order. Should add new ReportPage first and then set DesignParent property and as you need to check DesignParent null reference in AddReportPage override
            using (IDocumentChangeContext context = this._designReport.UndoRedo.RecordChangeResource("UndoRedo_AddReportPage", DesignerUiState.Create(this)))
            {
                // The memento context is registered before AddReportPage runs, so that undo can
                // remove the page again. Disposing the context at the end of the using block
                // closes the recorded change.
                context.AddMementoChangeSource(_designReport, _designReport.DesignReportPages, DesignReportPages.CreateMementoAddPageContext());
                this._designReport.DesignReportPages.AddReportPage(newReportPage);
            }

            // The document summary tree is refreshed only after the recorded change is closed. The
            // old selection is then cleared and replaced by the new page.
            _documentSummaryUCViewModel.UpdateRootItems();
            this.SelectionManager.ClearSelection();
            this.SelectedDesignItem = newReportPage;
            this.SelectionManager.SelectItem(newReportPage);
        }

        /// <summary>
        /// Walks up DesignParent until it reaches a DesignReportPage, so an item on a page resolves
        /// to that page. It returns null for a null item, or when the parent chain ends without
        /// reaching a page.
        /// </summary>
        public DesignReportPage DefineReportPage(BaseDesignItem item)
        {
            if (null != item)
            {
                DesignReportPage reportPage = item as DesignReportPage;

                if (null == reportPage)
                {
                    reportPage = DefineReportPage(item.DesignParent);
                }

                return reportPage;
            }

            return null;
        }

        #region Event handlers
        /// <summary>
        /// Shared styles are refreshed only for the "GlobalStyles" property; other style property
        /// changes are ignored.
        /// </summary>
        private void OnStylesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GlobalStyles")
            {
                this.RefreshSharedStyles();
            }
        }

        /// <summary>
        /// Reloads the stored definition by the current report's Id. Its HasSettings,
        /// HasCriSettings and HasPrerequisiteCommandSettings are compared with savedReportDef. Any
        /// difference sets _areReportSettingsModified; this method never sets it back to false.
        /// </summary>
        private void HasAnyHasSettingChanged(ReportDefinition savedReportDef)
        {
            var currentReportDef = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(this.CurrentReportDefinition.Id);
            if (!(currentReportDef.HasSettings == savedReportDef.HasSettings && currentReportDef.HasCriSettings == savedReportDef.HasCriSettings && currentReportDef.HasPrerequisiteCommandSettings == savedReportDef.HasPrerequisiteCommandSettings))
            {
                _areReportSettingsModified = true;
            }
        }

        /// <summary>
        /// A change to the error list or the maximum severity raises change notices for the three
        /// derived error flags, so bindings to them update.
        /// </summary>
        private void OnDesignReportPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AccumulatedErrors" || e.PropertyName == "MaxErrorSeverity")
            {
                this.OnPropertyChanged("HasCriticalError");
                this.OnPropertyChanged("HasNonCriticalError");
                this.OnPropertyChanged("HasError");
            }
        }

        /// <summary>
        /// After a context change, the status text and both selections are cleared before the live
        /// preview is rebuilt. On success the preview surface shows the rebuilt pages. On failure
        /// any info text goes to the status bar and the designer returns to Mouse mode.
        /// </summary>
        private void NotifyContextChanged()
        {
            StatusBarInfoText = string.Empty;
            this.SelectionManager.ClearSelection();
            this.SelectionManager.ClearLivePreviewSelection();

            string infoText;
            if (this.LivePreviewManager.Rebuild(out infoText))
            {
                this.LivePreviewViewModel.LivePreviewSurfaceViewModel.RefreshPages(this.LivePreviewManager.Pages);
            }
            else
            {
                if (!string.IsNullOrEmpty(infoText))
                {
                    StatusBarInfoText = infoText;
                }
                this.SetDesignerMode(DesignerMode.Mouse);
            }
        }
        #endregion // Event handlers

        /// <summary>
        /// Collects every property of the selected items' data models that has format painting
        /// enabled. It returns false, with a null list, when there are none.
        /// </summary>
        private bool TryGetApplicableFormatPainterProperties(out List<DesignProperty> selectedProperties)
        {
            selectedProperties = null;

            if (null != this.SelectedDesignItemsDataModels)
            {
                // The copy is extended while it is being walked: category children are appended to
                // the end. Because the loop condition reads Count on each pass, nested categories
                // are reached at any depth.
                List<IDataModel> dataModelList = new List<IDataModel>(this.SelectedDesignItemsDataModels);

                for (var i = 0; i < dataModelList.Count; i++)
                {
                    var item = dataModelList[i];
                    {
                        if (item is CategoryModel categoryDataModel)
                        {
                            if (null != categoryDataModel.Children)
                            {
                                dataModelList.AddRange(categoryDataModel.Children);
                            }
                        }
                        else if (item is MergedDesignItemPropertyModel)
                        {
                            // Merged multi-selection property models are skipped and never
                            // collected.
                            continue;
                        }

                        if (item is DesignItemPropertyModel propertyDataModel)
                        {
                            if (propertyDataModel.IsFormatPaintingEnabled)
                            {
                                // The list is created only on the first match, so null means no
                                // applicable property was found.
                                selectedProperties ??= new List<DesignProperty>();
                                selectedProperties.Add(new DesignProperty(propertyDataModel.PropertyDescriptor, propertyDataModel.ParentDesignItem));
                            }
                        }
                    }
                }
            }

            return selectedProperties != null;
        }

        /// <summary>
        /// The command is enabled only while the report has errors.
        /// </summary>
        private bool CanShowDesignErrorsWindow(object parameter)
        {
            return HasError;
        }

        private void ShowDesignErrorsWindow(object parameter)
        {
            // HasError is checked again so that a direct Execute call without errors opens
            // nothing.
            if (this.HasError)
            {
                string errorText = this.DesignReport.AccumulatedErrors;
                ReportDesignErrorWindow window = new ReportDesignErrorWindow();
                ReportDesignErrorViewModel viewModel = new ReportDesignErrorViewModel(errorText);
                // Owning the dialog to the active window keeps the modal error window above it.
                window.Owner = WindowHelper.GetActiveWindow();
                window.DataContext = viewModel;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Enabled only while a report is open and the parameter is the subreport's Guid.
        /// </summary>
        private bool CanOpenSubreport(object parameter)
        {
            return this.ReportOpen && parameter is Guid;
        }
        /// <summary>
        /// Opens the subreport in its own report window; a parameter that is not a Guid is ignored.
        /// </summary>
        private void OpenSubreport(object parameter)
        {
            if (parameter is Guid)
            {
                Guid subreportId = (Guid)parameter;
                OpenReportWindow(subreportId);
            }
        }

        /// <summary>
        /// Marks a checkable parameter as handled and shows the current filter state on it. Outside
        /// design mode it always shows unchecked, and the command is disabled. The three toggles
        /// after this one follow the same pattern for their own flags.
        /// </summary>
        private bool CanToggleIgnoreOutputItems(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (null != checkableParameter)
            {
                checkableParameter.Handled = true;
                if (this.InDesignMode)
                {
                    checkableParameter.IsChecked = this.SelectionManager.IgnoreOutputItems;
                }
                else
                {
                    checkableParameter.IsChecked = false;
                }
            }

            return this.InDesignMode;
        }

        /// <summary>
        /// Flips the flag, asks the designer view model to update its selection filter state, and
        /// raises the change notice for "IgnoreOutputItems".
        /// </summary>
        private void ToggleIgnoreOutputItems(object parameter)
        {
            this.SelectionManager.IgnoreOutputItems = !this.SelectionManager.IgnoreOutputItems;
            this.DesignerViewModel.OnUpdateSelectionFilterState();
            this.OnNonEntityPropertyChanged("IgnoreOutputItems");
        }

        private bool CanToggleIgnoreDataRegions(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (null != checkableParameter)
            {
                checkableParameter.Handled = true;
                if (this.InDesignMode)
                {
                    checkableParameter.IsChecked = this.SelectionManager.IgnoreDataRegions;
                }
                else
                {
                    checkableParameter.IsChecked = false;
                }
            }

            return this.InDesignMode;
        }

        /// <summary>
        /// Same order as for output items: flip the flag, update the filter state, then notify.
        /// </summary>
        private void ToggleIgnoreDataRegions(object parameter)
        {
            this.SelectionManager.IgnoreDataRegions = !this.SelectionManager.IgnoreDataRegions;
            this.DesignerViewModel.OnUpdateSelectionFilterState();
            this.OnNonEntityPropertyChanged("IgnoreDataRegions");
        }

        private bool CanToggleIgnorePanels(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (null != checkableParameter)
            {
                checkableParameter.Handled = true;
                if (this.InDesignMode)
                {
                    checkableParameter.IsChecked = this.SelectionManager.IgnorePanels;
                }
                else
                {
                    checkableParameter.IsChecked = false;
                }
            }

            return this.InDesignMode;
        }

        /// <summary>
        /// Flips the panel filter, then updates the filter state and notifies "IgnorePanels".
        /// </summary>
        private void ToggleIgnorePanels(object parameter)
        {
            this.SelectionManager.IgnorePanels = !this.SelectionManager.IgnorePanels;
            this.DesignerViewModel.OnUpdateSelectionFilterState();
            this.OnNonEntityPropertyChanged("IgnorePanels");
        }

        private bool CanToggleIgnoreEditors(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (null != checkableParameter)
            {
                checkableParameter.Handled = true;
                if (this.InDesignMode)
                {
                    checkableParameter.IsChecked = this.SelectionManager.IgnoreEditors;
                }
                else
                {
                    checkableParameter.IsChecked = false;
                }
            }

            return this.InDesignMode;
        }

        /// <summary>
        /// Flips the editor filter, then updates the filter state and notifies "IgnoreEditors".
        /// </summary>
        private void ToggleIgnoreEditors(object parameter)
        {
            this.SelectionManager.IgnoreEditors = !this.SelectionManager.IgnoreEditors;
            this.DesignerViewModel.OnUpdateSelectionFilterState();
            this.OnNonEntityPropertyChanged("IgnoreEditors");
        }

        /// <summary>
        /// Passes the pressed modifier keys to the selection manager for insert handling; other
        /// parameter types are ignored.
        /// </summary>
        private void ProcessInsertionModifierChange(object parameter)
        {
            IKeyBehaviorParameter keyParameter = parameter as IKeyBehaviorParameter;
            if (null != keyParameter) this.SelectionManager.ProcessInsertionModifierChange(keyParameter.Modifiers);
        }

        #region Format Painter Commands

        /// <summary>
        /// Shows painter mode as the checked state. The command is enabled outside Navigation mode
        /// whenever painting is already on or the selection is one the painter can use.
        /// </summary>
        private bool CanToggleFormatPainting(object parameter)
        {
            ICheckableCommandParameter p = parameter as ICheckableCommandParameter;

            if (p != null)
            {
                p.Handled = true;
                p.IsChecked = this.SelectionManager.IsInFormatPainterMode;
            }

            return (this.DesignerMode != DesignerMode.Navigation) && (this.SelectionManager.IsInFormatPainterMode || this.SelectionManager.HasValidFormatPainterSelection);
        }

        /// <summary>
        /// An int Tag greater than 1 starts painting with false instead of toggling, and can never
        /// stop it. Any other parameter toggles: painting stops if it is on, and otherwise starts
        /// with true if the selection is usable.
        /// </summary>
        private void ToggleFormatPainting(object parameter)
        {
            ICheckableCommandParameter p = parameter as ICheckableCommandParameter;

            if (p != null)
            {
                if ((p.Tag is int count) && count > 1)
                {
                    if (this.SelectionManager.IsInFormatPainterMode || this.SelectionManager.HasValidFormatPainterSelection)
                    {
                        this.StartFormatPainting(false);
                    }
                    return;
                }
            }

            if (this.SelectionManager.IsInFormatPainterMode)
            {
                this.StopFormatPainting();
            }
            else if (this.SelectionManager.HasValidFormatPainterSelection)
            {
                this.StartFormatPainting(true);
            }
        }

        /// <summary>
        /// Always enabled; it only shows whether inherited style properties are resolved.
        /// </summary>
        private bool CanToggleResolveInheritedFormatPainterProperties(object parameter)
        {
            ICheckableCommandParameter p = parameter as ICheckableCommandParameter;

            if (p != null)
            {
                p.Handled = true;
                p.IsChecked = this.SelectionManager.ResolveInheritedStyleProperties;
            }

            return true;
        }

        /// <summary>
        /// Flips style resolution, then queues RefreshDataModels(true) on the view dispatcher at
        /// Background priority so it runs after the current work. Calling CanToggle... afterwards
        /// updates the parameter's checked state to the new value.
        /// </summary>
        private void ToggleResolveInheritedFormatPainterProperties(object parameter)
        {
            this.SelectionManager.ToggleResolveInheritedStyleProperties();
            _viewDispatcher.BeginInvoke(DispatcherPriority.Background, new Action<bool>(RefreshDataModels), true);

            CanToggleResolveInheritedFormatPainterProperties(parameter);
        }

        #endregion //Format Painter Commands

        /// <summary>
        /// The finalizer passes false. OnDisposing releases everything only under its disposing
        /// branch, so this path releases nothing here.
        /// </summary>
        ~DesignerMainViewModel()
        {
            if (!_isDisposed)
            {
                this.OnDisposing(false);
            }
        }

        /// <summary>
        /// Runs the release once. Setting _isDisposed stops both further calls and the finalizer
        /// from running it again, and SuppressFinalize removes the finalizer from the queue.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                OnDisposing(true);
                _isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void OnDisposing(bool disposing)
        {
            if (disposing)
            {
                if (_designStyleManager != null)
                {
                    // The style manager is disposed, unsubscribed from OnStylesChanged and
                    // cleared, so a second pass would skip it.
                    _designStyleManager.Dispose();
                    _designStyleManager.PropertyChanged -= this.OnStylesChanged;
                    _designStyleManager = null;
                }

                if (this.DesignReport != null)
                {
                    DesignReport.Dispose();
                    DesignReport = null;
                }
            }
        }

        #region UndoableMainViewModelCommand

        /// <summary>
        /// Base for commands that hold a resource key for their undo description. Derived commands
        /// open a recorded change through RecordChanges.
        /// </summary>
        internal abstract class UndoableMainViewModelCommand : BaseCommand<DesignerMainViewModel>
        {
            private string _descriptionKey;

            public UndoableMainViewModelCommand(DesignerMainViewModel viewModel, string descriptionKey)
                : base(viewModel)
            {
                _descriptionKey = descriptionKey;
            }

            /// <summary>
            /// Records under the key given to the constructor.
            /// </summary>
            protected IDocumentChangeContext RecordChanges()
            {
                return RecordChanges(_descriptionKey);
            }

            /// <summary>
            /// Initiates an undoable transaction.
            /// </summary>
            /// <param name="description">A description of the operation (typically used for status and Undo/Redo description).</param>
            /// <returns>A change context or null if changes cannot be recorded at this time.</returns>
            protected IDocumentChangeContext RecordChanges(string description)
            {
                IDocumentChangeContext context = null;

                // Returns null while no report is loaded. A using statement accepts a null
                // resource and simply skips Dispose, but any other use must check for null first.
                DesignReport report = this.ViewModel.DesignReport;
                if (report != null)
                {
                    IUiState uiState = DesignerUiState.Create(this.ViewModel);
                    context = report.UndoRedo.RecordChangeResource(description, uiState);
                }

                return context;
            }

            /// <summary>
            /// Shows the translated description text, or an empty string when no key was given.
            /// </summary>
            public override string ToString()
            {
                if (_descriptionKey != null)
                    return ReportingResourceHelper.GetResourceString(_descriptionKey);
                else
                    return string.Empty;
            }
        }

        #endregion //UndoableMainViewModelCommand

        #region ReportDesignerOptions Command

        /// <summary>
        /// Opens the designer options dialog modally. Insert mode, or format painter mode, is left
        /// first so neither stays active while options change.
        /// </summary>
        internal class ReportDesignerOptionsCmd : BaseCommand<DesignerMainViewModel>
        {
            public ReportDesignerOptionsCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                if (this.ViewModel.SelectionManager.IsInInsertMode)
                {
                    this.ViewModel.DesignerInsertTabViewModel.EnterSelectMode();
                }
                else
                {
                    if (this.ViewModel.SelectionManager.IsInFormatPainterMode)
                    {
                        this.ViewModel.StopFormatPainting();
                    }
                }

                // The options start on the first page unless the parameter is an InitialPage
                // value.
                OptionsWindowViewModel.InitialPage initialPage = OptionsWindowViewModel.InitialPage.First;
                if (parameter is OptionsWindowViewModel.InitialPage)
                {
                    OptionsWindowViewModel.InitialPage pageToStart = (OptionsWindowViewModel.InitialPage)parameter;
                    initialPage = pageToStart;
                }

                DesignerOptionsWindow designerOption = new DesignerOptionsWindow();
                designerOption.DataContext = new OptionsWindowViewModel(this.ViewModel, initialPage);
                designerOption.ShowDialog();
            }
        }

        #endregion //ReportDesignerOptions Command

        #region Exit Application Command

        /// <summary>
        /// Closes every window through WindowManager. The application is shut down only when the
        /// designer is not running in-process, so a hosting process keeps running.
        /// </summary>
        internal class ExitApplicationCmd : BaseCommand<DesignerMainViewModel>
        {
            public ExitApplicationCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override void Execute(object parameter)
            {
                WindowManager.Instance.CloseAll(true);

                if (!this.ViewModel.IsRunningInProcess)
                {
                    Application.Current.Shutdown();
                }
            }
        }

        #endregion // Exit Application Command

        #region New Report Command

        /// <summary>
        /// Leaves creating the definition entirely to the view model.
        /// </summary>
        internal class NewReportCmd : BaseCommand<DesignerMainViewModel>
        {
            public NewReportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override void Execute(object parameter)
            {
                this.ViewModel.CreateReportDefinition();
            }
        }

        #endregion //NewReport Command

        #region Open Report Command

        /// <summary>
        /// Shows the open dialog modally. If the user confirms with an item selected, a report
        /// block is opened when the item has one; otherwise its report definition is opened. A
        /// cancel or an empty selection does nothing.
        /// </summary>
        internal class OpenReportItemCmd : BaseCommand<DesignerMainViewModel>
        {
            public OpenReportItemCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override void Execute(object parameter)
            {
                OpenDesignReportingItemWindow dialog = new(persistFor: View.Enumerations.PersistFor.Designer);
                var viewModel = new OpenDesignReportingItemViewModel(true, View.Enumerations.PersistFor.Designer);
                dialog.DataContext = viewModel;

                bool? dialogResult = dialog.ShowDialog();

                if ((dialogResult.HasValue && dialogResult.Value) && viewModel.SelectedReportingItem != null)
                {
                    if (null != viewModel.SelectedReportingItem.Block)
                    {
                        ReportBlock reportBlock = viewModel.SelectedReportingItem.Block;

                        if (null != reportBlock)
                        {
                            this.ViewModel.OpenReportBlockWindow(reportBlock);
                        }
                    }
                    else if (null != viewModel.SelectedReportingItem.Report)
                    {
                        ReportDefinition reportDefinition = viewModel.SelectedReportingItem.Report;
                        if (null != reportDefinition)
                        {
                            this.ViewModel.OpenReportWindow(reportDefinition);
                        }
                    }
                }
            }
        }

        #endregion //Open Report Command

        #region Save Report Command

        /// <summary>
        /// Enabled only while a report is open. The false argument is where this command differs
        /// from Save As, which passes true.
        /// </summary>
        internal class SaveReportCmd : BaseCommand<DesignerMainViewModel>
        {
            public SaveReportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.ReportOpen;
            }

            public override void Execute(object parameter)
            {
                this.ViewModel.SaveReport(false, SaveContext.Save);
            }
        }

        #endregion // Save Report Command

        #region Save As Report Command

        /// <summary>
        /// Enabled only while a report is open, and it calls SaveReport with true.
        /// </summary>
        internal class SaveAsReportCmd : BaseCommand<DesignerMainViewModel>
        {
            public SaveAsReportCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.ReportOpen;
            }

            public override void Execute(object parameter)
            {
                // Without a loaded design report a message box is shown and nothing is saved.
                if (null == this.ViewModel.DesignReport)
                {
                    MessageBox.Show("No report definition is loaded");
                    return;
                }

                this.ViewModel.SaveReport(true, SaveContext.Save);
            }
        }

        #endregion // Save As Report Command

        #region Close Document Command

        /// <summary>
        /// Enabled only while a report is open; Execute leaves the choice between closing a window
        /// and closing the report to CloseWindowOrReport.
        /// </summary>
        internal class CloseDocumentCmd : BaseCommand<DesignerMainViewModel>
        {
            public CloseDocumentCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

            public override bool CanExecute(object parameter)
            {
                return this.ViewModel.ReportOpen;
            }

            /// <summary>
            /// Method to terminate windows and close the report
            /// </summary>
            public override void Execute(object parameter)
            {
                this.ViewModel.CloseWindowOrReport();
            }
        }

        #endregion // Close Document Command

        #region ImportTranslation

        internal partial class ImportTranslationCmd : BaseCommand<DesignerMainViewModel>
        {
            /// <summary>
            /// The constructor only hands the view model to the base command.
            /// </summary>
            public ImportTranslationCmd(DesignerMainViewModel viewModel)
                : base(viewModel)
            {
                /* do nothing */
            }

        }
        #endregion //ImportTranslation

    }
}
