/*
 * Drives the editable "active preview" of already rendered report pages. Initialise builds one
 * ActivePreviewPage per page thumbnail and groups the pages into ActivePreviewReport objects keyed
 * by report definition id, working on a clone of the output context. Setting Mode from None to
 * Text, Images or Design asks the reports or pages to create editable items, and any other change
 * only clears them. Text items that share a duplicate key are linked, so editing one copies its
 * value to the others. CommitCurrentChanges validates text edits and writes them into the cloned
 * context through the context manager, or saves an interactive custom report item in image mode,
 * and on success returns Mode to None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessExceptions.Output;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Helper;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ActivePreviewViewModel : BaseViewModel
    {
        /// <summary>
        /// Maps each page thumbnail to its active preview page; filled by Initialise and emptied by
        /// Reset.
        /// </summary>
        private Dictionary<PageThumbnail, ActivePreviewPage> _activePreviewPages;
        /// <summary>
        /// Keyed by report definition id and filled lazily by GetPreviewReport, so all pages of one
        /// report share a single entry.
        /// </summary>
        private Dictionary<Guid, ActivePreviewReport> _activePreviewReports;
        /// <summary>
        /// The page the user is on, set by PageChanged or by selecting a canvas item;
        /// ResetCurrentPageTextChanges works on it.
        /// </summary>
        private ActivePreviewPage _selectedPage;

        /// <summary>
        /// Result of Clone on the context passed to Initialise; text commits and parameter removals
        /// are applied to this object, which is then passed to ContextManagerBC.Update.
        /// </summary>
        private BusinessEntities.OutputContext.Context _clonedContext;
        private Guid _currentSessionId;


        private ActivePreviewType _mode;
        private bool _showCanvasBackground;
        private bool _previewingDesignerReport;

        /// <summary>
        /// These flags start false after Reset and are handed by reference to every page's
        /// GetEditableItemTypes during Initialise.
        /// </summary>
        private bool _canEditText;
        private bool _canEditImages;
        private bool _canShowItemData;

        /// <summary>
        /// State of the image being edited interactively; SelectInteractiveImage sets these fields
        /// and ClearInteractiveImageUI clears them together.
        /// </summary>
        private ActivePreviewImageItem _interactiveImageCanvasItem;
        private PageImage _interactiveCriPageItem;
        private ICustomReportItem _interactiveCriInstance;
        private FrameworkElement _interactiveImageUi;
        private IList<Tab> _imageContextRibbonTabs;

        /// <summary>
        /// The first ViewerActivePreviewTab found on the main ribbon; its DataContext is given to
        /// the controls group passed to interactive custom report items.
        /// </summary>
        private Tab _activePreviewTab;
        private ViewerMainViewModel _parentViewModel;

        /// <summary>
        /// Groups text items by duplicate key; after AttachDuplicateTextItemEventHandlers only keys
        /// holding more than one item remain.
        /// </summary>
        private MultiMap<string, ActivePreviewTextItem> _duplicateTextItems;
        /// <summary>
        /// Re-entrancy guard, because setting a duplicate's Value raises ValueChanged again and
        /// would otherwise recurse through OnTextItemValueChanged.
        /// </summary>
        private bool _processingTextItemValueChanged;

        public ActivePreviewType Mode
        {
            get => _mode;
            set
            {
                // Every change first tears down the interactive image UI and every page's editable
                // items. New items are built only when leaving None, so going straight from Text
                // to Images ends with no editable items and no canvas background. Example: None to
                // Text creates text fields and shows the background; Text to None clears them and
                // hides it.
                if (_mode != value)
                {
                    ClearInteractiveImageUI();
                    ClearEditableItems();
                    if (_mode == ActivePreviewType.None)
                    {
                        switch (value)
                        {
                            case ActivePreviewType.Text:
                                CreateEditableTextFields();
                                ShowCanvasBackground = true;
                                break;

                            case ActivePreviewType.Images:
                                CreateEditableImageItems();
                                ShowCanvasBackground = true;
                                break;

                            case ActivePreviewType.Design:
                                CreateDesignCanvasItems();
                                ShowCanvasBackground = false;
                                break;
                        }
                    }
                    else
                    {
                        ShowCanvasBackground = false;
                    }

                    // Assigned only after the items are created, so the Create methods run while
                    // _mode still holds None; notifications follow so bindings read the final
                    // state.
                    _mode = value;
                    OnNonEntityPropertyChanged("Mode");
                    // Raised here because these values derive from the interactive image fields
                    // that ClearInteractiveImageUI has just reset.
                    OnNonEntityPropertyChanged("IsEditingImage");
                    OnNonEntityPropertyChanged("InteractiveImageUi");
                    OnNonEntityPropertyChanged("EditedPageItemWidth");
                    OnNonEntityPropertyChanged("EditedPageItemHeight");
                    OnNonEntityPropertyChanged("ImageContextRibbonTabs");
                }
            }
        }

        public bool ShowCanvasBackground
        {
            get => _showCanvasBackground;
            set
            {
                if (_showCanvasBackground != value)
                {
                    _showCanvasBackground = value;
                    OnNonEntityPropertyChanged("ShowCanvasBackground");
                }
            }
        }

        public bool CanEditText => _canEditText;

        public bool CanEditImages => _canEditImages;

        public bool CanShowItemData => _canShowItemData;

        /// <summary>
        /// Returns the single static selector instance shared by every view model.
        /// </summary>
        public DataTemplateSelector FieldTemplateSelector => _fieldEditorTemplateSelector;

        /// <summary>
        /// True only while an interactive custom report item has produced a UI.
        /// </summary>
        public bool IsEditingImage => _interactiveImageUi != null;

        public double EditedPageItemWidth
        {
            get
            {
                // Converts the edited item's W to WPF pixels through PageDrawing; returns 0 when
                // no image is being edited.
                if (_interactiveCriPageItem != null)
                {
                    return PageDrawing.WPFPixelsX(_interactiveCriPageItem.W);
                }

                return 0D;
            }
        }

        public double EditedPageItemHeight
        {
            get
            {
                // Same conversion for H; the size matches the one given to CreateUI in
                // SelectInteractiveImage.
                if (_interactiveCriPageItem != null)
                {
                    return PageDrawing.WPFPixelsY(_interactiveCriPageItem.H);
                }

                return 0D;
            }
        }

        public IList<Tab> ImageContextRibbonTabs => _imageContextRibbonTabs;

        public bool PreviewingDesignerReport
        {
            get => _previewingDesignerReport;
            set
            {
                if (_previewingDesignerReport != value)
                {
                    _previewingDesignerReport = value;
                    OnPropertyChanged("PreviewingDesignerReport");
                }
            }
        }

        public Dictionary<PageThumbnail, ActivePreviewPage> ActivePreviewPages => _activePreviewPages;

        internal Guid CurrentSessionId => _currentSessionId;

        internal Context CurrentContext => _clonedContext;

        /// <summary>
        /// Executed by canvas items with the item as parameter; handled by OnSelectItem.
        /// </summary>
        public System.Windows.Input.ICommand SelectItemCommand { get; private set; }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="mainRibbon">The main viewer ribbon control</param>
        /// <param name="parentViewModel"></param>
        public ActivePreviewViewModel(ActiproSoftware.Windows.Controls.Ribbon.Ribbon mainRibbon,
                                      ViewerMainViewModel parentViewModel)
        {
            // Checked only in debug builds.
            Debug.Assert(parentViewModel != null);

            _mode = ActivePreviewType.None;

            _activePreviewTab = null;
            _parentViewModel = parentViewModel;
            // With a null ribbon _activePreviewTab stays null, and CreateReportingControls then
            // returns no groups.
            if (mainRibbon != null)
            {
                // Only the first matching tab is kept.
                foreach (Tab tab in mainRibbon.Tabs)
                {
                    if (tab is ViewerActivePreviewTab)
                    {
                        _activePreviewTab = tab;
                        break;
                    }
                }
            }

            _activePreviewPages = new Dictionary<PageThumbnail, ActivePreviewPage>();
            _activePreviewReports = new Dictionary<Guid, ActivePreviewReport>();
            _duplicateTextItems = new MultiMap<string, ActivePreviewTextItem>();
            SelectItemCommand = new DelegateCommand(OnSelectItem);
        }

        /// <summary>
        /// Does nothing, not even a Reset, when previewViewModel is null, so the previous preview
        /// state stays. Otherwise it rebuilds everything from the thumbnails and raises
        /// notifications once at the end.
        /// </summary>
        public void Initialise(Context context, OutputScheme scheme, PreviewViewModel previewViewModel, Guid sessionId)
        {
            if (previewViewModel != null)
            {
                Reset();

                // A null context stays null rather than being cloned.
                _clonedContext = context == null ? null : (Context)context.Clone();
                _currentSessionId = sessionId;
                foreach (PageThumbnail pageThumbnail in previewViewModel.PageThumbnails)
                {
                    OutputReport outRep = previewViewModel.PageRendering.GetOutputReportByPageThumbnail(pageThumbnail);
                    // One thumbnail without an output report resets the whole preview, including
                    // pages already added, and returns before any property notification is raised.
                    if (outRep == null)
                    {
                        // Couldn't get report for page ... ignore it.
                        Reset();
                        return;
                    }
                    LormeNix.Reporting.ReportEngine.Core.Page orgPg = pageThumbnail.OrgPage;
                    ActivePreviewPage activePreviewPage = new ActivePreviewPage(scheme, outRep, orgPg, this);
                    // Each page may update the editable flags through the ref parameters while the
                    // loop runs.
                    activePreviewPage.GetEditableItemTypes(ref _canEditText, ref _canEditImages, ref _canShowItemData);
                    // Pages from the same report definition are added to one shared
                    // ActivePreviewReport.
                    GetPreviewReport(outRep.ReportDefinitionId).AddPreviewPage(activePreviewPage);
                    // Dictionary.Add throws if the same thumbnail appears twice.
                    _activePreviewPages.Add(pageThumbnail, activePreviewPage);
                }
                OnPropertyChanged("ActivePreviewPages");
                OnPropertyChanged("CanEditText");
                OnPropertyChanged("CanEditImages");
                OnPropertyChanged("CanShowItemData");
            }
        }

        public void PageChanged(PageThumbnail selectedPageThumbnail)
        {
            // A null or unknown thumbnail clears the selection.
            if (selectedPageThumbnail != null
                && _activePreviewPages.TryGetValue(selectedPageThumbnail, out ActivePreviewPage selectedActivePreviewPage))
            {
                _selectedPage = selectedActivePreviewPage;
            }
            else
            {
                _selectedPage = null;
            }
        }

        /// <summary>
        /// Reset the state of the active preview view model back to "exit"
        /// the current full preview state
        /// </summary>
        public void Reset()
        {
            // Set first, while pages still exist, because leaving a mode clears editable items by
            // walking _activePreviewPages.
            Mode = ActivePreviewType.None;

            // Unsubscribed before the map is cleared so discarded items stop calling back into
            // this view model.
            foreach (string key in _duplicateTextItems.Keys)
            {
                foreach (ActivePreviewTextItem textItem in _duplicateTextItems[key])
                {
                    textItem.ValueChanged -= OnTextItemValueChanged;
                }
            }
            _duplicateTextItems.Clear();

            _selectedPage = null;
            _canEditText = false;
            _canEditImages = false;
            _canShowItemData = false;
            _activePreviewPages.Clear();
            _activePreviewReports.Clear();
            _clonedContext = null;
            _currentSessionId = Guid.Empty;
        }

        /// <summary>
        /// Save the changes the user has entered in preview
        /// </summary>
        /// <returns>True if the changes were saved successfully, otherwise false</returns>
        public bool CommitCurrentChanges()
        {
            // Text edits take two passes: every report is validated first and all broken rules are
            // shown in one dialog, and only then are changes written. When ShowBrokenRulesDialog
            // returns true, the method returns false and leaves Mode unchanged so the user can
            // correct the values.
            if (_mode == ActivePreviewType.Text)
            {
                // iterate through all the report definitions validating the text values ...
                // return false if there were any broken rules
                List<BrokenRule> failedRules = new List<BrokenRule>();

                // One set is shared by the validation of every report.
                HashSet<Guid> modificationSet = new HashSet<Guid>();
                foreach (ActivePreviewReport reportDefinition in _activePreviewReports.Values)
                {
                    failedRules.AddRange(reportDefinition.ValidateAndUpdateTextValues(modificationSet));
                }

                if (BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(failedRules, "InputParameter_ValidationFailed"))
                {
                    return false;
                }

                // iterate through all the report definitions saving user changes to the context ...
                foreach (ActivePreviewReport reportDefinition in _activePreviewReports.Values)
                {
                    // Runs only after all reports passed validation, so one invalid report does
                    // not leave the context half updated.
                    reportDefinition.CommitTextChangesToContext(_clonedContext, _currentSessionId);
                }

                ContextManagerBC contextManager = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>();
                // The context manager's own broken rules abort the commit the same way, with Mode
                // still Text.
                failedRules = contextManager.Update(_clonedContext);
                if (BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(failedRules, "InputParameter_ValidationFailed"))
                {
                    return false;
                }
            }
            else if (_mode == ActivePreviewType.Images)
            {
                // Only saves when an interactive UI exists; the cast holds because
                // SelectInteractiveImage builds a UI only for instances that implement
                // IActiproInteractiveCri.
                if (_interactiveImageUi != null && _interactiveCriInstance != null)
                {
                    try
                    {
                        ((IActiproInteractiveCri)_interactiveCriInstance).SaveState(_interactiveImageUi);
                    }
                    catch (Exception ex)
                    {
                        // A failed save is traced and reported as false, leaving Mode at Images.
                        System.Diagnostics.Trace.WriteLine("Saving changes to interactive CRI: " + ex.Message);
                        return false;
                    }
                }
            }

            // Reached by every successful path; Design and None have nothing to save.
            Mode = ActivePreviewType.None;

            return true;
        }

        /// <summary>
        /// Discard the changes that the user has made to the preview
        /// </summary>
        public void DiscardChanges()
        {
            // Exit the current state without saving the changes
            Mode = ActivePreviewType.None;
        }

        internal void ResetCurrentPageTextChanges()
        {
            if (_selectedPage != null)
            {
                // Finds the report that owns the selected page and resets that page's text against
                // the report's TextDataStore; does nothing when no page is selected.
                ActivePreviewReport activeReport = _activePreviewReports[_selectedPage.ReportId];
                _selectedPage.ResetPageTextChanges(activeReport.TextDataStore);
            }
        }

        internal void RemoveAllTextChanges()
        {
            // For each report, clears its text changes and removes its active preview text
            // parameter value from the cloned context.
            foreach (ActivePreviewReport activeReport in _activePreviewReports.Values)
            {
                activeReport.RemoveAllTextChanges();
                ContextBC.RemoveTextActivePreviewParameterValue(_clonedContext, activeReport.ReportId);
            }
        }

        internal void AddTextItemMapping(ActivePreviewTextItem textItem)
        {
            string duplicateId = textItem.BuildDuplicateTextItemKey();
            // Items whose key is null or empty are never linked to duplicates.
            if (!string.IsNullOrEmpty(duplicateId))
            {
                _duplicateTextItems.Add(duplicateId, textItem);
            }
        }

        private void OnSelectItem(object parameter)
        {
            // Any canvas item moves the selection to its page; an image item starts interactive
            // editing only if none is already in progress.
            if (parameter is ActivePreviewCanvasItem activePreviewCanvasItem)
            {
                _selectedPage = activePreviewCanvasItem.ParentPage;
                if (_interactiveImageUi == null
                    && parameter is ActivePreviewImageItem activePreviewImageItem)
                {
                    SelectInteractiveImage(activePreviewImageItem);
                }
            }
        }

        private ActivePreviewReport GetPreviewReport(Guid reportId)
        {
            // Creates and stores the report entry the first time an id is seen.
            if (!_activePreviewReports.TryGetValue(reportId, out ActivePreviewReport result))
            {
                result = new ActivePreviewReport(reportId);
                _activePreviewReports[reportId] = result;
            }

            return result;
        }

        private void ClearEditableItems()
        {
            // Clears the editable items of every page, whatever the current mode.
            foreach (ActivePreviewPage page in _activePreviewPages.Values)
            {
                page.EditableItems.Clear();
            }
        }

        internal bool SelectInteractiveImage(ActivePreviewImageItem selectedImage)
        {
            // Stores the selected image, then tries to create its custom report item only when the
            // source is an interactive PageImage whose SourceItem is a CustomReportItem. Returns
            // true only when a UI was produced. Otherwise it releases the instance and clears the
            // page item, while _interactiveImageCanvasItem keeps the selected image.
            _interactiveImageCanvasItem = selectedImage;
            _interactiveCriPageItem = selectedImage.Source as PageImage;
            if (_interactiveCriPageItem != null
                && _interactiveCriPageItem.IsInteractive)
            {
                CustomReportItem cri = _interactiveCriPageItem.SourceItem as CustomReportItem;
                if (cri != null)
                {
                    try
                    {
                        _interactiveCriInstance = EntityCustomReportItemHelper.CreateCustomReportItem(cri.Type);
                        if (_interactiveCriInstance is IActiproInteractiveCri criUi)
                        {
                            // The page item's environment is applied to the instance before its UI
                            // is created.
                            _interactiveCriPageItem.Environment.ApplyEnvironment(_interactiveCriInstance);

                            System.Windows.Size namedObjectSize = new System.Windows.Size(PageDrawing.WPFPixelsX(_interactiveCriPageItem.W),
                                                            PageDrawing.WPFPixelsY(_interactiveCriPageItem.H));
                            IEnumerable<Tab> contextRibbonTabs;
                            IEnumerable<Group> reportingGroups = CreateReportingControls();
                            contextRibbonTabs = null;
                            _interactiveImageUi = criUi.CreateUI(namedObjectSize, reportingGroups, out contextRibbonTabs);
                            if (_interactiveImageUi != null)
                            {
                                _interactiveImageCanvasItem.ParentPage.InteractiveImageUi = _interactiveImageUi;
                                if (contextRibbonTabs != null)
                                {
                                    // Null tabs are dropped, and an empty result is stored as null
                                    // so the ribbon gets no context tabs.
                                    List<Tab> tabs = new List<Tab>();
                                    foreach (Tab contextRibbonTab in contextRibbonTabs)
                                    {
                                        if (contextRibbonTab != null)
                                        {
                                            tabs.Add(contextRibbonTab);
                                        }
                                    }
                                    if (tabs.Count > 0)
                                    {
                                        _imageContextRibbonTabs = tabs.ToArray();
                                    }
                                    else
                                    {
                                        _imageContextRibbonTabs = null;
                                    }
                                }
                                else
                                {
                                    _imageContextRibbonTabs = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while creating the item clears all interactive state, and
                        // then the checks below return false.
                        ClearInteractiveImageUI();
                        Trace.WriteLine("Failed to create interactive CRI: " + ex.Message);
                    }
                }
            }

            // Raised whether or not a UI was created, so bindings drop any stale image UI or tabs.
            OnNonEntityPropertyChanged("InteractiveImageUi");
            OnNonEntityPropertyChanged("ImageContextRibbonTabs");
            // Covers every failure: the image is not interactive, the instance has the wrong type,
            // CreateUI returned null, or an exception occurred.
            if (_interactiveImageUi == null)
            {
                BaseDisposable.Release(ref _interactiveCriInstance);
                _interactiveCriPageItem = null;
                return false;
            }

            OnNonEntityPropertyChanged("EditedPageItemWidth");
            OnNonEntityPropertyChanged("EditedPageItemHeight");
            OnNonEntityPropertyChanged("IsEditingImage");

            return true;
        }

        private IEnumerable<Group> CreateReportingControls()
        {
            // Yields either an empty list or a single group.
            List<Group> result = new List<Group>();

            if (_activePreviewTab != null)
            {
                // A new group on each call, bound to the active preview tab's DataContext so its
                // controls act on the same data as the tab.
                Group reportingControls = new ActivePreviewControlsGroup(false);
                reportingControls.DataContext = _activePreviewTab.DataContext;
                result.Add(reportingControls);
            }

            return result;
        }

        private void ClearInteractiveImageUI()
        {
            _interactiveImageUi = null;
            _interactiveCriPageItem = null;
            _imageContextRibbonTabs = null;
            // The page's InteractiveImageUi is cleared before the canvas item reference is
            // dropped, so the page stops showing the editor.
            if (_interactiveImageCanvasItem != null)
            {
                _interactiveImageCanvasItem.ParentPage.InteractiveImageUi = null;
                _interactiveImageCanvasItem = null;
            }

            if (_interactiveCriInstance != null)
            {
                BaseDisposable.Release(ref _interactiveCriInstance);
            }
        }

        private void CreateEditableTextFields()
        {
            // Text fields are built per report, not per page, and duplicate handlers are attached
            // only after all reports are done, so every duplicate group is complete.
            foreach (ActivePreviewReport activePreviewReport in _activePreviewReports.Values)
            {
                activePreviewReport.CreateEditableTextFields();
            }
            AttachDuplicateTextItemEventHandlers();
        }

        private void CreateEditableImageItems()
        {
            foreach (ActivePreviewPage activePreviewPage in _activePreviewPages.Values)
            {
                activePreviewPage.CreateEditableImageItems();
            }
        }

        private void CreateDesignCanvasItems()
        {
            foreach (ActivePreviewPage activePreviewPage in _activePreviewPages.Values)
            {
                activePreviewPage.CreateDesignCanvasItems();
            }
        }


        private void AttachDuplicateTextItemEventHandlers()
        {
            // The keys are copied because single-item keys are removed from the map inside the
            // loop. Example: key A with three items gets all three subscribed; key B with one item
            // is removed. Removing the handler before adding it keeps a second call from
            // subscribing an item twice.
            List<string> duplicateKeys = new List<string>(_duplicateTextItems.Keys);
            List<ActivePreviewTextItem> textItems = new List<ActivePreviewTextItem>();
            foreach (string key in duplicateKeys)
            {
                textItems.AddRange(_duplicateTextItems[key]);
                if (textItems.Count > 1)
                {
                    foreach (ActivePreviewTextItem textItem in textItems)
                    {
                        textItem.ValueChanged -= OnTextItemValueChanged;
                        textItem.ValueChanged += OnTextItemValueChanged;
                    }
                }
                else
                {
                    _duplicateTextItems.Remove(key);
                }
                textItems.Clear();
            }
        }

        private void OnTextItemValueChanged(ActivePreviewTextItem textItem, bool isReset)
        {
            // Copies a change to every other item under the same key. A reset is passed on through
            // ResetCommand when it can execute, and otherwise the value is copied. Example:
            // editing X in the group X, Y, Z sets the Value of Y and Z to X's; their own
            // ValueChanged events return at once because the flag is set.
            if (_processingTextItemValueChanged == false)
            {
                try
                {
                    _processingTextItemValueChanged = true;
                    IList duplicateTextItems = _duplicateTextItems[textItem.BuildDuplicateTextItemKey()];
                    foreach (ActivePreviewTextItem duplicateTextItem in duplicateTextItems)
                    {
                        if (!ReferenceEquals(duplicateTextItem, textItem))
                        {
                            if (isReset && duplicateTextItem.ResetCommand.CanExecute(null))
                            {
                                duplicateTextItem.ResetCommand.Execute(null);
                            }
                            else
                            {
                                duplicateTextItem.Value = textItem.Value;
                            }
                        }
                    }
                }
                finally
                {
                    // Cleared in finally so an exception in one duplicate does not block later
                    // propagation.
                    _processingTextItemValueChanged = false;
                }
            }
        }

        /// <summary>
        /// Static, so one selector instance serves every view model.
        /// </summary>
        private static DataTemplateSelector _fieldEditorTemplateSelector = new FieldEditorTemplateSelector();
        private class FieldEditorTemplateSelector : DataTemplateSelector
        {
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                // Templates are found by resource key from the container with FindResource, which
                // throws when a key is missing; a container that is not a FrameworkElement falls
                // through to the base selector.
                FrameworkElement containerElement = container as FrameworkElement;
                DataTemplate result = null;

                if (containerElement != null)
                {
                    if (item is ActivePreviewTextItem textItem)
                    {
                        // A list of valid values takes precedence over the value's type code.
                        if (textItem.ValidValues.Count > 0)
                        {
                            result = containerElement.FindResource("_multiValueDataTemplate") as DataTemplate;
                        }
                        else
                        {
                            switch (textItem.TypeCode)
                            {
                                // Empty, Object, DBNull and any unlisted type code get no template
                                // here and fall back to the base selector.
                                case System.TypeCode.Empty:
                                case System.TypeCode.Object:
                                case System.TypeCode.DBNull:
                                default:
                                    // Not supported ...
                                    break;

                                case System.TypeCode.SByte:
                                case System.TypeCode.Byte:
                                case System.TypeCode.Int16:
                                case System.TypeCode.UInt16:
                                case System.TypeCode.Int32:
                                case System.TypeCode.UInt32:
                                case System.TypeCode.Int64:
                                case System.TypeCode.UInt64:
                                    result = containerElement.FindResource("_numericValueDataTemplate") as DataTemplate;
                                    break;

                                case System.TypeCode.Single:
                                case System.TypeCode.Double:
                                case System.TypeCode.Decimal:
                                    result = containerElement.FindResource("_realValueDataTemplate") as DataTemplate;
                                    break;

                                case System.TypeCode.Char:
                                case System.TypeCode.String:
                                    result = containerElement.FindResource("_stringValueDataTemplate") as DataTemplate;
                                    break;

                                case System.TypeCode.Boolean:
                                    result = containerElement.FindResource("_booleanValueDataTemplate") as DataTemplate;
                                    break;

                                case System.TypeCode.DateTime:
                                    result = containerElement.FindResource("_dateTimeValueDataTemplate") as DataTemplate;
                                    break;
                            }
                        }
                    }
                    else if (item is ActivePreviewImageItem)
                    {
                        result = containerElement.FindResource("_interactiveImageDataTemplate") as DataTemplate;
                    }
                    else
                    {
                        // Any other item, such as a design canvas item, gets the design data
                        // template.
                        result = containerElement.FindResource("_designDataDataTemplate") as DataTemplate;
                    }
                }

                if (result != null)
                {
                    return result;
                }

                return base.SelectTemplate(item, container);
            }
        }
    }
}
