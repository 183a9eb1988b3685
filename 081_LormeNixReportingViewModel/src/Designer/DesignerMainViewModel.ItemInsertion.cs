/*
 * Manages the designer's editing actions: inserting new or pasted items, switching between design
 * and live preview, format painting, and refreshing views after an undoable change. An insertion
 * arrives as a SelectionManager insert event. OnReportItemInserted first picks a valid parent with
 * FindValidInsertParent, which may ask the user whether to replace a cell's content. It then opens
 * an undo recording context and creates the item through InsertNewItem, which calls a type's
 * CreateInstance factory by reflection, or it pastes. Last it fixes parent sizes, selection,
 * change notifications and zoom. UpdateAfterAction turns the flags of a DocumentUpdateResult into
 * the matching refreshes, and both paths work on the shared _designReport and _selectionManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using System.Windows;
using ActiproSoftware.Ribbon.Wpf;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Wpf.Ribbon;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Forms;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Layout.TaskSummary;
using LormeNix.Reporting.DesignerModel.StyleManager;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.ViewModel.Designer.Components;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        /// <summary>
        /// Gives every translation of the design report a fresh identity, so the following
        /// UpdateTranslations pass treats each one as a new record.
        /// </summary>
        private void CopyTranslations()
        {
            // The copies go into a new collection, which then replaces the report's collection as
            // a whole rather than being edited in place.
            EntityCollection<ReportTranslation> translations = new EntityCollection<ReportTranslation>();
            foreach (ReportTranslation tr in this.DesignReport.Translations)
            {
                // Locale and translated text are carried over unchanged; the timestamp is reset to
                // the default SqlBinary, and each copy is marked user defined and active whatever
                // the source flags were.
                ReportTranslation newTrans = new ReportTranslation(
                    Guid.NewGuid(), // Always new GUID so we can establish that this is a new translation.
                    tr.ReportDefinitionId,
                    tr.ReportBlockId,
                    tr.Locale,
                    tr.Translations,
                    default(SqlBinary), // TimeStamp
                    true, // IsUserDefined
                    true // IsActive
                    );
                translations.Add(newTrans);
            }
            // Assigned only after the loop, so the enumeration above never runs over a collection
            // that is being changed.
            this.DesignReport.Translations = translations;
            this.UpdateTranslations(true); // Only done when saving or save as.
        }

        /// <summary>
        /// Recomputes the zoom rate for the current page mode and raises ZoomRate only when the
        /// value has actually changed, so bindings are not refreshed for nothing.
        /// </summary>
        public void UpdateZoomState()
        {
            //do not update zoom rate if currently moving or sizing an item as
            //selection bounds calculation is incorrect
            if (_selectionManager.IsMovingItems || _selectionManager.IsSizingItems)
            {
                return;
            }

            // CalculateZoomRate takes _pageMode, so a change of page mode must be followed by this
            // call for the zoom to follow.
            double newZoomRate = CalculateZoomRate(_pageMode);
            // Exact double comparison is enough here: the notification is skipped only when the
            // recomputed value is identical to the stored one.
            if (newZoomRate != _zoomRate)
            {
                _zoomRate = newZoomRate;
                OnNonEntityPropertyChanged("ZoomRate");
            }
        }

        /// <summary>
        /// Scrolls the design surface to the selected item; when nothing is selected, or the
        /// selection is not a VisualDesignItem, nothing happens.
        /// </summary>
        internal void BringSelectionIntoView()
        {
            VisualDesignItem designItem = this.SelectedDesignItem as VisualDesignItem;
            if (designItem != null)
            {
                this.DesignerView.BringIntoView(designItem);
            }
        }


        /// <summary>
        /// Wraps a ReportBlock in a ReportDefinition so that code built around reports can edit a
        /// block; a null block gives null.
        /// </summary>
        internal static ReportDefinition CreateTemporaryReportFromBlock(ReportBlock reportBlock)
        {
            ReportDefinition report = null;
            if (reportBlock != null)
            {
                // The block's id, name, description, template, image id, timestamp, data context
                // and flags are kept, while the primary context type is fixed to SystemType and
                // the table breaking options are all false. Empty strings stand for modules,
                // schema version and style sheets.
                report = new ReportDefinition(
                    reportBlock.Id,
                    reportBlock.Name,
                    reportBlock.Description,
                    reportBlock.Template,
                    reportBlock.SharedImageId,
                    null, // SharedImage
                    reportBlock.TimeStamp,
                    string.Empty, // ModulesClasses
                    reportBlock.RequiredDataContext,
                    DataContextType.SystemType, // PrimaryRequiredDataContextType
                    string.Empty, // CompatibilitySchemaVersion
                    reportBlock.IsUserDefined,
                    reportBlock.IsActive,
                    false, // AllowBreakableTables auto on block
                    false, // IsBreakableKeepFooter auto on block
                    false, // KeepHeaderVisible auto on block
                    false, // RepeatTableHeader auto on block
                    false, // RetainTogether auto on block
                    string.Empty, // ReportStyleSheet
                    string.Empty // LocalStylesXml
                    );
                // When the block refers to a shared image and none is attached yet, the image is
                // loaded through the SharedImageManagerBC from the mapper, so the temporary report
                // can show it.
                if (report.SharedImageId != null && report.SharedImage == null)
                {
                    report.SharedImage = ManagerBCMapper.Instance
                        .GetManagerBC<SharedImageManagerBC, SharedImage>()
                        .Get((Guid)reportBlock.SharedImageId);
                }
            }
            // Null is returned whenever reportBlock was null, and callers have to allow for that.
            return report;
        }

        /// <summary>
        /// Reverse of CreateTemporaryReportFromBlock: writes the fields a user can edit in the
        /// temporary report back to the block. Timestamp, IsUserDefined and IsActive are not copied
        /// back.
        /// </summary>
        internal static void UpdateBlockFromTemporaryReport(ReportDefinition tempReport, ReportBlock reportBlock)
        {
            reportBlock.Name = tempReport.Name;
            reportBlock.Description = tempReport.Description;
            reportBlock.Template = tempReport.Template;
            reportBlock.SharedImageId = tempReport.SharedImageId;
            // A temporary report with no primary context type falls back to SystemType, matching
            // the value CreateTemporaryReportFromBlock puts in.
            reportBlock.RequiredDataContext =
                tempReport.PrimaryRequiredDataContextType.HasValue
                    ? tempReport.PrimaryRequiredDataContextType.Value
                    : DataContextType.SystemType;

            // With no image id, the block's SharedImage is left as it is.
            if (reportBlock.SharedImageId != null)
            {
                // A block that has an id but no loaded image gets it from the image manager;
                // otherwise the temporary report's image, when there is one, replaces the block's.
                if (reportBlock.SharedImage == null)
                {
                    reportBlock.SharedImage = ManagerBCMapper.Instance
                        .GetManagerBC<SharedImageManagerBC, SharedImage>()
                        .Get((Guid)reportBlock.SharedImageId);
                }
                else if (tempReport.SharedImage != null)
                {
                    //don't bother updating this if the innards of the image haven't changed.
                    reportBlock.SharedImage = tempReport.SharedImage;
                }
            }

        }

        /// <summary>
        /// Opens an undo/redo recording for a change, storing a snapshot of the current designer UI
        /// state so that undo can restore it. The description is a resource id, and isMergeable is
        /// passed straight to the undo stack.
        /// </summary>
        internal IDocumentChangeContext BeginRecordingChange(string descriptionResourceId, bool isMergeable)
        {
            // Recording needs a loaded design report; calling this before one exists is a usage
            // error and throws.
            if (_designReport == null)
            {
                throw new InvalidOperationException();
            }
            return _designReport.UndoRedo.RecordChangeResource(descriptionResourceId, DesignerUiState.Create(this),
                                                               isMergeable);
        }

        /// <summary>
        /// Applies the side effects of a finished document action. Each flag in the result triggers
        /// only the refresh it needs, and the UI state saved with the action is restored at the
        /// end.
        /// </summary>
        internal void UpdateAfterAction(DocumentUpdateResult result)
        {
            // When property targets changed, the whole property grid is rebuilt; the finer per-row
            // refresh below is only worth doing otherwise.
            if (result.PropertyTargetsUpdated)
            {
                RefreshDataModels();
            }
            else if (IsPropertiesWindowOpen && _selectedDesignItemsDataModels != null)
            {
                // Only rows whose property paths include an updated path are refreshed, and only
                // while the properties window is open and models exist. For example, a row bound
                // to a path that the result reports as updated calls RefreshPropertyValue, and the
                // other rows are left alone.
                foreach (IDataModel item in _selectedDesignItemsDataModels)
                {
                    DesignItemCategoryModel itemCategory = item as DesignItemCategoryModel;
                    if (itemCategory != null)
                    {
                        foreach (IDataModel child in itemCategory.Children)
                        {
                            DesignItemPropertyModel childCategory = child as DesignItemPropertyModel;
                            if (childCategory != null)
                            {
                                bool updated = false;
                                // A row can bind several paths; one match is enough, so the loop
                                // stops at the first.
                                foreach (string propertyPath in childCategory.PropertyPaths)
                                {
                                    if (result.WasPropertyUpdated(propertyPath))
                                    {
                                        updated = true;
                                        break;
                                    }
                                }
                                if (updated)
                                {
                                    childCategory.RefreshPropertyValue();
                                }
                            }
                        }
                    }
                }
            }
            // Local style changes also force the visual update further down, because the condition
            // there includes this flag.
            if (result.LocalStylesUpdated)
            {
                this.UpdateLocalStyles(_designReport.LocalStyles);
            }
            if (result.ModulesAndClassesUpdated)
            {
                // Raising ModulesClasses makes the context menu rebuild its list of modules and
                // classes.
                this._designReport.NotifyPropertyChanged("ModulesClasses"); // The list that populates the context menu
            }
            if (result.SettingsDefinitionsUpdated)
            {
                this.NotifyReportSettingsDefinitionsChanged();
            }
            // UpdateAllVisuals runs once even if both flags are set.
            if (result.UpdateVisualsRequired || result.LocalStylesUpdated)
            {
                _designReport.UpdateAllVisuals();
            }
            if (result.ReportItemsChanged)
            {
                // An empty query string is passed to the find panel so that it requeries after
                // report items changed.
                _findUCViewModel.RequestInvalidateRequery(String.Empty);
            }
            // The summary's root items are refreshed first; then, if the current page is no longer
            // among the report's pages, the first page in the list becomes current.
            if (result.DocumentSummaryRootUpdated)
            {
                DesignReportPage page = _currentDesignReportPage;
                DesignReportPage altPage = null;

                //if this page is no longer available in the list
                //select the first page in the list
                _documentSummaryUCViewModel.UpdateRootItems();
                // isInList starts true and is cleared as soon as the current page is found, so it
                // stays true only when the page has vanished. In that case altPage holds the first
                // page in the list, because no page matched the current one.
                bool isInList = true;
                foreach (DesignReportPage reportListPage in _designReport.DesignReportPages)
                {
                    if (altPage == null && reportListPage != page)
                        altPage = reportListPage;
                    if (page == reportListPage)
                    {
                        isInList = false;
                        break;
                    }
                }
                // When the page list is empty, altPage stays null and the current page is left
                // unchanged.
                if (isInList && altPage != null)
                    this.CurrentDesignReportPage = altPage;
            }

            // A data source change also recomputes the supported context types before the property
            // models are rebuilt, so the grid sees the new types.
            if (result.DataSourcesChanged)
            {
                _dataSummaryUCViewModel.UpdateItems();
                _designReport.UpdateSupportedContextTypes();
                RefreshDataModels();
            }

            if (result.DataSetsChanged)
            {
                _dataSummaryUCViewModel.UpdateItems();
                UpdateDataSets();
            }
            // Context type changes are announced as four separate non-design property names on the
            // report so that every dependent binding refreshes.
            if (result.ContextTypesChanged)
            {
                _designReport.OnNonDesignPropertyChanged("AllowedContextTypes");
                _designReport.OnNonDesignPropertyChanged("AllowedParentContextTypes");
                _designReport.OnNonDesignPropertyChanged("ContextTypesDescriptor");
                _designReport.OnNonDesignPropertyChanged("PrimaryContextType");
            }
            // UI state is restored last, after all refreshes, so the selection and view saved with
            // the action are not overwritten by them.
            DesignerUiState.RestoreState(result.UiState, this);
        }

        /// <summary>
        /// Switches between design and live preview; asking for the current mode does nothing.
        /// </summary>
        public void SetDesignerMode(DesignerMode mode)
        {
            if (mode != DesignerMode)
            {
                this.StatusBarInfoText = string.Empty;
                // Entering live preview first ends insert mode or format painting, then pushes the
                // designer state into the report definition before any preview is built.
                if (mode == DesignerMode.LivePreview)
                {
                    if (SelectionManager.IsInInsertMode)
                    {
                        this.DesignerInsertTabViewModel.EnterSelectMode();
                    }
                    else if (SelectionManager.IsInFormatPainterMode)
                    {
                        StopFormatPainting();
                    }

                    UpdateReportDefinition();
                    string errorMessage;

                    // The preview manager is created lazily on first use and kept only if it
                    // accepts the report. On failure the message is shown and the method returns
                    // before DesignerMode changes, so the designer stays in design mode.
                    if (this._livePreviewManager == null)
                    {
                        var livePreviewManager = new LivePreviewManager(this.ContextDataDescriptor,
                                                                        this.NotifyContextChanged);
                        if (livePreviewManager.TrySetReport(DesignReport, out errorMessage))
                        {
                            this.LivePreviewManager = livePreviewManager;
                            this.DesignerLivePreviewTabViewModel.LivePreviewManager = livePreviewManager;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                StatusBarInfoText = errorMessage;
                            }
                            return;
                        }
                    }
                    else
                    {
                        // For an existing manager, a changed data context means the report is set
                        // again, with the same failure handling; otherwise the existing preview is
                        // rebuilt or just refreshed.
                        if (this.LivePreviewManager.ContextChanged())
                        {
                            if (!this.LivePreviewManager.TrySetReport(DesignReport, out errorMessage))
                            {
                                if (!string.IsNullOrEmpty(errorMessage))
                                {
                                    StatusBarInfoText = errorMessage;
                                }
                                return;
                            }
                        }
                        else
                        {
                            // Check and set the live preview delivery rule type flag 
                            if (LivePreviewManager.DoesLivePreviewDeliveryTargetRequireRebuild())
                                DesignReport.LivePreviewRebuildNeeded = true;

                            // A rebuild is done when the report asks for one, including when the
                            // delivery target requires it as checked above; otherwise the cheaper
                            // refresh is used. Errors here are shown in the status bar and do not
                            // stop the switch.
                            if (DesignReport.LivePreviewRebuildNeeded)
                            {
                                LivePreviewManager.Rebuild(out errorMessage);
                            }
                            else
                            {
                                LivePreviewManager.Refresh(out errorMessage);
                            }
                        }
                    }

                    // Design selections and any old preview selection are cleared before the
                    // preview pages are shown.
                    SelectionManager.ClearSelection();
                    SelectionManager.ClearLivePreviewSelection();
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        StatusBarInfoText = errorMessage;
                    }
                    this.LivePreviewViewModel.LivePreviewSurfaceViewModel.RefreshPages(
                        LivePreviewManager.Pages);
                    RibbonHelper.SelectRibbonTabById(MainRibbon, "DesignerLivePreiewDataTab");
                    DesignerMode = DesignerMode.LivePreview;
                }
                else
                {
                    // Going back to design discards the preview selection and pages, but the
                    // LivePreviewManager is kept for the next switch.
                    SelectionManager.ClearLivePreviewSelection();
                    SelectionManager.ClearLivePreviewPages();
                    DesignerMode = DesignerMode.Design;
                    RefreshDataModels();
                }
                // Reached only when the mode really changed, so the home tab requeries commands
                // that depend on the mode.
                this.DesignerHomeTabViewModel.RequestInvalidateRequery("DesignerMode");
            }
        }

        /// <summary>
        /// Starts format painting through the selection manager; only if painter mode was actually
        /// entered is the painter source selected and focus moved to the design surface, so the
        /// next click picks the targets.
        /// </summary>
        public void StartFormatPainting(bool isSingleShotMode)
        {
            SelectionManager.StartFormatPainting(isSingleShotMode);
            if (SelectionManager.IsInFormatPainterMode)
            {
                this.SelectedDesignItem = SelectionManager.FormatPainterSelection;
                MoveFocusToDesignSurface();
            }
        }

        /// <summary>
        /// Leaves format painting and rebuilds the property models, which were showing the painter
        /// source.
        /// </summary>
        public void StopFormatPainting()
        {
            SelectionManager.StopFormatPainting();
            //reset properties models
            RefreshDataModels();

        }

        /// <summary>
        /// Builds the DesignReport for the current report definition or block and shows any repair
        /// messages; returns false when loading must be stopped.
        /// </summary>
        private bool TryInitialiseDesignReport()
        {
            var repairLog = new RepairLog();
            try
            {
                // A constructor exception is not rethrown; its message goes into the repair log,
                // so it is reported through the same dialog and decides the result by the log's
                // fatal check.
                this.DesignReport = new DesignReport(this.CurrentReportDefinition, this.CurrentReportBlock, repairLog);
            }
            catch (Exception e)
            {
                repairLog.LogMessage(true, e.Message);
            }
            if (repairLog.HasMessages)
            {
                // The dialog is modal, so the decision below is made only after the user has
                // closed it.
                var repairlogWindow = new ReportRepairLogWindow();
                repairlogWindow.DataContext = new ReportRepairLogViewModel(repairLog, this.CurrentReportBlock != null);
                repairlogWindow.ShowDialog();
                // Any fatal message aborts; non-fatal repairs keep the report but mark it
                // modified.
                if (repairLog.AnyFatal)
                {
                    return false;
                }
                else
                {
                    // Forces designer intervention
                    this.DesignReport.IsModified = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Reacts to selection changes: in format painter mode the new selection is the paint
        /// target, and in every case SelectedDesignItems is brought in line with the selection
        /// manager.
        /// </summary>
        private void SelectionManagerSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            StatusBarInfoText = string.Empty;
            if (SelectionManager.CurrentSelections.Count > 0)
            {
                if (SelectionManager.IsInFormatPainterMode)
                {
                    List<DesignProperty> properties;
                    // The properties are applied only when some of them suit the targets, and the
                    // painting forms one undo step named by UndoRedo_PaintFormat. The using block
                    // closes the recording even if applying throws.
                    if (TryGetApplicableFormatPainterProperties(out properties))
                    {
                        var uiSTate = DesignerUiState.Create(this);
                        using (IDocumentChangeContext context = DesignReport.UndoRedo.RecordChangeResource(
                            "UndoRedo_PaintFormat", uiSTate, false))
                        {
                            FormatPainterManager.ApplyProperties(SelectionManager.FormatPainterSelection, properties
                                                                 , SelectionManager.CurrentSelections, context);
                        }
                    }
                    // Single-shot painting ends after one application; in repeat mode the painter
                    // stays active for later selections.
                    if (SelectionManager.IsFormatPainterSingleShot)
                    {
                        SelectionManager.StopFormatPainting();
                    }
                    //else update selection for further handling
                }

                // The selection is copied into a new list so that SelectedDesignItems does not
                // share the selection manager's collection.
                var selectedItems = new List<BaseDesignItem>(SelectionManager.CurrentSelections.Count);
                foreach (VisualDesignItem item in SelectionManager.CurrentSelections)
                {
                    selectedItems.Add(item);
                }
                this.SelectedDesignItems = selectedItems;
            }
            else
            {
                // Null, not an empty list, is the value used for no selection.
                this.SelectedDesignItems = null;
            }
        }


        /// <summary>
        /// Handles the selection manager's insert event, for a new item from the insert tab or for
        /// pasted items, and records the whole insertion as one undo step.
        /// </summary>
        private void OnReportItemInserted(object sender, SelectionManager.InsertEventArgs e)
        {
            VisualDesignItem insertionParent = e.InsertionParent;
            List<VisualDesignItem> addedItems = null;
            VisualDesignItem replacedItem = null;
            bool? expandParent = null;

            Point insertStart = e.InsertStart;
            Point insertEnd = e.InsertEnd;
            LayoutDesignControlViewModel controlViewModel = _designerViewModel.GetSelectedPartControlModel();
            this.StatusBarInfoText = string.Empty;
            // When the event gives no parent, the report part of the control selected in the
            // designer is used, if there is one.
            if (insertionParent == null && _designReport != null && controlViewModel != null)
            {
                insertionParent = controlViewModel.ReportPart;
            }
            if (insertionParent != null)
            {
                // Replacing a cell's content is allowed only for one item: a new insertion, or a
                // paste of exactly one node. Multi-node pastes never replace a cell.
                bool canRepalceCell = (e.InsertItems == null || e.InsertItems.ChildNodes.Count == 1);
                bool isPasteInsertion = (e.InsertItems != null);
                insertionParent = FindValidInsertParent(insertionParent, canRepalceCell, isPasteInsertion,
                                                        e.UseDefaultPasteInsertion, e.InsertStart, out replacedItem,
                                                        out expandParent);
                // When the parent search chose to replace an existing item, the new item goes at
                // that item's top-left corner, with start and end equal as for a single click.
                if (replacedItem != null)
                {
                    Point point = new Point(replacedItem.CanvasLeft, replacedItem.CanvasTop);
                    insertStart = point;
                    insertEnd = point;
                }
            }

            // context stays null when no parent was found; the finally block releases whatever was
            // opened.
            IDocumentChangeContext context = null;
            try
            {
                if (insertionParent != null)
                {
                    // The undo step is named "insert" for a new item and "paste" for pasted items.
                    string actionResourceString = (e.InsertItems == null) ? "UndoRedo_InsertItem" : "UndoRedo_PasteItems";
                    var uiSTate = DesignerUiState.Create(this);
                    context = _designReport.UndoRedo.RecordChangeResource(actionResourceString, uiSTate, false);

                    DesignItems itemsItemParent = insertionParent.GetChildItemsCollection();
                    if (itemsItemParent != null)
                    {
                        // Registering the parent's child collection lets the undo context record
                        // the items added to it.
                        context.AddNamedCollectionChangeSource(itemsItemParent);
                    }
                    if (e.InsertItems == null)
                    {
                        // A choice made in the replace dialog overrides the global
                        // ExpandParentInInsertion setting; with no choice made, the setting
                        // applies.
                        bool expandParentBoundaries = (expandParent != null
                                                           ? expandParent.Value
                                                           : ReportDesignerSettings.Instance.ExpandParentInInsertion);
                        // The sub type comes from the selected CRI entry on the insert tab and is
                        // null when none is selected.
                        string insertItemSubType = ((_designerInsertTabViewModel.SelectedCri == null)
                                                        ? null
                                                        : _designerInsertTabViewModel.SelectedCri.CriType);

                        bool needSecondInsert;
                        var item = InsertNewItem(insertionParent, insertStart, insertEnd,
                                                 _designerInsertTabViewModel.SelectedInsertionType,
                                                 insertItemSubType, expandParentBoundaries,
                                                 e.IsRelativeWidthInsertion, e.FillParentBoundaries, false,
                                                 out needSecondInsert);
                        if (item != null)
                        {
                            // Growing the parent uses the event's original points, not the
                            // replacement-adjusted ones, so a single-click check inside
                            // UpdateParentSize compares what the user actually did.
                            if (expandParentBoundaries)
                            {
                                UpdateParentSize(e.InsertStart, e.InsertEnd, insertionParent, item);
                            }
                            // Relative width or height insertions convert the new item's sizes to
                            // relative units. No undo context is passed, as the inline note
                            // explains.
                            if (e.IsRelativeWidthInsertion || e.IsRelativeHeightInsertion /*inserted report part or report field in relative measurement*/ )
                            {
                                // Don't use context, because it is transient
                                item.ConvertSizes(
                                    RSizeConvertOptions.CreateRelativeInsertOptions(e.IsRelativeHeightInsertion), null);
                            }
                            addedItems = new List<VisualDesignItem>();
                            addedItems.Add(item);
                            // The parent is told about the new item before any second insert, so
                            // the stack panel exists as a parent for the flow list.
                            insertionParent.OnVisualItemsAdded(addedItems); // Signal the addition of the item.

                            // needSecondInsert is set only when a flow list was aimed at a table
                            // cell and the user agreed to wrap it: the first call created a stack
                            // panel, and this call puts the flow list inside it.
                            if (needSecondInsert)
                            {
                                // stack panel special logic

                                var item2 = InsertNewItem(item, insertStart, insertEnd,
                                                          _designerInsertTabViewModel.SelectedInsertionType,
                                                          insertItemSubType, expandParentBoundaries,
                                                          e.IsRelativeWidthInsertion, e.FillParentBoundaries, true,
                                                          out needSecondInsert);
                                if (item2 != null)
                                {
                                    if (expandParentBoundaries)
                                    {
                                        UpdateParentSize(e.InsertStart, e.InsertEnd, item, item2);
                                    }
                                    // Unlike the first item, the inner item is converted only when
                                    // the insertion is relative in width.
                                    if (e.IsRelativeWidthInsertion) // inserted report part or report field in relative measurement
                                    {
                                        item2.ConvertSizes(
                                                RSizeConvertOptions.CreateRelativeInsertOptions(e.IsRelativeHeightInsertion),
                                            null);
                                            // Don't use context, because it is transient
                                    }

                                    // addedItems is replaced, so the inner flow list, not the
                                    // stack panel, is what later gets selected and focused.
                                    addedItems = new List<VisualDesignItem>();
                                    addedItems.Add(item2);
                                    item.OnVisualItemsAdded(addedItems);
                                    // Signal the addition of the item.
                                }
                                else
                                {
                                    // undo stack panel
                                    LayoutDesignItem typedItem = item as LayoutDesignItem;
                                    // If the flow list could not be created, the stack panel is
                                    // deleted and addedItems cleared, so nothing is finalised
                                    // below.
                                    if (typedItem != null) typedItem.Delete();
                                    addedItems = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        bool? fillParentBoundaries = e.FillParentBoundaries;
                        // A paste fills its parent unless the event says otherwise; null counts as
                        // true.
                        bool shouldFillParent = fillParentBoundaries != null ? fillParentBoundaries.Value : true;
                        addedItems = PasteItems(insertionParent, e.InsertStart, e.InsertItems, shouldFillParent);
                    }
                }

                /*stop inserting after any insertion*/
                this.DesignerInsertTabViewModel.EnterSelectMode();
                /*finalise insertion*/
                if (addedItems != null && addedItems.Count > 0)
                {
                    // The replaced item is removed only once something was actually added, so a
                    // failed insertion leaves the old content in place. Its visual hierarchy is
                    // removed from the designer before the item is deleted.
                    if (replacedItem != null)
                    {
                        this._designerViewModel.RemoveVisualItemHierarchy(replacedItem);
                        LayoutDesignItem typedItem = replacedItem as LayoutDesignItem;
                        if (typedItem != null)
                        {
                            typedItem.Delete();
                        }
                    }

                    // Which object raises VisualChildren depends on the parent: the report itself
                    // for a report block's body, the parent's parent for table and matrix cells,
                    // corners and static rows or columns, and otherwise the parent.
                    if (this.IsCurrentItemReportBlock && insertionParent is DesignBody)
                    {
                        this._designReport.OnPropertyChanged("VisualChildren");
                    }
                    else if (insertionParent is DesignTableCell ||
                             insertionParent is DesignMatrixCell ||
                             insertionParent is DesignCorner ||
                             insertionParent is DesignStaticColumn ||
                             insertionParent is DesignStaticRow)
                    {
                        insertionParent.OnParentPropertyChanged("VisualChildren");
                    }
                    else
                    {
                        insertionParent.OnPropertyChanged("VisualChildren");
                    }

                    // The added items are added to the current selection; with exactly one item,
                    // keyboard focus also moves to it.
                    foreach (VisualDesignItem item in addedItems)
                    {
                        _selectionManager.AddToSelection(item);
                    }
                    if (addedItems.Count == 1)
                    {
                        //move focus to inserted item
                        _designerView.SetFocusOnItem(addedItems[0]);
                    }
                    // Settings changes caused by the insertion are processed, and the zoom is
                    // recomputed because the content size may have changed.
                    DesignReport.ProcessAnySettingsChanges();
                    UpdateZoomState();
                }
            }
            finally
            {
                // Runs on every path, including exceptions, so a recording started above is always
                // released.
                BaseDisposable.Release(ref context);
            }
        }

        /// <summary>
        /// Makes a parent large enough to hold a newly inserted item, given as offsets relative to
        /// the parent's canvas position.
        /// </summary>
        private static void UpdateParentSize(Point insertStart, Point insertEnd, VisualDesignItem visualParent,
                             VisualDesignItem item)
        {
            double width = item.CanvasWidth;
            double height = item.CanvasHeight;
            LayoutDesignItem layoutItem = item as LayoutDesignItem;
            // For a single-click insertion of an item that its parent arranges, a canvas size
            // equal to the parent's means the item was stretched. The item's own layout size is
            // used instead, or 96 when that is 0.
            if (layoutItem != null && layoutItem.IsArrangedByParent && insertStart == insertEnd) // single click insertion
            {
                // width and height is not arranged
                if (width == visualParent.CanvasWidth)
                {
                    width = layoutItem.Width.LayoutValue == 0 ? 96 : layoutItem.Width.LayoutValue;
                }
                if (height == visualParent.CanvasHeight)
                {
                    height = layoutItem.Height.LayoutValue == 0 ? 96 : layoutItem.Height.LayoutValue;
                }
            }

            // Example: parent at (100, 50) with width 300 and a stretched child at (120, 60) whose
            // layout width is 0; the width becomes 96 and the call is EnsureLargeEnough(20, 10,
            // 96, height).
            visualParent.EnsureLargeEnough(item.CanvasLeft - visualParent.CanvasLeft,
                                            item.CanvasTop - visualParent.CanvasTop, width, height);
        }

        /// <summary>
        /// Walks up from the clicked item to the nearest item that can take the insertion, and
        /// returns null when there is none or the user cancels. It may name an item to replace and
        /// a user choice about growing the parent.
        /// </summary>
        private VisualDesignItem FindValidInsertParent(VisualDesignItem firstParent, bool canReplaceCell,
                                                       bool isPasteInsertion, bool useDefaultPasteTableInsertion,
                                                       Point insertPosition, out VisualDesignItem replacedItem,
                                                       out bool? expandParent)
        {
            VisualDesignItem newVisualParent = firstParent;
            VisualDesignItem layoutParent;
            // When replacement is possible and the start is not a subtotal, a sizing-layout
            // ancestor is taken first, so a click inside a cell's content is treated as a click on
            // the cell.
            if (canReplaceCell && !(newVisualParent is DesignSubtotal) &&
                newVisualParent.TryFindAncestor(out layoutParent) &&
                ObservableItem.IsSizingLayoutItemParent(layoutParent))
            {
                newVisualParent = layoutParent;
            }

            bool isValidInsertParent = true;
            bool isOldValueDeleted = false;
            replacedItem = null;
            expandParent = null;
            do
            {
                DesignItems itemsAlreadyAssociated = newVisualParent.GetChildItemsCollection();
                isValidInsertParent = false;
                // A sizing-layout parent is offered for replacement at most once and only when
                // replacement is possible; otherwise it stays invalid and the search goes on to
                // its ancestors.
                if (ObservableItem.IsSizingLayoutItemParent(newVisualParent))
                {
                    isValidInsertParent = false;
                    if (canReplaceCell && !isOldValueDeleted)
                    {
                        bool approveInsertAction;
                        // A paste that asks for the default table behaviour skips the dialog: the
                        // content is replaced and the parent grows.
                        if (isPasteInsertion && useDefaultPasteTableInsertion)
                        {
                            approveInsertAction = true;
                            expandParent = true;
                        }
                        else
                        {
                            var viewModel = new SelectInsertActionViewModel(isPasteInsertion);
                            var selectWindow = new SelectInsertActionWindow { DataContext = viewModel };
                            Point insertScreenPosition = _designerView.GetCanvasPointToScreen(insertPosition);

                            selectWindow.Top = insertScreenPosition.Y; // show near to the insert point
                            selectWindow.Left = insertScreenPosition.X;

                            // Closing the dialog without confirming ends the search with a null
                            // parent, which cancels the whole insertion.
                            if (!(selectWindow.ShowDialog() ?? false)) // cancel insertion
                            {
                                newVisualParent = null;
                                break;
                            }
                            approveInsertAction = viewModel.ReplaceContent;
                            expandParent = viewModel.ExpandParentBoundaries;
                        }
                        // When the user replaces, the cell becomes the parent and its first child,
                        // if it has one, is marked for replacement by the caller.
                        if (approveInsertAction)
                        {
                            isValidInsertParent = true;
                            if (itemsAlreadyAssociated.Count > 0)
                            {
                                replacedItem = itemsAlreadyAssociated[0];
                            }
                        }
                        else // ignore replacement option
                        {
                            // When the user declines replacement, the cell's first child becomes
                            // the parent if it can hold report items; otherwise the search moves
                            // on without asking again.
                            isOldValueDeleted = true; // don't ask again
                            if (itemsAlreadyAssociated.Count > 0)
                            {
                                LayoutDesignItem candidateKeeper = itemsAlreadyAssociated[0];
                                if (candidateKeeper.IsReportItemParent)
                                {
                                    newVisualParent = candidateKeeper;
                                    isValidInsertParent = true;
                                }
                            }
                        }
                    }
                }
                else if (newVisualParent is LayoutDesignItem)
                {
                    LayoutDesignItem layoutItem = newVisualParent as LayoutDesignItem;
                    // Other layout items qualify only when they can hold report items and are not
                    // custom report items.
                    isValidInsertParent = layoutItem.IsReportItemParent &&
                                          !(layoutItem is DesignCustomReportItem);
                }
                else
                {
                    // Items that are not layout items qualify only when they are report parts.
                    isValidInsertParent = newVisualParent is DesignReportPart;
                }

                // An invalid candidate is replaced by its nearest VisualDesignItem ancestor; the
                // loop ends at a valid parent or when no ancestor is left.
                if (!isValidInsertParent && newVisualParent != null)
                {
                    ObservableItem itemParent;
                    if (newVisualParent.TryFindAncestor(typeof (VisualDesignItem), out itemParent))
                    {
                        newVisualParent = itemParent as VisualDesignItem;
                    }
                    else
                    {
                        newVisualParent = null;
                    }
                }
            } while (newVisualParent != null && !isValidInsertParent);

            return newVisualParent;
        }

        /// <summary>
        /// Creates one item of the named type under visualParent and adds it to the parent's
        /// children; returns null when the type is unknown, not allowed there, has no factory, is
        /// vetoed, or is refused by the user.
        /// </summary>
        private VisualDesignItem InsertNewItem(VisualDesignItem visualParent, Point startPosition, Point endPosition,
                                               string itemType, string itemSubType, bool expandParent,
                                               bool isRelativeInsertion, bool fillParentBoundaries,
                                               bool isSecondInsert, out bool needSecondInsert)
        {
            VisualDesignItem insertedItem = null;
            needSecondInsert = false;

            if (visualParent != null && !string.IsNullOrEmpty(itemType))
            {
                // itemType must be a full type name in the assembly that defines DesignReport;
                // Assembly.GetType returns null for an unknown name, and the check below then
                // skips the insertion.
                Type typeToInsert = typeof (DesignReport).Assembly.GetType(itemType);
                // A flow list cannot sit directly in a table cell. The user may accept a stack
                // panel instead; the caller is then told to insert the flow list into it, and
                // declining cancels with null.
                if (visualParent is DesignTableCell && typeToInsert == typeof (DesignFlowList))
                {
                    if (System.Windows.MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("DesignerMainViewModel_FlowList_TableCell_UnsupportedMessage"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    {
                        // Insert stackpanel first
                        typeToInsert = typeof(DesignStackPanel);
                        needSecondInsert = true;
                    }
                    else
                    {
                        return null;
                    }
                }

                // CanInsert decides whether this parent may hold the type; a refusal returns null
                // without any message.
                if (typeToInsert != null && CanInsert(visualParent, typeToInsert))
                {
                    // Each insertable type is expected to provide a static CreateInstance method,
                    // public or not, that takes a CreationParameters object.
                    MethodInfo factoryMethod = typeToInsert.GetMethod("CreateInstance",
                                                                      BindingFlags.NonPublic | BindingFlags.Static |
                                                                      BindingFlags.Public);
                    if (factoryMethod == null)
                    {
                        MessageBox.Show(
                            ReportingResourceHelper.GetResourceString("DesignerMainViewModel_Warning_UnsupportedInsertion"),
                            ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        // The parameters carry the parent, both drag points and the relative and
                        // fill options; the expand flag is set separately.
                        var creationParameters = new CreationParameters(visualParent, startPosition, endPosition, isRelativeInsertion, fillParentBoundaries);
                        creationParameters.ExpandParentBoundaries = expandParent;
                        // ExtraParameters is set only when the flow list is created inside the
                        // stack panel made by the first step, so its factory can tell that case
                        // apart.
                        if (isSecondInsert && typeToInsert == typeof(DesignFlowList) && visualParent is DesignStackPanel)
                        {
                            creationParameters.ExtraParameters = true;
                        }
                        // Type-specific settings, such as the sub type, are added first; a false
                        // result vetoes creation.
                        if (AddTypeSpecificCreationParameters(typeToInsert, itemSubType, creationParameters))
                        {
                            // Create item and add to parent
                            insertedItem =
                                factoryMethod.Invoke(null, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public,
                                                     null, new object[] {creationParameters}, null) as
                                VisualDesignItem;
                            if (insertedItem != null)
                            {
                                // The new item goes into the parent's child collection only when
                                // it is a layout item and the parent has such a collection; any
                                // other result is returned without being added.
                                DesignItems itemsItemParent = visualParent.GetChildItemsCollection();
                                LayoutDesignItem asLayoutDesignItem = insertedItem as LayoutDesignItem;
                                if (asLayoutDesignItem != null && itemsItemParent != null)
                                    itemsItemParent.Add(asLayoutDesignItem);
                            }
                        }
                    }
                }
            }
            return insertedItem;
        }
    }
}
