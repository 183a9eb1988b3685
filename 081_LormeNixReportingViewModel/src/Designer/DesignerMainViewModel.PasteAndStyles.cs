/*
 * Checks whether design items may be inserted or pasted under a parent, gathers per-type creation
 * settings through assistant dialogs, and pastes serialized items into the design surface. A paste
 * runs CanInsert on every child element, rewrites names, groupings and data set references in the
 * XML, moves the items to the drop point, creates the visuals and then refreshes the page layout.
 * Style changes go through the _designStyleManager field, whose PropertyChanged subscription to
 * OnStylesChanged is moved whenever the report changes. Changes reach the ribbon tabs and the
 * properties window as RequestInvalidateRequery calls keyed by property-name strings.
 * RefreshDataModels detaches the old property data models at once and releases them later on the
 * view dispatcher.
 */
namespace LormeNix.Reporting.ViewModel.Designer
{
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.DesignerModel;
    using LormeNix.Reporting.DesignerModel.Facade;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.View;
    using LormeNix.Reporting.View.Designer;
    using LormeNix.Reporting.View.Enumerations;
    using LormeNix.Reporting.ViewModel.Viewer;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.ReportEngine.Core;
    using ActiproSoftware.Windows.Controls.Docking;
    using ActiproSoftware.Windows.Controls.Grids.PropertyData;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.BusinessEntities;

    public partial class DesignerMainViewModel : BaseReportMainViewModel, IDisposable
    {
        #region Command Handlers
        /// <summary>
        /// Maps an element name to its design type and applies the type rules below; a name with no
        /// design type returns false without any message, so one unknown child element in pasted
        /// XML blocks the whole paste.
        /// </summary>
        private static bool CanInsert(VisualDesignItem visualParent, string elementName)
        {
            Type insertType = VisualDesignItem.ElementNameToDesignType(elementName);
            if (insertType == null)
            {
                return false;
            }

            return CanInsert(visualParent, insertType);
        }

        /// <summary>
        /// Refuses three placements: a multi-column panel with a table or matrix ancestor, any data
        /// region under a matrix, and a flow list under a table. Each refusal shows a modal warning
        /// before returning false, so a caller that stops at the first false shows the user one
        /// warning only. Any other combination returns true.
        /// </summary>
        private static bool CanInsert(VisualDesignItem visualParent, Type insertType)
        {
            if (insertType == typeof(DesignMultiColumnPanel))
            {
                if (visualParent != null)
                {
                    DesignTable tableDesignItem;
                    // Both table and matrix count as "inside a table" here; the matrix lookup runs
                    // only when no table ancestor was found.
                    bool bInsideTable = visualParent.TryFindAncestor<DesignTable>(out tableDesignItem);
                    if (!bInsideTable)
                    {
                        DesignMatrix matrixDesignItem;
                        bInsideTable = visualParent.TryFindAncestor<DesignMatrix>(out matrixDesignItem);
                    }

                    if (bInsideTable)
                    {
                        // We find the top window of the calling context.
                        MessageBox.Show(
                            WindowHelper.GetActiveWindow(),
                            ReportingResourceHelper.GetResourceString("DesignerMainViewModel_Warning_MultiColumnPanelBadParent"),
                            ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);
                        return false;
                    }
                }
            }
            else
            {
                // The layout item checked is the parent itself when it is a LayoutDesignItem,
                // otherwise the one TryFindAncestor returns; if neither exists, the insert is
                // allowed.
                LayoutDesignItem layoutParent = visualParent as LayoutDesignItem;
                if (layoutParent != null || visualParent.TryFindAncestor<LayoutDesignItem>(out layoutParent))
                {
                    // IsAssignableFrom makes this rule match DesignDataRegion and any type derived
                    // from it, not only the base type.
                    if (typeof(DesignDataRegion).IsAssignableFrom(insertType) && layoutParent is DesignMatrix)
                    {
                        MessageBox.Show(WindowHelper.GetActiveWindow(),
                            ReportingResourceHelper.GetResourceString("DesignerMainViewModel_Warning_InvalidDataRegionInMatrix"),
                            ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);
                        return false;
                    }

                    if (layoutParent is DesignTable &&
                        insertType == typeof(DesignFlowList))
                    {
                        MessageBox.Show(
                            WindowHelper.GetActiveWindow(),
                            ReportingResourceHelper.GetResourceString("DesignerMainViewModel_Warning_FlowListInTableCellUnsupported"),
                            ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when the item can be created and false when the user cancels an assistant
        /// dialog or picks the report being designed as its own subreport. IsModified is captured
        /// first and restored on false, so whatever the clipping or the dialogs did to the flag is
        /// undone and a cancelled insert does not leave the report marked as changed.
        /// </summary>
        private bool AddTypeSpecificCreationParameters(Type insertType, string subType, CreationParameters createParams)
        {
            bool retVal = false;
            // Free drag and page constraint are exact opposites: with _allowFreeDrag set, the new
            // item may extend past the page.
            createParams.IsConstrainedToPage = !_allowFreeDrag;
            var isReportModified = DesignReport.IsModified;
            // Clipping cases: without ExpandParentBoundaries the bounds are clipped to the visual
            // parent; with it and free drag off they are clipped to the parent when it is a report
            // part, otherwise to its report-part ancestor if there is one; with it and free drag
            // on there is no clipping.
            if (!createParams.ExpandParentBoundaries)
            {
                // Needed to ensure that any unconstrained items do not get placed off-screen incorrectly.
                createParams.ClipBoundsToParent(createParams.VisualParent);
            }
            else if (!_allowFreeDrag)
            {
                if (createParams.VisualParent is DesignReportPart)
                {
                    createParams.ClipBoundsToParent(createParams.VisualParent);
                }
                else
                {
                    DesignReportPart part;
                    if (createParams.VisualParent.TryFindAncestor(out part))
                    {
                        createParams.ClipBoundsToParent(part);
                    }
                }
            }

            // A custom report item needs no dialog; its subType string is passed through unchanged
            // for the item to use.
            if (insertType == typeof(DesignCustomReportItem))
            {
                createParams.ExtraParameters = subType;
                retVal = true;
            }
            else if (insertType == typeof(DesignSubreport))
            {
                // The subreport picker is modal; only a dialog result of true with a selected
                // descriptor that carries a Report goes on, and a false or null result leaves
                // retVal false.
                OpenDesignReportingItemWindow window = new OpenDesignReportingItemWindow(PersistFor.Subreport);
                OpenDesignReportingItemViewModel viewModel = new OpenDesignReportingItemViewModel(true, PersistFor.Subreport);
                window.DataContext = viewModel;

                bool? dialogResult = window.ShowDialog();
                if (dialogResult == true)
                {
                    ReportingItemDescriptor descriptor = viewModel.SelectedReportingItem;
                    if (descriptor != null &&
                        descriptor.Report != null)
                    {
                        ReportDefinition selectedReport = descriptor.Report;
                        // Comparing EntityId with the open report stops a report from being
                        // inserted as its own subreport; that case only warns and returns false.
                        if (selectedReport.EntityId == _designReport.ReportEntity.EntityId)
                        {
                            MessageBox.Show(ReportingResourceHelper.GetResourceString("DesignerMainViewModel_SubreportMatchesCurrentReportMessage"),
                                            ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        }
                        else
                        {
                            // Needed by the SubreportDesignItem ctor.
                            createParams.ExtraParameters = new string[] { descriptor.Report.Id.ToString(), selectedReport.Name };
                            // ExtraParameters holds a two-element array here: the selected
                            // report's Id as text and then its name.
                            retVal = true;
                        }
                    }
                }
            }
            else if (insertType == typeof(DesignList) ||
                     insertType == typeof(DesignFlowList))
            {
                // List and flow list share one assistant; its view model receives createParams and
                // the insert type, and the dialog result decides whether creation goes ahead.
                ListCreationAssistantWindow window = new ListCreationAssistantWindow();
                ListCreationAssistantViewModel viewModel = new ListCreationAssistantViewModel(createParams, insertType);
                window.DataContext = viewModel;

                bool? dialogResult = window.ShowDialog();
                if (dialogResult == true)
                {
                    retVal = true;
                }
            }
            else if (insertType == typeof(DesignTable))
            {
                // The table assistant receives createParams directly; closing the window without a
                // true result cancels the insert.
                TableCreationAssistantWindow window = new TableCreationAssistantWindow();
                TableCreationAssistantViewModel viewModel = new TableCreationAssistantViewModel(createParams);
                window.DataContext = viewModel;

                bool? dialogResult = window.ShowDialog();
                if (dialogResult == true)
                {
                    retVal = true;
                }
            }
            else if (insertType == typeof(DesignChart))
            {
                // The chart assistant works the same way: it gets createParams, and only a true
                // dialog result lets the chart be created.
                ChartCreationAssistantWindow window = new ChartCreationAssistantWindow();
                ChartCreationAssistantViewModel viewModel = new ChartCreationAssistantViewModel(createParams);
                window.DataContext = viewModel;

                bool? dialogResult = window.ShowDialog();
                if (dialogResult == true)
                {
                    retVal = true;
                }
            }
            else if (insertType == typeof(DesignMatrix))
            {
                MatrixCreationAssistantViewModel viewModel = new MatrixCreationAssistantViewModel(createParams);

                // The matrix window is built inline with its DataContext; as with the other
                // assistants, only a true result counts as confirmation.
                bool? dialogResult = new MatrixCreationAssistantWindow { DataContext = viewModel }.ShowDialog();
                if (dialogResult == true)
                {
                    retVal = true;

                }
            }
            else
            {
                // Any other type needs no extra settings, so creation always goes ahead.
                retVal = true;
            }

            if (!retVal)
            {
                DesignReport.IsModified = isReportModified;
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when any element child fails CanInsert, and nothing is pasted then;
        /// otherwise it returns the visuals that CreateVisualItems built. The point at is in canvas
        /// coordinates and is made relative to the parent by subtracting its CanvasLeft and
        /// CanvasTop: at (300, 200) with the parent at (100, 50) gives an offset of (200, 150).
        /// </summary>
        private List<VisualDesignItem> PasteItems(VisualDesignItem parent, Point at, XmlElement xmlItemData, bool parentNeedsResizing)
        {
            List<VisualDesignItem> visualItemAdded = null;
            bool isPasteable = true;

            // Only element nodes are checked, so text or comment nodes cannot block a paste; the
            // loop stops at the first refusal.
            foreach (XmlNode node in xmlItemData.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    if (!CanInsert(parent, node.LocalName))
                    {
                        isPasteable = false;
                        break;
                    }
                }
            }

            if (isPasteable)
            {
                DesignReport designReport = parent.GetDesignReport();

                // The order is important here: RenameItemHierarchy and ProcessXmlForDrop must be called first.
                // This probably reflects the way "paste" is implemented in RS.
                designReport.DesignItemNames.RenameItemHierarchy(xmlItemData);
                // Grouping names are renamed in the same XML after item names, because both
                // renames change xmlItemData in place before it is used to build visuals.
                designReport.DesignGroupingNames.RenameItemHierarchy(xmlItemData);
                // Returns the names of removed data set references as one string; an empty or null
                // result means every referenced data set exists in this report.
                string invalidDataSets = designReport.DataSetDefinitions.RemoveMissingDataSetNames(xmlItemData);

                if (!string.IsNullOrEmpty(invalidDataSets))
                {
                    string stringFormat;
                    // A line break in the result means more than one data set was removed, so the
                    // plural message format is chosen.
                    if (invalidDataSets.Contains(Environment.NewLine))
                    {
                        stringFormat = ReportingResourceHelper.GetResourceString("PasteDataSet_DataSetsUserMessageFormat");
                    }
                    else
                    {
                        stringFormat = ReportingResourceHelper.GetResourceString("PasteDataSet_DataSetUserMessageFormat");
                    }

                    MessageBox.Show(WindowHelper.GetActiveWindow(),
                                    string.Format(stringFormat, invalidDataSets),
                                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }

                // We have to calculate where to put this stuff before we add it.
                Rect extents = DesignerUtility.CalculateRdlExtents(xmlItemData, parent.Link);
                // The translation uses the extents computed just before on the untranslated XML,
                // shifting the items so the block lands at the paste offset inside the parent.
                DesignerUtility.TranslateAndExtendRdlItems(xmlItemData, parent.Link, extents, at.X - parent.CanvasLeft, at.Y - parent.CanvasTop);

                // Visuals are built from the renamed, cleaned and translated XML, so every change
                // above must already be applied by this point.
                visualItemAdded = parent.CreateVisualItems(xmlItemData);

                if (parentNeedsResizing)
                {
                    // Uses the same parent-relative offset as the translation plus the pasted
                    // block's width and height, so the parent can hold the whole block; with an
                    // offset of (200, 150) and extents of 120 by 40, the block runs to (320, 190).
                    parent.EnsureLargeEnough(at.X - parent.CanvasLeft,
                                             at.Y - parent.CanvasTop,
                                             extents.Width,
                                             extents.Height);
                }

                // Runs after creation and any resize so the page layout includes the new items.
                designReport.RefreshPageLayout();
            }

            return visualItemAdded;
        }
        #endregion

        #region Event Handlers
        void OnSelectionMissed(object sender, EventArgs e)
        {
            // Fires when a selection attempt matched nothing selectable; the only feedback is this
            // status bar text.
            StatusBarInfoText = ReportingResourceHelper.GetResourceString("DesignerMainViewModel_SelectionFilteredOutMessage");
        }

        void OnPossibleCanvasExtentChange(object sender, EventArgs e)
        {
            // Any possible change in canvas size may change what zoom levels fit, so the zoom
            // state is recalculated.
            UpdateZoomState();
        }

        void OnBoxSelectionCompleted(object sender, EventArgs e)
        {
            // Focus moves only when the current selection is a VisualDesignItem; a non-visual
            // selection keeps the current focus.
            if (SelectedDesignItems != null && SelectedDesignItems.Count > 0)
            {
                VisualDesignItem designItem = SelectedDesignItem as VisualDesignItem;
                if (designItem != null)
                {
                    DesignerView.SetFocusOnItem(designItem);
                }
            }
        }

        private void customizeQuickAccessToolBarCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the designer options directly at the quick access toolbar page instead of the
            // first page.
            this.DesignerBackstageViewModel.ReportDesignerOptionsCommand.Execute(OptionsWindowViewModel.InitialPage.CustomizeQat);
        }

        /// <summary>
        /// Maps each known tool window to the "Is...Open" property the view tab reads for its
        /// toggle state; any other docking window is ignored.
        /// </summary>
        private void NotifyViewTabOfWindowChange(DockingWindow dockingWindow)
        {
            if (dockingWindow == _documentSummaryToolWindow)
            {
                DesignerViewTabViewModel.RequestInvalidateRequery("IsDocumentSummaryWindowOpen");
            }
            else if (dockingWindow == _propertiesToolWindow)
            {
                DesignerViewTabViewModel.RequestInvalidateRequery("IsPropertiesWindowOpen");
            }
            else if (dockingWindow == _dataSummaryToolWindow)
            {
                DesignerViewTabViewModel.RequestInvalidateRequery("IsDataSummaryWindowOpen");
            }
            else if (dockingWindow == _findToolWindow)
            {
                DesignerViewTabViewModel.RequestInvalidateRequery("IsFindWindowOpen");
            }
        }

        /// <summary>
        /// Raises the change for SelectedDesignItemsDataModels and then has the home, format and
        /// insert tabs and the properties window requery their property-model state.
        /// </summary>
        private void NotifyDataModelsChanged()
        {
            OnNonEntityPropertyChanged("SelectedDesignItemsDataModels");

            DesignerHomeTabViewModel.RequestInvalidateRequery("PropertyModelItemsChanged");
            DesignerFormatTabViewModel.RequestInvalidateRequery("PropertyModelItemsChanged");
            DesignerInsertTabViewModel.RequestInvalidateRequery("PropertyModelItemsChanged");
            PropertiesWindowUCViewModel.RequestInvalidateRequery("PropertyModelItemsChanged");
        }

        private void NotifyLocalStylesChanged()
        {
            DesignerHomeTabViewModel.RequestInvalidateRequery("LocalStyles");
            PropertiesWindowUCViewModel.RequestInvalidateRequery("LocalStyles");
            //Style info search in the report is also holding reference to the styles Need to ensure that it is updated.
            if (DesignReport != null)
            {
                // Skipped when no report is loaded; the tab and properties notices above are still
                // sent.
                DesignReport.NotifyPropertyChanged("LocalStyles");
            }
        }

        private void NotifyGlobalStylesChanged()
        {
            // Unlike local styles, global style changes are not raised on the report itself.
            DesignerHomeTabViewModel.RequestInvalidateRequery("GlobalStyles");
            PropertiesWindowUCViewModel.RequestInvalidateRequery("GlobalStyles");
        }

        /// <summary>
        /// Order matters: the report entity is updated before the change is raised, so listeners
        /// read the new settings; then the live preview is flagged for a rebuild and the data
        /// models are refreshed. This needs DesignReport to be set.
        /// </summary>
        private void NotifyReportSettingsDefinitionsChanged()
        {

            DesignReport.UpdateReportDefinitionEntity();

            DesignReport.OnNonDesignPropertyChanged("ReportSettingDefinitions");
            DesignReport.LivePreviewRebuildNeeded = true;
            NotifyDataModelsChanged();

        }

        /// <summary>
        /// Updates which report part the designer shows as active. A null selection or a selected
        /// report leaves the flags as they are. The part is read before and after so the zoom state
        /// and the insert tab are updated only when the active part really changes.
        /// </summary>
        private void SetPartSelected()
        {
            if (SelectedDesignItem != null && !(SelectedDesignItem is DesignReport))
            {
                DesignReportPart currentlySelectedReportPart = DesignerViewModel.GetSelectedReportPart();

                if (SelectedDesignItem is DesignReportPage)
                {
                    DesignerViewModel.PageItemSelected = true;
                    DesignerViewModel.BodyItemSelected = false;
                    DesignerViewModel.HeaderItemSelected = false;
                    DesignerViewModel.FooterItemSelected = false;
                }
                else
                {
                    DesignReportPart reportPart = null;
                    BaseDesignItem baseDesignItem = SelectedDesignItem;
                    // Walks DesignParent links until a report part is found; a textbox in a
                    // rectangle in the body goes textbox, rectangle, body. With no part ancestor,
                    // body, header and footer all end up false.
                    while (reportPart == null && baseDesignItem != null)
                    {
                        reportPart = baseDesignItem as DesignReportPart;

                        baseDesignItem = baseDesignItem.DesignParent;
                    }

                    DesignerViewModel.BodyItemSelected = reportPart is DesignBody;
                    DesignerViewModel.HeaderItemSelected = reportPart is DesignPageHeader;
                    DesignerViewModel.FooterItemSelected = reportPart is DesignPageFooter;
                    DesignerViewModel.PageItemSelected = false;
                }

                if (DesignerViewModel.GetSelectedReportPart() != currentlySelectedReportPart)
                {
                    UpdateZoomState();
                    DesignerInsertTabViewModel.RequestInvalidateRequery("PartSelected");
                }
            }
        }

        /// <summary>
        /// Forces the body to be the active part whatever the current selection is.
        /// </summary>
        private void SetBodyItemSelected()
        {
            DesignerViewModel.BodyItemSelected = true;
            DesignerViewModel.HeaderItemSelected = false;
            DesignerViewModel.FooterItemSelected = false;
            DesignerViewModel.PageItemSelected = false;
        }
        #endregion

        #region Non-public Methods
        private void DefineDesignStyleManager()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, "Styles", String.Empty);
            xmlDocument.AppendChild(node);
            StyleManager styleManager = new StyleManager(null, null, xmlDocument);

            _designStyleManager = new DesignStyleManager(null, styleManager);
            _designStyleManager.PropertyChanged += this.OnStylesChanged;

            NotifyLocalStylesChanged();
            NotifyGlobalStylesChanged();
        }

        private void UpdateDesignStyleManager()
        {
            if (DesignReport != null)
            {
                // The old manager is unsubscribed before the swap so it no longer calls
                // OnStylesChanged; this branch expects _designStyleManager to have been created
                // before.
                _designStyleManager.PropertyChanged -= this.OnStylesChanged;
                _designStyleManager = DesignReport.DesignStyleManager;
                _designStyleManager.PropertyChanged += this.OnStylesChanged;
            }
            else if (_designStyleManager != null)
            {
                // With no report, the existing manager is kept and subscribed, but its local
                // styles are cleared and it is detached from its parent.
                _designStyleManager.LocalStyles.Clear();
                _designStyleManager.DesignParent = null;
            }

            NotifyLocalStylesChanged();
            NotifyGlobalStylesChanged();
        }

        /// <summary>
        /// Rebuilds the RDL styles collection from the design styles: the collection is cleared
        /// first so deleted styles disappear, then each style is added under its name in the order
        /// Values returns them. The style manager is then rebuilt from the report side, and
        /// listeners and hint texts are updated.
        /// </summary>
        private void UpdateLocalStyles(DesignStyles newDesignStyles)
        {
            Styles newStyles = newDesignStyles.RdlStyles;
            newStyles.Items.Clear();
            foreach (DesignStyle style in newDesignStyles.Values)
            {
                newStyles.Items.Add(style.Name, style.RdlStyle);
            }
            DesignStyleManager.Rebuild(StyleChangedSource.Report, newStyles);
            NotifyLocalStylesChanged();
            UpdatePropertyHintText();
        }

        /// <summary>
        /// Serializes each shared style to an XML string together with its user-defined flag and
        /// saves the whole set at once through the style sheet manager. Other view models hear of
        /// the change only when ShowErrors returns false for the save result.
        /// </summary>
        private void UpdateSharedStyles(DesignStyles newSharedStyles)
        {
            List<StyleInstance> newStyleInstances = new List<StyleInstance>(newSharedStyles.Count);
            foreach (DesignStyle style in newSharedStyles.Values)
            {
                StringBuilder xmlBuilder = new StringBuilder();
                // Disposing the writer at the end of the using block flushes its output into
                // xmlBuilder before ToString reads it.
                using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder))
                {
                    style.ToXml(xmlWriter);
                }

                StyleInstance instance = new StyleInstance(style.IsUserDefined, xmlBuilder.ToString());
                newStyleInstances.Add(instance);
            }
            List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().SaveSharedStyles(newStyleInstances);
            if (!ShowErrors(brokenRules, "Designer_GlobalStylesErrorHeading"))
            {
                // Inform the other ViewModels that there was a change to the shared styles.
                DesignStyleManager.FireSharedStylesChanged();
            }
        }

        private void RefreshSharedStyles()
        {
            // Tabs are always told; visuals are redrawn and hint texts refreshed only when a
            // report is loaded.
            NotifyGlobalStylesChanged();
            if (DesignReport != null)
            {
                DesignReport.UpdateAllVisuals();
                UpdatePropertyHintText();
            }
        }

        /// <summary>
        /// Makes every property of the selected items recompute its hint text. Only the direct
        /// children of DesignItemCategoryModel entries that are DesignItemPropertyModel objects are
        /// reached; any other entries are skipped.
        /// </summary>
        public void UpdatePropertyHintText()
        {
            // Replacing shared styles or local styles can potentially cause a change in hint text.
            if (SelectedDesignItemsDataModels != null)
            {
                foreach (IDataModel dataModel in SelectedDesignItemsDataModels)
                {
                    DesignItemCategoryModel category = dataModel as DesignItemCategoryModel;
                    if (category != null)
                    {
                        foreach (IDataModel childDataModel in category.Children)
                        {
                            DesignItemPropertyModel property = childDataModel as DesignItemPropertyModel;
                            if (property != null)
                            {
                                property.ForceHintTextUpdate();
                            }
                        }
                    }
                }
            }
        }

        public void UpdateDataSets()
        {
            // Called after the report's data sets change: the properties window requeries, the
            // DataSetName drop-down of a selected data region is refreshed and the live preview is
            // flagged for a rebuild.
            _propertiesWindowUCViewModel.RequestInvalidateRequery("DataSets");

            // Update the DataSetName drop-down of DataRegions.
            if (SelectedDesignItemsDataModels != null)
            {
                // The data region category is found by its localized display name, so the lookup
                // uses the same resource string as the category's label.
                string dataRegionCategoryName = ReportingResourceHelper.GetResourceString(@"DesignerModel_CategoryName_DataRegion");
                foreach (DesignItemCategoryModel model in SelectedDesignItemsDataModels)
                {
                    if (model.DisplayName == dataRegionCategoryName)
                    {
                        foreach (DesignItemPropertyModel model2 in model.Children)
                        {
                            // The property is matched by its resource name key, not its display
                            // text; both loops stop at their first match.
                            if (model2.NameKey == "DesignerModel_PropertyName_DataSetName")
                            {
                                model2.ForceDataSetNamesUpdate();
                                break;
                            }
                        }

                        break;
                    }
                }

                // Rebuilds the grid inputs after the drop-down update; RefreshDataModels does
                // nothing while in format painter mode.
                RefreshDataModels();
            }

            // Set even when no data models are selected, so DesignReport must not be null here.
            DesignReport.LivePreviewRebuildNeeded = true;
        }

        private void SaveSharedStyles()
        {
            // Saves the manager's current shared style instances; errors are shown to the user and
            // the result is otherwise ignored.
            List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().SaveSharedStyles(DesignStyleManager.SharedStyleInstances);
            ShowErrors(brokenRules, "Designer_GlobalStylesErrorHeading");
        }

        private bool ShowErrors(ICollection<BrokenRule> brokenRules, string title)
        {
            // Returns what the broken-rules dialog helper returns; UpdateSharedStyles only raises
            // its change notice when this is false.
            return BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, title);
        }

        public void RefreshDataModels()
        {
            // The normal refresh; it returns without doing anything while in format painter mode.
            RefreshDataModels(false);
        }

        /// <summary>
        /// Acts only when forFormatPainter matches the current mode, so normal refreshes are
        /// ignored during format painter and the other way round. The old models lose their event
        /// hookups at once, both grid properties are cleared, and PropertyGridDesignItems is set
        /// either to the single format painter selection or to a copy of the current selection.
        /// </summary>
        public void RefreshDataModels(bool forFormatPainter)
        {
            if (forFormatPainter != SelectionManager.IsInFormatPainterMode)
            {
                return;
            }

            // Copied because SelectedDesignItemsDataModels is set to null below, while the old
            // models still have to be released.
            IList<IDataModel> oldDataModels = SelectedDesignItemsDataModels == null ? null : new List<IDataModel>(SelectedDesignItemsDataModels);
            if (oldDataModels != null)
            {
                DesignItemDataFactory.ReleaseDataModelEvents(oldDataModels);
            }

            PropertyGridDesignItems = null;
            SelectedDesignItemsDataModels = null;

            if (SelectionManager.IsInFormatPainterMode)
            {
                SelectionManager.RefreshFormatPainterSelection();
                PropertyGridDesignItems = new List<BaseDesignItem>{ SelectionManager.FormatPainterSelection };
            }
            else if (SelectedDesignItems != null)
            {
                PropertyGridDesignItems = new List<BaseDesignItem>(SelectedDesignItems);
            }

            if (oldDataModels != null)
            {
                // Final release of the old models is queued at ApplicationIdle priority on the
                // view dispatcher, so it runs after higher-priority work such as rendering has
                // finished.
                _viewDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action<IList<IDataModel>>(DesignItemDataFactory.ReleaseDataModels), oldDataModels);
            }
        }

        /// <summary>
        /// Indexes property models by category key, name key and value type. A merged entry stands
        /// for its first child and is skipped when it has no children; for a duplicate key the
        /// first model seen is kept. For example, two categories that both list a Color property of
        /// the same key and type map that key to the first one.
        /// </summary>
        private void BuildDataModelMap(IList<IDataModel> dataModels)
        {
            _itemDataModelMap = new Dictionary<DataModelKey, DesignItemPropertyModel>();
            if (dataModels != null)
            {
                for (int i = 0; i < dataModels.Count; i++)
                {
                    CategoryModel categoryModel = dataModels[i] as CategoryModel;
                    for (int j = 0; j < categoryModel.Children.Count; j++)
                    {
                        DesignItemPropertyModel itemPropertyModel = null;
                        MergedPropertyModel mergedPropertyModel = categoryModel.Children[j] as MergedPropertyModel;
                        if (mergedPropertyModel != null)
                        {
                            if (mergedPropertyModel.Children.Count > 0)
                            {
                                itemPropertyModel = mergedPropertyModel.Children[0] as DesignItemPropertyModel;
                            }
                        }
                        else
                        {
                            // Entries that are not merged are cast directly, so every other child
                            // of a category must be a DesignItemPropertyModel.
                            itemPropertyModel = (DesignItemPropertyModel)categoryModel.Children[j];
                        }

                        if (itemPropertyModel != null)
                        {
                            DataModelKey item = new DataModelKey();
                            item.PropertyCategoryKey = itemPropertyModel.CategoryKey;
                            item.PropertyNameKey = itemPropertyModel.NameKey;
                            item.PropertyType = itemPropertyModel.ValueType;

                            if (!_itemDataModelMap.ContainsKey(item))
                            {
                                // This stores the property model used for the key, which for a
                                // merged entry is its first child.
                                DesignItemPropertyModel dataModel = itemPropertyModel;
                                _itemDataModelMap.Add(item, dataModel);
                            }
                        }
                    }
                }
            }
        }

        private void OnReportDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the report's Name raises DynamicDocumentName; every other property
            // is ignored.
            if (e.PropertyName == "Name")
            {
                OnNonEntityPropertyChanged("DynamicDocumentName");
            }
        }
        #endregion
    }
}
